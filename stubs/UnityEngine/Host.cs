// Stand-in for the Unity engine (not Unity itself): the host side that runs frames at a fixed
// step (physics and trigger messages, Start, Update, coroutines, Invoke, destroys, scene loads),
// and the static services the scripts call (Time, Input, Application, Resources, SceneManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FixedStep = 0.02f;

        /// <summary>Exceptions thrown by the scripts' callbacks, logged as Unity's console would.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested;
        internal static readonly string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int buildingPrefab;
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static string pendingScene;

        internal class Invocation { public MonoBehaviour owner; public string method; public double due; }

        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Resources.cache.Clear();
            keysNow.Clear();
            keysNext.Clear();
            Errors.Clear();
            Physics.contacts.Clear();
            pendingScene = null;
            SceneManager.activeScene = "";
            Time.Reset();
            QuitRequested = false;
            // The random seed is fixed at 1, so each reset repeats the same numbers, unlike Unity,
            // which seeds differently on each launch.
            Random.InitState(1);
        }

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            buildingPrefab++;
            try
            {
                var root = new GameObject(name);
                build?.Invoke(root);
                return root;
            }
            finally { buildingPrefab--; }
        }

        public static void PressKey(KeyCode key) => keysNext.Add(key);

        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static void Run(float seconds) => Frames((int)Math.Ceiling(seconds / FixedStep - 1e-4));

        /// <summary>
        /// Each frame advances exactly FixedStep, scaled, and runs FixedUpdate at most once, unlike
        /// Unity, whose frame length varies and which may run FixedUpdate several times or not at
        /// all in one frame.
        /// </summary>
        public static void Frame()
        {
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();
            Time.Advance(FixedStep);
            RunStarts();
            if (Time.timeScale > 0)
            {
                CallAll("FixedUpdate");
                Physics.Step();
            }
            CallAll("Update");
            RunCoroutines();
            RunInvokes();
            CallAll("LateUpdate");
            EndOfFrame();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

        static IEnumerable<MonoBehaviour> Running() =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                  .Where(b => b.enabled && b.awoken && !b.destroyed);

        static void RunStarts()
        {
            foreach (var b in Running().Where(b => !b.started).ToList())
            {
                if (b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                CallMessage(b, "Start", null, false);
            }
        }

        static void CallAll(string message)
        {
            foreach (var b in Running().Where(b => b.started).ToList())
                if (!b.destroyed && b.isActiveAndEnabled) CallMessage(b, message, null, false);
        }

        internal static void AwakeTree(GameObject g)
        {
            if (g.isAsset || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) AwakeComponent(c);
            foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void AwakeComponent(Component c)
        {
            if (c.awoken || c.go.isAsset) return;
            c.awoken = true;
            // No OnEnable message follows Awake in this stub, unlike Unity, which sends it to each
            // enabled behaviour right after Awake.
            if (c is MonoBehaviour b) CallMessage(b, "Awake", null, false);
        }

        static MethodInfo[] Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                   .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>
        /// Calls the named method on one behaviour, with the argument where it takes one. A message
        /// from the loop logs what it throws; a SendMessage from a script lets it through.
        /// </summary>
        internal static bool CallMessage(MonoBehaviour b, string name, object arg, bool rethrow)
        {
            var candidates = Find(b.GetType(), name);
            MethodInfo m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                           ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                if (rethrow) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Log(e.InnerException);
            }
            return true;
        }

        internal static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("[engine] " + e.GetType().Name + ": " + e.Message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, frame = Time.frameCount };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (c.frame == Time.frameCount || Time.timeAsDouble < c.resumeAt - 1e-6 || (c.waitFor != null && !c.waitFor.done)) continue;
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => Time.timeAsDouble >= i.due - 1e-6).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) CallMessage(i.owner, i.method, null, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.timeAsDouble + delay));

        static void EndOfFrame()
        {
            foreach (var d in destroys.Where(d => Time.timeAsDouble >= d.due - 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                foreach (var g in Live().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(g);
                SceneManager.activeScene = pendingScene;
                pendingScene = null;
            }
            objects.RemoveAll(g => g.destroyed);
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy message, unlike Unity, which calls them on
        /// each destroyed behaviour.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                foreach (var c in g.components) c.destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// Instantiate: copies a game object's hierarchy (or a component's), pointing the copy's
        /// references into its own hierarchy at the copy; an asset is copied as it is.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CopyAsset();
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Remap((Component)pair.Value, map);
            copy.transform.SetParent(parent, false);
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)c.CopyAsset();
                cc.go = copy;
                cc.awoken = cc.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (v is Array a && !f.IsInitOnly)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                        f.SetValue(c, na);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && !f.IsInitOnly)
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e);
                        f.SetValue(c, nl);
                    }
                }
            }
            c.OnCopied(map);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double resumeAt;
        internal Coroutine waitFor;
        internal int frame;
        internal bool done;

        internal bool Runs(IEnumerator routine) => stack.Contains(routine);

        internal void Step()
        {
            frame = Time.frameCount;
            waitFor = null;
            resumeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Host.Log(e); done = true; return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: resumeAt = Time.timeAsDouble + w.seconds; return;
                    case IEnumerator nested: stack.Push(nested); continue;
                    case Coroutine other: waitFor = other; return;
                    default: return;
                }
            }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static double timeAsDouble => now;
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        internal static void Reset() { now = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            now += deltaTime;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keysNow.Contains(key);
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape exists as a key here, unlike Unity's full KeyCode list.
        /// </summary>
        None, Escape
    }

    public static class Application
    {
        /// <summary>
        /// The save folder is the working directory here, unlike Unity, which gives a
        /// per-application user data folder.
        /// </summary>
        public static string persistentDataPath = Directory.GetCurrentDirectory();
        /// <summary>
        /// targetFrameRate and vSyncCount are only stored in this stub; frames run at FixedStep
        /// whatever they hold, whereas Unity applies them to rendering.
        /// </summary>
        public static int targetFrameRate = -1;
        /// <summary>
        /// Quit only raises QuitRequested and frames keep running, unlike a built Unity player,
        /// which closes.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Resources
    {
        /// <summary>A placeholder file under Assets/Resources gives a blank prefab of that name.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(Host.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir) || !Directory.EnumerateFiles(dir, file + ".*").Any()) return null;
            string key = path.Replace('\\', '/');
            if (!cache.TryGetValue(key, out var asset))
                cache[key] = asset = Host.Prefab(file, null);
            return asset;
        }

        /// <summary>
        /// Assets made here are blank GameObjects, so asking for any other type gives null, unlike
        /// Unity, which loads the typed asset.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";

        /// <summary>
        /// A scene load only renames the active scene and destroys root objects that are not kept;
        /// no objects of the new scene are created, unlike Unity.
        /// </summary>
        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>Takes effect at the end of the frame: objects not kept are destroyed.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
    }
}
