// Stand-in of the Unity engine: the frame loop, scenes and the life cycle. PlayerLoop is the host
// side (not Unity API): it runs frames, lists the build's scenes, makes prefabs, sets the input and
// resets all engine state. Time, Application and AsyncOperation are the Unity classes it drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public float progress;
        public bool isDone;
        internal string scene;
    }

    public static class Application
    {
        internal static string dataPath;
        internal static readonly List<string> openedURLs = new List<string>();
        internal static bool quit;

        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static int levelCount { get { return PlayerLoop.scenes.Count; } }

        public static string persistentDataPath
        {
            get
            {
                // Unity chooses this path from the platform and the player settings. This stub
                // instead takes the host's DataPath, then the AIRRACE_DATA variable, then an
                // AirRace folder under the user's local application data, and creates that folder
                // on every read.
                string path = dataPath ?? Environment.GetEnvironmentVariable("AIRRACE_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AirRace");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(PlayerLoop.scenes[index].Key);
        }

        /// Loads at the end of the running frame, or at once when no frame runs.
        public static void LoadLevel(string name)
        {
            if (PlayerLoop.inFrame)
                PlayerLoop.pendingLoad = name;
            else
                PlayerLoop.Load(name);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(PlayerLoop.scenes[index].Key);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            // Nothing loads in the background here. The end of the frame that starts the load sets
            // progress to 0.9. The scene then loads at the end of the next frame if
            // allowSceneActivation is true, or at a later frame's end once it is set.
            AsyncOperation op = new AsyncOperation { scene = name };
            PlayerLoop.loads.Add(op);
            return op;
        }

        public static void Quit()
        {
            // Unlike Unity, the player does not stop: Quit only logs and raises the flag the host
            // reads as QuitCalled, and frames keep running.
            Debug.Log("Application.Quit");
            quit = true;
        }

        public static void OpenURL(string url)
        {
            // Unlike Unity, no browser opens; the link is only logged and kept for the host in
            // OpenedURLs.
            Debug.Log("Application.OpenURL " + url);
            openedURLs.Add(url);
        }
    }

    public static class PlayerLoop
    {
        internal struct PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool inFrame;
        internal static string pendingLoad;
        static int deferring, makingPrefab;
        static float fixedTime;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        /// The folder Application.persistentDataPath answers (null: AIRRACE_DATA or the user's local data).
        public static string DataPath
        {
            get { return Application.dataPath; }
            set { Application.dataPath = value; PlayerPrefs.Forget(); }
        }

        public static IList<string> OpenedURLs { get { return Application.openedURLs; } }
        public static bool QuitCalled { get { return Application.quit; } }

        /// Destroys every object and clears the scenes, time, input and caches.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            coroutines.Clear();
            loads.Clear();
            Physics.Reset();
            PluginStandIns.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Forget();
            Application.openedURLs.Clear();
            Application.quit = false;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
            inFrame = false;
            pendingLoad = null;
            deferring = makingPrefab = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = fixedTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
        }

        /// Lists a scene of the build; Application.LoadLevel runs its builder.
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// Makes a prefab: a hierarchy kept out of every scene, whose scripts do not run until copied.
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            makingPrefab++;
            try
            {
                GameObject root = new GameObject(name);
                root.prefabRoot = true;
                build?.Invoke(root);
                return root;
            }
            finally
            {
                makingPrefab--;
            }
        }

        /// Builds objects as a scene does: none of them awakes before the builder has finished.
        public static void Build(Action build)
        {
            deferring++;
            try
            {
                build();
            }
            finally
            {
                deferring--;
            }
            WakeAll();
        }

        public static void Frames(int count, float dt = 0.02f)
        {
            for (int i = 0; i < count; i++)
                Frame(dt);
        }

        /// Runs one frame: Start, FixedUpdate steps with the trigger physics, Update, Invoke,
        /// coroutines, LateUpdate, then the frame's end (destroys, scene loads).
        public static void Frame(float dt = 0.02f)
        {
            inFrame = true;
            try
            {
                Time.unscaledDeltaTime = dt;
                Time.deltaTime = dt * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.unscaledTime += dt;
                RunStarts();
                float frameDelta = Time.deltaTime;
                fixedTime += frameDelta;
                // Unlike Unity's Time.maximumDeltaTime, nothing caps the steps here: a frame of dt
                // 1 at the default 0.02 runs 50 FixedUpdate and physics steps. The 1e-5 slack lets
                // an accumulation a hair short of a step through float drift still run that step.
                while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    // Only deltaTime switches to the fixed step. Time.time keeps the frame's value
                    // during FixedUpdate, whereas Unity answers Time.fixedTime there.
                    Time.deltaTime = Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Physics.Step();
                }
                Time.deltaTime = frameDelta;
                RunStarts();
                Broadcast("Update");
                foreach (PendingInvoke p in invokes.ToArray())
                    if (p.time <= Time.time + 1e-5f)
                    {
                        invokes.Remove(p);
                        if (p.target != null)
                            Call(p.target, p.method, null);
                    }
                foreach (Coroutine c in coroutines.ToArray())
                    Step(c);
                coroutines.RemoveAll(c => c.done);
                Broadcast("LateUpdate");
            }
            finally
            {
                inFrame = false;
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (o != null)
                    DestroyNow(o);
            }
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.allowSceneActivation && op.progress >= 0.9f)
                {
                    loads.Remove(op);
                    Load(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
                else
                    op.progress = 0.9f;
            }
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Load(name);
            }
        }

        internal static void Load(string name)
        {
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.keepOnLoad && go)
                    DestroyNow(go);
            // A name missing from the scene list still destroys the scene's root objects and sets
            // loadedLevel to -1, building nothing. Unity instead logs an error and leaves the
            // running scene loaded.
            int index = scenes.FindIndex(s => s.Key == name);
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            if (index >= 0 && scenes[index].Value != null)
                Build(scenes[index].Value);
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed && !go.transform.root.gameObject.prefabRoot)
                    list.Add(go);
            return list;
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children)
                    list.Add(c.gameObject);
            return list;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (makingPrefab > 0)
                go.prefabRoot = true;
        }

        static bool Live(GameObject go)
        {
            return deferring == 0 && !go.destroyed && !go.transform.root.gameObject.prefabRoot && go.activeInHierarchy;
        }

        internal static void ComponentAdded(Component c)
        {
            if (Live(c.gameObject))
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            if (c.IsOn && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable", null);
            }
        }

        static void WakeAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (Live(go))
                    foreach (Component c in go.components.ToArray())
                        if (Live(go) && !c.destroyed)
                            Wake(c);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (nowActive && Live(g) && !c.destroyed)
                        Wake(c);
                    else if (!nowActive && !g.activeInHierarchy)
                        Disable(c);
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled && b.awoken && Live(b.gameObject))
                Wake(b);
            else if (!b.enabled && b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable", null);
            }
        }

        static void Disable(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable", null);
            }
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)c)
                    co.done = true;
        }

        /// <summary>
        /// Destroying a Transform falls to the last branch and only marks the Transform destroyed,
        /// leaving its GameObject live; Unity refuses this with an error and destroys nothing.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        Disable(c);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken)
                            Call(c, "OnDestroy", null);
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                }
                if (go.transform.parentTf != null)
                    go.transform.parentTf.children.Remove(go.transform);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (o is Component c && !(c is Transform))
            {
                Disable(c);
                if (c.awoken)
                    Call(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        static void RunStarts()
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (!c.started && c.enabledCalled && !c.destroyed && go.activeInHierarchy)
                    {
                        c.started = true;
                        object r = Call(c, "Start", null);
                        if (r is IEnumerator e && c is MonoBehaviour mb)
                            mb.StartCoroutine(e);
                    }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c.started && c.enabledCalled && !c.destroyed && go.activeInHierarchy)
                        Call(c, message, null);
        }

        /// Runs a coroutine until its next yield; it waits on a load, a download or another coroutine.
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner == null)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                object current = top.Current;
                if (current is AsyncOperation op && !op.isDone || current is WWW w && !w.isDone || current is Coroutine inner && !inner.done)
                    return;
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch
                {
                    // Unity logs an exception thrown in a coroutine and stops only that coroutine.
                    // Here the coroutine is marked done and the exception leaves Frame, so the
                    // rest of that frame, EndOfFrame included, does not run.
                    c.done = true;
                    throw;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                        c.done = true;
                    continue;
                }
                if (!(top.Current is IEnumerator nested))
                    return;
                c.stack.Push(nested);
            }
        }

        /// Calls a method by name, found by reflection (private ones and base classes' included).
        internal static object Call(object c, string name, object value)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
                return null;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception from a script message and goes on with the other
                // scripts. Here the original exception is rethrown with its stack trace, so it
                // ends the running Frame, Build or Instantiate.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
            methods[key] = found;
            return found;
        }

        /// Instantiate: copies the hierarchy with its components; references inside the copy point to
        /// the copies, references outside stay, [Serializable] plain values are copied.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            deferring++;
            try
            {
                root = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                deferring--;
            }
            root.name = source.name + "(Clone)";
            ActiveChanged(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform st = source.transform;
            GameObject go = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.activeFlag = source.activeFlag;
            Transform t = go.transform;
            if (parent != null)
            {
                t.parentTf = parent;
                parent.children.Add(t);
            }
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform sr)
                ((RectTransform)t).sizeDelta = sr.sizeDelta;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.owner = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
            foreach (Transform child in st.children)
                CloneTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        continue;
                    if (Copyable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray)
                return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Copyable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            object plain = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, plain, map);
            return plain;
        }

        // Input, screen and the host's settings.
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetButton(string name, bool down) { if (down) Input.buttons.Add(name); else Input.buttons.Remove(name); }
        public static void SetMouse(Vector3 position, bool button0) { Input.mouse = position; Input.mouseDown = button0; }
        public static void SetAcceleration(Vector3 value) { Input.accel = value; }
        public static void SetTouchCount(int count) { Input.touches = count; }
        public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }

        /// The folder that holds the Resources folders (null: the nearest "Assets" above the working
        /// folder or the program).
        public static string AssetsPath
        {
            get { return Resources.assetsPath; }
            set { Resources.assetsPath = value; Resources.Reset(); }
        }
    }
}
