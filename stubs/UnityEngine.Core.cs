// Stand-in for Unity's engine core (UnityEngine: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, Time, Debug, Application, Screen, attributes, coroutines), written from
// the game scripts' calls. Host is the stand-in's own door for the program that plays Unity's part:
// it registers scene builders, marks templates (prefabs) and runs frames through the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }
        public override string ToString() => name;

        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Engine.Destroys.Add((obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            if (obj is Component c) obj = c.gameObject;
            // A child object marks its root, so the whole hierarchy it sits in survives a scene
            // load; Unity applies this only to root objects and warns for any other.
            if (obj is GameObject g) g.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_Template, m_DontDestroy;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Transform()) { }
        internal GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.Objects.Add(this);
            if (Engine.Loading > 0) Engine.ToWake.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !m_Destroyed && !transform.root.gameObject.m_Template;
        internal bool Running => activeInHierarchy && InScene;

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = Running;
            m_ActiveSelf = value;
            if (Running && !was) Engine.Wake(this, true);
            else if (was && !Running) Engine.Sleep(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                // A RectTransform takes the plain Transform's place, as in a UI object.
                var old = transform;
                t.m_GameObject = this;
                t.CopyPlacement(old);
                m_Components[m_Components.IndexOf(old)] = t;
                transform = t;
                return t;
            }
            c.m_GameObject = this;
            m_Components.Add(c);
            if (Engine.Loading == 0 && Running) Engine.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                list.AddRange(t.gameObject.m_Components.OfType<T>());
                foreach (var ch in t.m_Children) Walk(ch);
            }
            Walk(transform);
            return list.ToArray();
        }
        /// <summary>
        /// Inactive objects on the way up are searched too, whereas Unity returns components on
        /// active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>
        /// The options are ignored and a missing method passes silently, whereas Unity logs an
        /// error under RequireReceiver, which is also the default of the shorter overloads here.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !c.m_Destroyed) Engine.Call(mb, methodName, value, true);
        }

        /// <summary>
        /// Leading and trailing slashes are trimmed, so "/Menu" finds an active Menu at any depth,
        /// while in Unity a leading slash only matches root objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (var g in Engine.Live())
            {
                if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                var t = g.transform;
                bool fits = true;
                for (int i = path.Length - 2; i >= 0 && fits; i--)
                {
                    t = t.parent;
                    fits = t != null && t.name == path[i];
                }
                if (fits) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_Live, m_Started;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public bool CompareTag(string t) => m_GameObject.tag == t;
        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

        // The engine's own work for a built-in component, once a frame while it is active.
        internal virtual void EngineFrame() { }
        internal virtual void EngineEnable() { }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (value == m_Enabled) return;
                m_Enabled = value;
                if (m_GameObject == null || !m_Awoken || !m_GameObject.Running) return;
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
        internal void SetEnabledQuietly(bool value) { m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
            => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value, false), methodName);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.Owner == this && c.MethodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.Owner == this && c.Routine == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);

        public void Invoke(string methodName, float time) => Engine.Invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        Quaternion m_LocalRotation = Quaternion.identity;

        internal void CopyPlacement(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalRotation = t.m_LocalRotation;
            m_LocalScale = t.m_LocalScale;
            m_Parent = t.m_Parent;
            m_Children.AddRange(t.m_Children);
            foreach (var ch in m_Children) ch.m_Parent = this;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(t)] = this;
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
        }

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo)
            => position += relativeTo == Space.Self ? rotation * translation : translation;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.Running;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (gameObject.Running && !was) Engine.Wake(gameObject, true);
            else if (was && !gameObject.Running) Engine.Sleep(gameObject);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
    }

    public class RectTransform : Transform { }

    public static class Time
    {
        internal static float m_DeltaTime, m_UnscaledDeltaTime;
        internal static bool m_InFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// In Unity, time read inside FixedUpdate gives the fixed-step clock; this always gives the
        /// time of the current frame.
        /// </summary>
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float deltaTime => m_InFixedStep ? fixedDeltaTime : m_DeltaTime;
        public static float unscaledDeltaTime => m_UnscaledDeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        // The folder of the running program, where Unity would give the game's data folder.
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// Any network interface that is up and not loopback counts as a local network, so the
        /// carrier value never comes back, where Unity reports a mobile data connection as carrier.
        /// </summary>
        public static NetworkReachability internetReachability
            => System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                && n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    public struct Resolution { public int width, height, refreshRate; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 at 60 Hz, where Unity reports the real window and display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction
    {
        internal Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal object Waiting;
        internal float ResumeAt;
        internal int StepFrame;
        internal bool Done;
    }

    // The stand-in's player loop and object registry.
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> ToWake = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour Owner, string Method, float At)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object Obj, float At)> Destroys = new List<(Object, float)>();
        internal static int Loading;
        internal static float s_FixedTime;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static IEnumerable<GameObject> Live() => Objects.Where(g => g.InScene).ToList();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return s_Methods[(type, name)] = list.ToArray();
        }

        // Calls a method of a script by name, whatever its access, with or without the argument.
        internal static object Call(MonoBehaviour mb, string name, object arg, bool message)
        {
            var ms = Methods(mb.GetType(), name);
            var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (message && result is IEnumerator e) StartCoroutine(mb, e, name);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Host.Fail(ex.InnerException);
                return null;
            }
        }

        internal static void Wake(GameObject g, bool recurse)
        {
            if (!g.Running) return;
            foreach (var c in g.m_Components.ToArray()) WakeComponent(c);
            if (recurse)
                foreach (var ch in g.transform.m_Children.ToArray()) Wake(ch.gameObject, true);
        }

        internal static void WakeComponent(Component c)
        {
            if (c.m_Destroyed || !c.gameObject.Running) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour mb) Call(mb, "Awake", null, false);
            }
            if (!c.m_Live && (!(c is Behaviour b) || b.enabled) && c.gameObject.Running) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.m_Live = true;
            c.EngineEnable();
            if (c is MonoBehaviour mb) Call(mb, "OnEnable", null, false);
        }

        internal static void Disable(Component c)
        {
            c.m_Live = false;
            if (c is MonoBehaviour mb) Call(mb, "OnDisable", null, false);
        }

        internal static void Sleep(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (c.m_Live) Disable(c);
                if (c is MonoBehaviour mb) StopCoroutines(x => x.Owner == mb);
            }
            foreach (var ch in g.transform.m_Children.ToArray())
                if (ch.gameObject.m_ActiveSelf) Sleep(ch.gameObject);
        }

        internal static void WakeLoaded()
        {
            var list = ToWake.ToArray();
            ToWake.Clear();
            foreach (var g in list) Wake(g, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            // On an object that is not running this gives null silently, where Unity logs an error
            // that the coroutine could not be started because the object is inactive.
            if (routine == null || !owner.gameObject.Running) return null;
            var c = new Coroutine { Owner = owner, Routine = routine, MethodName = name };
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in Coroutines.Where(x => which(x))) c.Done = true;
        }

        static void Step(Coroutine c)
        {
            c.StepFrame = Time.frameCount;
            bool more;
            try { more = c.Routine.MoveNext(); }
            catch (Exception ex) { Host.Fail(ex); more = false; }
            if (!more) { c.Done = true; return; }
            c.Waiting = c.Routine.Current;
            if (c.Waiting is WaitForSeconds w) c.ResumeAt = Time.time + w.m_Seconds;
            else if (c.Waiting is IEnumerator nested) c.Waiting = StartCoroutine(c.Owner, nested, null);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.Waiting)
            {
                case WaitForSeconds _: return Time.time >= c.ResumeAt;
                case WaitUntil u: return u.m_Predicate();
                case WaitForEndOfFrame _: return false;
                case Coroutine inner: return inner.Done;
                case AsyncOperation op: return op.isDone;
                default: return c.StepFrame < Time.frameCount;
            }
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.Done || c.Owner.m_Destroyed || !c.Owner.gameObject.Running) { c.Done = true; continue; }
                bool go;
                try { go = ready(c); }
                catch (Exception ex) { Host.Fail(ex); go = false; c.Done = true; }
                if (go) Step(c);
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        static IEnumerable<Component> Running()
            => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.ToArray()).ToList();

        // Start comes before a behaviour's first update, also for one enabled during this frame.
        static void Message(string name)
        {
            foreach (var c in Running())
                if (c.m_Live && !c.m_Destroyed && c is MonoBehaviour mb)
                {
                    if (!c.m_Started)
                    {
                        c.m_Started = true;
                        Call(mb, "Start", null, true);
                        if (!c.m_Live || c.m_Destroyed) continue;
                    }
                    if (name != "Start") Call(mb, name, null, false);
                }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.m_UnscaledDeltaTime = dt;
            Time.m_DeltaTime = dt * Time.timeScale;
            Time.time += Time.m_DeltaTime;
            Time.unscaledTime += dt;
            Input.BeginFrame();

            Message("Start");

            s_FixedTime += Time.m_DeltaTime;
            // A frame runs at most 50 fixed steps and then drops any leftover longer than one
            // step. After a 2 s frame with 0.02 s steps, 50 steps run and the 1 s still owed is
            // lost. Unity caps the frame's time with Time.maximumDeltaTime instead.
            for (int steps = 0; Time.fixedDeltaTime > 0 && s_FixedTime >= Time.fixedDeltaTime - 1e-6f && steps < 50; steps++)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                Time.m_InFixedStep = true;
                Message("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.m_InFixedStep = false;
            }
            if (s_FixedTime > Time.fixedDeltaTime) s_FixedTime = 0;

            Message("Update");
            RunCoroutines(Ready);
            foreach (var i in Invokes.Where(i => i.At <= Time.time).ToList())
            {
                Invokes.Remove(i);
                if (!i.Owner.m_Destroyed) Call(i.Owner, i.Method, null, true);
            }
            foreach (var c in Running())
                if (c.m_Live && !c.m_Destroyed) c.EngineFrame();
            Message("LateUpdate");
            Message("OnRenderObject");
            RunCoroutines(c => c.Waiting is WaitForEndOfFrame);

            foreach (var d in Destroys.Where(d => d.At <= Time.time).ToList())
            {
                Destroys.Remove(d);
                DestroyNow(d.Obj);
            }
            SceneManagement.SceneManager.EndOfFrame();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_Destroyed) return;
            if (o is GameObject g)
            {
                if (g.Running) Sleep(g);
                foreach (var ch in g.transform.m_Children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in g.m_Components.ToArray()) Gone(c);
                g.m_Destroyed = true;
                g.transform.m_Parent?.m_Children.Remove(g.transform);
                Objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c.m_Live) Disable(c);
                Gone(c);
                c.gameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c.m_Awoken && c is MonoBehaviour mb) Call(mb, "OnDestroy", null, false);
            c.m_Destroyed = true;
        }
    }

    // Clones a GameObject hierarchy as Unity's Instantiate does: new components whose field
    // initializers run, serialized fields copied, links into the clone pointed at the clone.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var source = original is Component oc ? oc.gameObject : original as GameObject;
            // Anything else, such as a ScriptableObject, comes back as the same object, not as a
            // copy as Unity would make.
            if (source == null) return original;
            var map = new Dictionary<object, object>();
            var made = new List<GameObject>();
            Engine.Loading++;
            GameObject copy;
            try { copy = Copy(source, map, made); }
            finally { Engine.Loading--; }
            foreach (var g in made) Engine.ToWake.Remove(g);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var g in made) Engine.Wake(g, false);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map, List<GameObject> made)
        {
            var c = new GameObject(g.name, (Transform)Activator.CreateInstance(g.transform.GetType(), true))
            {
                tag = g.tag, layer = g.layer, m_ActiveSelf = g.m_ActiveSelf
            };
            made.Add(c);
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            c.transform.localScale = g.transform.localScale;
            foreach (var comp in g.m_Components)
            {
                if (comp is Transform) continue;
                var n = (Component)Activator.CreateInstance(comp.GetType(), true);
                n.m_GameObject = c;
                c.m_Components.Add(n);
                map[comp] = n;
            }
            foreach (var ch in g.transform.m_Children)
                Copy(ch.gameObject, map, made).transform.SetParent(c.transform, false);
            return c;
        }

        static bool Serialized(FieldInfo f, bool builtIn)
            => !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
               && (builtIn || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
               && Serializable(f.FieldType);

        static bool Serializable(Type t)
            => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
               || (t.IsValueType && t.Assembly == typeof(Object).Assembly) || (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
               || t.IsArray && Serializable(t.GetElementType())
               || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
               || t.GetCustomAttribute<SerializableAttribute>() != null;

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool builtIn = from.GetType().Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, builtIn)) f.SetValue(to, Value(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).SetEnabledQuietly(b.enabled);
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) l.Add(Value(e, map));
                    return l;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Assembly == typeof(Object).Assembly) return v;
            var copy = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(copy, Value(f.GetValue(v), map));
            return copy;
        }
    }
}
