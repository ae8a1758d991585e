/*
 * Bit flags, one per kind of data to reload, which can be combined with |. None is zero.
 */
using System;

namespace Vallalia.Rechnungswesen.UI
{
    [Flags]
    internal enum ReloadType
    {
        None = 0b_0000_0000_0000_0000_0000_0000_0000_0000,
        Steuerschluessel = 0b_0000_0000_0000_0000_0000_0000_0000_0001,
        Kostenstellen = 0b_0000_0000_0000_0000_0000_0000_0000_0010,
        Sachkonten = 0b_0000_0000_0000_0000_0000_0000_0000_0100,
        Debitoren = 0b_0000_0000_0000_0000_0000_0000_0000_1000,
        Kreditoren = 0b_0000_0000_0000_0000_0000_0000_0001_0000,
        Wirtschaftsgueter = 0b_0000_0000_0000_0000_0000_0000_0010_0000,
        /// <summary>
        /// All sets the six low bits, which are exactly the six single flags above, so a new flag
        /// must also be added to All.
        /// </summary>
        All = 0b_0000_0000_0000_0000_0000_0000_0011_1111,
    }
}
