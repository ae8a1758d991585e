/*
 * A dialog for editing a chart value expression: verRich holds the text, in which Baustein codes
 * are recognised, bausteineTree offers the available Bausteine by group, and propertyGrid edits
 * the Baustein at the current selection. The detection object links them: its SelectionChanged
 * fills the grid, and grid edits and tree double-clicks write back through ReplaceText. OK checks
 * the text by having every Baustein load the value 1 and evaluating the result as a spreadsheet
 * formula; only an acceptable result closes the form with DialogResult.OK. UserData returns the
 * text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Beratung.Editable;

namespace Vallalia.Beratung.Design
{
    internal partial class DiagrammForm : Vallalia.Common.PositionedForm
    {
        private readonly string vallaliaLw;
        private readonly BausteinKuerzelCollection kuerzel;
        private BausteinKuerzelDetection bausteinDetection;

        public DiagrammForm(string vallaliaLw, BausteinKuerzelCollection kuerzel, string userData)
        {
            this.InitializeComponent();

            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            this.vallaliaLw = vallaliaLw;
            this.kuerzel = kuerzel;

            this.bausteinDetection = BausteinKuerzelDetection.GetDetectionRtfBox(vallaliaLw, this.verRich, kuerzel);
            this.bausteinDetection.SelectionChanged += new EventHandler(this.bausteinDetection_SelectionChanged);
            this.ShowBausteine(kuerzel);
            this.verRich.Text = userData;
        }

        public string UserData
        {
            get { return this.verRich.Text; }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Unsubscribing and dropping the reference on close stops the detection object from
            // calling back into this form.
            this.bausteinDetection.SelectionChanged -= new EventHandler(this.bausteinDetection_SelectionChanged);
            this.bausteinDetection = null;
        }

        private void ShowBausteine(BausteinKuerzelCollection kuerzel)
        {
            this.bausteineTree.Nodes.Clear();

            foreach (var grp in kuerzel.GetGruppen())
            {
                TreeNode grpNode = new TreeNode();
                grpNode.Text = grp.Bezeichnung;

                this.bausteineTree.Nodes.Add(grpNode);
                
                foreach (var baust in kuerzel.GetBausteineByGruppe(grp))
                {
                    // Bausteine whose type is AlwaysRtf are not offered; a group left with no
                    // entries is removed again after being added.
                    if (!baust.Typ.AlwaysRtf)
                    {
                        TreeNode item = new TreeNode();
                        item.Text = baust.Beschreibung;
                        item.Tag = baust;
                        grpNode.Nodes.Add(item);
                    }
                }

                if (grpNode.Nodes.Count == 0)
                    this.bausteineTree.Nodes.Remove(grpNode);
            }
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void okBn_Click(object sender, EventArgs e)
        {
            // A temporary workbook in the current culture with manual calculation, used only to
            // evaluate the formula; the finally block closes it on every path.
            SpreadsheetGear.IWorkbook wb = SpreadsheetGear.Factory.GetWorkbook(System.Globalization.CultureInfo.CurrentCulture);
            wb.WorkbookSet.BackgroundCalculation = false;
            wb.WorkbookSet.Calculation = SpreadsheetGear.Calculation.Manual;

            try
            {
                string toEvaluate = this.UserData;
                using (Baustein baust = Baustein.GetBausteinEmpty<Baustein>(this, DateTime.Now, DateTime.Now, true, kuerzel))
                {
                    baust.InThread = true;
                    // Each value load is cancelled and replaced by the single value "1", so the
                    // check depends on the formula's structure rather than on real data.
                    baust.BeforeBausteinValueLoaded += new EventHandler<BeforeBausteinValueLoadedEventArgs>((bss, bse) =>
                    {
                        bse.Values.Clear();
                        bse.Values.Add("1");
                        bse.Cancel = true;
                    });

                    toEvaluate = baust.ParseBausteine(toEvaluate, TextTyp.Normal);
                }
                // For example, text with two Bausteine joined by "+" becomes "=1+1" in the first
                // cell, calculates to 2 and passes.
                wb.Worksheets[0].Cells[0, 0].Formula = "=" + toEvaluate;
                wb.WorkbookSet.Calculate();
                object value = wb.Worksheets[0].Cells[0, 0].Value;
                if (value == null)
                {
                    MessageBox.Show("Ungültige Formel", "Ungültige Formel", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // #VALUE! and #REF! results are accepted; any other error is rejected, showing its
                // enum name upper-cased after "#".
                if (value is SpreadsheetGear.ValueError)
                {
                    SpreadsheetGear.ValueError valErr = (SpreadsheetGear.ValueError)value;
                    if (valErr != SpreadsheetGear.ValueError.Value && valErr != SpreadsheetGear.ValueError.Ref)
                    {
                        MessageBox.Show("Ungültige Formel, #" + valErr.ToString().ToUpper(), "Ungültige Formel", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown and the dialog stays open.
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                return;
            }
            finally
            {
                wb.Close();
            }

            // Reached only when the formula produced a value or an accepted error.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        void bausteinDetection_SelectionChanged(object sender, EventArgs e)
        {
            // The grid edits only a valid selected Baustein; otherwise it is cleared so no stale
            // object can be written back.
            if (this.bausteinDetection.Selected.IsValid)
                this.propertyGrid.SelectedObject = BausteinEditableBase.GetEditableBaustein(this.bausteinDetection.Selected, vallaliaLw);
            else
                this.propertyGrid.SelectedObject = null;
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Writes the edited Baustein's string over the selected text, only while a Baustein is
            // still selected and the grid holds an editable one.
            if (bausteinDetection.IsBausteinSelected() && this.propertyGrid.SelectedObject is BausteinEditableBase)
            {
                this.bausteinDetection.ReplaceText(((BausteinEditableBase)this.propertyGrid.SelectedObject).GetBausteinString());
            }
        }

        private void bausteineTree_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a group node, whose Tag is null, only clears the grid; a Baustein
            // node inserts its default string at the selection and returns focus to the text.
            this.propertyGrid.SelectedObject = null;
            TreeNode node = this.bausteineTree.SelectedNode;
            if (node != null && node.Tag is BausteinKuerzelBase)
            {
                BausteinKuerzelBase baust = (BausteinKuerzelBase)node.Tag;

                this.bausteinDetection.ReplaceText(BausteinEditableBase.GetEditableBaustein(new Bausteintext(TextTyp.Normal, baust), vallaliaLw).GetBausteinString());

                this.verRich.Focus();
            }
        }

        private void ohneErkennungChk_CheckedChanged(object sender, EventArgs e)
        {
            // With detection off the grid is cleared, so property edits cannot reach the text.
            this.bausteinDetection.Enabled = !this.ohneErkennungChk.Checked;
            if (!this.bausteinDetection.Enabled)
                this.propertyGrid.SelectedObject = null;
        }
    }
}
