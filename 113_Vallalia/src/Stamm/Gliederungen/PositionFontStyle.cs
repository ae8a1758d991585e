/*
 * Byte flags for a position's font that combine by OR; for example, Bold | Italic gives 3.
 */
using System;

namespace Vallalia.Stamm.Gliederungen
{
    [Serializable()]
    [Flags()]
    public enum PositionFontStyle : byte
    {
        Regular = 0,
        Bold = 1,
        Italic = 2,
        Strikeout = 4,
        Underline = 8
    }
}
