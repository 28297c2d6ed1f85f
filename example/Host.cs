// The host's part, which Unity plays in the game: it registers the build list, builds each scene with
// only the objects that the scripts find, wire or read, and plays commands typed on standard input.
using System;
using System.Globalization;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static driver that plays Unity's part. Its fields are const or readonly, and every command ends
/// by running frames of the stub scene loop, so the scripts get Awake, Start, Update and their
/// scheduled calls in the usual order.
/// </summary>
public static class Host
{
    /// <summary>
    /// Real seconds per frame for wait; the last frame is shorter so the total comes out exact:
    /// wait 1.1 runs four frames of 0.25, then one of about 0.1.
    /// </summary>
    const float FrameSeconds = 0.25f;
    /// <summary>
    /// The only PlayerPrefs keys that set accepts; from the command line, other keys change only
    /// through the scripts.
    /// </summary>
    static readonly string[] Settable = { "SelectedMode", "CurrentLevel", "Sound", "Music" };

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Reflection wraps an exception thrown inside a clicked method in
            // TargetInvocationException, so the inner message is printed when there is one; a
            // failing command ends only its own line, and the loop goes on until standard input
            // closes.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("Exception: " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>Registers the build list once and loads its first scene.</summary>
    public static void Start()
    {
        // Guards against registering twice when Start runs again, since AddToBuild appends; the
        // order fixes the indices Application.LoadLevel(int) uses: MainMenu 0, LevelSelection 1,
        // VehicleSelection 2, Level1 to Level9 at 3 to 11.
        if (SceneManager.buildList.Count == 0)
        {
            SceneManager.AddToBuild("MainMenu", MainMenu);
            // LevelSelection loads as an empty scene with no objects.
            SceneManager.AddToBuild("LevelSelection", () => { });
            SceneManager.AddToBuild("VehicleSelection", VehicleSelection);
            // All nine levels are built alike by one builder; any difference between them comes
            // from what the scripts read themselves.
            for (int i = 1; i <= 9; i++) SceneManager.AddToBuild("Level" + i, Level);
        }
        SceneManager.LoadScene("MainMenu");
        // LoadScene only wakes components; this frame runs their Start.
        Step(0);
    }

