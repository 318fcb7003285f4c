// Stand-in for the Unity engine (UnityEngine): Host is the stand-in's own entry, no Unity API. It
// keeps the scene, loads scenes by name, and plays frames of 1/60 s in Unity's order: Start,
// FixedUpdate once per 0.02 s of game time, physics, Update, coroutines and Invoke, LateUpdate, then
// destruction and scene loads at the frame's end.
// Its state is static: one scene at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const float FrameTime = 1f / 60f;
        const double FixedTime = 0.02;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        static readonly List<(MonoBehaviour target, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static bool loading;

        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string pendingLevel;
        internal static long frame;
        internal static double now;
        static double fixedTime;

        /// <summary>Registers what Application.LoadLevel(name) builds.</summary>
        public static void Scene(string name, Action build) => scenes[name] = build;

        /// <summary>Plays frames of 1/60 s for this many seconds (a pending scene load comes first).</summary>
        public static void Run(float seconds)
        {
            if (pendingLevel != null) Load();
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
        }

        /// <summary>Empties the scene, PlayerPrefs, input and time.</summary>
        public static void Reset()
        {
            Unload();
            PlayerPrefs.values.Clear();
            keys.Clear();
            pendingLevel = null;
            frame = 0;
            now = fixedTime = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationQuit");
        }

        public static void Press(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        /// <summary>Gives each unassigned GameObject, Transform and engine-component field of the
        /// component a blank inactive object named after the field, as a scene file would. Game and
        /// package scripts are never made up.</summary>
        public static void Placeholders(Component component)
        {
            for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    bool engine = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                        && type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
                    if (!engine || f.GetValue(component) as Object) continue;
                    var blank = new GameObject(f.Name);
                    blank.SetActive(false);
                    f.SetValue(component, type == typeof(GameObject) ? blank
                        : type == typeof(Transform) ? blank.transform : (object)blank.AddComponent(type));
                }
        }

        internal static IEnumerable<GameObject> Objects() => objects.ToArray();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(MonoBehaviour b) => behaviours.Add(b);

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, now + delay));

        internal static void ScheduleInvoke(MonoBehaviour b, string method, float delay) => invokes.Add((b, method, now + delay));

        /// <summary>Awake, then OnEnable when enabled: what a script gets when its object first turns active.</summary>
        internal static void Wake(Component c)
        {
            if (loading || !(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awake)
            {
                b.awake = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        /// <summary>An object turned active or inactive in the hierarchy: its scripts and those of its
        /// children that follow it get OnEnable or OnDisable; deactivation stops their coroutines.</summary>
        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (active) Wake(b);
                else
                {
                    foreach (Coroutine co in b.coroutines) co.done = true;
                    b.coroutines.Clear();
                    if (b.awake && b.enabled) Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.gameObject.destroyed) ActiveChanged(child.gameObject, active);
        }

        internal static void Call(Component c, string method)
        {
            MethodInfo m = MonoBehaviour.FindMethod(c.GetType(), method);
            if (m != null) Call(c, m, null);
        }

        /// <summary>Runs a script's method; as in Unity, an exception is logged and play goes on.</summary>
        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour b) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            now += Time.deltaTime;
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            for (fixedTime += Time.deltaTime; fixedTime + 1e-6 >= FixedTime; fixedTime -= FixedTime)
                foreach (MonoBehaviour b in live)
                    if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            foreach (GameObject go in Objects())
                if (go.activeInHierarchy && go.GetComponent<Rigidbody>() is Rigidbody body) body.Step(Time.deltaTime);
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var (target, method, at) in invokes.ToArray())
                if (now + 1e-6 >= at)
                {
                    invokes.Remove((target, method, at));
                    if (!target.destroyed) Call(target, method);
                }
            foreach (MonoBehaviour b in live)
            {
                foreach (Coroutine co in b.coroutines.ToArray())
                    if (co.Ready) co.Step();
                b.coroutines.RemoveAll(co => co.done);
            }
            foreach (MonoBehaviour b in live)
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            foreach (var entry in destroys.ToArray())
                if (now + 1e-6 >= entry.at)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.target);
                }
            if (pendingLevel != null) Load();
        }

        static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour b && b.awake && b.isActiveAndEnabled) Call(b, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else target.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b)
                {
                    b.coroutines.Clear();
                    behaviours.Remove(b);
                }
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Unload()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            destroys.Clear();
            invokes.Clear();
        }

        /// <summary>Replaces the scene: the old one is destroyed, the builder makes the new one, then
        /// its active objects wake in the order it made them.</summary>
        static void Load()
        {
            string name = pendingLevel;
            pendingLevel = null;
            Unload();
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (GameObject go in Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b && !b.awake) Wake(b);
        }
    }
}
