/*
 * Flags for the sources of bookings, one bit each, shown through DescriptiveEnumConverter.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen {
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Flags]
    public enum BuchungListeQuellen {
        [Description("-")]
        None       = 0x00,
        [Description("aus Dauerbuchungen")]
        AusDauerbuchungen = 0x01,
        [Description("aus Rechnungsabrenzungen")]
        AusRechnungsabrenzungen = 0x02,
        [Description("aus vallalia.faktura")]
        AusFaktura = 0x04,
        [Description("aus vallalia.kasse")]
        AusKasse = 0x08,
        /// <summary>
        /// The bits run from 0x01 to 0x40. For example, AusFaktura | AusKasse gives 0x0C, and
        /// HasFlag tests for a single source within such a combination.
        /// </summary>
        Anlagenbuchung = 0x10, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs
        AC = 0x20, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
        Mahnstufen = 0x40, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
    }
}
