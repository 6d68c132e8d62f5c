// Stand-in for Unity's JsonUtility: written for this project from its callers; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Strings = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Writes the serialized fields (public or [SerializeField], not readonly or [NonSerialized]) in
        /// declaration order, base class first; null strings are written as "".
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
                return string.Empty;
            StringBuilder json = new StringBuilder();
            WriteObject(json, obj);
            return json.ToString();
        }

        private static void WriteObject(StringBuilder json, object obj)
        {
            json.Append('{');
            bool first = true;
            foreach (FieldInfo field in SerializedFields(obj.GetType()))
            {
                if (!first)
                    json.Append(',');
                first = false;
                json.Append(JsonSerializer.Serialize(field.Name, Strings)).Append(':');
                WriteValue(json, field.GetValue(obj), field.FieldType);
            }
            json.Append('}');
        }

        /// <summary>
        /// A null object or list field is written as null here, while Unity writes an empty list or
        /// an object with default field values.
        /// </summary>
        private static void WriteValue(StringBuilder json, object value, Type type)
        {
            if (type == typeof(string))
                json.Append(JsonSerializer.Serialize((string)value ?? string.Empty, Strings));
            else if (value == null)
                json.Append("null");
            else if (value is bool b)
                json.Append(b ? "true" : "false");
            else if (value is Enum)
                json.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (type.IsPrimitive || value is decimal)
                json.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (value is IList list)
            {
                json.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                        json.Append(',');
                    WriteValue(json, list[i], list[i]?.GetType() ?? typeof(object));
                }
                json.Append(']');
            }
            else
                WriteObject(json, value);
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            if (type.BaseType != null && type.BaseType != typeof(object))
                foreach (FieldInfo field in SerializedFields(type.BaseType))
                    yield return field;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || (!field.IsPublic && !field.IsDefined(typeof(SerializeField))))
                    continue;
                yield return field;
            }
        }
    }
}
