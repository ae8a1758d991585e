/*
 * Holds a grid selection as a pair: which kind of row was picked, from the enum below, and the
 * AfaPosKtoWg item behind it.
 */
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Anlag
{
    internal struct SelectedGridValue
    {
        internal SelectedWebGridType SelectedType;
        internal AfaPosKtoWg Item;
    }

    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    internal enum SelectedWebGridType
    {
        Position,
        Konto,
        Wirtschaftsgut,
        Gruppe,
        Bereich,
        AfaArt,
        Iab
    }
}
