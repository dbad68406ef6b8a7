// Stand-in for the Unity engine's player loop: scenes, MonoBehaviour messages, coroutines, destroys, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Scene name -> builder that makes the scene's objects (Placeholder.Create, AddComponent).
        public static readonly Dictionary<string, Action> SceneTable = new Dictionary<string, Action>();
        // Exceptions thrown by game callbacks; they are logged and the frame goes on, as in Unity.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static int FrameCount { get; private set; }
        public static bool IsQuit { get; internal set; }

        internal const int AssetScene = -1, KeptScene = 0;
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> _routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> _pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static string _activeScene = "";
        static int _sceneId = 1, _building;
        static MainThreadContext _mainThread;
        static string _pendingScene;
        static AsyncOperation _pendingOp;

        internal static int NewObjectScene { get { return _building != 0 ? _building : _sceneId; } }

        public static void Reset(string dataFolder)
        {
            foreach (var g in _objects.ToArray())
                if (g._transform._parent == null) DestroyNow(g);
            _objects.Clear();
            _behaviours.Clear();
            _routines.Clear();
            _pendingDestroys.Clear();
            _pendingScene = null;
            _pendingOp = null;
            _activeScene = "";
            _sceneId = 1;
            _building = 0;
            FrameCount = 0;
            IsQuit = false;
            Time.Reset();
            Input.Reset();
            Resources._cache.Clear();
            Random.InitState(Environment.TickCount);
            Application.Reset(dataFolder);
            PlayerPrefs.Load(Path.Combine(dataFolder, "PlayerPrefs.json"));
            Exceptions.Clear();
            SynchronizationContext.SetSynchronizationContext(_mainThread = new MainThreadContext());
        }

        public static void LoadFirstScene(string name)
        {
            QueueLoad(name, null);
            LoadPending();
        }

        /// <summary>
        /// This loop has no FixedUpdate, physics or rendering step, all of which Unity's player
        /// loop has.
        /// </summary>
        public static void Frame()
        {
            Input.BeginFrame();
            if (_pendingScene != null) LoadPending();
            var list = _behaviours.ToArray();
            foreach (var b in list)
                if (Live(b) && !b._started) CallStart(b);
            foreach (var b in list)
            {
                if (Live(b) && !b._started) CallStart(b);
                if (Live(b)) Call(b, Msgs(b).Update, null);
            }
            RunRoutines(false);
            _mainThread.Run();
            foreach (var b in list)
                if (Live(b) && b._started) Call(b, Msgs(b).LateUpdate, null);
            RunRoutines(true);
            ProcessDestroys();
            Time.Step();
            FrameCount++;
            Input.EndFrame();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        public static void SetFocus(bool focus)
        {
            foreach (var b in _behaviours.ToArray())
                if (Live(b)) Call(b, Msgs(b).OnApplicationFocus, new object[] { focus });
        }

        static bool Live(Behaviour b) { return b._awoken && b.isActiveAndEnabled; }

        // Scenes

        internal static void QueueLoad(string name, AsyncOperation op)
        {
            _pendingScene = name;
            _pendingOp = op;
        }

        static void LoadPending()
        {
            string name = _pendingScene;
            var op = _pendingOp;
            _pendingScene = null;
            _pendingOp = null;
            foreach (var g in _objects.ToArray())
                if (g._transform._parent == null && g._scene > KeptScene) DestroyNow(g);
            _activeScene = name;
            Debug.Log("[Scene] " + name + " loaded at frame " + FrameCount);
            _building = ++_sceneId;
            Action build;
            if (SceneTable.TryGetValue(name, out build))
            {
                try { build(); }
                catch (Exception e) { Report(e); }
            }
            else Report(new InvalidOperationException("Scene '" + name + "' is not in EngineLoop.SceneTable"));
            _building = 0;
            // Like a scene load: every object exists before the first Awake.
            foreach (var g in _objects.ToArray())
                if (g._scene == _sceneId && g._transform._parent == null && g.activeInHierarchy) ActivateTree(g);
            // The whole load completes in one step here, while an async load in Unity can span
            // several frames with growing progress.
            if (op != null) op.isDone = true;
        }

        static bool IsBuilding(GameObject g) { return _building != 0 && g._transform.root._go._scene == _building; }

        // Lifecycle

        sealed class Messages
        {
            internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus;
        }

        static readonly Dictionary<Type, Messages> _messages = new Dictionary<Type, Messages>();

        static Messages Msgs(Behaviour b)
        {
            var t = b.GetType();
            Messages m;
            if (_messages.TryGetValue(t, out m)) return m;
            Func<ParameterInfo[], bool> none = ps => ps.Length == 0;
            // Only these eight messages are ever called. Other messages Unity sends, such as
            // FixedUpdate, OnApplicationPause or OnApplicationQuit, never run here.
            m = new Messages
            {
                Awake = Find(t, "Awake", none), OnEnable = Find(t, "OnEnable", none), Start = Find(t, "Start", none),
                Update = Find(t, "Update", none), LateUpdate = Find(t, "LateUpdate", none), OnDisable = Find(t, "OnDisable", none),
                OnDestroy = Find(t, "OnDestroy", none),
                OnApplicationFocus = Find(t, "OnApplicationFocus", ps => ps.Length == 1 && ps[0].ParameterType == typeof(bool)),
            };
            return _messages[t] = m;
        }

        // The most derived declaration; invoking it dispatches virtually, so an override runs once.
        static MethodInfo Find(Type type, string name, Func<ParameterInfo[], bool> fits)
        {
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && fits(m.GetParameters())) return m;
            return null;
        }

        // A method taking no parameter, or one that accepts value.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            return Find(type, name, ps => ps.Length == 0 || ps.Length == 1
                && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)));
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            Exceptions.Add(e);
        }

        static void CallStart(Behaviour b)
        {
            b._started = true;
            var r = Call(b, Msgs(b).Start, null) as IEnumerator;
            if (r != null && b is MonoBehaviour mb && Live(b)) mb.StartCoroutine(r);
        }

        // Awake once (also for a disabled behaviour), then OnEnable if enabled on an active object.
        internal static void Activate(Behaviour b)
        {
            if (IsBuilding(b._go)) return;
            if (!b._awoken) { b._awoken = true; Call(b, Msgs(b).Awake, null); }
            if (b._enabled && !b._enableCalled && !b._destroyed && b._go.activeInHierarchy)
            {
                b._enableCalled = true;
                Call(b, Msgs(b).OnEnable, null);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b._enableCalled) return;
            b._enableCalled = false;
            Call(b, Msgs(b).OnDisable, null);
        }

        internal static void Transition(GameObject g, bool before)
        {
            bool after = g.activeInHierarchy;
            if (after && !before) ActivateTree(g);
            else if (before && !after) Deactivate(g);
        }

        static void ActivateTree(GameObject g)
        {
            foreach (var c in g._components.ToArray())
            {
                if (!g.activeInHierarchy) return;
                if (c is Behaviour b && !b._destroyed) Activate(b);
            }
            foreach (var t in g._transform._children.ToArray())
                if (t._go.activeInHierarchy) ActivateTree(t._go);
        }

        // Deactivation fires OnDisable and ends the coroutines, as in Unity.
        static void Deactivate(GameObject g)
        {
            foreach (var c in g._components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                Disable(b);
                (b as MonoBehaviour)?.StopAllCoroutines();
            }
            foreach (var t in g._transform._children.ToArray())
                if (t._go._activeSelf) Deactivate(t._go);
        }

        // Destroy

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                Kill(g);
                g._transform._parent?._children.Remove(g._transform);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component; destroy its GameObject instead.");
            else if (o is Component c)
            {
                KillComponent(c, c._go.activeInHierarchy);
                c._go._components.Remove(c);
            }
            else o._destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g._components.ToArray()) KillComponent(c, false);
            foreach (var t in g._transform._children.ToArray()) Kill(t._go);
            g._destroyed = true;
        }

        static void KillComponent(Component c, bool active)
        {
            if (c is Behaviour b)
            {
                if (active) Disable(b);
                (b as MonoBehaviour)?.StopAllCoroutines();
                if (b._awoken) Call(b, Msgs(b).OnDestroy, null);
            }
            c._destroyed = true;
        }

        static void ProcessDestroys()
        {
            Predicate<KeyValuePair<Object, double>> isDue = p => p.Value <= Time._time + 1e-6;
            var due = _pendingDestroys.FindAll(isDue);
            _pendingDestroys.RemoveAll(isDue);
            foreach (var p in due) DestroyNow(p.Key);
            _objects.RemoveAll(g => g._destroyed);
            _behaviours.RemoveAll(b => b._destroyed);
            _routines.RemoveAll(c => c._done);
        }

        // Coroutines

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var co in _routines.ToArray())
            {
                if (co._done) continue;
                if (co._owner._destroyed || !co._owner._go.activeInHierarchy) co.Stop();
                else if (Ready(co, endOfFrame)) { co._wait = null; Step(co); }
            }
        }

        // Like Unity's main-thread context: work posted to it (task continuations scheduled with
        // TaskScheduler.FromCurrentSynchronizationContext) runs in the frame loop.
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly Queue<KeyValuePair<SendOrPostCallback, object>> _posted = new Queue<KeyValuePair<SendOrPostCallback, object>>();

            /// <summary>
            /// Send is not overridden, so the base class runs that work at once on the calling
            /// thread. Unity's context runs it on the main thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (_posted) _posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            internal void Run()
            {
                KeyValuePair<SendOrPostCallback, object>[] work;
                lock (_posted) { work = _posted.ToArray(); _posted.Clear(); }
                foreach (var w in work) w.Key(w.Value);
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co._wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || FrameCount <= co._waitFrame) return false;
            if (w is WaitForSeconds) return Time._time >= co._until - 1e-6;
            if (w is Coroutine c) return c._done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested until it ends.
        internal static void Step(Coroutine co)
        {
            while (!co._done)
            {
                var top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.Stop(); return; }
                if (co._done) return;
                if (!more)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0) co.Stop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co._stack.Push(nested); continue; }
                if (y is Coroutine c && c._done) continue;
                co._wait = y;
                co._waitFrame = FrameCount;
                if (y is WaitForSeconds w) co._until = Time._time + w._seconds;
                return;
            }
        }
    }
}
