// Stand-in for Unity's scene objects: Object (fake null, Destroy, Instantiate), GameObject, Component,
// Behaviour, MonoBehaviour, Transform and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.go.name : _name; }
            set { if (this is Component c) c.go.name = value; else _name = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.go;
            if (go != null && !go.live) Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            else Runtime.destroys.Add((obj, Runtime.clock + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            // The root is kept even when a child is passed, whereas Unity keeps nothing for a
            // child and only warns.
            if (go) go.transform.root.go.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in GameObject.Live)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (Component c in go.components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                Object o = (Object)original.MemberwiseClone();
                o._name = original._name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) Runtime.CopyFields(c, pair.Value, map);
            Runtime.Register(copy);
            return map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            Transform s = src.transform, t = go.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale; t.euler = s.euler;
            map[src] = go; map[s] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.children)
                if (!child.destroyed) Clone(child.go, map).transform.Attach(t);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> Live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool live, keep;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, Runtime.templates == 0) { if (live) Live.Add(this); }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            transform = new Transform { go = this };
            components.Add(transform);
        }

        internal bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) if (!t.go.activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before != activeInHierarchy && live && !Runtime.loading) Runtime.Activated(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (live && c is MonoBehaviour mb) Runtime.Added(mb, true);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        internal T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            var list = new List<T>();
            if (activeInHierarchy) Collect(this, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            if (activeInHierarchy) Collect(this, list, false);
            return list.ToArray();
        }

        internal static bool Collect<T>(GameObject go, List<T> list, bool first) where T : Component
        {
            foreach (Component c in go.components)
                if (c is T t) { list.Add(t); if (first) return true; }
            foreach (Transform child in go.transform.children)
                if (child.go.activeSelf && Collect(child.go, list, first)) return true;
            return false;
        }

        /// <summary>
        /// Inactive objects are searched too, whereas Unity's default skips components on inactive
        /// objects.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { Answer(Send(methodName, null, false), methodName); }
        public void SendMessage(string methodName, object value) { Answer(Send(methodName, value, true), methodName); }

        internal static void Answer(bool answered, string methodName)
        {
            if (!answered) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Calls the method on every MonoBehaviour of this object; false when none has it. Inactive objects get nothing.
        internal bool Send(string methodName, object value, bool hasValue)
        {
            if (!activeInHierarchy) return true;
            bool answered = false;
            Runtime.depth++;
            try
            {
                foreach (Component c in components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                    var m = Runtime.Message(c.GetType(), methodName, hasValue);
                    if (m == null) continue;
                    answered = true;
                    Runtime.Run(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            finally { Runtime.depth--; }
            return answered;
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Live)
            {
                if (go.destroyed || go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = path.Length - 2;
                for (; i >= 0 && path[i] != ""; i--, t = t.parent)
                    if (t.parent == null || t.parent.go.name != path[i]) break;
                if ((i < 0 || path[i] == "") && (!rooted || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag with no match gives null, unlike Unity, which throws for a tag that is not
            // defined in the project's tag list.
            foreach (GameObject go in Live) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() where T : Component { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
        public void SendMessageUpwards(string methodName) { Upwards(methodName, null, false); }
        public void SendMessageUpwards(string methodName, object value) { Upwards(methodName, value, true); }

        void Upwards(string methodName, object value, bool hasValue)
        {
            bool answered = false;
            for (Transform t = transform; t != null; t = t.parent) answered |= t.go.Send(methodName, value, hasValue);
            GameObject.Answer(answered, methodName);
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb) Runtime.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Runtime.Hooks hooks;

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Runtime.Message(GetType(), methodName, value != null);
            if (m != null && Runtime.Call(m, this, m.GetParameters().Length == 1 ? new object[] { value } : null) is IEnumerator e)
                return Runtime.Start(this, e, methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Runtime.coroutines) if (c.owner == this && c.name == methodName) c.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        internal Vector3 euler;
        public Vector3 localPosition { get; set; }
        /// <summary>
        /// Setting localRotation leaves eulerAngles unchanged here, whereas Unity derives
        /// eulerAngles from the rotation.
        /// </summary>
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (value == _parent) return;
                Vector3 pos = position, scale = lossyScale;
                Attach(value);
                position = pos;
                localScale = _parent == null ? scale : Divide(scale, _parent.lossyScale);
            }
        }

        internal void Attach(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            // Parent rotations play no part: under a parent rotated 90 degrees, a child at local
            // (1, 0, 0) still sits along world x, where Unity would turn it.
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        // Stored as given; the matching rotation (Unity's Z, X, Y order) is kept but not applied to positions.
        public Vector3 eulerAngles
        {
            // Setting -90 reads back as -90, where Unity gives 270, and the angles act as local
            // ones, whereas Unity's eulerAngles are in world space.
            get { return euler; }
            set
            {
                euler = value;
                double x = value.x * Math.PI / 360, y = value.y * Math.PI / 360, z = value.z * Math.PI / 360;
                double cx = Math.Cos(x), sx = Math.Sin(x), cy = Math.Cos(y), sy = Math.Sin(y), cz = Math.Cos(z), sz = Math.Sin(z);
                localRotation = new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
                    (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }
}
