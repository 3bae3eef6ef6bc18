// Stand-in for the Unity engine's object model: GameObject, Component, MonoBehaviour and
// ScriptableObject, with the lifecycle messages that the player stand-in sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Destruction is immediate here: components are removed and flagged at once. Unity's
        /// Destroy waits until after the current frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyAll();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            obj.destroyed = true;
        }

        /// <summary>
        /// Searches inactive GameObjects as well; Unity's FindObjectOfType skips inactive objects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.all.ToList())
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && !destroyed; } }

        /// <summary>
        /// OnEnable or OnDisable goes to every Behaviour, enabled or not, and child objects are
        /// never reached; Unity sends these only to enabled behaviours and also reaches children.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                Lifecycle.Send(b, value ? "OnEnable" : "OnDisable");
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Lifecycle.Send(c, "Awake");
            if (active && c is Behaviour) Lifecycle.Send(c, "OnEnable");
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public IEnumerable<Component> Components { get { return components.ToList(); } }

        public static IEnumerable<GameObject> AllObjects { get { return all.ToList(); } }

        internal void RemoveComponent(Component c)
        {
            if (active && c is Behaviour) Lifecycle.Send(c, "OnDisable");
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyAll()
        {
            foreach (Component c in components.ToList()) RemoveComponent(c);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform { get { return gameObject.transform; } }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
            name = owner.name;
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Transform parent { get; private set; }

        public void SetParent(Transform newParent) { parent = newParent; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine.Run(routine);
            return new Coroutine();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    // Sends the messages that Unity sends by name (Awake, OnEnable, Start, Update, OnGUI, ...).
    // As in Unity, an exception in a message is logged and the caller goes on.
    internal static class Lifecycle
    {
        public static void Send(Object target, string message)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try
                {
                    object result = m.Invoke(target, null);
                    if (result is IEnumerator routine) Coroutine.Run(routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
        }
    }
}
