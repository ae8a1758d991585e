using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Members without a Description attribute are shown under their member name, so Undefiniert
    /// stays 0 and values follow declaration order.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Kontenarten
    {
        Undefiniert = 0,
        Kreditor,
        Debitor,
        Geldkonto,
        Wareneinkauf,
        Warenverkauf,
        Aufwand,
        Ertrag,
        Sachkonten = 8, // guess: appended for 090 KontenArtAuswahlDialog
        Aktiv = 9, // guess: appended for 107 WorkflowItemModel.GetBuchenArgs
        Passiv = 10, // guess: appended for 107 WorkflowItemModel.GetBuchenArgs
    }
}
