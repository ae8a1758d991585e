using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art der Umbuchung auf das Umbuchungskonto eines Sachkontos (Sachkontodaten.UmbKontoTyp).
    /// Unbekannt bis Brutto tragen feste Nummern; die übrigen Mitglieder nennen die Aufrufer.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SachkontoUmbKontotyp
    {
        /// <summary>
        /// Unbekannt is 0 and marks an unset account type.
        /// </summary>
        Unbekannt = 0,
        Vorsteuer = 1,
        Netto = 2,
        Brutto = 3,
        Aufwand = 4,
        Ertrag = 5,
        TaxRates = 9,
        Sales = 10,
        Budget = 11,
    }
}
