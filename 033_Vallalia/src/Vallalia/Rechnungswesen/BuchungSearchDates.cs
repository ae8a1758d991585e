using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen {
    /// <summary>
    /// This is not a flags enum. Combined choices such as 7 are separate values and cannot be built
    /// by OR-ing 1, 2 and 3.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum BuchungSearchDates {
        [Description("Standard")]
        Default = 0,
        [Description("Belegdatum")]
        OnlyBelegdatum = 1,
        [Description("Leistungsdatum")]
        OnlyLeistungsdatum = 2,
        [Description("Rechnungseingang")]
        OnlyRechnungseingang = 3,
        [Description("Leistungsdatum + Rechnungseingang")]
        LeistungsdatumRechnungseingang = 4,
        [Description("Belegdatum + Leistungsdatum")]
        BelegdatumLeistungsdatum = 5,
        [Description("Belegdatum + Rechnungseingang")]
        BelegdatumRechnungseingang = 6,
        [Description("Belegdatum + Leistungsdatum + Rechnungseingang")]
        BelegdatumLeistungsdatumRechnungseingang = 7,
        /// <summary>
        /// UStVA has no description, so the member name is shown as it stands.
        /// </summary>
        UStVA = 8,
        Unbenutzt_None = 9, // guess: appended for FilterBuchungenModel (090), which leaves it out of its list
        EreignisDatumAnlageDatum = 10, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        Anlagedatum = 11, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        BelegDatumAnlageDatum = 12, // guess: appended for 088 BuchungBilanzManager.Kostenstellenwerte.cs
        RStart = 13, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        NotSet = 14, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        AnfangsbestandSoll = 15, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        BisSoll = 16, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        BisHaben = 17, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        AnfangsbestandHaben = 18, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        BisOhneJVZ = 19, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        AnfangsbestandOhneJVZ = 20, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        Stichtag = 21, // guess: appended for 088 BuchungBilanzManager.DeletedFibuBuchungen.cs
        GeanderetOderErstelltAm = 22, // guess: appended for 088 BuchungBilanzManager.SaveTeilbuchungen.cs
        Spezifisch = 23, // guess: appended for 090 BuchungenListControl (a date choice it leaves out of its list)
    }
}
