// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
// Engine is the host's handle: it keeps the scene's objects and runs them one fixed frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)(Engine.inFixed ? Engine.fixedTime : Engine.time); } }
        /// <summary>
        /// Each frame lasts exactly FrameTime times timeScale, where Unity measures real time; in
        /// fixed steps it is fixedDeltaTime as in Unity.
        /// </summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
        /// <summary>
        /// Always FrameTime, since no real clock is read.
        /// </summary>
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedTime { get { return (float)Engine.fixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static event Action Resetting;
        public static readonly List<GameObject> PointerOverUI = new List<GameObject>();
        public static readonly List<Exception> Exceptions = new List<Exception>(); // what the scripts threw since Reset

        internal struct Invocation { public MonoBehaviour target; public string name; public double at; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static double time, fixedTime;
        internal static bool inFixed;
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (go) yield return go;
        }

        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            pendingDestroy = new List<Object>();
            pendingStart = new List<MonoBehaviour>();
            invokes = new List<Invocation>();
            coroutines = new List<Coroutine>();
            time = fixedTime = 0;
            inFixed = false;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Physics.contacts.Clear();
            Input.Clear();
            Exceptions.Clear();
            PointerOverUI.Clear();
        }

        public static void Frame()
        {
            Time.frameCount++;
            time += FrameTime * Time.timeScale;
            Input.BeginFrame();
            RunStarts();
            // No maximumDeltaTime cap as in Unity: every fixed step owed to scaled time runs here,
            // however many.
            while (Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixed = true;
                ForEachBehaviour("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunCoroutines(Coroutine.Wait.Fixed);
                inFixed = false;
            }
            RunStarts();
            ForEachBehaviour("Update");
            RunCoroutines(Coroutine.Wait.Frame);
            Invocation[] due = invokes.Where(i => i.at <= time).OrderBy(i => i.at).ToArray();
            invokes.RemoveAll(i => i.at <= time);
            foreach (Invocation i in due)
                if (i.target) Send(i.target, i.name);
            ForEachBehaviour("LateUpdate");
            RunCoroutines(Coroutine.Wait.EndOfFrame);
            coroutines.RemoveAll(c => c.done || !c.owner);
            FlushDestroys();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
        }

        public static void Tap(Vector2 position) { Input.tap = position; }

        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        public static bool Click(GameObject target)
        {
            bool any = false;
            if (target.activeInHierarchy)
                foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>())
                {
                    any = true;
                    Guard(() => h.OnPointerClick(new PointerEventData(EventSystem.current)));
                }
            return any;
        }

        public static void Drag(GameObject target, float dx)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            foreach (IBeginDragHandler h in target.GetComponents<IBeginDragHandler>()) Guard(() => h.OnBeginDrag(data));
            data.position = new Vector2(dx, 0f);
            foreach (IDragHandler h in target.GetComponents<IDragHandler>()) Guard(() => h.OnDrag(data));
            foreach (IEndDragHandler h in target.GetComponents<IEndDragHandler>()) Guard(() => h.OnEndDrag(data));
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in AllGameObjects())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Send(b, "OnApplicationPause", paused);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception ex) { LogException(ex); }
        }

        internal static void LogException(Exception ex) { Exceptions.Add(ex); Console.Error.WriteLine("[Exception] " + ex); }

        // Messages: the most derived declaration of the name (public or private, base classes included) with at most one parameter.
        internal static void Send(Object target, string name, object arg = null)
        {
            System.Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (System.Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != null; t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception ex) { LogException(ex is TargetInvocationException t ? t.InnerException : ex); }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (GameObject go in objects.ToArray())
                if (go && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b && b.started && b.onEnabled && b) Send(b, message);
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> list = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour b in list)
                    if (b && !b.started && b.onEnabled)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            }
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            foreach (Coroutine c in coroutines.FindAll(c => c.Ready(phase))) c.Step();
        }

        // Brings the behaviours under root in line with their activity: Awake and OnEnable for the whole batch, OnDisable, coroutines stopped.
        internal static void Refresh(GameObject root)
        {
            foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true)) Refresh(b);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (!b || b.destroying) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!active) coroutines.ForEach(c => { if (c.owner == (object)b) c.done = true; });
            bool on = b.enabledSelf && b.gameObject.activeInHierarchy;
            if (on == b.onEnabled || !b) return;
            b.onEnabled = on;
            Send(b, on ? "OnEnable" : "OnDisable");
            if (on && !b.started) pendingStart.Add(b);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy;
                pendingDestroy = new List<Object>();
                foreach (Object o in list)
                    if (o is GameObject go) DestroyObject(go);
                    else if (o is Component c) DestroyComponent(c);
                    else o.destroyed = true;
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            MonoBehaviour[] all = go.GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour b in all)
                if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
            foreach (MonoBehaviour b in all)
                if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) Drop(t.gameObject);
        }

        static void Drop(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) Forget(c);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform) return;
            if (c is MonoBehaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == (object)c);
            coroutines.ForEach(r => { if (r.owner == (object)c) r.done = true; });
        }
    }
}
