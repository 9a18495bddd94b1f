// Stand-in for the engine: GameObject (components, active state, lookups, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;      // set on root objects that live in the scene (prefab assets are not)
        internal bool keepOnLoad;   // DontDestroyOnLoad

        public GameObject(string name) : this(name, false)
        {
            Engine.AddRoot(this);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            var t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, whose tag setter throws when
        /// the tag has not been defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // Live = part of the running scene (not a prefab asset, not destroyed).
        internal bool IsLive => !destroyed && transform.root.gameObject.inScene;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (IsLive && was != activeInHierarchy)
            {
                if (value) Engine.Activate(this);
                else Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)NewComponent(typeof(T));
            if (IsLive && activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        // Attaches a new component without waking it (views and Instantiate wake whole objects later).
        internal Component NewComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            AddOwn(this, list);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform.children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            CollectChildren(this, list);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        static void AddOwn<T>(GameObject go, List<T> list)
        {
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) list.Add(t);
        }

        static void CollectChildren<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            AddOwn(go, list);
            foreach (Transform child in go.transform.children)
                CollectChildren(child.gameObject, list);
        }

        // An active object in the scene by name.
        public static GameObject Find(string name) => FindActive(go => go.name == name);

        // The first active object in the scene, in hierarchy order, that matches.
        internal static GameObject FindActive(Predicate<GameObject> match)
        {
            foreach (GameObject root in Engine.RootObjects())
            {
                GameObject found = FindActive(root, match);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, Predicate<GameObject> match)
        {
            if (!go.activeSelf) return null;
            if (match(go)) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindActive(child.gameObject, match);
                if (found != null) return found;
            }
            return null;
        }
    }
}
