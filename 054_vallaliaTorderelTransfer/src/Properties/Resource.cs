using System.Drawing;

namespace vallalia.TorderelTransfer.Properties
{
    /// <summary>
    /// The images of the TORDEREL transfer library, written from its caller (ProtokollDialog).
    /// Neither this class nor the image files are in the first commit: each image is a blank 16x16 placeholder,
    /// the icon a blank 16x16 icon (see BUILD.md).
    /// </summary>
    internal static class Resource
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Icon Archiv { get { using (var b = Blank()) return Icon.FromHandle(b.GetHicon()); } }
        internal static Bitmap Import16 => Blank();
        internal static Bitmap Calendar_scheduleHS => Blank();
    }
}
