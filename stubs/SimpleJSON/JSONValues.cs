// Stand-in for SimpleJSON's value nodes (SimpleJSON): JSONString, JSONNumber, JSONBool and JSONNull.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON string.</summary>
    public class JSONString : JSONNode
    {
        private string data;

        public JSONString(string aData)
        {
            data = aData ?? string.Empty;
        }

        public override string Value { get { return data; } }

        internal override void WriteTo(StringBuilder sb)
        {
            WriteString(sb, data);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            string s = obj as string;
            if (s != null) return data == s;
            JSONString other = obj as JSONString;
            return other != null && data == other.data;
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }
    }

    /// <summary>A JSON number; integers (from long/int or integer text) keep every digit.</summary>
    public class JSONNumber : JSONNode
    {
        private double data;
        /// <summary>
        /// Unlike SimpleJSON's JSONNumber, which holds only a double, this stub also keeps a long,
        /// so Value and Equals give exact integers beyond 2^53 when both sides came from longs.
        /// </summary>
        private bool isLong;
        private long longData;

        public JSONNumber(double aData)
        {
            data = aData;
        }

        public JSONNumber(long aData)
        {
            data = aData;
            longData = aData;
            isLong = true;
        }

        public override string Value
        {
            get
            {
                if (isLong) return longData.ToString(CultureInfo.InvariantCulture);
                if (double.IsNaN(data) || double.IsInfinity(data)) return "0";
                return data.ToString("R", CultureInfo.InvariantCulture);
            }
        }

        public override double AsDouble { get { return data; } }

        public override bool AsBool { get { return data != 0; } }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(Value);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            JSONNumber other = obj as JSONNumber;
            if (other != null) return isLong && other.isLong ? longData == other.longData : data == other.data;
            if (obj is long) return isLong ? longData == (long)obj : data == (long)obj;
            if (obj is int || obj is short || obj is byte || obj is sbyte || obj is ushort || obj is uint ||
                obj is ulong || obj is float || obj is double || obj is decimal)
            {
                return data == Convert.ToDouble(obj, CultureInfo.InvariantCulture);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }
    }

    /// <summary>A JSON true or false.</summary>
    public class JSONBool : JSONNode
    {
        private bool data;

        public JSONBool(bool aData)
        {
            data = aData;
        }

        public override string Value { get { return data ? "true" : "false"; } }

        public override bool AsBool { get { return data; } }

        public override double AsDouble { get { return data ? 1 : 0; } }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(data ? "true" : "false");
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is bool) return data == (bool)obj;
            JSONBool other = obj as JSONBool;
            return other != null && data == other.data;
        }

        public override int GetHashCode()
        {
            return data.GetHashCode();
        }
    }

    /// <summary>JSON null; it equals null.</summary>
    public class JSONNull : JSONNode
    {
        internal static readonly JSONNull Instance = new JSONNull();

        public override string Value { get { return "null"; } }

        public override bool AsBool { get { return false; } }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || obj is JSONNull;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
