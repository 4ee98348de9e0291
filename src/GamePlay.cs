/*
 * Runs one gameplay scene of a driving and parking game. Awake wires the pause, fail and complete
 * buttons by child position under the UI-tagged canvas, and fills Levels from a scene group chosen
 * by the "Mode" player pref. Start reads the "ControlType", "Audio" and "Level" prefs and
 * activates the chosen level. It then applies that level's countdown, checkpoint count, speed
 * limit, parking flag and mission dialog, and starts the timer. Violation handlers and the
 * countdown show warning or fail panels only while neither the Complete nor the Fail panel is
 * showing. Restart, main menu and next each show the loading overlay and start an async load that
 * EndWait finishes through the shared load field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Awake stores each new component in the static instance field, so it always points at the one
/// that woke last.
/// </summary>
public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Awake replaces this with the children of the mode's level group when Mode is Easy, Medium or
    /// Career; otherwise the Inspector array stays. Level numbers are 1-based, so level 3 uses
    /// element 2.
    /// </summary>
    [SerializeField] GameObject[] Levels;
    
    [Space(5)]
    [Header("Tag --> Player")]
    [SerializeField] GameObject ControlCanvas;
    
    [Space(5)]
    [Header("Tag --> UI")]
    [SerializeField] GameObject GamePlayCanvas;

    [Space(5)]
    [SerializeField] GameObject Loading;
    [SerializeField] Image LoadingBar;
    [SerializeField] Text LoadingBarTex;

    /// <summary>
    /// Created by MainMenu or RestartGame and polled by EndWait; a later call overwrites it, so
    /// only the newest load is tracked.
    /// </summary>
    AsyncOperation load;
    
    public Text TimeDisplay;
    public Text Speed_Limit;
    
    /// <summary>
    /// Countdown length in seconds, taken in Start from the mode's times array. It stays 0 when no
    /// mode or level branch matches, and then the countdown ends at once with a fail.
    /// </summary>
    int LevelTime;

    /// <summary>
    /// Parsed from the "Level" pref (default "1") and used as a 1-based index into Levels and the
    /// times arrays.
    /// </summary>
    int level;
   
    public static GamePlay instance;

    public bool RightDirection;
    public GameObject WayPoint;

    /// <summary>
    /// Seconds per level, read at index level minus one. Easy and Medium read indices 0 to 5 and
    /// Career reads 0 to 9, so each array needs at least that many entries.
    /// </summary>
    [Space(5)]
    [Header("Time Values Of Levels")]
    
    [Space(5)]
    public int[] EasyModeTimes;
    [Space(5)]
    public int[] MediumModeTimes;
    [Space(5)]
    public int[] CareerModeTimes;

    [Space(5)]
    [Header("Dialoge References")]

    [Space(5)]
    [SerializeField] GameObject Startbutton;
    
    [Space(2)]
    [SerializeField] GameObject MissionDialoge;
    
    [Space(2)]
    [SerializeField] Text MissionMessage;
    
    [Space(2)]
    [SerializeField] GameObject DangerIndicatior;

    [Space(2)]
    [SerializeField] GameObject SpeedExceedDialog;

    [Space(2)]
    [SerializeField] GameObject BustedPanel;

    [Space(2)]
    [SerializeField] GameObject TrafficLightBrake;


    /// <summary>
    /// Awake overwrites this with the PoliceIcon child of the car chassis; EnableDangerIndicator
    /// switches it on.
    /// </summary>
    public GameObject Police;
   
    /// <summary>
    /// Switched on in Start for the levels whose missions involve traffic lights.
    /// </summary>
    public GameObject Trafficlights;

    
    private void Awake()
    {
        // Time scale is global and persists across scene loads, so it is reset here in case Pause
        // left it at 0.
        Time.timeScale = 1;

        // Keeps a mobile screen from dimming during a drive.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        AdsController.Instance.HideAdMobBanner();
        
        instance = this;

        // Needs a car controller in the scene whose chassis has a child named PoliceIcon; without
        // it this line throws and the rest of Awake never runs.
        Police = FindObjectOfType<RCC_CarControllerV3>().chassis.transform.Find("PoliceIcon").gameObject;

        // Both canvases are found by tag, so any Inspector values for these fields are replaced
        // here.
        ControlCanvas = GameObject.FindGameObjectWithTag("GameController");
       
        GamePlayCanvas = GameObject.FindGameObjectWithTag("UI");

        // Buttons are found by child position inside each panel. Reordering the canvas or panel
        // children changes which button runs which handler, or makes the lookup throw.
        GamePlayCanvas.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(delegate { Resume(); }); //Pause Resume
        
        GamePlayCanvas.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(delegate { Restart(); }); //Pause Restart
        
        GamePlayCanvas.transform.GetChild(0).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate { MainMenu(); }); //Pause Main Menu

        
        GamePlayCanvas.transform.GetChild(1).GetChild(1).GetComponent<Button>().onClick.AddListener(delegate { Restart(); }); //Fail Restart
        
        GamePlayCanvas.transform.GetChild(1).GetChild(2).GetComponent<Button>().onClick.AddListener(delegate { MainMenu(); });//Fail Mainmenu
        

        GamePlayCanvas.transform.GetChild(2).GetChild(1).GetComponent<Button>().onClick.AddListener(delegate { Next(); });//Complete Next
        
        GamePlayCanvas.transform.GetChild(2).GetChild(2).GetComponent<Button>().onClick.AddListener(delegate { Restart(); });//Complete Restart
        
        GamePlayCanvas.transform.GetChild(2).GetChild(3).GetComponent<Button>().onClick.AddListener(delegate { MainMenu(); });//Complete Mainmenu
      
        
        // Child 4 of the canvas is the loading overlay. Its bar image sits at grandchild 0/0 and
        // its percent text at child 2, and EndWait relies on both.
        Loading = GamePlayCanvas.transform.GetChild(4).gameObject;
      
        LoadingBar = Loading.transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Image>();
      
        LoadingBarTex = Loading.transform.GetChild(2).gameObject.GetComponent<Text>();

        // Levels is resized to the group's child count and filled in child order, so level N is
        // the group's Nth child.
        if (PlayerPrefs.GetString("Mode") == "Easy")
        {
            System.Array.Resize(ref Levels, GameObject.Find("LevelsEasyMode").transform.childCount);

            for (int i = 0; i < GameObject.Find("LevelsEasyMode").transform.childCount; i++)
            {
                Levels[i] = GameObject.Find("LevelsEasyMode").transform.GetChild(i).gameObject;
            }
        }

        if (PlayerPrefs.GetString("Mode") == "Medium")
        {
            System.Array.Resize(ref Levels, GameObject.Find("LevelsMediumMode").transform.childCount);

            for (int i = 0; i < GameObject.Find("LevelsMediumMode").transform.childCount; i++)
            {
                Levels[i] = GameObject.Find("LevelsMediumMode").transform.GetChild(i).gameObject;
            }
        }

        if (PlayerPrefs.GetString("Mode") == "Career")
        {
            System.Array.Resize(ref Levels, GameObject.Find("LevelsCareerMode").transform.childCount);

            for (int i = 0; i < GameObject.Find("LevelsCareerMode").transform.childCount; i++)
            {
                Levels[i] = GameObject.Find("LevelsCareerMode").transform.GetChild(i).gameObject;
            }
        }
    }

    void Start()
    {
        // An unknown or missing ControlType leaves the RCC steering flags as they are. The mapping
        // matches the Steering, Button and Tilt methods.
        if (PlayerPrefs.GetString("ControlType") == "Button")
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }

        if (PlayerPrefs.GetString("ControlType") == "Tilt")
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }

        if (PlayerPrefs.GetString("ControlType") == "Steering")
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }

        // Audio defaults to "On"; any other stored value keeps the listener paused.
        if (PlayerPrefs.GetString("Audio", "On") != "On")
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }

        // int.Parse throws when the pref is not a number. A level above the Levels length throws
        // on the next line.
        level = int.Parse(PlayerPrefs.GetString("Level", "1"));

        // Only the selected level is activated; the other level objects are left untouched.
        Levels[level - 1].gameObject.SetActive(true);


        // Easy levels 1 to 3 hide the speed-limit display and enable parking. Levels 4 to 6 set a
        // speed limit and show the mission dialog in place of the start button, and level 6 also
        // turns on the traffic lights.
        if (PlayerPrefs.GetString("Mode") == "Easy")
        {
            if (level == 1)
            {
                Speed_Limit.enabled = false;

                Speed_Limit.transform.parent.gameObject.SetActive(false);

                LevelTime = EasyModeTimes[0];

                // CheckPoint is stored so the counter text below can read it back; for Easy level
                // 1 it becomes "6/6".
                PlayerPrefs.SetInt("CheckPoint", 6);

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
            }

            if (level == 2)
            {
                Speed_Limit.enabled = false;

                Speed_Limit.transform.parent.gameObject.SetActive(false);

                LevelTime = EasyModeTimes[1];

                PlayerPrefs.SetInt("CheckPoint", 5);

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
            }

            if (level == 3)
            {
                Speed_Limit.transform.parent.gameObject.SetActive(false);
                Speed_Limit.enabled = false;

                LevelTime = EasyModeTimes[2];

                PlayerPrefs.SetInt("CheckPoint", 4);

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
            }

            if (level == 4)
            {
                // speedLimit is static, so branches that never set it keep whatever value it
                // already held.
                SpeedChecker.speedLimit = 65;

                LevelTime = EasyModeTimes[3];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";
            
                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
            }

            if (level == 5)
            {
                SpeedChecker.speedLimit = 70;

                LevelTime = EasyModeTimes[4];

                PlayerPrefs.SetInt("CheckPoint", 0);
               
                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
            }

            if (level == 6)
            {
                SpeedChecker.speedLimit = 80;

                LevelTime = EasyModeTimes[5];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Traffic Lights";

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
                
                Trafficlights.SetActive(true);
            }
        }

        // Medium levels 1 to 3 hide the speed display, and only level 1 forbids parking. Levels 4
        // to 6 never assign CanPark, so the car keeps its own value.
        if (PlayerPrefs.GetString("Mode") == "Medium")
        {
            if (level == 1)
            {
                LevelTime = MediumModeTimes[0];

                PlayerPrefs.SetInt("CheckPoint", 3);

                FindObjectOfType<RCC_CarControllerV3>().CanPark = false;
                Speed_Limit.enabled = false;
                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 2)
            {
                LevelTime = MediumModeTimes[1];

                PlayerPrefs.SetInt("CheckPoint", 7);

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
                Speed_Limit.enabled = false;
                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 3)
            {
                LevelTime = MediumModeTimes[2];

                PlayerPrefs.SetInt("CheckPoint", 18);

                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;
                Speed_Limit.enabled = false;
                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 4)
            {
                SpeedChecker.speedLimit = 90;

                LevelTime = MediumModeTimes[3];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";

                Trafficlights.SetActive(true);
            }

            if (level == 5)
            {
                SpeedChecker.speedLimit = 90;

                LevelTime = MediumModeTimes[4];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";

                Trafficlights.SetActive(true);
            }

            if (level == 6)
            {
                SpeedChecker.speedLimit = 90;

                LevelTime = MediumModeTimes[5];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";
                
                Trafficlights.SetActive(true);
            }
        }

        // Career levels 1 to 5 forbid parking, hide the speed display and keep the start button.
        // Levels 6 to 10 allow parking, set a limit of 100, show the mission dialog and turn on
        // the traffic lights.
        if (PlayerPrefs.GetString("Mode") == "Career")
        {
            if (level == 1)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = false;
                Speed_Limit.enabled = false;

                LevelTime = CareerModeTimes[0];

                PlayerPrefs.SetInt("CheckPoint", 8);

                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 2)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = false;
                Speed_Limit.enabled = false;

                LevelTime = CareerModeTimes[1];

                PlayerPrefs.SetInt("CheckPoint", 11);

                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }


            if (level == 3)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = false;
                Speed_Limit.enabled = false;

                LevelTime = CareerModeTimes[2];

                PlayerPrefs.SetInt("CheckPoint", 13);

                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 4)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = false;
                Speed_Limit.enabled = false;

                LevelTime = CareerModeTimes[3];

                PlayerPrefs.SetInt("CheckPoint", 12);
               

                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 5)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = false;
                Speed_Limit.enabled = false;

                LevelTime = CareerModeTimes[4];

                PlayerPrefs.SetInt("CheckPoint", 16);
               

                Speed_Limit.transform.parent.gameObject.SetActive(false);
            }

            if (level == 6)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;

                SpeedChecker.speedLimit = 100;

                LevelTime = CareerModeTimes[5];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";

                Trafficlights.SetActive(true);
            }

            if (level == 7)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;

                SpeedChecker.speedLimit = 100;

                LevelTime = CareerModeTimes[6];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";
                
                Trafficlights.SetActive(true);
            }

            if (level == 8)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;

                SpeedChecker.speedLimit = 100;

                LevelTime = CareerModeTimes[7];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";
                
                Trafficlights.SetActive(true);
            }

            if (level == 9)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;

                SpeedChecker.speedLimit = 100;

                LevelTime = CareerModeTimes[8];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";
                
                Trafficlights.SetActive(true);
            }

            if (level == 10)
            {
                FindObjectOfType<RCC_CarControllerV3>().CanPark = true;

                SpeedChecker.speedLimit = 100;

                LevelTime = CareerModeTimes[9];

                PlayerPrefs.SetInt("CheckPoint", 0);

                Startbutton.SetActive(false);
                MissionDialoge.SetActive(true);
                MissionMessage.text = "Park The Car To Destination Point Following Speed Limits.";
                
                Trafficlights.SetActive(true);
            }
        }
        
        // Written for every level, even where the display was hidden above.
        Speed_Limit.text = "Speed Limit => " + SpeedChecker.speedLimit;

        // Shows the stored checkpoint count as both numerator and denominator; this needs an
        // object tagged Text with a Text component.
        GameObject.FindGameObjectWithTag("Text").GetComponent<Text>().text = PlayerPrefs.GetInt("CheckPoint") + "/" + PlayerPrefs.GetInt("CheckPoint");
        
        // Runs after the level is active, because it inspects that level's children.
        ActivateNextCheckPoint();
        
        // The car controller is cached in Script here, but the methods below still look the car up
        // with FindObjectOfType.
        Script = FindObjectOfType<RCC_CarControllerV3>();
        
        // Must follow the level branches, since StartTimer reads the LevelTime set there.
        StartTimer();
    }

    /// <summary>
    /// Turns the on-screen controls back on and tells the scene's SafePoints to reset.
    /// </summary>
    public void ResetPos()
    {
        ControlCanvas.SetActive(true);
        FindObjectOfType<SafePoints>().Reset();
    }

    /// <summary>
    /// Shows the Fail panel found by name under the UI-tagged object; nothing else is stopped here.
    /// </summary>
    public void EndGame()
    {
        GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Saves the choice so later scenes apply it in Start, and also applies it at once.
    /// </summary>
    public void Steering()
    {
        PlayerPrefs.SetString("ControlType", "Steering");
        
        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = true;
    }

    public void Button()
    {
        PlayerPrefs.SetString("ControlType", "Button");

        RCC_Settings.Instance.useAccelerometerForSteering = false;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
    }

    public void Tilt()
    {
        PlayerPrefs.SetString("ControlType", "Tilt");

        RCC_Settings.Instance.useAccelerometerForSteering = true;
        RCC_Settings.Instance.useSteeringWheelForSteering = false;
    }

    public float Duration;

    public RCC_CarControllerV3 Script;

    /// <summary>
    /// Counts down once per second. WaitForSeconds uses scaled time, so Pause at time scale 0 stops
    /// the countdown. Starting from N, the display shows N-1 down to 1, one second each, then
    /// 00:00. For N = 3 it shows 00:02, then 00:01, then 00:00.
    /// </summary>
    public IEnumerator LevelTimeDisplay(int time)
    {
        // minute is taken again from time at each tick.
        int minute = time / 60;
        
        // Stops when the count reaches 1 or the Complete panel is showing; both are checked only
        // once per second.
        while (time > 1 && !GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.activeInHierarchy)
        {
            time--;

            minute = time / 60;

            // From 60 up the seconds part is time minus whole minutes, for example 75 - 60 = 15.
            // Below 60, time itself is already the seconds value.
            if (time >= 60)
            {
                // Seconds of ten or more print as they are, and smaller ones get a leading zero.
                // 74 shows 01:14 and 64 shows 01:04.
                if (time - ((time / 60) * 60) > 9)
                {
                    TimeDisplay.text = "0" + minute + ":" + (time - ((time / 60) * 60));
                }
                else
                {
                    TimeDisplay.text = "0" + minute + ":0" + (time - ((time / 60) * 60));
                }

            }
            else if (time > 9)
            {
                // Below 60 the minute is 0, so 42 shows 00:42 and 7 takes the next branch and
                // shows 00:07.
                TimeDisplay.text = "0" + minute + ":" + time;
            }
            else
            {
                TimeDisplay.text = "0" + minute + ":0" + time;
            }
            yield return new WaitForSeconds(1);
        }

        // Everything from here runs both on timeout and when the loop stops for completion. The
        // car is frozen either way, up to a second after Complete appears.
        TimeDisplay.text = "00:00";

        SpeedExceedDialog.SetActive(false);

        // The tag lookup is repeated because an inactive object can no longer be found by tag.
        if (GameObject.FindGameObjectWithTag("GameController"))
        {
            GameObject.FindGameObjectWithTag("GameController").SetActive(false);
        }

        FindObjectOfType<RCC_CarControllerV3>().canControl = false;
        FindObjectOfType<RCC_CarControllerV3>().engineRunning = false;
        FindObjectOfType<RCC_CarControllerV3>().GetComponent<Rigidbody>().drag = 3f;
        // Needs a Player-tagged object with a child named Colliders. Turning it off and making the
        // body kinematic stops the car moving or colliding.
        GameObject.FindGameObjectWithTag("Player").transform.Find("Colliders").gameObject.SetActive(false);
        FindObjectOfType<RCC_CarControllerV3>().GetComponent<Rigidbody>().isKinematic = true;
        
        // The run counts as failed only if Complete is not showing. Then the Fail panel opens and
        // the map camera and pause panel are hidden.
        if (!GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.activeInHierarchy)
        {
            GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.SetActive(true);

            if (GameObject.FindGameObjectWithTag("MapCam"))
            {
                GameObject.FindGameObjectWithTag("MapCam").gameObject.SetActive(false);
            }

            GameObject.FindGameObjectWithTag("UI").transform.Find("Pause").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When UseTime is off, no countdown runs and the timer text is hidden, so this class sets no
    /// time limit.
    /// </summary>
    public void StartTimer()
    {
        if (Settings.Instance.UseTime)
        {
            StartCoroutine(LevelTimeDisplay(LevelTime));
        }
        else
        {
            TimeDisplay.enabled = false;
        }
    }

    /// <summary>
    /// Only the active level's first child is examined, so the order of the level's children
    /// decides which checkpoint is current. If that child's name contains "Finish", the checkpoint
    /// counter's parent is hidden instead.
    /// </summary>
    public void ActivateNextCheckPoint()
    {
        if (Levels[level - 1].transform.GetChild(0).name.Contains("Finish"))
        {
            GameObject.FindGameObjectWithTag("Text").gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Levels[level - 1].transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true); //Empty
            
            Levels[level - 1].transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false); //Fill
        }
    }

    /// <summary>
    /// Saves a flag under ModeSelectionOn, then leaves through MainMenu after a short delay.
    /// </summary>
    public void Next()
    {
        PlayerPrefs.SetString("ModeSelectionOn", "Done");
        Invoke("MainMenu", 0.1f);
    }

    /// <summary>
    /// Time scale 0 stops physics, the countdown and scaled Invoke delays. The camera and controls
    /// are disabled so no input is read while paused.
    /// </summary>
    public void Pause()
    {
        AudioListener.pause = true;

        ControlCanvas.SetActive(false);

        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = false;

        Time.timeScale = 0;
    }

    /// <summary>
    /// Runs through Invoke from Resume, after the time scale is back to 1.
    /// </summary>
    void ResumeGame()
    {
        ControlCanvas.SetActive(true);

        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = true;
    }

    /// <summary>
    /// Audio is restored from the pref rather than simply unpaused, so a muted player stays muted.
    /// </summary>
    public void Resume()
    {
        if (PlayerPrefs.GetString("Audio", "On") != "On")
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }

        // Invoke counts its delay in scaled time, so the time scale must be 1 before ResumeGame is
        // scheduled.
        Time.timeScale = 1;

        Invoke("ResumeGame", 0.1f);
    }

    /// <summary>
    /// Restores time scale so EndWait's scaled wait can finish, then loads build index 0 with
    /// activation held back.
    /// </summary>
    public void MainMenu()
    {
        Time.timeScale = 1;

        AllPanelOff_LoadingOn();

        load = SceneManager.LoadSceneAsync(0);
        // With activation held back, the load stops at progress 0.9 until EndWait releases it.
        load.allowSceneActivation = false;
        StartCoroutine(EndWait()); 
    }

    /// <summary>
    /// Reloads the current scene by build index, using the same held-back activation and EndWait
    /// path as MainMenu.
    /// </summary>
    void RestartGame()
    {
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<RCC_Camera>().enabled = true;

        load = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

        load.allowSceneActivation = false;

        StartCoroutine(EndWait());
    }

    /// <summary>
    /// Hides both end panels before the overlay appears, then starts the reload after a short
    /// scaled delay.
    /// </summary>
    public void Restart()
    {
        Time.timeScale = 1;

        GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.SetActive(false);

        AllPanelOff_LoadingOn();

        Invoke("RestartGame", 0.1f);
        
    }

    /// <summary>
    /// After a 0.3 second scaled wait, updates the bar every frame. Below 0.9 the bar shows
    /// progress/0.9 but the text shows progress itself: at 0.45 the bar is half full and the text
    /// reads 45%.
    /// </summary>
    IEnumerator EndWait()
    {
        yield return new WaitForSeconds(0.3f);

        float percentage = 0;

        while (!load.isDone)
        {
            if (load.progress < 0.9f)
            {
                LoadingBar.fillAmount = load.progress / 0.9f;

                percentage = (load.progress * 100);

                LoadingBarTex.text = (int)percentage + "%";
            }
            else
            {
                // At 0.9 the bar is full and reads 100%, and activation is allowed so the load can
                // finish and isDone becomes true.
                LoadingBar.fillAmount = load.progress / 0.9f;

                percentage = ((load.progress / 0.9f) * 100);

                LoadingBarTex.text = "100" + "%";

                load.allowSceneActivation = true;
            }

            yield return null;
        }
        // The load is already done here, so this yield returns at once.
        yield return load;
    }

    /// <summary>
    /// Each call adds one step to the danger slider. When the value equals the slider's maximum,
    /// the police icon's renderer, animator, audio and Busted components are enabled.
    /// </summary>
    public void EnableDangerIndicator()
    {
        DangerIndicatior.SetActive(true);

        DangerIndicatior.GetComponent<Slider>().value = DangerIndicatior.GetComponent<Slider>().value + 1;

        if (DangerIndicatior.GetComponent<Slider>().value == DangerIndicatior.GetComponent<Slider>().maxValue)
        {
            Police.SetActive(true);

            Police.GetComponent<SpriteRenderer>().enabled=true;

            Police.GetComponent<Animator>().enabled = true;
            
            Police.GetComponent<AudioSource>().enabled = true;

            Police.GetComponent<Busted>().enabled = true;
        }
    }

    /// <summary>
    /// The speed warning appears only on level 4, in any mode, and only while neither end panel is
    /// showing. Once the danger slider is full, the warning is hidden on any level.
    /// </summary>
    public void ShowSpeedViolation()
    {
        if (level == 4)
        {
            if (!GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.activeInHierarchy
                && !GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.activeInHierarchy)
            {
                SpeedExceedDialog.SetActive(true);
            }

            else
            {
                SpeedExceedDialog.SetActive(false);
            }
        }

        if (DangerIndicatior.GetComponent<Slider>().value >= DangerIndicatior.GetComponent<Slider>().maxValue)
        {
            SpeedExceedDialog.SetActive(false);
        }
    }

    /// <summary>
    /// Freezes the car and clears warnings and controls. The Busted and Fail panels open only if no
    /// end panel is already up, so a completed run is not turned into a fail.
    /// </summary>
    public void Busted()
    {
        FindObjectOfType<RCC_CameraOrbit>().enabled = true;
        
        FindObjectOfType<RCC_CarControllerV3>().Freeze();
        
        SpeedExceedDialog.SetActive(false);
        TrafficLightBrake.SetActive(false);
        
        if (GameObject.FindGameObjectWithTag("MapCam"))
        {
            GameObject.FindGameObjectWithTag("MapCam").gameObject.SetActive(false);
        }

        FindObjectOfType<RCC_CarControllerV3>().canControl = false;
        FindObjectOfType<RCC_CarControllerV3>().engineRunning = false;
        FindObjectOfType<RCC_CarControllerV3>().GetComponent<Rigidbody>().drag = 3f;

        if (GameObject.FindGameObjectWithTag("GameController"))
        {
            GameObject.FindGameObjectWithTag("GameController").SetActive(false);
        }

        if (!GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.activeInHierarchy
            && !GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.activeInHierarchy)
        {
            BustedPanel.SetActive(true);

            GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.SetActive(true);

            GameObject.FindGameObjectWithTag("UI").transform.Find("Pause").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Like ShowSpeedViolation, except the traffic-light panel replaces the speed warning on level
    /// 4.
    /// </summary>
    public void TrafficSignalViolation()
    {
        if (level == 4)
        {
            if (!GameObject.FindGameObjectWithTag("UI").transform.Find("Complete").gameObject.activeInHierarchy
                && !GameObject.FindGameObjectWithTag("UI").transform.Find("Fail").gameObject.activeInHierarchy)
            {
                TrafficLightBrake.SetActive(true);
                SpeedExceedDialog.SetActive(false);
            }

            else
            {
                TrafficLightBrake.SetActive(false);
            }
        }

        if (DangerIndicatior.GetComponent<Slider>().value >= DangerIndicatior.GetComponent<Slider>().maxValue)
        {
            TrafficLightBrake.SetActive(false);
        }
            
    }

    
    /// <summary>
    /// Child 1 of the complete panel is the button that Awake wires to Next.
    /// </summary>
    public void hideNextButton()
    {
        GamePlayCanvas.transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Turns on the loading overlay and hides the pause, fail and complete panels, every warning
    /// dialog and the map camera, so nothing covers the progress bar.
    /// </summary>
    void AllPanelOff_LoadingOn()
    {
        Loading.SetActive(true);
        
        GamePlayCanvas.transform.GetChild(0).gameObject.SetActive(false);
        GamePlayCanvas.transform.GetChild(1).gameObject.SetActive(false);
        GamePlayCanvas.transform.GetChild(2).gameObject.SetActive(false);

        MissionDialoge.SetActive(false);
        DangerIndicatior.SetActive(false);
        SpeedExceedDialog.SetActive(false);
        BustedPanel.SetActive(false);
        TrafficLightBrake.SetActive(false);

        if (GameObject.FindGameObjectWithTag("MapCam"))
        {
            GameObject.FindGameObjectWithTag("MapCam").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Requests a rewarded video from AdsController and hides the Continue panel; this method
    /// itself resumes nothing.
    /// </summary>
    public void ResumeAd()
    {
        AdsController.Instance.Rewarded_Video();
      
        GameObject.FindGameObjectWithTag("UI").transform.Find("Continue").gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Pauses all audio, then passes the game-over handling to the car controller's
    /// GameOverCallback.
    /// </summary>
    public void GameFail()
    {
        AudioListener.pause = true;
        FindObjectOfType<RCC_CarControllerV3>().GameOverCallback();
    }
}
