// Stand-in for the Unity engine: time, input, preferences, the window, and components that only hold state
// (no rendering, sound or animation playback).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { Space, W, UpArrow, Escape, R, F1, F11 }

    /// <summary>What the host holds or presses; key and mouse presses last one frame.</summary>
    public static class Input
    {
        public static float horizontal;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouse = new HashSet<int>();
        /// <summary>
        /// Only Horizontal is read, from the field the host sets, and any other axis gives 0; Unity
        /// reads the named axis from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouse.Contains(button);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Held in memory, read from a plain text file (key=value lines) at first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        /// <summary>The file; setting it drops what is held, so the next use reads it.</summary>
        public static string path { get => file; set { file = value; values = null; } }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static float GetFloat(string key) =>
            Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void Play(string name) => state = name;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// Empty here; in Unity it ends the animator's playback mode.
        /// </summary>
        public void StopPlayback() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The property name is ignored and the main texture offset is always the one set; Unity
        /// sets the offset of the named property.
        /// </summary>
        public void SetTextureOffset(string property, Vector2 offset) => mainTextureOffset = offset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;
        public Material material => own ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }
}
