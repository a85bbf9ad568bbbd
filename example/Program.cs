// The start: a console program that plays the engine's part. `dotnet run --project example -- SCENE [SEED]`
// builds the scene (Splash, Menu or HighWay), runs frames and reads commands until its input ends:
// wait SECONDS, tap NAME (or PARENT/NAME), hold left|right SECONDS, show, prefs.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SCENE [SEED], SCENE being Splash, Menu or HighWay");
            return;
        }
        // A second argument seeds UnityEngine.Random, so the same seed replays the same traffic
        // and pickups; a seed that is not an integer makes int.Parse throw before any scene is
        // built.
        if (args.Length > 1) UnityEngine.Random.InitState(int.Parse(args[1]));
        Start(args[0]);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>
    /// Clears quit so a scene can be started again after an earlier run quit. The loader has to be
    /// set before Load, which calls it at once. The single Frame runs every script's Start and a
    /// first Update before the first command is read.
    /// </summary>
    public static void Start(string scene)
    {
        Engine.quit = false;
        Engine.sceneLoader = Scenes.Build;
        Engine.Load(scene);
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Runs of spaces collapse, so a blank or all-space line does nothing, and a line with the
        // wrong word count falls to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                // The time is parsed with float.Parse, so a non-number throws out of Run.
                Frames(float.Parse(words[1]), null);
                break;
            case "tap" when words.Length == 2:
                Tap(words[1]);
                break;
            case "hold" when words.Length == 3 && (words[1] == "left" || words[1] == "right"):
                // The finger goes to the middle height of the screen, a quarter or three quarters
                // across: on a screen 800 wide, left is x 200 and right is x 600.
                Vector2 side = new Vector2(Screen.width * (words[1] == "left" ? 0.25f : 0.75f), Screen.height / 2f);
                Frames(float.Parse(words[2]), side);
                break;
            case "show":
                Show();
                break;
            case "prefs":
                // Prints nothing until the prefs file has been written.
                if (File.Exists(PlayerPrefs.FilePath)) Console.Write(File.ReadAllText(PlayerPrefs.FilePath));
                break;
            default:
                Console.WriteLine("commands: wait SECONDS, tap NAME, hold left|right SECONDS, show, prefs");
                break;
        }
    }

    /// <summary>Runs frames for that time, with a finger held there if one is given.</summary>
    static void Frames(float seconds, Vector2? finger)
    {
        // With the 1/30 s frames of Time.deltaTime, "wait 2" runs 60 frames; "wait 0" still runs
        // 1.
        int count = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
        // On a touch screen the mouse position follows the first touch.
        if (finger != null) Input.mousePosition = new Vector3(finger.Value.x, finger.Value.y, 0f);
        // Stops early when a script quits, for example by loading a scene that does not exist.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            // Only the first frame of a hold reports Began and the rest report Stationary, so a
            // script that acts on Began sees one new touch per hold.
            Input.touches = finger == null ? new Touch[0]
                : new[] { new Touch { position = finger.Value, phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary } };
            Engine.Frame();
        }
        // Lifts the finger once the time is up, so the next command starts with no touch.
        Input.touches = new Touch[0];
    }

    /// <summary>A touch and a click on the object's place on the screen, then one frame after it.</summary>
    static void Tap(string name)
    {
        // The last part is the object's name. With two or more parts, the first must be the
        // parent's name: "PauseMenu/Restart" picks the Restart under the pause menu rather than
        // the one under the game-over menu.
        string[] path = name.Split('/');
        GameObject target = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<Collider>() != null
            && o.name == path[path.Length - 1] && (path.Length == 1 || o.transform.parent?.name == path[0]));
        if (target == null)
        {
            Console.WriteLine("nothing to tap named " + name);
            return;
        }
        // The object's centre, turned into screen pixels through the main camera, is where both
        // the touch and the click land.
        Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
        // A touch and a mouse press arrive in the same frame, so a script reading either input
        // sees the tap.
        Input.touches = new[] { new Touch { position = new Vector2(point.x, point.y), phase = TouchPhase.Began } };
        Input.mousePosition = point;
        Input.mouseButtonDown = true;
        Engine.Frame();
        // Releases both before the second frame, so a tap lasts exactly one frame.
        Input.touches = new Touch[0];
        Input.mouseButtonDown = false;
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene + " at " + Time.time.ToString("F1") + " s");
        foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<TextMesh>() != null))
        {
            Console.WriteLine("text " + obj.name + ": " + obj.GetComponent<TextMesh>().text);
        }
        // Each shown object is listed with its details from Describe, and inactive ones are left
        // out.
        Console.WriteLine("shown: " + string.Join(", ", Scenes.shown.Where(o => o.activeInHierarchy).Select(Describe)));
        foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy))
        {
            if (obj.tag == "Player") Console.WriteLine("player at " + obj.transform.position);
            if (obj.GetComponent<CarBehavior>() != null && (obj.tag == "TextingDriver" || obj.tag == "NormalDriver"))
            {
                Console.WriteLine((obj.tag == "TextingDriver" ? "texter " : "car ") + obj.name + " at " + obj.transform.position);
            }
            if (obj.tag == "Police") Console.WriteLine("cop " + obj.name + " at " + obj.transform.position);
            // Pickups parked off the road (x at or beyond ±60, or z at or below -60) are not
            // listed; the built pickups start at x -300 to -450.
            if (obj.GetComponent<PowerUpSpawn>() != null && Math.Abs(obj.transform.position.x) < 60f && obj.transform.position.z > -60f)
            {
                Console.WriteLine("pickup " + obj.name + " at " + obj.transform.position);
            }
        }
    }

    /// <summary>
    /// The bracket lists active children that are neither shown objects nor texts. A level-select
    /// boost named "1" whose Chosen child is active prints as "1 [Chosen]".
    /// </summary>
    static string Describe(GameObject obj)
    {
        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
        Animator animator = obj.GetComponent<Animator>();
        string held = string.Join(" ", Enumerable.Range(0, obj.transform.childCount).Select(i => obj.transform.GetChild(i).gameObject)
            .Where(c => c.activeSelf && !Scenes.shown.Contains(c) && c.GetComponent<TextMesh>() == null).Select(c => c.name));
        // "(grey)" appears only when the sprite's colour equals Color.grey exactly.
        return obj.name + (held.Length > 0 ? " [" + held + "]" : "")
            + (sprite != null && sprite.color == Color.grey ? " (grey)" : "")
            + (sprite != null && !sprite.enabled ? " (blinked off)" : "")
            + (animator != null && animator.enabled ? " (animating)" : "");
    }
}
