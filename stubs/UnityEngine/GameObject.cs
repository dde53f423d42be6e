// Stand-in for Unity's GameObject: a named, layered, activatable holder of components with a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal SceneManagement.SceneData sceneData; // null for assets (loaded prefabs): they get no lifecycle
        Transform m_transform;

        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be set here, whereas Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Scenes.TargetScene) { }

        internal GameObject(string name, SceneManagement.SceneData scene)
        {
            this.name = name;
            sceneData = scene;
            m_transform = new Transform();
            Attach(m_transform);
        }

        public Transform transform { get { return m_transform; } }
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene { data = sceneData }; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { Transform p = m_transform.parent; return m_active && (p == null || p.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
                return;
            m_active = value;
            Engine.Refresh(this);
        }

        /// <summary>
        /// Any string is compared here, whereas Unity reports an error for a tag that is not
        /// defined in the project.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null)
                    AddComponent(r.m_Type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            components.Add(c);
            if (sceneData != null)
                Engine.components.Add(c);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            return default(T);
        }

        internal void Collect<T>(List<T> into, bool children, bool firstOnly)
        {
            if (!activeInHierarchy && children)
                return;
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    into.Add((T)(object)c);
                    if (firstOnly)
                        return;
                }
            }
            if (children)
                foreach (Transform t in m_transform.children.ToArray())
                {
                    t.gameObject.Collect(into, true, firstOnly);
                    if (firstOnly && into.Count > 0)
                        return;
                }
        }

        public T GetComponentInChildren<T>()
        {
            List<T> l = new List<T>();
            Collect(l, true, true);
            return l.Count > 0 ? l[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> l = new List<T>();
            Collect(l, true, false);
            return l.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            Collect(l, false, false);
            return l.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (Component c in Engine.components)
            {
                Transform t = c as Transform;
                if (t != null && !t.destroyed && t.gameObject.activeInHierarchy && Matches(t, name))
                    return t.gameObject;
            }
            return null;
        }

        // "a/b" matches an object b whose parent is a; a leading '/' requires a root.
        static bool Matches(Transform t, string path)
        {
            string[] parts = path.Split('/');
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[0].Length == 0)
                    return t == null;
                if (t == null || t.name != parts[i])
                    return false;
                t = t.parent;
            }
            return true;
        }
    }
}
