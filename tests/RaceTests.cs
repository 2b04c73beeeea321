/*
 * Builds race scenes in code and checks the racing parts: the classic race from Race, the
 * checkpoint race with the GUIController HUD from Hud, track streaming, the start point and
 * camera, the finish menu and small scenery scripts. Cars come from GameTest.Car. Enter moves them
 * onto triggers and sends OnTriggerEnter directly, and time passes through Engine.Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Races, the HUD, the car and the scenery.</summary>
public class RaceTests : GameTest
{
    /// <summary>
    /// A half turn about Y (x, y, z, w = 0, 1, 0, 0), so forward points along -Z, as the
    /// start-point test expects with (0, 0, -1).
    /// </summary>
    static readonly Quaternion back = new Quaternion(0, 1, 0, 0);

    /// <summary>The classic race: the car prefab with its wrong-way sign, checkpoints 0 to 2 and the finish ahead.</summary>
    static void Race(float timeLimit)
    {
        Managers();
        var car = Car();
        // The wrong-way sign is made a child texture of the car before the car is registered as a
        // prefab.
        var detector = Texture("WrongWayDetector", "wrong_way", car).gameObject.AddComponent<WrongWayDetector>();
        detector.car = car;
        Engine.Prefab(car.gameObject);
        var start = Make<StartPoint>("StartPoint");
        (start.carList, start.autoCam, start.playerCarOption_Name) = (new[] { car }, Make<AutoCam>("Camera"), "playerCar");
        Text("Countdown").gameObject.AddComponent<Countdown>();
        Text("Timer").gameObject.AddComponent<Timer>().timeLimit = timeLimit;
        Make<AxisTouchButton>("CarAccelerator");
        Make<AxisTouchButton>("CarBrakePedal");
        // Checkpoints 0, 1 and 2 sit at z = 50, 100 and 150, and the finish at z = 200. All four
        // go into checkpointT, but only the first three get a CheckpointTrigger, with ids 0 to 2.
        detector.checkpointT = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            var point = new GameObject(i < 3 ? "Checkpoint" + i : "Finish");
            point.transform.position = new Vector3(0, 0, 50 * (i + 1));
            detector.checkpointT[i] = point.transform;
            if (i < 3) point.AddComponent<CheckpointTrigger>().id = i;
        }
        var finish = GameObject.Find("Finish").AddComponent<FinishTrigger>();
        (finish.checkpoint, finish.winLabels, finish.newCar) = (new bool[3], new[] { Text("WinLabel") }, Text("NewCar"));
        finish.winLabels[0].enabled = finish.newCar.enabled = false;
        var button = Text("ButtonFinish");
        // ButtonFinish covers the 100 by 50 rect at the origin, and the race test touches its
        // centre at (50, 25).
        button.screenRect = new Rect(0, 0, 100, 50);
        finish.bf = button.gameObject.AddComponent<ButtonFinish>();
    }

    static GUIText Label(string name) => GameObject.Find(name).GetComponent<GUIText>();
    static float Axis(string name) => GameObject.Find(name).GetComponent<AxisTouchButton>().axisValue;
    static Transform PlayerCar() => GameObject.FindGameObjectWithTag("CarCollider").transform.parent;

    [Fact]
    public void A_classic_race_counts_down_runs_the_time_limit_and_lets_the_winner_go_on()
    {
        var winLabel = default(GUIText);
        Engine.AddScene("main_scene", () => { Race(60); winLabel = Label("WinLabel"); });
        Engine.AddScene("PreviewScene", () => Text("LevelLabel").gameObject.AddComponent<LevelLabel>());
        Engine.Run(0.6f);
        // During the countdown both pedal axes are held at 0; once it ends, the accelerator is at
        // 1 and the brake at -1.
        Assert.Equal(("3", 0f, 0f), (Label("Countdown").text, Axis("CarAccelerator"), Axis("CarBrakePedal")));
        Engine.Run(3);
        Assert.Equal(("Погнали", 1f, -1f), (Label("Countdown").text, Axis("CarAccelerator"), Axis("CarBrakePedal")));
        Engine.Run(2.5f);
        Assert.False(Label("Countdown").enabled);
        // By 6.1 s the countdown label is off and the 60 s limit reads 57.
        Assert.Equal("57", Label("Timer").text);
        foreach (var point in new[] { "Checkpoint0", "Checkpoint1", "Checkpoint2", "Finish" }) Enter(point);
        Assert.True(winLabel.enabled && Label("NewCar").enabled);
        Assert.Equal((1, "Далее"), (PlayerPrefs.GetInt("curLevel"), Label("ButtonFinish").text));
        // The stored time lies close to the 57 the timer showed, so it matches the time left on
        // the timer.
        Assert.InRange(PlayerPrefs.GetFloat("main_sceneTime"), 57, 58);
        Assert.Equal(1, Logged("GA design event: playerWinTrack :0"));
        Engine.Run(5.1f);
        Assert.False(winLabel.enabled);
        // Touching the finish button after a win loads PreviewScene, whose label then names level
        // 2, since curLevel went to 1.
        Engine.Touch(new Vector2(50, 25));
        Engine.Run(2 / 30f);
        Assert.Equal("Уровень 2", Label("LevelLabel").text);
    }

    [Fact]
    public void The_finish_counts_checkpoints_passed_in_order_only_and_offers_a_restart_when_time_is_up()
    {
        Engine.AddScene("main_scene", () => Race(5));
        Engine.Run(4);
        // Checkpoint2 entered before Checkpoint1 is not counted, so the finish does nothing and
        // its button stays hidden.
        foreach (var point in new[] { "Checkpoint0", "Checkpoint2", "Checkpoint1", "Finish" }) Enter(point);
        Assert.False(Label("ButtonFinish").enabled);
        // Checkpoint2 is entered again after Checkpoint1, so all three are now passed in order.
        // The finish then comes with the timer at 0 and gives the restart label instead of a win.
        Enter("Checkpoint2");
        Engine.Run(5);
        Assert.Equal("0", Label("Timer").text);
        Enter("Finish");
        Assert.Equal("Заново", Label("ButtonFinish").text);
        Assert.False(Label("WinLabel").enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("curLevel"));
    }

    [Fact]
    public void The_wrong_way_sign_follows_the_next_checkpoint_both_ways_and_stays_off_after_the_finish()
    {
        Engine.AddScene("main_scene", () => Race(60));
        // Each check waits 1.1 s after the car changes before reading whether the sign is drawn.
        Engine.Run(1.1f);
        Assert.False(Drawn("wrong_way"));
        Enter("Checkpoint0");
        PlayerCar().position = new Vector3(0, 0, 60);
        Engine.Run(1.1f);
        Assert.False(Drawn("wrong_way"));
        PlayerCar().rotation = back;
        Engine.Run(1.1f);
        // At z = 60 facing -Z, the next checkpoint, Checkpoint1 at z = 100, is behind the car, so
        // the sign is drawn.
        Assert.True(Drawn("wrong_way"));
        PlayerCar().rotation = Quaternion.identity;
        Engine.Run(1.1f);
        Assert.False(Drawn("wrong_way"));
        foreach (var point in new[] { "Checkpoint1", "Checkpoint2", "Finish" }) Enter(point);
        (PlayerCar().position, PlayerCar().rotation) = (new Vector3(0, 0, 100), back);
        Engine.Run(2.1f);
        // After the finish, the car at z = 100 facing back still shows no sign.
        Assert.False(Drawn("wrong_way"));
    }

    /// <summary>The HUD of a checkpoint race: panels under GUIController, with the two message prefabs.</summary>
    static GUIController Hud()
    {
        var gui = Make<GUIController>("GUIController");
        GameObject Ui(string name, GameObject parent = null)
        {
            var ui = new GameObject(name);
            ui.AddComponent<Text>();
            // Panels made without a parent stay at the top level.
            ui.transform.parent = parent ? parent.transform : null;
            return ui;
        }
        // Builds a message prefab with RectTransform, Text and the message script; later the test
        // finds its copy under the name "ExpandingMessages(Clone)".
        GameObject Message<T>() where T : MonoBehaviour, new()
        {
            var message = new GameObject(typeof(T).Name);
            message.AddComponent<RectTransform>();
            message.AddComponent<Text>();
            message.AddComponent<T>();
            Engine.Prefab(message);
            return message;
        }
        (gui.controlGUI, gui.pauseGUI, gui.hudGUI, gui.messagesGUI, gui.gameOverGUI) = (Ui("Control"), Ui("Pause"), Ui("Hud"), Ui("Messages"), Ui("GameOver"));
        (gui.cpCounter, gui.timer, gui.money, gui.messages) = (Ui("CpCounter", gui.hudGUI), Ui("RaceTime", gui.hudGUI), Ui("Money", gui.hudGUI), Ui("Message", gui.messagesGUI));
        (gui.restartBtn, gui.floatingMessages, gui.expandingMessages) = (Ui("Restart", gui.gameOverGUI), Message<FloatingMessages>(), Message<ExpandingMessages>());
        Ui("Menu", gui.gameOverGUI);
        // Menu is found by name before it is switched off. A later non-null
        // GameObject.Find("Menu") is how the tests see it shown again, since Find skips inactive
        // objects.
        foreach (var panel in new[] { gui.pauseGUI, gui.messages, gui.restartBtn, GameObject.Find("Menu") }) panel.SetActive(false);
        return gui;
    }

    [Fact]
    public void A_checkpoint_race_counts_each_checkpoint_once_shows_the_finish_last_and_stops_the_time()
    {
        GUIController gui = null;
        Engine.AddScene("race", () =>
        {
            Car();
            gui = Hud();
            Make<GameController>("Game", "MAIN").guiController = gui;
            var checkpoints = Make<Checkpoints>("Checkpoints");
            void Point(string name, CheckpointType type, int index = 0)
            {
                var point = Make<Checkpoint>(name);
                (point.checkpointType, point.index, point.transform.parent) = (type, index, checkpoints.transform);
            }
            Point("StartLine", CheckpointType.StartLine);
            Point("Checkpoint0", CheckpointType.Checkpoint, 0);
            Point("Checkpoint1", CheckpointType.Checkpoint, 1);
            Point("FinishLine", CheckpointType.FinishLine);
        });
        Engine.Frame();
        Text counter = gui.cpCounter.GetComponent<Text>(), time = gui.timer.GetComponent<Text>();
        // The total of 3 counts both checkpoints and the finish line, not the start line.
        Assert.Equal("0 /3", counter.text);
        // FinishLine stays inactive until every checkpoint is passed, so Find returns null.
        Assert.Null(GameObject.Find("FinishLine"));
        Enter("StartLine");
        Engine.Run(1);
        Assert.Equal("1.00", time.text);
        Enter("Checkpoint0");
        Enter("Checkpoint0");
        // Entering Checkpoint0 a second time leaves the count at 1.
        Assert.Equal("1 /3", counter.text);
        Assert.Null(GameObject.Find("FinishLine"));
        Enter("Checkpoint1");
        // Enter looks FinishLine up by name, which works only because passing Checkpoint1 has
        // activated it.
        Enter("FinishLine");
        Assert.Equal("3 /3", counter.text);
        Engine.Run(1);
        // The time still reads 1.00 a second after the finish, so the clock stopped there.
        Assert.Equal("1.00", time.text);
        Assert.Equal(("победа !!!", true), (gui.messages.GetComponent<Text>().text, gui.messages.activeSelf));
        Assert.Equal((true, false), (GameObject.Find("Menu") != null, gui.restartBtn.activeSelf));
    }

    [Fact]
    public void HUD_calls_swap_the_panels_and_show_their_messages_for_their_time()
    {
        GUIController gui = null;
        Engine.AddScene("race", () => gui = Hud());
        Engine.Frame();
        gui.Pause(true);
        // Pausing shows only the pause panel and hides control, HUD and messages.
        Assert.Equal((true, false, false, false), (gui.pauseGUI.activeSelf, gui.controlGUI.activeSelf, gui.hudGUI.activeSelf, gui.messagesGUI.activeSelf));
        gui.Pause(false);
        gui.PlayerLose();
        Assert.True(gui.restartBtn.activeSelf);
        gui.PlayerReward("+100");
        Engine.Run(2.4f);
        Assert.Equal(("+100", true), (gui.messages.GetComponent<Text>().text, gui.messages.activeSelf));
        Engine.Run(0.2f);
        // The reward message is still up at 2.4 s and gone by 2.6 s.
        Assert.False(gui.messages.activeSelf);
        gui.ShowFloatingMessage("+5");
        gui.ShowExpandingMessage("x2");
        // Floating and expanding messages are copies of the prefabs, added under messagesGUI after
        // the Message child in call order.
        Assert.Equal(new[] { "+100", "+5", "x2" }, gui.messagesGUI.transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text));
        Engine.Run(1);
        // The expanding copy grows, with its x scale passing 50 within a second.
        Assert.True(GameObject.Find("ExpandingMessages(Clone)").transform.localScale.x > 50);
        Engine.Run(1.1f);
        // Both copies remove themselves within 2.1 s, leaving only Message.
        Assert.Single(gui.messagesGUI.transform.Cast<Transform>());
        var money = gui.money.GetComponent<Text>();
        var (white, red) = (money.color, new Color(1, 0, 0, 1));
        gui.ShowMoney("150", red);
        Assert.Equal(("150", red), (money.text, money.color));
        Engine.Run(1.1f);
        // The money text returns to its starting colour within 1.1 s.
        Assert.Equal(white, money.color);
    }

    [Fact]
    public void A_load_trigger_swaps_the_meshes_of_the_first_entry_it_belongs_to()
    {
        Transform Part(string name, Transform parent)
        {
            var part = new GameObject(name);
            part.transform.parent = parent;
            return part.transform;
        }
        GameObject oldMesh = null, newMesh = null;
        Engine.AddScene("track", () =>
        {
            Car();
            var track = Make<LoadController>("Track");
            var (trigger, triggerBack) = (Part("Trigger", track.transform), Part("TriggerBack", track.transform));
            trigger.gameObject.AddComponent<LoadTrigger>();
            triggerBack.gameObject.AddComponent<LoadTrigger>();
            (oldMesh, newMesh) = (Part("Old", null).gameObject, Part("New", null).gameObject);
            newMesh.SetActive(false);
            track.triggerInst = new[]
            {
                new LoadController.TriggerSys { trigger = trigger, triggerBack = triggerBack, meshOff = new[] { oldMesh.transform }, meshOn = new[] { newMesh.transform } },
                new LoadController.TriggerSys { trigger = triggerBack, meshOff = new[] { newMesh.transform }, meshOn = new Transform[0] },
            };
        });
        Engine.Frame();
        Enter("TriggerBack");
        // TriggerBack is the back trigger of the first entry and the main trigger of the second.
        // The first entry wins, turning Old off and New on, where the second would have turned New
        // off.
        Assert.Equal((false, true), (oldMesh.activeSelf, newMesh.activeSelf));
    }

    [Fact]
    public void The_chosen_car_is_put_at_the_start_and_the_camera_follows_that_copy()
    {
        Engine.AddScene("main_scene", () =>
        {
            var cars = new[] { Car("Red"), Car("Blue") };
            foreach (var car in cars) Engine.Prefab(car.gameObject);
            var start = Make<StartPoint>("StartPoint");
            (start.transform.position, start.transform.rotation) = (new Vector3(5, 0, 7), back);
            (start.carList, start.autoCam, start.playerCarOption_Name) = (cars, Make<AutoCam>("Camera"), "playerCar");
        });
        // playerCar = 1 picks the second car in carList, Blue.
        PlayerPrefs.SetInt("playerCar", 1);
        Engine.Frame();
        var copy = GameObject.Find("Blue(Clone)").transform;
        // The copy takes the start point's position and its half turn, so forward becomes (0, 0,
        // -1).
        Assert.Equal((new Vector3(5, 0, 7), new Vector3(0, 0, -1)), (copy.position, copy.TransformDirection(Vector3.forward)));
        Assert.Null(GameObject.Find("Red(Clone)"));
        copy.position = new Vector3(9, 0, 9);
        Engine.Frame();
        // The AutoCam stub copies its target's position each frame, so equal positions show that
        // the camera got the Blue copy as its target.
        Assert.Equal(copy.position, GameObject.Find("Camera").transform.position);
    }

    [Fact]
    public void The_finish_menu_shows_its_textures_and_hides_those_of_the_UI()
    {
        Engine.AddScene("main_scene", () =>
        {
            Managers();
            Texture("Next", "btn_go", Make<FinishMenu>("FinishMenu").transform);
            Texture("Pedal", "btn_play", new GameObject("UI").transform);
        });
        Engine.Frame();
        // Before Show, the texture under FinishMenu is hidden and the one under UI is drawn; Show
        // swaps them.
        Assert.Equal((false, true), (Drawn("btn_go"), Drawn("btn_play")));
        GameObject.Find("FinishMenu").GetComponent<FinishMenu>().Show();
        Engine.Frame();
        Assert.Equal((true, false), (Drawn("btn_go"), Drawn("btn_play")));
    }

    [Fact]
    public void Lamps_flicker_then_stay_lit_texts_fall_back_to_a_dash_and_triggers_log_what_enters()
    {
        GameObject light = null;
        Engine.AddScene("track", () =>
        {
            light = new GameObject("Light");
            light.transform.parent = Make<BrokenLamp>("Lamp").transform;
            Text("Score").text = "120";
            GameObject.Find("Score").AddComponent<EraserText>();
            Make<OnTrigger>("Sensor");
            Car();
        });
        int dark = 0, lit = 0, longestLit = 0;
        for (int frame = 0; frame < 300; frame++)
        {
            Engine.Frame();
            // Tracks the current run of lit frames and keeps the longest; any dark frame resets
            // the run.
            if (light.activeSelf) longestLit = System.Math.Max(longestLit, ++lit);
            else (dark, lit) = (dark + 1, 0);
            if (frame == 12) Assert.Equal("120", Label("Score").text);
        }
        // Over 300 frames the lamp must go dark at least once and stay lit for at least 30 frames
        // in a row.
        Assert.True(dark > 0 && longestLit >= 30);
        // The text was still 120 at frame 12, and by frame 300 EraserText has replaced it with a
        // dash.
        Assert.Equal("-", Label("Score").text);
        Enter("Sensor");
        // OnTrigger logs a line starting with the name of the collider that entered.
        Assert.Equal(1, Logged("CarCollider"));
    }

    [Fact]
    public void Md5Sum_is_the_lowercase_hex_digest_of_the_UTF8_bytes()
    {
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Wrapper.Md5Sum(""));
        // The first value is the well-known MD5 of empty input; the second shows that non-ASCII
        // text is hashed as its UTF-8 bytes.
        Assert.Equal("c453091253c5af9fe79ea031468b886d", MD5Wrapper.Md5Sum("Далее"));
    }
}
