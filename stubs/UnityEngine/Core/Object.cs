// Stand-in for the engine: Object (identity, "destroyed equals null", Instantiate, Destroy, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Instantiate(original, position, rotation);

        // Destruction happens at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            Engine.QueueDestroy(obj);
        }
        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (GameObject root in Engine.RootObjects())
            {
                T found = root.GetComponentInChildren(typeof(T), includeInactive) as T;
                if (found != null) return found;
            }
            return null;
        }
    }

    // Instantiate (of a GameObject or a component): copies the hierarchy and its serialized fields, remapping references
    // inside the copy.
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject or a Component can be copied here. Any other Object, such as a
            // ScriptableObject, fails this cast and throws InvalidCastException, whereas Unity's
            // Instantiate clones any Object.
            GameObject sourceGo = original as GameObject ?? ((Component)original).gameObject;

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(sourceGo, map);
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, (Component)pair.Value, map);
            clone.name = sourceGo.name + "(Clone)";

            clone.transform.position = position ?? sourceGo.transform.position;
            clone.transform.rotation = rotation ?? sourceGo.transform.rotation;
            Engine.AddRoot(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform srt && t is RectTransform rt)
            {
                rt.anchoredPosition = srt.anchoredPosition;
                rt.offsetMin = srt.offsetMin;
                rt.offsetMax = srt.offsetMax;
            }
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = go.NewComponent(c.GetType());
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(t, false);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type type = src.GetType(); type != null && type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // Engine types keep their state (all fields but [NonSerialized], readonly and runtime-only collections such as
        // dictionaries, which start fresh); game types keep their public fields of serializable types (the engine's
        // rule; the game marks no private field [SerializeField]).
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return f.FieldType.IsValueType || IsSerializableType(f.FieldType);
            return f.IsPublic && IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nesting is accepted here, so an array or List whose elements are themselves arrays
            // or Lists counts as serialized and is copied. Unity serializes no such nested
            // collection and leaves it out of the copy.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (IsList(t)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(Object).Assembly) return true;
            return t.IsSerializable && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                {
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                    return copy;
                }
            }
            Type t = v.GetType();
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CopyValue(e, map));
                return list;
            }
            bool ownType = t.Assembly == typeof(Object).Assembly || (t.IsSerializable && t.Assembly != typeof(object).Assembly);
            if (!ownType || v is Delegate || t.IsPrimitive || t.IsEnum) return v;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            object clone = NewBlank(t);
            CopyFields(v, clone, map);
            return clone;
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A [Serializable] class without a parameterless constructor is made blank, as the engine's loader does.
        internal static object NewBlank(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
    }
}
