/*
 * Flags enum listing the kinds of booking text and document number a text building block may be
 * used for; the values combine bitwise.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    [Flags]
    public enum BausteineVerwendung
    {
        None = 0,

        [Description("Opos Buchungstext")]OposText = 1,

        [Description("Verweis Buchungstext")]VerweisText = 2,

        [Description("Personenkonto Buchungstext")]PersonenkontoText = 4,

        [Description("Standard Buchungstext")]StandardText = 8,

        /// <summary>
        /// StandardBeleg sits at bit 11 (2048) and bits 4-10 stay unused, so AllText (15) and
        /// AllBeleg (2048) never overlap and All is 2063.
        /// </summary>
        [Description("Standard Beleg-Nr.")]StandardBeleg = 1 << 11,
        AllText = OposText | VerweisText | PersonenkontoText | StandardText,
        AllBeleg = StandardBeleg,
        All = AllText | AllBeleg
    }
}
