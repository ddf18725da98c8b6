// Stand-in for Unity's UnityEngine.Resources, TextAsset and ScriptableObject: assets are files under Engine.ResourcesRoot;
// <path>.json = {"$type":"ClassName", ...serialized fields...}, a prefab {"$type":"GameObject","name":..,"components":[..]};
// TextAsset reads <path>.txt/.bytes/.json as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public string text => Encoding.UTF8.GetString(_bytes);
        public byte[] bytes => _bytes;
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Engine.NewObject(typeof(T));
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var full = Path.Combine(Engine.ResourcesRoot, path);
            Object asset;
            // TextAssets bypass the cache, so each load gives a new object; Unity returns the same
            // asset for repeated loads of a path.
            if (systemTypeInstance == typeof(TextAsset) || !cache.TryGetValue(full, out asset))
            {
                asset = null;
                JsonElement root = default;
                if (systemTypeInstance != typeof(TextAsset) && File.Exists(full + ".json"))
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(full + ".json"));
                    root = doc.RootElement.Clone();
                }
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out _))
                    cache[full] = asset = ReadAsset(root);
                else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                {
                    var file = new[] { ".txt", ".bytes", ".json" }.Select(x => full + x).FirstOrDefault(File.Exists);
                    if (file != null) asset = new TextAsset(File.ReadAllBytes(file));
                }
                if (asset == null) return null;
                asset.name = Path.GetFileName(path);
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // Loaded at once and finished on return; Unity's request may still be running when it
            // is returned.
            var r = new ResourceRequest { _asset = Load(path) };
            r.Finish();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and leaves the cache as it is, whereas Unity frees assets that are
            // no longer referenced.
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        // An object written as {"$type":"ClassName","name":..., fields...}: a blank object of that class with those fields.
        internal static Object ReadAsset(JsonElement e)
        {
            var typeName = e.GetProperty("$type").GetString();
            var name = e.TryGetProperty("name", out var n) ? n.GetString() : typeName;
            if (typeName == "GameObject")
            {
                var comps = e.TryGetProperty("components", out var c) ? c.EnumerateArray().Select(x => FindType(x.GetString())).ToArray() : new Type[0];
                return Engine.Blank(comps, name, true);
            }
            var t = FindType(typeName);
            if (t == null) { Debug.LogError("Resources: no class named " + typeName); return null; }
            if (typeof(Component).IsAssignableFrom(t)) return Engine.Blank(new[] { t }, name, true).GetComponent(t);
            var obj = (Object)Engine.NewObject(t);
            JsonUtility.Overwrite(e, obj);
            obj.name = name;
            return obj;
        }

        // A class by its simple name (or full name) across the loaded assemblies.
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            try { System.Reflection.Assembly.Load("Assembly-CSharp"); } catch (IOException) { } // the game's scripts, as Unity's player loads them
            var all = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name.StartsWith("System") ? 1 : 0).SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException x) { return x.Types.Where(y => y != null).ToArray(); } });
            all = all.Where(x => typeof(Object).IsAssignableFrom(x));   // assets and components only (a test host loads other "Image" classes)
            t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && !x.IsGenericTypeDefinition);
            if (t != null) types[name] = t;
            return t;
        }
    }
}
