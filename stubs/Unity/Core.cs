// Stand-in for the Unity engine's core: objects, components, their messages, coroutines, scenes, resources, and the host
// side (Host) that the editor or player would be: it makes prefabs and scenes, runs frames and sends application messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed, dying;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// Clones the whole hierarchy, copying serialized fields deeply; references into the original point into the clone.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject or a Component can be cloned here: any other Object, a
            // ScriptableObject for one, fails this cast with an InvalidCastException, while Unity
            // clones it.
            var root = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Host.Defer(() =>
            {
                var clone = CloneTree(root, map);
                clone.name = root.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                if (parent) clone.transform.SetParent(parent, false);
            });
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            c.active = g.active; c.layer = g.layer;
            map[g] = c; map[g.transform] = c.transform;
            foreach (var comp in g.components.Where(x => !(x is Transform)))
                map[comp] = c.Attach((Component)Activator.CreateInstance(comp.GetType(), true));
            foreach (var child in g.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(c.transform, false);
            return c;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static bool IsClass(Type t) => (t.IsSerializable || typeof(UnityEventBase).IsAssignableFrom(t)) && !t.IsValueType && t.Assembly != typeof(object).Assembly;

        /// As the engine's serializer does, a serialized string, array, list or serializable class is never left null.
        internal static void Fill(object o, int depth = 0)
        {
            foreach (var f in Serialized(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                // Nested serializable classes are filled down to seven levels here, while Unity's
                // serializer goes on to ten levels before it stops.
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (!t.IsAbstract && (typeof(IList).IsAssignableFrom(t) || (depth < 7 && !t.IsSubclassOf(typeof(Object)) && IsClass(t))))
                {
                    var v = Activator.CreateInstance(t, true);
                    if (!(v is IList)) Fill(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            Fill(dst);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return o && map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(CopyValue(e, map));
                return n;
            }
            // A field whose type Unity does not serialize, such as a Dictionary or a class without
            // [Serializable], keeps the original's reference here, so clone and original share one
            // instance; Unity leaves the clone with the value its own initializer gave.
            if (v == null || v is Delegate || !IsClass(v.GetType())) return v;
            var t = v.GetType();
            var copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map);
            return copy;
        }

        public static void Destroy(Object o)
        {
            if (!o || o.dying) return;
            o.dying = true;
            Host.pendingDestroy.Add(o);
        }

        public static void DestroyImmediate(Object o)
        {
            if (!o) return;
            // Destroying the Transform itself only takes it out of the component list here, which
            // leaves the object's transform property on a dead component; Unity refuses to destroy
            // a Transform and logs an error.
            if (o is GameObject g) g.Kill();
            else if (o is Component c) c.Kill(c.gameObject.Live);
            else o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g) g.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Only components of live objects are searched, so asking for GameObject or a
        /// ScriptableObject type gives an empty array here, whereas Unity also returns loaded
        /// objects of those types.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => g.Live).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, pending, kept;
        public int layer;
        public Transform transform { get; private set; }

        /// <summary>
        /// A GameObject made without a name is called "GameObject" here, while Unity names it "New
        /// Game Object".
        /// </summary>
        public GameObject() : this("GameObject") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            prefab = Host.prefabMode > 0;
            if (Host.defer > 0) { pending = true; Host.deferred.Add(this); }
            Host.objects.Add(this);
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (var t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => activeInHierarchy && !prefab && !pending;

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = Live;
            active = value;
            Changed(was);
        }

        internal void Changed(bool was)
        {
            if (was != Live) Propagate(!was);
        }

        void Propagate(bool on)
        {
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b) continue;
                if (on) Wake(b);
                else
                {
                    if (b.enabled && b.awoken) b.Call("OnDisable");
                    b.StopAllCoroutines();
                }
            }
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.Propagate(on);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || !b.gameObject.Live) return;
            if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
            if (b && b.enabled && b.gameObject.Live) b.Call("OnEnable");
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            Fill(c);
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = Attach((Component)Activator.CreateInstance(t, true));
            Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c && c != null) return c;
            return default;
        }

        public void SendMessage(string method, object arg = null)
        {
            // The method is called on every behaviour even when the object is inactive, and a
            // message that nothing handles is dropped silently; by default Unity sends nothing to
            // inactive objects and logs an error when there is no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) if (b) b.Call(method, arg);
        }

        /// <summary>
        /// Only an exact name matches here, while Unity also accepts a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.Live && g.name == name);

        internal void Kill()
        {
            if (destroyed) return;
            bool live = Live;
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (var c in components.ToArray()) c.Kill(live);
            transform.parent?.children.Remove(transform);
            destroyed = true;
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method, object arg = null) => gameObject.SendMessage(method, arg);

        internal virtual void Kill(bool live)
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && gameObject.Live) (this as MonoBehaviour)?.Call(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// Sends a message found by name whatever its access, as the engine does.
        internal void Call(string method, object arg = null)
        {
            var key = (GetType(), method);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                messages[key] = m;
            }
            if (m == null) return;
            // An exception thrown by a message reaches the caller here, so it stops Host.Frame or
            // whatever sent it, unless Host.Reset is running; Unity logs such an exception and
            // goes on with the other scripts.
            try
            {
                var r = m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch when (Host.resetting) { }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines() { foreach (var c in Host.coroutines.Where(c => c.owner == this)) c.done = true; }

        internal override void Kill(bool live)
        {
            StopAllCoroutines();
            if (live && awoken)
            {
                if (enabled) Call("OnDisable");
                Call("OnDestroy");
            }
            base.Kill(live);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, while Unity also sends a new ScriptableObject Awake and
        /// OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform root => _parent ? _parent.root : this;
        /// <summary>
        /// Only a direct child's exact name matches here, while Unity's Transform.Find also follows
        /// a path such as "Child/Grandchild".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void SetAsLastSibling() { var l = _parent?.children; if (l == null) return; l.Remove(this); l.Add(this); }

        public Vector3 position
        {
            get => _parent ? _parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = _parent ? _parent.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => _parent ? _parent.rotation * localRotation : localRotation;
            set => localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value;
        }
        public Vector3 lossyScale => _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var pos = position; var rot = rotation; var scale = lossyScale;
            bool was = gameObject.Live;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p ? p.lossyScale : Vector3.one;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            gameObject.Changed(was);
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The rect is sizeDelta centred on the pivot, and anchoredPosition is the local position.
        /// Both agree with Unity only when the pivot is centred and both anchors meet at the
        /// parent's pivot; with other anchors or pivots, Unity gives different values.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float s) { seconds = s; } }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int stepFrame;
        internal bool done;

        internal bool Ready() =>
            wait is WaitForSeconds ? Time.time >= until :
            wait is WaitForSecondsRealtime ? Time.unscaledTime >= until :
            wait is Coroutine c ? c.done : true;

        /// Runs to the next yield; a yielded IEnumerator runs nested at once.
        internal void Step()
        {
            stepFrame = Time.frameCount;
            while (stack.Count > 0 && !done)
            {
                var e = stack.Peek();
                if (!e.MoveNext()) { stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = e.Current;
                until = wait is WaitForSeconds s ? Time.time + s.seconds : wait is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime, timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// This is the summed unscaled frame time, so it moves only when Host steps a frame;
        /// Unity's value is wall-clock time and also moves within a frame.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
    }

    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        /// Host-made prefabs by path; else a data asset from the Resources folder beside the build (<path>.json or <path>.txt).
        public static T Load<T>(string path) where T : Object
        {
            if (!Host.resources.TryGetValue(path, out var o))
            {
                var f = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(f + ".json"))
                {
                    o = ScriptableObject.CreateInstance(typeof(T));
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(f + ".json"), o);
                }
                else if (File.Exists(f + ".txt"))
                    o = new TextAsset { text = File.ReadAllText(f + ".txt") };
                if (o == null) return null;
                o.name = Path.GetFileName(path);
                Host.resources[path] = o;
            }
            return o as T;
        }
    }

    /// The host side: what the editor or the player does around the scripts.
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>(), deferred = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static int defer, prefabMode;
        internal static bool resetting;

        /// Objects made inside build are a prefab: outside the scene, their scripts get no messages. Registered in Resources under path.
        public static GameObject Prefab(string path, Func<GameObject> build)
        {
            prefabMode++;
            try
            {
                var g = build();
                if (path != null) resources[path] = g;
                return g;
            }
            finally { prefabMode--; }
        }

        /// Objects made inside build get Awake and OnEnable only when it ends, as a loaded scene's do.
        public static void Build(Action build) => Defer(build);

        /// How SceneManager.LoadScene builds the named scene.
        public static void Scene(string name, Action build) => scenes[name] = build;

        internal static void Defer(Action build)
        {
            defer++;
            try { build(); }
            finally { defer--; }
            if (defer > 0) return;
            var made = deferred.ToList();
            deferred.Clear();
            foreach (var g in made) g.pending = false;
            foreach (var g in made)
                foreach (var c in g.components.ToArray()) GameObject.Wake(c);
        }

        static bool Runs(MonoBehaviour b) => b && !b.dying && !b.gameObject.dying && b.enabled && b.gameObject.Live;
        static List<MonoBehaviour> Running() => objects.Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// One frame: Starts, Updates (the EventSystem's among them), coroutines, then the destroys of the frame.
        public static void Frame(float dt = 0.02f)
        {
            // Only Start and Update are sent here, while Unity also sends FixedUpdate and
            // LateUpdate. Unity also caps deltaTime at Time.maximumDeltaTime, and this stub does
            // not.
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            var live = Running();
            foreach (var b in live)
                if (Runs(b) && !b.started) { b.started = true; b.Call("Start"); }
            foreach (var b in live)
                if (Runs(b) && b.started) b.Call("Update");
            foreach (var c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && c.stepFrame != Time.frameCount && c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            var dead = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in dead) Object.DestroyImmediate(o);
        }

        public static void Frames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Frame(dt); }
        public static void Run(float seconds, float dt = 0.02f) { for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt); }

        /// An application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every running script.
        public static void Send(string message, object arg = null) { foreach (var b in Running()) if (b) b.Call(message, arg); }

        /// A pointer click on the object.
        public static void Click(GameObject go)
        {
            foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
        }

        /// A clean state: no objects, prefabs, scenes, prefs, input or time.
        public static void Reset()
        {
            resetting = true;
            try { foreach (var g in objects.Where(g => !g.transform.parent).ToList()) Object.DestroyImmediate(g); }
            finally { resetting = false; }
            objects.Clear(); deferred.Clear(); coroutines.Clear(); pendingDestroy.Clear(); resources.Clear(); scenes.Clear();
            defer = prefabMode = 0;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            SceneManager.Reset();
            PlayerPrefs.Reset(); Input.Reset(); Application.Reset(); Screen.Reset(); QualitySettings.Reset();
            AudioListener.volume = 1;
            Cursor.visible = true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();

        public int GetPersistentEventCount() => calls.Count;

        /// The host side: a call set in the inspector, with its constant argument when it has one.
        public void AddPersistentListener(Object target, string method, object argument = null) =>
            calls.Add(new PersistentCall { target = target, method = method, argument = argument });

        protected void InvokePersistent(params object[] args)
        {
            foreach (var c in calls.ToArray())
            {
                if (!c.target) continue;
                var a = c.argument != null ? new[] { c.argument } : args;
                var m = c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == c.method && x.GetParameters().Length <= a.Length).OrderByDescending(x => x.GetParameters().Length).First();
                m.Invoke(c.target, BindingFlags.DoNotWrapExceptions, null, a.Take(m.GetParameters().Length).ToArray(), null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        UnityAction listeners;
        public void AddListener(UnityAction a) => listeners += a;
        public void RemoveListener(UnityAction a) => listeners -= a;
        public void RemoveAllListeners() => listeners = null;
        public void Invoke() { InvokePersistent(); listeners?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        UnityAction<T0> listeners;
        public void AddListener(UnityAction<T0> a) => listeners += a;
        public void RemoveListener(UnityAction<T0> a) => listeners -= a;
        public void RemoveAllListeners() => listeners = null;
        public void Invoke(T0 arg0) { InvokePersistent(arg0); listeners?.Invoke(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static string active = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// A single load destroys what is not kept across loads, then builds the scene as the host registered it.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // The old objects are destroyed and the new scene is built before this call returns,
            // while Unity completes a LoadScene in the next frame.
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in Host.objects.Where(g => !g.prefab && !g.kept && !g.transform.parent).ToList()) Object.DestroyImmediate(g);
                active = sceneName;
            }
            Host.Build(build);
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
        }

        internal static void Reset() { active = ""; sceneLoaded = null; }
    }
}
