// Stand-in for SimpleJSON's JSONObject (SimpleJSON): an ordered string-keyed map of nodes; a missing key reads
// as a lazy node that equals null and becomes a real child when written to.
using System;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON object; keys keep the order they were added in.</summary>
    public class JSONObject : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        private int IndexOf(string aKey)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Key == aKey) return i;
            }
            return -1;
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                return i >= 0 ? items[i].Value : new JSONLazyCreator(this, aKey);
            }
            set
            {
                Add(aKey, value);
            }
        }

        /// <summary>Sets the key (replacing its value if present); a null key gets a fresh unique name.</summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (ReferenceEquals(aItem, null)) aItem = JSONNull.Instance;
            if (aKey == null) aKey = Guid.NewGuid().ToString();
            int i = IndexOf(aKey);
            if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            else items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, items[i].Key);
                sb.Append(':');
                items[i].Value.WriteTo(sb);
            }
            sb.Append('}');
        }
    }
}
