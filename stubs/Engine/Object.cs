// Stand-in for Unity's object model: Object, GameObject, Component, MonoBehaviour and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1 }

    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Object
    {
        internal bool destroyed;
        public HideFlags hideFlags;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object equals null and converts to false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (b && ReferenceEquals(a, b)) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
        public static void DestroyImmediate(Object o) { if (o) Engine.DestroyNow(o); }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        // Copies the object's GameObject with its children and components (public fields copied,
        // references inside the copy remapped), then wakes the copy if it is active.
        public static Object Instantiate(Object original, Transform parent)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            foreach (var pair in map)
            {
                if (pair.Key is Component c)
                {
                    // Only public, writable, non-delegate fields are copied here, and a value that
                    // is not one of the copied objects is shared as it stands, so a List field of
                    // the clone is the original's List. Unity copies serialized data, which
                    // includes private fields marked SerializeField, and it gives the clone its
                    // own lists and arrays.
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var m)) v = m;
                        f.SetValue(pair.Value, v);
                    }
                    if (c is Transform t) ((Transform)pair.Value).rot = t.rot;
                }
            }
            copy.isAsset = false;
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { isAsset = parent == null };
            g.activeSelf = src.activeSelf;
            g.transform.SetParent(parent, false);
            map[src] = g;
            foreach (var c in src.components)
            {
                map[c] = c is Transform && !(c is RectTransform) ? g.transform : g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (var child in src.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            activeSelf = value;
            Engine.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is MonoBehaviour b && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, as on a UI object.
                var old = transform;
                t.localPosition = old.localPosition;
                t.rot = old.rot;
                t.localScale = old.localScale;
                t._parent = old._parent;
                t.children.AddRange(old.children);
                foreach (var ch in t.children) ch._parent = t;
                if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = t;
                components[0] = transform = t;
                return t;
            }
            components.Add(c);
            if (c is MonoBehaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>
        /// This walk also returns components that sit on inactive objects. Unity's
        /// GetComponentInParent, called without includeInactive, finds components only on active
        /// GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.components) if (c is T t) list.Add(t);
            foreach (var ch in g.transform.children) Collect(ch.gameObject, list, includeInactive);
        }

        /// <summary>
        /// The name is compared whole, so a name that contains '/' matches only an object with
        /// exactly that name. Unity's GameObject.Find treats '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

        // Calls the named method on every script of this object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            var found = false;
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour b && MonoBehaviour.Method(b.GetType(), methodName) is MethodInfo m)
                {
                    found = true;
                    b.Invoke(m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, isEnabled, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this);

        // Messages are found by name on the most derived class, whatever their access.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                }
            }
            return methods[(type, name)] = m;
        }

        internal void Send(string message)
        {
            var m = Method(GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Invoke(m, null);
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal void Invoke(MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
