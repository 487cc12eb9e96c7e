// Stand-in for the Unity player loop: scenes, prefabs, frames, messages and destroys. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static int templateDepth;
        static int building;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static List<Action> posted = new List<Action>();
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; private set; }
        /// <summary>Raised by Reset, for the other stand-ins to drop their static state.</summary>
        public static event Action Resetting;

        public static IEnumerable<GameObject> Objects { get { return Live.ToList(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a template for Resources.Load: its objects are outside every scene and never awake.</summary>
        public static GameObject RegisterPrefab(string name, Action<GameObject> build)
        {
            templateDepth++;
            try
            {
                GameObject template = new GameObject(name);
                build(template);
                prefabs[name] = template;
                return template;
            }
            finally { templateDepth--; }
        }

        internal static GameObject LoadPrefab(string name)
        {
            GameObject template;
            return prefabs.TryGetValue(name, out template) ? template : null;
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Add(action); }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isTemplate) return;
            if (building > 0) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Awake(c);
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.GetComponentsInChildren<Component>(false)) Awake(c);
        }

        static void BeginBuild() { building++; }

        static void EndBuild()
        {
            if (--building > 0) return;
            // Deeper objects first, so a part is ready before the body that uses it in its own Awake.
            List<Component> list = pendingAwake.OrderByDescending(Depth).ToList();
            pendingAwake.Clear();
            foreach (Component c in list)
                if (c.gameObject.activeInHierarchy) Awake(c);
        }

        static int Depth(Component c)
        {
            int depth = 0;
            for (Transform t = c.transform; t.parent != null; t = t.parent) depth++;
            return depth;
        }

        internal static void QueueDestroy(Object obj) { if (obj != null) toDestroy.Add(obj); }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent to the destroyed components, unlike Unity,
        /// which calls both.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.RemoveComponent(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                (c as MonoBehaviour)?.StopAllCoroutines();
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Live.Remove(go);
        }

        internal static T Instantiate<T>(T original, Action<GameObject> beforeAwake) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            BeginBuild();
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (beforeAwake != null) beforeAwake(clone);
            }
            finally { EndBuild(); }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // Public and [SerializeField] fields, as the editor serialises them; the stand-ins' own
        // components keep all their state. References into the template point at the clone's parts.
        static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(MonoBehaviour) || f.IsInitOnly && !engineType) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(copy, MapValue(f.GetValue(source), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Events.UnityEventBase) return ((Events.UnityEventBase)value).Copy();
            IList list = value as IList;
            // Only generic lists get a fresh copy, while an array or a custom serializable object
            // stays shared with the template, unlike Unity's Instantiate, which gives the clone
            // its own.
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo method = Find(c.GetType(), message, args.Length);
            if (method == null) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo Find(Type type, string message, int argCount)
        {
            MethodInfo found;
            if (messages.TryGetValue((type, message), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == argCount);
            return messages[(type, message)] = found;
        }

        static IEnumerable<Behaviour> Running()
        {
            return Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
        }

        /// <summary>Sends a message to every live component, as the player does for app events.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in Running()) Send(b, message, args);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            List<Action> now = posted;
            posted = new List<Action>();
            foreach (Action action in now)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }

            if (pendingScene != null) LoadPendingScene();

            foreach (Behaviour b in Running().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Unity runs FixedUpdate as many times as fixed steps fit the elapsed time, zero or
            // several per frame, whereas here it runs exactly once each frame.
            Update("FixedUpdate");
            Physics.Step();
            Update("Update");
            foreach (MonoBehaviour b in Running().OfType<MonoBehaviour>())
                foreach (Coroutine c in b.coroutines.ToList())
                    if (b.gameObject.activeInHierarchy && b.coroutines.Contains(c) && c.Ready) c.Advance();
            Update("LateUpdate");

            foreach (Object obj in toDestroy.ToList()) if (!obj.destroyed) DestroyNow(obj);
            toDestroy.Clear();
            Input.EndFrame();
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
        }

        static void Update(string message)
        {
            foreach (Behaviour b in Running())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in Live.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) DestroyNow(go);
            BeginBuild();
            try { scenes[name](); }
            finally { EndBuild(); }
            ActiveScene = name;
            SceneManager.OnLoaded(name);
        }

        /// <summary>Runs frames for that much simulated time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        /// <summary>Destroys everything and starts the clock again, as a new run of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live.ToList()) if (!go.destroyed) DestroyNow(go);
            Live.Clear();
            pendingAwake.Clear();
            toDestroy.Clear();
            posted.Clear();
            pendingScene = null;
            ActiveScene = "";
            QuitRequested = false;
            building = 0;
            Time.frameCount = 0;
            Time.time = 0;
            Input.Reset();
            PlayerPrefs.Load();
            SceneManager.sceneLoaded = null;
            if (Resetting != null) Resetting();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Unity measures each frame, whereas here every frame lasts exactly 1/60 s, so Time.time
        /// is frameCount / 60, for example 3 s after 180 frames.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        /// <summary>
        /// Unity's default fixed step is 0.02 s, while here it equals the frame time.
        /// </summary>
        public static float fixedDeltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only templates built by Engine.RegisterPrefab, by exact name rather than by a path
        /// under a Resources folder.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Engine.LoadPrefab(path) as T; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public class AsyncOperation { }

    public static class SceneManager
    {
        /// <summary>
        /// Unity declares this as an event, while here it is a plain delegate field, so assigning
        /// with = replaces other handlers, and Engine.Reset clears it.
        /// </summary>
        public static Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// An unregistered scene throws ArgumentException here, whereas Unity logs an error and
        /// returns null; the returned AsyncOperation has no progress or isDone, and the load runs
        /// at the next Engine.Step.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.LoadScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }

        internal static void OnLoaded(string name)
        {
            try { if (sceneLoaded != null) sceneLoaded(new Scene { name = name }, LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
