// Stand-in for the Unity engine (Unity does not exist here): physics without simulation, navigation, animation,
// rendering placeholders, sound, input, platform, preferences, scenes and UI widgets, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum KeyCode { None, Tab, Escape, K }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum CursorLockMode { None, Locked, Confined }
    public enum ShadowQuality { Disable, HardOnly, All }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    // A sphere of `radius` round its transform.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger, enabled = true;
    }

    public class CapsuleCollider : Collider { }

    public class Collision { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool isKinematic, detectCollisions = true;

        Vector3 Change(Vector3 f, ForceMode mode) => mode == ForceMode.Force ? f * Time.fixedDeltaTime / mass
            : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : mode == ForceMode.Impulse ? f / mass : f;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.TransformDirection(torque), mode);
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Host.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        static IEnumerable<Collider> Solid(int mask) => Colliders().Where(c => !c.isTrigger && (mask & (1 << c.gameObject.layer)) != 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Solid(layerMask).Where(c => Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();

        // The nearest sphere that the ray enters within maxDistance; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Solid(layerMask))
            {
                Vector3 oc = c.transform.position - origin;
                float along = Vector3.Dot(oc, dir), r2 = c.radius * c.radius, d2 = oc.sqrMagnitude - along * along;
                if (d2 > r2 || oc.sqrMagnitude <= r2) continue;
                float t = along - (float)Math.Sqrt(r2 - d2);
                if (t >= 0 && t <= maxDistance && (hit.collider is null || t < hit.distance))
                    hit = new RaycastHit { collider = c, point = origin + dir * t, distance = t };
            }
            return hit.collider is not null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = -1) =>
            Raycast(start, end - start, out hit, Vector3.Distance(start, end), layerMask);

        // Each frame: OnTriggerEnter or OnTriggerExit to both objects when a trigger starts or stops overlapping another collider.
        internal static void CheckTriggers()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.transform.root != b.transform.root
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now.Except(touching).ToList())
            {
                a.SendMessage("OnTriggerEnter", b);
                b.SendMessage("OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in touching.Except(now).ToList())
            {
                a.SendMessage("OnTriggerExit", b);
                b.SendMessage("OnTriggerExit", a);
            }
            touching = now;
        }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public IReadOnlyDictionary<string, object> parameters => values;
        T Get<T>(string name) => values.TryGetValue(name, out object v) ? (T)v : default;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = true;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => values[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public int GetInteger(string name) => Get<int>(name);
        public float GetFloat(string name) => Get<float>(name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.enabled);

        internal bool Sees(Vector3 p)
        {
            float half = (float)Math.Atan(Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * Screen.width / Screen.height) * Mathf.Rad2Deg;
            return Vector3.Angle(transform.forward, p - transform.position) < half;
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Renderer owner;
        public void SetTexture(string name, Texture texture) => textures[name] = texture;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        internal Material Own(Renderer r)
        {
            Material m = (Material)Copy();
            m.owner = r;
            foreach (var t in textures) m.textures[t.Key] = t.Value;
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal bool visible;
        Material[] mats = new Material[0];

        // Like Unity, reading materials gives this renderer its own copies.
        public Material[] materials
        {
            get => mats = mats.Select(m => m.owner == this ? m : m.Own(this)).ToArray();
            set => mats = value;
        }

        // Each frame: seen when active and in front of the main camera within its field of view.
        internal static void CheckVisibility()
        {
            Camera cam = Camera.main;
            foreach (Renderer r in Host.objects.Where(g => g.InScene).SelectMany(g => g.components.OfType<Renderer>()).ToList())
            {
                bool seen = r.enabled && r.gameObject.activeInHierarchy && cam && cam.Sees(r.transform.position);
                if (seen == r.visible) continue;
                r.visible = seen;
                r.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastPlayed;
        float until;
        public bool isPlaying => Time.time < until;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip c)
        {
            lastPlayed = c;
            until = Time.time + (c ? c.length : 0);
        }
    }

    public class ParticleSystem : Component
    {
        float until;
        public bool isPlaying => Time.time < until;
        public void Play() => until = Time.time + 1;
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public Quaternion attitude = Quaternion.identity;
    }

    // The host sets keysDown and touchList for one frame, and axes until it changes them.
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touchList = new List<Touch>();
        public static Gyroscope gyro = new Gyroscope();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 2560, height = 1440;
        public static Resolution currentResolution = new Resolution { width = 2560, height = 1440 };
        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class QualitySettings
    {
        static int level;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => (int)(long.Parse(File.ReadLines("/proc/meminfo").First().Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
    }

    public static class Application
    {
        public static void Quit() => Host.Quit = true;
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    // Kept in a plain text file in the working folder, so settings and saves outlast a restart.
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, string> values;
        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame: every object not kept is destroyed and the host's builder for that index runs.
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public int areaMask = -1;
        public Vector3 velocity;
        Vector3? destination;

        public float remainingDistance => destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0;
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // Straight toward the destination at speed per second.
        internal void Move()
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !destination.HasValue) return;
            Vector3 to = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            if (step <= 0) return;
            velocity = to.normalized * speed;
            transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
