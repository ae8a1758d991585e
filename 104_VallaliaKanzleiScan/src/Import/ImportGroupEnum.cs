/*
 * Defines byte-backed import groups; Kosten single-page is 4, while Debitor and Kreditor
 * single-page are 5 and 6.
 */
namespace Vallalia.Kanzlei.Scan.Import
{
    internal enum ImportGroupEnum : byte 
    {
        Allgemein = 0,
        Unsortiert = 1,

        DebitorMultiPage = 2,
        KreditorMultiPage = 3,
        KostenSinglePage = 4,

        DebitorSinglePage = 5,
        KreditorSinglePage = 6,
        KostenMultiPage = 7,
    }
}
