// Stand-in for the game engine's player loop (UnityEngine, Unity 4 era). Not the real engine.
// Engine is the engine's own side, which scripts don't see: the host (the start example or a
// test) builds a scene with it, runs frames, sets what Input reports and registers assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        static List<GameObject> scene = new List<GameObject>();
        static List<Object> doomed = new List<Object>();
        static List<Pending> invokes = new List<Pending>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static float fixedTime;
        static bool[] buttonsBefore = new bool[3];

        internal static int frame;
        internal static Dictionary<string, int> layers;

        // What Input, Screen, Application and Debug report; set by the host.
        public static Vector3 MousePosition;
        public static bool[] MouseButtons = new bool[3];
        public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static List<Touch> Touches = new List<Touch>();
        public static int ScreenWidth, ScreenHeight;
        public static bool IsEditor, DebugBuild;
        public static RuntimePlatform Platform;

        /// <summary>Every line Debug wrote, also printed to standard output.</summary>
        public static List<string> Logs = new List<string>();
        /// <summary>What OnGUI laid out in the last frame, one line a horizontal group.</summary>
        public static List<string> GUILines = new List<string>();

        static Engine()
        {
            Reset();
            AppDomain.CurrentDomain.ProcessExit += delegate { PlayerPrefs.Flush(); };
        }

        /// <summary>Clears the scene and the engine's state between runs; PlayerPrefs stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(scene))
                if (go.transform.parent == null)
                    DestroyNow(go);
            PlayerPrefs.Flush();
            scene.Clear();
            doomed.Clear();
            invokes.Clear();
            coroutines.Clear();
            resources.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            fixedTime = 0;
            frame = 0;
            MousePosition = Vector3.zero;
            MouseButtons = new bool[3];
            buttonsBefore = new bool[3];
            Keys.Clear();
            Touches.Clear();
            ScreenWidth = 1024;
            ScreenHeight = 768;
            IsEditor = false;
            DebugBuild = false;
            Platform = RuntimePlatform.LinuxPlayer;
            layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 } };
            Logs.Clear();
            GUILines.Clear();
            Physics.contacts.Clear();
        }

        /// <summary>Names a user layer of the project's settings.</summary>
        public static void AddLayer(string name, int index) { layers[name] = index; }

        /// <summary>What Resources.Load returns for this path.</summary>
        public static void AddResource(string path, Object asset) { resources[path] = asset; }

        internal static Object Load(string path)
        {
            Object o;
            return resources.TryGetValue(path, out o) ? o : null;
        }

        /// <summary>A prefab: an object outside the scene that scripts instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            scene.Remove(go);
            go.asset = true;
            return go;
        }

        /// <summary>Runs frames until the given time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.time + seconds - deltaTime * 0.5f;
            while (Time.time < end)
                Frame(deltaTime);
        }

        /// <summary>One frame as the engine runs it.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            frame++;
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;

            foreach (Behaviour b in Scripts())
                if (!b.started && b.awoken && b.enabledFlag && b.go.activeInHierarchy)
                {
                    b.started = true;
                    object r = Call(b, "Start", null, false, false);
                    if (r is IEnumerator)
                        StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
                }

            // Every fixed step that fits into the elapsed time runs, however many that is. Unity
            // caps the steps in one frame with Time.maximumDeltaTime, so a long deltaTime here
            // gives more FixedUpdate calls and physics steps than the real engine would.
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Message("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = deltaTime;

            Message("Update");
            foreach (Pending p in new List<Pending>(invokes))
                if (p.time <= Time.time + 1e-6f && invokes.Contains(p))
                {
                    if (p.repeat >= 0)
                        p.time += Math.Max(p.repeat, 1e-4f);
                    else
                        invokes.Remove(p);
                    Call(p.owner, p.method, null, false, true);
                }
            Resume(false);
            Message("LateUpdate");
            GUILines.Clear();
            Message("OnGUI");
            Resume(true);

            // What OnDestroy destroys in turn goes at the end of the next frame, not lost.
            List<Object> dying = new List<Object>(doomed);
            doomed.Clear();
            foreach (Object o in dying)
                DestroyNow(o);
            Array.Copy(MouseButtons, buttonsBefore, 3);
            PlayerPrefs.Flush();
        }

        internal static bool ButtonBefore(int button) { return buttonsBefore[button]; }

        internal static IEnumerable<GameObject> SceneObjects() { return new List<GameObject>(scene); }

        internal static void Register(GameObject go) { scene.Add(go); }

        static List<Behaviour> Scripts()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in scene)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour)
                            list.Add((Behaviour)c);
            return list;
        }

        static void Message(string name)
        {
            foreach (Behaviour b in Scripts())
                if (b.started && b.enabledFlag && !b.destroyed && b.go.activeInHierarchy)
                    Call(b, name, null, false, false);
        }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (!methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1)
                            list.Add(m);
                methods[key] = found = list.ToArray();
            }
            return found;
        }

        internal static bool Receives(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

        /// <summary>
        /// Calls a script's method by name, whatever its access; an exception is logged, as the
        /// engine does, and the frame goes on.
        /// </summary>
        internal static object Call(Component c, string name, object value, bool hasValue, bool required)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in Methods(c.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && (best == null || !hasValue))
                    best = m;
                else if (ps.Length == 1 && (best == null || hasValue)
                    && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    best = m;
            }
            if (best == null)
            {
                if (required)
                    Debug.LogError("Trying to call method " + c.GetType().Name + "." + name + " which couldn't be called.");
                return null;
            }
            try
            {
                return best.Invoke(c, best.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        internal static void Send(List<GameObject> targets, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
                if (go.activeInHierarchy)
                    foreach (Component c in new List<Component>(go.components))
                        if (c is MonoBehaviour && Receives(c, name))
                        {
                            received = true;
                            Call(c, name, value, hasValue, false);
                        }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- activation ----

        /// <summary>Applies a change, then wakes or disables what it turned on or off.</summary>
        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> all = root.Subtree();
            bool[] before = new bool[all.Count];
            for (int i = 0; i < all.Count; i++)
                before[i] = all[i].activeInHierarchy;
            change();
            for (int i = 0; i < all.Count; i++)
            {
                bool now = all[i].activeInHierarchy;
                if (now == before[i])
                    continue;
                foreach (Component c in new List<Component>(all[i].components))
                {
                    if (now && all[i].activeInHierarchy)
                        Wake(c);
                    else if (!now && c is Behaviour)
                        Disable((Behaviour)c);
                }
                if (!now)
                    coroutines.RemoveAll(co => co.owner.go == all[i]);
            }
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null, false, false);
            }
            if (b.enabledFlag && b.go.activeInHierarchy && !b.destroyed)
                Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.enableSent)
                return;
            b.enableSent = true;
            Call(b, "OnEnable", null, false, false);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enableSent)
                return;
            b.enableSent = false;
            Call(b, "OnDisable", null, false, false);
        }

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Pending { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(p => p.owner == owner && p.method == method);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (routine == null)
                return co;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return co;
            }
            Step(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                co.done = !co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                co.done = true;
            }
            if (co.done)
                return;
            co.wait = co.routine.Current;
            co.readyFrame = frame + (co.wait is WaitForEndOfFrame ? 0 : 1);
            WaitForSeconds w = co.wait as WaitForSeconds;
            co.readyTime = w == null ? 0 : Time.time + w.seconds;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in new List<Coroutine>(coroutines))
            {
                if (co.owner.destroyed || !coroutines.Contains(co))
                {
                    coroutines.Remove(co);
                    continue;
                }
                if ((co.wait is WaitForEndOfFrame) != endOfFrame || frame < co.readyFrame || Time.time + 1e-6f < co.readyTime)
                    continue;
                Coroutine inner = co.wait as Coroutine;
                if (inner != null && !inner.done)
                    continue;
                Step(co);
                if (co.done)
                    coroutines.Remove(co);
            }
        }

        // ---- instantiate and destroy ----

        /// <summary>
        /// Clones the whole hierarchy; references into the original point into the clone. The
        /// clone then wakes (Awake, OnEnable) and gets its Start before its first Update.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component && !(pair.Value is Transform))
                    Remap((Component)pair.Value, map);
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            ChangeActivation(copy, delegate { copy.asset = false; });
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.asset = true;
            go.activeFlag = source.activeFlag;
            go.tag = source.tag;
            go.layer = source.layer;
            Transform t = go.transform, s = source.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (parent != null)
            {
                parent.children.Add(t);
                t.parentTransform = parent;
            }
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    // MemberwiseClone is a shallow copy: a field holding a plain serializable
                    // class instance, such as a UnitStat, stays shared between the clone and the
                    // original, so writing to the clone's copy changes the original too. Unity's
                    // Instantiate gives the clone its own copy of such serialized data.
                    Component k = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                    k.go = go;
                    Behaviour b = k as Behaviour;
                    if (b != null)
                        b.awoken = b.enableSent = b.started = false;
                    go.components.Add(k);
                    map[c] = k;
                }
            foreach (Transform child in s.children)
                CloneTree(child.gameObject, t, map);
            go.asset = parent == null;
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields whose value is itself an Object, or an array, are copied or repointed
            // here. A List<T> field, or a reference inside a nested serializable object, still
            // points at the original's objects. Unity's Instantiate copies serialized lists and
            // remaps references held inside them.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    Array a = v as Array;
                    if (o != null && map.ContainsKey(o))
                        f.SetValue(c, map[o]);
                    else if (a != null)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object e = copy.GetValue(i) as Object;
                            if (e != null && map.ContainsKey(e))
                                copy.SetValue(map[e], i);
                        }
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !doomed.Contains(obj))
                doomed.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Behaviour && c.go.activeInHierarchy)
                    Disable((Behaviour)c);
                if (c is Behaviour && ((Behaviour)c).awoken)
                    Call(c, "OnDestroy", null, false, false);
                c.destroyed = true;
                c.go.components.Remove(c);
                Forget(c);
                return;
            }
            GameObject go = (GameObject)obj;
            List<GameObject> all = go.Subtree();
            foreach (GameObject g in all)
                if (g.activeInHierarchy)
                    foreach (Component k in new List<Component>(g.components))
                        if (k is Behaviour)
                            Disable((Behaviour)k);
            foreach (GameObject g in all)
            {
                foreach (Component k in new List<Component>(g.components))
                {
                    if (k is Behaviour && ((Behaviour)k).awoken)
                        Call(k, "OnDestroy", null, false, false);
                    k.destroyed = true;
                    Forget(k);
                }
                g.destroyed = true;
                scene.Remove(g);
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        static void Forget(Component c)
        {
            invokes.RemoveAll(p => p.owner == c);
            coroutines.RemoveAll(co => co.owner == c);
        }
    }
}
