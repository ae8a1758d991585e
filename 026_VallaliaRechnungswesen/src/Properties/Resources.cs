using System.Drawing;

namespace Vallalia.Rechnungswesen.Properties
{
    /// <summary>
    /// Bilder des Rechnungswesens, die die Designer-Dateien setzen. Weder diese Klasse noch die Bilddateien
    /// sind im ersten Stand enthalten: jedes Bild ist ein leerer Platzhalter von 16x16 Punkten (siehe BUILD.md).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap arrow_down => Blank();
        internal static Bitmap arrow_left => Blank();
        internal static Bitmap arrow_right => Blank();
        internal static Bitmap arrow_up => Blank();
        internal static Bitmap StatusInformation_16x => Blank();
        internal static Bitmap doc_delete => Blank();
        internal static Icon vallalia_fibuclient { get { using (var b = Blank()) return Icon.FromHandle(b.GetHicon()); } }
        internal static Bitmap saveHS => Blank();
        internal static Bitmap LogoWebKasse => Blank();
        internal static Bitmap logoWebFibu => Blank();
        internal static Bitmap kontoauszugmanager_16 => Blank();
        internal static Bitmap k_blue => Blank();
        internal static Bitmap k_gray => Blank();
        internal static Bitmap o_blue => Blank();
        internal static Bitmap o_gray => Blank();
        internal static Bitmap WarningHS => Blank();
        internal static Bitmap RefreshArrow => Blank();
        internal static Bitmap Processing16x16 => Blank();
        internal static Bitmap orderRemove => Blank();
        internal static Bitmap kontenblatt => Blank();
        internal static Bitmap auswertungen1 => Blank();
        internal static Bitmap gruencheck => Blank();
        internal static Icon auswertungen { get { using (var b = Blank()) return Icon.FromHandle(b.GetHicon()); } }
    }
}
