// Stand-in for the engine: GameObject (components, active state, lookups, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool inScene;      // set on root objects that live in the scene (prefab assets are not)
        internal bool keepOnLoad;   // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }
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
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => activeSelfRaw && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        // Live = part of the running scene (not a prefab asset, not destroyed).
        internal bool IsLive => !destroyed && transform.root.gameObject.inScene;

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            if (IsLive && was != activeInHierarchy)
            {
                if (value) Engine.Activate(this);
                else Engine.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
                return transform as RectTransform ?? transform.BecomeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (IsLive && activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => Collect<T>(false, false, false);
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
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
        public T[] GetComponentsInChildren<T>() => Collect<T>(true, false, false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(true, false, includeInactive);
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() => Collect<T>(false, true, false);

        T[] Collect<T>(bool children, bool parents, bool includeInactive)
        {
            var list = new List<T>();
            if (parents)
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (includeInactive || t.gameObject.activeInHierarchy) AddOwn(t.gameObject, list);
            }
            else if (children) CollectChildren(this, list, includeInactive);
            else AddOwn(this, list);
            return list.ToArray();
        }

        static void AddOwn<T>(GameObject go, List<T> list)
        {
            foreach (Component c in go.components)
                if (!c.destroyed && c is T t) list.Add(t);
        }

        static void CollectChildren<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            AddOwn(go, list);
            foreach (Transform child in go.transform.children)
                CollectChildren(child.gameObject, list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value, value != null);
        public void SendMessageUpwards(string methodName, object value = null) => Engine.SendMessageUpwards(this, methodName, value);
        public void BroadcastMessage(string methodName, object value = null)
        {
            Engine.SendMessage(this, methodName, value, value != null, false);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) child.gameObject.BroadcastMessage(methodName, value);
        }

        // Active objects in the scene by name; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string trimmed = name.TrimStart('/');
                int slash = trimmed.IndexOf('/');
                foreach (GameObject root in Engine.RootObjects())
                {
                    if (!root.activeInHierarchy) continue;
                    if (slash < 0) { if (root.name == trimmed) return root; continue; }
                    if (root.name != trimmed.Substring(0, slash)) continue;
                    Transform t = root.transform.Find(trimmed.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in Engine.RootObjects())
            {
                GameObject found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindIn(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.AllLiveObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
