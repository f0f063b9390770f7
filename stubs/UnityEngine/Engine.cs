// Stand-in for the Unity player loop, scene loading and Instantiate's cloning. Engine is the host's side: the player
// program registers scenes and assets, sets the input and runs frames; what the game reports reaches it through Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int building, frame;
        internal static string pendingScene, activeScene = string.Empty;
        private static GameObject pressed;

        /// <summary>What the game reports to the host: "scene NAME", "url URL", "achievement ID", "log TEXT", "quit".</summary>
        public static event Action<string> Output;
        public static bool QuitRequested { get; internal set; }

        internal static void Report(string line) { if (Output != null) Output(line); }

        internal static void Fault(Exception e)
        {
            Exception cause = e.InnerException ?? e;
            Report("exception " + cause.GetType().Name + ": " + cause.Message + " " + (cause.StackTrace ?? string.Empty).Split('\n')[0].Trim());
        }
        internal static GameObject GameObjectOf(Object o) { return o as GameObject ?? ((Component)o).gameObject; }

        /// <summary>Forgets every object, asset, scene and input: a new start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            Array.Clear(LayerMask.names, 0, LayerMask.names.Length);
            Physics2D.Reset(true);
            Time.time = 0;
            Time.timeScale = 1;
            frame = 0;
            pendingScene = null;
            activeScene = string.Empty;
            pressed = null;
            QuitRequested = false;
            Input.Clear();
        }

        public static Transform[] Roots() { return objects.Where(o => o.transform.parent is null).Select(o => o.transform).ToArray(); }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        public static void NameLayer(int layer, string name) { LayerMask.names[layer] = name; }

        /// <summary>Makes the object and its children a prefab: outside every scene, never updated nor destroyed.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
            return go;
        }

        /// <summary>Builds objects (a scene, assets) with their Awake deferred until the whole build is done.</summary>
        public static void Build(Action builder)
        {
            int before = objects.Count;
            building++;
            try { builder(); }
            finally { building--; }
            foreach (GameObject go in objects.Skip(before).Where(o => o.transform.parent is null).ToList())
                if (go.activeInHierarchy) Awaken(go);
        }

        public static void LoadScene(string name)
        {
            Physics2D.Reset(false);
            foreach (GameObject go in objects.Where(o => o.transform.parent is null && !o.keep).ToList()) Discard(go);
            activeScene = name;
            Report("scene " + name);
            Build(scenes[name]);
        }

        /// <summary>Runs one frame of FrameTime seconds of game time, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            frame++;
            // Each frame adds a fixed 0.02 s times timeScale, where Unity's deltaTime follows real
            // frame time. At timeScale 1, two seconds of game time are always 100 frames here.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            SendMouseMessages();
            Physics2D.Step();
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>().ToList(), live = behaviours.Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started && Alive(b)))
            {
                b.started = true;
                Invoke(b, "Start", null);
            }
            foreach (MonoBehaviour b in live.Where(Alive)) Invoke(b, "Update", null);
            // a behaviour that came during Update has run its coroutines to their first yield already
            foreach (MonoBehaviour b in behaviours)
                foreach (Coroutine c in b.coroutines.ToList())
                {
                    if (c.steppedFrame != frame && Alive(b)) c.Step();
                    if (c.done) b.coroutines.Remove(c);
                }
            foreach (Animator a in Live<Animator>()) a.Advance();
            Camera camera = Camera.main;
            foreach (SpriteRenderer r in Live<SpriteRenderer>()) r.CheckVisibility(camera);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                Discard(GameObjectOf(o)); // the game destroys whole objects only
            }
            Input.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        private static bool Alive(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
        }

        private static void SendMouseMessages()
        {
            if (Input.mouseDown)
            {
                Camera camera = Camera.main;
                Vector2 point = camera == null ? Vector2.zero : (Vector2)camera.ScreenToWorldPoint(Input.mousePosition);
                // Only enabled BoxCollider2D components under the point are tested, and the one
                // with the lowest z wins. Unity's mouse messages consider the other collider types
                // too.
                BoxCollider2D hit = Live<BoxCollider2D>().Where(c => c.enabled && c.Contains(point))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault();
                pressed = hit == null ? null : hit.gameObject;
                if (pressed != null) pressed.SendMessage("OnMouseDown");
            }
            if (Input.mouseUp && pressed != null)
            {
                pressed.SendMessage("OnMouseUp");
                pressed = null;
            }
        }

        internal static void Awaken(GameObject root)
        {
            foreach (MonoBehaviour b in root.transform.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (b.destroyed || b.awoken) continue;
                b.awoken = true;
                Invoke(b, "Awake", null);
                if (b.enabled) Invoke(b, "OnEnable", null);
            }
        }

        /// <summary>Destroys the object and its children: their trigger contacts end first, while all is intact.</summary>
        private static void Discard(GameObject root)
        {
            if (root.destroyed) return;
            Transform[] tree = root.transform.GetComponentsInChildren<Transform>(true);
            Physics2D.EndContacts(tree.Select(t => t.gameObject));
            foreach (GameObject go in tree.Select(t => t.gameObject))
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b) b.StopAllCoroutines();
                }
                go.destroyed = true;
                objects.Remove(go);
            }
            if (!(root.transform.parent is null) && !root.transform.parent.destroyed) root.transform.parent = null;
        }

        /// <summary>Sends a message like Unity: a method of that name on the class or a base class, private ones too.</summary>
        internal static void Invoke(MonoBehaviour b, string name, object argument)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                // The returned value is dropped, so an IEnumerator Start or other coroutine
                // message never runs its body here, while Unity starts it as a coroutine.
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (Exception e) { Fault(e); }
        }
    }

    /// <summary>Instantiate: a fresh instance of each component, with the fields that Unity serializes copied.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject source = Engine.GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
            }
            finally { Engine.building--; }
            if (copy.activeInHierarchy) Engine.Awaken(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    bool engineField = t.Assembly == typeof(Object).Assembly;
                    // Game fields of type List<T> or of a [Serializable] class fail Serialized and
                    // are not copied, so the clone keeps its own initial values. Unity's
                    // Instantiate copies those fields.
                    if (engineField || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }

        private static bool Serialized(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && t.Namespace == "UnityEngine" || t.IsArray && Serialized(t.GetElementType());
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
