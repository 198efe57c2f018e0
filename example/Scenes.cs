/*
 * Builds each scene the engine loads out of objects and components, and wires them into the
 * manager scripts' fields, which are the scripts' only link to them. Register maps scene names to
 * builders for the engine to call on load. On its first call it also loads the game data, reads
 * the car keys and builds the pooled and resource prefabs. The static pool and carKeys carry those
 * results into later builds, so Register must run before any builder; Garage in particular needs
 * carKeys. Each builder creates objects with the small helpers, assigns them to the managers, and
 * links each manager with its scene's AndroidPluginManager.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LactaSystem.Pooling;
using Exploder;
using GameDataEditor;
using PigeonCoopToolkit.Effects.Trails;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene and its prefabs from the game's classes, as the Unity editor's scene files
/// would: the objects each script's fields point at, with the hierarchy the code walks.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Built once and handed to every GameScene's PoolingSystem; being non-null also marks that the
    /// one-time setup has run.
    /// </summary>
    static GameObject[] pool;
    /// <summary>
    /// CarInfo keys from the game data, in one order that is used for garage slots, car object
    /// names and "Prefabs/" resource paths alike.
    /// </summary>
    static List<string> carKeys;

    public static void Register()
    {
        Engine.scenes["IntroScene"] = Intro;
        // GameScene and TutorialScene share one builder; the flag only decides whether MainUI
        // starts active.
        Engine.scenes["GameScene"] = () => Game(false);
        Engine.scenes["TutorialScene"] = () => Game(true);
        Engine.scenes["GarageScene"] = Garage;
        // Builders are registered again on every Boot, but the data load and the prefabs are made
        // only once per process.
        if (pool != null) return;
        GDEDataManager.Init("gde_data_enc", true);
        GDEDataManager.GetAllDataKeysBySchema("CarInfo", out carKeys);
        // PoolItems' objects become the pool, while ResourcePrefabs registers its objects under
        // Resources itself.
        pool = Engine.Prefab(PoolItems);
        Engine.Prefab(ResourcePrefabs);
    }

    /// <summary>
    /// The tag is set first. The local position is reset after parenting so the object sits at its
    /// parent's origin, and callers move it afterwards.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// UI objects get a RectTransform, which Host.Draw takes as the mark of a screen element, and
    /// no tag.
    /// </summary>
    static GameObject UI(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text t = UI(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Toggle Check(string name, GameObject parent)
    {
        GameObject go = UI(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<Toggle>();
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Every scene gets its own object with exactly this name, the one Host's send command finds
    /// with GameObject.Find.
    /// </summary>
    static AndroidPluginManager Apm()
    {
        return Make("AndroidPluginManager").AddComponent<AndroidPluginManager>();
    }

    /// <summary>
    /// The popup starts hidden. Its message label and three buttons, each with a text child, are
    /// reachable only through these fields.
    /// </summary>
    static Popup MakePopup(GameObject parent)
    {
        Popup popup = UI("Popup", parent, false).AddComponent<Popup>();
        popup.ContentText = Label("PopupMessage", popup.gameObject, "");
        popup.RightButton = UI("RightButton", popup.gameObject).GetComponent<RectTransform>();
        popup.RightText = Label("RightText", popup.RightButton.gameObject, "");
        popup.LeftButton = UI("LeftButton", popup.gameObject).GetComponent<RectTransform>();
        popup.LeftText = Label("LeftText", popup.LeftButton.gameObject, "");
        popup.CenterButton = UI("CenterButton", popup.gameObject).GetComponent<RectTransform>();
        popup.CenterText = Label("CenterText", popup.CenterButton.gameObject, "");
        return popup;
    }

    static void Intro()
    {
        Make("GooglePlayGame").AddComponent<GooglePlayGame>();
        AndroidPluginManager apm = Apm();
        GameObject canvas = UI("Canvas", null);
        GameObject panel = UI("Panel", canvas);
        // Pages sit one 1280-wide screen apart: Page1 at x 0, Page2 at 1280 and Page4 at 3840.
        for (int i = 0; i < 4; i++) UI("Page" + (i + 1), panel).transform.localPosition = new Vector3(1280 * i, 0, 0);
        IntroManager intro = Make("IntroManager").AddComponent<IntroManager>();
        intro.CI = UI("CI", canvas);
        intro.Loading = UI("Loading", canvas, false);
        intro.apm = apm;
    }

    static void Game(bool tutorial)
    {
        AndroidPluginManager apm = Apm();
        // Each game scene gets a new PoolingSystem over the same prefab array.
        Make("Pooling").AddComponent<PoolingSystem>().prefabs = pool;

        GameObject rig = Make("CameraRig");
        // The camera is a child of the rig that GameController gets as cameraObject, so moving the
        // rig carries the camera along at its (-3, 6, -3) offset.
        GameObject cam = Make("Main Camera", rig.transform, true, "MainCamera");
        cam.AddComponent<Camera>();
        cam.transform.localPosition = new Vector3(-3, 6, -3);
        GameObject plane = Make("Plane", null, true, "plane");
        plane.AddComponent<MeshRenderer>();
        plane.AddComponent<PlaneManager>();
        // The box spans local y -1 to 0. At a height of -0.3 its top is therefore 0.3 below the
        // road's top face and 0.2 below the bottom of the road box, which is at -0.1.
        Box(plane, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        // Just below the road: a car falling off lands on it as a floor (a fall from much higher
        // goes more than 0.1 into it in one frame and is pushed out sideways, as by a wall).
        plane.transform.position = new Vector3(0, -0.3f, 0);

        // Messages is a plain object, not UI; its labels start hidden and only ComboBreakText has
        // its text preset.
        GameObject messages = Make("Messages");
        GameObject speedUp = UI("SpeedUpText", messages, false);
        GameObject combo = Label("ComboText", messages, "", false).gameObject;
        GameObject comboBreak = Label("ComboBreakText", messages, "COMBO BREAK", false).gameObject;
        GameObject killMultiple = Label("KillMultipleText", messages, "", false).gameObject;

        // MainUI starts hidden in the tutorial, so the menu and its settings are not shown there.
        GameObject mainUI = UI("MainUI", null, !tutorial);
        GameObject menu = UI("MainMenu", mainUI);
        RectTransform touch = Label("Touch", menu, "").GetComponent<RectTransform>();
        touch.gameObject.AddComponent<LocalizedText>().localizedKey = "Start";
        Label("BestLabel", menu, "").gameObject.AddComponent<LocalizedText>().localizedKey = "Best";
        Text best = Label("BestScore", menu, "");
        Text last = Label("LastScore", menu, "");
        Text gold = Label("Gold", menu, "");
        GameObject newCar = UI("NewCarBadge", menu, false);
        GameObject adPanel = UI("AdPanel", menu);
        Text adFree = Label("AdFreeText", UI("AdOffer", adPanel), "");
        Text adFreeSec = Label("AdFreeSecText", UI("AdCountdown", adPanel, false), "");
        // No field holds these two toggles; a press command can still pass them by name through
        // Host's argument lookup.
        Check("GameServiceToggle", menu);
        Check("ShareToggle", menu);
        string[] moves = { "Rank", "Achievement", "Share", "Like" };
        foreach (string move in moves)
        {
            Transform button = UI(move + "Button", menu).transform;
            // Each of the four buttons gets two paused tweens of 0.3 s each: ids such as
            // "RankMove1" move it up to y 120, and "RankMove2" moves it back to 0. Turning
            // auto-kill off keeps them after they finish, so they stay findable by id and can be
            // replayed.
            button.DOLocalMoveY(120, 0.3f).SetId(move + "Move1").SetAutoKill(false).Pause();
            button.DOLocalMoveY(0, 0.3f).SetId(move + "Move2").SetAutoKill(false).Pause();
        }
        GameObject setting = UI("SettingPopup", mainUI, false);

        // GameUI, holding the in-run score, kill count and steering parts, starts hidden.
        GameObject gameUI = UI("GameUI", null, false);
        Text score = Label("Score", gameUI, "0");
        Text kill = Label("Kill", gameUI, "0");
        RectTransform handBreak = UI("HandBreak", UI("HandBreakPanel", gameUI)).GetComponent<RectTransform>();
        RectTransform cross = UI("Cross", gameUI).GetComponent<RectTransform>();
        GameObject pause = UI("PausePopup", gameUI, false);

        GameObject canvas = UI("Canvas", null);
        GameObject loading = UI("Loading", canvas);
        GameObject end = UI("EndPopup", canvas, false);
        Image shareImage = UI("ShareImage", end).AddComponent<Image>();
        RectTransform scorePanel = UI("ScorePanel", canvas, false).GetComponent<RectTransform>();
        Label("ScoreCard", scorePanel.gameObject, "");
        Popup popup = MakePopup(canvas);

        // TutorialUI is built in both modes, and all its parts start hidden.
        GameObject tutorialUI = UI("TutorialUI", null);
        GameObject turnTutorial = UI("TurnTutorialImage", tutorialUI, false);
        GameObject crossTutorial = UI("CrossTutorialImage", tutorialUI, false);
        Text tutorialText = Label("TutorialText", UI("TutorialPanel", tutorialUI, false), "");
        GameObject tutorialReset = UI("TutorialResetButton", tutorialUI, false);

        MainManager main = Make("MainManager").AddComponent<MainManager>();
        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        ui.touch = touch;
        ui.mainManager = main;
        // ui.score is the LastScore label and ui.kill the Gold label on the menu, while
        // GameController's scoreText and KillText are the in-run Score and Kill labels.
        ui.score = last;
        ui.bestScore = best;
        ui.kill = gold;
        ui.AdFree = adFree;
        ui.AdFreeSec = adFreeSec;
        ui.SettingPopUp = setting;
        ui.musicToggle = Check("MusicToggle", setting);
        ui.effectToggle = Check("EffectToggle", setting);
        ui.vibeToggle = Check("VibeToggle", setting);
        // UIManager and GameController share the same Loading object.
        ui.Loading = loading;
        ui.Popup = popup;
        ui.PausePopup = pause;
        ui.newCar = newCar;
        ui.apm = apm;
        // Links the plugin object back to the UIManager, so each can reach the other.
        apm.uiManager = ui;

        GameController gc = Make("GameController").AddComponent<GameController>();
        gc.cameraObject = rig.transform;
        gc.planeObject = plane.transform;
        // Smoke starts as an inactive root object.
        gc.smokeParticle = Make("Smoke", null, false);
        gc.scoreText = score;
        gc.KillText = kill;
        gc.SpeedUpText = speedUp;
        gc.ComboText = combo;
        gc.ComboBreakText = comboBreak;
        gc.KillMultipleText = killMultiple;
        gc.MessageObject = messages.transform;
        gc.GameUICanvas = gameUI;
        gc.MainUICanvas = mainUI;
        gc.MainMenu = menu;
        gc.CrossObject = cross;
        gc.HandBreak = handBreak;
        gc.Loading = loading;
        gc.EndPopup = end;
        gc.snapShot = Make("Capture").AddComponent<CaptureAndSave>();
        gc.shareImage = shareImage;
        gc.ScorePanel = scorePanel;
        gc.TurnTutorialImage = turnTutorial;
        gc.CrossTutorialImage = crossTutorial;
        gc.TutorialText = tutorialText;
        gc.TutrorialResetButton = tutorialReset;
        gc.apm = apm;
    }

    static void Garage()
    {
        AndroidPluginManager apm = Apm();
        // ScrollView is the object Host's drag command moves, and every slot is its child.
        GameObject scroll = Make("ScrollView");
        GameObject[] cars = new GameObject[carKeys.Count];
        for (int i = 0; i < cars.Length; i++)
        {
            GDECarInfoData info;
            GDEDataManager.DataDictionary.TryGetCustom(carKeys[i], out info);
            GameObject slot = Make("Slot" + i, scroll.transform);
            // A slot's x is the car's Order times 170: Order 0 sits at 0 and Order 2 at 340.
            slot.transform.localPosition = new Vector3(info.Order * 170, 0, 0);
            cars[i] = Make(carKeys[i], slot.transform, true, "player");
            // Scaled by 200, the 0.5 box below becomes 100 units wide in the world; the car is
            // turned 180 degrees about y.
            cars[i].transform.localScale = new Vector3(200, 200, 200);
            cars[i].transform.localEulerAngles = new Vector3(0, 180, 0);
            Box(cars[i], Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
            // body is the car's first child, the one Host.Look reads to report a grey car.
            Make("body", cars[i].transform).AddComponent<MeshRenderer>();
        }
        GameObject detection = Make("CharacterDection");
        detection.transform.position = new Vector3(0, 45, 0);
        // The trigger is 20 wide in x and centred at x 0. Against a car box 100 wide, it overlaps
        // only a car whose centre is within 60 of x 0. The kinematic Rigidbody gives trigger
        // contacts a body, since the car boxes have none.
        Box(detection, Vector3.zero, new Vector3(20, 200, 2000), true);
        detection.AddComponent<Rigidbody>().isKinematic = true;
        detection.AddComponent<CharacterDection>();

        GameObject canvas = UI("Canvas", null);
        GarageManager gm = Make("GarageManager").AddComponent<GarageManager>();
        gm.scrollView = scroll;
        gm.Car = cars;
        gm.kill = Label("Gold", canvas, "");
        gm.CarName = Label("CarName", canvas, "");
        gm.UnLockInfo = UI("UnLockInfo", canvas);
        gm.LockInfo = UI("LockInfo", canvas, false);
        gm.Price = Label("Price", gm.LockInfo, "");
        gm.Gage = UI("Gage", canvas);
        // The array index is the only tie between a gauge and its stat, in the order of the names
        // below.
        gm.gageImage = new Image[6];
        string[] gauges = { "MinSpeed", "MaxSpeed", "Handing", "Drift", "Living", "Obstacle" };
        for (int i = 0; i < 6; i++) gm.gageImage[i] = UI(gauges[i] + "Gage", gm.Gage).AddComponent<Image>();
        gm.Text = UI("StatText", canvas, false);
        Check("CarInfoToggle", canvas);
        gm.PlayButton = UI("PlayButton", canvas, false);
        gm.KillPurchaseButton = UI("KillPurchaseButton", canvas, false);
        gm.InAppPurchaseButton = UI("InAppPurchaseButton", canvas, false);
        gm.InAppCarPriceText = Label("InAppCarPrice", gm.InAppPurchaseButton, "");
        gm.KillLockButton = UI("KillLockButton", canvas, false);
        gm.partical = UI("NewCarParticle", canvas, false);
        gm.InApp = UI("InApp", canvas, false);
        gm.InAppPrice = new Text[5];
        string[] items = { "ads", "crush1", "crush2", "crush3", "crush4" };
        // Each price label sits in an Item_ object and starts as "-": index 0 is ads and indexes 1
        // to 4 are crush1 to crush4.
        for (int i = 0; i < 5; i++) gm.InAppPrice[i] = Label("Price_" + items[i], UI("Item_" + items[i], gm.InApp), "-");
        gm.Popup = MakePopup(canvas);
        gm.Loading = UI("Loading", canvas);
        gm.apm = apm;
        // Links the plugin object back to the GarageManager, as the game scene does with its
        // UIManager.
        apm.garageManager = gm;
    }

    static GameObject[] PoolItems()
    {
        var items = new List<GameObject>();
        foreach (string name in new[] { "ground", "ground2" })
        {
            // Each tile holds a road child of the same name, tagged ground. Host.Look skips those
            // names and reads the first child's name to spot a bend.
            GameObject tile = Make(name);
            tile.AddComponent<GroundManager>();
            GameObject road = Make(name, tile.transform, true, "ground");
            road.AddComponent<MeshRenderer>();
            // The road box is 1.4 square and 0.1 thick, with its top face at y 0.
            Box(road, new Vector3(0, -0.05f, 0), new Vector3(1.4f, 0.1f, 1.4f));
            items.Add(tile);
        }
        for (int i = 1; i <= 4; i++)
        {
            GameObject obstacle = Make("obstacle" + i, null, true, "obstacle");
            // The obstacle box runs from y 0 to 0.5, so it stands on the road.
            Box(obstacle, new Vector3(0, 0.25f, 0), new Vector3(0.4f, 0.5f, 0.4f));
            items.Add(obstacle);
        }
        for (int i = 1; i <= 6; i++)
        {
            GameObject human = Make("human" + i, null, true, "human");
            // The body child carries the human's trigger, animation and exploder; Host.Look
            // reports a human as crushed once this child is inactive.
            GameObject body = Make("body", human.transform, true, "human");
            Box(body, new Vector3(0, 0.15f, 0), new Vector3(0.3f, 0.3f, 0.3f), true);
            // PingPong is set for human2, human4 and human6.
            body.AddComponent<Frame3DAnimation>().PingPong = i % 2 == 0;
            body.AddComponent<ExploderObject>();
            for (int f = 0; f < 3; f++) Make("frame" + f, body.transform).AddComponent<MeshRenderer>();
            items.Add(human);
        }
        // Buildings are bare objects with no components.
        for (int i = 1; i <= 6; i++) items.Add(Make("building" + i));
        for (int i = 1; i <= 6; i++)
        {
            GameObject map = Make("map" + i, null, true, "map");
            map.AddComponent<MapManager>();
            // Each map has a unit trigger cube with a kinematic Rigidbody.
            Box(map, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1), true);
            map.AddComponent<Rigidbody>().isKinematic = true;
            items.Add(map);
        }
        return items.ToArray();
    }

    static int ResourcePrefabs()
    {
        foreach (string key in carKeys)
        {
            GameObject car = Make(key);
            GameObject body = Make("body", car.transform);
            // The body is raised 0.14 and its bounds are 0.2 tall, so its renderer spans y 0.04 to
            // 0.24 above the car's origin.
            body.transform.localPosition = new Vector3(0, 0.14f, 0);
            body.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(0.4f, 0.2f, 0.6f));
            Resources.Register("Prefabs/" + key, car);
        }
        GameObject trail = Make("TrailObject");
        // The tire marks start hidden and hold the left and right Trail components.
        GameObject marks = Make("TireMark", trail.transform, false);
        Make("TrailLeft", marks.transform).AddComponent<Trail>();
        Make("TrailRight", marks.transform).AddComponent<Trail>();
        Resources.Register("Prefabs/TrailObject", trail);
        GameObject bestCanvas = UI("BestCanvas", null);
        Label("BestText", bestCanvas, "BEST");
        Resources.Register("Prefabs/BestCanvas", bestCanvas);
        return 0;
    }
}
