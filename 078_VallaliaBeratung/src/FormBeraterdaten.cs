/*
 * Lets the user choose one set of adviser data from a caller-supplied list shown in a read-only
 * grid. The constructor stores the list and an optional preselected entry and wires Enter and
 * Escape to the two buttons. OnShown binds the list and positions the cursor on the preselection.
 * The Selected property reads the current grid row. OK closes with DialogResult OK only when a row
 * is current, and Abbrechen closes without it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Controls;
using Vallalia.Principal;
using Vallalia.Principal.Attributes;
using DrariRia;

namespace Vallalia.Beratung
{
    partial class FormBeraterdaten : PositionedForm
    {
        private readonly List<Beraterdaten> beraterdatenList;
        private readonly Beraterdaten firstSelectedBeraterdaten;

        internal FormBeraterdaten(List<Beraterdaten> beraterdatenList, Beraterdaten selectedBeraterdaten)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // Enter clicks okBn and Escape clicks abbrBn, so the keyboard goes through the same
            // handlers as the mouse.
            AcceptButton = okBn;
            CancelButton = abbrBn;
            AcceptButton = okBn;
            CancelButton = abbrBn;
            this.beraterdatenList = beraterdatenList;
            this.firstSelectedBeraterdaten = selectedBeraterdaten;
        }

        public Beraterdaten Selected
        {
            get { return gesGrid.CurrentRow == null ? null : gesGrid.CurrentRow.DataBoundItem as Beraterdaten; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Binding happens at show time, so Selected is null before the form appears.
            gesellschafterBindingSource.DataSource = beraterdatenList;
            if (firstSelectedBeraterdaten != null)
            {
                // An entry that is not in the list by Equals leaves the default position, which is
                // the first row of a non-empty list.
                var i = beraterdatenList.IndexOf(firstSelectedBeraterdaten);
                if (i > -1)
                    gesellschafterBindingSource.Position = i;
            }
        }

        /// <summary>
        /// Closes without setting DialogResult to OK, so the caller sees a non-OK result.
        /// </summary>
        private void abbrBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // Null for an empty list, because the grid then has no current row.
            if (this.Selected == null)
            {
                MessageBox.Show(this, "Bitte Beraterdaten auswählen.", "Beraterdaten auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
