/*
 * Runs one gameplay scene. Awake activates the truck chosen by mainmenu.currentTruck, and Start
 * turns on the child objects for the chosen level (layout, workers, waypoints) and the matching
 * camera child. It also moves the object tagged "Truck" to that level's spawn point. UI callbacks
 * play a button sound and then pause, resume, fail, restart or leave the scene. Pause and fail
 * both freeze the game through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class GamePlay : MonoBehaviour
{

    public GameObject GamePlayPannel;
    public GameObject FailPannel;
    public GameObject PausePannel;
    private int index;
    public GameObject[] gearSwitch;
    public GameObject gearSwitchButton;
    public Slider gearSwitchSlider;
    private bool isGearSwitched;
    public GameObject players;
    public GameObject positions;
    public bool cambool;
    private float offset;

    public AudioSource audio;

    public AudioClip Buttonaudiclip;
    public AudioClip completeaudiclip;
    public AudioClip failaudiclip;


    public GameObject workerParent;
    public GameObject workerLevel;

    public GameObject workerWayPointsParent;
    public GameObject workerWayPointsLevel;


    public GameObject LevelsParent;
    public GameObject LevelsLevel;


    /// <summary>
    /// Assigned in Start, not Awake, so other scripts' Awake calls in the same scene cannot rely on
    /// it yet.
    /// </summary>
    public static GamePlay instance;

    /// <summary>
    /// Starts true, and GameFailPanel clears it, so the fail sequence runs at most once per scene
    /// load. A reload creates a fresh component and resets it.
    /// </summary>
    private bool isgameover = true;
    // Use this for initialization
    private void Awake()
    {
        // Detaching the truck to the scene root means it no longer moves with the players object.
        // For example, currentTruck 2 activates the third child.
        this.players.transform.GetChild(mainmenu.currentTruck).gameObject.SetActive(true);
        this.players.transform.GetChild(mainmenu.currentTruck).transform.parent = null;
    }

    void Start()
    {
        GamePlay.instance = this;

        // Time.timeScale is global and survives scene loads, so it must be reset here after a
        // pause or fail has set it to 0.
        Time.timeScale = 1;
        this.isGearSwitched = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        this.cambool = false;
        this.index = 0;

        // mainmenu.currentlevel is one-based, so level 3 selects child index 2. The same index
        // picks the worker, waypoint and spawn-position children below.
        this.LevelsParent = this.LevelsLevel.transform.GetChild(mainmenu.currentlevel - 1).gameObject;
        this.LevelsParent.SetActive(true);

        this.workerParent = this.workerLevel.transform.GetChild(mainmenu.currentlevel - 1).gameObject;
        this.workerParent.SetActive(true);


        this.workerWayPointsParent = this.workerWayPointsLevel.transform.GetChild(mainmenu.currentlevel - 1).gameObject;
        this.workerWayPointsParent.SetActive(true);

        GameObject.FindGameObjectWithTag("Truck").transform.position = positions.transform.GetChild(mainmenu.currentlevel - 1).transform.position;
        // The zero-based level index maps to a camera child. For example, index 7 (level 8)
        // activates child 0 and index 9 activates child 4. Indices with no branch, such as 0 or 6,
        // activate no extra camera child.
        if (mainmenu.currentlevel - 1 == 1)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(0).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 2)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(1).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 3)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(2).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 4)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(3).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 5)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(4).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 9)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(4).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 8)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(3).gameObject.SetActive(true);
        }
        if (mainmenu.currentlevel - 1 == 7)
        {
            GameObject.FindGameObjectWithTag("Camera").transform.GetChild(0).gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("removeads") == 0)
        {
        }

    }

    void Update()
    {

    }

    public void Restart()
    {
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
        }
        // The sound is started before the current scene is reloaded.
        audio.PlayOneShot(Buttonaudiclip, 1F);

        Application.LoadLevel(Application.loadedLevel);
    }

    public void MainMenu()
    {
        audio.PlayOneShot(Buttonaudiclip, 1F);
        Application.LoadLevel(0);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
        }
    }
    public void NextButton()
    {
        audio.PlayOneShot(Buttonaudiclip, 1F);
        // This static flag is set before scene 0 loads, so that scene can read it.
        mainmenu.levleselect = true;
        Application.LoadLevel(0);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
        }
    }
    public void GameFailPanel()
    {
        // This guard stops repeated fail triggers from replaying the sound and ad.
        if (this.isgameover)
        {
            this.isgameover = false;
            audio.PlayOneShot(failaudiclip, 1F);
            print("levle fail");
            FailPannel.SetActive(true);

            SystemCaller.Instance.DisplayAD("4");
            GamePlayPannel.SetActive(false);
            if (PlayerPrefs.GetInt("removeads") == 0)
            {
            }
            // Freezing time-scaled updates stops gameplay, but UI buttons still respond.
            Time.timeScale = 0;
        }


    }

    public void GamePauseButton()
    {
        audio.PlayOneShot(Buttonaudiclip, 1F);
        print("pause button");
        PausePannel.SetActive(true);
        SystemCaller.Instance.DisplayAD("3");
        GamePlayPannel.SetActive(false);
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
        }
        Time.timeScale = 0;
    }

    public void resumeButton()
    {
        print("resumme button");
        GamePlayPannel.SetActive(true);
        PausePannel.SetActive(false);
        // This undoes the freeze set in GamePauseButton.
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("removeads") == 0)
        {
        }
    }

    public void SwitchGear()
    {
        // A slider at 1 or above shows gearSwitch[1]; any lower value shows gearSwitch[0]. Either
        // way exactly one of the two stays active.
        if (this.gearSwitchSlider.value >= 1.0f)
        {

            this.gearSwitch[0].gameObject.SetActive(false);
            this.gearSwitch[1].gameObject.SetActive(true);
        }
        else
        {
            this.gearSwitch[1].gameObject.SetActive(false);
            this.gearSwitch[0].gameObject.SetActive(true);
        }
    }
}
