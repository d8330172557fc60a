/*
 * Plays the example through Program.Start and Program.Command as typed input would, captures
 * everything printed, and checks the scripts' fields, PlayerPrefs, the shown objects and the
 * printed ad, clip and log lines for each scenario. xUnit makes a new GameTests for every test, so
 * the constructor puts back the static fields, PlayerPrefs, timeScale, sound and isPlaying and
 * redirects the console, and Play starts the program on its first call only. The assembly
 * attribute runs the tests one at a time, because they all share the stub's static object list,
 * PlayerPrefs and Time. Into walks the menu into a level, and the helpers look objects up through
 * Find, which sees only active ones.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scenes with the example's own code and plays through its commands.
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    bool started;

    // A fresh start: no objects, empty PlayerPrefs, timeScale 1, the scripts' static fields as at launch.
    public GameTests()
    {
        // Load removes only objects not marked kept, so the last test's UICommunicator, which
        // should outlive scene loads, is destroyed by hand before the field is cleared.
        if (UICommunicator.instance != null) UnityEngine.Object.Destroy(UICommunicator.instance.gameObject);
        UICommunicator.instance = null;
        GamePlay.instance = null;
        mainmenu.currentlevel = 20;
        mainmenu.currentTruck = 0;
        mainmenu.levleselect = false;
        mainmenu.isSound = false;
        PlayerScript.coins = 0;
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.pause = false;
        Application.isPlaying = true;
        Console.SetOut(output);
    }

    // Starts the program on the first call, then types the commands; returns what was printed.
    string Play(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        if (!started) Program.Start();
        started = true;
        foreach (var command in commands) Program.Command(command);
        return output.ToString();
    }

    /// <summary>
    /// The trailing one-frame wait lets Frame carry out the load queued during the Level frame,
    /// since Frame checks for a pending load only at its start.
    /// </summary>
    string Into(int level) => Play("play", "playButtonTruck", "Level" + level, "wait 0.02");
    static bool Shown(string name) => GameObject.Find(name) != null;
    static mainmenu Menu => GameObject.Find("mainmenu").GetComponent<mainmenu>();
    static GameObject Truck => GameObject.FindGameObjectWithTag("Truck");
    /// <summary>
    /// The split gives one piece more than there are matches; a said holding the line twice splits
    /// into three.
    /// </summary>
    static int Count(string said, string line) => said.Split(line).Length - 1;

    /// <summary>
    /// Indices of the active children in order, space separated, for example "2" when only the
    /// third is shown; hidden children still count in the index.
    /// </summary>
    static string Children(GameObject parent)
    {
        var shown = "";
        int i = 0;
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.activeSelf) shown += " " + i;
            i++;
        }
        return shown.Trim();
    }

    [Fact]
    public void MenuOpensWithTheSavedState()
    {
        PlayerPrefs.SetInt("coins", 700);
        PlayerPrefs.SetInt("Truck1", 1);
        PlayerPrefs.SetInt("level", 2);
        PlayerPrefs.SetInt("sound", 1);
        // Play with no commands returns the output of Start's first frame, in which the Android
        // stub prints the id of the ad it was asked to show.
        Assert.Contains("ad 1 shown", Play());
        Assert.True(Shown("mainPanel"));
        Assert.Equal("700", Menu.ScoreText.text);
        Assert.False(Menu.lockButton1.activeSelf);
        Assert.True(Menu.lockButton2.activeSelf);
        // With level 2 saved, Level1 to Level3 (indices 0 to 2) are expected unlocked and Level4
        // to Level10 locked.
        for (int i = 0; i < 10; i++) Assert.Equal(i <= 2, Menu.lvls.transform.GetChild(i).GetComponent<Button>().interactable);
        Assert.True(AudioListener.pause);
        Assert.Equal("soundOff", Menu.soundBtn.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void NavigateThePanels()
    {
        Play("play");
        Assert.True(Shown("TruckSelectionPanel"));
        Assert.Contains("ad 1 shown", Play("back"));
        Assert.True(Shown("mainPanel"));
        Play("play", "playButtonTruck");
        Assert.True(Shown("LevelSelectionPanel"));
        Play("back");
        Assert.True(Shown("TruckSelectionPanel"));
        Play("back", "setting");
        Assert.True(Shown("settingPanel"));
        Assert.False(Shown("mainPanel"));
        Assert.Contains("ad 1 shown", Play("back"));
        Assert.False(Shown("settingPanel"));
        Assert.True(Shown("mainPanel"));
        Play("back");
        Assert.True(Shown("quitPanel"));
        Assert.False(Shown("mainPanel"));
        Play("quitNo");
        Assert.True(Shown("mainPanel"));
        Assert.False(Shown("quitPanel"));
        Play("back", "quitYes");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void SoundOffAndOn()
    {
        Play("setting", "soundBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal("soundOff", Menu.soundBtn.GetComponent<Image>().sprite.name);
        // The AudioSource stub prints clips only while AudioListener.pause is false, so no clip
        // line means the sound is off.
        Assert.DoesNotContain("clip", Play("back"));
        Play("setting", "soundBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Contains("clip click", Play("back"));
    }

    [Fact]
    public void BrowseTrucksWrapsBothWays()
    {
        Play("play", "right");
        Assert.Equal("1", Children(Menu.Trucks));
        Assert.True(Shown("BuyButton"));
        Assert.False(Shown("playButtonTruck"));
        // From Truck1 two steps right pass Truck2 and wrap to Truck0; one step left then wraps to
        // Truck2.
        Play("right", "right");
        Assert.Equal("0", Children(Menu.Trucks));
        Assert.True(Shown("playButtonTruck"));
        Assert.False(Shown("BuyButton"));
        Play("left");
        Assert.Equal("2", Children(Menu.Trucks));
    }

    [Fact]
    public void BuyATruckAtTheExactPrice()
    {
        // Exactly the 500 that Menu sets as the second entry of TruckPrices.
        PlayerPrefs.SetInt("coins", 500);
        Play("play", "right", "BuyButton");
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Truck1"));
        Assert.Equal("0", Menu.ScoreText.text);
        Assert.False(Menu.lockButton1.activeSelf);
        Assert.True(Shown("playButtonTruck"));
        Assert.False(Shown("BuyButton"));
    }

    [Fact]
    public void OneCoinShortShowsTheAlert()
    {
        PlayerPrefs.SetInt("coins", 499);
        Play("play", "right", "BuyButton");
        Assert.True(Shown("notEnoughCoinsPanel"));
        Assert.Equal(499, PlayerPrefs.GetInt("coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Truck1"));
        // 0.5 s is 25 frames; the alert is expected to close on its own within them.
        Play("wait 0.5");
        Assert.False(Shown("notEnoughCoinsPanel"));
        Play("BuyButton", "Ok");
        Assert.False(Shown("notEnoughCoinsPanel"));
        Assert.True(Shown("TruckSelectionPanel"));
        Play("BuyButton", "close");
        Assert.False(Shown("notEnoughCoinsPanel"));
    }

    [Fact]
    public void RewardAdAddsCoins()
    {
        Play("Reward");
        Assert.Equal(200, PlayerPrefs.GetInt("coins"));
        Assert.Equal("200", Menu.ScoreText.text);
    }

    [Fact]
    public void RateUsMoreAndGift()
    {
        Assert.Contains("open https://play.google.com/store/apps/details?id=", Play("rateUs"));
        Assert.Contains("clip click", Play("more"));
        Assert.Contains("clip click", Play("GifSniper"));
    }

    [Fact]
    public void PickTruckAndLevel()
    {
        PlayerPrefs.SetInt("Truck2", 1);
        // Owning Truck2 lets left wrap from Truck0 to it and still show playButtonTruck.
        Play("play", "left", "playButtonTruck", "Level1");
        Assert.True(Shown("LoadingScreenPanel"));
        Play("wait 0.02");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Truck2", Truck.name);
    }

    [Fact]
    public void LevelSetup()
    {
        PlayerPrefs.SetInt("level", 2);
        // Saved level 2 unlocks Level3, whose objects are child index 2 under each level parent,
        // and the camera's view 1 is expected.
        Into(3);
        var g = GamePlay.instance;
        Assert.Null(Truck.transform.parent);
        Assert.Equal(g.positions.transform.GetChild(2).position, Truck.transform.position);
        Assert.Equal("2", Children(g.LevelsLevel));
        Assert.Equal("2", Children(g.workerLevel));
        Assert.Equal("2", Children(g.workerWayPointsLevel));
        Assert.Equal("1", Children(GameObject.FindGameObjectWithTag("Camera")));
    }

    [Fact]
    public void PauseAndResume()
    {
        Into(1);
        Assert.Contains("ad 3 shown", Play("GamePauseButton"));
        Assert.True(Shown("PausePannel"));
        Assert.False(Shown("GamePlayPannel"));
        Assert.Equal(0, Time.timeScale);
        Play("resumeButton");
        Assert.True(Shown("GamePlayPannel"));
        Assert.False(Shown("PausePannel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartAndMainMenu()
    {
        Into(1);
        var before = Truck;
        // Restart queues a reload; the one-frame wait carries it out, so the Truck found
        // afterwards is a new object.
        Play("GamePauseButton", "Restart", "wait 0.02");
        Assert.NotSame(before, Truck);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("GamePlayPannel"));
        Play("GamePauseButton", "MainMenu", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Shown("mainPanel"));
    }

    [Fact]
    public void GearSwitch()
    {
        Into(1);
        Play("gear 1");
        Assert.True(Shown("gear1"));
        Assert.False(Shown("gear0"));
        Play("gear 0.5");
        Assert.True(Shown("gear0"));
        Assert.False(Shown("gear1"));
    }

    [Fact]
    public void SlowStopCompletesTheLevelAndNextOpensLevelSelection()
    {
        Into(1);
        // At speed 5.1, 50 frames on the finish line are expected to start nothing.
        Play("speed 5.1", "enter FinishLine", "wait 1");
        Assert.False(Shown("finishAnimation"));
        Assert.False(Shown("LevelCompletePanel"));
        // At speed 5 the 125 frames cover the finish clip's 100-frame fill at timeScale 1.
        var said = Play("speed 5", "wait 2.5");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.False(Shown("GamePlayPannel"));
        Assert.Contains("ad 5 shown", said);
        // From empty PlayerPrefs, one finished level is expected to give 300 coins and save level
        // 1.
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));
        Assert.Equal("300", GameObject.Find("ScoreText").GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal("5", Children(GameObject.FindGameObjectWithTag("Camera")));
        Assert.Equal(0, Truck.GetComponent<RCCCarControllerV2>().speed);
        Assert.False(Truck.GetComponent<RCCCarControllerV2>().enabled);
        Assert.Equal(1, Time.timeScale);
        // timeScale is still 1 when the panel shows and is expected to reach 0 within 150 more
        // frames.
        Play("wait 3");
        Assert.Equal(0, Time.timeScale);
        // NextButton loads the menu; after the load frame the Level2 button (child 1) is expected
        // unlocked.
        Play("NextButton", "wait 0.02");
        Assert.True(Shown("LevelSelectionPanel"));
        Assert.True(Menu.lvls.transform.GetChild(1).GetComponent<Button>().interactable);
    }

    [Fact]
    public void FailShowsThePanelOnce()
    {
        Into(1);
        // Frame runs input even at timeScale 0, so the second hit still reaches the truck after
        // the first has paused the game; the counts check that it fails only once.
        var said = Play("hit environment", "hit environment");
        Assert.True(Shown("FailPannel"));
        Assert.False(Shown("GamePlayPannel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Count(said, "levle fail"));
        Assert.Equal(1, Count(said, "ad 4 shown"));
        Assert.Equal(1, Count(said, "clip fail"));
        Play("Restart", "wait 0.02", "enter FailPoint");
        Assert.True(Shown("FailPannel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void StopHint()
    {
        Into(1);
        Assert.False(Shown("StopText"));
        Play("enter PannelPoint");
        Assert.True(Shown("StopText"));
    }

    [Fact]
    public void RollersArePushedEveryStepAfterTheirPoint()
    {
        Into(1);
        Play("wait 2");
        // Expected push direction of b1 to b4 on the ground plane; push is the velocity's
        // component along it.
        var directions = new[] { Vector3.forward, -Vector3.right, Vector3.forward, Vector3.right };
        for (int n = 1; n <= 4; n++)
        {
            var roller = GameObject.FindGameObjectWithTag("b" + n).GetComponent<Rigidbody>();
            Func<float> push = () => roller.velocity.x * directions[n - 1].x + roller.velocity.z * directions[n - 1].z;
            Assert.Equal(0, push());
            // OnTriggerStay starts a frame after the enter, so the 5 frames give the roller its
            // first push.
            Play("enter RollPoint" + n, "wait 0.1");
            float first = push();
            Play("wait 0.1");
            // Both bounds in one call: the first push is at least 0.001 and the later one exceeds
            // it by at least 0.001.
            Assert.InRange(first, 0.001f, push() - 0.001f);
            Assert.NotEqual(default(Vector3), roller.transform.position);
        }
    }

    [Fact]
    public void WorkerWalksTheLoopUnlessHeld()
    {
        Into(1);
        var worker = GamePlay.instance.workerParent.GetComponent<Movementpoints>();
        var seen = "a";
        // Up to 1000 frames, 20 s, until nine targets are seen; seen starts at a, the target the
        // worker is expected to head for first.
        for (int i = 0; i < 1000 && seen.Length < 9; i++)
        {
            Play("wait 0.02");
            // The one true flag among pA to pH names the current target, mapped to its letter by
            // index.
            var target = "abcdefgh"[Array.IndexOf(new[] { worker.pA, worker.pB, worker.pC, worker.pD, worker.pE, worker.pF, worker.pG, worker.pH }, true)];
            if (target != seen[^1]) seen += target;
        }
        Assert.Equal("abcdefgha", seen);
        worker.movement = true;
        var at = worker.transform.position;
        Play("wait 1");
        Assert.Equal(at, worker.transform.position);
    }

    [Fact]
    public void UICommunicatorSurvivesAndAnswersTheAndroidSide()
    {
        Play();
        var first = UICommunicator.instance;
        Into(1);
        Play("GamePauseButton", "MainMenu", "wait 0.02");
        Assert.Same(first, UICommunicator.instance);
        // Menu adds a new UICommunicator on every load of scene 0, yet only one is expected to
        // remain.
        Assert.Single(GameObject.all, o => o.name == "UICommunicator");
        // Each send calls the named method on UICommunicator with the last word as a string, as
        // the Android side does through UnitySendMessage.
        Play("send UICommunicator GamePause x");
        Assert.Equal(0, Time.timeScale);
        Play("send UICommunicator GameContinue x");
        Assert.Equal(1, Time.timeScale);
        Play("send UICommunicator ADAward 5");
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Play("send UICommunicator ADAward 6");
        Assert.Equal(200, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void LevelProgressIsNeverLowered()
    {
        PlayerPrefs.SetInt("level", 5);
        Into(1);
        // The truck's speed stays at its default 0 here, and finishing level 1 must not lower the
        // saved 5.
        Play("enter FinishLine", "wait 2.5");
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void LeavingTheFinishLineCancelsTheFinish()
    {
        Into(1);
        // Leaving after 50 frames cuts the 100-frame fill short; the later 100 frames must not
        // bring it back.
        Play("enter FinishLine", "wait 1", "exit FinishLine", "wait 2");
        Assert.False(Shown("finishAnimation"));
        Assert.False(Shown("LevelCompletePanel"));
    }

    [Fact]
    public void HiddenOrLockedButtonsDoNotAnswer()
    {
        // At start Truck0 is on display, so BuyButton is hidden and rejected.
        Assert.Contains("BuyButton: not a command", Play("BuyButton"));
        Play("play", "playButtonTruck");
        // With empty PlayerPrefs Level2 is locked, and the rejected command lets no frame pass.
        Assert.Contains("Level2: not a command", Play("Level2"));
        Assert.False(Shown("LoadingScreenPanel"));
        Play("wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
    }
}
