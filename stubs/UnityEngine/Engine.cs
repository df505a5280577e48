// Stand-in for the Unity engine's player loop, for whoever drives the frames (the example, the
// tests): scene list, frame step, life-cycle messages, Instantiate's copy, Destroy and a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using PathologicalGames;

namespace UnityEngine
{
    /// <summary>
    /// A step, unlike a Unity frame, sends only Start and Update and then resumes coroutines, with
    /// no FixedUpdate, LateUpdate or rendering, and time moves by exactly the dt handed in.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float resumeAt;
            public int frame;
            public bool done;
        }

        internal static List<Transform> s_roots = new List<Transform>();
        internal static List<Routine> s_routines = new List<Routine>();
        static List<KeyValuePair<int, AsyncOperation>> s_pendingLoads = new List<KeyValuePair<int, AsyncOperation>>();
        static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static Action[] s_scenes = new Action[0];
        static int s_loading;
        static int s_frame;
        static string s_dataFolder = Environment.GetEnvironmentVariable("METRONOME_DATA") ?? Path.GetFullPath("data");

        // Input of the current frame, cleared after each step.
        public static bool mouseDown, mouseUp;
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static bool quitRequested;
        // Every line printed, as printed.
        public static List<string> printed = new List<string>();

        public static string dataFolder
        {
            get
            {
                Directory.CreateDirectory(s_dataFolder);
                return s_dataFolder;
            }
        }

        public static void print(string line)
        {
            line = "[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "] " + line;
            printed.Add(line);
            Console.WriteLine(line);
        }

        public static void registerScenes(params Action[] scenes)
        {
            s_scenes = scenes;
        }

        // A prefab asset: an object that is never live itself, only its copies.
        public static GameObject template(string name)
        {
            GameObject go = new GameObject(name);
            go.m_isTemplate = true;
            s_roots.Remove(go.transform);
            return go;
        }

        // Builds scene n; its objects wake only once the whole scene is built.
        public static void loadScene(int n)
        {
            s_loading++;
            try
            {
                s_scenes[n]();
            }
            finally
            {
                s_loading--;
            }
            // Unlike Unity's SceneManager.LoadScene, which completes in the next frame and by
            // default unloads the open scene, the scene is built at once here and earlier roots
            // are kept.
            foreach (Transform t in s_roots.ToArray()) sync(t.gameObject);
        }

        internal static void loadSceneAsync(int n, AsyncOperation op)
        {
            s_pendingLoads.Add(new KeyValuePair<int, AsyncOperation>(n, op));
        }

        public static void step(float dt)
        {
            s_frame++;
            Time.unscaledDeltaTime = dt;
            // No clamp to a maximum delta is applied, unlike Unity, which caps deltaTime at
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            foreach (KeyValuePair<int, AsyncOperation> load in s_pendingLoads.ToArray())
            {
                s_pendingLoads.Remove(load);
                loadScene(load.Key);
                load.Value.isDone = true;
            }
            List<Component> live = liveComponents();
            foreach (Component c in live)
            {
                if (c.m_onEnabled && !c.m_started)
                {
                    c.m_started = true;
                    send(c, "Start");
                }
            }
            foreach (Component c in live)
            {
                if (c.m_onEnabled && c.m_started) send(c, "Update");
            }
            foreach (Routine r in s_routines.ToArray())
            {
                if (!r.done && ready(r)) advance(r);
            }
            s_routines.RemoveAll(r => r.done);
            mouseDown = mouseUp = false;
            keysDown.Clear();
            keysUp.Clear();
        }

        // Every enabled component on an active object, parents before children.
        public static List<Component> liveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (Transform t in s_roots.ToArray()) collect(t, list, true);
            return list;
        }

        static void collect(Transform t, List<Component> list, bool liveOnly)
        {
            if (liveOnly && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.m_components)
            {
                if (!liveOnly || c.m_onEnabled) list.Add(c);
            }
            foreach (Transform child in t.m_children) collect(child, list, liveOnly);
        }

        public static void reset(string dataFolder)
        {
            foreach (Transform t in s_roots) markDestroyed(t);
            s_roots.Clear();
            s_routines.Clear();
            s_pendingLoads.Clear();
            printed.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            mouseDown = mouseUp = quitRequested = false;
            keysDown.Clear();
            keysUp.Clear();
            Input.mousePosition = Vector3.zero;
            UICamera.lastHit = new RaycastHit();
            PoolManager.Pools.Clear();
            s_dataFolder = dataFolder;
            PlayerPrefs.reset();
            Application.platform = Application.startPlatform;
            // A fixed portrait size, while Unity reports the real screen or window size.
            Screen.width = 1080;
            Screen.height = 1920;
        }

        static void markDestroyed(Transform t)
        {
            t.gameObject.m_destroyed = true;
            foreach (Component c in t.gameObject.m_components) c.m_destroyed = true;
            foreach (Transform child in t.m_children) markDestroyed(child);
        }

        /// <summary>
        /// Takes effect at once, with OnDisable sent and the object unlinked immediately, whereas
        /// Unity's Destroy waits until the end of the current frame.
        /// </summary>
        internal static void destroy(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
                sync(c);
                return;
            }
            List<Component> list = new List<Component>();
            collect(go.transform, list, false);
            markDestroyed(go.transform);
            foreach (Component c in list) sync(c);
            Transform p = go.transform.m_parent;
            if (p != null) p.m_children.Remove(go.transform);
            else s_roots.Remove(go.transform);
        }

        internal static void sync(GameObject go)
        {
            if (s_loading > 0) return;
            List<Component> list = new List<Component>();
            collect(go.transform, list, false);
            foreach (Component c in list) sync(c);
        }

        // Delivers Awake, OnEnable and OnDisable as the component's state asks for them.
        internal static void sync(Component c)
        {
            if (s_loading > 0) return;
            GameObject go = c.m_gameObject;
            bool live = go.activeInHierarchy && !c.m_destroyed;
            if (live && !c.m_awoken)
            {
                c.m_awoken = true;
                send(c, "Awake");
                live = go.activeInHierarchy && !c.m_destroyed;
            }
            bool on = live && c.isEnabled;
            if (on != c.m_onEnabled)
            {
                c.m_onEnabled = on;
                send(c, on ? "OnEnable" : "OnDisable");
            }
            // A deactivated or destroyed object's coroutines stop; a disabled component's go on.
            if (!go.activeInHierarchy || c.m_destroyed)
            {
                foreach (Routine r in s_routines)
                {
                    if (r.owner == c) r.done = true;
                }
            }
        }

        // Calls the first method of that name and arity found from the class up, private ones too.
        public static void send(Component c, string name, params object[] args)
        {
            Type type = c.GetType();
            string key = type.FullName + "." + name + "/" + args.Length;
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == args.Length)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                s_methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                print("Exception in " + type.Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                print("Exception in a coroutine of " + r.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                r.done = true;
                return;
            }
            r.wait = r.body.Current;
            r.frame = s_frame;
            WaitForSeconds w = r.wait as WaitForSeconds;
            if (w != null) r.resumeAt = Time.time + w.m_seconds;
        }

        static bool ready(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.time >= r.resumeAt;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            // Any other yielded value, a nested IEnumerator or Coroutine included, waits just one
            // step here, while Unity waits for a nested coroutine to finish before resuming.
            return s_frame > r.frame;
        }

        // Copies a hierarchy with its serialized fields; references inside it point at the copies.
        internal static Object instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            s_loading++;
            try
            {
                copy = cloneTree(src, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
                }
            }
            finally
            {
                s_loading--;
            }
            copy.name = src.name + "(Clone)";
            sync(copy);
            return map[original];
        }

        static GameObject cloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            for (int i = 1; i < src.m_components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(src.m_components[i].GetType(), true);
                c.m_gameObject = go;
                go.m_components.Add(c);
                map[src.m_components[i]] = c;
            }
            foreach (Transform child in src.transform.m_children)
            {
                cloneTree(child.gameObject, map).transform.parent = go.transform;
            }
            return go;
        }

        static void copyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized)
                    {
                        f.SetValue(to, copyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        static object copyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Type type = v.GetType();
            Array array = v as Array;
            if (array != null)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(copyValue(array.GetValue(i), map), i);
                return result;
            }
            IList list = v as IList;
            if (list != null && type.IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object e in list) result.Add(copyValue(e, map));
                return result;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object result = Activator.CreateInstance(type, true);
                copyFields(v, result, map);
                return result;
            }
            // A field of a class type without [Serializable] keeps the same instance in the copy,
            // whereas Unity does not serialize such a field, so its clone gets only the field's
            // initializer.
            return v;
        }
    }
}
