using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain.Dials
{
    /// <summary>
    /// TW_FIX32: TWAIN fixed-point number, a whole part and a fraction in 1/65536.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TW_FIX32
    {
        public short Whole;
        public ushort Frac;

        public TW_FIX32(float value)
        {
            // Rounded to the nearest 1/65536, as the TWAIN specification converts float to FIX32.
            int fixedValue = (int)(value * 65536.0f + (value < 0 ? -0.5f : 0.5f));
            Whole = (short)(fixedValue >> 16);
            Frac = (ushort)(fixedValue & 0xFFFF);
        }

        /// <summary>
        /// Reads the FIX32 that a TW_ONEVALUE carries in its 32-bit Item (whole part in the low word).
        /// </summary>
        public TW_FIX32(uint item)
        {
            Whole = (short)(item & 0xFFFF);
            Frac = (ushort)(item >> 16);
        }

        public static TW_FIX32 FromFloat(float value) => new TW_FIX32(value);

        public float Value => Whole + Frac / 65536.0f;

        /// <summary>The 32-bit form for the Item of a TW_ONEVALUE.</summary>
        internal uint ToItem() => (uint)(ushort)Whole | ((uint)Frac << 16);
    }
}
