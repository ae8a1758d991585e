using System;

namespace Vallalia.Net
{
    /// <summary>
    /// Which part of a message a received chunk or a multi-part reply is.
    /// </summary>
    [Flags]
    [CLSCompliant(false)]
    public enum DataFlag : uint
    {
        None = 0x00,
        First = 0x01,
        Last = 0x02,
        Only = First | Last
    }
}
