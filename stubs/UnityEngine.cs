// Stand-in for the Unity engine (not Unity itself): values, time, input, prefs, rays, animation,
// audio, UI, scene loading and the nav agent, with only the members the scripts call. Nothing is
// drawn or heard: animation and audio keep a plain record of what was asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        // The maximum is excluded.
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? random.Next(minInclusive, maxExclusive) : minInclusive;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }

    /// <summary>Kept in memory; Save writes them to Engine.PrefsPath, which the next run reads.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(Engine.PrefsPath))
                        foreach (string[] p in File.ReadAllLines(Engine.PrefsPath).Select(l => l.Split('\t')))
                            prefs[p[0]] = p[1] == "int" ? int.Parse(p[2]) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        /// <summary>
        /// Here only Save writes the file; Unity also saves PlayerPrefs when the application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(Engine.PrefsPath,
            Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }

    /// <summary>A sphere of this radius around its object.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        // Moves by motion, then reports each collider it touches to OnControllerColliderHit.
        public void Move(Vector3 motion)
        {
            // The move is never blocked: the object goes the full motion and then reports the
            // colliders it overlaps, whereas Unity's CharacterController stops at them.
            transform.position = transform.position + motion;
            foreach (GameObject o in Engine.objects.ToArray())
            {
                Collider other = o.GetComponent<Collider>();
                if (other && other != this && o.activeInHierarchy && Vector3.Distance(o.transform.position, transform.position) <= other.radius + radius)
                    gameObject.Send("OnControllerColliderHit", new ControllerColliderHit { gameObject = o });
            }
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // The nearest active collider on the ray wins; one the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            foreach (GameObject o in Engine.objects)
            {
                Collider c = o.GetComponent<Collider>();
                if (!c || !o.activeInHierarchy)
                    continue;
                Vector3 toCentre = o.transform.position - origin;
                float along = Vector3.Dot(toCentre, dir), r2 = c.radius * c.radius;
                float centre2 = Vector3.Dot(toCentre, toCentre), miss2 = centre2 - along * along;
                if (centre2 <= r2 || along < 0 || miss2 > r2)
                    continue;
                float distance = along - (float)Math.Sqrt(r2 - miss2);
                if (distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public enum QueueMode { CompleteOthers }

    /// <summary>Records the clip asked to play and those queued after it.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string playing { get; private set; }
        public List<string> queued { get; } = new List<string>();

        public void Play() => Begin(clip?.name);
        public void CrossFade(string animation, float fadeLength = 0.3f) => Begin(animation);
        public void PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers) => queued.Add(animation);
        public void Stop() => Begin(null);

        void Begin(string animation)
        {
            playing = animation;
            queued.Clear();
        }
    }

    public class AudioClip : Object { }

    /// <summary>Records one-shots; music is only playing or not, and starts on Awake when it has a clip.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool paused;
        public bool isPlaying { get; private set; }
        public List<AudioClip> oneShots { get; } = new List<AudioClip>();

        void Awake()
        {
            if (clip)
                Play();
        }

        public void Play() => (isPlaying, paused) = (true, false);
        public void Pause() => (paused, isPlaying) = (paused || isPlaying, false);
        public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class Sprite : Object { }

    public class Texture2D : Object
    {
        Color pending, applied;
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Coordinates are ignored: the texture holds one colour, the last one set and applied,
        /// whereas Unity keeps one colour per pixel.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pending = color;
        public void Apply() => applied = pending;
        public Color GetPixel(int x, int y) => applied;
    }

    public class GUITexture : Behaviour
    {
        public Texture2D texture;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves its object straight to the destination at speed units per second.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination is Vector3 target)
            {
                Vector3 way = target - transform.position;
                float step = speed * Time.deltaTime;
                transform.position = way.magnitude <= step ? target : transform.position + way.normalized * step;
            }
        }
    }
}
