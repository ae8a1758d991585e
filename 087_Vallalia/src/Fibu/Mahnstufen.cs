/*
 * Byte-sized Mahnstufen: one to four by number, 99 for Anwalt, and zero for Alle, with each
 * member's display text taken from its Description.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Fibu
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum Mahnstufen : byte
    {
        [Description("1")]
        Eins = 1,

        [Description("2")]
        Zwei = 2,

        [Description("3")]
        Drei = 3,

        [Description("4")]
        Vier = 4,

        [Description("Anwalt")]
        Anwalt = 99,

        [Description("alle")]
        Alle = 0,
    }
}
