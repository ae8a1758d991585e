using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// TabControl ohne Tabs: die Report-Controls schalten ihre Ansichten nur aus dem Code um.
    /// </summary>
    [DesignerCategory("code")]
    internal sealed class TabControlWithoutTabs : TabControl
    {
        public TabControlWithoutTabs()
        {
            Multiline = false;
        }

        /// <summary>
        /// At run time the pages fill the whole control, which hides the tab strip.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get { return DesignMode ? base.DisplayRectangle : new Rectangle(0, 0, Width, Height); }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Strg+Tab unterdrücken, sonst wechselt der Benutzer die Ansicht
            if ((keyData & (Keys.Tab | Keys.Control)) == (Keys.Tab | Keys.Control))
                return true;
            return base.ProcessDialogKey(keyData);
        }
    }
}
