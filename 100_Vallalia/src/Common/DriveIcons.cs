using System.Drawing;

namespace Vallalia.Common
{
    /// <summary>
    /// The 16x16 drive pictures of the about dialog, by drive type. The first commit has no image files for them:
    /// blank placeholders of that size.
    /// </summary>
    internal static class DriveIcons
    {
        internal static Image Unknown { get { return Blank(); } }
        internal static Image Cdrom { get { return Blank(); } }
        internal static Image Hdd { get { return Blank(); } }
        internal static Image Network { get { return Blank(); } }
        internal static Image Networkdisconnected { get { return Blank(); } }
        internal static Image Ramdrive { get { return Blank(); } }
        internal static Image Removable { get { return Blank(); } }

        private static Image Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
