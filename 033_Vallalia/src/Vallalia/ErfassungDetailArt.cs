/*
 * Account role of an entry detail, with values 1 to 5 and no zero member, so
 * default(ErfassungDetailArt) is 0 and names no member.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum ErfassungDetailArt
    {
        Konto = 1,
        Gegenkonto = 2,
        Sammelkonto = 3,
        Steuerkonto = 4,
        Skontikonto = 5
    }
}
