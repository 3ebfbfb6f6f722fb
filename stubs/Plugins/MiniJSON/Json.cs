// Stand-in for the MiniJSON plug-in (no registry serves it): Json.Deserialize/Serialize over the
// framework's System.Text.Json, giving MiniJSON's shapes: Dictionary<string, object>,
// List<object>, long for integers, double for other numbers, string, bool and null.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Parses a JSON text; returns null for null or malformed text, as MiniJSON does.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return toObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object toObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        dict[p.Name] = toObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(toObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes dictionaries, lists, strings, numbers, bools and null as JSON text.
        /// </summary>
        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                {
                    write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void write(Utf8JsonWriter w, object obj)
        {
            if (obj == null)
            {
                w.WriteNullValue();
            }
            else if (obj is string s)
            {
                w.WriteStringValue(s);
            }
            else if (obj is bool b)
            {
                w.WriteBooleanValue(b);
            }
            else if (obj is IDictionary d)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in d)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (obj is IEnumerable list)
            {
                w.WriteStartArray();
                foreach (object item in list)
                {
                    write(w, item);
                }
                w.WriteEndArray();
            }
            else if (obj is float || obj is double || obj is decimal)
            {
                w.WriteNumberValue(System.Convert.ToDouble(obj, CultureInfo.InvariantCulture));
            }
            else if (obj is System.Enum)
            {
                // Enums are written as their numbers here, where MiniJSON writes an enum's name as
                // a string.
                w.WriteNumberValue(System.Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            }
            else if (obj is System.IConvertible && !(obj is char))
            {
                // A DateTime reaches Convert.ToInt64 here and throws InvalidCastException, where
                // MiniJSON writes its ToString text as a JSON string.
                w.WriteNumberValue(System.Convert.ToInt64(obj, CultureInfo.InvariantCulture));
            }
            else
            {
                w.WriteStringValue(obj.ToString());
            }
        }
    }
}
