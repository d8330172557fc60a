/*
 * Runs the menu scene. It handles panel navigation driven by string button names, truck browsing
 * and buying, and level selection. It shares PlayerPrefs keys with the gameplay scene: "coins" is
 * the spendable total that LevelComplete adds to, "level" is the highest unlocked level index, and
 * "TruckN" is 1 once truck N is owned. The statics currentlevel and currentTruck carry the
 * player's choices into the gameplay scene. The static levleselect, when set before this scene
 * loads, opens the menu directly at level selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mainmenu : MonoBehaviour
{

    /// <summary>
    /// Holds 20 until levelselection overwrites it with the chosen level.
    /// </summary>
    public static int currentlevel = 20;
    public static int currentTruck;
    public GameObject playButton;
    public GameObject playButtonTruck;
    public GameObject BuyButton;
    public Text ScoreText;
    public GameObject mainPanel;
    public GameObject TruckSelectionPanel;
    public GameObject LevelSelectionPanel;
    public GameObject quitPanel;
    public GameObject settingPanel;
    public GameObject notEnoughCoinsPanel;
    public GameObject LoadingScreenPanel;
    public GameObject cash_not_enough;
    public GameObject soundBtn;
    public List<int> TruckPrices;
    public GameObject Truck1, Truck2, Truck3;
    public GameObject rightButton;
    public GameObject LeftButton;
    public int index;
    public static bool isSound;
    public AudioSource audio;
    public AudioClip Buttonaudiclip;
    public Sprite[] musicONOff;
    public Sprite[] soundONOff;
    public GameObject lvls;
    public GameObject lockButton1, lockButton2;
    public GameObject Trucks;
    public static bool levleselect;
    public GameObject NetworkError;
    static public mainmenu instance;
    void Start()
    {
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // levleselect is cleared at the end of Start, so it affects only one load of the menu.
        if (levleselect)
        {
            mainPanel.SetActive(false);
            TruckSelectionPanel.SetActive(false);
            LevelSelectionPanel.SetActive(true);

            // crossLoading hides the loading panel after two seconds.
            StartCoroutine("crossLoading");
        }
        else
        {
            mainPanel.SetActive(true);
            SingletonNoMono<SystemCaller>.Instance.DisplayAD("1");
        }

        index = 0;
        if (PlayerPrefs.GetInt("Truck1") == 1)
        {
            lockButton1.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Truck2") == 1)
        {
            lockButton2.SetActive(false);
        }
        if (PlayerPrefs.GetInt("Truck3") == 1)
        {
            lockButton2.SetActive(false);
        }

        ScoreText.text = PlayerPrefs.GetInt("coins").ToString();
        ScoreText.text = PlayerPrefs.GetInt("coins", 0).ToString();
        // The stored value is inverted: 0, or a missing key, means sound on and 1 means off, so a
        // first run starts with sound on.
        isSound = PlayerPrefs.GetInt("sound", 0) == 0 ? true : false;
        if (isSound)
        {
            soundBtn.GetComponent<Image>().sprite = soundONOff[0];

        }
        else
        {
            soundBtn.GetComponent<Image>().sprite = soundONOff[1];
            print("sound off");
        }

        // Pausing AudioListener mutes all audio in the scene.
        AudioListener.pause = !isSound;

        // Marks truck 0 as owned, so it never shows a Buy button.
        PlayerPrefs.SetInt("Truck0", 1);
        // Unlocks level buttons 0 through the saved level, inclusive. A saved 0 unlocks only the
        // first button; a saved 3 unlocks four. lvls needs at least level+1 children.
        for (int i = 0; i <= PlayerPrefs.GetInt("level"); i++)
        {
            lvls.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
        levleselect = false;
    }
    public IEnumerator crossLoading()
    {
        yield return new WaitForSeconds(2f);
        LoadingScreenPanel.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so coins granted from outside this class, such as by ADAward,
        // appear without any further call.
        ScoreText.text = PlayerPrefs.GetInt("coins").ToString(); 
    }
    public void Buttons(string btn_name)
    {
        Debug.Log("btn_name=" + btn_name);
        if (btn_name == "play")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            TruckSelectionPanel.SetActive(true);
            mainPanel.SetActive(false);
        }
        // Back moves one step up from whichever panel is active, checked in this order: main,
        // truck, level, settings. From the main panel it opens the quit confirmation instead.
        if (btn_name == "back")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);

            if (mainPanel.activeSelf)
            {
                mainPanel.SetActive(false);
                quitPanel.SetActive(true);
            }
            else if (TruckSelectionPanel.activeSelf)
            {
                TruckSelectionPanel.SetActive(false);
                mainPanel.SetActive(true);
                SingletonNoMono<SystemCaller>.Instance.DisplayAD("1");
                quitPanel.SetActive(false);
            }
            else if (LevelSelectionPanel.activeSelf)
            {
                LevelSelectionPanel.SetActive(false);
                TruckSelectionPanel.SetActive(true);
                quitPanel.SetActive(false);
            }
            else if (settingPanel.activeSelf)
            {
                settingPanel.SetActive(false);
                mainPanel.SetActive(true);
                SingletonNoMono<SystemCaller>.Instance.DisplayAD("1");
            }
        }
        else if (btn_name == "setting")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            settingPanel.SetActive(true);
            mainPanel.SetActive(false);
        }
        else if (btn_name == "quitYes")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            Application.Quit();
        }
        else if (btn_name == "quitNo")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            quitPanel.SetActive(false);
            mainPanel.SetActive(true);
            SingletonNoMono<SystemCaller>.Instance.DisplayAD("1");
        }
        else if (btn_name == "Ok")
        {
            audio.PlayOneShot(Buttonaudiclip, 1f);
            notEnoughCoinsPanel.SetActive(false);
            TruckSelectionPanel.SetActive(true);
            print("not enough coins closed");
        }
        else if (btn_name == "Buy")
        {
            audio.PlayOneShot(Buttonaudiclip, 1f);
            print("Buy Button should be active");
            // index is the truck currently shown by leftRight. For example, with 500 coins and a
            // price of 300, 200 remain and that truck's key is set to 1.
            if (PlayerPrefs.GetInt("coins") >= TruckPrices[index])
            {
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - TruckPrices[index]);
                PlayerPrefs.SetInt("Truck" + index, 1);
                ScoreText.text = PlayerPrefs.GetInt("coins").ToString();
                if (PlayerPrefs.GetInt("Truck1") == 1)
                {
                    lockButton1.SetActive(false);
                }
                if (PlayerPrefs.GetInt("Truck2") == 1)
                {
                    lockButton2.SetActive(false);
                }
                playButtonTruck.SetActive(true);
                BuyButton.SetActive(false);
            }
            else
            {
                notEnoughCoinsPanel.SetActive(true);
                cash_not_enough.GetComponent<Text>().text = "金币不足 !";
                // The alert closes itself after half a second.
                Invoke("disable_Alert", 0.5f);
                print("not enough coins pannel");
            }
        }
        else if (btn_name == "Reward")
        {
            Debug.Log("观看视频广告");
            SingletonNoMono<SystemCaller>.Instance.DisplayAD("6");
        }
        else if (btn_name == "rateUs")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            print("RateButton Pressed");
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cargodrive");
        }
        else if (btn_name == "more")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            print("MoreButton Pressed");
        }
        else if (btn_name == "sound")
        {
            GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
            // The new state is saved using the same inverted 0 and 1 encoding that Start reads.
            isSound = !isSound;
            if (isSound)
            {
                PlayerPrefs.SetInt("sound", 0);

                soundBtn.GetComponent<Image>().sprite = soundONOff[0];

            }
            else
            {
                PlayerPrefs.SetInt("sound", 1);
                soundBtn.GetComponent<Image>().sprite = soundONOff[1];
                print("sound off");
            }
            AudioListener.pause = !isSound;
        }
    }
    void disable_Alert()
    {
        notEnoughCoinsPanel.SetActive(false);
        cash_not_enough.GetComponent<Text>().text = "金币不足 !";
    }
    public void levelselection(int level)
    {
        // Kept in a static so that LevelComplete in the gameplay scene can compare it with the
        // saved "level".
        currentlevel = level;
        GetComponent<AudioSource>().PlayOneShot(Buttonaudiclip, 1f);
        LoadingScreenPanel.SetActive(true);
        StartCoroutine("loadLevel");
        print(currentlevel);
    }
    public IEnumerator loadLevel()
    {
        // Loads scene build index 1. The wait below only runs if this object still exists
        // afterwards.
        Application.LoadLevel(1);

        yield return new WaitForSeconds(3f);
        LoadingScreenPanel.SetActive(false);
    }
    public void Truckselection()
    {
        audio.PlayOneShot(Buttonaudiclip, 1f);
        // The truck shown at the moment of confirming becomes the selected one.
        currentTruck = index;
        LevelSelectionPanel.SetActive(true);
        SingletonNoMono<SystemCaller>.Instance.DisplayAD("2");
        TruckSelectionPanel.SetActive(false);
        print(currentTruck);
    }
    public void leftRight(string indx)
    {
        if (indx == "right")
        {
            audio.PlayOneShot(Buttonaudiclip, 1f);
            index += 1;
        }
        else if (indx == "left")
        {

            audio.PlayOneShot(Buttonaudiclip, 1f);
            index -= 1;
        }
        // Wraps index to the range 0 to 2: pressing right on 2 gives 0, and pressing left on 0
        // gives 2. Trucks needs three children for GetChild(index).
        if (index > 2)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = 2;
        }
        // Hides every truck, then shows only the one at index.
        foreach (Transform ob in Trucks.transform)
        {
            ob.gameObject.SetActive(false);
        }

        Trucks.transform.GetChild(index).gameObject.SetActive(true);
        // An owned truck offers Play, and an unowned one offers Buy.
        if (PlayerPrefs.GetInt("Truck" + index) == 1)
        {
            playButtonTruck.SetActive(true);
            BuyButton.SetActive(false);
        }
        else
        {
            BuyButton.SetActive(true);
            playButtonTruck.SetActive(false);
        }
    }

    public void close()
    {
        // Closes the not-enough-coins panel without the timer that disable_Alert uses.
        notEnoughCoinsPanel.SetActive(false);
    }
    public void GifSniper()
    {
        // Only plays the button click sound.
        audio.PlayOneShot(Buttonaudiclip, 1f);
    }
 
}
