using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art der Umbuchung auf das Umbuchungskonto eines Sachkontos (Sachkontodaten.UmbKontoTyp).
    /// Die Mitglieder nennen die Aufrufer; ihre Nummern stehen in keiner Datei und sind fortlaufend vergeben.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SachkontoUmbKontotyp
    {
        keine = 0,
        None = keine,
        Unbekannt = 1,
        Aufwand = 2,
        Ertrag = 3,
        Netto = 4,
        Vorsteuer = 5,
        Brutto = 6,
        StsPositiv = 7,
        StsNegativ = 8,
        UstNegativ = 9,
        TaxRates = 10,
        Sales = 11,
        Budget = 12,
    }
}
