/*
 * Shows a caller-supplied list of bank connections for one address in a read-only grid and lets
 * the user pick one. The constructor stores the list and an optional preselected entry, and
 * OnShown binds the list and moves the cursor to that entry. The Selected property reads the
 * grid's current row. OK closes with DialogResult OK only when such a row exists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Beratung.Objects;
using Vallalia.Common;
using Vallalia.Controls;
using Vallalia.Principal;
using Vallalia.Principal.Attributes;

namespace Vallalia.Beratung
{
    internal partial class FormBankverbindungen : Form
    {
        /// <summary>
        /// Bound to the grid only in OnShown, so the grid stays empty until the form appears.
        /// </summary>
        private readonly List<BausteinBankverbindung> bvList;
        /// <summary>
        /// May be null, in which case the binding source keeps its default position.
        /// </summary>
        private readonly BausteinBankverbindung firstSelectedBankverbindung;

        public FormBankverbindungen(BausteinAdresse adresse, List<BausteinBankverbindung> bvList, BausteinBankverbindung selectedBankverbindung)
		{
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // Fills the {0} placeholder of the designer title with the person's name, so adresse
            // must not be null.
            Text = string.Format(Text, adresse.PersonFullName(true));
		    this.bvList = bvList;
            firstSelectedBankverbindung = selectedBankverbindung;
        }

        public BausteinBankverbindung Selected
        {
            // Null when the grid has no row, for example for an empty list or before OnShown has
            // bound it.
            get { return bvGrid.CurrentRow == null ? null : bvGrid.CurrentRow.DataBoundItem as BausteinBankverbindung; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            bindingSource.DataSource = bvList;
            if (firstSelectedBankverbindung != null)
            {
                // IndexOf compares by Equals; an entry missing from the list leaves the position
                // unchanged.
                var i = bvList.IndexOf(firstSelectedBankverbindung);
                if (i > -1)
                    bindingSource.Position = i;
            }
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            if (Selected == null)
            {
                MessageBox.Show(this, "Bitte eine Bankverbindung auswählen.", "Bankverbindung auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // Only this path sets OK, so a caller can treat any other result as cancelled.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
