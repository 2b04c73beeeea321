// The start: plays the host's part that Unity plays on a phone. It adds the game's scenes in build
// order, loads the first one and reads the player's acts from standard input, one a line:
//   wait S | click NAME | touch NAME | key KEY | enter NAME | turn
// After each act it prints the loaded scene and what the player sees.
using System;
using System.Globalization;
using System.Linq;
using ChartboostSDK;
using UnityEngine;

/// <summary>
/// Builds the scenes and drives them from standard input. Each build lambda runs inside Engine's
/// scene load, which holds back Awake and OnEnable of the behaviours it makes until the lambda has
/// returned, so fields set after AddComponent are already in place when those calls come.
/// </summary>
static class Program
{
    static void Main()
    {
        // Scenes are numbered in the order they are added, so InitScene is index 0, the scene that
        // the first Engine.Frame loads.
        Engine.AddScene("InitScene", () =>
        {
            var chartboost = new GameObject("ChartboostPrefab");
            chartboost.AddComponent<Chartboost>();
            // Takes ChartboostPrefab out of the scene. Its Chartboost was already queued by
            // AddComponent, but when the build's behaviours are activated only objects still in
            // the scene get Awake, so it is skipped. Find no longer sees it, and AdsManager
            // reaches it only through chartboostPrefab.
            Engine.Prefab(chartboost);
            var ads = new GameObject("AdsManager").AddComponent<AdsManager>();
            (ads.chartboostPrefab, ads.unityadsGameId, ads.bundleVersion, ads.adcolonyAppId) = (chartboost, "game-id", "1.0", "app-id");
            (ads.adcolonyZone, ads.adcolonyZoneV4VC, ads.unityadsZoneV4VC, ads.adsInMainMenu) = ("video-zone", "reward-zone", "rewardedVideo", true);
            var adcolony = new GameObject("AdColonyAdis").AddComponent<AdcolonyAdis>();
            (adcolony.version, adcolony.appId, adcolony.zoneInterstitial, adcolony.initAdcolonyAds) = ("1.0", "app-id", "video-zone", true);
            var unityAds = new GameObject("UnityAdis").AddComponent<UnityAdis>();
            (unityAds.GameId, unityAds.initUnityAds) = ("game-id", true);
            new GameObject("InitSceneController").AddComponent<InitSceneController>();
            new GameObject("GlobalObject").AddComponent<GlobalObject>();
        });
        Engine.AddScene("MainMenuScene", () =>
        {
            // New tagged managers for this scene; the previous scene's ones are destroyed by the
            // load unless kept with DontDestroyOnLoad.
            Managers();
            new GameObject("AdsRunAtStart").AddComponent<AdsRunAtStart>().loc = Location.MainMenu;
            Button("ButtonPlay", 1, "btn_play", 50, 20);
            Button("ButtonExit", 2, "btn_exit", 50, 35);
            Button("ButtonRate", 7, "btn_rate", 50, 50);
            Button("ButtonMoreGames", 8, "btn_more_games", 50, 65);
            Button("ButtonGarage", 9, "btn_garage", 50, 80);
        });
        Engine.AddScene("PreviewScene", () =>
        {
            Managers();
            Text("LevelLabel").gameObject.AddComponent<LevelLabel>();
            var go = Button("ButtonGo", 4, "btn_go", 50, 80);
            var loading = new GameObject("LoadingLabel").AddComponent<DisplayTexture>();
            (loading.texture_Name, loading.sizePercent, loading.posPercentX, loading.posPercentY, loading.enabled) = ("loading", 30, 50, 80, false);
            // ButtonGo is the only entry, so WaitAds switches clicking on that button alone.
            new GameObject("PreviewSceneController").AddComponent<LevelLoader>().buttons = new[] { go };
            new GameObject("LoadScene").AddComponent<LoadScene>();
        });
        Engine.AddScene("main_scene", () =>
        {
            Managers();
            var car = new GameObject("Car");
            var collider = new GameObject("CarCollider") { tag = "CarCollider" };
            collider.AddComponent<Collider>();
            // The collider is a child of Car. The enter and turn acts find it by tag and move or
            // rotate its parent.
            collider.transform.parent = car.transform;
            var sign = new GameObject("WrongWayDetector");
            sign.transform.parent = car.transform;
            var signTexture = sign.AddComponent<DisplayTexture>();
            (signTexture.texture_Name, signTexture.sizePercent, signTexture.posPercentX, signTexture.posPercentY) = ("wrong_way", 30, 50, 30);
            var detector = sign.AddComponent<WrongWayDetector>();
            detector.car = car.transform;
            // Removes Car and its two children from the scene's objects. Their behaviours,
            // WrongWayDetector included, get no Awake or Update, and lookups by name or tag skip
            // them; StartPoint keeps the car in carList.
            Engine.Prefab(car);
            var start = new GameObject("StartPoint").AddComponent<StartPoint>();
            (start.carList, start.autoCam, start.playerCarOption_Name) = (new[] { car.transform }, new GameObject("Camera").AddComponent<AutoCam>(), "playerCar");
            Text("Countdown").gameObject.AddComponent<Countdown>();
            Text("Timer").gameObject.AddComponent<Timer>();
            new GameObject("CarAccelerator").AddComponent<AxisTouchButton>();
            new GameObject("CarBrakePedal").AddComponent<AxisTouchButton>();
            // Four points 50 apart on z: Checkpoint0 at 50, Checkpoint1 at 100, Checkpoint2 at 150
            // and Finish at 200. Only the first three get a CheckpointTrigger, with ids 0 to 2.
            detector.checkpointT = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                var point = new GameObject(i < 3 ? "Checkpoint" + i : "Finish");
                point.transform.position = new Vector3(0, 0, 50 * (i + 1));
                detector.checkpointT[i] = point.transform;
                if (i < 3) point.AddComponent<CheckpointTrigger>().id = i;
            }
            // Finish is active and in the scene, so Find reaches it; it gets the FinishTrigger
            // that the loop left out.
            var finish = GameObject.Find("Finish").AddComponent<FinishTrigger>();
            (finish.checkpoint, finish.winLabels, finish.newCar) = (new bool[3], new[] { Text("WinLabel", "Победа!", false) }, Text("NewCarLabel", "Новая машина!", false));
            var finishButton = Text("ButtonFinish");
            // A touch on ButtonFinish lands at the rect's centre, (860 + 200/2, 100 + 80/2) =
            // (960, 140).
            finishButton.screenRect = new Rect(860, 100, 200, 80);
            finish.bf = finishButton.gameObject.AddComponent<ButtonFinish>();
            new GameObject("LoadScene").AddComponent<LoadScene>();
        });
        Engine.AddScene("GarageScene", () =>
        {
            // No Managers here: the garage scene holds only this object, tagged MAIN.
            new GameObject("Garage") { tag = "MAIN" }.AddComponent<GarageController>();
        });
        Engine.AddScene("UnityAdsScene", () =>
        {
            new GameObject("UnityAdis").AddComponent<UnityAdis>().showUnityAds = true;
        });

