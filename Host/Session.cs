// The host's run of the game: it starts the player, then takes the player's input as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CnControls;
using com.jalnevo.zombieiomadness;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Runs the Engine for Program. Start must come before Execute, and the run goes on until
    /// Ended.
    /// </summary>
    class Session
    {
        readonly TextWriter output;
        /// <summary>
        /// Names of sticks that have a pointer down. The first stick command on a name presses,
        /// later ones drag, and release clears the name.
        /// </summary>
        readonly HashSet<string> dragging = new HashSet<string>();

        public Session(TextWriter output) { this.output = output; }

        /// <summary>
        /// Both the quit command and the game's own Application.Quit end Program's input loop
        /// through this value.
        /// </summary>
        public bool Ended { get { return Engine.QuitRequested; } }

        /// <summary>Loads the initialize scene and runs it until the launcher takes input.</summary>
        public void Start()
        {
            // The Engine is reset before the scenes and prefabs are registered, so a new session
            // starts from an empty state.
            Engine.Reset();
            Scenes.Register();
            SceneManager.LoadSceneAsync(GameProperties.InitializeSceneName);
            // Stops at 600 steps at most, or earlier once the launcher scene is active or quit was
            // requested; if the launcher never appears, Start still returns.
            for (int i = 0; i < 600 && Engine.ActiveScene != GameProperties.LauncherSceneName && !Ended; i++) Engine.Step();
        }

        public void Quit()
        {
            if (!Ended) Application.Quit();
        }

        public void Execute(string line)
        {
            // A null separator splits on whitespace, and the limit of 3 keeps any further spaces
            // in the last part: "type NicknameInputField Big Zed" gives the rest "Big Zed".
            string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string argument = words.Length > 1 ? words[1] : null;
            string rest = words.Length > 2 ? words[2] : "";
            try
            {
                switch (words[0])
                {
                    case "wait": Engine.Run(Number(argument)); break;
                    case "show": Show(); break;
                    case "type": Find<InputField>(argument).text = rest; break;
                    case "click": Click(argument); break;
                    case "stick": Stick(argument, rest); break;
                    case "release": Release(argument); break;
                    case "key": Input.Press(Key(argument)); break;
                    case "hold": Input.Hold(Key(argument)); break;
                    case "free": Input.Free(Key(argument)); break;
                    case "gamepad": Input.PlugJoystick(argument); break;
                    case "axis": Input.SetAxis(argument, Number(rest)); break;
                    // Pause reports lost focus and then pause; resume reverses that order.
                    case "pause":
                        Engine.Broadcast("OnApplicationFocus", false);
                        Engine.Broadcast("OnApplicationPause", true);
                        break;
                    case "resume":
                        Engine.Broadcast("OnApplicationPause", false);
                        Engine.Broadcast("OnApplicationFocus", true);
                        break;
                    // Sends a one-entry payload built from the argument and the rest of the line.
                    case "notification": OneSignal.OpenNotification(new Dictionary<string, object> { { argument, rest } }); break;
                    case "adclick": RewardBasedVideoAd.Instance.Click(); break;
                    case "quit": Quit(); break;
                    default: output.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (HostException e)
            {
                output.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                // The game's own fault, logged as the player logs it; the run goes on.
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>
        /// Marks errors in the typed command itself, so they can be told apart from exceptions the
        /// game throws.
        /// </summary>
        class HostException : Exception
        {
            public HostException(string message) : base(message) { }
        }

        static float Number(string text)
        {
            float value;
            // Parsed with the invariant culture, so "0.5" works under any locale while "0,5"
            // fails.
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) throw new HostException("not a number: " + text);
            return value;
        }

        static KeyCode Key(string name)
        {
            KeyCode key;
            // This overload is case-sensitive, so "Space" parses and "space" is reported as no
            // such key.
            if (!Enum.TryParse(name, out key)) throw new HostException("no such key: " + name);
            return key;
        }

        static T Find<T>(string name) where T : Component
        {
            // Takes the first match in Engine.Objects order; the object must be active in the
            // hierarchy and carry T.
            GameObject go = Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<T>() != null);
            if (go == null) throw new HostException(name + " is not on the screen");
            return go.GetComponent<T>();
        }

        void Click(string name)
        {
            // Inactive objects are searched as well, so a button that exists but is hidden gets
            // "is off" rather than "not on the screen".
            Button button = Engine.Objects.Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
            if (button == null) throw new HostException(name + " is not on the screen");
            if (!button.gameObject.activeInHierarchy || !button.interactable) throw new HostException(name + " is off: the click is ignored");
            button.onClick.Invoke();
        }

        void Stick(string name, string offset)
        {
            SimpleJoystick stick = Find<SimpleJoystick>(name);
            string[] xy = offset.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (xy.Length != 2) throw new HostException("usage: stick NAME X Y");
            Vector2 centre = stick.transform.position;
            // X and Y are fractions of MovementRange. For a stick at (150, 150) with range 50,
            // "stick JoystickPosition 1 0" puts the pointer at (200, 150), which SimpleJoystick
            // turns into input (1, 0); larger values are clamped by the stick.
            PointerEventData pointer = new PointerEventData { position = centre + new Vector2(Number(xy[0]), Number(xy[1])) * stick.MovementRange };
            // HashSet.Add returns true only when the name is new, so the first command is a press
            // and later ones are drags.
            if (dragging.Add(name)) stick.OnPointerDown(pointer);
            else stick.OnDrag(pointer);
        }

        void Release(string name)
        {
            SimpleJoystick stick = Find<SimpleJoystick>(name);
            // Sends pointer up at the centre even when no press was recorded.
            dragging.Remove(name);
            stick.OnPointerUp(new PointerEventData { position = stick.transform.position });
        }

        /// <summary>
        /// Newlines are escaped so each object stays on one output line.
        /// </summary>
        static string Quote(string text) { return "\"" + text.Replace("\n", "\\n") + "\""; }

        static string Format(float value) { return value.ToString("0.00", CultureInfo.InvariantCulture); }

        /// <summary>The active scene, then a line for each active object with a visible part.</summary>
        void Show()
        {
            output.WriteLine(Engine.ActiveScene);
            // Each object's parts are listed in GetComponents order. A Rigidbody shows its x and z
            // position; an Image shows its sprite name and fill, for example "LightningIndicator
            // 1.00".
            foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
            {
                var parts = new List<string>();
                MeshRenderer mesh = go.GetComponent<MeshRenderer>();
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (c is Text) parts.Add(Quote(((Text)c).text));
                    else if (c is InputField) parts.Add(Quote(((InputField)c).text));
                    else if (c is Button) parts.Add(((Button)c).interactable ? "on" : "off");
                    else if (c is Image) parts.Add((((Image)c).sprite == null ? "none" : ((Image)c).sprite.name) + " " + Format(((Image)c).fillAmount));
                    else if (c is SpriteRenderer && ((SpriteRenderer)c).enabled && ((SpriteRenderer)c).sprite != null) parts.Add(((SpriteRenderer)c).sprite.name);
                    else if (c is TextMesh && (mesh == null || mesh.enabled)) parts.Add(Quote(((TextMesh)c).text));
                    else if (c is Rigidbody) parts.Add("(" + Format(c.transform.position.x) + ", " + Format(c.transform.position.z) + ")");
                }
                // Active objects with nothing visible to report are left out.
                if (parts.Count > 0) output.WriteLine(go.name + ": " + string.Join(" ", parts));
            }
        }
    }
}
