// Stand-in for UnityEngine's JsonUtility: the serialized fields of [Serializable] types to and from JSON (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    /// Fields as Unity serializes them: public or [SerializeField] (auto-property backing fields included),
    /// nested [Serializable] classes, lists, arrays, enums as numbers; object references as {"instanceID":n}.
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Type type = obj.GetType();
                    if (type.IsPrimitive || type.IsEnum || obj is string || type.IsArray || obj is IList)
                    {
                        writer.WriteStartObject();
                        writer.WriteEndObject();
                    }
                    else
                    {
                        WriteRecord(writer, obj, 0);
                    }
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        /// <summary>
        /// Unity also offers FromJsonOverwrite, which fills an existing object. This stub has only
        /// these FromJson forms, which always build a new record.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object result = Cloner.CreateRecord(type);
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                ReadInto(result, document.RootElement, 0);
            }
            return result;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo field in Cloner.SerializedFields(type))
            {
                // The engine's own component state (such as enabled) is not part of a script's JSON.
                Type declaring = field.DeclaringType;
                if (typeof(Object).IsAssignableFrom(declaring) && declaring.Assembly == typeof(Object).Assembly)
                {
                    continue;
                }
                yield return field;
            }
        }

        #region Writing

        private static void WriteRecord(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj), field.FieldType, depth + 1);
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value is Object o && o ? o.GetInstanceID() : 0);
                writer.WriteEndObject();
                return;
            }
            if (type == typeof(string))
            {
                writer.WriteStringValue((string)value ?? string.Empty);
                return;
            }
            if (type == typeof(bool))
            {
                writer.WriteBooleanValue((bool)value);
                return;
            }
            if (type.IsEnum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
                return;
            }
            if (type.IsPrimitive)
            {
                WriteNumber(writer, value);
                return;
            }
            // Arrays and lists whose elements are themselves arrays or lists are written here by
            // recursion as nested JSON arrays. Unity's serializer does not support such nested
            // containers and leaves those fields out of its JSON.
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(writer, item, elementType, depth + 1);
                    }
                }
                writer.WriteEndArray();
                return;
            }
            if (depth > MaxDepth)
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
                return;
            }
            WriteRecord(writer, value ?? Cloner.CreateRecord(type), depth);
        }

        private static void WriteNumber(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case float f:
                    writer.WriteNumberValue(f);
                    break;
                case double d:
                    writer.WriteNumberValue(d);
                    break;
                case ulong ul:
                    writer.WriteNumberValue(ul);
                    break;
                case char c:
                    writer.WriteNumberValue(c);
                    break;
                default:
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    break;
            }
        }

        #endregion

        #region Reading

        private static void ReadInto(object target, JsonElement element, int depth)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (!TryGetProperty(element, field, out JsonElement value))
                {
                    continue;
                }
                object current = field.GetValue(target);
                if (TryRead(value, field.FieldType, current, depth + 1, out object read))
                {
                    field.SetValue(target, read);
                }
            }
        }

        private static bool TryGetProperty(JsonElement element, FieldInfo field, out JsonElement value)
        {
            if (element.TryGetProperty(field.Name, out value))
            {
                return true;
            }
            foreach (FormerlySerializedAsAttribute former in field.GetCustomAttributes<FormerlySerializedAsAttribute>())
            {
                if (element.TryGetProperty(former.oldName, out value))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool TryRead(JsonElement element, Type type, object current, int depth, out object result)
        {
            result = current;
            if (typeof(Object).IsAssignableFrom(type))
            {
                return false;
            }
            if (type == typeof(string))
            {
                if (element.ValueKind != JsonValueKind.String)
                {
                    return false;
                }
                result = element.GetString();
                return true;
            }
            if (type == typeof(bool))
            {
                if (element.ValueKind != JsonValueKind.True && element.ValueKind != JsonValueKind.False)
                {
                    return false;
                }
                result = element.GetBoolean();
                return true;
            }
            if (type.IsEnum)
            {
                if (element.ValueKind == JsonValueKind.Number && element.TryGetInt64(out long number))
                {
                    result = Enum.ToObject(type, number);
                    return true;
                }
                return false;
            }
            if (type.IsPrimitive)
            {
                if (element.ValueKind != JsonValueKind.Number)
                {
                    return false;
                }
                if (type == typeof(float) || type == typeof(double))
                {
                    result = Convert.ChangeType(element.GetDouble(), type);
                }
                else if (type == typeof(ulong))
                {
                    result = element.GetUInt64();
                }
                else if (type == typeof(char))
                {
                    result = (char)element.GetInt32();
                }
                else
                {
                    result = Convert.ChangeType(element.TryGetInt64(out long whole) ? whole : (long)element.GetDouble(), type);
                }
                return true;
            }
            // Nested arrays and lists are read back here element by element. Unity does not do
            // this, because it never serializes nested containers.
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (element.ValueKind != JsonValueKind.Array)
                {
                    return false;
                }
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    object defaultItem = elementType.IsValueType ? Activator.CreateInstance(elementType) : null;
                    TryRead(item, elementType, defaultItem, depth + 1, out object readItem);
                    items.Add(readItem);
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    result = array;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (object item in items)
                    {
                        list.Add(item);
                    }
                    result = list;
                }
                return true;
            }
            if (depth > MaxDepth || element.ValueKind != JsonValueKind.Object || !Cloner.IsSerializableRecord(type))
            {
                return false;
            }
            object record = current ?? Cloner.CreateRecord(type);
            ReadInto(record, element, depth);
            result = record;
            return true;
        }

        #endregion
    }
}
