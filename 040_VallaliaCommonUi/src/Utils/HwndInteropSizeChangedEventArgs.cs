/*
 * Event data that records which kind of window resize took place. The value is fixed at
 * construction and can only be read afterwards.
 */
using System;

namespace Vallalia.Common.Ui.Utils
{
    internal sealed class HwndInteropSizeChangedEventArgs : EventArgs
    {
        public HwndInteropSizeChangedEventArgs(ResizeRequestType resizeRequestType)
        {
            Type = resizeRequestType;
        }

        /// <summary>
        /// The numeric values equal the Win32 WM_SIZE wParam codes named above, so a raw wParam can
        /// be cast directly to this enum.
        /// </summary>
        public enum ResizeRequestType
        {
            /// <summary>
            /// SIZE_RESTORED.
            /// Default type.
            /// </summary>
            Restored = 0,

            /// <summary>
            /// SIZE_MINIMIZED.
            /// </summary>
            Minimized = 1,

            /// <summary>
            /// SIZE_MAXIMIZED.
            /// </summary>
            Maximized = 2,

            /// <summary>
            /// SIZE_MAXSHOW.
            /// </summary>
            MaxShow = 3,

            /// <summary>
            /// SIZE_MAXHIDE.
            /// </summary>
            MaxHide = 4,
        }

        public ResizeRequestType Type { get; }
    }
}
