/*
 * Declares bit flags that can be combined; None is zero, and MaskAll, being -1, sets every bit.
 */
namespace C1.Win.C1FlexGrid
{
    using System;

    [Flags()]
    public enum ActionFlags
    {
        None = 0,
        Print = 1,
        Preview = 2,
        Export = 0x4,
        MaskAll = -1
    }
}
