// Stand-in for the engine: Component, Behaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessageUpwards(string methodName, object value) => Engine.SendMessageUpwards(gameObject, methodName, value);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && !destroyed && gameObject.IsLive && gameObject.activeInHierarchy)
                {
                    if (value) Engine.ActivateComponent(mb);
                    else Engine.DisableBehaviour(mb);
                }
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentRef is null ? localPosition : parentRef.TransformPoint(localPosition);
            set => localPosition = parentRef is null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef is null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores the parents' rotations, so under a rotated,
        /// non-uniformly scaled parent it differs from Unity's lossyScale, which comes from the
        /// world matrix.
        /// </summary>
        public Vector3 lossyScale => parentRef is null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentRef is null ? local : parentRef.TransformPoint(local);
        }

        /// <summary>
        /// Private in this stub, while Unity's Transform.InverseTransformPoint is public.
        /// </summary>
        Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(parentRef is null)) p = parentRef.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        // Rotations in the transform's own space.
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Transform parent { get => parentRef; set => SetParent(value); }
        public Transform root { get { Transform t = this; while (!(t.parentRef is null)) t = t.parentRef; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Direct child by name (active or not); a path "a/b" walks down.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        // The world pose stays; the object wakes or sleeps if its active state in the hierarchy changes.
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, parentRef)) return;
            GameObject go = gameObject;
            bool wasLive = go.IsLive, wasActive = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(p, true);
            position = pos;
            rotation = rot;
            Vector3 ps = p is null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            bool isActive = go.activeInHierarchy;
            if (wasLive && go.IsLive && wasActive != isActive)
            {
                if (isActive) Engine.Activate(go);
                else Engine.Deactivate(go);
            }
        }

        // Re-links without pose changes or messages; keeps the scene's root list in step.
        internal void SetParentRaw(Transform p, bool updateRoots)
        {
            GameObject go = gameObject;
            bool live = go.IsLive;
            if (!(parentRef is null)) parentRef.children.Remove(this);
            else if (updateRoots) Engine.RemoveRoot(go);
            parentRef = p;
            if (!(p is null)) p.children.Add(this);
            else if (updateRoots && live) Engine.AddRootRaw(go);
        }

        // Order among the parent's children (the game orders only objects that have a parent).
        public int GetSiblingIndex() => parentRef.children.IndexOf(this);
        /// <summary>
        /// SetAsFirstSibling and SetAsLastSibling throw a NullReferenceException on a root object
        /// here, unlike Unity, which reorders the scene's root objects.
        /// </summary>
        public void SetAsFirstSibling()
        {
            parentRef.children.Remove(this);
            parentRef.children.Insert(0, this);
        }
        public void SetAsLastSibling()
        {
            parentRef.children.Remove(this);
            parentRef.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Kept apart from offsetMin, offsetMax and localPosition in this stub; in Unity, setting
        /// anchoredPosition shifts both offsets and moves the object.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 sizeDelta
        {
            get => offsetMax - offsetMin;
            // The setter keeps the midpoint of the two offsets fixed: offsetMin (0,0) and
            // offsetMax (100,50) with a new size of (50,50) give (25,0) and (75,50); Unity keeps
            // the pivot fixed instead, which matches this only for a centred pivot.
            set { Vector2 c = (offsetMin + offsetMax) / 2; offsetMin = c - value / 2; offsetMax = c + value / 2; }
        }
    }
}
