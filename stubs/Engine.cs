// Stand-in for the Unity engine (not Unity itself): objects, components, the frame loop, coroutines
// and scenes, with only the members the scripts call, plus the Engine class through which a host
// (the example, the tests) registers scenes, loads them, runs frames and presses keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, since this Transform has no rotation; Unity
            // applies it to the copy.
            GameObject copy = Engine.Clone(original, null);
            copy.transform.position = position;
            Engine.Awaken(copy);
            return copy;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.toDestroy.Add((GameObject)obj);
        public static void DestroyImmediate(Object obj) => Engine.Kill((GameObject)obj);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        // Finds active objects only.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName);

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                t.gameObject.Send(methodName);
        }

        internal void Send(string methodName, params object[] args)
        {
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    Engine.Call(c, methodName, args);
        }
    }

    public enum SendMessageOptions { DontRequireReceiver }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null && child.gameObject.activeInHierarchy)
                    found = child.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && !(transform.parent is null) ? transform.parent.GetComponentInParent<T>() : found;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step())
                Engine.routines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int resumeFrame;
        double resumeTime;

        // Runs to the next yield; false once the routine has ended.
        internal bool Step()
        {
            if (!routine.MoveNext())
                return false;
            resumeFrame = Engine.frame + 1;
            resumeTime = routine.Current is WaitForSeconds wait ? Time.now + wait.seconds - 1e-6 : 0;
            return true;
        }

        internal bool Due => Engine.frame >= resumeFrame && Time.now >= resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Positions follow the parent (no rotation or scale); forward is the object's own once set,
    /// else its parent's.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Vector3? ownForward;
        Transform parentTransform;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Vector3 forward
        {
            get => ownForward ?? (parentTransform is null ? new Vector3(0, 0, 1) : parentTransform.forward);
            set => ownForward = value.normalized;
        }

        // Setting it keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Transform target) => forward = target.position - position;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>The host's side of the engine: scenes by build index, frames, keys and the prefs file.</summary>
    public static class Engine
    {
        public static float frameTime = 0.02f;
        public static string PrefsPath = "playerprefs.txt";
        public static int LoadedScene { get; private set; } = -1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int frame, sceneToLoad = -1;
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        public static void LoadScene(int buildIndex)
        {
            SceneManager.LoadScene(buildIndex);
            EndFrame();
        }

        // GetKeyDown sees the key during the next frame.
        public static void PressKey(KeyCode key) => pressed.Add(key);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
                Frame();
        }

        // Destroys every object and starts over: time, scale, keys, scene and prefs.
        public static void Reset()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent is null).ToArray())
                Kill(o);
            routines.Clear();
            toDestroy.Clear();
            pressed.Clear();
            Time.now = 0;
            Time.timeScale = 1;
            sceneToLoad = LoadedScene = -1;
            PlayerPrefs.prefs = null;
        }

        static void Frame()
        {
            frame++;
            // Every frame here lasts exactly frameTime scaled by timeScale, whereas Unity's
            // deltaTime varies from frame to frame.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            keysDown.UnionWith(pressed);
            pressed.Clear();

            List<Component> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => c.awoken).ToList();
            foreach (Component c in live)
                if (!c.started && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (Component c in live)
                if (c.started && c.gameObject.activeInHierarchy)
                    Call(c, "Update");
            foreach (Coroutine r in routines.ToArray())
            {
                if (!r.owner.gameObject.activeInHierarchy || (r.Due && !r.Step()))
                    routines.Remove(r);
            }
            keysDown.Clear();
            EndFrame();
        }

        static void EndFrame()
        {
            foreach (GameObject o in toDestroy.ToArray())
                Kill(o);
            toDestroy.Clear();
            if (sceneToLoad < 0)
                return;

            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (GameObject o in objects.Where(o => o.transform.parent is null && !o.keep).ToArray())
                Kill(o);
            building = true;
            scenes[index]();
            building = false;
            LoadedScene = index;
            foreach (GameObject o in objects.Where(o => o.transform.parent is null).ToArray())
                Awaken(o);
        }

        // Awake for each component that has not had it, once its object is active.
        internal static void Awaken(GameObject o)
        {
            if (building || !o.activeInHierarchy)
                return;
            foreach (Component c in o.components.ToArray())
                if (!c.awoken && !o.destroyed)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
            foreach (Transform child in o.transform)
                Awaken(child.gameObject);
        }

        internal static void Kill(GameObject o)
        {
            if (o.destroyed)
                return;
            foreach (Transform child in o.transform)
                Kill(child.gameObject);
            foreach (Component c in o.components)
            {
                if (c.awoken)
                    Call(c, "OnDestroy");
                c.destroyed = true;
            }
            o.destroyed = o.transform.destroyed = true;
            o.transform.parent = null;
            objects.Remove(o);
        }

        // Copies the object, its children and each component's public fields.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.ownForward = original.transform.ownForward;
            foreach (Component c in original.components)
            {
                var component = (Component)Activator.CreateInstance(c.GetType());
                component.gameObject = copy;
                // Only public fields are copied, and references are copied as they are, so a field
                // that points into the original's hierarchy still points at the original. Unity's
                // Instantiate also copies serialized private fields and redirects such references
                // to the copy.
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    field.SetValue(component, field.GetValue(c));
                copy.components.Add(component);
            }
            foreach (Transform child in original.transform)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        // Calls a message method by name, public or not, if the component has one.
        internal static void Call(Component c, string name, params object[] args)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo method))
                methods[(c.GetType(), name)] = method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
