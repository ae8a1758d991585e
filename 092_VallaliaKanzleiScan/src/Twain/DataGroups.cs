using System;

namespace Vallalia.Kanzlei.Scan.Twain
{
    /// <summary>
    /// TWAIN data groups (DG_*), the TW_UINT32 data-group argument of DSM_Entry.
    /// </summary>
    [Flags]
    internal enum DataGroups : int
    {
        Control = 0x0001,
        Image = 0x0002,
        Audio = 0x0004,
    }
}
