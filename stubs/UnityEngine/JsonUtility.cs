// Stand-in for Unity's UnityEngine.JsonUtility: Unity's serialization rules (public or [SerializeField] fields of serializable
// types, nested [Serializable] classes/structs, arrays and List<T>, enums as numbers) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Writes JSON by walking the serialized fields with Utf8JsonWriter, and reads by parsing into
    /// a JsonDocument and overwriting a new object field by field, where a field is set only when
    /// its JSON value has a matching kind.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = Engine.NewObject(type);
            Overwrite(Parse(json), obj);
            return obj;
        }

        static JsonElement Parse(string json)
        {
            try { using var doc = JsonDocument.Parse(json); return doc.RootElement.Clone(); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        // ---- Unity's rules ----
        internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType, true);

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new Stack<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Push(t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        // ---- writing ----
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth < 10)
                foreach (var f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = v as Object;
                if (o == null) { w.WriteNullValue(); return; }
                // An object reference is written as its type name and object name here, and on
                // reading Read hands that pair to Resources.ReadAsset. Unity's JsonUtility writes
                // an instanceID for such fields instead.
                w.WriteStartObject(); w.WriteString("$type", o.GetType().Name); w.WriteString("name", o.name); w.WriteEndObject();
            }
            else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) w.WriteNumberValue((float)v);
            else if (t == typeof(double)) w.WriteNumberValue((double)v);
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsEnum || t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var e in (IEnumerable)v) WriteValue(w, e, et, depth + 1);
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Engine.NewObject(t), depth + 1);
        }

        // ---- reading ----
        internal static void Overwrite(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v) && v.ValueKind != JsonValueKind.Null && Read(v, f.FieldType, out var value))
                    f.SetValue(obj, value);
        }

        static bool Read(JsonElement e, Type t, out object value)
        {
            value = null;
            var k = e.ValueKind;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (k != JsonValueKind.Object) return k == JsonValueKind.Null;
                var o = Resources.ReadAsset(e);
                value = t.IsInstanceOfType(o) ? o : null;
                return true;
            }
            if (t == typeof(string)) { if (k != JsonValueKind.String) return false; value = e.GetString(); return true; }
            if (t == typeof(bool)) { if (k != JsonValueKind.True && k != JsonValueKind.False) return false; value = k == JsonValueKind.True; return true; }
            if (t.IsPrimitive || t.IsEnum)
            {
                if (k != JsonValueKind.Number) return false;
                if (t == typeof(float) || t == typeof(double)) value = Convert.ChangeType(e.GetDouble(), t);
                else if (t == typeof(ulong)) value = e.GetUInt64();
                else
                {
                    long n = e.TryGetInt64(out var l) ? l : (long)e.GetDouble();
                    value = t.IsEnum ? Enum.ToObject(t, n) : Convert.ChangeType(n, t);
                }
                return true;
            }
            bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (t.IsArray || isList)
            {
                if (k != JsonValueKind.Array) return false;
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var item in e.EnumerateArray())
                    list.Add(Read(item, et, out var x) ? x : et.IsValueType ? Activator.CreateInstance(et) : null);
                if (isList) value = list;
                else { var a = Array.CreateInstance(et, list.Count); list.CopyTo(a, 0); value = a; }
                return true;
            }
            if (k != JsonValueKind.Object) return false;
            value = Engine.NewObject(t);
            Overwrite(e, value);
            return true;
        }
    }
}
