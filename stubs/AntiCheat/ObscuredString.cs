// Stand-in for Anti-Cheat Toolkit's ObscuredString (CodeStage.AntiCheat.ObscuredTypes): a plain string,
// converting to and from string implicitly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A string, kept plain.</summary>
    public sealed class ObscuredString
    {
        private readonly string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value.value;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
