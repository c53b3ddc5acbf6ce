// The start: does the engine host's part and no more. It builds the prefabs and the scenes
// "Tutorial" and "ColorJump" that Unity's scene files would hold (blank art: plain objects with
// colliders and renderers), runs the frames and turns typed lines into taps and button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using ControlFreak2;
using DoozyUI;
using EnergyBarToolkit;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Every colour the scenes name, used both ways: Named turns a name into its colour for
    /// building palettes, and Name matches a colour exactly back to its name for the view. A colour
    /// caught partway through a tween matches no entry and prints as plain.
    /// </summary>
    static readonly (string name, Color color)[] colors =
    {
        ("red", new Color(1, 0, 0)), ("yellow", new Color(1, 1, 0)), ("blue", new Color(0, 0, 1)),
        ("green", new Color(0, 1, 0)), ("orange", new Color(1, .5f, 0)), ("purple", new Color(.5f, 0, 1)),
        ("pink", new Color(1, .4f, .7f)), ("cyan", new Color(0, 1, 1)), ("white", new Color(1, 1, 1)),
        ("black", new Color(0, 0, 0)), ("grey", new Color(.5f, .5f, .5f)),
    };
    /// <summary>
    /// Click targets by object name; a later Button call with the same name replaces the entry. The
    /// table is static and outlives scene loads, so an entry left from an earlier scene holds a
    /// destroyed object, which tests false in the click command and is reported as no button.
    /// </summary>
    static readonly Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// Fills the scene and prefab tables before Main runs Start; Host only reads these tables when
    /// it loads a scene or Resources.Load is called, so they must be filled first.
    /// </summary>
    static Program()
    {
        SceneManager.scenes["Tutorial"] = Tutorial;
        SceneManager.scenes["ColorJump"] = ColorJump;
        // Host raises this after the new scene is built and its active objects have had Awake and
        // OnEnable, so the UICommands found here is already woken.
        SceneManager.sceneLoaded += scene =>
        {
            // The game's UI asks once the scene is up whether the no-ads button still belongs.
            if (scene.name == "ColorJump") Object.FindObjectsOfType<UICommands>()[0].CheckAds();
        };
        Resources.prefabs["Platform"] = Platform;
        Resources.prefabs["ColorChanger"] = ColorChanger;
        // A 4 by 4 trigger pad, .5 high, carrying VictoryTrigger.
        Resources.prefabs["Victory"] = () => Pad(Obj("Victory", 0, 0, 0), new Vector3(4, .5f, 4)).gameObject.AddComponent<VictoryTrigger>().gameObject;
        Resources.prefabs["Death"] = () => Obj("Death", 0, 0, 0).AddComponent<ParticleSystem>().gameObject;
        Resources.prefabs["VictoryEffect"] = () => Obj("VictoryEffect", 0, 0, 0).AddComponent<ParticleSystem>().gameObject;
        Resources.prefabs["TextEffect"] = () =>
        {
            GameObject effect = Obj("TextEffect", 0, 0, 0);
            // The effect's script gets the TextMeshPro on its own object, whose text the stub
            // prints each time it changes.
            effect.AddComponent<TextEffect>().tm = effect.AddComponent<TextMeshPro>();
            return effect;
        };
    }

    public static void Main()
    {
        Start();
        // ReadLine gives null at the end of piped input, which counts as quit, so a file of
        // commands ends by quitting the game.
        while (Command(Console.ReadLine() ?? "quit"))
        {
        }
    }

    /// <summary>
    /// Host.Start drops all objects, tweens and coroutines and reseeds Random, so the same typed
    /// lines replay the same game.
    /// </summary>
    public static void Start() => Host.Start("Tutorial");

    /// <summary>Runs one typed line; false once the game is quit.</summary>
    public static bool Command(string line)
    {
        // Runs of spaces are dropped; a blank line leaves no words, FirstOrDefault gives null, and
        // the help text is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "tap":
                Host.Tap();
                break;
            case "wait":
                // Seconds become whole frames of Time.deltaTime (0.02): wait 1 runs 50 frames,
                // while wait 0.01 gives 0.5, which rounds to even, so no frame runs and only the
                // view is printed.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--) Host.Frame();
                Console.WriteLine(View());
                break;
            case "click":
                // A button answers only while its object exists and it and all its parents are
                // active, so TryAgain and Respawn work only once the game-over screen and its
                // panel are shown; the click calls the scene script's method directly.
                if (buttons.TryGetValue(words[1], out var b) && b.button && b.button.activeInHierarchy) b.click();
                else Console.WriteLine("no button " + words[1] + " on the screen");
                break;
            case "axis":
                // CF2Input keeps the value, and the game reads it, until another axis line changes
                // it.
                CF2Input.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "quit":
                // Scripts get OnApplicationQuit before the loop stops.
                Host.Quit();
                return false;
            default:
                Console.WriteLine("commands: tap, wait SECONDS, click NAME, axis VALUE, quit");
                break;
        }
        return true;
    }

    /// <summary>The ball's height and colour, what lies right below it, the status and the score.</summary>
    static string View()
    {
        // Each scene builds one ball tagged Player, and the whole view is read relative to it.
        GameObject ball = GameObject.FindWithTag("Player");
        Vector3 at = ball.transform.position;
        // Candidates are mesh colliders whose centre is lower than the ball and within half their
        // size plus .25, the ball's radius, on both x and z; the highest wins, equal heights going
        // to the nearest on x. With the ball at (0, y, -.67), a part at (0, 0, -1.64) of size 1.9
        // passes, as .97 < .95 + .25, while one at (1.64, 0, 0) fails, as 1.64 > 1.2.
        MeshCollider below = Object.FindObjectsOfType<MeshCollider>()
            .Where(c => c.transform.position.y < at.y && Math.Abs(c.transform.position.x - at.x) < c.size.x / 2 + .25f && Math.Abs(c.transform.position.z - at.z) < c.size.z / 2 + .25f)
            .OrderByDescending(c => c.transform.position.y).ThenBy(c => Math.Abs(c.transform.position.x - at.x)).FirstOrDefault();
        // A ColorTrigger's own colour is preferred to the renderer's; with neither, Name gets null
        // and gives plain. The y angle is printed in whole degrees.
        string under = below == null ? "nothing" : below.gameObject.name + " " + Name(below.GetComponent<ColorTrigger>()?.myColor ?? below.GetComponent<Renderer>()?.material.color)
            + " turned " + below.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture);
        ColorJumpManager game = ColorJumpManager.Instance;
        // Status and score appear only while ColorJumpManager.Instance tests true; no
        // ColorJumpManager is built in Tutorial, and a destroyed one tests false.
        string state = game ? $" | {game.status}, score {game.score}" : "";
        return $"ball {at.y.ToString("0.00", CultureInfo.InvariantCulture)} {Name(ball.GetComponent<Renderer>().material.color)} | below {under}{state}";
    }

    /// <summary>
    /// Exact match on all four channels: a renderer whose colour was never set holds all zeros,
    /// alpha included, so it reads plain rather than black (alpha 1); a null colour matches nothing
    /// and is plain too.
    /// </summary>
    static string Name(Color? color) => colors.FirstOrDefault(c => c.color.Equals(color)).name ?? "plain";

    /// <summary>
    /// The name must be in the table, or First throws.
    /// </summary>
    static Color Named(string name) => colors.First(c => c.name == name).color;

    /// <summary>
    /// The position is set before the parent, and giving a parent does not move the object, so x, y
    /// and z are world coordinates even for a child.
    /// </summary>
    static GameObject Obj(string name, float x, float y, float z, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        g.transform.parent = parent?.transform;
        return g;
    }

    /// <summary>
    /// A renderer plus a box-shaped collider of the given full size; as a trigger it only reports
    /// entry and exit, while trigger false gives a solid pad that stops a falling non-kinematic
    /// body.
    /// </summary>
    static MeshCollider Pad(GameObject g, Vector3 size, bool trigger = true)
    {
        g.AddComponent<Renderer>();
        MeshCollider c = g.AddComponent<MeshCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// A button is just a named, empty object with no click handling of its own; it is pressed only
    /// through the click command.
    /// </summary>
    static GameObject Button(string name, Action click, GameObject parent = null)
    {
        GameObject button = Obj(name, 0, 0, 0, parent);
        buttons[name] = (button, click);
        return button;
    }

    static T Text<T>(string name, GameObject parent = null) where T : TMP_Text, new() => Obj(name, 0, 0, 0, parent).AddComponent<T>();

    /// <summary>Sets a private serialized field, as the scene file would.</summary>
    static void Set(object script, string field, object value) => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// The first name is the background, the second the pole, the rest the colour options in order.
    /// </summary>
    static ColorPallet Pallet(string background, string pole, params string[] options) => new ColorPallet { colorOptions = options.Select(Named).ToList(), background = Named(background), pole = Named(pole) };

    static void Tutorial()
    {
        // The click command for LoadGame runs LoadGame on the TutSceneManager of the Tutorial
        // object.
        Button("LoadGame", Obj("Tutorial", 0, 0, 0).AddComponent<TutSceneManager>().LoadGame);
        // The ball falls under the host's gravity from y 3: it meets the trigger pad (centre .5,
        // half height .25) once its centre is below 1.0, and the solid ground (centre -.25) stops
        // it just above .25.
        GameObject ball = Obj("Ball", 0, 3, 0);
        ball.tag = "Player";
        Player player = ball.AddComponent<Player>();
        // Player's tuning fields are private, so they are set by reflection, before the scene is
        // woken.
        Set(player, "upForce", 10f);
        Set(player, "gravity", 2f);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>().radius = .25f;
        ball.AddComponent<Renderer>();
        ball.AddComponent<SetColor>().myColor = Named("red");
        Pad(Obj("Ground", 0, -.25f, 0), new Vector3(6, .5f, 6), false).gameObject.AddComponent<SpinAxisController>().speed = 90;
        Pad(Obj("GroundTrigger", 0, .5f, 0), new Vector3(6, .5f, 6)).gameObject.AddComponent<GroundTrigger>();
    }

    static void ColorJump()
    {
        GameObject manager = Obj("Manager", 0, 0, 0);
        ColorJumpManager game = manager.AddComponent<ColorJumpManager>();
        manager.AddComponent<AdManager>();
        // Three palettes, each with a background, a pole colour and three colour options.
        manager.AddComponent<PalletSwapManager>().colorPallets = new[]
        {
            Pallet("black", "grey", "red", "yellow", "blue"),
            Pallet("white", "black", "green", "orange", "purple"),
            Pallet("grey", "white", "pink", "cyan", "yellow"),
        };
        game.purchaser = manager.AddComponent<IAPManager>();
        manager.AddComponent<AdController>();

        // The camera's boundaries component sits on the camera but is handed to LevelManager along
        // with the level's bar, texts and backgrounds.
        GameObject camera = Obj("Camera", 0, 50, -10);
        camera.AddComponent<ProCamera2D>();
        camera.AddComponent<ProCamera2DShake>();

        GameObject holder = Obj("LevelManager", 0, 0, 0);
        holder.tag = "LevelManager";
        LevelManager level = holder.AddComponent<LevelManager>();
        level.camBounds = camera.AddComponent<ProCamera2DNumericBoundaries>();
        level.levelExpBar = Obj("LevelBar", 0, 0, 0).AddComponent<EnergyBar>();
        level.bar = level.levelExpBar.gameObject.AddComponent<FilledRendererUGUI>();
        level.levelGui = Text<TextMeshProUGUI>("Level");
        level.nextLevelGui = Text<TextMeshProUGUI>("NextLevel");
        level.playingScoreUI = Text<TextMeshProUGUI>("Score");
        level.levelUiBackground1 = Obj("LevelBackground1", 0, 0, 0).AddComponent<Image>();
        level.levelUiBackground2 = Obj("LevelBackground2", 0, 0, 0).AddComponent<Image>();
        level.background = Obj("Background", 0, 0, 10).AddComponent<SpriteRenderer>();

        GameObject pole = Obj("Pole", 0, 0, .97f);
        pole.tag = "Pipe";
        pole.AddComponent<Renderer>();

        GameObject ball = Obj("Ball", 0, 0, -.67f);
        ball.tag = "Player";
        PlayerJump jump = ball.AddComponent<PlayerJump>();
        jump.upForce = 6;
        // Kinematic, so the host applies no gravity and no solid-collision push-back to the ball
        // and its height comes only from scripts, yet trigger pads it overlaps still send
        // OnTriggerEnter and OnTriggerExit.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.AddComponent<SphereCollider>().radius = .25f;
        jump.myRenderer = ball.AddComponent<Renderer>();
        jump.myAnim = ball.AddComponent<Animator>();
        jump.onFireParticles = Obj("Fire", 0, 0, -.67f, ball);
        jump.onFireParticles.AddComponent<ParticleSystem>();
        // The fire child starts inactive, so its components are not woken until it is turned on.
        jump.onFireParticles.SetActive(false);

        level.bumpSafe = Pad(Obj("BumpSafe", 0, 0, -.67f), new Vector3(2, .2f, 2), false).gameObject;
        // A 40 by 40 trigger centred at y -5; the ball entering it sends OnTriggerEnter to
        // LoseTrigger.
        Pad(Obj("LoseZone", 0, -5, 0), new Vector3(40, 2, 40)).gameObject.AddComponent<LoseTrigger>();

        GameObject ui = Obj("UI", 0, 0, 0);
        UICommands commands = ui.AddComponent<UICommands>();
        level.gameOverUI = ui;
        Button("PlayButton", commands.PlayButton);
        commands.noAdsButton = Button("NoAdsButton", commands.NoAdsButton);

        GameObject screen = Obj("GameOver", 0, 0, 0);
        // The DoozyUI stub finds screens by this name and category among inactive objects too, so
        // this hidden screen can be shown later.
        UIElement element = screen.AddComponent<UIElement>();
        element.elementName = "GameOver";
        element.elementCategory = "HyperCasual1";
        level.score = Text<TextMeshProUGUI>("GameOverScore", screen);
        level.highScore = Text<TextMeshProUGUI>("GameOverBest", screen);
        commands.gameover = Obj("Panel", 0, 0, 0, screen);
        VanishButton vanish = commands.gameover.AddComponent<VanishButton>();
        vanish.bar = Obj("RewardBar", 0, 0, 0, commands.gameover).AddComponent<EnergyBar>();
        vanish.tryAgainButton = Button("TryAgain", commands.TryAgain, commands.gameover);
        vanish.addButton = Button("Respawn", commands.Respawn, commands.gameover);
        // Objects set inactive here are not live yet, so nothing is disabled; Build then skips
        // them when waking the scene, and their scripts wake only when shown. The panel has its
        // own inactive flag, so showing the screen alone leaves the panel and its two buttons
        // hidden.
        commands.gameover.SetActive(false);
        screen.SetActive(false);

        GameObject victory = Obj("Victory", 0, 0, 0);
        element = victory.AddComponent<UIElement>();
        element.elementName = "Victory";
        element.elementCategory = "HyperCasual1";
        level.victoryTextUI = Text<TextMeshProUGUI>("VictoryText", victory);
        victory.SetActive(false);
    }

    /// <summary>Four parts in a ring about the pole; the front one lies where the ball falls.</summary>
    static GameObject Platform()
    {
        GameObject platform = Obj("Platform", 0, 0, 0);
        platform.AddComponent<PlatformManager>().myColors = new List<Color>();
        platform.AddComponent<ColorMe>().parts = new List<ColorTrigger>();
        platform.AddComponent<PlatformRotator>().speed = 60;
        for (int i = 0; i < 4; i++)
        {
            // Parts sit 1.64 from the platform's origin at 0, 90, 180 and 270 degrees: i 0 gives
            // (0, 0, -1.64), the front part, i 1 gives (1.64, 0, 0), i 2 gives (0, 0, 1.64) and i
            // 3 gives (-1.64, 0, 0). Each is a 1.9 by 1.9 trigger pad.
            double a = i * Math.PI / 2;
            GameObject part = Obj("Part", (float)(1.64 * Math.Sin(a)), 0, (float)(-1.64 * Math.Cos(a)), platform);
            Pad(part, new Vector3(1.9f, .5f, 1.9f));
            part.AddComponent<ColorTrigger>();
        }
        return platform;
    }

    static GameObject ColorChanger()
    {
        GameObject changer = Obj("ColorChanger", 0, 0, 0);
        ColorSwitch colorSwitch = changer.AddComponent<ColorSwitch>();
        changer.AddComponent<Renderer>();
        // A trigger sphere of radius .4, so it reports the ball without stopping it; with the
        // ball's .25, the two meet once their centres are less than .65 apart.
        SphereCollider c = changer.AddComponent<SphereCollider>();
        c.radius = .4f;
        c.isTrigger = true;
        colorSwitch.starsParticle = Obj("Stars", 0, 0, 0, changer).AddComponent<ParticleSystem>();
        colorSwitch.circleParticle = Obj("Circle", 0, 0, 0, changer).AddComponent<ParticleSystem>();
        return changer;
    }
}
