// Stand-in for I2 Localization's LocalizationManager (I2.Loc): translations come from the flat English terms
// file <AppContext.BaseDirectory>/Resources/I2Languages.json ({"Term.Name": "text", ...}), read once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace I2.Loc
{
    /// <summary>Looks terms up in the terms file.</summary>
    public static class LocalizationManager
    {
        private static Dictionary<string, string> terms;

        /// <summary>The term's text; a term that the file lacks comes back as its own name.</summary>
        public static string GetTranslation(string Term)
        {
            if (Term == null) return null;
            string text;
            if (Terms.TryGetValue(Term, out text)) return text;
            return Term;
        }

        private static Dictionary<string, string> Terms
        {
            get
            {
                if (terms == null)
                {
                    terms = new Dictionary<string, string>();
                    string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");
                    if (File.Exists(path))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                        {
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            {
                                terms[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ToString();
                            }
                        }
                    }
                }
                return terms;
            }
        }
    }
}
