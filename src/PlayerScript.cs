/*
 * Runs the player truck's level logic. Trigger zones tagged RollPoint1 to RollPoint4 switch on
 * flags, and FixedUpdate turns each flag into a steady force on one of four tagged objects.
 * Reaching the FinishLine zone at speed 5 or less starts a finish animation. Once that animation's
 * child Image is full, LevelComplete saves progress, awards 300 coins, shows the completion panel,
 * disables the car controller and stops game time three seconds later. A FailPoint trigger or a
 * collision with an object tagged environment shows the fail panel and stops time at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{

    public GameObject finishAnimation;
    public GameObject LevelCompletePanel;
    public GameObject roller1;
    public GameObject roller2;
    public GameObject roller3;
    public GameObject roller4;
    public bool roll1;
    public bool roll2;
    public bool roll3;
    public bool roll4;
    /// <summary>
    /// Reset to zero in Start, so it counts only the coins earned in this scene; the saved total is
    /// kept separately under the PlayerPrefs key "coins".
    /// </summary>
    public static int coins;
    public Text ScoreText;
    public bool LevelCompletebool;
    public GameObject StopText;
    public float speed1 = 4f;
    public float speed2 = 2f;

    void Start()
    {
        coins = 0;
        // Roller runs two seconds after Start, so until then the roller fields hold whatever was
        // assigned in the inspector.
        Invoke("Roller", 2f);
        roll1 = false;
        roll2 = false;
        LevelCompletebool = false;
        ScoreText.text = coins.ToString();
    }
    void Roller()
    {
        roller1 = GameObject.FindGameObjectWithTag("b1");
        roller2 = GameObject.FindGameObjectWithTag("b2");
        roller3 = GameObject.FindGameObjectWithTag("b3");
        roller4 = GameObject.FindGameObjectWithTag("b4");
    }
    void FixedUpdate()
    {
        // The three checks let LevelComplete run once per finish: it activates the panel and
        // clears LevelCompletebool, so both guards fail on later steps.
        if (finishAnimation.transform.GetChild(0).GetComponent<Image>().fillAmount >= 1f && !LevelCompletePanel.activeSelf && LevelCompletebool)
        {
            LevelComplete();
            print("boollll true");
        }

        // Nothing in this class clears a roll flag once it is set, so its force is added on every
        // physics step. Rollers 1 and 3 are pushed along the player's forward axis with speed1;
        // rollers 2 and 4 are pushed sideways in opposite directions with speed2.
        if (roll1)
        {
            roller1.GetComponent<Rigidbody>().AddForce(transform.forward * speed1);
        }
        if (roll2)
        {
            roller2.GetComponent<Rigidbody>().AddForce(-transform.right * speed2);
        }
        if (roll3)
        {
            roller3.GetComponent<Rigidbody>().AddForce(transform.forward * speed1);
        }
        if (roll4)
        {
            roller4.GetComponent<Rigidbody>().AddForce(transform.right * speed2);
        }
    }
    /// <summary>
    /// OnTriggerStay fires on every physics step while the player is inside, so the speed test is
    /// rechecked continuously. Slowing to 5 inside the zone fires OnFinish. Going faster than 5
    /// hides the animation and fires outFinish.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "FinishLine")
        {
            print("Level Complete");
            if (GetComponent<RCCCarControllerV2>().speed <= 5f)
            {
                finishAnimation.SetActive(true);
                finishAnimation.transform.GetChild(0).GetComponent<Animator>().SetTrigger("OnFinish");
                LevelCompletebool = true;
            }
            else
            {
                finishAnimation.SetActive(false);
                finishAnimation.transform.GetChild(0).GetComponent<Animator>().SetTrigger("outFinish");
            }

        }
        if (col.gameObject.tag == "RollPoint1")
        {
            roll1 = true;
        }
        if (col.gameObject.tag == "RollPoint2")
        {
            roll2 = true;
        }
        if (col.gameObject.tag == "RollPoint3")
        {
            roll3 = true;
        }
        if (col.gameObject.tag == "RollPoint4")
        {
            roll4 = true;
        }
    }

    void OnTriggerExit(Collider obj)
    {
        if (obj.gameObject.tag == "FinishLine")
        {
            print("OnTriggerExit");
            finishAnimation.SetActive(false);
            finishAnimation.transform.GetChild(0).GetComponent<Animator>().SetTrigger("outFinish");
        }
    }
    public void LevelComplete()
    {
        print("Game Complete");
        // The saved level only ever rises. For example, finishing level 3 when 5 is saved leaves 5
        // in place; finishing level 6 stores 6.
        if (mainmenu.currentlevel >= PlayerPrefs.GetInt("level"))
        {
            PlayerPrefs.SetInt("level", mainmenu.currentlevel);
            print("Level");
        }
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 300);
        coins += 300;
        ScoreText.text = coins.ToString();
        LevelCompletePanel.SetActive(true);
        // Activates the sixth child of the object tagged Camera.
        GameObject.FindGameObjectWithTag("Camera").transform.GetChild(5).gameObject.SetActive(true);
        GetComponent<RCCCarControllerV2>().speed = 0f;
        GetComponent<RCCCarControllerV2>().enabled = false;
        GamePlay.instance.GamePlayPannel.SetActive(false);
        LevelCompletebool = false;
        SingletonNoMono<SystemCaller>.Instance.DisplayAD("5");
        // Time keeps running for three more seconds, then TimeScale sets it to 0.
        Invoke("TimeScale", 3f);
    }
    public void TimeScale()
    {
        Time.timeScale = 0f;
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "FailPoint")
        {
            print("GameOver");
            // Unlike LevelComplete, a fail stops time immediately.
            GamePlay.instance.GameFailPanel();
            Time.timeScale = 0f;
        }
        if (col.gameObject.tag == "PannelPoint")
        {
            StopText.SetActive(true);
            print("Show Pannel about maintain your speed below 5 and park in the finish point");
        }

    }
    public void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "environment")
        {
            print("gameover on collision");
            GamePlay.instance.GameFailPanel();
            Time.timeScale = 0f;
        }
    }


}
