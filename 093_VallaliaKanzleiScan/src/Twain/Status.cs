/*
 * Pairs a condition code with a reserved short, laid out in order with 2-byte packing for
 * marshaling.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    class Status
    {
        public ConditionCodes ConditionCode;
        public short Reserved;
    }
}
