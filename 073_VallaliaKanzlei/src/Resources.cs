using System.Drawing;

namespace Vallalia.KanzleiLib
{
    /// <summary>
    /// The images of the office library that its menus and tax notices show. Neither this class nor the
    /// image files are in the first commit: each image is a blank 16x16 placeholder (see BUILD.md).
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap Bescheid => Blank();
        internal static Bitmap Buroklammer => Blank();
        internal static Bitmap Calc => Blank();
        internal static Bitmap Calculator => Blank();
        internal static Bitmap Edit => Blank();
        internal static Bitmap Envelope => Blank();
        internal static Bitmap EtaxRewe => Blank();
        internal static Bitmap Excel2003 => Blank();
        internal static Bitmap MandCockpit => Blank();
        internal static Bitmap Prozess => Blank();
        internal static Bitmap ProzessBilBericht => Blank();
        internal static Bitmap ProzessBundesanz => Blank();
        internal static Bitmap SearchAnim => Blank();
        internal static Bitmap Stopwatch => Blank();
        internal static Bitmap abgerechnet => Blank();
        internal static Bitmap appicon => Blank();
        internal static Bitmap checklist => Blank();
        internal static Bitmap email => Blank();
        internal static Bitmap fertig => Blank();
        internal static Bitmap fristverl => Blank();
        internal static Bitmap history => Blank();
        internal static Bitmap lea => Blank();
        internal static Bitmap openofficedoc => Blank();
        internal static Bitmap pm2 => Blank();
        internal static Bitmap postbuch => Blank();
        internal static Bitmap sexyeyes => Blank();
        internal static Bitmap twopeoplebrief => Blank();
        internal static Bitmap word2003 => Blank();
    }
}
