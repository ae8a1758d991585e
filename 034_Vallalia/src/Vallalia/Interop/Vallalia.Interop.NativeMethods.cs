using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Vallalia.Interop
{
    /// <summary>
    /// Stellt nicht verwalteten Methoden bereit.
    /// </summary>
    internal static partial class NativeMethods
    {
        #region Value-Unmanaged Methods

        /// <summary>
        /// Entspricht der MW_MOUSEWHEEL-Nachricht von windows.h für VC++.
        /// </summary>
        internal const int WM_MOUSEWHEEL = 522;
        /// <summary>
        /// Entspricht der WM_LBUTTONDOWN-Nachricht von windows.h für VC++.
        /// </summary>
        internal const int WM_LBUTTONDOWN = 513;

        #endregion

        #region Unmanaged Methods

        /// <summary>
        /// Sendet eine Nachrichten an eine windows.h-Methode für VC++.
        /// </summary>
        /// <param name="hWnd">
        /// Das HandleRef-Objekt, das den Window-Handle enthält.
        /// </param>
        /// <param name="msg">
        /// Das System.Integer-Objekt, das die wParam-Nachricht aus der windows.h für VC++
        /// enthält.
        /// </param>
        /// <param name="wParam">
        /// Das System.IntPtr-Objekt, das den WParam als Bitfield enthält.
        /// </param>
        /// <param name="lParam">
        /// Das System.IntPtr-Objekt, das den LParam als Bitfield enthält.
        /// </param>
        /// <returns>
        /// Gibt 4 Byte an einen Windows-Handler zurück.
        /// </returns>
        [DllImport("USER32.dll", EntryPoint = "SendMessage")]
        internal static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        #endregion
    }
}
