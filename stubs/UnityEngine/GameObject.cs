// Stand-in for Unity's UnityEngine.GameObject: components, active state with its life-cycle calls, Find by name/path/tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    /// <summary>
    /// Holds components in a list and walks the transform tree for activation changes, component
    /// lookups and Find, which scans only active, listed objects; it departs from Unity in the
    /// points noted below.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf0 = true;
        internal bool keep;   // DontDestroyOnLoad
        internal bool asset;  // a prefab loaded from Resources (or a clone being built): no life cycle, not found by Find
        readonly Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool unlisted)
        {
            this.name = name;
            // Every object gets a RectTransform here, so a cast of transform to RectTransform
            // always succeeds, whereas Unity gives a new GameObject a plain Transform.
            _transform = new RectTransform();
            Attach(_transform);
            if (!unlisted) Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => _transform;
        /// <summary>
        /// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy => activeSelf0 && !asset && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf0 == value) return;
            bool was = activeInHierarchy;
            activeSelf0 = value;
            ActivationChanged(was, activeInHierarchy);
        }

        // Runs Awake/OnEnable or OnDisable over this hierarchy when its active-in-hierarchy state changed.
        internal void ActivationChanged(bool was, bool now)
        {
            if (was == now) return;
            foreach (var c in components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && activeInHierarchy == now)
                    if (now) Engine.Activate(mb); else Engine.Deactivate(mb);
            foreach (var child in _transform.children.ToList())
                if (child.gameObject.activeSelf0) child.gameObject.ActivationChanged(was, now);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) Engine.Activate(mb);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            var c = Engine.NewComponent(type);
            Attach(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        IEnumerable<GameObject> Below(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in _transform.children.ToList())
                foreach (var g in child.gameObject.Below(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Above(bool includeInactive)
        {
            for (var t = _transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Below(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Below(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type) => Above(false).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Above(includeInactive).SelectMany(g => g.GetComponents(typeof(T))).Cast<T>().ToArray();

        static IEnumerable<GameObject> Active => Engine.objects.Where(g => g.activeInHierarchy).ToList();

        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return Active.FirstOrDefault(g => g.name == name);
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            return Active.FirstOrDefault(g =>
            {
                var t = g.transform;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != parts[i]) return false;
                return !rooted || t == null;
            });
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(g => g.tag == tag).ToArray();
    }
}
