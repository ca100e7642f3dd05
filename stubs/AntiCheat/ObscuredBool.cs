// Stand-in for Anti-Cheat Toolkit's ObscuredBool (CodeStage.AntiCheat.ObscuredTypes): a bool kept as a keyed
// value in memory, converting to and from bool implicitly.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A bool stored encrypted in memory.</summary>
    public struct ObscuredBool
    {
        private const int CryptoKey = 0x3E;
        // The key is kept beside the value, so a default (never set) value reads as zero/false.
        private int key;
        private int hidden;

        private ObscuredBool(bool value)
        {
            key = CryptoKey;
            hidden = (value ? 1 : 0) ^ key;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return (value.hidden ^ value.key) != 0;
        }

        public override string ToString()
        {
            return ((bool)this).ToString();
        }
    }
}
