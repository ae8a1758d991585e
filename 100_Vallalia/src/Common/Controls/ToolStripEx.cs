using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// ToolStrip whose buttons take the first click on an inactive window, as MenuStripEx does for
    /// menus: the activation message's MA_ACTIVATEANDEAT is turned into MA_ACTIVATE.
    /// </summary>
    [ToolboxBitmap(typeof(ToolStrip))]
    public class ToolStripEx : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DebuggerNonUserCode]
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE && m.Result.ToInt32() == MA_ACTIVATEANDEAT)
                m.Result = new IntPtr(MA_ACTIVATE);
        }
    }
}
