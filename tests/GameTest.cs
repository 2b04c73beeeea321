/*
 * Base class for the test classes. It redirects Console output into a buffer so Logged can count
 * the game's log lines, and the static helpers build scene objects with their components, tags and
 * default textures. Console.SetOut is process-wide and the engine and ad flags are static, which
 * is why the assembly turns off test parallelization.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine anew, with no ad ready, and reads what the game logs.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        Chartboost.interstitialReady = AdColony.videoReady = UnityAdsHelper.ready = Advertisement.ready = false;
        // Debug.Log in the runtime stub writes through Console, so every game log line lands in
        // this buffer until Dispose restores the old writer.
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(stdout);

    /// <summary>
    /// Counts lines that begin with the given text, so "Chartboost" matches every Chartboost
    /// message. A '\r' left at a line end by the split does not affect a prefix match.
    /// </summary>
    protected int Logged(string start) => log.ToString().Split('\n').Count(l => l.StartsWith(start));

    /// <summary>
    /// Objects get the tag Untagged unless the caller names one.
    /// </summary>
    protected static T Make<T>(string name, string tag = "Untagged") where T : Component, new() =>
        new GameObject(name) { tag = tag }.AddComponent<T>();

    protected static GUIText Text(string name) => Make<GUIText>(name);

    protected static void Managers()
    {
        Make<ResourceManager>("ResourceManager", "ResourceManager");
        Make<OnClickListener>("OnClickListener", "OnClickListener");
    }

    protected static DisplayTexture Texture(string name, string texture, Transform parent = null)
    {
        var display = Make<DisplayTexture>(name);
        (display.texture_Name, display.sizePercent, display.transform.parent) = (texture, 10, parent);
        return display;
    }

    protected static ButtonGeneric Button(string name, int id)
    {
        var button = Make<ButtonGeneric>(name);
        (button.id, button.texBtnNormal_Name, button.texBtnPressed_Name, button.sizePercent) = (id, "btn_play", "btn_pressed", 10);
        return button;
    }

    protected static AdsManager Ads()
    {
        var chartboost = new GameObject("ChartboostPrefab");
        chartboost.AddComponent<Chartboost>();
        Engine.Prefab(chartboost);
        var ads = Make<AdsManager>("AdsManager");
        (ads.chartboostPrefab, ads.adcolonyAppId, ads.adcolonyZone, ads.adcolonyZoneV4VC) = (chartboost, "app", "zone", "reward-zone");
        return ads;
    }

    protected static void Click(string name)
    {
        // Clicks the centre of the named object's DisplayTexture, then runs one frame so the click
        // is handled before the caller's next assertion.
        Engine.Click(GameObject.Find(name).GetComponent<DisplayTexture>().GetCenterPosition());
        Engine.Frame();
    }

    /// <summary>A car: a root with a child collider tagged CarCollider.</summary>
    protected static Transform Car(string name = "Car")
    {
        var car = new GameObject(name);
        var collider = Make<Collider>("CarCollider", "CarCollider");
        collider.transform.parent = car.transform;
        return car.transform;
    }

    /// <summary>The car drives into the trigger: it is moved there and the trigger gets OnTriggerEnter.</summary>
    protected static void Enter(string name)
    {
        var collider = GameObject.FindGameObjectWithTag("CarCollider");
        // The collider's parent is the car root, so the whole car moves onto the trigger before
        // the message is sent.
        collider.transform.parent.position = GameObject.Find(name).transform.position;
        GameObject.Find(name).SendMessage("OnTriggerEnter", collider.GetComponent<Collider>());
    }

    protected static bool Drawn(string texture) => Engine.Drawn.Any(d => d.texture == texture);
}
