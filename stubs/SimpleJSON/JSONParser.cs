// Stand-in for SimpleJSON's parser (SimpleJSON): hands the text to System.Text.Json and turns the document into
// JSONObject / JSONArray / JSONString / JSONNumber / JSONBool / JSONNull nodes (integers keep every digit).
using System;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    internal static class JSONParser
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
            MaxDepth = 256
        };

        /// <summary>Blank text reads as an empty string value, as SimpleJSON's own reader gives.</summary>
        internal static JSONNode Parse(string text)
        {
            if (text == null || text.Trim().Length == 0) return new JSONString(string.Empty);
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text, Options))
                {
                    return Convert(doc.RootElement);
                }
            }
            catch (JsonException e)
            {
                // Malformed text throws here, wrapping the JsonException, because System.Text.Json
                // is strict; SimpleJSON's own hand-written reader is lenient and builds a tree
                // from much text that strict JSON refuses.
                throw new Exception("JSON Parse: " + e.Message, e);
            }
        }

        private static JSONNode Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    {
                        JSONObject o = new JSONObject();
                        foreach (JsonProperty p in e.EnumerateObject()) o.Add(p.Name, Convert(p.Value));
                        return o;
                    }
                case JsonValueKind.Array:
                    {
                        JSONArray a = new JSONArray();
                        foreach (JsonElement item in e.EnumerateArray()) a.Add(Convert(item));
                        return a;
                    }
                case JsonValueKind.String:
                    return new JSONString(e.GetString());
                case JsonValueKind.Number:
                    {
                        string raw = e.GetRawText();
                        long l;
                        // Integer text with no '.', 'e' or 'E' that fits a long stays exact, so
                        // 9007199254740993 keeps its last digit; SimpleJSON's own reader reads
                        // numbers as doubles by default.
                        if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 &&
                            long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        {
                            return new JSONNumber(l);
                        }
                        return new JSONNumber(double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture));
                    }
                case JsonValueKind.True:
                    return new JSONBool(true);
                case JsonValueKind.False:
                    return new JSONBool(false);
                default:
                    return JSONNull.Instance;
            }
        }
    }
}
