// Stand-in for Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat.ObscuredTypes): an int kept XOR-ed with a
// key in memory, converting to and from int implicitly (so += and comparisons work as on int).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>An int stored encrypted in memory.</summary>
    public struct ObscuredInt
    {
        private const int CryptoKey = 0x5A3C96E1;
        // The key is kept beside the value, so a default (never set) value reads as zero/false.
        private int key;
        private int hidden;

        private ObscuredInt(int value)
        {
            key = CryptoKey;
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hidden ^ value.key;
        }

        public override string ToString()
        {
            return (hidden ^ key).ToString();
        }
    }
}
