/*
 * Keeps a single receiver alive across scene loads for string callbacks that grant an ad reward or
 * pause and resume game time.
 */
using UnityEngine;

public class UICommunicator : MonoBehaviour
{
    public static UICommunicator instance;
    private void Awake()
    {
        // The first instance survives scene changes; any later copy, such as one made when the
        // scene loads again, destroys itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void ADAward(string str)
    {
        Debug.Log("ADAward-str=" + str);
        switch (str)
        {
            // Only "6" adds 200 to the saved coins; any other string is just logged.
            case "6":
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 200);
                break;
            default:
                break;
        }
    }
    public void GamePause(string str)
    {
        Time.timeScale = 0f;
    }

    public void GameContinue(string str)
    {
        Time.timeScale = 1f;
    }
}
