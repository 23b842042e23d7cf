// Stand-in for the Unity engine's Object, GameObject, Component, Behaviour and MonoBehaviour (host for the game's scripts; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;

        // Unity's null: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !(a ?? b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Clone(original, parent);
        public static void Destroy(Object obj) => UnityHost.Doom(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = ((target as GameObject) ?? ((Component)target).gameObject).transform.root;
            if (root.rootList != UnityHost.SceneRoots) return;
            UnityHost.SceneRoots.Remove(root);
            UnityHost.DdolRoots.Add(root);
            root.rootList = UnityHost.DdolRoots;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset;

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) < 0 ? new Transform() : new RectTransform())
        {
            UnityHost.SceneRoots.Add(transform);
            transform.rootList = UnityHost.SceneRoots;
            foreach (Type type in components) AddComponent(type);
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            Attach(transform);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.up is Transform p ? p.gameObject.activeInHierarchy : !asset);
        internal bool IsAsset => transform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            UnityHost.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is Behaviour b && !IsAsset) UnityHost.Behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? transform as RectTransform ?? transform.ToRect() : transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (Find(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            (c as Behaviour)?.Sync();
            return c;
        }

        Component Find(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        // This object and its descendants, depth first (only the active ones unless includeInactive).
        internal IEnumerable<GameObject> Tree(bool includeInactive) => includeInactive || activeInHierarchy
            ? transform.children.SelectMany(c => c.gameObject.Tree(includeInactive)).Prepend(this)
            : Enumerable.Empty<GameObject>();
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool on = true;
        // Lifecycle state: Awake sent, OnEnable sent (and no OnDisable since), Start sent.
        internal bool awoken, enabledSent, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                Sync();
            }
        }

        public bool isActiveAndEnabled => on && owner.activeInHierarchy;

        // Brings Awake/OnEnable/OnDisable up to date with the object's state (nothing while a scene is being built).
        internal void Sync()
        {
            if (UnityHost.Suspend > 0 || destroyed) return;
            bool active = owner.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                UnityHost.Call(this, Hook.Awake);
                active = !destroyed && owner.activeInHierarchy;
            }
            if (active && on == enabledSent) return;
            if (!active && !enabledSent) return;
            enabledSent = !enabledSent;
            UnityHost.Call(this, enabledSent ? Hook.OnEnable : Hook.OnDisable);
        }
    }

    public class MonoBehaviour : Behaviour { }

    // Instantiate: clones a hierarchy and copies the serialized fields of its components, as Unity's serializer would.
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly object Skip = new object();

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            if (parent == null)
            {
                (t.rootList = UnityHost.SceneRoots).Add(t);
                t.position = source.transform.position;
            }
            else t.SetParent(parent, false);
            UnityHost.Refresh(copy);
            return (T)map[original];
        }

        // Components are made with their parameterless constructor (field initializers run), before any field is copied.
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, (Transform)Activator.CreateInstance(source.transform.GetType())) { active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
                if (c is Transform) map[c] = copy.transform;
                else copy.Attach((Component)(map[c] = (Component)Activator.CreateInstance(c.GetType(), true)));
            foreach (Transform child in source.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map).transform;
                t.up = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        // Serialized: public or [SerializeField]; not [NonSerialized], readonly, const or a delegate.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f =>
                    (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                    && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                if (Copy(f.GetValue(source), map, depth) is var value && value != Skip) f.SetValue(target, value);
        }

        // Skip when Unity would not serialize the value: the copy then keeps its own.
        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            Type type = value?.GetType();
            // Value types are returned whole, so Object references inside a serializable struct
            // keep pointing at the original's objects, where Unity's serializer would remap them
            // to the clone's; a null field of a serializable class type also stays null, where
            // Unity would give the clone a new instance.
            if (value == null || value is string || type.IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is IList items && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                IList copy = type.IsArray ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(type, value);
                for (int i = 0; i < copy.Count; i++)
                    if (Copy(items[i], map, depth) is var item && item != Skip) copy[i] = item;
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsGenericType || depth >= 10) return Skip;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            object result = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
