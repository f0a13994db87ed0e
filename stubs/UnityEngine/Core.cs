// Stand-in for the Unity engine (UnityEngine): objects, components, script messages and coroutines,
// with Host, the frame loop that does the engine's part here. Only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // The original stands in for a prefab: it may be kept inactive, the copy always starts active.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Host.Copy((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(true);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) => Host.destroys.Add((obj, Time.now + t));

        /// <summary>
        /// In this stub target must be a GameObject, and a component throws an invalid cast; Unity
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Host.Activate(this, value);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script && activeInHierarchy) Host.Wake(script);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// In this stub a tag that is not defined gives an empty array, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object and its active children, as Unity does by default.
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            // MemberwiseClone copies fields as they are, so a copied script still refers to the
            // original's child objects and components. Unity's Instantiate points references
            // within the copied hierarchy at the copies.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour script && gameObject.activeInHierarchy) Host.Send(script, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var c = StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
            if (c != null) c.method = methodName;
            return c;
        }

        public void StopCoroutine(string methodName) => Host.StopAll(this, methodName);

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // World position and rotation only: moving a parent does not move its children.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform root => parent is null ? this : parent.root;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    /// <summary>
    /// The host's part, not Unity's API: the frame loop, scene builders, held keys and a reset for tests.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string sceneToLoad;
        static int frame;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void HoldKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        /// <summary>One frame of dt seconds, scaled by Time.timeScale.</summary>
        public static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (var script in Scripts())
                if (Live(script) && script.enabled && !script.started) { script.started = true; Send(script, "Start"); }
            // In this stub FixedUpdate runs exactly once per step, whatever dt is, while Unity
            // runs it on a fixed timestep, zero or several times in a frame.
            Phase("FixedUpdate");
            Physics.Step();
            Phase("Update");
            foreach (var c in routines.ToArray())
                if (!c.done && c.frame < frame && Time.now >= c.resumeAt - 1e-5) Advance(c);
            Phase("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.now + 1e-5) { destroys.Remove(d); Kill(d.obj); }
            if (sceneToLoad != null) LoadPendingScene();
        }

        /// <summary>Steps frames of dt seconds until the given game time has passed.</summary>
        public static void StepFor(float seconds, float dt = 0.05f)
        {
            double end = Time.now + seconds - 1e-5;
            while (Time.now < end) Step(dt);
        }

        public static void Reset()
        {
            foreach (var go in objects.ToList()) Kill(go);
            routines.Clear();
            destroys.Clear();
            keys.Clear();
            scenes.Clear();
            sceneToLoad = null;
            SceneManagement.SceneManager.active = "";
            frame = 0;
            Time.now = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1f;
            Physics.contacts.Clear();
            PlayerPrefs.DeleteAll();
            PELDERIXInAppPurchases.answersPaid = false;
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy;

        static void Phase(string message)
        {
            foreach (var script in Scripts())
                if (Live(script) && script.enabled && script.started) Send(script, message);
        }

        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = Method(script.GetType(), message);
            if (method == null) return;
            try { method.Invoke(script, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        internal static void Wake(MonoBehaviour script)
        {
            if (!script.awoken) { script.awoken = true; Send(script, "Awake"); }
            if (script.enabled && Live(script)) Send(script, "OnEnable");
        }

        internal static void Activate(GameObject go, bool active)
        {
            foreach (var script in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active) Wake(script);
                else
                {
                    if (script.enabled) Send(script, "OnDisable");
                    StopAll(script);
                }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.done = true; routines.Remove(c); return; }
            c.frame = frame;
            c.resumeAt = Time.now + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void StopAll(MonoBehaviour owner, string method = null)
        {
            foreach (var c in routines.Where(r => ReferenceEquals(r.owner, owner) && (method == null || r.method == method)).ToList()) { c.done = true; routines.Remove(c); }
        }

        /// <summary>
        /// In this stub destroying sends no OnDestroy, unlike Unity. A destroyed component also
        /// only compares equal to null: it stays in its object's list, where GetComponent still
        /// finds it, while Unity removes it.
        /// </summary>
        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activate(go, false);
                go.transform.SetParent(null);
                MarkDestroyed(go);
            }
            obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void LoadPendingScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (var go in objects.Where(o => o.transform.parent is null && !o.keep).ToList()) Kill(go);
            SceneManagement.SceneManager.active = name;
            if (scenes.TryGetValue(name, out Action build)) build();
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = parent != null && original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.SetParent(parent);
            foreach (var c in original.components.Where(c => !(c is Transform))) copy.components.Add(c.CopyTo(copy));
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }
}
