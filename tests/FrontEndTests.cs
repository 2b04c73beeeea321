/*
 * Tests the boot sequence, the ad managers, the menus, the preview scene and level select. Each
 * test registers scenes as builder lambdas with Engine.AddScene and advances time with
 * Engine.Frame or Engine.Run. It then asserts on the loaded level name, on log lines counted by
 * Logged, on PlayerPrefs and on the textures drawn. A builder runs again whenever its level loads,
 * so the objects it makes are new on every load. Ads are made available through static ready
 * flags, which GameTest clears before each test. Timed checks come in pairs just before and just
 * after a threshold, which pins a delay to within about 0.2 s.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Boot, ads, menus, preview and level select.</summary>
public class FrontEndTests : GameTest
{
    [Fact]
    public void Boot_sets_up_the_ads_and_loads_the_menu_at_the_first_poll_keeping_one_ads_manager()
    {
        Engine.AddScene("InitScene", () =>
        {
            Ads();
            Make<AdcolonyAdis>("AdColonyAdis").initAdcolonyAds = true;
            Make<UnityAdis>("UnityAdis").initUnityAds = true;
            Make<InitSceneController>("InitSceneController");
            Make<GlobalObject>("GlobalObject");
        });
        Engine.AddScene("MainMenuScene", () => { Ads(); Make<GlobalObject>("GlobalObject"); });
        // InitScene is still loaded at 0.9 s and the menu is loaded by 1.1 s, so the move to
        // MainMenuScene falls between the two.
        Engine.Run(0.9f);
        Assert.Equal("InitScene", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        // The MainMenuScene builder makes its own AdsManager, Chartboost and GlobalObject. Finding
        // exactly one of each after the load, and the AdsManager and GlobalObject being the ones
        // their Instance holds, shows that the extra copies are removed.
        Assert.Same(AdsManager.Instance, Engine.Components<AdsManager>().Single());
        Assert.Single(Engine.Components<Chartboost>());
        Assert.Same(GlobalObject.Instance, Engine.Components<GlobalObject>().Single());
        // AdColony is configured once during the whole boot, even though both scenes hold an
        // AdsManager and AdcolonyAdis has initAdcolonyAds set.
        Assert.Equal(1, Logged("AdColony: configured app"));
    }

    [Fact]
    public void Boot_gives_up_on_the_ads_after_waitForAds_and_AdsManager_can_load_the_next_scene()
    {
        Engine.AddScene("InitScene", () =>
        {
            Make<AdcolonyAdis>("AdColonyAdis").initAdcolonyAds = true;
            Make<UnityAdis>("UnityAdis");
            Make<InitSceneController>("InitSceneController");
        });
        Engine.AddScene("MainMenuScene", () => { var ads = Ads(); (ads.autoLoadNextScene, ads.levelName) = (true, "GarageScene"); });
        Engine.AddScene("GarageScene", () => { });
        // InitScene has no AdsManager, so the boot waits out its ad timeout: it is still in
        // InitScene at 4.9 s and past it by 5.1 s.
        Engine.Run(4.9f);
        Assert.Equal("InitScene", Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal(1, Logged("Some of Ads fail on load"));
        // MainMenuScene is passed through within the same 0.2 s, because its AdsManager, with
        // autoLoadNextScene set, loads levelName right away.
        Assert.Equal("GarageScene", Application.loadedLevelName);
    }

    [Fact]
    public void The_main_menu_ad_is_an_AdColony_video_when_available_else_an_interstitial_and_none_without_a_manager()
    {
        void Menu() => Make<AdsRunAtStart>("AdsRunAtStart").loc = Location.MainMenu;
        Engine.AddScene("Level", Menu);
        Engine.AddScene("MainMenuScene", () => { Ads().adsInMainMenu = true; Menu(); });
        // The first registered scene, Level, has an AdsRunAtStart but no AdsManager, so nothing
        // reaches Chartboost.
        Engine.Frame();
        Assert.Equal(0, Logged("Chartboost"));
        Application.LoadLevel("MainMenuScene");
        Engine.Run(2 / 30f);
        Assert.Equal(1, Logged("Chartboost: no interstitial loaded"));
        AdColony.videoReady = true;
        AdsManager.Instance.ShowAds(Location.MainMenu);
        Assert.Equal(1, Logged("AdColony: video shown"));
        // The count stays at one: with a video ready, the main-menu call shows the AdColony video
        // instead of asking Chartboost.
        Assert.Equal(1, Logged("Chartboost: no interstitial loaded"));
    }

    [Fact]
    public void AdsManager_shows_each_place_only_where_its_flag_is_set_quits_later_and_marks_more_games()
    {
        Engine.AddScene("GarageScene", () => { Ads(); Make<AdsRunAtStart>("AdsRunAtStart").loc = Location.Garage; });
        // adsInGarage is still false when the scene starts, so the garage AdsRunAtStart makes no
        // Chartboost call.
        Engine.Frame();
        Assert.Equal(0, Logged("Chartboost"));
        var ads = AdsManager.Instance;
        (ads.adsInGarage, ads.adsAtQuit, Advertisement.ready) = (true, true, true);
        ads.ShowAds(Location.Garage);
        Assert.Equal(1, Logged("Chartboost: no interstitial loaded"));
        // With Advertisement.ready set, the quit place shows a Unity ad, and the quit itself
        // follows between 4.9 and 5.1 s after this call.
        ads.ShowAds(Location.Quit);
        Assert.Equal(1, Logged("Unity Ads: ad shown"));
        Engine.Run(4.9f);
        Assert.False(Engine.HasQuit);
        Engine.Run(0.2f);
        Assert.True(Engine.HasQuit);
        ads.ShowAds(Location.MoreGames);
        Assert.True(ads.isMoreGames);
        Assert.Equal(1, Logged("Chartboost: more apps"));
        // isMoreGames falls back to false within 60.1 s of the more-games call.
        Engine.Run(60.1f);
        Assert.False(ads.isMoreGames);
    }

    [Fact]
    public void GameAds_shows_an_interstitial_and_AdcolonyAdis_a_video_or_else_an_interstitial()
    {
        Engine.AddScene("Level", () => { Make<GameAds>("GameAds"); Make<AdcolonyAdis>("AdColonyAdis").showAdcolonyAds = true; });
        Engine.Frame();
        // The first frame makes two requests: one from GameAds and one from AdcolonyAdis, which
        // falls back to an interstitial because no video is ready.
        Assert.Equal(2, Logged("Chartboost: no interstitial loaded"));
        AdColony.videoReady = true;
        Application.LoadLevel("Level");
        Engine.Run(2 / 30f);
        // After the reload with a video ready, GameAds adds the third interstitial request while
        // AdcolonyAdis shows the video instead.
        Assert.Equal(3, Logged("Chartboost: no interstitial loaded"));
        Assert.Equal(1, Logged("AdColony: video shown"));
    }

    [Fact]
    public void A_finished_reward_video_from_either_network_adds_the_reward_to_the_coins()
    {
        Engine.AddScene("GarageScene", () => { Ads(); Make<GarageController>("Garage", "MAIN").reward = 50; });
        Engine.Frame();
        var ads = AdsManager.Instance;
        // Neither reward network is ready, so the call returns false and grants no coins; GetInt
        // gives 0 for the missing key.
        Assert.False(ads.ShowAdsReward());
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        UnityAdsHelper.ready = true;
        Assert.True(ads.ShowAdsReward());
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        (UnityAdsHelper.ready, AdColony.videoReady) = (false, true);
        Assert.True(ads.ShowAdsReward());
        // The reward is added to the stored coins rather than replacing them: 50 + 50 = 100.
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void The_preview_buttons_do_not_react_while_an_interstitial_is_on_screen()
    {
        Engine.AddScene("MainMenuScene", () => Ads().adsInPreview = true);
        Engine.AddScene("PreviewScene", () =>
        {
            Managers();
            Make<LevelLoader>("PreviewSceneController").buttons = new[] { Button("ButtonGo", 4) };
            Make<DisplayTexture>("LoadingLabel");
        });
        Engine.AddScene("main_scene", () => { });
        Chartboost.interstitialReady = true;
        Engine.Frame();
        // This call runs while the menu is loaded, before PreviewScene and its LevelLoader exist;
        // the final check for no Error lines covers it as well.
        AdsManager.Instance.ShowAds(Location.Preview);
        Application.LoadLevel("PreviewScene");
        Engine.Run(2 / 30f);
        AdsManager.Instance.ShowAds(Location.Preview);
        Click("ButtonGo");
        // The Go click is swallowed while the interstitial shown by the second call is open.
        Assert.Equal("PreviewScene", Application.loadedLevelName);
        // Raising didCloseInterstitial by hand ends the interstitial, and after that the same
        // click loads main_scene.
        Chartboost.didCloseInterstitial(CBLocation.Default);
        Click("ButtonGo");
        Assert.Equal("main_scene", Application.loadedLevelName);
        Assert.Equal(0, Logged("Error"));
    }

    [Fact]
    public void Escape_asks_for_an_interstitial_and_goes_to_the_menu_at_once_when_none_loads()
    {
        Engine.AddScene("PreviewScene", () => Make<LoadScene>("LoadScene"));
        Engine.AddScene("MainMenuScene", () => { });
        Engine.Frame();
        Engine.KeyDown(KeyCode.Escape);
        // Nothing reaches Chartboost in the first 0.2 s after Escape. By 0.3 s the interstitial
        // has been requested, and since none is loaded the menu loads in the same step.
        Engine.Run(0.2f);
        Assert.Equal(0, Logged("Chartboost"));
        Engine.Run(0.1f);
        Assert.Equal(1, Logged("Chartboost: no interstitial loaded"));
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void After_an_interstitial_has_displayed_the_next_Escape_or_closing_it_goes_to_the_menu()
    {
        Engine.AddScene("PreviewScene", () => Make<LoadScene>("LoadScene"));
        Engine.AddScene("MainMenuScene", () => { });
        Chartboost.interstitialReady = true;
        Engine.Frame();
        Engine.KeyDown(KeyCode.Escape);
        Engine.Run(1);
        // With an interstitial ready, Escape shows it and PreviewScene stays loaded for at least a
        // second.
        Assert.Equal("PreviewScene", Application.loadedLevelName);
        Engine.KeyDown(KeyCode.Escape);
        Engine.Run(0.2f);
        Assert.Equal("PreviewScene", Application.loadedLevelName);
        Engine.Run(0.1f);
        // The second Escape reaches the menu after the same 0.2 to 0.3 s delay as in the test
        // without an ad.
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Application.LoadLevel("PreviewScene");
        Engine.Run(2 / 30f);
        Chartboost.didCloseInterstitial(CBLocation.Default);
        // Raising didCloseInterstitial in the reloaded PreviewScene also reaches the menu within
        // 0.3 s.
        Engine.Run(0.3f);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void The_exit_button_goes_through_UnityAdsScene_and_quits_at_once_with_no_ad_ready()
    {
        Engine.AddScene("MainMenuScene", () => { Managers(); Button("ButtonExit", 2); });
        Engine.AddScene("UnityAdsScene", () => Make<UnityAdis>("UnityAdis").showUnityAds = true);
        Engine.Frame();
        Click("ButtonExit");
        // Exit (id 2) loads UnityAdsScene by the end of the click's frame instead of quitting
        // directly.
        Assert.Equal("UnityAdsScene", Application.loadedLevelName);
        Engine.Frame();
        // No Unity ad is ready, so the first frame of UnityAdsScene quits.
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void A_ready_Unity_ad_shows_and_the_app_quits_a_second_later()
    {
        Advertisement.ready = true;
        Engine.AddScene("UnityAdsScene", () => Make<UnityAdis>("UnityAdis").showUnityAds = true);
        // The ad is shown before 0.9 s, and the quit comes between 0.9 and 1.1 s.
        Engine.Run(0.9f);
        Assert.Equal(1, Logged("Unity Ads: ad shown"));
        Assert.False(Engine.HasQuit);
        Engine.Run(0.2f);
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void Textures_are_sized_and_placed_in_percent_of_the_screen_or_their_parent_and_buttons_by_their_pixels()
    {
        DisplayTexture panel = null, child = null, empty = null;
        Engine.AddScene("MainMenuScene", () =>
        {
            Managers();
            panel = Texture("Panel", "loading");
            panel.posPercentX = 50;
            child = Texture("Child", "btn_go");
            empty = Texture("Empty", "");
            (child.sizePercent, child.posPercentX) = (50, 50);
            var button = Button("Button", 0);
            (button.sizeBy, button.sizePercent, button.posPercentX, button.posPercentY) = (SizeByEnum.Height, 50, 25, 50);
        });
        Engine.Frame();
        child.SetParent(panel.transform);
        empty.SetTexture("wrong_way");
        Engine.Frame();
        // Worked numbers at 1920 by 1080: 10 % of the width is 192, and the height follows the
        // image's aspect, 48 for loading; centring at 50 % gives x = 960 - 96 = 864.
        AssertDrawn("loading", 864, 0, 192, 48);
        // The texture set after the first frame is drawn at 192 by 96. Where centring at 0 % would
        // reach off screen, the expected rect starts at 0.
        AssertDrawn("wrong_way", 0, 0, 192, 96);
        // The child is measured against its parent's rect: 50 % of 192 gives a width of 96,
        // centred at 864 + 96 = 960, so x = 912.
        AssertDrawn("btn_go", 912, 0, 96, 48);
        // The button keeps its 256 by 128 pixels despite sizeBy Height and 50 %, and is centred at
        // 25 % and 50 % of the screen: 480 - 128 = 352 and 540 - 64 = 476.
        AssertDrawn("btn_play", 352, 476, 256, 128);
    }

    /// <summary>
    /// Single makes the check fail unless Engine.Drawn holds exactly one entry for the texture; the
    /// four rect values are then compared with a 0.01 tolerance.
    /// </summary>
    static void AssertDrawn(string texture, float x, float y, float width, float height)
    {
        var rect = Engine.Drawn.Single(d => d.texture == texture).rect;
        Assert.Equal(new[] { x, y, width, height }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => System.Math.Abs(a - b) < 0.01f);
    }

    [Fact]
    public void ResourceManager_logs_an_empty_or_wrong_name_and_loads_sounds_from_Sounds()
    {
        var resources = Make<ResourceManager>("ResourceManager");
        Assert.Null(resources.LoadResTexture(""));
        Assert.Null(resources.LoadResTexture("nothing"));
        Assert.Equal(1, Logged("Path for texture resource is not specified"));
        Assert.Equal(1, Logged("nothing is not correct name for texture resource"));
        Assert.Equal("engine", resources.LoadResSound("engine").name);
        // btn_play is a texture name, not a sound, so LoadResSound returns no clip for it.
        Assert.Null(resources.LoadResSound("btn_play"));
    }

    [Fact]
    public void A_clicked_button_shows_its_pressed_texture_and_acts_once_until_released_and_ButtonHide_holds_it_back()
    {
        Engine.AddScene("MainMenuScene", () =>
        {
            Managers();
            Button("ButtonRate", 7);
            var hidden = Button("ButtonGarage", 9);
            hidden.texBtnNormal_Name = "btn_garage";
            hidden.gameObject.AddComponent<ButtonHide>();
        });
        Engine.Frame();
        Assert.False(Drawn("btn_garage"));
        Click("ButtonRate");
        Engine.Frame();
        Assert.True(Drawn("btn_pressed"));
        Click("ButtonRate");
        // Two clicks while the button still shows its pressed texture produce only one OpenURL.
        Assert.Equal(1, Logged("Application.OpenURL"));
        // Id 7 opens the OnClickListener's app_url.
        Assert.Equal(GameObject.Find("OnClickListener").GetComponent<OnClickListener>().app_url, Engine.OpenedUrl);
        Engine.Run(0.25f);
        // By 0.25 s the button is back to its normal texture, and the next click acts again.
        Assert.True(Drawn("btn_play"));
        Click("ButtonRate");
        Assert.Equal(2, Logged("Application.OpenURL"));
        Engine.Run(1);
        // ButtonHide keeps btn_garage off the screen at first, and a further second later it is
        // drawn.
        Assert.True(Drawn("btn_garage"));
    }

    [Fact]
    public void OnClickListener_starts_the_race_reloads_ends_levels_by_build_index_and_ignores_other_ids()
    {
        Engine.AddScene("PreviewScene", () => { Managers(); Button("ButtonGo", 4); Make<DisplayTexture>("LoadingLabel").enabled = false; });
        Engine.AddScene("MainMenuScene", Managers);
        Engine.AddScene("GarageScene", Managers);
        Engine.AddScene("main_scene", Managers);
        Engine.AddScene("level2", Managers);
        OnClickListener Listener() => GameObject.FindGameObjectWithTag("OnClickListener").GetComponent<OnClickListener>();
        Engine.Frame();
        // Ids 0 and 10 change no level: the first registered scene, PreviewScene, is still loaded
        // a frame later.
        Listener().DoAction(0);
        Listener().DoAction(10);
        Engine.Frame();
        Assert.Equal("PreviewScene", Application.loadedLevelName);
        Listener().DoAction(4);
        // Go (id 4) hides its own button and shows the label that the scene builder left disabled.
        Assert.False(GameObject.Find("ButtonGo").GetComponent<DisplayTexture>().enabled);
        Assert.True(GameObject.Find("LoadingLabel").GetComponent<DisplayTexture>().enabled);
        Engine.Frame();
        Listener().DoAction(6);
        Engine.Frame();
        // Id 6 after Go leaves PreviewScene loaded, while from level2, at build index 4, the same
        // id loads MainMenuScene and records level2Complete. The outcome therefore depends on
        // which level is current.
        Assert.Equal("PreviewScene", Application.loadedLevelName);
        Application.LoadLevel("level2");
        Engine.Run(1);
        Listener().DoAction(5);
        Engine.Frame();
        // Id 5 reloads the current level: after a second of play it is still level2, with
        // timeSinceLevelLoad back at 0.
        Assert.Equal(("level2", 0f), (Application.loadedLevelName, Time.timeSinceLevelLoad));
        Listener().DoAction(6);
        Engine.Frame();
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("level2Complete"));
    }

    [Fact]
    public void A_pressed_level_slides_home_and_loads_and_a_locked_level_opens_once_its_level_is_complete()
    {
        GameObject loading = null, select = null;
        Engine.AddScene("MainMenuScene", () =>
        {
            var main = Make<SelectLevelController>("LevelSelect", "MAIN");
            (main.loadingLbl, main.selectLevelLbl) = (loading = new GameObject("Loading"), select = new GameObject("Select"));
            loading.SetActive(false);
            // level1 starts 100 units away from its home position, so the press has a slide to
            // run.
            LevelButton("level1", null).transform.localPosition = new Vector3(100, 0, 0);
            LevelButton("level2", "level1");
            Text("LevelLabel").gameObject.AddComponent<LevelLabel>();
        });
        foreach (var name in new[] { "PreviewScene", "GarageScene", "main_scene", "level1" })
            Engine.AddScene(name, Managers);
        Engine.Frame();
        var locked = GameObject.Find("level2");
        Assert.False(locked.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(locked.transform.Cast<Transform>().Single().gameObject.activeSelf);
        Assert.Equal("Уровень 1", GameObject.Find("LevelLabel").GetComponent<GUIText>().text);
        GameObject.Find("level1").GetComponent<Level>().OnBtnLevel();
        Engine.Run(0.5f);
        // Within 0.5 s of the press, the locked button is hidden while the loading label is still
        // off.
        Assert.False(locked.activeSelf);
        Assert.False(loading.activeSelf);
        Engine.Run(0.6f);
        // Between 0.5 and 1.1 s, the loading label takes the place of the select label and level1
        // is loaded.
        Assert.Equal((true, false), (loading.activeSelf, select.activeSelf));
        Assert.Equal("level1", Application.loadedLevelName);
        GameObject.FindGameObjectWithTag("OnClickListener").GetComponent<OnClickListener>().DoAction(6);
        Engine.Run(2 / 30f);
        // After id 6 ends level1, the rebuilt menu's level2 button, which is opened by level1, is
        // interactable.
        Assert.True(GameObject.Find("level2").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    /// <summary>
    /// Builds a level button tagged LevelButton that is locked exactly when an opening level is
    /// given, with a child named Lock that the test reads as the lock sign.
    /// </summary>
    static Level LevelButton(string name, string openingLevelName)
    {
        var level = Make<Level>(name, "LevelButton");
        level.gameObject.AddComponent<UnityEngine.UI.Button>();
        (level.levelName, level.isLocked, level.openingLevelName) = (name, openingLevelName != null, openingLevelName);
        new GameObject("Lock").transform.parent = level.transform;
        return level;
    }
}
