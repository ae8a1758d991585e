/*
 * Pairs a Windows message pointer with a short message code, packed to 2 bytes.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Scan.Twain
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct EventMessage
    {
        public System.IntPtr WindowsMessagePointer;
        public short Message;
    }
}
