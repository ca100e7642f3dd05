// Stand-in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage.AntiCheat.ObscuredTypes): a float kept with its
// bits XOR-ed with a key in memory, converting to and from float implicitly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A float stored encrypted in memory.</summary>
    public struct ObscuredFloat
    {
        private const int CryptoKey = 0x2F6B1D93;
        // The key is kept beside the value, so a default (never set) value reads as zero/false.
        private int key;
        private int hidden;

        private ObscuredFloat(float value)
        {
            key = CryptoKey;
            hidden = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return BitConverter.Int32BitsToSingle(value.hidden ^ value.key);
        }

        public override string ToString()
        {
            return ((float)this).ToString();
        }
    }
}
