/*
 * Status reply, packed to 2 bytes: a condition code, then a reserved 16-bit word that only keeps
 * the layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    [System.Diagnostics.DebuggerDisplay("{ConditionCode}")]
    internal struct TW_STATUS
    {
        public readonly ConditionCodes ConditionCode;
        private readonly UInt16 Reserved;
    }
}
