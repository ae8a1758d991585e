using System.Runtime.InteropServices;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// Sequential layout matches the native MINMAXINFO record read during maximize handling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct Minmaxinfo
    {
        /// <summary>
        /// Field order must stay as is for correct marshalling.
        /// </summary>
        public Point ptReserved;
        public Point ptMaxSize;
        public Point ptMaxPosition;
        public Point ptMinTrackSize;
        public Point ptMaxTrackSize;
    };
}
