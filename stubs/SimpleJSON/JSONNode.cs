// Stand-in for SimpleJSON's JSONNode (SimpleJSON): the base of the JSON tree, with indexers, typed reads
// (AsInt, AsFloat, ...), implicit conversions from plain values and to string, Unity-style null checks for missing
// keys, Parse (the reading is handed to System.Text.Json) and a compact,
// round-tripping ToString.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>Any JSON value. Members that make no sense for a kind of value answer empty.</summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        /// <summary>The value as text ("" for objects and arrays).</summary>
        public virtual string Value { get { return string.Empty; } }

        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }

        public virtual void Add(JSONNode aItem)
        {
            Add(null, aItem);
        }

        public JSONArray AsArray { get { return this as JSONArray; } }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }

        public virtual int AsInt { get { return (int)AsDouble; } }

        public virtual float AsFloat { get { return (float)AsDouble; } }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v)) return v;
                return !string.IsNullOrEmpty(Value);
            }
        }

        /// <summary>Compact JSON text that JSONNode.Parse reads back to the same tree.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteTo(sb);
            return sb.ToString();
        }

        internal abstract void WriteTo(StringBuilder sb);

        /// <summary>Reads JSON text into a tree of nodes.</summary>
        public static JSONNode Parse(string aJSON)
        {
            return JSONParser.Parse(aJSON);
        }

        // ---- conversions ----

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)JSONNull.Instance : new JSONString(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        public static implicit operator JSONNode(double n) { return new JSONNumber(n); }

        public static implicit operator JSONNode(float n) { return new JSONNumber(n); }

        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }

        public static implicit operator JSONNode(bool b) { return new JSONBool(b); }

        // ---- equality: a missing key (lazy creator) and JSON null equal null ----

        private static bool IsNullLike(object o)
        {
            return ReferenceEquals(o, null) || o is JSONNull || o is JSONLazyCreator;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = IsNullLike(a);
            bool bNull = IsNullLike(b);
            if (aNull && bNull) return true;
            return !aNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // ---- text helpers ----

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
