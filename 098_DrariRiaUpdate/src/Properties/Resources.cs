using System.Drawing;

namespace DrariRia.Update.Properties
{
    /// <summary>
    /// Die Bilder des Stammdaten-Updates. Weder diese Klasse noch die Bilddateien sind im ersten Commit:
    /// jedes Bild ist ein leerer 16x16-Platzhalter, jedes Symbol ein leeres 16x16-Symbol (siehe BUILD.md).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);
        private static Icon BlankIcon() { using (var b = Blank()) return Icon.FromHandle(b.GetHicon()); }

        internal static Icon vallalia => BlankIcon();
        internal static Icon abgleich1 => BlankIcon();
        internal static Bitmap Blocked => Blank();
        internal static Bitmap Complete_OK => Blank();
        internal static Bitmap DeleteHS => Blank();
        internal static Bitmap NewDocumentHS => Blank();
        internal static Bitmap stift => Blank();
    }
}
