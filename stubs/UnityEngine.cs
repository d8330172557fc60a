// Stand-in for the Unity engine, not a rebuilt one: objects and components, the player loop that
// wakes, starts and updates the scripts on a 0.02 s frame, scene loading, PlayerPrefs, audio and the
// few other members that the game's scripts call, plus what the host (example/) needs to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Destroy acts at once here, removing the object and its children from the object list
        /// before the call returns; Unity defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            GameObject.all.Remove(obj);
            foreach (Transform child in obj.transform) Destroy(child.gameObject);
        }

        public static void DontDestroyOnLoad(GameObject target) { target.kept = true; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal bool kept, destroyed;
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// SetActive only sets the flag in this stub; Unity also sends OnEnable or OnDisable to the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T GetComponent<T>() where T : Component
        {
            foreach (var c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => all.Find(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => all.Find(o => o.tag == tag && o.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            // A message with no matching method is silently dropped here, where Unity by default
            // logs an error that the message has no receiver.
            foreach (var c in components.ToArray()) if (c is MonoBehaviour) PlayerLoop.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        List<Transform> children = new List<Transform>();
        /// <summary>
        /// position is a plain field that does not follow the parent, unlike Unity, where moving a
        /// parent moves its children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => mParent;
            set { mParent?.children.Remove(this); mParent = value; value?.children.Add(this); }
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
        public void Invoke(string methodName, float time) => PlayerLoop.Run(this, Later(methodName, time));
        public void StartCoroutine(string methodName) => PlayerLoop.Run(this, (IEnumerator)PlayerLoop.Call(this, methodName, null));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            PlayerLoop.Call(this, methodName, null);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The host calls Frame once a frame; input is the player's tap or the physics' contact of that frame.
    public static class PlayerLoop
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wait; }
        static List<Routine> routines = new List<Routine>();

        public static void Frame(Action input)
        {
            if (Application.pending >= 0) Application.Load();
            for (bool more = true; more;)
            {
                more = false;
                foreach (var b in Live()) if (!b.awoken) { b.awoken = more = true; Call(b, "Awake", null); }
                foreach (var b in Live()) if (b.enabled && !b.started) { b.started = more = true; Call(b, "Start", null); }
            }
            if (Time.timeScale > 0)
            {
                foreach (var b in Live()) if (b.enabled) Call(b, "FixedUpdate", null);
                foreach (var o in GameObject.all.ToArray())
                    if (o.activeInHierarchy && o.GetComponent<Rigidbody>() is Rigidbody body) o.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            input?.Invoke();
            foreach (var b in Live()) if (b.enabled) Call(b, "Update", null);
            foreach (var r in routines.ToArray())
            {
                if (r.owner.gameObject.destroyed) routines.Remove(r);
                else if ((r.wait -= Time.deltaTime) <= 0) Step(r);
            }
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (var o in GameObject.all.ToArray())
                if (o.activeInHierarchy) foreach (var c in o.components) if (c is MonoBehaviour b) live.Add(b);
            return live;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Report(e); }
            if (more) r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            else routines.Remove(r);
        }

        // Calls a script's method by name, public or not; an exception is printed, as Unity's console does.
        internal static object Call(object target, string methodName, object arg)
        {
            var m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e) => Debug.Log(e.GetType().Name + ": " + e.Message);
    }

    public static class Application
    {
        public static Action[] levels; // the host's builder of each scene, by build index
        public static bool isPlaying = true;
        public static int loadedLevel;
        internal static int pending = -1;

        public static void LoadLevel(int index) { pending = index; }
        public static void Quit() { isPlaying = false; }
        public static void OpenURL(string url) { Debug.Log("open " + url); }

        internal static void Load()
        {
            foreach (var o in GameObject.all.ToArray()) if (!o.kept) Object.Destroy(o);
            loadedLevel = pending;
            pending = -1;
            levels[loadedLevel]();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame here lasts exactly 0.02 s scaled by timeScale and runs FixedUpdate once,
        /// while in Unity frame length and fixed steps per frame vary.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, and only in memory; Unity's PlayerPrefs also keeps floats and
        /// strings and saves them to disk.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    public static class AudioListener { public static bool pause; }
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Collider : Component { }
    public class Collision { public GameObject gameObject; }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!AudioListener.pause) Debug.Log("clip " + clip.name);
        }
    }

    public class Animator : Component
    {
        public string trigger; // the last trigger set, which the host's clip plays
        public void SetTrigger(string name) { trigger = name; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
    }
}
