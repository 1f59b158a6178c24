// Stand-in for the Unity player loop, on simulated time. The host side: RunFrames runs frames of a
// given delta, RegisterScene names the code that builds a scene's objects (there are no scene
// files), Reset clears everything for a fresh start. The rest is the engine's own work: Awake and
// OnEnable on activation, Start before the first Update, then FixedUpdate, Update, invokes,
// coroutines, LateUpdate and end-of-frame coroutines; destruction (OnDisable, then OnDestroy for a
// script that woke) and scene loads at the end of a frame; cloning for Instantiate. As in Unity,
// an exception in a script is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
            public bool endOfFrame;
        }

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<Component> deferred;
        static string nextScene;
        static int endOfFrameBegun;

        /// <summary>The name of the scene built last.</summary>
        public static string CurrentScene { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RunFrames(int frames, float delta)
        {
            for (int i = 0; i < frames; i++) Frame(delta);
        }

        /// <summary>Destroys every object, kept ones too, and sets time back to zero.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) if (!o.destroyed && o.transform.parent is null) DestroyNow(o);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            nextScene = null;
            CurrentScene = null;
            endOfFrameBegun = 0;
            Time.Reset();
            Input.EndFrame();
        }

        static void Frame(float delta)
        {
            Time.Advance(delta);
            foreach (MonoBehaviour s in Scripts()) if (!s.started && Live(s)) { s.started = true; Call(s, "Start"); }
            // FixedUpdate runs exactly once per frame here, on the frame's own delta, whereas
            // Unity runs it zero or more times a frame on its fixed timestep.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour s in Scripts()) if (s.started && Live(s)) Call(s, message);
            RunInvokes();
            Resume(false);
            foreach (MonoBehaviour s in Scripts()) if (s.started && Live(s)) Call(s, "LateUpdate");
            endOfFrameBegun = Time.frameCount;
            Resume(true);
            Input.EndFrame();
            Flush();
            if (nextScene != null) LoadScene();
        }

        static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
                if (o.activeInHierarchy) foreach (Component c in o.components) if (c is MonoBehaviour s) scripts.Add(s);
            return scripts;
        }

        static bool Live(MonoBehaviour s) { return s.live && !s.destroyed; }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
            return methods[(type, name)] = found;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        static void Call(MonoBehaviour s, string message)
        {
            MethodInfo method = Method(s.GetType(), message);
            if (method != null && method.GetParameters().Length == 0) Call(s, method, null);
        }

        #region Activation
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour s)) return;
            if (deferred != null) { deferred.Add(s); return; }
            if (!s.awoken) { s.awoken = true; Call(s, "Awake"); }
            if (s.enabled && !s.live && !s.destroyed && s.gameObject.activeInHierarchy) { s.live = true; Call(s, "OnEnable"); }
        }

        internal static void Deactivate(MonoBehaviour s, bool stopRoutines)
        {
            if (s.live) { s.live = false; Call(s, "OnDisable"); }
            if (stopRoutines) routines.RemoveAll(r => r.owner == (object)s);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject o in Subtree(go))
                if (!nowActive || o.activeInHierarchy)
                    foreach (Component c in o.components.ToArray())
                        if (nowActive) Activate(c); else if (c is MonoBehaviour s) Deactivate(s, true);
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> all = new List<GameObject> { go };
            for (int i = 0; i < all.Count; i++) foreach (Transform child in all[i].transform.children) all.Add(child.gameObject);
            return all;
        }
        #endregion

        #region Destruction and scenes
        internal static void Keep(Object obj)
        {
            Transform root = obj is GameObject go ? go.transform : ((Component)obj).transform;
            while (root.parent is object) root = root.parent;
            // The root of any object is kept here; Unity's DontDestroyOnLoad only works on root
            // objects and, given a child, warns and keeps nothing.
            root.gameObject.kept = true;
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed) doomed.Add(obj);
        }

        static void Flush()
        {
            foreach (Object obj in doomed.ToArray()) DestroyNow(obj);
            doomed.Clear();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject o in all) foreach (Component c in o.components) Finish(c);
                foreach (GameObject o in all) { o.destroyed = true; objects.Remove(o); }
                if (go.transform.parent is object) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                Finish(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour s) { Deactivate(s, true); if (s.awoken) Call(s, "OnDestroy"); }
            invokes.RemoveAll(i => i.owner == (object)c);
            c.destroyed = true;
        }

        internal static void RequestScene(string name)
        {
            // A scene name with no builder throws at the call in this stub, whereas Unity logs an
            // error and loads nothing.
            if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
            nextScene = name;
        }

        /// <summary>Destroys the objects not kept, then builds the scene; Awake and OnEnable wait until it is built.</summary>
        static void LoadScene()
        {
            string name = nextScene;
            nextScene = null;
            foreach (GameObject o in objects.ToArray()) if (!o.destroyed && o.transform.parent is null && !o.kept) DestroyNow(o);
            CurrentScene = name;
            deferred = new List<Component>();
            try { scenes[name](); }
            finally
            {
                List<Component> built = deferred;
                deferred = null;
                foreach (Component c in built) if (!c.destroyed && c.gameObject.activeInHierarchy) Activate(c);
            }
            Flush();
        }
        #endregion

        #region Coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Step(new Routine { owner = owner, body = body });
            // This handle is a fresh object not tied to the routine it started, unlike Unity's,
            // which identifies the running coroutine.
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            object yielded = r.body.Current;
            r.endOfFrame = yielded is WaitForEndOfFrame;
            r.frame = r.endOfFrame && endOfFrameBegun < Time.frameCount ? Time.frameCount : Time.frameCount + 1;
            r.until = yielded is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            if (!routines.Contains(r)) routines.Add(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
                if (r.endOfFrame == endOfFrame && Time.frameCount >= r.frame && Time.time >= r.until && routines.Contains(r)) Step(r);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (Time.time < i.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                // A method name that is not found, or one that takes parameters, is skipped
                // silently here, where Unity logs an error that the invoke could not be called.
                Call(i.owner, i.method);
            }
        }
        #endregion

        #region Instantiate
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            foreach (Object o in map.Values) if (o is Component c && !(c is Transform)) Remap(c, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>Copies the tree inactive, so nothing wakes before the whole copy is wired.</summary>
        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.active = false;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component clone = (Component)c.ShallowCopy();
                if (clone is MonoBehaviour s) s.awoken = s.live = s.started = false;
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, map).active = child.gameObject.activeSelf;
            return copy;
        }

        /// <summary>References into the copied tree point at the copies, as Unity's Instantiate does.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped)) field.SetValue(c, mapped);
                    else if (field.GetValue(c) is Object[] array && Array.Exists(array, e => !(e is null) && map.ContainsKey(e)))
                    {
                        Array remapped = Array.CreateInstance(field.FieldType.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) remapped.SetValue(!(array[i] is null) && map.TryGetValue(array[i], out Object m) ? m : array[i], i);
                        field.SetValue(c, remapped);
                    }
                }
        }
        #endregion
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Stand-in: a load happens at the end of the frame, with the builder the host registered.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.RequestScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// This operation has none of Unity's isDone, progress or allowSceneActivation members.
    /// </summary>
    public sealed class AsyncOperation : YieldInstruction { }
}
