using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main class that intiates other classes at start of the scene
/// </summary>
public class UI_Manager : MonoBehaviour
{
    public static UI_Manager Instance;
    public string MoreLink;
   
    /// <summary>
    /// Time.timeScale is a global setting that stays as the previous scene left it, so it is reset
    /// here.
    /// </summary>
    private void Start()
    {
        // Assigning this instance
        Instance = this;

        // Making user's device does not sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;


        // Settting time scale back to normal which might be changed on previous scene like win or lose
        Time.timeScale = 1.0f;

        // Initializing and assigning classes / components to overall class
        Initialize();

        //Starting waiting code for slowly waiting and after that loading scene
        StartCoroutine(MainBehaviours.Instance.StartWait());
        
    }

    private void Update()
    {
       // This polls each frame so the arrows and hint follow the car index, whichever button
       // changed it.
       if(Settings.Instance.UseCarSelection || Settings.Instance.UseModeSelection)
        {
            if (DataLoader.Instance.CarSelection.activeInHierarchy)
            {
                MainBehaviours.Instance.HideNextPreviousButton();
            }
        }
    }

    /// <summary>
    /// Main method which initializes components and classes 
    /// </summary>
    void Initialize()
    {
        // Order matters. Get_Refrences fills DataLoader before Add_Listeners uses those panels,
        // and MainBehaviours must be added before Add_Listeners reads its Instance.
        gameObject.AddComponent<CustomizationHelper>();
        gameObject.AddComponent<FunctionalityHelper>();
        gameObject.AddComponent<MainBehaviours>();
        FunctionalityHelper.Instance.Get_Refrences();
        FunctionalityHelper.Instance.Add_Listeners();

        //Initializing single sprite mode if it is on/true
        if (Settings.Instance.SingleSpriteMode)
        {
            CustomizationHelper.Instance.SetSingleSprite();
        }

        //Initializing single font mode if it is on/true
        if (Settings.Instance.SingleFontMode)
        {
            CustomizationHelper.Instance.SetSingleFont();
        }

        // If levels has car selection on
        if (Settings.Instance.UseCarSelection)
        {
            // This needs Cars, InfoText and SelectButton from Get_Refrences.
            MainBehaviours.Instance.CarSelectionInitialize();
        }

        // The static camera starts off; Play turns it on along with the car panel.
        DataLoader.Instance.StaticCamera.SetActive(false);

    }

}
