/*
 * Lets a click on the menu of an inactive window work immediately: when the base MenuStrip answers
 * WM_MOUSEACTIVATE with MA_ACTIVATEANDEAT, the result is switched to MA_ACTIVATE, so the window
 * activates and the click still reaches the menu.
 */
#region Using Directives

using Vallalia.Interop;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;

#endregion

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// MenuStrip that prevents the default Focusing by MouseClicks by suppressing this messages.
    /// </summary>
    [ToolboxBitmap(typeof(MenuStrip), @"MenuStripEx.bmp")]
    public class MenuStripEx : MenuStrip
    {
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DebuggerNonUserCode]
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The base handler must run first so its result exists to inspect.
            base.WndProc(ref m);
            // Only this exact message and result pair is changed; every other result passes
            // through untouched.
            if (m.Msg == (int)MSG.WM_MOUSEACTIVATE && m.Result.ToInt32() == NativeMethods.MA_ACTIVATEANDEAT)
                m.Result = new IntPtr(NativeMethods.MA_ACTIVATE);
        }
    }
}