        // Loads scene 0, since none is loaded yet, and runs its first frame, so the start line
        // already shows InitScene after its Start and first Update.
        Engine.Frame();
        Show("start");
        string line;
        // Stops at end of input or once the game has quit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // At most two parts: "enter Checkpoint1" gives ["enter", "Checkpoint1"], and a name
            // with spaces stays whole in the second part.
            var act = line.Trim().Split(' ', 2);
            // Looked up before the act runs, among active in-scene objects only; it is null for a
            // one-word act such as turn.
            var target = act.Length > 1 ? GameObject.Find(act[1]) : null;
            if (act[0] == "wait")
            {
                // InvariantCulture reads "0.5" the same under every locale, and Engine.Run turns
                // it into whole frames, here 15.
                Engine.Run(float.Parse(act[1], CultureInfo.InvariantCulture));
                Show(line);
                continue;
            }
            // !target uses Object's bool conversion, so a missing object and a destroyed one both
            // count as absent; key and turn need no target.
            if (act[0] is "click" or "touch" or "enter" && !target)
            {
                Console.WriteLine("no active object " + act[1]);
                continue;
            }
            // The first active in-scene object tagged CarCollider. The template car was taken out
            // of the scene, so this finds another one, if there is any.
            var car = GameObject.FindGameObjectWithTag("CarCollider");
            switch (act[0])
            {
                // Engine.Click only queues the point. It becomes the frame's click in the next
                // Engine.Frame, run at the end of this loop, where GUI.Button tests it against
                // each button's rect.
                case "click": Engine.Click(target.GetComponent<DisplayTexture>().GetCenterPosition()); break;
                case "touch":
                    var rect = target.GetComponent<GUIElement>().GetScreenRect();
                    Engine.Touch(new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2));
                    break;
                // The word must name a KeyCode member exactly; like a click, the key is queued for
                // the next frame.
                case "key": Engine.KeyDown(Enum.Parse<KeyCode>(act[1])); break;
                case "enter":
                    // The car, which is the collider's parent, is moved onto the trigger, for
                    // example to (0, 0, 100) for Checkpoint1. Then every behaviour on the target
                    // with a one-argument OnTriggerEnter gets the collider; if there is none,
                    // SendMessage logs an error.
                    car.transform.parent.position = target.transform.position;
                    target.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
                    break;
                // (0, 1, 0, 0) is a half turn about y, applied on top of the car's rotation.
                // Forward (0, 0, 1) becomes (0, 0, -1), and two turns give (0, 0, 0, -1), the same
                // rotation as identity.
                case "turn": car.transform.parent.rotation = new Quaternion(0, 1, 0, 0) * car.transform.parent.rotation; break;
                default: Console.WriteLine("unknown act: " + line); continue;
            }
            Engine.Run(2 / 30f); // the act's frame, and the first frame of a scene that it loads
            Show(line);
        }
    }

    /// <summary>
    /// Made in the scene's build and tagged, so FindGameObjectWithTag can reach them.
    /// </summary>
    static void Managers()
    {
        new GameObject("ResourceManager") { tag = "ResourceManager" }.AddComponent<ResourceManager>();
        new GameObject("OnClickListener") { tag = "OnClickListener" }.AddComponent<OnClickListener>();
    }

    /// <summary>
    /// All buttons share the pressed texture btn_pressed and size 15.
    /// </summary>
    static ButtonGeneric Button(string name, int id, string texture, float x, float y)
    {
        var button = new GameObject(name).AddComponent<ButtonGeneric>();
        (button.id, button.texBtnNormal_Name, button.texBtnPressed_Name) = (id, texture, "btn_pressed");
        (button.sizePercent, button.posPercentX, button.posPercentY) = (15, x, y);
        return button;
    }

    /// <summary>
    /// A label made with enabled false is left out of Show until it is enabled.
    /// </summary>
    static GUIText Text(string name, string text = "", bool enabled = true)
    {
        var label = new GameObject(name).AddComponent<GUIText>();
        (label.text, label.enabled) = (text, enabled);
        return label;
    }

    /// <summary>
    /// Prints one line, "&gt; ACT: [SCENE] drawn: ... | texts: ...". It gives the textures recorded
    /// by the last frame's OnGUI, since Frame clears Drawn first, then the text of enabled GUITexts
    /// and of every UI Text, dropping empty ones.
    /// </summary>
    static void Show(string act)
    {
        var texts = Engine.Components<GUIText>().Where(t => t.enabled).Select(t => t.text)
            .Concat(Engine.Components<UnityEngine.UI.Text>().Select(t => t.text)).Where(t => t != "");
        Console.WriteLine($"> {act}: [{Application.loadedLevelName}] drawn: {string.Join(", ", Engine.Drawn.Select(d => d.texture))}"
            + $" | texts: {string.Join(", ", texts)}");
    }
}
