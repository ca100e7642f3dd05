// Stand-in for SimpleJSON's JSONArray (SimpleJSON): a list of nodes; reading past the end gives a lazy node
// that equals null and is appended when written to.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON array.</summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> list = new List<JSONNode>();

        public override int Count { get { return list.Count; } }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= list.Count) return new JSONLazyCreator(this);
                return list[aIndex];
            }
            set
            {
                if (ReferenceEquals(value, null)) value = JSONNull.Instance;
                if (aIndex < 0 || aIndex >= list.Count) list.Add(value);
                else list[aIndex] = value;
            }
        }

        /// <summary>Arrays have no keys: reading gives a lazy node, writing appends.</summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { Add(value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            list.Add(ReferenceEquals(aItem, null) ? JSONNull.Instance : aItem);
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                list[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }
}
