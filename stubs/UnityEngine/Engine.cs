// Stand-in for the Unity player itself (not Unity API): the host entry that runs the frame loop, loads registered scenes and makes
// blank placeholder objects where a scene or prefab would supply them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Folder that Resources.Load reads.</summary>
        public static string ResourcesRoot = "Resources";
        /// <summary>Game time of one frame.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>How many times faster than wall time the frames run (a frame lasts at least FrameTime / Speed).</summary>
        public static float Speed = 10f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> sceneLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static List<MonoBehaviour> sceneAwakening; // while a scene is built: its behaviours, woken once it is complete
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        /// <summary>What SceneManager.LoadScene(Async)(name) runs to create that scene's objects; as in Unity, their Awake and
        /// OnEnable run once the whole scene is built.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            var clock = Stopwatch.StartNew();
            Time.Advance(FrameTime);
            while (sceneLoads.Count > 0 && sceneLoads[0].op.allowSceneActivation)
            {
                var (name, mode, op) = sceneLoads[0];
                sceneLoads.RemoveAt(0);
                LoadScene(name, mode);
                op.Finish();
            }
            foreach (var mb in behaviours.ToList())
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours.ToList()) if (mb.started && Runs(mb)) Call(mb, "Update");
            foreach (var i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at) continue;
                invokes.Remove(i);
                var m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Guard(() => m.Invoke(i.owner, null));
            }
            ResumeCoroutines(false);
            foreach (var mb in behaviours.ToList()) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            // Rendering: each enabled camera hands its (blank) image to OnRenderImage of the behaviours beside it.
            foreach (var mb in behaviours.ToList())
                if (mb.started && Runs(mb) && mb.go.GetComponent<Camera>() is Camera cam && cam.enabled && FindMethod(mb.GetType(), "OnRenderImage", 2) is MethodInfo m)
                    Guard(() => m.Invoke(mb, new object[] { new RenderTexture(Screen.width, Screen.height, 0), null }));
            ResumeCoroutines(true);
            foreach (var d in destroyQueue.ToList())
                if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            var rest = FrameTime / Speed - clock.Elapsed.TotalSeconds;
            if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
        }

        /// <summary>Runs frames until done() holds (checked before each frame) or maxFrames ran; returns done().</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Step();
            return done();
        }

        /// <summary>Destroys every object and forgets coroutines, invokes, pending loads and loaded assets (registered scenes stay).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); sceneLoads.Clear();
            Resources.cache.Clear();
            Time.Reset();
            SceneManager.active = new Scene("");
        }

        /// <summary>How many levels of references a blank placeholder gets filled (a deep UI prefab needs more).</summary>
        public static int BlankDepth = 3;

        /// <summary>A GameObject holding component T, its null serialized Component/GameObject fields filled with blank objects.</summary>
        public static GameObject CreateBlank<T>(string name = null) where T : Component => CreateBlank(typeof(T), name);
        public static GameObject CreateBlank(Type t, string name) => Blank(new[] { t }, name ?? t.Name, false);
        /// <summary>The same with several components, made inactive, as a scene's object before its fields are set: SetActive(true) runs Awake.</summary>
        public static GameObject CreateBlankInactive(string name, params Type[] types)
        {
            var go = Blank(types, name, true);
            go.activeSelf0 = false;
            go.asset = false;
            return go;
        }

        internal static GameObject Blank(Type[] types, string name, bool asset)
        {
            var go = new GameObject(name) { asset = true };
            // The components RequireComponent adds are filled too, as the prefab would have set theirs (a ScrollRect's content).
            foreach (var t in types) go.AddComponent(t);
            foreach (var c in go.components.ToList()) if (!(c is Transform)) Fill(c, go, BlankDepth);
            go.asset = asset;
            go.ActivationChanged(false, go.activeInHierarchy);
            return go;
        }

        static void Fill(object c, GameObject owner, int depth)
        {
            if (depth <= 0) return;
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!JsonUtility.IsSerialized(f) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract))
                    {
                        // Each in a frame of its own below the owner, as a prefab's references sit somewhere below it: code
                        // hiding a reference's parent (a button's frame) hides that frame, not the owner.
                        var frame = new GameObject(f.Name + "Frame");
                        frame.transform.SetParent(owner.transform, false);
                        var child = new GameObject(f.Name);
                        child.transform.SetParent(frame.transform, false);
                        if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                        var k = child.AddComponent(ft);
                        foreach (var x in child.components.ToList()) if (!(x is Transform)) Fill(x, child, depth - 1);
                        f.SetValue(c, k);
                    }
                    // Unity's serializer never leaves a serialized array or list null: a prefab that sets none holds an empty one.
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    // Unity's serializer always gives a [Serializable] class field (a UnityEvent, a settings class) an instance,
                    // whose own references the prefab sets as well.
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    { var v = Activator.CreateInstance(ft); Fill(v, owner, depth - 1); f.SetValue(c, v); }
                }
        }

        // ---- life cycle ----
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go != null && mb.go.activeInHierarchy;

        internal static void Activate(MonoBehaviour mb)
        {
            if (sceneAwakening != null) { sceneAwakening.Add(mb); return; }
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
        }
        internal static void Deactivate(MonoBehaviour mb)
        {
            if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
            StopCoroutines(mb, c => true);
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            if (methods.TryGetValue((type, name, paramCount), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount && !x.IsGenericMethodDefinition);
            return methods[(type, name, paramCount)] = m;
        }

        // Calls a life-cycle method by name if the class has one; an IEnumerator result runs as a coroutine.
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            Guard(() => { if (m.Invoke(mb, null) is IEnumerator e && mb.go.activeInHierarchy) StartCoroutine(mb, e); });
        }

        // Runs game code; an exception is logged as Unity's console would, and the frame goes on.
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static Component NewComponent(Type t) => (Component)NewObject(t);
        internal static object NewObject(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner && which(c)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.waitFor = y;
                c.readyFrame = Time.frameCount + 1;
                c.readyTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                coroutines.Remove(c); // as in Unity, coroutines resume in the order they yielded
                coroutines.Add(c);
                return;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                bool ready = c.waitFor is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && Time.frameCount >= c.readyFrame && c.waitFor switch
                    {
                        WaitForSeconds _ => Time.time >= c.readyTime,
                        Coroutine k => k.done,
                        AsyncOperation op => op.isDone,
                        _ => true,
                    };
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy and scenes ----
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) { go.activeSelf0 = false; go.ActivationChanged(true, false); }
                    DestroyTree(go);
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case MonoBehaviour mb:
                    if (mb.awoken && mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.awoken) Call(mb, "OnDestroy");
                    StopCoroutines(mb, c => true);
                    mb.go.components.Remove(mb);
                    mb.destroyed = true;
                    break;
                case Component c:
                    c.go?.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb) { if (mb.awoken) Call(mb, "OnDestroy"); StopCoroutines(mb, k => true); }
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (var child in go.transform.children.ToList()) DestroyTree(child.gameObject);
        }

        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var go in objects.ToList())
                    if (!go.destroyed && go.transform.parent == null && !go.keep && !go.asset) DestroyNow(go);
            SceneManager.active = new Scene(name);
            Time.LevelLoaded();
            sceneAwakening = new List<MonoBehaviour>();
            if (scenes.TryGetValue(name, out var build)) Guard(build);
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with Engine.RegisterScene.");
            var woken = sceneAwakening.Distinct().ToList();
            sceneAwakening = null;
            foreach (var mb in woken) if (!mb.destroyed && mb.go.activeInHierarchy) Activate(mb);
        }
    }
}
