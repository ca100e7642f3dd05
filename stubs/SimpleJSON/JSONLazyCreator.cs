// Stand-in for SimpleJSON's JSONLazyCreator (SimpleJSON): what reading a missing key gives. It equals null,
// reads as empty/zero, and when written to (indexer set or Add) it becomes a real object or array in its parent.
using System.Text;

namespace SimpleJSON
{
    /// <summary>A placeholder for a key or index that is not there (yet).</summary>
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode node;
        private readonly string key;

        internal JSONLazyCreator(JSONNode aNode)
        {
            node = aNode;
            key = null;
        }

        internal JSONLazyCreator(JSONNode aNode, string aKey)
        {
            node = aNode;
            key = aKey;
        }

        /// <summary>Puts the new value into the parent (once) and returns it.</summary>
        private T Set<T>(T aVal) where T : JSONNode
        {
            if (node != null)
            {
                if (key == null) node.Add(aVal);
                else node.Add(key, aVal);
                node = null;
            }
            return aVal;
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                JSONObject o = new JSONObject();
                o.Add(aKey, value);
                Set(o);
            }
        }

        public override void Add(JSONNode aItem)
        {
            Set(new JSONArray()).Add(aItem);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONObject o = new JSONObject();
            o.Add(aKey, aItem);
            Set(o);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(obj, null) || ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
