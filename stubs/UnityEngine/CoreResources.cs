// Stands in for UnityEngine.Resources and Unity's asset and scene loading (the JSON form), and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadAsset(path);
        /// <summary>
        /// Only the asset loaded for the path is tried, so a file of another type there gives null,
        /// while Unity's Load&lt;T&gt; picks the asset of type T among files with that path.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        // Everything in the folder and its subfolders.
        public static Object[] LoadAll(string path) => Engine.LoadAll(path).ToArray();
        public static T[] LoadAll<T>(string path) where T : Object => Engine.LoadAll(path).OfType<T>().ToArray();
    }

    public static partial class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<string, string> files;
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // Resources files by their path without the extension.
        static Dictionary<string, string> Files => files ??= !Directory.Exists(ResourcesPath) ? new Dictionary<string, string>()
            : Directory.GetFiles(ResourcesPath, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .GroupBy(f => Path.ChangeExtension(Path.GetRelativePath(ResourcesPath, f), null).Replace('\\', '/'))
                .ToDictionary(g => g.Key, g => g.First());

        // A .json is a prefab or, when its "type" is an asset type, that asset; any other file is a blank asset:
        // an AudioClip under Audio/, a Material under Material/, else a Texture2D.
        internal static Object LoadAsset(string path)
        {
            if (assets.TryGetValue(path, out var asset) || !Files.TryGetValue(path, out var file)) return asset;
            if (file.EndsWith(".json"))
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                var root = doc.RootElement;
                var type = root.TryGetProperty("type", out var t) ? FindType(t.GetString()) : null;
                if (type != null && !typeof(Component).IsAssignableFrom(type))
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    Fill(asset, root, null);
                }
                else asset = Build(new[] { root }, true)[0];
            }
            else asset = path.StartsWith("Audio/") ? new AudioClip() : path.StartsWith("Material/") ? new Material() : new Texture2D();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return assets[path] = asset;
        }

        internal static IEnumerable<Object> LoadAll(string folder) =>
            Files.Keys.Where(k => folder == "" || k.StartsWith(folder.TrimEnd('/') + "/")).ToList().Select(LoadAsset);

        static void LoadSceneFile(string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            Build(doc.RootElement.GetProperty("objects").EnumerateArray(), false);
        }

        // Makes the objects and their components, then sets the fields (so references find everything), then wakes
        // them, unless they are a prefab asset. Paths start at a root's name in a scene, below the root in a prefab.
        static List<GameObject> Build(IEnumerable<JsonElement> roots, bool asset)
        {
            var fills = new List<(Object, JsonElement)>();
            var made = roots.Select(e => Make(e, null, asset, fills)).ToList();
            Func<string, GameObject> find = path =>
                (asset && path == "" ? made[0].transform : FindPath(asset ? made[0].transform.children : made.Select(g => g.transform), path))
                ?.gameObject ?? throw new ArgumentException("No object at " + path);
            foreach (var (o, e) in fills) Fill(o, e, find);
            if (!asset) made.ForEach(Wake);
            return made;
        }

        static GameObject Make(JsonElement e, Transform parent, bool asset, List<(Object, JsonElement)> fills)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", asset) { asleep = true };
            var t = go.transform;
            t.Attach(parent);
            foreach (var p in e.EnumerateObject())
                switch (p.Name)
                {
                    case "active": go.active = p.Value.GetBoolean(); break;
                    case "tag": go.tag = p.Value.GetString(); break;
                    case "layer": go.layer = p.Value.GetInt32(); break;
                    case "position": t.localPosition = (Vector3)Value(p.Value, typeof(Vector3), null); break;
                    case "rotation": t.localRotation = (Quaternion)Value(p.Value, typeof(Quaternion), null); break;
                    case "scale": t.localScale = (Vector3)Value(p.Value, typeof(Vector3), null); break;
                    case "components":
                        foreach (var c in p.Value.EnumerateArray()) fills.Add((go.AddComponent(FindType(c.GetProperty("type").GetString())), c));
                        break;
                    case "children":
                        foreach (var c in p.Value.EnumerateArray()) Make(c, t, asset, fills);
                        break;
                }
            return go;
        }

        // A type deriving from Object, by name, in the stand-ins or any loaded assembly built on them (the game's).
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var type)) return type;
            try { Assembly.Load("Game"); } catch (FileNotFoundException) { }
            var stubs = typeof(Object).Assembly;
            type = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(x => typeof(Object).IsAssignableFrom(x) && (x.FullName == name || x.Name == name))
                .OrderBy(x => x.FullName != name).FirstOrDefault();
            return types[name] = type ?? throw new ArgumentException("Unknown type " + name);
        }

        // Sets fields (any visibility, base classes too) or else properties by name.
        static void Fill(object target, JsonElement e, Func<string, GameObject> find)
        {
            foreach (var p in e.EnumerateObject())
            {
                if (p.Name == "type" && target is Object) continue;
                FieldInfo f = null;
                for (var t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(p.Name, Members);
                if (f != null) { f.SetValue(target, Value(p.Value, f.FieldType, find)); continue; }
                var prop = target.GetType().GetProperty(p.Name) ?? throw new ArgumentException("No member " + p.Name + " on " + target.GetType());
                prop.SetValue(target, Value(p.Value, prop.PropertyType, find));
            }
        }

        // GameObject, Transform and component fields take a path, or "Resources/<path>" for a prefab; other Object
        // fields (assets) take a Resources path.
        static object Value(JsonElement v, Type t, Func<string, GameObject> find)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.GetString();
            if (t.IsEnum) return Enum.Parse(t, v.ToString());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (v.ValueKind == JsonValueKind.Array && t.IsValueType)
            {
                var f = v.EnumerateArray().Select(x => x.GetSingle()).ToList();
                f.AddRange(new[] { 0f, 0f, 1f }.Skip(f.Count - 1)); // a missing z is 0, a missing alpha 1
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
                if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
            }
            if (t.IsArray || typeof(IList).IsAssignableFrom(t))
                return NewList(t, v.EnumerateArray().Select(x => Value(x, t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], find)).ToList());
            if (typeof(Object).IsAssignableFrom(t))
            {
                string path = v.GetString();
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Resources.Load(path);
                var go = path.StartsWith("Resources/") ? (GameObject)Resources.Load(path["Resources/".Length..]) : find(path);
                return t == typeof(GameObject) ? go : go.GetComponent(t) ?? throw new ArgumentException("No " + t.Name + " at " + path);
            }
            // { "target": path, "method": name }: built with (MonoBehaviour, string), the behaviour there that has the method.
            if (v.TryGetProperty("target", out var target) && v.TryGetProperty("method", out var method))
            {
                string name = method.GetString();
                var behaviour = find(target.GetString()).GetComponents<MonoBehaviour>().First(b => Method(b.GetType(), name, 0) != null);
                return Activator.CreateInstance(t, behaviour, name);
            }
            var o = New(t);
            Fill(o, v, find);
            return o;
        }

        static IList NewList(Type t, List<object> items)
        {
            var list = t.IsArray ? Array.CreateInstance(t.GetElementType(), items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++)
                if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
            return list;
        }

        static object New(Type t) => t.IsValueType || t.GetConstructor(Members & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // A GameObject (or a component's) is copied with its children, components and their fields, references into
        // the copy pointing at the copies; any other Object is copied as it is.
        internal static Object Clone(Object original)
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = original.Copy();
                copy.name += "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var root = CopyTree(go, null, map);
            root.name += "(Clone)";
            foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            Wake(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { asleep = true, active = source.active, tag = source.tag, layer = source.layer };
            Transform s = source.transform, t = go.transform;
            t.Attach(parent);
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            map[source] = go;
            map[s] = t;
            foreach (var c in source.components) if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (var child in s.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        // Like Unity's serialization: the game's public and [SerializeField] fields; every field of a stand-in.
        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            // Unlike Unity's serialization, public fields that are readonly or marked
            // [NonSerialized] are copied here as well.
            for (var t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || t.Assembly == typeof(Object).Assembly || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(copy, CopyValue(f.GetValue(source), map));
            if (source is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
        }

        // Objects are mapped into the copy, lists and the game's classes copied deeply; other .NET classes start anew.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is ValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (v is IList list && (t.IsArray || t.IsGenericType)) return NewList(t, list.Cast<object>().Select(x => CopyValue(x, map)).ToList());
            if (t.Namespace?.StartsWith("System") == true) return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : v;
            // A game class is copied deeply here even without [Serializable], which Unity's
            // serialization skips.
            var copy = New(t);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
