// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// cannot be had here: not the engine rebuilt, but a plain host that runs the game's scripts as Unity
// would. Host is what the program that plays the engine's part calls: start, frames, taps, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> building;
        static readonly List<(MonoBehaviour owner, IEnumerator steps, double until)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;

        /// <summary>Starts the program afresh: nothing kept, time 0, the same random draws, then the scene.</summary>
        public static void Start(string scene)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            routines.Clear();
            touching.Clear();
            DG.Tweening.DOTween.Clear();
            frame = 0;
            Time.now = 0;
            Random.rng = new System.Random(1);
            Advertisements.Advertisement.isInitialized = false;
            Purchasing.UnityPurchasing.pays = false;
            SceneManager.pending = scene;
            Load();
        }

        public static void Frame()
        {
            // Every frame is exactly 0.02 s and runs FixedUpdate once, where Unity's frame time
            // varies and fixed steps may run zero or several times in a frame.
            Time.now = ++frame * Time.deltaTime;
            foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            Tell("FixedUpdate");
            Physics();
            Tell("Update");
            for (int i = 0; i < routines.Count; i++)
            {
                var (owner, steps, until) = routines[i];
                if (!owner || !owner.gameObject.activeInHierarchy) routines.RemoveAt(i--);
                else if (Time.now + 1e-4 >= until && !Step(owner, steps, i)) routines.RemoveAt(i--);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Input.tapped = false;
            Flush();
            if (SceneManager.pending != null) Load();
        }

        /// <summary>A tap on the screen, seen by the next frame, which runs at once.</summary>
        public static void Tap()
        {
            Input.tapped = true;
            Frame();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour m in Live<MonoBehaviour>()) m.Send("OnApplicationQuit");
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour m in Live<MonoBehaviour>()) m.Send("OnApplicationPause", paused);
        }

        internal static List<T> Live<T>(bool includeInactive = false)
        {
            return objects.Where(g => g.live && !g.destroyed && (includeInactive || g.activeInHierarchy)).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        static void Tell(string message)
        {
            foreach (MonoBehaviour m in Live<MonoBehaviour>())
            {
                if (m && m.started && m.gameObject.activeInHierarchy) m.Send(message);
            }
        }

        /// <summary>Builds a scene or prefab whole, then wakes its active objects.</summary>
        internal static T Build<T>(Func<T> make)
        {
            List<GameObject> outer = building;
            building = new List<GameObject>();
            T made = make();
            List<GameObject> built = building;
            building = outer;
            foreach (GameObject g in built) g.live = true;
            foreach (GameObject g in built.Where(g => g.activeInHierarchy)) g.Switch(true, false);
            return made;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            routines.Add((owner, steps, 0));
            int at = routines.Count - 1;
            if (!Step(owner, steps, at)) routines.RemoveAt(at);
        }

        static bool Step(MonoBehaviour owner, IEnumerator steps, int at)
        {
            if (!steps.MoveNext()) return false;
            // Any yield but WaitForSeconds, such as null or a nested routine, just resumes next
            // frame; Unity would wait for a nested routine to finish.
            double wait = steps.Current is WaitForSeconds w ? w.seconds : 1e-3;
            routines[at] = (owner, steps, Time.now + wait);
            return true;
        }

        internal static void Destroy(GameObject g)
        {
            doomed.Add(g);
        }

        static void Flush()
        {
            foreach (GameObject g in doomed.ToList()) Kill(g);
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.transform.parent = null;
            foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
        }

        static void Load()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            foreach (GameObject g in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) Kill(g);
            objects.RemoveAll(g => g.destroyed);
            SceneManager.active = name;
            Build(() => { SceneManager.scenes[name](); return 0; });
            SceneManager.Loaded();
            Flush();
        }

        static void Physics()
        {
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                Collider mine = body.GetComponent<Collider>();
                Transform t = body.transform;
                Vector3 was = t.position;
                if (!body.isKinematic)
                {
                    if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
                    t.position = was + body.velocity * Time.deltaTime;
                }
                foreach (Collider other in Live<Collider>())
                {
                    if (mine == null || other.gameObject == body.gameObject || !other.gameObject.activeInHierarchy) continue;
                    bool meet = Overlap(mine, other);
                    if (mine.isTrigger || other.isTrigger)
                    {
                        if (meet && touching.Add((mine, other))) Both(mine, other, "OnTriggerEnter", other, mine);
                        else if (!meet && touching.Remove((mine, other))) Both(mine, other, "OnTriggerExit", other, mine);
                    }
                    else if (meet && !body.isKinematic)
                    {
                        t.position = was;
                        body.velocity = Vector3.zero;
                        // The body is set back and stopped instead of bouncing, so a body resting
                        // on a solid collider soon gets OnCollisionEnter again every frame, unlike
                        // Unity, which sends it once per contact; Collision carries no data.
                        Both(mine, other, "OnCollisionEnter", new Collision(), new Collision());
                    }
                }
            }
            touching.RemoveWhere(p => !p.Item1 || !p.Item2 || !p.Item1.gameObject.activeInHierarchy || !p.Item2.gameObject.activeInHierarchy);
        }

        static void Both(Collider a, Collider b, string message, object toA, object toB)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send(message, toA);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send(message, toB);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, h = a.Half + b.Half;
            float r = a.Radius + b.Radius;
            float x = Math.Max(0, Math.Abs(d.x) - h.x), y = Math.Max(0, Math.Abs(d.y) - h.y), z = Math.Max(0, Math.Abs(d.z) - h.z);
            return x * x + y * y + z * z < r * r;
        }
    }

    public class Object
    {
        public string name;

        internal virtual bool alive => true;

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || !a.alive, bGone = b is null || !b.alive;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only objects from Resources.Load can be copied; Unity can clone any object.
        /// </summary>
        public static Object Instantiate(Object original) => Host.Build(((Prefab)original).make);

        /// <summary>
        /// Only a GameObject can be destroyed here: passing a component throws an invalid cast,
        /// where Unity removes just that component.
        /// </summary>
        public static void Destroy(Object o) => Host.Destroy((GameObject)o);

        /// <summary>
        /// The same cast applies: a component throws, where Unity keeps its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) => Host.Live<T>(includeInactive).ToArray();
    }

    class Prefab : Object
    {
        internal Func<GameObject> make;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool live, destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
            if (Host.building != null) Host.building.Add(this);
            else live = true;
        }

        internal override bool alive => !destroyed;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (live && activeInHierarchy) c.Switch(true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (live && was != activeInHierarchy) Switch(value, true);
        }

        /// <summary>Awake on first activation, then OnEnable or OnDisable, down the active children.</summary>
        internal void Switch(bool on, bool children)
        {
            foreach (Component c in components.ToList()) c.Switch(on);
            if (!children) return;
            foreach (Transform child in transform.children.Where(t => t.gameObject.activeSelf).ToList()) child.gameObject.Switch(on, true);
        }

        /// <summary>
        /// Any tag is accepted and an unmatched one gives null; Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(g => g.live && g && g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        internal override bool alive => gameObject.alive;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal void Switch(bool on)
        {
            if (on && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (awoken) Send(on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls the script's own method of that name, public or private, if it has one.</summary>
        internal object Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public void StartCoroutine(string methodName) => Host.Run(this, (IEnumerator)Send(methodName));
    }

    public class Transform : Component
    {
        Vector3 at;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// A plain field: setting it turns nothing, unlike Unity's eulerAngles, which rotates the
        /// object.
        /// </summary>
        public Vector3 eulerAngles;

        /// <summary>The world position; the children move with it.</summary>
        public Vector3 position
        {
            get => at;
            set
            {
                Vector3 by = value - at;
                at = value;
                foreach (Transform child in children) child.position += by;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Turns this object and its children by y degrees about its own y axis.</summary>
        public void Rotate(float x, float y, float z) => Turn(at, y);

        /// <summary>
        /// The x and z turns passed to Rotate are ignored, and the turn is about the world-up axis
        /// through the object; Unity also turns about x and z, in local space by default.
        /// </summary>
        void Turn(Vector3 pivot, float degrees)
        {
            double a = degrees * Math.PI / 180;
            Vector3 d = at - pivot;
            at = pivot + new Vector3((float)(d.x * Math.Cos(a) + d.z * Math.Sin(a)), d.y, (float)(d.z * Math.Cos(a) - d.x * Math.Sin(a)));
            eulerAngles.y = ((eulerAngles.y + degrees) % 360 + 360) % 360;
            foreach (Transform child in children) child.Turn(pivot, degrees);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        internal static double now;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, and reseeded by Host.Start, so draws repeat run after run; Unity seeds
        /// differently each run.
        /// </summary>
        internal static System.Random rng = new System.Random(1);

        public static float value => (float)rng.NextDouble();

        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        /// <summary>
        /// Max is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool tapped;

        /// <summary>
        /// No touches are ever reported, so only a tap through GetMouseButtonDown(0) reaches the
        /// game.
        /// </summary>
        public static int touchCount => 0;

        public static Touch GetTouch(int index) => default;

        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;
    }

    public enum ForceMode { Impulse, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Vector3 Half => this is MeshCollider m ? m.size * 0.5f : Vector3.zero;
        internal float Radius => this is SphereCollider s ? s.radius : 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>Stands for its mesh with an axis-aligned box of the set size.</summary>
    public class MeshCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
    }

    public class Material
    {
        public Color color;
        internal Renderer owner;

        /// <summary>
        /// The property ID is ignored and the main colour is set, where Unity sets the named
        /// property.
        /// </summary>
        public void SetColor(int nameID, Color value) => color = value;
    }

    public class Renderer : Component
    {
        Material own;

        public Material material => own ??= new Material { owner = this };
    }

    public class SpriteRenderer : Renderer
    {
        public Color color;
    }

    public static class Shader
    {
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Animator : Component
    {
        public int state;
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// string.GetHashCode changes between runs in .NET, so these hashes hold only within one
        /// run, unlike Unity's fixed ones.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        public void Play(string stateName) => state = StringToHash(stateName);

        public void Play(int stateNameHash) => state = stateNameHash;

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        Color color;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public Color startColor
            {
                get => system.color;
                set => system.color = value;
            }
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>
        /// An unknown path throws KeyNotFoundException, where Unity returns null.
        /// </summary>
        public static Object Load(string path) => new Prefab { make = prefabs[path] };
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static event Action<Scene> sceneLoaded;
        internal static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>The scene is built at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene());
    }
}
