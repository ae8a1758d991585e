/*
 * Provides a text box with a "..." button for choosing a cost object or cost centre as a filter
 * value. Init sets the client and the mode, which is required before a selection can be made. A
 * click loads the items and their groups for that client and groups the items by group. The groups
 * and their items are passed to a selection form, and the chosen value is written back into the
 * text box. Text and TextChanged map to the inner text box.
 */
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.DataFactories;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.ExtensionMethoden;
using Vallalia.Linq;
using Vallalia.Rechnungswesen.Contracts;
using Vallalia.Rechnungswesen.DataModel;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen
{
    internal class FilterSolmerexKtrControl : UserControl
    {
        private Mandant mandant;
        /// <summary>
        /// Null until Init runs, which marks the control as not initialized. true selects cost
        /// objects and false selects cost centres.
        /// </summary>
        private bool? isForKostentraeger;

        private System.ComponentModel.IContainer components;
        private TextBox textBox;
        private Button selectionDialogBn;
        private Panel buttonPanel;
        private Panel txtPanel;

        /// <summary>
        /// Konstruktor des Filter-Steuerelements
        /// </summary>
        public FilterSolmerexKtrControl()
        {
            this.InitializeComponent();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CheckEnabledControls();
        }

        public override string Text
        {
            get
            {
                return this.textBox.Text;
            }
            set
            {
                if (this.textBox.Text != value)
                {
                    this.textBox.Text = value;
                }
            }
        }

        public void Init(Mandant mandant, bool isForKostentraeger)
        {
            this.mandant = mandant;
            this.isForKostentraeger = isForKostentraeger;

            this.CheckEnabledControls();
        }

        private void CheckEnabledControls()
        {
            if (this.DesignMode)
            {
                this.buttonPanel.Enabled = true;
                return;
            }

            // Only the client decides whether the button is enabled.
            this.buttonPanel.Enabled = (this.mandant != null);
        }

        private void SelectionDialogBn_Click(object sender, EventArgs e)
        {
            // Checked before the client because the header text for later messages depends on the
            // mode.
            if (!this.isForKostentraeger.HasValue)
            {
                MessageBox.Show(this, "Steuerelement wurde nicht initialisiert.", "Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var headerText = this.isForKostentraeger.Value ? "Kostenträgerauswahl" : "Kostenstellenauswahl";

            if (this.mandant == null)
            {
                MessageBox.Show(this, "Auswahl nur in Verbindung mit einem Mandanten möglich.", headerText, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                Dictionary<long, Kostenstellengruppe> gruppen;
                IList<Kostenstelle> kstktr;

                using (var kostenstelleRepository = DataFactoryRegistrar.ResolveRepository<IKostenstelleRepository>())
                {
                    // Both modes use the same repository and yield Kostenstelle items, with the
                    // mode choosing the query.
                    if (this.isForKostentraeger.Value)
                    {
                        kstktr = kostenstelleRepository.GetKostentraegers(this.mandant.Id);
                        // Groups are keyed by Id for lookup. Duplicate ids make ToDictionary
                        // throw, which the catch below reports.
                        gruppen = kostenstelleRepository.GetKostentraegergruppen(this.mandant.Id).ToDictionary(x => x.Id, Xbrl => Xbrl);
                    }
                    else
                    {
                        kstktr = kostenstelleRepository.GetKostenstellen(this.mandant.Id);
                        gruppen = kostenstelleRepository.GetKostenstellengruppen(this.mandant.Id).ToDictionary(x => x.Id, Xbrl => Xbrl);
                    }
                }

                // Items whose group id is missing from the dictionary fall into a null group. For
                // example, groups numbered 20 and 10 plus unmatched items are shown as 10, then
                // 20, then the null group.
                using (var frm = new FilterSolmerexKtrSelectionForm(headerText,
                    (from Kstktr in kstktr
                    group Kstktr by gruppen.TryGetValue(Kstktr.KostenstellengruppeId, out var gruppe) ? gruppe : null into gKstktr
                    orderby gKstktr.Key?.Nummer ?? long.MaxValue    // zuletzt die Null-Gruppe anzeigen
                    select (gKstktr.Key, gKstktr.OrderBy(y => y.Nummer).ToList())).ToList(), this.Text))    // danach sortiert nach Nummer
                {
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        // Setting Text raises TextChanged only if the chosen value differs.
                        this.Text = frm.Selected;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from loading, grouping or the dialog is shown, and the text stays
                // unchanged.
                ExceptionHandler.Show(this, ex);
            }
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Passes the inner box's change on to subscribers of this control.
            this.OnTextChanged(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the client reference when the control is disposed.
                this.mandant = null;
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox = new TextBox();
            this.selectionDialogBn = new Button();
            this.buttonPanel = new Panel();
            this.txtPanel = new Panel();
            this.buttonPanel.SuspendLayout();
            this.txtPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // textBox
            //
            this.textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox.Location = new System.Drawing.Point(0, 2);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(104, 20);
            this.textBox.TabIndex = 0;
            this.textBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
            //
            // selectionDialogBn
            //
            this.selectionDialogBn.Location = new System.Drawing.Point(0, 0);
            this.selectionDialogBn.Name = "selectionDialogBn";
            this.selectionDialogBn.Size = new System.Drawing.Size(30, 23);
            this.selectionDialogBn.TabIndex = 1;
            this.selectionDialogBn.Text = "...";
            this.selectionDialogBn.UseVisualStyleBackColor = true;
            this.selectionDialogBn.Click += new EventHandler(this.SelectionDialogBn_Click);
            //
            // buttonPanel
            //
            this.buttonPanel.Controls.Add(this.selectionDialogBn);
            this.buttonPanel.Dock = DockStyle.Right;
            this.buttonPanel.Location = new System.Drawing.Point(104, 0);
            this.buttonPanel.Margin = new Padding(0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(30, 23);
            this.buttonPanel.TabIndex = 2;
            //
            // txtPanel
            //
            this.txtPanel.AutoSize = true;
            this.txtPanel.Controls.Add(this.textBox);
            this.txtPanel.Dock = DockStyle.Fill;
            this.txtPanel.Location = new System.Drawing.Point(0, 0);
            this.txtPanel.Margin = new Padding(0);
            this.txtPanel.Name = "txtPanel";
            this.txtPanel.Size = new System.Drawing.Size(104, 23);
            this.txtPanel.TabIndex = 2;
            //
            // FilterSolmerexKtrControl
            //
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.txtPanel);
            this.Controls.Add(this.buttonPanel);
            this.Name = "FilterSolmerexKtrControl";
            this.Size = new System.Drawing.Size(134, 23);
            this.buttonPanel.ResumeLayout(false);
            this.txtPanel.ResumeLayout(false);
            this.txtPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