    /// <summary>Runs one command, then one frame.</summary>
    public static void Command(string line)
    {
        // At most two parts, the command word and the rest, so "set Sound 1" gives set and "Sound
        // 1"; a blank line gives no words, FirstOrDefault yields null, and the command returns
        // with no frame.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null: return;
            case "load": SceneManager.LoadScene(arg); break;
            case "click": Click(arg); break;
            case "trigger": Hit(arg, "OnTriggerEnter", other => other.GetComponent<Collider>()); break;
            case "collide": Hit(arg, "OnCollisionEnter", other => new Collision(other)); break;
            case "wait":
                // A non-number makes float.Parse throw, which Main prints; zero or a negative time
                // runs no frame here, only the closing Step(0).
                for (float left = float.Parse(arg, CultureInfo.InvariantCulture); left > 0; left -= FrameSeconds)
                    Step(Math.Min(FrameSeconds, left));
                break;
            case "set":
                string[] pair = arg.Split(' ');
                // All three conditions must hold; otherwise nothing is stored and the usage line
                // prints.
                if (pair.Length == 2 && Settable.Contains(pair[0]) && int.TryParse(pair[1], out int value)) PlayerPrefs.SetInt(pair[0], value);
                else Console.WriteLine("set takes SelectedMode, CurrentLevel, Sound or Music, and a whole number");
                break;
            case "show": Show(); break;
            // An unknown word prints the command list and returns before the frame below, so game
            // time does not move.
            default: Console.WriteLine("commands: load SCENE, click METHOD, trigger TAG, collide TAG, wait SECONDS, set KEY VALUE, show"); return;
        }
        // Every known command ends with a zero-length frame, so Start of newly activated
        // components, calls scheduled with no delay and a scene load requested during the command
        // all happen before the next line is read.
        Step(0);
    }

    /// <summary>A frame; a scene loaded at its end gets a frame of its own, so its Start runs.</summary>
    static void Step(float seconds)
    {
        // Frame returns true when it ended by loading a requested scene; the extra zero frame runs
        // that scene's Start, but a scene loaded during the extra frame gets its Start only at the
        // next Step.
        if (SceneManager.Frame(seconds)) SceneManager.Frame(0);
    }

    /// <summary>A button press: the public method of that name on a component of an active object.</summary>
    static void Click(string method)
    {
        // Searches components of objects active in their hierarchy, in the order the objects were
        // made, and takes the first whose type has a public method of exactly that case-sensitive
        // name; the component's enabled flag is not checked.
        MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
        // No arguments are passed, so only parameterless methods can be clicked; any other throws
        // and Main prints the error.
        if (target) target.GetType().GetMethod(method).Invoke(target, null);
        else Console.WriteLine("no active object has " + method);
    }

    /// <summary>The vehicle runs into the first active object with that tag.</summary>
    static void Hit(string tag, string message, Func<GameObject, object> contact)
    {
        // Both lookups skip inactive objects, so a hidden checkpoint cannot be hit again; with
        // several objects of one tag the first made wins, so "trigger checkpoint" reaches
        // Checkpoint1 before Checkpoint2.
        GameObject other = GameObject.FindWithTag(tag);
        CollisionDetection vehicle = UnityEngine.Object.FindObjectOfType<CollisionDetection>();
        // The message goes to every component on the vehicle's own object, carrying the tagged
        // object's Collider for a trigger (null if it has none) or a new Collision for a
        // collision.
        if (other && vehicle) vehicle.gameObject.SendMessage(message, contact(other));
        else Console.WriteLine("no active vehicle, or no active object tagged " + tag);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale);
        // PlayerPrefs keeps its keys in ordinal order, so the list prints sorted.
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + " " + p.Value)));
        // Only roots start a walk; children print under their parents with a deeper indent.
        foreach (GameObject root in SceneManager.objects.Where(g => g.transform.parent == null)) Show(root.transform, "  ");
    }

    static void Show(Transform t, string indent)
    {
        // An inactive object ends the walk, so its whole subtree is left out even where children
        // are active themselves.
        if (!t.gameObject.activeSelf) return;
        string line = indent + t.gameObject.name;
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        AudioSource audio = t.GetComponent<AudioSource>();
        if (text) line += " text \"" + text.text + "\"";
        if (image) line += image.enabled ? " image shown" : " image hidden";
        if (audio && audio.isPlaying) line += " playing";
        if (t.eulerAngles.y != 0) line += " rotation " + t.eulerAngles;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // During a scene build SetActive does not wake components, so every script's Awake runs
        // only once the whole scene is built and every field the builders assign is in place.
        GameObject g = new GameObject(name) { tag = tag };
        if (parent) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each component gets an object of its own with the given name; components that must share an
    /// object are added to it afterwards, as on Gameplay.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>A closed dialog whose closing animation sends HideExitDialog.</summary>
    static GameObject Dialog(string name)
    {
        // Made inactive, so each dialog stays closed until a script shows it.
        GameObject dialog = Make(name, null, false);
        // Animator.SetBool(true) sends this event a frame later, but only to components of the
        // dialog's own object, so the AnimationEventHandler below receives it, not MainMenuScript.
        dialog.AddComponent<Animator>().closingEvent = "HideExitDialog";
        dialog.AddComponent<AnimationEventHandler>();
        return dialog;
    }

    static void MainMenu()
    {
        Add<MainMenuScript>("MainMenu").ExitDialog = Dialog("ExitDialog");
    }

    static void VehicleSelection()
    {
        // MUSIC and buttonclick are assigned to no field, so scripts can reach them only by a
        // lookup of name or type; their names matter as they stand.
        Add<AudioSource>("MUSIC");
        Add<AudioSource>("buttonclick");
        Add<Image>("Loading").enabled = false;
        BusSelectionScriptNew screen = Add<BusSelectionScriptNew>("BusSelection");
        screen.gameObject.AddComponent<GoogleMobileAdsDemoScript>();
        screen.cashText = Add<Text>("Cash");
        // Buy and locked start inactive, as does inAppSheet below; the screen script decides when
        // to show them.
        screen.BuyButton = Add<Button>("Buy", null, false).gameObject;
        screen.Locked = Add<Image>("locked", null, false).gameObject;
        screen.busPrices = new[] { 2000, 5000, 9000 };
        screen.BusPriceText = Add<Text>("BusPrice");
        screen.BuyDialog = Dialog("BuyDialog");
        screen.NotEnoughCashDialog = Dialog("NotEnoughCashDialog");
        screen.leftButton = Add<Button>("Left").gameObject;
        screen.rightButton = Add<Button>("Right").gameObject;
        screen.VideoButton = Add<Button>("Video").gameObject;
        screen.Bus5 = Add<BusRotation>("Bus5").gameObject;
        screen.Bus6 = Add<BusRotation>("Bus6").gameObject;
        screen.Bus7 = Add<BusRotation>("Bus7").gameObject;
        screen.Bus8 = Add<BusRotation>("Bus8").gameObject;
        screen.unlockAll = Add<Button>("unlockall").gameObject;
        screen.inAppSheet = Make("inAppSheet", null, false);
    }

    static void Level()
    {
        foreach (string sound in new[] { "GPSound", "CheckPointSound", "LevelCompleteSound", "LevelFailsound", "buttonclick" })
            Add<AudioSource>(sound);
        // The vehicle sits inactive under Bicycles, so Hit finds no vehicle until a script
        // activates it.
        GameObject vehicle = Make("Vehicle", Make("Bicycles"), false);
        vehicle.AddComponent<CollisionDetection>();
        // Tagged MainCamera so Camera.main finds it; all three follow targets start on the
        // vehicle, and the tests check that a finish clears target and a crash clears all three.
        VehicleCameraController follow = Add<Camera>("Main Camera").gameObject.AddComponent<VehicleCameraController>();
        follow.gameObject.tag = "MainCamera";
        follow.target = follow.targetFixedPosition = follow.targetfrontPOS = vehicle.transform;
        GameObject checkpoints = Make("checkpoints");
        // Each target needs a Collider, since trigger passes the tagged object's Collider; both
        // checkpoints share one tag and are hit in the order they were made.
        Make("Checkpoint1", checkpoints, true, "checkpoint").AddComponent<Collider>();
        Make("Checkpoint2", checkpoints, true, "checkpoint").AddComponent<Collider>();
        Make("Finish", null, true, "FinishPoint").AddComponent<Collider>();
        Make("Crash", null, true, "CrashPlane").AddComponent<Collider>();
        Add<Image>("LevelComplete").enabled = false;
        Add<Image>("LevelFailed").enabled = false;
        Image wait = Add<Image>("PleaseWait");
        wait.enabled = false;
        // Spinner is an inactive child of PleaseWait, which starts active but with its image
        // disabled.
        Make("Spinner", wait.gameObject, false);

        // Click takes the first matching component, so wherever components here share a method
        // name, GameplayScript, added first, wins.
        GameplayScript level = Add<GameplayScript>("Gameplay");
        level.gameObject.AddComponent<PauseMenuScript>();
        level.gameObject.AddComponent<GoogleMobileAdsDemoScript>();
        level.Controls = Make("Controls");
        level.allcontrols = Make("GameButtons");
        level.nitrobutton = Add<Button>("NitroButton", level.allcontrols).gameObject;
        level.resetbutton = Add<Button>("ResetButton", level.allcontrols).gameObject;
        // PauseButton fills no field; it only sits among the game buttons under GameButtons.
        Add<Button>("PauseButton", level.allcontrols);
        level.nitrobuttonsound = Add<AudioSource>("NitroSound");
        level.TimeText = Add<Text>("TimeText", Make("TimeTrial"));
        level.TimeText.gameObject.AddComponent<TimeTrialScript>();
        // Seconds of the time trial: after a 10-second wait the test reads "1 : 50", and the run
        // fails when the count reaches zero.
        level.LevelTime = 120;
        level.pausedialouge = Make("PauseDialog", null, false);
        // Both result dialogs start inactive; RewardText is a child of the complete dialog, so it
        // shows only with it.
        level.GameCompleteDialog = Add<GameCompleteScript>("GameCompleteDialog", null, false).gameObject;
        level.RewardText = Add<Text>("RewardText", level.GameCompleteDialog);
        level.GameFailDialog = Add<GameFailScript>("GameFailDialog", null, false).gameObject;
    }
}
