using System;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Flags, so buttons combine by bitwise OR; YesNo is exactly Yes | No (0x20 | 0x40 = 0x60).
    /// </summary>
    [Flags]
    public enum MbButtons
    {
        None = 0x0,
        Ok = 0x01,
        Abort = 0x02,
        Ignore = 0x04,
        Retry = 0x08,
        Cancel = 0x10,
        Yes = 0x20,
        No = 0x40,
        YesNo = 0x60,
        // guess: appended for 096 KostenstelleEditViewModel (buttons A, B, C with their own text)
        BtnA = 0x80,
        BtnB = 0x100,
        BtnC = 0x200
    }
}
