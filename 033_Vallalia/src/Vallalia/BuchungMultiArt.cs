/*
 * Marks what kind of linked or generated booking a booking is, such as clearing, consolidation,
 * recurring booking, accrual, tax filing or tax deferral, each with a German display text.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungMultiArt
    {
        /// <summary>
        /// The members up to Steuerabgrenzung are numbered by position, from Verrechnung 1 to
        /// Steuerabgrenzung 7, so inserting or reordering among them shifts their numbers.
        /// </summary>
        Unbekannt = 0,

        [Description("Verknüpfte Buchung, Multi-/Verrechnungsmandantsbuchung")]
        Verrechnung,

        [Description("Verknüpfte Buchung aus Konsolidierung")]
        Konso,

        [Description("Aktivierte Dauerbuchung")]
        Dauerbuchung,

        [Description("Aktivierte Rechnungsabgrenzung")]
        Rechnungsabgrenzung,

        [Description("UStVA Abgabe")]
        UStVAAbgabe,

        [Description("ZM Abgabe")]
        ZMAbgabe,

        [Description("Abgrenzungsbuchung (Ein-/Ausbuchung der Steuer)")]
        Steuerabgrenzung,
        /// <summary>
        /// No member has the value 8.
        /// </summary>
        Anlage = 9, // guess: appended for 088 BuchungBilanzManager.LoadBuchungenSql.cs (Anlagenbuchungen)
        AC_Kreditor = 10, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
        Mahnkosten_Kreditor = 11, // guess: appended for 088 BuchungBilanzManager.SqlGrouping.cs
        TransaktionMultiBuchung = 12, // guess: appended for 090 BuchungMaskeBaseManagement
    }
}
