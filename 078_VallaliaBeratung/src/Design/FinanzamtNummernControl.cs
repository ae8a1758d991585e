using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Vallalia.Stamm;

namespace Vallalia.Beratung.Design
{
    /// <summary>
    /// Drop-down list of the tax offices for <see cref="FinanzamtNummerEditor"/>: several offices are picked, their numbers
    /// are the value.
    /// </summary>
    internal class FinanzamtNummernControl : UserControl
    {
        private readonly ListBox finanzaemterList;
        private readonly Button okBn;
        private IWindowsFormsEditorService windowsFormsEditorService;

        internal FinanzamtNummernControl(string vallaliaLw)
        {
            finanzaemterList = new ListBox();
            finanzaemterList.Dock = DockStyle.Fill;
            finanzaemterList.IntegralHeight = false;
            finanzaemterList.SelectionMode = SelectionMode.MultiExtended;
            foreach (Finanzamt fa in FinanzaemterManager.GetFinanzaemter(vallaliaLw))
                finanzaemterList.Items.Add(fa);
            finanzaemterList.DoubleClick += new EventHandler(okBn_Click);

            okBn = new Button();
            okBn.Dock = DockStyle.Bottom;
            okBn.Text = "OK";
            okBn.Click += new EventHandler(okBn_Click);

            Controls.Add(finanzaemterList);
            Controls.Add(okBn);
            Size = new System.Drawing.Size(288, 160);
        }

        public IWindowsFormsEditorService WindowsFormsEditorService
        {
            get { return windowsFormsEditorService; }
            set { windowsFormsEditorService = value; }
        }

        /// <summary>The numbers of the selected offices; numbers not in the list are dropped.</summary>
        public decimal[] Selected
        {
            get
            {
                List<decimal> items = new List<decimal>();
                foreach (Finanzamt fa in finanzaemterList.SelectedItems)
                    items.Add(fa.Nummer);
                return items.ToArray();
            }
            set
            {
                finanzaemterList.SelectedItems.Clear();
                if (value == null)
                    return;
                foreach (Finanzamt fa in finanzaemterList.Items)
                {
                    if (Array.IndexOf(value, (decimal)fa.Nummer) >= 0)
                        finanzaemterList.SelectedItems.Add(fa);
                }
            }
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            if (windowsFormsEditorService != null)
                windowsFormsEditorService.CloseDropDown();
        }
    }
}
