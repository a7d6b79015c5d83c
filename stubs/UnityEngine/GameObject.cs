// Stand-in for Unity's GameObject: components, tag, layer and activation with its messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene object: a Transform plus components, active or not.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer in this stub, while Unity only takes layers 0 to 31 and
        /// reports an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.owner.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) EngineLoop.RefreshTree(this);
        }

        internal void SetActiveSilently(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                EngineLoop.behaviours.Add(b);
                if (activeInHierarchy) EngineLoop.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (c is T t) list.Add(t);
            foreach (var child in transform.children)
                child.owner.Collect(list, includeInactive);
        }

        /// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b) received |= EngineLoop.Call(b, methodName);
            if (!received) EngineLoop.Report("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return EngineLoop.objects.FindAll(o => !o.destroyed && o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }
}
