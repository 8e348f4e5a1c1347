// Stand-in for the Unity engine (UnityEngine.dll): a plain object tree that lets the SDK's code
// run outside Unity. It renders nothing. Only the members that the SDK calls are here, plus the
// host's side: EngineLoop (the frame loop the host drives) and Resources.Register (prefabs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>Unity's fake null: a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Destroys at once, unlike Unity, which waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Does nothing, unlike Unity, which moves the object to a scene kept across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                // Only prefabs from Resources.Register work: the result comes from their builder,
                // not a copy of the original, and anything else throws, unlike Unity, which copies
                // any object.
                return go.Clone();
            }
            throw new ArgumentException("Instantiate: only GameObjects can be instantiated here");
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> prefabBuilder;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            lock (All)
            {
                All.Add(this);
            }
            transform = AddComponent<RectTransform>();
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
        }

        public Transform transform { get; private set; }

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Sends no OnEnable or OnDisable to the behaviours, unlike Unity.
            active = value;
        }

        public static GameObject Find(string name)
        {
            lock (All)
            {
                return All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            (c as MonoBehaviour)?.OnAdded();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.FirstOrDefault(c => c is T) as T;
        }

        /// <summary>
        /// Searches inactive children and returns disabled components too, unlike Unity, which by
        /// default skips inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            (c as MonoBehaviour)?.OnRemoved();
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components.ToArray())
            {
                RemoveComponent(c);
            }
            transform.SetParent(null);
            destroyed = true;
            lock (All)
            {
                All.Remove(this);
            }
        }

        internal GameObject Clone()
        {
            if (prefabBuilder != null)
            {
                return prefabBuilder();
            }
            throw new ArgumentException("Instantiate: " + name + " is not a registered prefab");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// worldPositionStays is ignored, as no positions are kept.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>Finds a child by name or by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(t => t.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                (this as MonoBehaviour)?.OnEnabledChanged(value);
            }
        }
    }
}
