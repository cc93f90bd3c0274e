// Stand-in of the Unity engine: JsonUtility. Like Unity's serializer it writes and reads the fields that
// Unity serializes (public or [SerializeField], never properties) of int, float, bool, string, enum (as
// its number), [Serializable] class or struct, List<T> and array types; other fields are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null)
                return string.Empty;
            using MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>Makes a T with its parameterless constructor, then sets the fields the JSON holds.</summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                using JsonDocument document = JsonDocument.Parse(json);
                return (T)ReadObject(typeof(T), document.RootElement, null);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                int at = 0;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSupported(f.FieldType))
                        fields.Insert(at++, f);
                }
            }
            return fields;
        }

        static bool IsSupported(Type type)
        {
            // Only int, float, bool, string and enum are handled as scalars here, so fields of
            // other primitive types such as long, double or byte fail IsSupported and are skipped
            // in this stub, unlike Unity, which writes and reads them.
            if (type == typeof(int) || type == typeof(float) || type == typeof(bool) || type == typeof(string) || type.IsEnum)
                return true;
            if (IsList(type))
                return IsSupported(ElementType(type));
            return !type.IsPrimitive && !typeof(IEnumerable).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsList(Type type) => type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];

        static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj));
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, Type type, object value)
        {
            if (type == typeof(int))
                writer.WriteNumberValue((int)value);
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(string))
                writer.WriteStringValue((string)value ?? string.Empty);
            else if (type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt32(value));
            else if (IsList(type))
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IList)value)
                        WriteValue(writer, ElementType(type), item);
                }
                writer.WriteEndArray();
            }
            else
                WriteObject(writer, value ?? Activator.CreateInstance(type));
        }

        // Sets the fields that the JSON object holds on target (a new instance when null).
        static object ReadObject(Type type, JsonElement element, object target)
        {
            target ??= Activator.CreateInstance(type, true);
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (element.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(target, ReadValue(f.FieldType, value, f.GetValue(target)));
            }
            return target;
        }

        static object ReadValue(Type type, JsonElement element, object current)
        {
            if (type == typeof(int))
                return element.GetInt32();
            if (type == typeof(float))
                return element.GetSingle();
            if (type == typeof(bool))
                return element.GetBoolean();
            if (type == typeof(string))
                return element.GetString();
            if (type.IsEnum)
                return Enum.ToObject(type, element.GetInt32());
            if (IsList(type))
            {
                Type elementType = ElementType(type);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(ReadValue(elementType, item, null));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            return ReadObject(type, element, current);
        }
    }
}
