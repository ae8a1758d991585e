/*
 * Dunning channels, each sent singly or all together. Numbering starts at 1, so 0 names no member.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Mahnungsart
    {
        Briefeinzeln = 1,
        Briefalle = 2,
        Mailanhangeinzeln = 3,
        Mailanhangalle = 4,
        Faxeinzeln = 5,
        Faxalle = 6,
    }
}
