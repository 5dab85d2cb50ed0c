// The start: does the Unity player's part. It builds each scene and prefab in code, as Unity would
// load them (../shared/scenes.md), loads scene 0, runs frames, and turns each typed line into what
// a player does.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    public static void Main()
    {
        Start();
        string line;
        while (!UnityPlayer.Quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        PlayerPrefs.Save();
    }

    /// <summary>Registers the scenes and prefabs, loads the splash and runs until the sign-in shows.</summary>
    public static void Start()
    {
        SceneManager.Register(0, Splash);
        SceneManager.Register(5, SignIn);
        SceneManager.Register(3, Menu);
        SceneManager.Register(7, Practice);
        SceneManager.Register(8, Match);
        SceneManager.Register(14, Shop);
        PhotonNetwork.RegisterPrefab("Player Car Online", PlayerCar);
        PhotonNetwork.RegisterPrefab("PlayerInformation", PlayerCard);
        SceneManager.LoadScene(0);
        Wait(2f);
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        try
        {
            switch (words[0])
            {
                case "type":
                    Type(Find(words[1]), words.Length > 2 ? words[2] : "");
                    break;
                case "click":
                    string[] call = words[2].Split(' ', 2);
                    Click(Find(words[1]), call[0], call.Length > 1 ? call[1] : null);
                    break;
                case "key" when words.Length > 2:
                    Input.SetKey(Enum.Parse<KeyCode>(words[1]), words[2] == "down");
                    UnityPlayer.Step();
                    break;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    UnityPlayer.Step();
                    break;
                case "mouse":
                    Input.SetMouse(words[1] == "down");
                    UnityPlayer.Step();
                    break;
                case "wait":
                    Wait(float.Parse(words[1], invariant));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: type OBJECT TEXT | click OBJECT METHOD [ARG] | key Escape|R [down|up] | mouse down|up | wait SECONDS | show");
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine((e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
        }
    }

    public static void Wait(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / UnityPlayer.FrameTime); frame > 0; frame--)
        {
            UnityPlayer.Step();
        }
    }

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static void Type(GameObject target, string text)
    {
        if (target.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(text, invariant);
        }
        if (target.GetComponent<InputField>() is InputField field)
        {
            field.text = text;
        }
        if (target.GetComponent<Text>() is Text label)
        {
            label.text = text;
        }
    }

    /// <summary>What a Button's On Click does: a public method of one of the object's scripts.</summary>
    static void Click(GameObject target, string method, string argument)
    {
        MonoBehaviour script = target.GetComponentsInChildren<MonoBehaviour>().First(b => b.gameObject == target && b.GetType().GetMethod(method) != null);
        object[] arguments = argument == null ? new object[0] : new object[] { int.TryParse(argument, out int number) ? number : argument };
        script.GetType().GetMethod(method).Invoke(script, arguments);
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            string shown = string.Concat(
                go.GetComponent<Text>() is Text text ? $" \"{text.text}\"" : "",
                go.GetComponent<Slider>() is Slider slider ? $" slider {slider.value.ToString(invariant)}" : "",
                go.GetComponent<Image>() is Image image ? $" image {image.sprite?.name} x scale {image.rectTransform.localScale.x.ToString(invariant)}" : "",
                go.GetComponent<Dropdown>() is Dropdown dropdown ? " options " + string.Join(", ", dropdown.options) : "",
                go.GetComponent<Animator>() is Animator animator ? " " + string.Join(" ", animator.bools.Select(b => b.Key + "=" + b.Value)) : "",
                go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite
                    ? $" at {go.transform.position} z {go.transform.rotation.eulerAngles.z:0.#} sprite {sprite.sprite?.name} alpha {sprite.color.a.ToString(invariant)}" : "");
            if (shown.Length > 0)
            {
                Console.WriteLine("  " + go.name + ":" + shown);
            }
        }
    }

    // Scene 0: the splash and the objects that last across every load.
    static void Splash()
    {
        GameObject data = Obj("DataLoader");
        data.Add<DataLoader>("isTrue", true);
        data.Add<RankSyetem>("thresholds", new[] { 100, 500, 1000, 2500 });
        data.Add<GameSaveAndLoadManager>();
        Obj("DeviceToken").Add<DeviceToken>();
        Obj("CountryList").Add<_CountryList>();
        Obj("UpdateProfile").Add<_UpdateProfile>();
        GameObject music = Obj("Music");
        music.Add<AudioSource>();
        music.Add<OnLoad>();
        Obj("Splash").Add<_SceneManager>("onStart", true, "Scene_no", 5, "time", 1f, "LoadingScreen", Loading());
    }

    // Scene 5: sign-in and forgot password.
    static void SignIn()
    {
        Obj("Main Camera").Add<CameraShake>();
        GameObject loading = Loading();
        GameObject password = Obj("Password");
        Obj("Login").Add<_Login>("username", Label("Username"), "password", password.Add<Text>(), "_password", password.Add<InputField>(), "Loading", loading, "status", Label("Status"));
        Obj("Forgot").Add<_ForgotPassword>("email", Label("Email"), "Loading", loading, "status", Label("ForgotStatus"));
    }

    // Scene 3: the menu.
    static void Menu()
    {
        Obj("Profile").Add<PlayerDetails>().Labels(null, "UserName", "GoldCount", "PointsCount", "SessionCount", "SnatcherCount", "MagnetCount", "Rank");
        GameObject settings = Obj("Settings");
        settings.Add<Animator>();
        settings.Add<SaveSettings>("_Sound", Obj("Sound").Add<Slider>(), "_Sensitivity", Obj("Sensitivity").Add<Slider>());
        GameObject ranks = Obj("Ranks");
        ranks.Add<Animator>();
        GameObject loading = Loading();
        GameObject buttons = Obj("Buttons");
        buttons.Add<ButtonEvents>("LoadingScreen", loading, "SettingsPannel", settings, "Ranks", ranks);
        buttons.Add<_SceneManager>("LoadingScreen", loading, "Scene_no", 14);
        buttons.Add<PhoneBackButton>("LoadingScreen", loading, "sceneIndex", 5);
        GameObject logo = Obj("Logo");
        logo.Add<SpriteRenderer>("sprite", new Sprite("logo"));
        logo.Add<MenuLoader>("EnRot", true, "RotSpeed", 90f);
        GameObject country = Obj("Country");
        country.Add<Dropdown>();
        country.Add<_DropDown>();
    }

    // Scene 7: practice.
    static void Practice()
    {
        GameObject timer = Obj("Timer");
        timer.Add<Text>();
        timer.Add<StartTimer>();
        GameObject car = Obj("Car");
        car.tag = "Player";
        car.Add<CarController2D>("turnSensitivity", Obj("Sensitivity").Add<Slider>());
        car.Add<CircleCollider2D>();
        Obj("CarSprite", car.transform).Add<SpriteRenderer>("sprite", new Sprite("player car"));
        car.Add<GetLayers>("layerSortOrder", 5);
        GameObject traffic = Obj("Traffic");
        traffic.Add<GetLayers>("layerSortOrder", 3);
        for (int i = 1; i <= 2; i++)
        {
            GameObject ai = AICar("AI Car " + i, traffic.transform, i * 8 - 12, 6);
            ai.Add<InitialRoation>();
        }
        Obj("Wall", null, 0, 12).Add<CircleCollider2D>();
        GameObject cloud = Obj("Cloud", null, 3, -5);
        cloud.Add<SpriteRenderer>("sprite", new Sprite("cloud"));
        cloud.Add<TestScript>();
        Obj("Back").Add<PhoneBackButton>("sceneIndex", 3, "LoadingScreen", Loading());
    }

    // Scene 8: the online match. The player's car drives north from Spawn 1 over two gold pieces into a wall.
    static void Match()
    {
        GameObject fail = Obj("ConnectionFail");
        fail.SetActive(false);
        Transform[] spawns = { Obj("Spawn 1").transform, Obj("Spawn 2", null, 3, 0).transform };
        Obj("NetworkManager").Add<_NetworkManager>("status", Label("NetworkStatus"), "spawnPoints", spawns, "ConnectionFail", fail);
        GameObject holder = Obj("AI Car Holder (1)");
        holder.Add<AIManager>("lobbyTime", 3f);
        Transform[] path = { Obj("Waypoint 1", holder.transform, -6, 0).transform, Obj("Waypoint 2", holder.transform, -6, 10).transform, Obj("Waypoint 3", holder.transform, -10, 10).transform };
        for (int i = 1; i <= 2; i++)
        {
            GameObject ai = AICar("AI Car " + i, holder.transform, -6, i * 4);
            ai.Add<MoveOnPath>("waypoints", path);
        }
        Obj("RoomLayoutRoot");
        Obj("MainCanvas").Add<Canvas>();
        GameObject sound = Obj("SoundManager");
        sound.Add<AudioSource>();
        sound.Add<AudioManager>("coin", new AudioClip("coin"));
        Obj("GadgetSubtraction").Add<GadgetSubtraction>();
        foreach (var (name, y) in new[] { ("Gold 1", 3f), ("Gold 2", 5f), ("Wall", 8f) })
        {
            GameObject piece = Obj(name, null, 0, y);
            piece.tag = name == "Wall" ? "Untagged" : "gold";
            piece.Add<CircleCollider2D>();
        }
        Obj("Back").Add<PhoneBackButton>("sceneIndex", 3, "IsTrue", false, "LoadingScreen", Loading());
    }

    static GameObject PlayerCar()
    {
        GameObject car = Obj("Player Car Online");
        car.tag = "Player";
        car.Add<PhotonView>();
        car.Add<CircleCollider2D>();
        car.Add<AudioSource>();
        Obj("CarSprite", car.transform).Add<SpriteRenderer>();
        GameObject camera = Obj("Camera", car.transform);
        camera.SetActive(false);
        camera.Add<CameraFollow2DNetworking>("MinX", -20f, "MaxX", 20f, "MinY", -10f, "MaxY", 100f);
        GameObject snatcher = Obj("Snatcher", car.transform), magnet = Obj("Magnet", car.transform);
        snatcher.Add<SpriteRenderer>("sprite", new Sprite("snatcher"));
        magnet.Add<SpriteRenderer>("sprite", new Sprite("magnet"));
        GameObject hud = Obj("HUD", car.transform);
        hud.SetActive(false);
        GameObject countDown = Obj("CountDown", hud.transform);
        countDown.Add<Text>("text", "GET READY");
        countDown.SetActive(false);
        GameObject snatcherButton = Obj("SnatcherButton", hud.transform), magnetButton = Obj("MagnetButton", hud.transform);
        hud.Add<GadgetSelection>("Snatcher", snatcher, "Magnet", magnet, "SnatcherButton", snatcherButton.Add<Button>(), "MagnetButton", magnetButton.Add<Button>())
            .Labels(hud.transform, "SnatchetText", "MagnetText");
        car.Add<CarControllerNetworking>("_Camera", camera);
        car.Add<PlayerUI>("Gadgets", new[] { snatcherButton, magnetButton }, "_Canvas", hud, "countDown", countDown, "gas_fuel", Obj("FuelBar", hud.transform).Add<Image>(),
            "LoadingScreen", Loading(car.transform), "localSkin", new Sprite("local car"), "diffSkin", Cars(),
            "audioClip", new[] { "engine", "three", "two", "one", "go", "hit" }.Select(n => new AudioClip(n)).ToArray())
            .Labels(hud.transform, "PlayerScore", "WinnerScore", "GasFuel", "session_text", "gold_text", "snacther", "magnet")
            .enabled = false;
        GameObject ripple = Obj("Ripple", car.transform);
        ripple.Add<SpriteRenderer>("sprite", new Sprite("ripple"));
        ripple.SetActive(false);
        car.Add<NetworkingScore>("ripple", ripple);
        car.Add<CarSync>();
        return car;
    }

    static GameObject PlayerCard()
    {
        GameObject card = Obj("PlayerInformation");
        card.Add<PhotonView>();
        card.Add<PlayerInformation>("FlagCountry", Obj("FlagCountry", card.transform).Add<Image>())
            .Labels(card.transform, "RankText", "PlayerName", "PlayerPoints", "PlayerId", "CountryCode");
        return card;
    }

    // Scene 14: the shop and the player's stats.
    static void Shop()
    {
        Obj("Main Camera").Add<CameraShake>();
        Obj("Shop").Add<_RedeemPoints>().Labels(null, "cash", "session", "spider", "magnet", "gas_fuel");
        Obj("Stats").Add<PointsRedeem>("Country_Flag", Obj("Country_Flag").Add<Image>(), "RedeemPanel", Panel("RedeemPanel"), "SupportPanel", Panel("SupportPanel"), "ScrollPanel", Panel("ScrollPanel"))
            .Labels(null, "Hash_Id", "Player_Name", "Points", "Level_Rank", "Next_Rank", "Rank", "Rank_Text", "Country_Code", "Games_Won", "Win_Percentage", "Win_Streak", "Gold_Collected");
        GameObject loading = Loading();
        GameObject buttons = Obj("Buttons");
        buttons.Add<_SceneManager>("LoadingScreen", loading, "Scene_no", 3);
        buttons.Add<PhoneBackButton>("sceneIndex", 3, "LoadingScreen", loading);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields, given as name, value pairs.</summary>
    static T Add<T>(this GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Field(typeof(T), (string)fields[i]).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    /// <summary>Gives each named Text field of the component a label object of the same name.</summary>
    static T Labels<T>(this T component, Transform parent, params string[] names) where T : Component
    {
        foreach (string name in names)
        {
            Field(typeof(T), name).SetValue(component, Obj(name, parent).Add<Text>());
        }
        return component;
    }

    static FieldInfo Field(System.Type type, string name) => type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);

    static Text Label(string name) => Obj(name).Add<Text>();

    static GameObject Panel(string name)
    {
        GameObject panel = Obj(name);
        panel.Add<Animator>();
        return panel;
    }

    static GameObject Loading(Transform parent = null)
    {
        GameObject loading = Obj("Loading", parent);
        Obj("Progress", loading.transform).Add<Slider>();
        loading.SetActive(false);
        return loading;
    }

    static Sprite[] Cars() => new[] { new Sprite("red car"), new Sprite("blue car"), new Sprite("green car") };

    static GameObject AICar(string name, Transform parent, float x, float y)
    {
        GameObject ai = Obj(name, parent, x, y);
        ai.tag = "AI_Car";
        ai.Add<SpriteRenderer>();
        ai.Add<RandomCars>("Cars", Cars());
        ai.Add<CircleCollider2D>();
        return ai;
    }
}
