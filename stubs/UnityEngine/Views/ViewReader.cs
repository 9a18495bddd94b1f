// Stand-in for the engine: the reader of views, the plain XML files that take the place of the engine's scenes, prefabs
// and assets. Format (one file per prefab/screen/scene/asset under src/Resources, read by Resources.Load and scene loads):
//
//   <GameObject name="Root" tag="Player" active="true" position="0 0 0" rotation="0 0 0" scale="1 1 1">
//     <Player _strafeSpeed="5" _missilePrefab="@Prefabs/Missile" _target="#Body/Gun" enabled="true">
//       <_startingItems><i>104</i><i>0</i></_startingItems>                      array / List<T> of simple values
//       <_tiers><i _weight="2" _prefab="@Prefabs/Obstacles/Blockade"/><i _weight="1"/></_tiers>   list of [Serializable] class
//       <_stats _hp="5"><_list><i>1</i></_list></_stats>                         nested [Serializable] class
//       <onValueChanged><Listener target="#." type="SettingsScreen" method="OnSliderChange"/></onValueChanged>  UnityEvent
//     </Player>
//     <BoxCollider center="0 0 0" size="1 1 1" isTrigger="false"/>
//     <Rigidbody/>
//     <GameObject name="Body"> <GameObject name="Gun"/> </GameObject>
//   </GameObject>
//
// - A GameObject element is an object: name, tag (default "Untagged"), active (default true), and its local
//   position, rotation (euler degrees) and scale. Every other child element is a component named by its class
//   (game or engine class, no namespace). Transform is implicit; <RectTransform .../> makes it a RectTransform.
// - A component's attributes set its public fields or its public settable properties.
//   Values: numbers, bools and strings invariant; enums by member name; Vector2/Vector3 "x y [z]"; Quaternion as
//   euler "x y z"; Color "r g b [a]".
// - Object references: "#Path/To/Child" is an object of the same file, by path from the file's root object ("#." is
//   the root); in a scene the first segment names a root object. "@Res/Path" is a resource by its Resources path.
//   A component-typed field gets GetComponent of that type on the object. Art (Sprite, AudioClip, Material,
//   RuntimeAnimatorController) given any other value is a blank placeholder named by the value. An empty value is null.
// - Complex fields (arrays, List<T>, nested [Serializable] classes) are child elements named by the field; list
//   entries are <i>: text for simple values, attributes and children for class values.
// - A UnityEvent the inspector would wire lists <Listener target="#path" type="Class" method="Method"/>.
// - A scene (Resources "Scenes/<Name>") has root <Scene>, whose children are the root GameObjects.
// - A ScriptableObject asset has a root element named by its class, with fields as for a component.
// - Resources.Load<TextAsset> gives a file's text (e.g. XML/ItemData.xml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    internal static class ViewReader
    {
        sealed class Context
        {
            public string File;
            public GameObject Root;                                  // prefab root (null in a scene or asset)
            public List<GameObject> SceneRoots;                      // scene roots (null otherwise)
            public readonly List<(object target, XElement element)> Pending = new List<(object, XElement)>();
        }

        // ---- Entry points ----

        // A prefab (not in the scene, never awake) or a ScriptableObject asset.
        internal static Object ReadAsset(string file, string resPath)
        {
            XElement root = XDocument.Load(file, LoadOptions.SetLineInfo).Root;
            var ctx = new Context { File = file };
            if (root.Name.LocalName == "GameObject")
            {
                ctx.Root = BuildObject(root, null, ctx);
                FillPending(ctx);
                return ctx.Root;
            }
            Type type = FindType(root.Name.LocalName);
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                throw Error(file, root, $"'{root.Name.LocalName}' is not a ScriptableObject class");
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(resPath);
            Fill(asset, root, ctx);
            Engine.CallMethod(asset, "Awake", null, false, out _);
            Engine.CallMethod(asset, "OnEnable", null, false, out _);
            return asset;
        }

        // The root objects of Resources "<resPath>.xml" (root <Scene>), built but not yet in the scene.
        internal static List<GameObject> ReadScene(string resPath)
        {
            string file = Path.Combine(Engine.ResourcesFolder, resPath + ".xml");
            XElement root = XDocument.Load(file, LoadOptions.SetLineInfo).Root;
            if (root.Name.LocalName != "Scene") throw Error(file, root, "a scene's root element must be <Scene>");
            var ctx = new Context { File = file, SceneRoots = new List<GameObject>() };
            foreach (XElement e in root.Elements())
            {
                if (e.Name.LocalName != "GameObject") throw Error(file, e, "a scene holds only <GameObject> elements");
                ctx.SceneRoots.Add(BuildObject(e, null, ctx));
            }
            FillPending(ctx);
            return ctx.SceneRoots;
        }

        internal static bool IsArtType(Type t) =>
            t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material) || t == typeof(RuntimeAnimatorController);

        internal static Object Placeholder(Type t, string name)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        // ---- Objects and components ----

        static GameObject BuildObject(XElement e, Transform parent, Context ctx)
        {
            bool rect = e.Element("RectTransform") != null;
            var go = new GameObject((string)e.Attribute("name") ?? "GameObject", rect);
            foreach (XAttribute a in e.Attributes())
            {
                string v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "name": break;
                    case "tag": go.tag = v; break;
                    case "active": go.activeSelf = (bool)Parse(typeof(bool), v, ctx, e); break;
                    case "position": go.transform.localPosition = (Vector3)Parse(typeof(Vector3), v, ctx, e); break;
                    case "rotation": go.transform.localRotation = (Quaternion)Parse(typeof(Quaternion), v, ctx, e); break;
                    case "scale": go.transform.localScale = (Vector3)Parse(typeof(Vector3), v, ctx, e); break;
                    default: throw Error(ctx.File, e, $"unknown GameObject attribute '{a.Name}'");
                }
            }
            if (parent != null) go.transform.SetParentRaw(parent, false);
            foreach (XElement c in e.Elements())
            {
                string kind = c.Name.LocalName;
                if (kind == "GameObject") BuildObject(c, go.transform, ctx);
                else if (kind == "RectTransform") ctx.Pending.Add((go.transform, c));
                else
                {
                    Type type = FindType(kind);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                        throw Error(ctx.File, c, $"'{kind}' is not a component class");
                    ctx.Pending.Add((go.NewComponent(type), c));
                }
            }
            return go;
        }

        static void FillPending(Context ctx)
        {
            foreach (var (target, element) in ctx.Pending) Fill(target, element, ctx);
        }

        // Attributes are simple members; child elements are complex members (lists, nested classes, events).
        static void Fill(object target, XElement e, Context ctx)
        {
            foreach (XAttribute a in e.Attributes())
            {
                Member m = FindMember(target.GetType(), a.Name.LocalName, ctx, e);
                m.Set(target, Parse(m.Type, a.Value, ctx, e));
            }
            foreach (XElement c in e.Elements())
            {
                Member m = FindMember(target.GetType(), c.Name.LocalName, ctx, c);
                if (typeof(Events.UnityEventBase).IsAssignableFrom(m.Type))
                {
                    var ev = (Events.UnityEventBase)m.Get(target);
                    foreach (XElement l in c.Elements("Listener"))
                    {
                        GameObject go = ResolvePath((string)l.Attribute("target"), ctx, l);
                        string typeName = (string)l.Attribute("type");
                        Type lt = FindType(typeName) ?? throw Error(ctx.File, l, $"unknown type '{typeName}'");
                        Object listener = go.GetComponent(lt) ?? throw Error(ctx.File, l, $"no {typeName} on '{go.name}'");
                        ev.AddPersistentListener(listener, (string)l.Attribute("method"));
                    }
                }
                else if (m.Type.IsArray || Cloner.IsList(m.Type))
                {
                    Type elem = m.Type.IsArray ? m.Type.GetElementType() : m.Type.GetGenericArguments()[0];
                    var values = c.Elements("i").Select(i => ParseElement(elem, i, ctx)).ToList();
                    if (m.Type.IsArray)
                    {
                        Array arr = Array.CreateInstance(elem, values.Count);
                        for (int k = 0; k < values.Count; k++) arr.SetValue(values[k], k);
                        m.Set(target, arr);
                    }
                    else
                    {
                        var list = (IList)Activator.CreateInstance(m.Type);
                        foreach (object v in values) list.Add(v);
                        m.Set(target, list);
                    }
                }
                else
                {
                    object nested = m.Get(target) ?? Cloner.NewBlank(m.Type);
                    Fill(nested, c, ctx);
                    m.Set(target, nested);
                }
            }
        }

        static object ParseElement(Type t, XElement i, Context ctx)
        {
            if (IsSimple(t)) return Parse(t, i.Value.Trim(), ctx, i);
            object value = Cloner.NewBlank(t);
            Fill(value, i, ctx);
            return value;
        }

        static bool IsSimple(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
            t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color);

        // ---- Members ----

        sealed class Member
        {
            public Type Type;
            public Func<object, object> Get;
            public Action<object, object> Set;
        }

        static Member FindMember(Type type, string name, Context ctx, XElement e)
        {
            FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            if (f != null) return new Member { Type = f.FieldType, Get = f.GetValue, Set = f.SetValue };
            PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.GetSetMethod() != null) return new Member { Type = p.PropertyType, Get = p.GetValue, Set = p.SetValue };
            throw Error(ctx.File, e, $"{type.Name} has no field or settable property '{name}'");
        }

        // ---- Values ----

        static object Parse(Type t, string v, Context ctx, XElement e)
        {
            try
            {
                if (typeof(Object).IsAssignableFrom(t)) return Reference(t, v.Trim(), ctx, e);
                if (t == typeof(string)) return v;
                if (t == typeof(bool)) return bool.Parse(v.Trim());
                if (t.IsEnum) return Enum.Parse(t, v.Trim(), true);
                if (t.IsPrimitive) return Convert.ChangeType(v.Trim(), t, CultureInfo.InvariantCulture);
                float[] f = v.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                float At(int i, float d = 0) => i < f.Length ? f[i] : d;
                if (t == typeof(Vector2)) return new Vector2(At(0), At(1));
                if (t == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
                if (t == typeof(Quaternion)) return Quaternion.Euler(At(0), At(1), At(2));
                if (t == typeof(Color)) return new Color(At(0), At(1), At(2), At(3, 1));
            }
            catch (FormatException ex) { throw Error(ctx.File, e, $"bad {t.Name} value '{v}': {ex.Message}"); }
            catch (ArgumentException ex) { throw Error(ctx.File, e, $"bad {t.Name} value '{v}': {ex.Message}"); }
            throw Error(ctx.File, e, $"values of type {t.Name} are not written as attributes");
        }

        static Object Reference(Type t, string v, Context ctx, XElement e)
        {
            if (v.Length == 0) return null;
            if (v[0] == '#')
            {
                GameObject go = ResolvePath(v, ctx, e);
                if (t.IsAssignableFrom(typeof(GameObject))) return go;
                return go.GetComponent(t) ?? throw Error(ctx.File, e, $"'{v}' has no {t.Name}");
            }
            if (v[0] == '@')
            {
                Object res = Resources.Load(v.Substring(1), t);
                return res ?? throw Error(ctx.File, e, $"no resource {t.Name} at '{v.Substring(1)}'");
            }
            if (IsArtType(t)) return Placeholder(t, v);
            throw Error(ctx.File, e, $"a {t.Name} reference is written '#path' or '@Resources/path', not '{v}'");
        }

        static GameObject ResolvePath(string v, Context ctx, XElement e)
        {
            string path = v.TrimStart('#');
            Transform t;
            if (ctx.Root != null)
                t = path == "." ? ctx.Root.transform : ctx.Root.transform.Find(path);
            else if (ctx.SceneRoots != null)
            {
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                GameObject root = ctx.SceneRoots.Find(r => r.name == first);
                t = root == null ? null : slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
            }
            else t = null;
            return t?.gameObject ?? throw Error(ctx.File, e, $"no object at '{v}'");
        }

        // ---- Types by class name (game classes first, then the engine's) ----

        static Dictionary<string, Type> types;
        static bool appAssembliesLoaded;

        static Type FindType(string name)
        {
            if (types == null) IndexTypes();
            if (types.TryGetValue(name, out Type t)) return t;
            if (!appAssembliesLoaded)
            {
                appAssembliesLoaded = true;
                LoadAppAssemblies();
                IndexTypes();
            }
            return types.TryGetValue(name, out t) ? t : null;
        }

        static void IndexTypes()
        {
            types = new Dictionary<string, Type>();
            Assembly engine = typeof(Object).Assembly;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a != engine && a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name))
                .Prepend(engine);
            foreach (Assembly a in assemblies)
                foreach (Type type in a.GetTypes())
                    if (!type.IsNested && !type.IsGenericTypeDefinition && type.IsClass) types[type.Name] = type;
        }

        // The game's assembly may not be loaded yet when the first view is read.
        static void LoadAppAssemblies()
        {
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                string n = Path.GetFileNameWithoutExtension(dll);
                if (n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n.StartsWith("testhost")) continue;
                if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == n)) continue;
                try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); }
                catch (Exception) { }
            }
        }

        static InvalidDataException Error(string file, XElement e, string message)
        {
            var info = (System.Xml.IXmlLineInfo)e;
            string where = info.HasLineInfo() ? $"{file}:{info.LineNumber}" : file;
            return new InvalidDataException($"{where}: <{e.Name.LocalName}>: {message}");
        }
    }
}
