// Written from its caller (090 Sondermeldungen/Views/OSSBuchungKorrekturenWindow, which fits its height to
// the screen): the first commit lacks the class. Only what the caller uses: the screen of a window and its working area.
using System.Windows;
using System.Windows.Interop;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// The screen a WPF window is shown on, with its working area in device pixels.
    /// </summary>
    public sealed class WpfScreen
    {
        private WpfScreen(System.Windows.Forms.Screen screen)
        {
            var area = screen.WorkingArea;
            this.WorkingArea = new Rect(area.X, area.Y, area.Width, area.Height);
        }

        /// <summary>
        /// The working area (screen without task bars).
        /// </summary>
        public Rect WorkingArea { get; }

        /// <summary>
        /// The screen that holds the larger part of the window; null without a window.
        /// </summary>
        public static WpfScreen GetScreenFrom(Window window)
        {
            if (window == null)
                return null;
            var handle = new WindowInteropHelper(window).Handle;
            var screen = handle == System.IntPtr.Zero ? System.Windows.Forms.Screen.PrimaryScreen : System.Windows.Forms.Screen.FromHandle(handle);
            return screen == null ? null : new WpfScreen(screen);
        }
    }
}
