/*
 * Flags for which parts make up a legal form's annual accounts, edited with the FlagsEnumEditor;
 * each member after Undefiniert is one bit, from 0x1 to 0x80.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia
{
    /// <summary>
    /// Rechtsformabschlussbestandteile
    /// </summary>
    [Flags]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Jahresabschlussbestandteile")]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
    public enum RechtsformAbschlussbestandteile
    {
        /// <summary>
        /// Undefiniert is 0, the empty set. For example, Eigenkapitalspiegel | Lagebericht gives
        /// 0x0A, and HasFlag(Undefiniert) is true for any value.
        /// </summary>
        Undefiniert,
        [Description("Anhang einschl. Anlagenspiegel")]
        AnhangEinschlAnlagenspiegel = 0x1,
        Eigenkapitalspiegel = 0x2,
        Kapitalflussrechnung = 0x4,
        [Description("Lagebericht oder Konzernlagebericht")]
        Lagebericht = 0x8,
        Segmentberichterstattung = 0x10,
        [Description("wird in Konzernabschluss einbezogen")]
        Konzernabschluss = 0x20,
        [Description("Veröffentlichung im eBundesanzeiger")]
        EBundesanzeiger = 0x40,
        [Description("Prüfung durch Wirtschaftsprüfer")]
        PruefungDurchWp = 0x80
    }
}
