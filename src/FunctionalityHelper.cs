/*
 * Collects scene object references into the shared DataLoader singleton and wires the menu buttons
 * to MainBehaviours handlers. Most UI panels are found by their child position under the object
 * tagged "UI", so the order of those children is part of the contract. Get_Refrences must run
 * before Add_Listeners, because the listeners are attached through the panel references it stores.
 * DisActiveAll and Fetch_Levels rebuild the level button list and hide or show every entry.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// this class stores all the references and button listners
/// </summary>
public class FunctionalityHelper : MonoBehaviour
{
    ///<summary>
    ///Reference to this instance
    ///</summary>
    public static FunctionalityHelper Instance;

    /// <summary>
    /// UI_Manager adds this component at runtime and at once calls Get_Refrences through Instance;
    /// AddComponent runs Awake immediately, so Instance is already set by then.
    /// </summary>
    private void Awake()
    {
        // Assigning instance
        Instance = this;
    }

    ///<summary>
    ///Getting all the references
    ///</summary>
    public void Get_Refrences()
    {
        // GameObject.Find matches by name and only finds active objects, so both cameras must be
        // active when this runs; UI_Manager switches the static one off only after initialization.
        DataLoader.Instance.StaticCamera = GameObject.Find("StaticCamera").gameObject;
        DataLoader.Instance.DynamicCamera = GameObject.Find("DynamicCamera").gameObject;

        // Panels are taken by child position under the "UI" object: 0 main menu, 1 cars, 2 modes,
        // 3 levels, 4 controls, 5 exit, 6 store, 7 rating dialog, 8 loading, 9 no-internet.
        // Reordering those children silently rebinds every panel.
        DataLoader.Instance.MainMenu = GameObject.FindGameObjectWithTag("UI").transform.GetChild(0).gameObject;
        DataLoader.Instance.CarSelection = GameObject.FindGameObjectWithTag("UI").transform.GetChild(1).gameObject;
        DataLoader.Instance.ModeSelection = GameObject.FindGameObjectWithTag("UI").transform.GetChild(2).gameObject;
        
        DataLoader.Instance.LevelSelection = GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject;
        DataLoader.Instance.ControlSelection = GameObject.FindGameObjectWithTag("UI").transform.GetChild(4).gameObject;
        DataLoader.Instance.ExitMenu = GameObject.FindGameObjectWithTag("UI").transform.GetChild(5).gameObject;

        DataLoader.Instance.Store = GameObject.FindGameObjectWithTag("UI").transform.GetChild(6).gameObject;
        DataLoader.Instance.RateUsDialoge = GameObject.FindGameObjectWithTag("UI").transform.GetChild(7).gameObject;
        DataLoader.Instance.EndLoading = GameObject.FindGameObjectWithTag("UI").transform.GetChild(8).gameObject;

        // Child 4 of the main menu is the same button that Add_Listeners wires to AudioControl, so
        // its label and sprite show the current sound state.
        DataLoader.Instance.Sound = GameObject.FindGameObjectWithTag("UI").transform.GetChild(0).transform.GetChild(4).gameObject;
        // The loading panel's child 0 holds the bar Image whose fillAmount EndWait drives, and its
        // child 2 holds the percentage Text.
        DataLoader.Instance.LoadingBar = DataLoader.Instance.EndLoading.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Image>();
        DataLoader.Instance.LoadingBarTex = DataLoader.Instance.EndLoading.transform.GetChild(2).gameObject.GetComponent<Text>();


        //Initializing cars list for car selection
        int total = GameObject.Find("SelectionObjects").transform.childCount;
        // Array.Resize also creates the array when it is null. Each child of SelectionObjects
        // becomes one car in child order, so a car's index here is the index saved under the
        // "Vehicle" preference.
        System.Array.Resize(ref DataLoader.Instance.Cars, total);
        for(int i = 0; i < total; i++)
        {
            DataLoader.Instance.Cars[i] = GameObject.Find("SelectionObjects").transform.GetChild(i).gameObject;
        }

        // The select button's label, "Select" or "Locked", is what CarsLocker writes and what
        // SaveSelectedVehicleAndAds checks before accepting a car.
        DataLoader.Instance.SelectButton = DataLoader.Instance.CarSelection.transform.GetChild(2).gameObject;
        DataLoader.Instance.InfoText = DataLoader.Instance.CarSelection.transform.GetChild(3).gameObject.GetComponent<Text>();

        DataLoader.Instance.NoInternet = GameObject.FindGameObjectWithTag("UI").transform.GetChild(9).gameObject;

        //Initializing levels list for level selection
        System.Array.Resize(ref DataLoader.Instance.Levels, Settings.Instance.TotalLevels-1);
        // Levels holds TotalLevels-1 buttons taken from the level panel's child 1 container,
        // skipping that container's child 0; with TotalLevels 6, children 1 to 5 fill Levels[0] to
        // Levels[4]. A TotalLevels below 1 gives a negative size, and Resize throws.
        for(int i = 0; i < Settings.Instance.TotalLevels-1; i++)
        {
            DataLoader.Instance.Levels[i] = GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.transform.GetChild(1).transform.GetChild(i + 1).gameObject;
            DataLoader.Instance.Levels[i].gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// disables all levels buttons 
    /// </summary>
    public void DisActiveAll()
    {
        // The loop uses the current Levels length, so Get_Refrences or Fetch_Levels must have
        // sized the array first; the references are re-read before each button is hidden.
        for (int i = 0; i < DataLoader.Instance.Levels.Length; i++)
        {
            DataLoader.Instance.Levels[i] = GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.transform.GetChild(1).transform.GetChild(i + 1).gameObject;
            DataLoader.Instance.Levels[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// enables all levels buttons
    /// </summary>
    public void Fetch_Levels()
    {
        // Repeats the level setup from Get_Refrences, so the list follows any change to
        // TotalLevels made since then and every listed button is shown again.
        System.Array.Resize(ref DataLoader.Instance.Levels, Settings.Instance.TotalLevels - 1);

        for (int i = 0; i < Settings.Instance.TotalLevels - 1; i++)
        {
            DataLoader.Instance.Levels[i] = GameObject.FindGameObjectWithTag("UI").transform.GetChild(3).gameObject.transform.GetChild(1).transform.GetChild(i+1).gameObject;
            DataLoader.Instance.Levels[i].gameObject.SetActive(true);
        }

    }


    /// <summary>
    /// Adding button listeners to all UI buttons
    /// </summary>
    public void Add_Listeners()
    {
        
        // AddListener appends, so calling this method twice makes every button fire its handler
        // twice.
        DataLoader.Instance.MainMenu.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.Play);
        DataLoader.Instance.MainMenu.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.More);
        DataLoader.Instance.MainMenu.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.RateUs);
        DataLoader.Instance.MainMenu.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.AudioControl);

        // All three mode buttons share SaveMode, which tells them apart by the name of the clicked
        // object, so those names are the stored mode values.
        DataLoader.Instance.ModeSelection.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.SaveMode);
        DataLoader.Instance.ModeSelection.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.SaveMode);
        DataLoader.Instance.ModeSelection.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.SaveMode);
        DataLoader.Instance.ModeSelection.transform.GetChild(4).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.ModeSelection_Back);

        DataLoader.Instance.CarSelection.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.Next);
        DataLoader.Instance.CarSelection.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.Previous);
        DataLoader.Instance.CarSelection.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.SaveSelectedVehicleAndAds);


        // The three control buttons likewise share StoreControl, which saves the clicked button's
        // name as the control type.
        DataLoader.Instance.ControlSelection.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.StoreControl);
        DataLoader.Instance.ControlSelection.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.StoreControl);
        DataLoader.Instance.ControlSelection.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.StoreControl);
        DataLoader.Instance.ControlSelection.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.ControlSelection_Back);

        DataLoader.Instance.ExitMenu.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.Exit);
        
        DataLoader.Instance.RateUsDialoge.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.RateUs);

        // The level panel's back button is looked up by the name "Back" rather than by position,
        // unlike the other panels.
        DataLoader.Instance.LevelSelection.transform.Find("Back").GetComponent<Button>().onClick.AddListener(MainBehaviours.Instance.LevelSelection_Back);

    }    
}
