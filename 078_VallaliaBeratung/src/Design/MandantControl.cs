using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down list of the clients for <see cref="MandantEditor"/>: one client is picked, its number is the value.
    /// </summary>
    internal class MandantControl : UserControl
    {
        /// <summary>A client as listed in the drop-down ("number - name").</summary>
        public class MandantAuswahl : Stamm.MandantBase
        {
        }

        private readonly ListBox mandantenList;
        private IWindowsFormsEditorService windowsFormsEditorService;

        internal MandantControl(List<MandantAuswahl> mandanten)
        {
            mandantenList = new ListBox();
            mandantenList.Dock = DockStyle.Fill;
            mandantenList.IntegralHeight = false;
            if (mandanten != null)
                mandantenList.Items.AddRange(mandanten.ToArray());
            mandantenList.DoubleClick += new EventHandler(mandantenList_Pick);
            mandantenList.KeyDown += new KeyEventHandler(mandantenList_KeyDown);
            Controls.Add(mandantenList);
            Size = new System.Drawing.Size(288, 160);
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return windowsFormsEditorService; }
            set { windowsFormsEditorService = value; }
        }

        /// <summary>The number of the selected client; 0 when none is selected.</summary>
        public decimal Selected
        {
            get
            {
                MandantAuswahl m = mandantenList.SelectedItem as MandantAuswahl;
                return m == null ? 0m : m.Nummer;
            }
            set
            {
                mandantenList.SelectedItem = null;
                foreach (MandantAuswahl m in mandantenList.Items)
                {
                    if (m.Nummer == value)
                    {
                        mandantenList.SelectedItem = m;
                        break;
                    }
                }
            }
        }

        private void mandantenList_Pick(object sender, EventArgs e)
        {
            if (windowsFormsEditorService != null)
                windowsFormsEditorService.CloseDropDown();
        }

        private void mandantenList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                mandantenList_Pick(sender, e);
        }
    }
}
