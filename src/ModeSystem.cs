/*
 * Runs the mode and level selection menu. CheckStatus unlocks the Medium and Career buttons from
 * saved keys. Each locker method clears the level list and sets the level count in Settings. It
 * then refetches the levels and applies that mode's locks when locking is on. SaveSelectedLevel
 * stores the clicked level and then either starts loading scene 1 or asks for a control type
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ModeSystem : MonoBehaviour
{
    public static ModeSystem instance;
    public GameObject Medium;
    public GameObject Career;
    public float Time;
    public GameObject FakeLoadingPanel;
    public bool UseLoading;
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Only the presence of each key matters, not its stored value, so any saved value makes the
    /// button interactable.
    /// </summary>
    public void CheckStatus()
    {
        if (PlayerPrefs.HasKey("CareerMode"))
        {
            Career.GetComponent<Button>().interactable = true;
        }
        else
        {
            Career.GetComponent<Button>().interactable = false;
        }

        if (PlayerPrefs.HasKey("MediumMode"))
        {
            Medium.GetComponent<Button>().interactable = true;
        }
        else
        {
            Medium.GetComponent<Button>().interactable = false;
        }
    }
    public void ClearData()
    {
        FunctionalityHelper.Instance.DisActiveAll();
    }
    public void EasyLocker()
    {
        // TotalLevels is set before Fetch_Levels, so the fetch runs with this mode's count already
        // in place.
        ClearData();
        Settings.instance.TotalLevels = 6;
        FunctionalityHelper.Instance.Fetch_Levels();
        if (Settings.Instance.LockLevels)
        {
            MainBehaviours.Instance.LockerEasy();
        }

    }
    public void MediumLocker()
    {
        ClearData();
        Settings.instance.TotalLevels = 6;
        FunctionalityHelper.Instance.Fetch_Levels();
        if (Settings.Instance.LockLevels)
        {
            MainBehaviours.Instance.LockerMedium();
        }
    }

    public void CareerLocker()
    {
        ClearData();
        // Career uses 10 levels, while Easy and Medium use 6.
        Settings.instance.TotalLevels = 10;
        FunctionalityHelper.Instance.Fetch_Levels();
        if (Settings.Instance.LockLevels)
        {
            MainBehaviours.Instance.LockerCareer();
        }
    }
    public void ActivateLoading(float time)
    {
        if (UseLoading)
        {
            FakeLoadingPanel.SetActive(true);
            // When UseLoading is false, nothing is shown and nothing is scheduled. The method is
            // invoked by its string name, so renaming DeactivateLoading breaks the timer.
            Invoke("DeactivateLoading", time);
        }

    }
    public void DeactivateLoading()
    {
        FakeLoadingPanel.SetActive(false);
    }

    public void SaveSelectedLevel()
    {
        // The level id is the name of the UI object that was just clicked, so level buttons must
        // be named after their level.
        PlayerPrefs.SetString("Level", EventSystem.current.currentSelectedGameObject.name);
        DataLoader.Instance.LevelSelection.SetActive(false);
        if (PlayerPrefs.HasKey("ControlType"))
        {
            DataLoader.Instance.EndLoading.SetActive(true);
            DataLoader.Instance.load = SceneManager.LoadSceneAsync(1);
            // The new scene stays unactivated until something sets allowSceneActivation back to
            // true.
            DataLoader.Instance.load.allowSceneActivation = false;
            MainBehaviours.Instance.StartLoad();
        }
        else
        {
            DataLoader.Instance.ControlSelection.SetActive(true);
        }
    }
    public void unlockAllLevels()
    {

        // The bound is inclusive, so each mode gets indices 0 to 15: 16 keys per mode, 48 in all.
        for (int i = 0; i <= 15; i++)
        {
            PlayerPrefs.SetString("LevelEasy" + i, "unlocked");
            PlayerPrefs.SetString("LevelCareer" + i, "unlocked");
            PlayerPrefs.SetString("LevelMedium" + i, "unlocked");

        }

    }
    public void Santa()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.drivinggame");
    }
}
