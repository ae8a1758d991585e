using System.Windows.Forms;

namespace Vallalia.FakturaLib.Component
{
    /// <summary>Tab control that shows only the selected page, without the row of tabs.</summary>
    public class HiddenTabsTabControl : TabControl
    {
        private const int TCM_ADJUSTRECT = 0x1328;

        protected override void WndProc(ref Message m)
        {
            // Hides the tabs at run time: the page area is the whole control.
            if (m.Msg == TCM_ADJUSTRECT && !DesignMode) { m.Result = (System.IntPtr)1; return; }
            base.WndProc(ref m);
        }
    }
}
