// Stand-in for Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): a string kept with its
// characters XOR-ed with a key in memory, converting to and from string implicitly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A string stored encrypted in memory.</summary>
    public sealed class ObscuredString
    {
        private const char Key = (char)0x5C2D;
        private readonly char[] hidden;

        private ObscuredString(string value)
        {
            hidden = new char[value.Length];
            for (int i = 0; i < value.Length; i++) hidden[i] = (char)(value[i] ^ Key);
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            if (ReferenceEquals(value, null)) return null;
            char[] plain = new char[value.hidden.Length];
            for (int i = 0; i < plain.Length; i++) plain[i] = (char)(value.hidden[i] ^ Key);
            return new string(plain);
        }

        public override string ToString()
        {
            return this;
        }
    }
}
