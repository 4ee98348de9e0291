/*
 * Holds Inspector-assigned references to cameras, menu panels, loading UI, sound sprites, cars and
 * levels, and publishes itself through a static field so other scripts can reach those references.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class DataLoader : MonoBehaviour
{
   /// <summary>
   /// Reassigned in every Awake, so if several instances exist the last to wake wins; it stays null
   /// until one has awakened.
   /// </summary>
   public static DataLoader Instance;
    public GameObject StaticCamera;
    public GameObject DynamicCamera;
    public GameObject MainMenu;
    public GameObject CarSelection;
    public GameObject ModeSelection;
    public GameObject LevelSelection;
    public GameObject ControlSelection;
    public GameObject ExitMenu;
    public GameObject Store;
    public GameObject RateUsDialoge;
    public GameObject EndLoading;
    public GameObject Sound;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image LoadingBar;
    public Text LoadingBarTex;
    public AsyncOperation load;
    public int CurrentActiveCarIndex;
    public GameObject SelectButton;
    public Text InfoText;
    public GameObject NoInternet;
    public GameObject[] Cars;
    public GameObject[] Levels;
    private void Awake()
    {
       

        Instance = this;
    }
    
}
