// The host: it plays Unity's part for the game's scripts. It builds the two scenes' objects in code,
// as the scene files would, runs the player loop, turns typed commands into the player's taps and the
// physics' contacts, and prints the screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Root of the current scene's UI, replaced by each scene builder; Show prints only what hangs
    /// below it, so objects built without a parent, such as the script holders, never appear in the
    /// UI part of the screen line.
    /// </summary>
    static GameObject canvas;

    /// <summary>
    /// Reads commands until input ends or Application.Quit clears isPlaying; isPlaying is tested
    /// first, so no further line is read after a quit.
    /// </summary>
    public static void Main()
    {
        Start();
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>
    /// LoadLevel only queues index 0, the menu; the Frame that follows carries out the load, builds
    /// the menu, wakes and starts its scripts and runs one Update, and only then is canvas set for
    /// Show.
    /// </summary>
    public static void Start()
    {
        Application.levels = new Action[] { Menu, Game };
        Application.LoadLevel(0);
        PlayerLoop.Frame(null);
        Show();
    }

    /// <summary>
    /// Each case only builds an action, which runs at the input point of the next frame, after
    /// FixedUpdate and the rigidbody step and before Update. A command that fits nothing prints a
    /// message and lets no frame pass; a blank line returns with neither.
    /// </summary>
    public static void Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // The invariant culture reads "0.5" the same under any locale; with no second word the
        // empty string fails to parse and number is false.
        bool number = float.TryParse(w.Length > 1 ? w[1] : "", NumberStyles.Float, CultureInfo.InvariantCulture, out var v);
        // Both lookups see only objects active now, so truck is null in the menu scene and other
        // is null for an unknown or hidden tag.
        var truck = GameObject.FindGameObjectWithTag("Truck");
        var other = w.Length > 1 ? GameObject.FindGameObjectWithTag(w[1]) : null;
        // Only the trigger objects made in Game carry a Collider; the rollers b1 to b4 have a
        // Rigidbody only, so "enter b1" is rejected while "hit b1" is accepted.
        var collider = other?.GetComponent<Collider>();
        Action input = null;
        switch (w[0])
        {
            case "back":
                var menu = GameObject.Find("mainmenu");
                if (menu != null) input = () => menu.SendMessage("Buttons", "back");
                break;
            case "gear":
                var gear = GameObject.Find("gear");
                // The slider stub raises no change event, so after setting the value the host
                // calls SwitchGear itself in the same frame.
                if (gear != null && number) input = () => { gear.GetComponent<Slider>().value = v; GamePlay.instance.SwitchGear(); };
                break;
            case "speed":
                if (truck != null && number) input = () => truck.GetComponent<RCCCarControllerV2>().speed = v;
                break;
            case "enter":
                // The collider joins the set first, but Contacts has already run its FixedUpdate
                // this frame, so the first OnTriggerStay comes a frame later. Being a set, a
                // second enter adds nothing, though OnTriggerEnter is sent again.
                if (truck != null && collider != null) input = () => { GamePlay.instance.GetComponent<Contacts>().inside.Add(collider); truck.SendMessage("OnTriggerEnter", collider); };
                break;
            case "exit":
                if (truck != null && collider != null) input = () => { GamePlay.instance.GetComponent<Contacts>().inside.Remove(collider); truck.SendMessage("OnTriggerExit", collider); };
                break;
            case "hit":
                if (truck != null && other != null) input = () => truck.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
                break;
            case "wait":
                if (!number) break;
                // Frames are counted, not scaled time: round(v / 0.02) - 1 bare frames run here
                // and the command's own frame is the last. "wait 1" gives 49 here plus 1, 50
                // frames; "wait 0.02", zero or a negative value give only the own frame. At
                // timeScale 0 the frames still pass but deltaTime is 0.
                for (int i = 1; i < Math.Round(v / Time.fixedDeltaTime); i++) PlayerLoop.Frame(null);
                input = () => { };
                break;
            case "send":
                // Exactly four words are needed; the fourth is passed as a string even when it
                // looks like a number, and a method with no parameter is called without it.
                var receiver = w.Length == 4 ? GameObject.Find(w[1]) : null;
                if (receiver != null) input = () => receiver.SendMessage(w[2], w[3]);
                break;
            default:
                // Find sees only objects active in the hierarchy, so a button under a hidden panel
                // is rejected, and a locked one is rejected through interactable.
                var button = GameObject.Find(w[0])?.GetComponent<Button>();
                if (button != null && button.interactable) input = button.onClick;
                break;
        }
        if (input == null)
        {
            Console.WriteLine(line + ": not a command, a shown button or a value that fits");
            return;
        }
        PlayerLoop.Frame(input);
        Show();
    }

    static void Show()
    {
        var screen = "scene " + Application.loadedLevel + " |" + Shown(canvas.transform) + " | timeScale " + Time.timeScale;
        if (Application.loadedLevel == 1)
        {
            int view = 0;
            screen += " | view";
            foreach (Transform child in GameObject.FindGameObjectWithTag("Camera").transform)
            {
                // A view is numbered by its place among all the camera's children, hidden ones
                // included, so " 1" means the second child is active.
                if (child.gameObject.activeSelf) screen += " " + view;
                view++;
            }
            screen += " | truck " + GameObject.FindGameObjectWithTag("Truck").transform.position;
            screen += " worker " + GamePlay.instance.workerParent.transform.position;
            foreach (var roller in new[] { "b1", "b2", "b3", "b4" }) screen += " " + roller + " " + GameObject.FindGameObjectWithTag(roller).transform.position;
        }
        Console.WriteLine(screen);
    }

    // The shown UI objects under t, with their texts, sprites, fills, slider values and locked buttons.
    static string Shown(Transform t)
    {
        var s = "";
        foreach (Transform child in t)
        {
            var o = child.gameObject;
            // A hidden object ends the walk for its whole subtree, since the recursion is reached
            // only past this check.
            if (!o.activeSelf) continue;
            s += " " + o.name;
            if (o.GetComponent<Text>() is Text text) s += " \"" + text.text + "\"";
            // A sprite prints as its name in brackets; a fill prints only below 1, the stub's
            // default, for example " fill 0.50" halfway.
            if (o.GetComponent<Image>() is Image image) s += (image.sprite != null ? "[" + image.sprite.name + "]" : "") + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00") : "");
            if (o.GetComponent<Slider>() is Slider slider) s += "=" + slider.value;
            if (o.GetComponent<Button>() is Button button && !button.interactable) s += "(locked)";
            var inner = Shown(child);
            if (inner != "") s += " {" + inner + " }";
        }
        return s;
    }

    /// <summary>
    /// The tag is set before activation; assigning the parent through the Transform setter also
    /// appends to the parent's child list, so GetChild and enumeration follow creation order.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.parent = parent.transform;
        o.SetActive(active);
        return o;
    }

    static GameObject Button(string name, GameObject parent, Action onClick, bool interactable = true)
    {
        var o = Make(name, parent);
        var button = o.AddComponent<Button>();
        button.onClick = onClick;
        button.interactable = interactable;
        return o;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new() => Make(name, parent).AddComponent<T>();

    // Scene 0, the menu.
    static void Menu()
    {
        canvas = Make("Canvas", null);
        var m = Add<mainmenu>("mainmenu", null);
        m.audio = m.gameObject.AddComponent<AudioSource>();
        m.Buttonaudiclip = new AudioClip { name = "click" };
        m.soundONOff = new[] { new Sprite { name = "soundOn" }, new Sprite { name = "soundOff" } };
        m.TruckPrices = new List<int> { 0, 500, 1000 };
        m.ScoreText = Add<Text>("ScoreText", canvas);
        Button("Reward", canvas, () => m.Buttons("Reward"));

        m.mainPanel = Make("mainPanel", canvas, false);
        // foreach gives each pass a fresh name, so each button sends its own word.
        foreach (var name in new[] { "play", "setting", "rateUs", "more" }) Button(name, m.mainPanel, () => m.Buttons(name));
        Button("GifSniper", m.mainPanel, m.GifSniper);

        m.TruckSelectionPanel = Make("TruckSelectionPanel", canvas, false);
        m.Trucks = Make("Trucks", m.TruckSelectionPanel);
        // Only Truck0 starts shown, and the shown child is the truck on display; the lock overlays
        // below hang from Truck1 and Truck2 only.
        for (int i = 0; i < 3; i++) Make("Truck" + i, m.Trucks, i == 0);
        m.lockButton1 = Make("lockButton1", m.Trucks.transform.GetChild(1).gameObject);
        m.lockButton2 = Make("lockButton2", m.Trucks.transform.GetChild(2).gameObject);
        Button("left", m.TruckSelectionPanel, () => m.leftRight("left"));
        Button("right", m.TruckSelectionPanel, () => m.leftRight("right"));
        m.BuyButton = Button("BuyButton", m.TruckSelectionPanel, () => m.Buttons("Buy"));
        m.BuyButton.SetActive(false);
        m.playButtonTruck = Button("playButtonTruck", m.TruckSelectionPanel, m.Truckselection);

        m.LevelSelectionPanel = Make("LevelSelectionPanel", canvas, false);
        m.lvls = Make("lvls", m.LevelSelectionPanel);
        for (int i = 1; i <= 10; i++)
        {
            // The for variable is shared by all passes; without this copy every button would call
            // levelselection(11).
            int level = i;
            // All ten start locked; Command rejects them and Show marks them (locked) until
            // something sets interactable.
            Button("Level" + i, m.lvls, () => m.levelselection(level), false);
        }

        m.quitPanel = Make("quitPanel", canvas, false);
        Button("quitYes", m.quitPanel, () => m.Buttons("quitYes"));
        Button("quitNo", m.quitPanel, () => m.Buttons("quitNo"));
        m.settingPanel = Make("settingPanel", canvas, false);
        m.soundBtn = Button("soundBtn", m.settingPanel, () => m.Buttons("sound"));
        m.soundBtn.AddComponent<Image>();
        m.notEnoughCoinsPanel = Make("notEnoughCoinsPanel", canvas, false);
        Button("Ok", m.notEnoughCoinsPanel, () => m.Buttons("Ok"));
        Button("close", m.notEnoughCoinsPanel, m.close);
        m.cash_not_enough = Add<Text>("cash_not_enough", m.notEnoughCoinsPanel).gameObject;
        m.LoadingScreenPanel = Make("LoadingScreenPanel", canvas, false);

        // The Android stub sends ADAward to the active object named UICommunicator, so this name
        // has to stay as it is.
        Add<UICommunicator>("UICommunicator", null);
    }

    // Scene 1, the gameplay.
    static void Game()
    {
        canvas = Make("Canvas", null);
        var g = Add<GamePlay>("GamePlay", null);
        g.audio = g.gameObject.AddComponent<AudioSource>();
        g.Buttonaudiclip = new AudioClip { name = "click" };
        g.failaudiclip = new AudioClip { name = "fail" };
        // Contacts sits on the GamePlay object so its FixedUpdate runs each unpaused step; Command
        // reaches the set through GamePlay.instance.
        g.gameObject.AddComponent<Contacts>();

        g.GamePlayPannel = Make("GamePlayPannel", canvas);
        Button("GamePauseButton", g.GamePlayPannel, g.GamePauseButton);
        g.gearSwitch = new[] { Make("gear0", g.GamePlayPannel), Make("gear1", g.GamePlayPannel, false) };
        g.gearSwitchSlider = Add<Slider>("gear", g.GamePlayPannel);
        g.PausePannel = Make("PausePannel", canvas, false);
        Button("resumeButton", g.PausePannel, g.resumeButton);
        g.FailPannel = Make("FailPannel", canvas, false);
        var complete = Make("LevelCompletePanel", canvas, false);
        Button("NextButton", complete, g.NextButton);
        // Pause and fail panels get Restart and MainMenu; the complete panel gets MainMenu only,
        // beside NextButton.
        foreach (var panel in new[] { g.PausePannel, g.FailPannel, complete })
        {
            if (panel != complete) Button("Restart", panel, g.Restart);
            Button("MainMenu", panel, g.MainMenu);
        }
        var stop = Make("StopText", canvas, false);
        var score = Add<Text>("ScoreText", canvas);
        var finish = Make("finishAnimation", canvas, false);
        // FinishClip sits on the GamePlay object but watches the animator on the fill image, whose
        // activeInHierarchy follows the hidden finishAnimation object.
        var clip = g.gameObject.AddComponent<FinishClip>();
        clip.image = Add<Image>("fill", finish);
        clip.image.fillAmount = 0;
        clip.animator = clip.image.gameObject.AddComponent<Animator>();

        g.players = Make("players", null);
        for (int i = 0; i < 3; i++)
        {
            // The three trucks share the same UI objects, are tagged Truck after creation because
            // Make gave them no tag, and all start hidden.
            var p = Add<PlayerScript>("Truck" + i, g.players);
            p.gameObject.tag = "Truck";
            p.gameObject.SetActive(false);
            p.finishAnimation = finish;
            p.LevelCompletePanel = complete;
            p.ScoreText = score;
            p.StopText = stop;
            p.gameObject.AddComponent<RCCCarControllerV2>();
            p.gameObject.AddComponent<Rigidbody>();
        }

        g.positions = Make("positions", null);
        g.LevelsLevel = Make("LevelsLevel", null);
        g.workerLevel = Make("workerLevel", null);
        g.workerWayPointsLevel = Make("workerWayPointsLevel", null);
        for (int i = 1; i <= 10; i++)
        {
            // Level i sits at x = 100 i; its start position is 20 back along z and its eight
            // waypoints lie on a circle of radius 10, 45 degrees apart. For level 1: position1
            // (100, 0, -20), a at (110, 0, 0), c at (100, 0, 10), e at (90, 0, 0).
            var centre = new Vector3(100 * i, 0, 0);
            Make("position" + i, g.positions).transform.position = centre + new Vector3(0, 0, -20);
            Make("level" + i, g.LevelsLevel, false);
            var points = Make("waypoints" + i, g.workerWayPointsLevel, false);
            for (int k = 0; k < 8; k++)
                Make("abcdefgh".Substring(k, 1), points).transform.position = centre + new Vector3(10 * MathF.Cos(k * MathF.PI / 4), 0, 10 * MathF.Sin(k * MathF.PI / 4));
            var worker = Add<Movementpoints>("worker" + i, g.workerLevel);
            worker.gameObject.SetActive(false);
            worker.transform.position = centre;
            worker.speed = 5;
            worker.pointa = points.transform.GetChild(0).gameObject;
            worker.pointb = points.transform.GetChild(1).gameObject;
            worker.pointc = points.transform.GetChild(2).gameObject;
            worker.pointd = points.transform.GetChild(3).gameObject;
            worker.pointe = points.transform.GetChild(4).gameObject;
            worker.pointf = points.transform.GetChild(5).gameObject;
            worker.pointg = points.transform.GetChild(6).gameObject;
            worker.pointh = points.transform.GetChild(7).gameObject;
        }

        var camera = Make("Camera", null, true, "Camera");
        for (int i = 0; i < 6; i++) Make("view" + i, camera, false);
        // Each trigger is tagged with its own name and has a Collider, so the enter, exit and hit
        // commands can find it.
        foreach (var tag in new[] { "FinishLine", "FailPoint", "PannelPoint", "RollPoint1", "RollPoint2", "RollPoint3", "RollPoint4", "environment" })
            Make(tag, null, true, tag).AddComponent<Collider>();
        // Rollers start at the origin; Frame moves them by their velocity on each unpaused step.
        foreach (var tag in new[] { "b1", "b2", "b3", "b4" }) Make(tag, null, true, tag).AddComponent<Rigidbody>();
    }
}

// The physics' part: OnTriggerStay on the truck every fixed step for each trigger that it is inside.
public class Contacts : MonoBehaviour
{
    public HashSet<Collider> inside = new HashSet<Collider>();

    void FixedUpdate()
    {
        // The truck is looked up on every step, and the loop runs inside FixedUpdate, so no
        // OnTriggerStay is sent while timeScale is 0.
        foreach (var collider in inside) GameObject.FindGameObjectWithTag("Truck").SendMessage("OnTriggerStay", collider);
    }
}

// The finish clip, as the art would play it: while the last trigger is OnFinish and the image is
// shown, the fill rises to 1 over 2 s; outFinish sets it back to 0.
public class FinishClip : MonoBehaviour
{
    public Animator animator;
    public Image image;

    void Update()
    {
        // Each Update adds deltaTime / 2, which is 0.01 a frame at timeScale 1, so 100 frames take
        // the fill from 0 to 1, where Math.Min holds it; at timeScale 0 it stands still.
        if (animator.trigger == "outFinish") image.fillAmount = 0;
        else if (animator.trigger == "OnFinish" && animator.gameObject.activeInHierarchy) image.fillAmount = Math.Min(1, image.fillAmount + Time.deltaTime / 2);
    }
}
