using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Members without a Description attribute show their own name in lists. Values are implicit,
    /// so inserting a member shifts every later value; append only.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungBilZusatzBetraege
    {
        Undefiniert = 0,
        Steuer,
        [Description("Skonto (alt)")]
        SkontoFalsch,
        [Description("fällige Steuer")]
        SteuerF,
        [Description("nicht fällige Steuer")]
        SteuerNF,
        [Description("EU Umsatzsteuer")]
        SteuerUST,
        [Description("EU Vorsteuer")]
        SteuerVST,
        [Description("Steuer auf Skonto (alt)")]
        SkontoSteuerFalsch,
        [Description("Umbuchung Vorsteuer")]
        UmbVSt,
        [Description("Umbuchung Netto")]
        UmbNetto,
        [Description("Umbuchung Brutto")]
        UmbBrutto,
        [Description("Steuer auf Umbuchung Brutto")]
        UmbBruttoSteuer,
        [Description("Umbuchung Vorsteuer G-Konto")]
        UmbVStGKonto,
        [Description("Umbuchung Netto G-Konto")]
        UmbNettoGKonto,
        [Description("Umbuchung Brutto G-Konto")]
        UmbBruttoGKonto,
        [Description("Steuer auf G-Konto Umbuchung Brutto")]
        UmbBruttoSteuerGKonto,
        [Description("Skonto")]
        SkontoRichtig,
        [Description("Steuer auf Skonto")]
        SkontoSteuerRichtig,
        [Description("Skonto G-Konto")]
        SkontoGKontoRichtig,
        SkontoGKontoFalsch,
    }
}
