// Stand-in for the Unity engine, which is not here: objects, components, the frame loop, time,
// input, player prefs and scene loading, as far as the game's scripts and the example call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only the bool conversion knows about destruction here: == is not overloaded, so a destroyed
    /// object compared with null gives false, where Unity gives true.
    /// </summary>
    public class Object
    {
        static int count;
        internal int id = ++count;
        internal bool destroyed;
        public string name;

        // A destroyed object, or a component of one, counts as false.
        public static implicit operator bool(Object o) => o != null && !(o is Component c ? c.gameObject : o).destroyed;

        internal Object Copy()
        {
            var o = (Object)MemberwiseClone();
            o.id = ++count;
            return o;
        }

        /// <summary>
        /// Only a GameObject can be copied here, unlike Unity, which also copies components; the
        /// copy keeps its name without Unity's (Clone) suffix, and no Awake runs, only Start at the
        /// next Frame.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)((GameObject)(Object)original).Clone(null);

        /// <summary>
        /// Takes only a GameObject, unlike Unity, which also destroys single components.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            var g = (GameObject)obj;
            g.transform.parent = null;
            foreach (var t in g.InChildren<Transform>().ToList())
            {
                Engine.objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        bool active = true;

        // A new object joins the scene; a RectTransform among the types takes the Transform's place.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
            foreach (var t in types)
            {
                AddComponent(t);
            }
        }

        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; Unity would also send OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<T> InChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.InChildren<T>()));

        internal GameObject Clone(Transform parent)
        {
            var g = (GameObject)Copy();
            g.components = new List<Component>();
            Engine.objects.Add(g);
            foreach (var c in components)
            {
                var k = (Component)c.Copy();
                k.gameObject = g;
                g.components.Add(k);
                if (k is MonoBehaviour m)
                {
                    m.started = false;
                }
                if (k is Transform t)
                {
                    g.transform = t;
                    t.children = new List<Transform>();
                    t.up = parent;
                    parent?.children.Add(t);
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Clone(g.transform);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>
        /// Includes inactive children, while Unity's default skips them.
        /// </summary>
        public T GetComponentInChildren<T>() => gameObject.InChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => gameObject.InChildren<T>().ToArray();

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? (transform.parent ? transform.parent.GetComponentInParent<T>() : null);
    }

    // Positions, rotations left out: a child follows its parent and is mirrored by a negative scale.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform up;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set
            {
                var p = position;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Vector3 lossyScale => up ? Vector3.Scale(up.lossyScale, localScale) : localScale;

        public Vector3 position
        {
            get => up ? up.position + Vector3.Scale(up.lossyScale, localPosition) : localPosition;
            set
            {
                var s = up ? up.lossyScale : new Vector3(1, 1, 1);
                var d = value - (up ? up.position : new Vector3());
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public struct Rect
    {
        public float width;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Unity works the width out from the anchors too; here it is sizeDelta.x alone.
        /// </summary>
        public Rect rect => new Rect { width = sizeDelta.x };
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }

        public void StartCoroutine(string methodName, object value)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        /// <summary>
        /// Unity's deltaTime is the scaled real time of the frame; here every frame lasts exactly
        /// one fixed step.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for the run only, unlike Unity, which saves prefs to disk.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    // The host's part: the scene builders, the objects of the loaded scene, and one frame at a time.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static string pending;
        static List<(IEnumerator routine, int frame, double time)> routines = new List<(IEnumerator, int, double)>();
        static int frame;
        static double time;

        // Drops the scene's objects and builds the one that LoadScene asked for.
        public static void Load()
        {
            objects.Clear();
            routines.Clear();
            var name = pending;
            pending = null;
            Console.WriteLine("scene: " + name);
            scenes[name]();
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            frame++;
            // Of the frame messages only Start, FixedUpdate and Update are sent; Unity's Awake,
            // OnEnable and LateUpdate never run here.
            Each(b =>
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            });
            if (Time.timeScale > 0)
            {
                Each(b => Call(b, "FixedUpdate"));
                Physics2D.Step(Time.deltaTime);
            }
            Each(b => Call(b, "Update"));
            time += Time.deltaTime;
            foreach (var r in routines.ToArray())
            {
                if (r.frame <= frame && r.time <= time)
                {
                    routines.Remove(r);
                    StartCoroutine(r.routine);
                }
            }
            if (pending != null)
            {
                Load();
            }
        }

        static void Each(Action<MonoBehaviour> act)
        {
            foreach (var b in objects.ToArray().SelectMany(o => o.GetComponents<MonoBehaviour>()))
            {
                if (b.isActiveAndEnabled)
                {
                    act(b);
                }
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much scaled time.
        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, frame + 1, routine.Current is WaitForSeconds w ? time + w.seconds : 0));
            }
        }

        // Calls a message such as Update, private or not, where the behaviour has it.
        internal static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }
    }
}
