// Stand-in for Firebase Realtime Database's DataSnapshot (Firebase.Database): a read-only copy of one node,
// with a leaf's Value given as the Firebase SDK gives it (string, long, double, bool, or null when the node does not
// exist) and GetRawJsonValue as JSON text.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Firebase.Database
{
    /// <summary>The data at a place in the tree when it was read.</summary>
    public sealed class DataSnapshot
    {
        private readonly JsonNode node;

        internal DataSnapshot(JsonNode node)
        {
            this.node = node;
        }

        public object Value { get { return ToObject(node); } }

        public bool HasChild(string path)
        {
            return DatabaseStore.Get(node, DatabaseStore.Split(path)) != null;
        }

        public DataSnapshot Child(string path)
        {
            return new DataSnapshot(DatabaseStore.Get(node, DatabaseStore.Split(path)));
        }

        /// <summary>The node as JSON text, or null when it does not exist.</summary>
        public string GetRawJsonValue()
        {
            return node == null ? null : node.ToJsonString(DatabaseStore.TextOptions);
        }

        private static object ToObject(JsonNode n)
        {
            if (n == null) return null;
            switch (n.GetValueKind())
            {
                case JsonValueKind.String:
                    return n.GetValue<string>();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                case JsonValueKind.Number:
                    {
                        string raw = n.ToJsonString();
                        long l;
                        if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 &&
                            long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                        {
                            return l;
                        }
                        return double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                default:
                    return null;
            }
        }
    }
}
