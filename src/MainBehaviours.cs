/*
 * Drives the menu flow: each button handler hides one DataLoader panel, shows the next and, around
 * the car panel, swaps the static and dynamic cameras. Choices are kept in PlayerPrefs: sound,
 * vehicle index, mode, level and control type are stored as the names of the clicked buttons, and
 * unlock flags are read as non-empty strings. Picking a level or a control type starts an
 * asynchronous scene load with activation held back, and EndWait drives the loading bar and then
 * lets the scene activate. StartWait runs once at scene start to restore the sound state and
 * choose the first panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All main functionality defination
/// </summary>
public class MainBehaviours : MonoBehaviour
{
    /// <summary>
    /// Cached backing field for Instance; it stays null until the first lookup finds a
    /// MainBehaviours in the scene.
    /// </summary>
    public static MainBehaviours GlobalRefrence;

    /// <summary>
    /// Initializing instance of itself
    /// </summary>
    public static MainBehaviours Instance
    {
        get
        {
            if(GlobalRefrence == null)
            {
                // The scene search runs only while the cache is empty; if no MainBehaviours
                // exists, null is returned and every caller's member access throws.
                GlobalRefrence = FindObjectOfType<MainBehaviours>();
            }

            return GlobalRefrence;
        }
    }

    ///<summary>
    /// Controling audio from main menu
    ///</summary>
    public void AudioControl()
    {
        // Checking wheter sudio is on or not
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text == "Sound On")
        {
            // Pausing audio if sound is already on
            AudioListener.pause = true;
            // The state is read from the clicked button's own label, so the label text is the
            // single source of truth for the toggle; the saved "Audio" value is what StartWait
            // restores on the next start.
            DataLoader.Instance.Sound.GetComponentInChildren<Text>().text = "Sound Off";

            // Changing sprite
            DataLoader.Instance.Sound.GetComponent<Image>().sprite = DataLoader.Instance.SoundOff;
            PlayerPrefs.SetString("Audio", "Off");

        }
        else // If audio is off
        {
            // Turning it On
            DataLoader.Instance.Sound.GetComponentInChildren<Text>().text = "Sound On";
            AudioListener.pause = false;
            PlayerPrefs.SetString("Audio", "On");

            // Changing the sprite
            DataLoader.Instance.Sound.GetComponent<Image>().sprite = DataLoader.Instance.SoundOn;

        }
    }

    /// <summary>
    /// Initializing car selection
    /// </summary>
    public void CarSelectionInitialize()
    {
        // Starting fetched car
        DataLoader.Instance.CurrentActiveCarIndex = PlayerPrefs.GetInt("Vehicle", 0);
        // The saved index must lie inside Cars. The label is 1-based, so index 2 with a car named
        // "Truck" reads "3- Truck".
        DataLoader.Instance.InfoText.text = (DataLoader.Instance.CurrentActiveCarIndex + 1) + "- " + DataLoader.Instance.Cars[DataLoader.Instance.CurrentActiveCarIndex].name;
        DataLoader.Instance.Cars[DataLoader.Instance.CurrentActiveCarIndex].SetActive(true);
        CarsLocker();

        // Car 0 is always unlocked and never shows a hint, so its text is cleared after being set.
        if(DataLoader.Instance.CurrentActiveCarIndex == 0)
        {
            DataLoader.Instance.InfoText.text = string.Empty;
        }
    }


    /// <summary>
    /// Hiding all cars excluding active car
    /// </summary>
    public void HideInactiveCarsAndShowActiveOnly()
    {
        // Hides every car except the current one, so exactly one model is visible; the current car
        // is then activated explicitly.
        for(int i = 0; i < DataLoader.Instance.Cars.Length; i++)
        {
            if(i != DataLoader.Instance.CurrentActiveCarIndex)
            {
                DataLoader.Instance.Cars[i].SetActive(false);
            }
        }

        DataLoader.Instance.Cars[DataLoader.Instance.CurrentActiveCarIndex].SetActive(true);


        // Indices 1 to 6 get fixed unlock hints, while any higher index keeps whatever text was
        // there before. HideNextPreviousButton clears the hint every frame when the car is
        // selectable, so only locked cars keep it.
        if(DataLoader.Instance.CurrentActiveCarIndex == 0)
        {
            DataLoader.Instance.InfoText.text = string.Empty;
        }

        if(DataLoader.Instance.CurrentActiveCarIndex == 1)
        {
            DataLoader.Instance.InfoText.text = "Available after Easy Mode 3rd Level";
        }

        if (DataLoader.Instance.CurrentActiveCarIndex == 2)
        {
            DataLoader.Instance.InfoText.text = "Available after Easy Mode 5th Level";
        }

        if (DataLoader.Instance.CurrentActiveCarIndex == 3)
        {
            DataLoader.Instance.InfoText.text = "Available after Medium Mode 3rd Level";
        }

        if (DataLoader.Instance.CurrentActiveCarIndex == 4)
        {
            DataLoader.Instance.InfoText.text = "Available after Medium Mode 5th Level";
        }

        if (DataLoader.Instance.CurrentActiveCarIndex == 5)
        {
            DataLoader.Instance.InfoText.text = "Available after Career Mode 4th Level";
        }

        if (DataLoader.Instance.CurrentActiveCarIndex == 6)
        {
            DataLoader.Instance.InfoText.text = "Available after Career Mode 10th Level";
        }
    }

    /// <summary>
    /// Checking car locked and unloacked status
    /// </summary>
    public void CarsLocker()
    {
        // Car 0 is always selectable. Any other car i is unlocked when the "Vehicle"+i preference
        // is non-empty; for index 3 with "Vehicle3" empty, the button reads "Locked" at font size
        // 15 and cannot be clicked.
        if(DataLoader.Instance.CurrentActiveCarIndex == 0)
        {
            DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().fontSize = 20;
            DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
            DataLoader.Instance.SelectButton.GetComponent<Button>().interactable = true;
        }

        // Only the iteration where i equals the current index can match, so the two loops together
        // make a single locked-or-unlocked decision for the current car.
        for(int i = 1; i < DataLoader.Instance.Cars.Length; i++)
        {
            if(DataLoader.Instance.CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) == string.Empty)
            {
                DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().fontSize = 15;
                DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().text = "Locked";
                DataLoader.Instance.SelectButton.GetComponent<Button>().interactable = false;
            }
        }

        for (int i = 1; i < DataLoader.Instance.Cars.Length; i++)
        {
            if (DataLoader.Instance.CurrentActiveCarIndex == i && PlayerPrefs.GetString("Vehicle" + i) != string.Empty)
            {
                DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().fontSize = 20;
                DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().text = "Select";
                DataLoader.Instance.SelectButton.GetComponent<Button>().interactable = true;
            }
        }
    }


    /// <summary>
    /// Button for selecting next car
    /// </summary>
    public void Next()
    {
        // The index is clamped to the ends of Cars; pressing past either end keeps the same car
        // and only refreshes the lock state and the visible model.
        if (DataLoader.Instance.CurrentActiveCarIndex < DataLoader.Instance.Cars.Length - 1)
        {
            DataLoader.Instance.CurrentActiveCarIndex++;

        }

        CarsLocker();
        HideInactiveCarsAndShowActiveOnly();

    }

    /// <summary>
    /// Button for selecting previous car
    /// </summary>
    public void Previous()
    {
        if (DataLoader.Instance.CurrentActiveCarIndex > 0)
        {
            DataLoader.Instance.CurrentActiveCarIndex--;
        }

        CarsLocker();
        HideInactiveCarsAndShowActiveOnly();
    }


    /// <summary>
    /// Hinding next previous buttons
    /// </summary>
    public void HideNextPreviousButton()
    {
        // UI_Manager calls this every frame while the car panel is active, so these checks track
        // the index continuously. A selectable car has its hint cleared, and Next or Previous is
        // hidden at the last or first car.
        if (DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().text == "Select")
        {
            DataLoader.Instance.InfoText.text = string.Empty;
        }
        if (DataLoader.Instance.CurrentActiveCarIndex >= DataLoader.Instance.Cars.Length - 1)
        {
            DataLoader.Instance.CarSelection.transform.Find("Next").gameObject.SetActive(false);
        }
        else
        {
            DataLoader.Instance.CarSelection.transform.Find("Next").gameObject.SetActive(true);
        }


        if (DataLoader.Instance.CurrentActiveCarIndex <= 0)
        {
            DataLoader.Instance.CarSelection.transform.Find("Previous").gameObject.SetActive(false);
        }
        else
        {
            DataLoader.Instance.CarSelection.transform.Find("Previous").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Saving preferences
    /// </summary>
    public void SaveSelectedVehicleAndAds()
    {
        // A locked car leaves the button reading "Locked", and then nothing is saved and the
        // panels stay as they are.
        if(DataLoader.Instance.SelectButton.transform.Find("Text").GetComponent<Text>().text == "Select")
        {
            // The stored index is the one CarSelectionInitialize reads back, with a default of 0,
            // the next time the menu opens.
            PlayerPrefs.SetInt("Vehicle", DataLoader.Instance.CurrentActiveCarIndex);

            // The static camera is on only while the car panel is shown; Play, ModeSelection_Back
            // and LevelSelection_Back switch it back.
            DataLoader.Instance.StaticCamera.SetActive(false);
            DataLoader.Instance.DynamicCamera.SetActive(true);

            DataLoader.Instance.CarSelection.SetActive(false);

            // With mode selection turned off, the flow goes straight from car choice to level
            // choice.
            if (Settings.Instance.UseModeSelection)
            {
                DataLoader.Instance.ModeSelection.SetActive(true);
            }
            else
            {
                DataLoader.Instance.LevelSelection.SetActive(true);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Level locks and unlocks easy controller
    /// </summary>
    public void LockerEasy()
    {
        // Button i is unlocked only when "LevelEasy"+(i+2) holds a non-empty string, so Levels[0]
        // checks "LevelEasy2". Locked buttons also hide their label Text.
        for (int i = 0; i < DataLoader.Instance.Levels.Length; i++)
        {
            if (PlayerPrefs.GetString("LevelEasy" + (i + 2)) == string.Empty)
            {
                DataLoader.Instance.Levels[i].GetComponent<Button>().interactable = false;
                DataLoader.Instance.Levels[i].GetComponentInChildren<Text>().enabled = false;
            }

            if (PlayerPrefs.GetString("LevelEasy" + (i + 2)) != string.Empty)
            {
                DataLoader.Instance.Levels[i].GetComponent<Button>().interactable = true;
                DataLoader.Instance.Levels[i].GetComponentInChildren<Text>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Level lock and unlock medium controller
    /// </summary>
    public void LockerMedium()
    {
        // Same rule as LockerEasy, keyed on "LevelMedium"+(i+2).
        for (int i = 0; i < DataLoader.Instance.Levels.Length; i++)
        {
            if (PlayerPrefs.GetString("LevelMedium" + (i + 2)) == string.Empty)
            {
                DataLoader.Instance.Levels[i].GetComponent<Button>().interactable = false;
                DataLoader.Instance.Levels[i].GetComponentInChildren<Text>().enabled = false;
            }

            if (PlayerPrefs.GetString("LevelMedium" + (i + 2)) != string.Empty)
            {
                DataLoader.Instance.Levels[i].GetComponent<Button>().interactable = true;
                DataLoader.Instance.Levels[i].GetComponentInChildren<Text>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Locker For Career Mode
    /// </summary>
    public void LockerCareer()
    {
        // Same rule as LockerEasy, keyed on "LevelCareer"+(i+2).
        for (int i = 0; i < DataLoader.Instance.Levels.Length; i++)
        {
            if (PlayerPrefs.GetString("LevelCareer" + (i + 2)) == string.Empty)
            {
                DataLoader.Instance.Levels[i].GetComponent<Button>().interactable = false;
                DataLoader.Instance.Levels[i].GetComponentInChildren<Text>().enabled = false;
            }

            if (PlayerPrefs.GetString("LevelCareer" + (i + 2)) != string.Empty)
            {
                DataLoader.Instance.Levels[i].GetComponent<Button>().interactable = true;
                DataLoader.Instance.Levels[i].GetComponentInChildren<Text>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Saving Selected Level
    /// </summary>
    public void SaveSelectedLevel()
    {
        // The clicked button's object name is saved as the level, so level buttons must be named
        // by the value the game scene expects.
        PlayerPrefs.SetString("Level", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);

        DataLoader.Instance.LevelSelection.SetActive(false);

        // Once a control type has been saved, the control panel is skipped and build index 2 loads
        // right away; otherwise the player picks controls first, and StoreControl starts the load.
        if (PlayerPrefs.HasKey("ControlType"))
        {
            DataLoader.Instance.EndLoading.SetActive(true);

            DataLoader.Instance.load = SceneManager.LoadSceneAsync(2);
            // Holding activation keeps the new scene from replacing the menu until EndWait allows
            // it, so the loading bar can be drawn.
            DataLoader.Instance.load.allowSceneActivation = false;
            StartCoroutine(EndWait());

        }
        else
        {
            DataLoader.Instance.ControlSelection.SetActive(true);
        }
    }

    /// <summary>
    /// Starting Loading progress bar
    /// </summary>
    public void StartLoad()
    {
        // EndWait reads DataLoader.load, so an async operation must already be stored there before
        // this is called.
        StartCoroutine(EndWait());
    }

    /// <summary>
    /// Saving Mode
    /// </summary>
    public void SaveMode()
    {
        // The mode is the clicked button's name; ControlSelection_Back and StoreControl later test
        // whether it contains "End".
        PlayerPrefs.SetString("Mode", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);

        DataLoader.Instance.ModeSelection.SetActive(false);
        DataLoader.Instance.LevelSelection.SetActive(true);
    }

    /// <summary>
    /// Play Button
    /// </summary>
    public void Play()
    {
        // Four cases: with both car and mode selection the car panel opens on the static camera;
        // with mode only, the mode panel opens; with car only, the car panel opens; with neither,
        // the player goes straight to levels.
        DataLoader.Instance.MainMenu.SetActive(false);

        if (Settings.Instance.UseModeSelection && Settings.Instance.UseCarSelection)
        {
            DataLoader.Instance.CarSelection.SetActive(true);

            DataLoader.Instance.StaticCamera.SetActive(true);
            DataLoader.Instance.DynamicCamera.SetActive(false);

        }
        else if (Settings.Instance.UseModeSelection)
        {

            DataLoader.Instance.ModeSelection.SetActive(true);

        }
        else if (Settings.Instance.UseCarSelection)
        {
            DataLoader.Instance.CarSelection.SetActive(true);

            DataLoader.Instance.StaticCamera.SetActive(true);
            DataLoader.Instance.DynamicCamera.SetActive(false);
        }
        else
        {
            DataLoader.Instance.LevelSelection.SetActive(true);
        }

    }

    /// <summary>
    /// exit button function
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Store Control
    /// </summary>
    public void StoreControl()
    {
        // Both branches below load build index 1, so the saved mode does not change which scene
        // starts here.
        PlayerPrefs.SetString("ControlType", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        DataLoader.Instance.ControlSelection.SetActive(false);

        DataLoader.Instance.EndLoading.SetActive(true);

        if (PlayerPrefs.GetString("Mode").Contains("End"))
        {
            DataLoader.Instance.load = SceneManager.LoadSceneAsync(1);

        }
        else
        {
            DataLoader.Instance.load = SceneManager.LoadSceneAsync(1);
        }

        DataLoader.Instance.load.allowSceneActivation = false;
        StartCoroutine(EndWait());

    }


    /// <summary>
    /// opening developer play store account
    /// </summary>
    public void More()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    /// <summary>
    /// Rating this app
    /// </summary>
    public void RateUs()
    {
        // Only when a network is reachable is "Rate" set to "Hide", which stops StartWait from
        // offering the rating dialog again; offline, the no-internet panel is shown instead.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            PlayerPrefs.SetString("Rate", "Hide");
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);

        }
        else
        {
            DataLoader.Instance.NoInternet.SetActive(true);
        }
    }

    /// <summary>
    /// Back from mode selection
    /// </summary>
    public void ModeSelection_Back()
    {

        // Going back to the car panel restores the static camera that SaveSelectedVehicleAndAds
        // turned off.
        if (Settings.Instance.UseCarSelection)
        {

            DataLoader.Instance.CarSelection.SetActive(true);
            DataLoader.Instance.ModeSelection.SetActive(false);
            DataLoader.Instance.StaticCamera.SetActive(true);
            DataLoader.Instance.DynamicCamera.SetActive(false);
        }
        else
        {
            DataLoader.Instance.ModeSelection.SetActive(false);

            DataLoader.Instance.MainMenu.SetActive(true);

            DataLoader.Instance.StaticCamera.SetActive(false);
            DataLoader.Instance.DynamicCamera.SetActive(true);
        }
    }

    /// <summary>
    /// Getting back from control selection
    /// </summary>
    public void ControlSelection_Back()
    {
        // A mode name containing "End" returns to mode selection; any other mode returns to level
        // selection.
        if (PlayerPrefs.GetString("Mode").Contains("End"))
        {
            DataLoader.Instance.ModeSelection.SetActive(true);
            DataLoader.Instance.ControlSelection.SetActive(false);
        }
        else  // if trigger mode is not on
        {
            DataLoader.Instance.ControlSelection.SetActive(false);
            DataLoader.Instance.LevelSelection.SetActive(true);
        }
    }

    /// <summary>
    /// Back from level selection
    /// </summary>
    public void LevelSelection_Back()
    {
        // Back goes to the panel before levels, following the same choices as Play: mode selection
        // whenever it is on, else the car panel with the static camera, else the main menu.
        if (Settings.Instance.UseCarSelection && Settings.Instance.UseModeSelection)
        {
            DataLoader.Instance.ModeSelection.SetActive(true);
            DataLoader.Instance.LevelSelection.SetActive(false);

        }
        else if (Settings.Instance.UseCarSelection && !Settings.Instance.UseModeSelection)
        {
            DataLoader.Instance.CarSelection.SetActive(true);
            DataLoader.Instance.LevelSelection.SetActive(false);
            DataLoader.Instance.StaticCamera.SetActive(true);
            DataLoader.Instance.DynamicCamera.SetActive(false);

        }
        else if (!Settings.Instance.UseCarSelection && Settings.Instance.UseModeSelection)
        {
            DataLoader.Instance.ModeSelection.SetActive(true);
            DataLoader.Instance.LevelSelection.SetActive(false);

        }
        else
        {
            DataLoader.Instance.MainMenu.SetActive(true);
            DataLoader.Instance.LevelSelection.SetActive(false);
        }
    }

    /// <summary>
    /// Intro scene waiting code
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartWait()
    {
        // Audio setting after restart
        if (PlayerPrefs.GetString("Audio", "On") == "On")
        {
            // Missing preferences default to "On", so a first run starts with sound enabled.
            DataLoader.Instance.Sound.GetComponent<Image>().sprite = DataLoader.Instance.SoundOn;
            DataLoader.Instance.Sound.GetComponentInChildren<Text>().text = "Sound On";
            AudioListener.pause = false;

        }
        else
        {
            DataLoader.Instance.Sound.GetComponent<Image>().sprite = DataLoader.Instance.SoundOff;
            DataLoader.Instance.Sound.GetComponentInChildren<Text>().text = "Sound Off";
            AudioListener.pause = true;
        }

        // For skiping flashing between scenes

        yield return new WaitForSeconds(0.001f);


        // When "ModeSelectionOn" is set, the menu opens straight on mode selection and the key is
        // deleted, so this happens only on the next start.
        if (!PlayerPrefs.HasKey("ModeSelectionOn"))
        {
            if (PlayerPrefs.GetString("Rate") == string.Empty)
            {
                // The integer overload returns 5 to 99, and the 47 even values among those 95 give
                // about even odds. The rating dialog then appears only if "NotFirst" is non-empty;
                // otherwise the main menu opens.
                if (Random.Range(5, 100) % 2 == 0)
                {
                    if (PlayerPrefs.GetString("NotFirst") == string.Empty)
                    {
                        DataLoader.Instance.MainMenu.SetActive(true);

                    }
                    else
                    {
                        DataLoader.Instance.RateUsDialoge.SetActive(true);
                    }
                }
                else
                {
                    DataLoader.Instance.MainMenu.SetActive(true);
                }
            }
            else
            {

                DataLoader.Instance.MainMenu.SetActive(true);

            }
        }
        else
        {
            DataLoader.Instance.ModeSelection.SetActive(true);
            // The mode system's status check runs right after its panel is shown.
            ModeSystem.instance.CheckStatus();
            PlayerPrefs.DeleteKey("ModeSelectionOn");
        }
    }

    /// <summary>
    /// Slowly loading the new scene and creating progression in loading bar
    /// </summary>
    /// <returns></returns>
    public IEnumerator EndWait()
    {
        // A short delay before polling the load.
        yield return new WaitForSeconds(0.3f);

        float percentage = 0.0f;

        while (!DataLoader.Instance.load.isDone)
        {
            // With activation held, Unity reports progress only up to 0.9, so the bar is scaled by
            // 1/0.9: progress 0.45 fills half the bar while the text shows 45%.
            if (DataLoader.Instance.load.progress < 0.9f)
            {
                DataLoader.Instance.LoadingBar.fillAmount = DataLoader.Instance.load.progress / 0.9f;
                percentage = DataLoader.Instance.load.progress * 100f;
                DataLoader.Instance.LoadingBarTex.text = (int)percentage + "%";
            }
            else
            {
                DataLoader.Instance.LoadingBar.fillAmount = DataLoader.Instance.load.progress / 0.9f;
                percentage = (DataLoader.Instance.load.progress / 0.9f) * 100f;
                // At 0.9 the bar is full and the text is fixed at 98%, and allowing activation
                // lets isDone become true, which ends the loop.
                DataLoader.Instance.LoadingBarTex.text = 98 + "%";
                DataLoader.Instance.load.allowSceneActivation = true;
            }

            yield return null;
        }

        // Yielding the operation itself waits for any remaining completion after the loop.
        yield return DataLoader.Instance.load;


    }


}
