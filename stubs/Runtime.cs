// Stand-in for UnityEngine's runtime services: Time, Screen, Random, Debug, Input, Application,
// PlayerPrefs (in memory), Resources (files under Resources/ beside the assemblies), the asset types,
// WaitForSeconds and the attributes that the scripts carry.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => Engine.Now;
        /// <summary>
        /// deltaTime is a fixed step of 1/30 second in this stub, unlike Unity, where it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1 / 30f;
        public static float timeSinceLevelLoad => Engine.Now - Engine.levelStart;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 in this stub, while Unity reports the actual display
        /// or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Escape }

    public struct Touch { public Vector2 position; }

    public static class Input
    {
        public static int touchCount => Engine.touch.HasValue ? 1 : 0;
        /// <summary>
        /// GetTouch ignores the index and gives at most one touch here, whereas Unity returns the
        /// touch at that index among several.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { position = Engine.touch.Value };
        public static bool GetKeyDown(KeyCode key) => Engine.key == key;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.loadedLevel;
        public static string loadedLevelName => Engine.LevelName;
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        public static void OpenURL(string url) { Engine.OpenedUrl = url; Debug.Log("Application.OpenURL " + url); }
        public static void Quit() { Engine.HasQuit = true; Debug.Log("Application.Quit"); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        /// <summary>A PNG gives a Texture sized from its header, a WAV an AudioClip, nothing found null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path), name = Path.GetFileName(path);
            if (File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                return new Texture { name = name, width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
            }
            return File.Exists(file + ".wav") ? new AudioClip { name = name } : null;
        }

        /// <summary>The object stays usable, as Unity reloads an unloaded asset on its next use.</summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }
    public class NotRenamedAttribute : Attribute { }
    public class NotConvertedAttribute : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}
