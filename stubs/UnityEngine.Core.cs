// Stand-in for the Unity engine (Unity does not exist here): objects, components, messages, scenes and frames,
// plus Host, the few calls with which example/ and tests do the host's part (scenes, prefabs, frames, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, position, rotation);
        public static void Destroy(Object obj, float t = 0) => Host.destroyQueue.Add((obj, Time.time + t));
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).transform.root.gameObject.keep = true;
        public static Object FindObjectOfType(Type type) => Host.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true, keep, prefab;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && InScene) Host.Wake(b);
            return c;
        }

        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform t in transform.children.ToList())
                foreach (GameObject g in t.gameObject.Tree(activeOnly)) yield return g;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);

        public void SendMessage(string method, object value = null)
        {
            if (destroyed || !activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started;
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
        public bool enabled
        {
            get => on;
            set
            {
                bool was = on;
                on = value;
                if (value && !was && awoken && gameObject.activeInHierarchy && this is MonoBehaviour b) Host.Call(b, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
        public void InvokeRepeating(string method, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { owner = this, method = method, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string method) => Host.invokes.RemoveAll(i => i.owner == this && i.method == method);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public Transform root => parentTransform is null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        public void Rotate(Vector3 eulers, Space space = Space.Self)
        {
            if (space == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.World ? v : TransformDirection(v);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool Quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static int pendingScene = -1;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        // Keeps a host-made object out of the scene: it gets no messages until it is copied.
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        public static GameObject Find(string name) => objects.FirstOrDefault(g => g.InScene && g.name == name);

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[(b.GetType(), name)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Wake(GameObject root)
        {
            if (loading || !root.InScene) return;
            foreach (GameObject g in root.Tree(true).ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (loading) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in source.Tree(false))
            {
                map[g] = g.Copy();
                foreach (Component c in g.components) map[c] = c.Copy();
            }
            foreach (object copy in map.Values.ToList()) Remap(copy, map);
            GameObject root = (GameObject)map[source];
            root.transform.SetParent(null);
            root.prefab = root.keep = false;
            foreach (object copy in map.Values)
            {
                if (copy is GameObject g) objects.Add(g);
                if (copy is Behaviour b) b.awoken = b.started = false;
                if (copy is Renderer r) r.visible = false;
                if (copy is Animator a) a.values = new Dictionary<string, object>(a.values);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            Wake(root);
            return (T)map[original];
        }

        // Fields, arrays and lists of the copies that point inside the copied object point to the copy's own parts.
        static void Remap(object copy, Dictionary<object, object> map)
        {
            for (Type t = copy.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(copy, mapped);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array c = (Array)a.Clone();
                        for (int i = 0; i < c.Length; i++)
                            if (c.GetValue(i) is object e && map.TryGetValue(e, out object m)) c.SetValue(m, i);
                        f.SetValue(copy, c);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        IList c = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) c.Add(e is not null && map.TryGetValue(e, out object m) ? m : e);
                        f.SetValue(copy, c);
                    }
                }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.Tree(false).ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (b.awoken && b.isActiveAndEnabled && !b.destroyed) Call(b, message);
        }

        // Runs one frame of the given length (unscaled seconds).
        public static void Frame(float length = 0.02f)
        {
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken && !b.started && b.enabled).ToList()).Count > 0)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Each("FixedUpdate");
            Physics.CheckTriggers();
            Each("Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time || !i.owner.gameObject.activeInHierarchy) continue;
                if (i.repeat > 0) i.due = Math.Max(i.due + i.repeat, Time.time);
                else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            Each("LateUpdate");
            foreach (AI.NavMeshAgent agent in Live().SelectMany(g => g.components.OfType<AI.NavMeshAgent>()).ToList()) agent.Move();
            Renderer.CheckVisibility();
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene >= 0) LoadScene();
            objects.RemoveAll(g => g.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            Input.keysDown.Clear();
            Input.touchList.Clear();
        }

        static void LoadScene()
        {
            int scene = pendingScene;
            pendingScene = -1;
            objects.Where(g => g.transform.parent is null && !g.keep).ToList().ForEach(DestroyNow);
            objects.RemoveAll(g => g.destroyed);
            int first = objects.Count;
            loading = true;
            Scenes[scene]();
            loading = false;
            foreach (GameObject g in objects.Skip(first).Where(g => g.transform.parent is null).ToList()) Wake(g);
        }

        // Clears everything for a new run: objects, invokes, time, input and settings (not the saved preferences).
        public static void Reset()
        {
            objects.ForEach(DestroyNow);
            objects.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            pendingScene = -1;
            Quit = false;
            Time.time = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.keysDown.Clear();
            Input.touchList.Clear();
            Input.axes.Clear();
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            QualitySettings.SetQualityLevel(0);
            Physics.touching.Clear();
        }
    }
}
