// Stand-in for the MiniJSON plug-in's Json: JSON text to and from dictionaries, lists, strings, numbers and bools.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class Json
{
    /// <summary>Dictionary&lt;string, object&gt; for objects, List&lt;object&gt; for arrays, string, long for integers,
    /// double for other numbers, bool or null; null for null or invalid JSON.</summary>
    public static object Deserialize(string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Convert(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject()) dict[property.Name] = Convert(property.Value);
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray()) list.Add(Convert(item));
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                string raw = element.GetRawText();
                long integer;
                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
                    return integer;
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    /// <summary>
    /// Nothing in this stub calls Write, and the class has no public Serialize, unlike MiniJSON,
    /// whose Json.Serialize(object) returns the JSON text.
    /// </summary>
    private static void Write(StringBuilder builder, object value)
    {
        if (value == null)
        {
            builder.Append("null");
            return;
        }
        var text = value as string;
        if (text != null)
        {
            WriteString(builder, text);
            return;
        }
        if (value is bool)
        {
            builder.Append((bool)value ? "true" : "false");
            return;
        }
        var dict = value as IDictionary;
        if (dict != null)
        {
            builder.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dict)
            {
                if (!first) builder.Append(',');
                WriteString(builder, entry.Key.ToString());
                builder.Append(':');
                Write(builder, entry.Value);
                first = false;
            }
            builder.Append('}');
            return;
        }
        var list = value as IList;
        if (list != null)
        {
            builder.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) builder.Append(',');
                Write(builder, list[i]);
            }
            builder.Append(']');
            return;
        }
        if (value is char)
        {
            WriteString(builder, value.ToString());
            return;
        }
        if (value is float)
        {
            builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            return;
        }
        if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort || value is ulong)
        {
            builder.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            return;
        }
        if (value is double || value is decimal)
        {
            builder.Append(System.Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
            return;
        }
        WriteString(builder, value.ToString());
    }

    private static void WriteString(StringBuilder builder, string text)
    {
        builder.Append('"');
        foreach (char c in text)
        {
            switch (c)
            {
                case '"': builder.Append("\\\""); break;
                case '\\': builder.Append("\\\\"); break;
                case '\b': builder.Append("\\b"); break;
                case '\f': builder.Append("\\f"); break;
                case '\n': builder.Append("\\n"); break;
                case '\r': builder.Append("\\r"); break;
                case '\t': builder.Append("\\t"); break;
                default:
                    if (c < ' ' || c > '~') builder.Append("\\u").Append(((int)c).ToString("x4"));
                    else builder.Append(c);
                    break;
            }
        }
        builder.Append('"');
    }
}
