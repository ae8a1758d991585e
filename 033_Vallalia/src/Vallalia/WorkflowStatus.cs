using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia {
    /// <summary>
    /// The later states carry the bit of a base state plus their own bit. Geprueft 0x14 = Fertig
    /// 0x4 | 0x10, and Abgelehnt 0x24 = Fertig | 0x20. Torderel 0x88, Gebucht 0x108, Bezahlt 0x208,
    /// Gespeichert 0x408 and Storniert 0x808 each include Archiv 0x8. As a result, HasFlag(Fertig)
    /// is true for Geprueft and Abgelehnt, and HasFlag(Archiv) is true for the five states from
    /// Torderel to Storniert.
    /// </summary>
    [Flags]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version=1.0.0.0, Culture=neutral, PublicKeyToken=c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Description("Status")]
    public enum WorkflowStatus : int {
        /// <summary>
        /// Unbekannt is zero. HasFlag(Unbekannt) is true for every value, so compare it with ==
        /// instead.
        /// </summary>
        Unbekannt = 0x0,
        Erfasst = 0x1,
        Bearbeitet = 0x2,
        /// <summary>
        /// This bit is part of Geprueft and Abgelehnt, so clearing Fertig also clears those two
        /// states.
        /// </summary>
        Fertig = 0x4,
        /// <summary>
        /// This bit is part of Torderel, Gebucht, Bezahlt, Gespeichert and Storniert, so clearing
        /// Archiv also removes those states.
        /// </summary>
        Archiv = 0x8,
        [Description("Geprüft")]
        Geprueft = 0x14,
        // Geprüft+16
        Abgelehnt = 0x24,
        [Description("An TORDEREL übergeben")]
        Torderel = 0x88,
        [Description("In der Fibu gebucht")]
        Gebucht = 0x108,
        // Gebucht+256
        Bezahlt = 0x208,
        [Description("Ins Postbuch gespeichert")]
        Gespeichert = 0x408,
        Storniert = 0x808,
        /// <summary>
        /// Geparkt and ZUGFeRD are single bits with no base state attached.
        /// </summary>
        Geparkt = 0x1000,
        [Description("Aus ZUGFeRD Beleg erfasst")]
        ZUGFeRD = 0x2000,
        Finalisiert = 0x4000, // guess: other-version name of 073 DokumentReflector (WorkflowObjektStatus); a single bit above the highest used
        Finalisierungaufgehoben = 0x8000, // guess: as Finalisiert
    }
}
