// The host's part, standing in for Unity's player and the game's scene files: builds the three
// levels in code, drives the engine stand-in's frame loop from commands read on standard input and
// prints the screen after each one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>Ball radius: the ball, the pins' centres and the first camera sit this high over the lane.</summary>
    const float Radius = 0.108f;

    static readonly List<UIToolkit> toolkits = new List<UIToolkit>();
    static readonly List<GameObject> bodies = new List<GameObject>();

    public static void Main()
    {
        Start("PlayerPrefs.txt");
        Console.WriteLine(Show());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
            Console.WriteLine(Show());
        }
        Host.Quit();
    }

    /// <summary>Registers the levels, sets the platform and starts the menu with the settings saved in the file.</summary>
    public static void Start(string settingsFile)
    {
        Host.Register("menu", () => Level(Menu));
        Host.Register("bowling", () => Level(Bowling));
        Host.Register("beforeSkillzLevel", () => Level(() => new GameObject("Loader").AddComponent<beforeSkillzLoadlevel>()));
        Application.platform = RuntimePlatform.Android;
        Host.Start(settingsFile, "menu");
        Host.Frame();
    }

    /// <summary>
    /// wait S · tap X Y · drag X1 Y1 X2 Y2 S · key NAME S · resume · load LEVEL; points are in the
    /// 800 x 480 layout with Y from the top.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "wait":
                Frames(Number(1));
                break;
            case "tap":
                Drag(Number(1), Number(2), Number(1), Number(2), 0.1f);
                break;
            case "drag":
                Drag(Number(1), Number(2), Number(3), Number(4), Number(5));
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(words[1]);
                Host.SetKey(key, true);
                Frames(Math.Max(Number(2), Time.deltaTime));
                Host.SetKey(key, false);
                Frames(2 * Time.deltaTime);
                break;
            case "resume":
                Host.Send("OnApplicationPause", false);
                break;
            case "load":
                Application.LoadLevel(words[1]);
                Frames(2 * Time.deltaTime);
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>The level, each visible sprite and text, and the position of each active body.</summary>
    public static string Show()
    {
        var lines = new List<string> { "[" + Application.loadedLevelName + "]" };
        lines.AddRange(toolkits.SelectMany(t => t.drawList()));
        lines.AddRange(bodies.Where(b => b.activeSelf).Select(b => "body " + b.name + " " + b.transform.position));
        return string.Join(Environment.NewLine, lines);
    }

    static void Frames(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
        {
            Host.Frame();
        }
    }

    /// <summary>Presses, moves over the seconds given, releases, and lets the game see the release.</summary>
    static void Drag(float x1, float y1, float x2, float y2, float seconds)
    {
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 0; i <= frames; i++)
        {
            float t = frames == 0 ? 1 : (float)i / frames;
            Host.SetMouse(x1 + (x2 - x1) * t, Screen.height - (y1 + (y2 - y1) * t), true);
            Host.Frame();
        }
        Host.SetMouse(x2, Screen.height - y2, false);
        Frames(2 * Time.deltaTime);
    }

    static void Level(Action build)
    {
        toolkits.Clear();
        bodies.Clear();
        build();
    }

    static void Menu()
    {
        var toolkit = Toolkit("UIToolkit");
        var menu = new GameObject("Menu").AddComponent<mainmenu>();
        menu.levelName = "bowling";
        menu.toolkit = toolkit;
    }

    static void Bowling()
    {
        var toolkit = Toolkit("UIToolkit");
        var cupToolkit = Toolkit("CupToolkit");

        var game = new GameObject("Game");
        game.AddComponent<AudioSource>();
        var gui = game.AddComponent<DebugGUI>();
        gui.toolkit = toolkit;
        gui.cupToolkit = cupToolkit;
        var bowling = game.AddComponent<BowlingGame>();
        game.AddComponent<InputMap>();

        bowling.roll = Clips("roll", 1)[0];
        bowling.winner = Clips("winner", 1)[0];
        bowling.gutterSounds = Clips("gutter", 3);
        bowling.pinHitSounds = Clips("pinhit", 6);
        bowling.spareSounds = Clips("spare", 3);
        bowling.strikeSounds = Clips("strike", 3);

        // The lane runs along +z; the first camera looks down it at the ball from behind.
        bowling.cam = MakeCamera("Main Camera", new Vector3(0, Radius, -2));
        bowling.targetCams.Add(MakeCamera("Target 0", new Vector3(0, Radius, -2)));
        bowling.targetCams.Add(MakeCamera("Target 1", new Vector3(0, 1, 14)));
        bowling.targetCams.Add(MakeCamera("Target 2", new Vector3(1.5f, 0.5f, 17)));

        bowling.ball = Body("Ball", new Vector3(0, Radius, 0), 5, 0.5f, Radius);
        bowling.ball.AddComponent<replayData>();
        bowling.ball.AddComponent<BowlingBall>();
        Reflection(bowling.ball);

        // The head pin 18.29 m ahead, then rows of two, three and four.
        for (int row = 0; row < 4; row++)
        {
            for (int column = -row; column <= row; column += 2)
            {
                var pin = Body("Pin", new Vector3(column * 0.1524f, Radius, 18.29f + row * 0.263525f), 1.5f, 1, 0.06f);
                pin.tag = "pin";
                var rack = pin.AddComponent<pin>();
                rack.row = row;
                rack.column = column;
                pin.AddComponent<replayData>();
                Reflection(pin);
            }
        }

        foreach (float side in new[] { -0.647f, 0.647f })
        {
            var gutter = new GameObject("Gutter");
            gutter.transform.position = new Vector3(side, 0, 9);
            gutter.AddComponent<BoxCollider>().size = new Vector3(0.24f, 0.3f, 22);
            gutter.AddComponent<Gutter>();
        }
    }

    static UIToolkit Toolkit(string name)
    {
        var toolkit = new GameObject(name).AddComponent<UIToolkit>();
        toolkits.Add(toolkit);
        return toolkit;
    }

    static AudioClip[] Clips(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new AudioClip { name = count == 1 ? name : name + i }).ToArray();

    static Camera MakeCamera(string name, Vector3 position)
    {
        var camera = new GameObject(name);
        camera.transform.position = position;
        return camera.AddComponent<Camera>();
    }

    static GameObject Body(string name, Vector3 position, float mass, float drag, float radius)
    {
        var body = new GameObject(name);
        body.transform.position = position;
        var rigidbody = body.AddComponent<Rigidbody>();
        rigidbody.mass = mass;
        rigidbody.drag = drag;
        body.AddComponent<SphereCollider>().radius = radius;
        bodies.Add(body);
        return body;
    }

    /// <summary>The mirror image on the lane's surface (y 0), made from an inactive original.</summary>
    static void Reflection(GameObject body)
    {
        var reflection = body.AddComponent<reflection>();
        reflection.reflectionGameObject = new GameObject(body.name + "Reflection");
        reflection.reflectionGameObject.SetActive(false);
        reflection.reflectionMinY = -1;
    }
}
