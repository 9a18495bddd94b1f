// Stand-in for the engine: Component, Behaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRef;

        public GameObject gameObject { get => gameObjectRef; internal set => gameObjectRef = value; }
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public bool CompareTag(string t) => gameObjectRef.tag == t;

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => gameObjectRef.GetComponentsInParent<T>();

        public void SendMessage(string methodName, object value = null) => gameObjectRef.SendMessage(methodName, value);
        public void SendMessageUpwards(string methodName, object value = null) => gameObjectRef.SendMessageUpwards(methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => gameObjectRef.BroadcastMessage(methodName, value);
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

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentRef;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 localPos = Vector3.zero;
        [NonSerialized] Quaternion localRot = Quaternion.identity;
        [NonSerialized] Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentRef is null ? localPos : parentRef.TransformPoint(localPos);
            set => localPos = parentRef is null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef is null ? localRot : parentRef.rotation * localRot;
            set => localRot = parentRef is null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentRef is null ? localScl : Vector3.Scale(parentRef.lossyScale, localScl);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentRef is null ? local : parentRef.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(parentRef is null)) p = parentRef.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        public void Translate(Vector3 t, Space space = Space.Self) =>
            position += space == Space.Self ? TransformDirection(t) : t;

        public void Rotate(Vector3 eulers, Space space = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (space == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space space = Space.Self) => Rotate(new Vector3(x, y, z), space);
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
        {
            if (space == Space.Self) localRot = localRot * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void LookAt(Transform target) => LookAt(target.position);

        public Transform parent { get => parentRef; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (!(t.parentRef is null)) t = t.parentRef; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentRef) if (t == p) return true; return false; }

        // Direct child by name (active or not); a path "a/b" walks down.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentRef)) return;
            GameObject go = gameObject;
            bool wasLive = go.IsLive, wasActive = go.activeInHierarchy;
            if (worldPositionStays)
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                SetParentRaw(p, true);
                position = pos;
                rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            else SetParentRaw(p, true);
            bool isLive = go.IsLive, isActive = go.activeInHierarchy;
            if (wasLive && isLive && wasActive != isActive)
            {
                if (isActive) Engine.Activate(go);
                else Engine.Deactivate(go);
            }
            else if (!wasLive && isLive && isActive) Engine.Activate(go);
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

        public int GetSiblingIndex() => parentRef is null ? Engine.RootIndex(gameObject) : parentRef.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentRef is null) { Engine.SetRootIndex(gameObject, index); return; }
            parentRef.children.Remove(this);
            parentRef.children.Insert(Math.Max(0, Math.Min(index, parentRef.children.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Replaces this transform with a RectTransform keeping pose, parent, children and sibling order.
        internal RectTransform BecomeRect()
        {
            var rt = new RectTransform();
            Transform t = rt;
            t.gameObjectRef = gameObjectRef;
            t.parentRef = parentRef;
            t.children = children;
            t.localPos = localPos;
            t.localRot = localRot;
            t.localScl = localScl;
            if (!(parentRef is null)) parentRef.children[parentRef.children.IndexOf(this)] = rt;
            foreach (Transform c in children) c.parentRef = rt;
            gameObjectRef.components[0] = rt;
            children = new List<Transform>();
            parentRef = null;
            destroyed = true;
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        [NonSerialized] Vector2 anchored, oMin, oMax;

        public Vector2 anchoredPosition { get => anchored; set => anchored = value; }
        public Vector2 offsetMin { get => oMin; set => oMin = value; }
        public Vector2 offsetMax { get => oMax; set => oMax = value; }
        public Vector2 sizeDelta { get => oMax - oMin; set { Vector2 c = (oMin + oMax) / 2; oMin = c - value / 2; oMax = c + value / 2; } }

        internal void CopyRect(RectTransform src)
        {
            anchored = src.anchored;
            oMin = src.oMin;
            oMax = src.oMax;
        }
    }
}
