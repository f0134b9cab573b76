// Stand-in for the Unity engine: the player loop that runs the scripts (lifecycle, coroutines, Invoke, destroy, scene loads)
// and each fixed step's physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat, int frame)> invokes = new();
        static readonly List<(Object obj, float at)> destroyQueue = new();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static bool inFrame;
        internal static bool quit;
        internal static string pendingLevel; internal static bool pendingAdditive; internal static AsyncOperation pendingOp;

        /// <summary>Seconds of game time per frame in RunFrames/RunUntil.</summary>
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested => quit;

        // ---- driving the loop ----
        public static void Step() => Step(FrameTime);
        public static void Step(float dt)
        {
            inFrame = true;
            try { Frame(dt); }
            finally { inFrame = false; }
        }
        public static void RunFrames(int frames) { for (int i = 0; i < frames && !quit; i++) Step(); }
        /// <summary>Steps frames (sleeping 1 ms between them so background work goes on) until done() or timeout real seconds.</summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10f)
        {
            var sw = Stopwatch.StartNew();
            while (!done())
            {
                if (quit || sw.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Step(); Thread.Sleep(1);
            }
            return true;
        }
        /// <summary>Runs in real time at Application.targetFrameRate (60 if unset) until Application.Quit.</summary>
        public static void Run()
        {
            double last = clock.Elapsed.TotalSeconds;
            while (!quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                Step((float)(now - last)); last = now;
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                double wait = 1.0 / fps - (clock.Elapsed.TotalSeconds - now);
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }
        /// <summary>Destroys every object and resets time, invokes and the quit flag (for tests).</summary>
        public static void Reset()
        {
            for (int round = 0; round < 3 && objects.Any(g => !g.destroyed); round++)   // and what a script's OnDestroy made
                foreach (var g in objects.ToArray()) if (g.transform.parent == null) g.DestroyNow();
            objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            quit = false; pendingLevel = null; pendingOp = null;
            Time.Reset();
            Application.SetLoaded("");
        }
        /// <summary>Sends OnApplicationPause(paused) and OnApplicationFocus(!paused) to every running script, as the device does.</summary>
        public static void Pause(bool paused)
        {
            foreach (var m in Live()) { Invoke(m, "OnApplicationPause", paused, true); Invoke(m, "OnApplicationFocus", !paused, true); }
        }
        internal static float RealTime => (float)clock.Elapsed.TotalSeconds;

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.building && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour m && m.enabled && !m.destroyed && m.awoken) yield return m;
        }
        static bool Alive(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (var m in Live()) if (!m.started && Alive(m)) { m.started = true; var r = Call(m, "Start"); if (r is IEnumerator e) StartCoroutine(m, e, null); }
            float fixedDt = Time.fixedDeltaTime, frameDt = Time.deltaTime;
            while (Time.fixedTime + fixedDt <= Time.time)
            {
                Time.fixedTime += fixedDt; Time.deltaTime = fixedDt;
                foreach (var m in Live()) if (m.started && Alive(m)) Call(m, "FixedUpdate");
                Physics.Simulate(fixedDt);
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            Time.deltaTime = frameDt;
            foreach (var m in Live()) if (m.started && Alive(m)) Call(m, "Update");
            RunInvokes();
            Resume(ReadyAfterUpdate);
            foreach (var m in Live()) if (m.started && Alive(m)) Call(m, "LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            Input.EndFrame();
            for (int i = 0; i < destroyQueue.Count; i++)
                if (destroyQueue[i].at <= Time.time) { var o = destroyQueue[i].obj; destroyQueue.RemoveAt(i--); if (o) o.DestroyNow(); }
            if (pendingLevel != null && (pendingOp == null || pendingOp.allowSceneActivation)) LoadLevelNow();
            else if (pendingOp != null) pendingOp.progress = 0.9f;
        }

        // ---- script calls by reflection ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new();
        static MethodInfo[] Methods(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
                list.AddRange(b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())));
            return methods[(t, name)] = list.ToArray();
        }
        internal static bool HasMethod(object target, string name) => Methods(target.GetType(), name).Length > 0;
        /// <summary>Calls a parameterless engine message (Awake, Start, Update...) if the script has it; exceptions are logged.</summary>
        internal static object Call(Component c, string name)
        {
            var m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Run(m, c, null);
        }
        /// <summary>Calls a named method with or without one argument (SendMessage, Invoke, StartCoroutine(string)).</summary>
        internal static object Invoke(object target, string name, object value, bool hasValue)
        {
            var all = Methods(target.GetType(), name);
            var m = all.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? all.FirstOrDefault();
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                object v = value;
                if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                else if (v != null && !pt.IsInstanceOfType(v)) { try { v = Convert.ChangeType(v, pt); } catch { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong parameter type"); return null; } }
                args = new[] { v };
            }
            return Run(m, target, args);
        }
        static object Run(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            owner.coroutines.Add(co);
            routines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e, co.owner); more = false; }
            if (co.done) return;
            if (!more) { co.Stop(); foreach (var w in routines.Where(r => r.wait == co).ToList()) Advance(w); return; }
            object y = co.routine.Current;
            co.frame = Time.frameCount;
            if (y is WaitForSeconds s) co.resumeAt = Time.time + s.seconds;
            else if (y is IEnumerator e) y = StartCoroutine(co.owner, e, null);
            co.wait = y;
            if (y is Coroutine c && c.done) Advance(co);
        }
        static bool ReadyAfterUpdate(Coroutine c) => c.wait switch
        {
            WaitForEndOfFrame or WaitForFixedUpdate => false,
            Coroutine n => n.done,
            _ when Time.frameCount <= c.frame => false,
            WaitForSeconds => Time.time >= c.resumeAt,
            WWW w => w.isDone,
            AsyncOperation a => a.isDone,
            _ => true,
        };
        static void Resume(Func<Coroutine, bool> ready) { foreach (var c in routines.ToArray()) if (!c.done && ready(c)) Advance(c); }
        internal static void Remove(Coroutine c) => routines.Remove(c);

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour m, string method, float time, float repeat)
        {
            if (!HasMethod(m, method)) { Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add((m, method, Time.time + time, repeat, Time.frameCount));
        }
        internal static void CancelInvoke(MonoBehaviour m, string method) => invokes.RemoveAll(i => i.owner == (object)m && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour m, string method) => invokes.Any(i => i.owner == (object)m && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.time || i.frame >= Time.frameCount) continue;
                int k = invokes.IndexOf(i);
                if (k < 0) continue;
                if (i.repeat > 0f) invokes[k] = (i.owner, i.method, i.at + i.repeat, i.repeat, i.frame); else invokes.RemoveAt(k);
                if (i.owner) Invoke(i.owner, i.method, null, false);
            }
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o) { if (inFrame) destroyQueue.Add((o, 0f)); else o.DestroyNow(); }
        internal static void DestroyLater(Object o, float t) => destroyQueue.Add((o, Time.time + t));
        internal static void Forget(Component c)
        {
            if (c is not MonoBehaviour m) return;
            m.StopAllCoroutines();
            invokes.RemoveAll(i => i.owner == (object)m);
        }
        internal static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || g.building || (!includeInactive && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
            .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));

        // ---- scene loads ----
        static void LoadLevelNow()
        {
            string name = pendingLevel; bool additive = pendingAdditive; var op = pendingOp;
            pendingLevel = null; pendingOp = null;
            if (!additive)
                foreach (var g in objects.ToArray())
                    if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) g.DestroyNow();
            Application.SetLoaded(name);
            // An unknown scene name has already cleared the old scene by this point, so an empty
            // scene is loaded; Unity instead logs an error and keeps the current scene.
            if (Application.scenes.TryGetValue(name, out var build))
            {
                try { build(); } catch (Exception e) { Debug.LogException(e); }
            }
            else Debug.LogWarning("Scene '" + name + "' has no builder in Application.scenes: loaded as an empty scene.");
            Time.timeSinceLevelLoad = 0f;
            // An asynchronous load finishes inside this one call, so progress goes straight to 1;
            // Unity loads in the background and raises progress along the way.
            if (op != null) { op.progress = 1f; op.isDone = true; }
            foreach (var m in Live()) if (Methods(m.GetType(), "OnLevelWasLoaded").Length > 0) Invoke(m, "OnLevelWasLoaded", Application.loadedLevel, true);
        }
        internal static void RequestLevel(string name, bool additive, AsyncOperation op)
        {
            pendingLevel = name; pendingAdditive = additive; pendingOp = op;
            if (!inFrame && op == null) LoadLevelNow();
        }

        // ---- Instantiate: copies the fields Unity serializes; references into the copied tree are remapped ----
        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform ft) { ((Transform)to).CopyFrom(ft); return; }
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && !f.GetCustomAttributes().Any(a => a.GetType().Name == "SerializeField")) continue;
                    if (engineType) { f.SetValue(to, Remap(f.GetValue(from), map)); continue; }
                    if (Copy(f.GetValue(from), map, 0, out var v)) f.SetValue(to, v);
                }
        }
        static object Remap(object v, Dictionary<object, object> map) => v != null && map.TryGetValue(v, out var n) ? n : v;
        static bool Copy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            // A null string, array, list or nested object stays null in the copy; Unity's
            // serializer gives back an empty string, array or list, or a new instance of a
            // serializable class.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (v is Object) { result = Remap(v, map); return true; }
            var t = v.GetType();
            if (depth > 7) return false;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v; var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, depth + 1, out var e)) n.SetValue(e, i);
                result = n; return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) l.Add(Copy(x, map, depth + 1, out var e) ? e : null);
                result = l; return true;
            }
            if (t.Assembly == typeof(Object).Assembly) return true;
            // Any class with the runtime's serializable mark is copied here, Dictionary included,
            // though Unity's serializer does not store dictionaries.
            if (!t.IsSerializable && !t.IsValueType) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // The copy keeps the value's runtime type; Unity serializes a plain field by its
            // declared type, so a subclass instance would come back as the base type.
            var copy = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
            // Nested values copy every instance field, including private, readonly and
            // NonSerialized ones, while Unity applies its public-or-SerializeField rule at every
            // level.
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Copy(f.GetValue(v), map, depth + 1, out var e)) f.SetValue(copy, e);
            result = copy; return true;
        }
    }
}
