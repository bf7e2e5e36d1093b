// Stand-in for Unity's UnityEngine object model (Object, GameObject, Component, Transform,
// RectTransform, MonoBehaviour): a plain in-memory scene that the client hooks can build and search.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        internal static readonly List<Object> Live = new List<Object>();
        readonly int _id = ++_nextId;
        internal bool Destroyed;

        public Object() { Live.Add(this); }

        public virtual string name { get; set; } = "";
        public int GetInstanceID() => _id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => _id;
        public override bool Equals(object other) => ReferenceEquals(this, other);

        // Unity compares a destroyed object equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.Destroyed, bn = ReferenceEquals(b, null) || b.Destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        /// <summary>
        /// Destroys at once; Unity defers destruction to the end of the frame.
        /// </summary>
        public static void Destroy(Object o) => DestroyImmediate(o);
        /// <summary>
        /// The delay is ignored here; Unity waits that many seconds first.
        /// </summary>
        public static void Destroy(Object o, float delay) => DestroyImmediate(o);
        public static void DestroyImmediate(Object o)
        {
            if (ReferenceEquals(o, null) || o.Destroyed) return;
            o.Destroyed = true;
            Live.Remove(o);
            // No OnDisable or OnDestroy runs here, unlike Unity, which calls them on the
            // behaviours it destroys.
            switch (o)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.Children.ToList()) DestroyImmediate(child.gameObject);
                    go.transform.SetParent(null);
                    foreach (Component c in go.Components.ToList()) { c.Destroyed = true; Live.Remove(c); }
                    break;
                case Transform t:
                    DestroyImmediate(t.gameObject);
                    break;
                case Component c:
                    c.gameObject.Components.Remove(c);
                    break;
            }
        }
        /// <summary>
        /// Does nothing here; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);
        /// <summary>
        /// worldPositionStays is ignored: the copy keeps its local values under the new parent, as
        /// Unity does only when it is false.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent);
        public static Object Instantiate(Object original) => Clone(original, null);

        static Object Clone(Object original, Transform parent)
        {
            switch (original)
            {
                case GameObject go:
                    GameObject copy = GameObject.Copy(go, parent);
                    copy.name = go.name + "(Clone)";
                    Wake(copy);
                    return copy;
                case Component c:
                    GameObject holder = GameObject.Copy(c.gameObject, parent);
                    holder.name = c.gameObject.name + "(Clone)";
                    Wake(holder);
                    return holder.Components[c.gameObject.Components.IndexOf(c)];
                default:
                    Object o = (Object)Activator.CreateInstance(original.GetType());
                    o.name = original.name;
                    return o;
            }
        }

        // A fresh copy runs Awake on its components, then OnEnable where it is active.
        static void Wake(GameObject copy)
        {
            foreach (Transform t in copy.transform.Walk().ToList())
                foreach (Component c in t.gameObject.Components.Skip(1).ToList()) c.Invoke("Awake");
            if (copy.activeInHierarchy) copy.transform.Propagate(true);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            Live.OfType<T>().Where(o => includeInactive || !(o is Component c) || c.gameObject.activeInHierarchy)
                .Where(o => !(o is GameObject g) || includeInactive || g.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        bool _active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            Attach(rect ? new RectTransform() : new Transform());
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public Transform transform => (Transform)Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public int layer { get; set; }
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();
        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) transform.Propagate(activeInHierarchy);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                GameObject root = Live.OfType<GameObject>().FirstOrDefault(g => g.activeInHierarchy && g.transform.parent == null && g.name == parts[0]);
                Transform found = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            return Live.OfType<GameObject>().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type) && !(transform is RectTransform))
            {
                // A UI object swaps its plain transform for a rect transform, keeping its place.
                Transform old = transform;
                RectTransform rect = new RectTransform { gameObject = this };
                rect.TakePlaceOf(old);
                Components[0] = rect;
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            c.Invoke("Awake");
            if (activeInHierarchy && (!(c is Behaviour b) || b.enabled)) c.Invoke("OnEnable");
            return c;
        }

        public T GetComponent<T>() => transform.GetComponent<T>();
        public Component GetComponent(Type type) => transform.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponents<T>() => transform.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy._active = source._active;
            copy.layer = source.layer;
            source.transform.CopyTo(copy.transform);
            foreach (Component c in source.Components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                c.CopyTo(clone);
                copy.Attach(clone);
            }
            foreach (Transform child in source.transform.Children.ToList())
                Copy(child.gameObject, copy.transform);
            copy.transform.SetParent(parent, false);
            return copy;
        }
    }

    public class Component : Object
    {
        GameObject _gameObject;
        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name ?? ""; set { if (gameObject != null) gameObject.name = value; } }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => gameObject.Components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => gameObject.Components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.Components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal void Invoke(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object result = m?.Invoke(this, null);
            if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        // Copies serialized state to a clone made by Instantiate.
        internal virtual void CopyTo(Component clone)
        {
            for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every field that is not readonly, private ones included, where Unity
                    // copies only serialized fields.
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object value = f.GetValue(this);
                    // A clone gets events of its own, without the original's listeners.
                    if (value != null && value.GetType().Namespace == "UnityEngine.Events") value = Activator.CreateInstance(value.GetType());
                    f.SetValue(clone, value);
                }
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Invoke(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> Frames = new Stack<IEnumerator>();
        internal float WaitUntil;
        internal MonoBehaviour Owner;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public float waitTime { get; set; }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { Owner = this };
            c.Frames.Push(routine);
            Running.Add(c);
            Step(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine) => Running.Remove(routine);
        public void StopAllCoroutines() => Running.RemoveAll(c => c.Owner == this);
        /// <summary>
        /// The delay is ignored and the method runs at once; Unity calls it after that many
        /// seconds.
        /// </summary>
        public void Invoke(string methodName, float time) => Invoke(methodName);

        // One frame of the stand-in player loop: Update on every enabled behaviour, then the
        // coroutines that are due. The host calls this once per frame.
        public static void RunFrame()
        {
            Time.Advance();
            // Start is never called here; Unity runs it once before a behaviour's first Update.
            foreach (MonoBehaviour b in Live.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                if (!b.Destroyed) b.Invoke("Update");
            foreach (MonoBehaviour b in Live.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                if (!b.Destroyed) b.Invoke("LateUpdate");
            foreach (Coroutine c in Running.ToList())
                if (Time.realtimeSinceStartup >= c.WaitUntil) Step(c);
        }

        static void Step(Coroutine c)
        {
            while (c.Frames.Count > 0)
            {
                if (c.Owner.Destroyed) { Running.Remove(c); return; }
                IEnumerator top = c.Frames.Peek();
                if (!top.MoveNext()) { c.Frames.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: c.Frames.Push(nested); continue;
                    case WaitForSecondsRealtime w: c.WaitUntil = Time.realtimeSinceStartup + w.waitTime; return;
                    // Waits in real time, ignoring Time.timeScale, unlike Unity's scaled
                    // WaitForSeconds.
                    case WaitForSeconds w: c.WaitUntil = Time.realtimeSinceStartup + w.Seconds; return;
                    // WaitForEndOfFrame resumes on the next frame here, not at the end of the
                    // current one as in Unity.
                    default: c.WaitUntil = 0; return;
                }
            }
            Running.Remove(c);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        /// <summary>
        /// World rotation is just the local one here; Unity combines it with the parents'
        /// rotations.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => Children.Count;
        public Transform root => _parent == null ? this : _parent.root;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        /// <summary>
        /// Ignores rotation; Unity's TransformPoint also rotates the point.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject != null && gameObject.activeInHierarchy;
            _parent?.Children.Remove(this);
            _parent = p;
            p?.Children.Add(this);
            if (worldPositionStays) position = world;
            if (gameObject != null && was != gameObject.activeInHierarchy) Propagate(gameObject.activeInHierarchy);
        }

        public Transform GetChild(int index) => Children[index];
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.Children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.Children.Remove(this);
            _parent.Children.Insert(Math.Max(0, Math.Min(index, _parent.Children.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t._parent) if (t == other) return true;
            return false;
        }

        // A path of child names separated by '/'.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

        public IEnumerator GetEnumerator() => Children.ToList().GetEnumerator();

        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform c in Children.ToList())
                foreach (Transform d in c.Walk()) yield return d;
        }

        internal void Propagate(bool active)
        {
            foreach (Transform t in Walk())
            {
                if (t != this && !t.gameObject.activeSelf) continue;
                foreach (Behaviour b in t.gameObject.Components.OfType<Behaviour>().Where(b => b.enabled).ToList())
                    b.Invoke(active ? "OnEnable" : "OnDisable");
            }
        }

        internal void TakePlaceOf(Transform old)
        {
            _parent = old._parent;
            if (_parent != null) _parent.Children[_parent.Children.IndexOf(old)] = this;
            Children.AddRange(old.Children);
            foreach (Transform c in Children) c._parent = this;
            localPosition = old.localPosition;
            localScale = old.localScale;
        }

        internal virtual void CopyState(Transform to)
        {
            to.localPosition = localPosition;
            to.localScale = localScale;
            to.localRotation = localRotation;
        }
        internal void CopyTo(Transform to) => CopyState(to);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }

        // The rect's size: its own size plus the stretch between its anchors in the parent.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p)
                {
                    Vector2 ps = p.rect.size;
                    size += Vector2.Scale(anchorMax - anchorMin, ps);
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 stretch = rect.size - sizeDelta;
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size - stretch.x, sizeDelta.y) : new Vector2(sizeDelta.x, size - stretch.y);
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool far = edge == Edge.Right || edge == Edge.Top;
            float anchor = far ? 1 : 0;
            anchorMin = horizontal ? new Vector2(anchor, anchorMin.y) : new Vector2(anchorMin.x, anchor);
            anchorMax = horizontal ? new Vector2(anchor, anchorMax.y) : new Vector2(anchorMax.x, anchor);
            SetSizeWithCurrentAnchors(horizontal ? Axis.Horizontal : Axis.Vertical, size);
            float at = far ? -inset - size * (1 - (horizontal ? pivot.x : pivot.y)) : inset + size * (horizontal ? pivot.x : pivot.y);
            anchoredPosition = horizontal ? new Vector2(at, anchoredPosition.y) : new Vector2(anchoredPosition.x, at);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0);
            corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0);
            corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }

        internal override void CopyState(Transform to)
        {
            base.CopyState(to);
            if (to is RectTransform r)
            {
                r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; r.sizeDelta = sizeDelta;
            }
        }

        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }
    }
}
