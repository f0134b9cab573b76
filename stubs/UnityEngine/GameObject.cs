// Stand-in for the Unity engine: GameObject, a named, tagged, (in)active holder of components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, building;
        bool selfActive = true;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool building)
        {
            this.name = name;
            this.building = building;
            tr = (Transform)NewComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here, while Unity rejects a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any integer is stored as a layer here; Unity only accepts layers 0 to 31 and logs an
        /// error for others.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && !destroyed && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            ChangeActive(() => selfActive = value);
        }

        // Runs a change of activity (SetActive, re-parenting) and calls Awake/OnEnable/OnDisable on what changed.
        internal void ChangeActive(Action change)
        {
            var tree = Tree().ToList();
            var before = tree.Where(g => g.activeInHierarchy).ToHashSet();
            change();
            foreach (var g in tree)
            {
                bool now = g.activeInHierarchy;
                if (before.Contains(g) && !now) g.OnDeactivated();
                else if (!before.Contains(g) && now) g.OnActivated();
            }
        }
        internal void OnActivated()
        {
            if (building) return;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed || !activeInHierarchy) continue;
                if (!c.awoken) { c.awoken = true; Engine.Call(c, "Awake"); }
                if (c is Behaviour b && b.enabled && !c.destroyed && activeInHierarchy) Engine.Call(c, "OnEnable");
            }
        }
        void OnDeactivated()
        {
            foreach (var c in components.ToArray())
            {
                if (c.awoken && c is Behaviour b && b.enabled) Engine.Call(c, "OnDisable");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
        }
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var c in tr.children.ToArray()) foreach (var g in c.gameObject.Tree()) yield return g;
        }

        // Components
        Component NewComponent(Type type)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.go = this;
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null);
            components.Add(c);
            return c;
        }
        public Component AddComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: bad type " + type); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == tr.GetType() || !type.IsSubclassOf(tr.GetType())) return tr;
                var nt = (Transform)NewComponent(type);
                nt.CopyFrom(tr);
                components.Remove(nt); components[components.IndexOf(tr)] = nt; tr.destroyed = true; tr = nt;
                return nt;
            }
            // RequireComponent attributes are not read here, so no required component is added;
            // Unity adds those components along with this one.
            var c = NewComponent(type);
            if (!building && activeInHierarchy)
            {
                c.awoken = true;
                Engine.Call(c, "Awake");
                if (c is Behaviour b && b.enabled && !c.destroyed && activeInHierarchy) Engine.Call(c, "OnEnable");
            }
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className) => AddComponent(Engine.FindType(className));
        internal void RemoveComponent(Component c)
        {
            // Removing the Transform destroys the whole object here, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (c is Transform) { DestroyNow(); return; }
            if (activeInHierarchy && c.awoken && c is Behaviour b && b.enabled) Engine.Call(c, "OnDisable");
            if (c.awoken) Engine.Call(c, "OnDestroy");
            Engine.Forget(c);
            c.destroyed = true;
            components.Remove(c);
        }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var g in Tree().Reverse().ToList())
            {
                bool act = g.activeInHierarchy;
                foreach (var c in g.components.ToArray())
                {
                    if (act && c.awoken && c is Behaviour b && b.enabled) Engine.Call(c, "OnDisable");
                    if (c.awoken) Engine.Call(c, "OnDestroy");
                    Engine.Forget(c);
                    c.destroyed = true;
                }
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
            tr.parent?.children.Remove(tr);
        }

        static bool Match(Component c, Type t) => c != null && !c.destroyed && t.IsInstanceOfType(c);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => Match(c, type));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type));
        public Component[] GetComponents(Type type) => components.Where(c => Match(c, type)).ToArray();
        public T[] GetComponents<T>() => components.Where(c => Match(c, typeof(T))).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        IEnumerable<GameObject> Down(bool includeInactive) => Tree().Where(g => includeInactive || g.activeInHierarchy);
        IEnumerable<GameObject> Up() { for (var t = tr; t != null; t = t.parent) yield return t.gameObject; }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Down(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Down(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type) => Up().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Up().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => Up().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>();
            g.AddComponent<MeshRenderer>();
            // A cylinder gets a MeshCollider here; Unity's cylinder primitive comes with a
            // CapsuleCollider.
            g.AddComponent(type == PrimitiveType.Cube ? typeof(BoxCollider) : type == PrimitiveType.Sphere ? typeof(SphereCollider) : type == PrimitiveType.Capsule ? typeof(CapsuleCollider) : typeof(MeshCollider));
            return g;
        }

        // Messages
        public void SendMessage(string method) => Send(new[] { this }, method, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => Send(new[] { this }, method, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => Send(new[] { this }, method, null, false, options);
        public void SendMessage(string method, object value, SendMessageOptions options) => Send(new[] { this }, method, value, true, options);
        public void SendMessageUpwards(string method) => Send(Up(), method, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string method, object value) => Send(Up(), method, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string method, SendMessageOptions options) => Send(Up(), method, null, false, options);
        public void SendMessageUpwards(string method, object value, SendMessageOptions options) => Send(Up(), method, value, true, options);
        public void BroadcastMessage(string method) => Send(Tree(), method, null, false, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string method, object value) => Send(Tree(), method, value, true, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string method, SendMessageOptions options) => Send(Tree(), method, null, false, options);
        public void BroadcastMessage(string method, object value, SendMessageOptions options) => Send(Tree(), method, value, true, options);
        static void Send(IEnumerable<GameObject> targets, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in targets.Where(g => g.activeInHierarchy).ToList())
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed && Engine.HasMethod(c, method))
                    {
                        any = true;
                        Engine.Invoke(c, method, hasValue ? value : null, hasValue);
                    }
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // Find
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy || g.name != first) continue;
                if (name.StartsWith("/") && g.tr.parent != null) continue;
                if (slash < 0) return g;
                var t = g.tr.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag no object has gives an empty array here, and FindWithTag gives null, while Unity
        /// throws when the tag is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        // Deep copy for Object.Instantiate: the tree's objects and components, serialized fields copied, references into the tree remapped.
        internal static GameObject CloneTree(GameObject src, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyGo(src, map, pairs);
            foreach (var (from, to) in pairs) Engine.CopyFields(from, to, map);
            if (parent != null) copy.tr.SetParent(parent, false);
            return copy;
        }
        static GameObject CopyGo(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, isStatic = src.isStatic, selfActive = src.selfActive };
            map[src] = g;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                var n = c is Transform ? g.AddComponent(c.GetType()) : g.NewComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in src.tr.children.ToArray())
            {
                var cg = CopyGo(ch.gameObject, map, pairs);
                cg.tr.parentT = g.tr; g.tr.children.Add(cg.tr);
            }
            return g;
        }
        internal void ActivateTree()
        {
            var tree = Tree().ToList();
            foreach (var g in tree) g.building = false;
            foreach (var g in tree) if (g.activeInHierarchy) g.OnActivated();
        }
    }
}
