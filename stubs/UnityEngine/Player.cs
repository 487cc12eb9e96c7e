// Stand-in for the Unity player's services: Input, Debug (Player.log), PlayerPrefs, Application, Screen, Camera, renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape, Mouse0, JoystickButton0, JoystickButton7 }

    /// <summary>The devices' state; the host sets it between frames.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<string> joysticks = new List<string>();

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 can ever read true here, through KeyCode.Mouse0, whereas Unity also
        /// reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static string[] GetJoystickNames() { return joysticks.ToArray(); }

        /// <summary>The key is down for the next frame only.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        public static void Hold(KeyCode key) { down.Add(key); held.Add(key); }
        public static void Free(KeyCode key) { held.Remove(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void PlugJoystick(string name) { joysticks.Add(name); }

        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); axes.Clear(); joysticks.Clear(); mousePosition = Vector3.zero; }
    }

    /// <summary>Appends to Player.log in the working directory, as a player build does.</summary>
    public static class Debug
    {
        public const string LogFile = "Player.log";
        public static void Log(object message) { File.AppendAllText(LogFile, message + Environment.NewLine); }
        public static void LogError(object message) { Log(message); }
        public static void LogException(Exception exception)
        {
            Log(exception);
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>Kept in a file in the working directory, so a second run there finds what the first stored.</summary>
    public static class PlayerPrefs
    {
        public const string PrefsFile = "PlayerPrefs.txt";
        static Dictionary<string, string> values = Read();

        static Dictionary<string, string> Read()
        {
            if (!File.Exists(PrefsFile)) return new Dictionary<string, string>();
            return File.ReadAllLines(PrefsFile).Where(l => l.Contains('\t'))
                .ToDictionary(l => Uri.UnescapeDataString(l.Split('\t')[0]), l => Uri.UnescapeDataString(l.Split('\t')[1]));
        }

        internal static void Load() { values = Read(); }

        public static void Save()
        {
            File.WriteAllLines(PrefsFile, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        /// <summary>
        /// Every set rewrites PlayerPrefs.txt at once, while Unity writes prefs to disk only on
        /// Save or when the application quits.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
    }

    public static class Application
    {
        /// <summary>OnApplicationQuit goes to every component, then the host's run ends.</summary>
        public static void Quit() { Engine.Quit(); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The fullscreen argument is ignored and the new size applies immediately, whereas in
        /// Unity the switch happens when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); }
        }

        /// <summary>A top-down view: the screen's centre lies under the camera, one unit a 40 pixels.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Unlike Unity, the camera's rotation and projection play no part: a point 80 pixels
            // right of the screen's centre always lands 2 units right of the camera.
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (position.x - Screen.width / 2f) / 40f, p.y, p.z + (position.y - Screen.height / 2f) / 40f), -Vector3.up);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Canvas : Behaviour { }
}
