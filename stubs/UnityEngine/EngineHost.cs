// Stand-in for Unity's engine (UnityEngine): the engine loop, and the host hooks (not Unity's API) that example/ and tests drive it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static double time, unscaledTime;
        internal static float delta, unscaledDelta;
        internal static int frame;
        static bool endOfFrame;
        internal static HashSet<string> buttons = new HashSet<string>(), nextButtons = new HashSet<string>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static GameObject aimed;
        internal static Action tweenUpdate, tweenReset; // set by the DOTween stand-in

        public static float FrameTime { get; set; } = 0.02f; // game time of one frame, before Time.timeScale
        public static bool QuitRequested { get; set; } // set by Application.Quit
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed && g.tr.par == null).ToArray(); // live roots

        // One frame: Start, Update, tweens, coroutines, LateUpdate, end-of-frame coroutines, due destroys.
        public static void RunFrame()
        {
            frame++;
            // Every frame lasts exactly FrameTime of unscaled time, and FrameTime times timeScale
            // of game time, rather than Unity's measured wall-clock time.
            unscaledDelta = FrameTime;
            delta = FrameTime * Time.timeScale;
            unscaledTime += unscaledDelta;
            time += delta;
            (buttons, nextButtons) = (nextButtons, buttons);
            (keys, nextKeys) = (nextKeys, keys);
            var all = behaviours.ToArray();
            foreach (var mb in all)
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            // A frame here sends no FixedUpdate or OnGUI messages, unlike Unity's player loop.
            foreach (var mb in all) if (Live(mb) && mb.started) Send(mb, "Update");
            tweenUpdate?.Invoke();
            RunRoutines();
            foreach (var mb in all) if (Live(mb) && mb.started) Send(mb, "LateUpdate");
            endOfFrame = true;
            RunRoutines();
            // Due destroys run after the end-of-frame coroutines, whereas Unity destroys objects
            // before rendering and so before WaitForEndOfFrame resumes.
            var due = destroys.Where(p => p.Value <= time + 1e-4).ToList();
            destroys.RemoveAll(p => p.Value <= time + 1e-4);
            foreach (var p in due) DestroyNow(p.Key);
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            endOfFrame = false;
            buttons.Clear();
            keys.Clear();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

        // Input for the next frame only (GetButtonDown, GetKeyDown); an axis keeps its value until set again.
        public static void PressButton(string name) => nextButtons.Add(name);
        public static void PressKey(KeyCode key) => nextKeys.Add(key);
        public static void SetAxis(string name, float value) => axes[name] = value;
        // What a physics raycast now hits (the object needs a Collider); null: nothing.
        public static void Aim(GameObject target) => aimed = target;

        // A pointer click goes to the first object from go upwards with a click handler; a Selectable's only while interactable.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (var t = go.tr; t != null; t = t.par)
                if (t.go.comps.Any(c => c is IPointerClickHandler && Enabled(c)))
                    return Execute<IPointerClickHandler>(t.go, h => h.OnPointerClick(new PointerEventData(EventSystem.current)), true);
            return false;
        }

        // Submit on EventSystem.current's selected object: its Button clicks, by the same rule.
        public static bool Submit()
        {
            var es = EventSystem.current;
            return es != null && Execute<ISubmitHandler>(es.currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(es)), true);
        }

        // Moves the selection along the selected Selectable's explicit navigation.
        public static void Move(MoveDirection dir)
        {
            var es = EventSystem.current;
            if (es != null) Execute<IMoveHandler>(es.currentSelectedGameObject, h => h.OnMove(new AxisEventData(es) { moveDir = dir }));
        }

        public static void PointerEnter(GameObject go) => Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(new PointerEventData(EventSystem.current)));

        // Drops every object at once, sending no messages, and clears time, input, tweens, EventSystem.current and PlayerPrefs' cache.
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); routines.Clear(); destroys.Clear(); EventSystem.systems.Clear();
            time = unscaledTime = 0; delta = unscaledDelta = 0; frame = 0; endOfFrame = false;
            Time.timeScale = 1f; FrameTime = 0.02f; QuitRequested = false;
            buttons.Clear(); nextButtons.Clear(); keys.Clear(); nextKeys.Clear(); axes.Clear(); aimed = null;
            Screen.SetResolution(1920, 1080, true);
            PlayerPrefs.Forget();
            tweenReset?.Invoke();
        }

        static bool Live(MonoBehaviour mb) => mb.live && !mb.destroyed;
        static bool Enabled(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

        // Like Unity's ExecuteEvents: the active, enabled handlers on go; an exception is logged.
        internal static bool Execute<T>(GameObject go, Action<T> call, bool onlyInteractable = false) where T : class
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.comps.ToArray())
            {
                if (!(c is T h) || !Enabled(c) || (onlyInteractable && c is Selectable s && !s.IsInteractable())) continue;
                any = true;
                try { call(h); } catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        // A message method (private or inherited) found by reflection; its exception is logged.
        static object Send(MonoBehaviour mb, string name)
        {
            var key = new KeyValuePair<Type, string>(mb.GetType(), name);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            try { return m?.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.en && !mb.live && !mb.destroyed && mb.go.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.go.activeInHierarchy) return;
            if (mb.en) Activate(mb); else Deactivate(mb);
        }

        // go became active (on) or inactive in the hierarchy: its components and active children follow.
        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.comps.ToArray())
                if (c is MonoBehaviour mb) { if (on) Activate(mb); else { Deactivate(mb); StopRoutines(mb); } }
            foreach (var ch in go.tr.children.ToArray())
                if (ch.go.active) Propagate(ch.go, on);
        }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && (includeInactive || g.activeInHierarchy))
                    foreach (var c in g.comps.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
        }

        internal static void QueueDestroy(Object obj, float t) => destroys.Add(new KeyValuePair<Object, double>(obj, time + t));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Propagate(g, false);
                DestroyTree(g);
                g.tr.Attach(null);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { Deactivate(mb); StopRoutines(mb); if (mb.awoken) Send(mb, "OnDestroy"); }
                c.destroyed = true;
                c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) { StopRoutines(mb); Send(mb, "OnDestroy"); }
                c.destroyed = true;
            }
            g.destroyed = true;
            foreach (var ch in g.tr.children.ToArray()) DestroyTree(ch.go);
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (var c in routines) if (ReferenceEquals(c.owner, mb)) c.done = true;
        }

        static void RunRoutines()
        {
            foreach (var c in routines.ToArray())
                if (!c.done && (c.kind == 2 ? c.waitFor.done : frame >= c.frame && endOfFrame == (c.kind == 1)
                    && (c.realtime ? unscaledTime : time) + 1e-4 >= c.until))
                    Step(c);
            routines.RemoveAll(c => c.done);
        }

        // Runs the routine to its next yield and notes what it waits for.
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                object y = e.Current;
                c.kind = 0; c.frame = frame + 1; c.until = 0; c.realtime = false;
                if (y is WaitForSeconds w) c.until = time + w.seconds;
                else if (y is WaitForSecondsRealtime r) { c.until = unscaledTime + r.seconds; c.realtime = true; }
                else if (y is WaitForEndOfFrame) { c.kind = 1; c.frame = endOfFrame ? frame + 1 : frame; }
                else if (y is Coroutine other) { if (other.done) continue; c.kind = 2; c.waitFor = other; }
                else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                return;
            }
        }
    }
}
