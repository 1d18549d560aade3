// Stand-in for the engine's host side (frame loop, Time, Input, Application, Debug, Random,
// Physics): a plain replacement written for this project. The host builds a scene, feeds input
// and calls Engine.frame(); nothing here renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void register(GameObject go) { scene.Add(go); }
        internal static List<GameObject> sceneObjects() { return scene.FindAll(go => !go.destroyed && !go.isAsset); }

        // takes an object and its children out of the scene, as an asset to Instantiate from
        public static GameObject prefab(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform.children) prefab(child.gameObject);
            return go;
        }

        // unloads the scene: every object in it is gone at once
        public static void clear()
        {
            foreach (GameObject go in scene) go.destroyed = true;
            scene.Clear();
            coroutines.Clear();
            doomed.Clear();
            contacts.Clear();
        }

        public static void run(int frames)
        {
            for (int i = 0; i < frames; i++) frame();
        }

        public static void frame()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects())
                if (go.activeInHierarchy) all.AddRange(go.GetComponents<MonoBehaviour>());
            foreach (MonoBehaviour b in all) awake(b);
            foreach (MonoBehaviour b in all)
                if (!b.started && runs(b))
                {
                    b.started = true;
                    if (call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            // Only Update runs each frame here; FixedUpdate and LateUpdate are never called,
            // unlike Unity.
            foreach (MonoBehaviour b in all)
                if (b.started && runs(b)) call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner.destroyed) c.done = true;
                else if (runs(c.owner)) step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (GameObject go in sceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.GetComponents<Component>())
                        if (!(c is Behaviour b) || b.enabled) c.tick();
            // Collision and trigger messages come after Update and coroutines in this stub,
            // whereas Unity runs its physics step before Update.
            physics();
            foreach (MonoBehaviour b in all)
                if (b.started && runs(b)) call(b, "OnGUI");
            Input.endFrame();
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (d.Value <= Time.time)
                {
                    destroy(d.Key);
                    doomed.Remove(d);
                }
        }

        static bool runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            call(b, "Awake");
        }

        // runs a coroutine up to its next yield; it waits while a coroutine it yielded runs
        internal static void step(Coroutine c)
        {
            if (c.waitingFor != null && !c.waitingFor.done) return;
            c.waitingFor = null;
            // Any yielded value that is not a Coroutine, such as null or a wait object, resumes on
            // the next frame here; Unity holds a WaitForSeconds for its whole time.
            if (!c.routine.MoveNext()) c.done = true;
            else c.waitingFor = c.routine.Current as Coroutine;
        }

        // the most derived method of that name is the one that runs, private or not
        static object call(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name)] = m;
            }
            return m == null ? null : m.Invoke(b, args);
        }

        internal static void destroyLater(Object obj, float t)
        {
            if ((object)obj != null) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) destroy(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.SetParent(null);
                scene.Remove(go);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        // a plain overlap test of enabled colliders, each taken as a box; one side needs a body
        static void physics()
        {
            List<Collider> colliders = new List<Collider>();
            HashSet<Collider> withBody = new HashSet<Collider>();
            foreach (GameObject go in sceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled)
                        {
                            colliders.Add(c);
                            if (c.GetComponentInParent<Rigidbody>() != null) withBody.Add(c);
                        }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!withBody.Contains(a) && !withBody.Contains(b)) continue;
                    if (!a.overlaps(b)) continue;
                    // a body that still overlaps a static collider collides with it again, as if pushed back out
                    if (a.isTrigger || b.isTrigger || (withBody.Contains(a) && withBody.Contains(b))) now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        send(a.gameObject, "OnTriggerEnter", b);
                        send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        send(a.gameObject, "OnCollisionEnter", new Collision(b));
                        send(b.gameObject, "OnCollisionEnter", new Collision(a));
                    }
                }
            foreach ((Collider a, Collider b) in contacts)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
                {
                    send(a.gameObject, "OnTriggerExit", b);
                    send(b.gameObject, "OnTriggerExit", a);
                }
            contacts = now;
        }

        static void send(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (!b.destroyed) call(b, message, arg);
        }

        internal static bool raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject go in sceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                    {
                        float d;
                        if (c.enabled && !c.isTrigger && c.rayDistance(origin, direction, out d) && d <= maxDistance && d < hit.distance)
                            hit = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
                    }
            return hit.collider != null;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step that the host may set; Unity measures deltaTime from the real time each
        /// frame took.
        /// </summary>
        public static float deltaTime = 1f / 30;
        public static float time;
    }

    /// <summary>
    /// Only the letter keys exist here, and their numbering is not Unity's.
    /// </summary>
    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool buttonDown;
        public static Vector3 mousePosition;

        // the host's part: a key or a touch / click that is down for the next frame
        public static void pressKey(KeyCode key) { keysDown.Add(key); }
        public static void press(Vector2 screenPoint)
        {
            mousePosition = screenPoint;
            buttonDown = true;
        }
        internal static void endFrame()
        {
            keysDown.Clear();
            buttonDown = false;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can be down in this stub; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
    }

    /// <summary>
    /// Only Log exists here; Unity's LogType also has Error, Assert, Warning and Exception.
    /// </summary>
    public enum LogType { Log }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static bool isEditor;
        // the host registers the scene loader
        public static Action<int> sceneLoader;
        public static event LogCallback logMessageReceived;

        // saves go to the folder that NINJA_SAVE_DIR names, else to the user's data folder
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("NINJA_SAVE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ninja-clans");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(int index) { sceneLoader(index); }

        /// <summary>
        /// The stack trace is always empty in this stub, whereas Unity passes one to its handlers.
        /// </summary>
        internal static void log(string message) { logMessageReceived?.Invoke(message, "", LogType.Log); }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.log("" + message); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        /// <summary>
        /// Always the collider's transform here; Unity gives the transform of the hit collider's
        /// rigidbody when it has one.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Engine.raycast(origin, direction.normalized, out hit, maxDistance);
        }
    }
}
