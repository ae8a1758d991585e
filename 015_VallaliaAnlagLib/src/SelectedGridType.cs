/*
 * Kind of grid row selected; members take implicit values 0 to 6 in declaration order.
 */
using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum SelectedGridType
    {
        Position,
        Konto,
        Wirtschaftsgut,
        Gruppe,
        Bereich,
        AfaArt,
        Iab,
    }
}
