// Stands in for the Unity engine's runtime: the frame loop, messages, Invoke and coroutines, scene loading, Resources, PlayerPrefs, Time, Input, Application and Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, repeat;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        static List<Scheduled> scheduled = new List<Scheduled>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static string sceneToLoad;
        internal static int frame;
        internal static string sceneName;
        internal static int sceneIndex;
        internal static bool quit;

        internal static float time { get { return frame * Time.deltaTime; } }

        /// <summary>Ends everything that is running, as a fresh start of the player does.</summary>
        internal static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) { Kill(root); }
            roots.Clear();
            scheduled.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
            sceneToLoad = null;
            frame = 0;
            quit = false;
            Input.mouseUp = Input.escape = false;
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.kept) { Kill(root); }
            }
            sceneName = name;
            sceneIndex = Array.IndexOf(Scenes.buildOrder, name);
            Console.WriteLine("scene " + name);
            foreach (GameObject root in Scenes.Build(name)) { Place(root, null); }
        }

        /// <summary>
        /// Each frame sends only Start, then a single FixedUpdate and then Update; Unity also sends
        /// LateUpdate and can run FixedUpdate zero or several times in one frame.
        /// </summary>
        internal static void Frame()
        {
            for (bool more = true; more;)
            {
                more = false;
                foreach (MonoBehaviour b in Live(false))
                {
                    if (!b.started && b.isEnabled && b.gameObject.activeInHierarchy)
                    {
                        b.started = more = true;
                        Send(b, "Start");
                    }
                }
            }
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            foreach (Scheduled s in scheduled.ToArray())
            {
                if (s.due > time + 1e-4f || !scheduled.Contains(s)) { continue; }
                if (s.owner == null || (s.routine != null && !s.owner.gameObject.activeInHierarchy)) { scheduled.Remove(s); continue; }
                if (s.routine != null) { scheduled.Remove(s); Resume(s.owner, s.routine); continue; }
                if (s.repeat > 0) { s.due += s.repeat; } else { scheduled.Remove(s); }
                Send(s.owner, s.method);
            }
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
            {
                if (d.Value > time + 1e-4f) { continue; }
                doomed.Remove(d);
                if (d.Key is GameObject) { Kill((GameObject)d.Key); }
                else if (d.Key is Component) { Kill((Component)d.Key); }
            }
            frame++;
            Input.mouseUp = Input.escape = false;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live(true))
            {
                if (b.isEnabled && b.gameObject.activeInHierarchy && !b.destroyed) { Send(b, message); }
            }
        }

        /// <summary>Active, enabled behaviours in hierarchy order from the roots.</summary>
        static List<MonoBehaviour> Live(bool startedOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) { Collect(root, list, startedOnly); }
            return list;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list, bool startedOnly)
        {
            if (!go.activeSelf) { return; }
            foreach (Component c in go.components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.isEnabled && b.started == startedOnly) { list.Add(b); }
            }
            foreach (Transform child in go.transform.children) { Collect(child.gameObject, list, startedOnly); }
        }

        internal static T FindActive<T>(GameObject go) where T : Object
        {
            if (!go.activeSelf) { return null; }
            T found = go.GetComponent<T>();
            for (int i = 0; found == null && i < go.transform.childCount; i++) { found = FindActive<T>(go.transform.GetChild(i).gameObject); }
            return found;
        }

        internal static bool InWorld(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) { t = t.parent; }
            return t.gameObject.inWorld;
        }

        internal static void Place(GameObject go, Transform parent)
        {
            go.transform.SetParent(parent);
            if (parent == null)
            {
                roots.Add(go);
                go.inWorld = true;
            }
            Refresh(go);
        }

        /// <summary>Wakes what has become active (Awake, then OnEnable) and sends OnDisable to what no longer is.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!InWorld(go)) { return; }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) { continue; }
                if (!b.awoken && go.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool live = b.awoken && b.isEnabled && go.activeInHierarchy;
                if (live && !b.notified)
                {
                    b.notified = true;
                    Send(b, "OnEnable");
                }
                else if (!live && b.notified)
                {
                    b.notified = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) { Refresh(child.gameObject); }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) { doomed.Add(new KeyValuePair<Object, float>(obj, time + t)); }
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) { return; }
            go.transform.SetParent(null);
            roots.Remove(go);
            go.inWorld = false;
            Drop(go);
        }

        static void Drop(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) { Drop(child.gameObject); }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Transform) { c.destroyed = true; } else { Kill(c); }
            }
            go.destroyed = true;
        }

        static void Kill(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.notified) { Send(b, "OnDisable"); }
            if (b != null && b.awoken) { Send(b, "OnDestroy"); }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        internal static void Schedule(MonoBehaviour owner, string method, IEnumerator routine, float delay, float repeat)
        {
            scheduled.Add(new Scheduled { owner = owner, method = method, routine = routine, due = time + delay, repeat = repeat });
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) { return; }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            Schedule(owner, null, routine, wait == null ? Time.deltaTime : wait.seconds, 0);
        }

        /// <summary>Calls a message by name, whatever its access; an exception is printed and the frame goes on.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), message);
            if (m == null) { return; }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> known;
            if (!methods.TryGetValue(type, out known)) { methods[type] = known = new Dictionary<string, MethodInfo>(); }
            MethodInfo m;
            if (known.TryGetValue(name, out m)) { return m; }
            for (Type t = type; m == null && t != null; t = t.BaseType)
            {
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == name) { m = candidate; break; }
                }
            }
            return known[name] = m;
        }

        /// <summary>Sends a message to every behaviour of every root, as the engine does for the application's events.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject root in roots.ToArray()) { Broadcast(root, message, args); }
        }

        static void Broadcast(GameObject go, string message, object[] args)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour) { Send(c, message, args); }
            }
            foreach (Transform child in go.transform.children.ToArray()) { Broadcast(child.gameObject, message, args); }
        }

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit");
            quit = true;
        }

        internal static void RequestScene(string name) { sceneToLoad = name; }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 seconds here, however long a frame takes, while Unity measures each frame's
        /// real duration; Engine.time therefore moves exactly 0.02 per Frame call, so fifty frames
        /// make one second.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Input
    {
        internal static bool mouseUp, escape;

        /// <summary>
        /// Only button 0 can report a release here, and only in a frame where mouseUp was set;
        /// Unity reports any button.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        internal static void Quit() { Engine.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 here, while Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class TextAsset : Object
    {
        internal string text;

        public override string ToString() { return text; }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        internal List<AudioClip> played = new List<AudioClip>();

        /// <summary>No sound is played, so there is nothing to pause.</summary>
        public void Pause() { }
        /// <summary>
        /// Records the clip instead of playing it, and volume has no effect; Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public static class Resources
    {
        /// <summary>
        /// Unity returns null for a path with no asset, but here only a missing prefab or text file
        /// gives null. Any other type, such as AudioClip or Sprite, yields a new empty object named
        /// after the path's last segment. A GameObject result is an unplaced template whose build
        /// function Instantiate runs, not a loaded prefab.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(GameObject))
            {
                Func<GameObject> build = Scenes.Prefab(path.Substring(path.IndexOf('/') + 1));
                return build == null ? null : new GameObject(name) { build = build };
            }
            Object asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = name;
            if (asset is TextAsset)
            {
                string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string[] files = Directory.GetFiles(folder, name + ".*");
                if (files.Length == 0) { return null; }
                ((TextAsset)asset).text = File.ReadAllText(files[0]);
            }
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and reach a file only when the internal Save runs, while
        /// Unity's PlayerPrefs persist by themselves.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        internal static void Load(string file)
        {
            if (!File.Exists(file)) { return; }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) { continue; }
                if (parts[0] == "int") { values[parts[1]] = int.Parse(parts[2]); } else { values[parts[1]] = parts[2]; }
            }
        }

        internal static void Save(string file)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> v in values) { lines.Add((v.Value is int ? "int" : "string") + "\t" + v.Key + "\t" + v.Value); }
            File.WriteAllLines(file, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Returns nothing here, where Unity returns an AsyncOperation; the scene is loaded at the
        /// end of the current Frame.
        /// </summary>
        internal static void LoadSceneAsync(string sceneName) { Engine.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName, buildIndex = Engine.sceneIndex }; }
    }
}
