/*
 * Provides a text box with a "..." button for choosing accounts as a filter value. Init must
 * supply a client, fiscal year and account types before the button works. A click loads
 * general-ledger accounts and debtor and creditor accounts through repositories and sorts each
 * group. It then opens a selection form seeded with the current text and writes the chosen value
 * back. Edits in the inner text box are raised as this control's TextChanged.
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
    internal class FilterKontenControl : UserControl
    {
        /// <summary>
        /// Set by Init. A null kontentypen marks the control as not yet initialized, and an empty
        /// set means every account type.
        /// </summary>
        private Mandant mandant;
        private Wirtschaftsjahr wirtschaftsjahr;
        private HashSet<KontenTypen> kontentypen;

        private System.ComponentModel.IContainer components;
        private TextBox textBox;
        private Button selectionDialogBn;
        private Panel buttonPanel;
        private Panel txtPanel;

        /// <summary>
        /// Konstruktor des Filter-Steuerelements
        /// </summary>
        public FilterKontenControl()
        {
            this.InitializeComponent();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            // No client is set yet at construction, so outside the designer the button panel
            // starts disabled.
            this.CheckEnabledControls();
        }

        /// <summary>
        /// Text maps straight to the inner text box. The setter skips equal values so that no
        /// needless TextChanged is raised.
        /// </summary>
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

        public void Init(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, IEnumerable<KontenTypen> kontentypen)
        {
            this.mandant = mandant;
            this.wirtschaftsjahr = wirtschaftsjahr;
            // Duplicates collapse in the set. A null argument throws only after mandant and
            // wirtschaftsjahr have already been assigned.
            this.kontentypen = kontentypen?.ToHashSet() ?? throw new ArgumentNullException(nameof(kontentypen));

            this.CheckEnabledControls();
        }

        private void CheckEnabledControls()
        {
            if (this.DesignMode)
            {
                this.buttonPanel.Enabled = true;
                return;
            }

            // Only the client enables the button. A missing fiscal year is reported when the
            // button is clicked.
            this.buttonPanel.Enabled = (this.mandant != null);
        }

        private void SelectionDialogBn_Click(object sender, EventArgs e)
        {
            // Init rejects null, so null here means Init was never called.
            if (this.kontentypen == null)
            {
                MessageBox.Show(this, "Steuerelement wurde nicht initialisiert.", "Auswahl", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (this.mandant == null || this.wirtschaftsjahr == null)
            {
                MessageBox.Show(this, "Auswahl nur in Verbindung mit einem Mandanten und Wirtschaftsjahr möglich.", "Kontenauswahl", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                var possibleKonten = new List<IKontoSimple>();
                using (var kontoRepository = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                using (var fibuStammRepository = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>())
                {
                    // Uses the plan already loaded on the fiscal year, otherwise fetches it by id.
                    // If no plan is found, plan number 0 is passed and sorting treats numbers as
                    // not two-digit.
                    var plan = this.wirtschaftsjahr.Kontenplan ?? fibuStammRepository.GetKontenplan(this.wirtschaftsjahr.KontenplanId);

                    // Each group is sorted on its own and appended in the fixed order ledger,
                    // debtor, creditor. For example, a set holding only Debitor loads debtor
                    // accounts alone.
                    if (this.kontentypen.Count == 0 || this.kontentypen.Contains(KontenTypen.Sachkonto))
                    {
                        // Ledger accounts with an empty account number are left out of the choice.
                        possibleKonten.AddRange(this.SortKonten(kontoRepository.GetSachkontenSimple(this.mandant.Id, plan?.Nummer ?? 0, this.wirtschaftsjahr.Endedatum)
                            .Where(x => !string.IsNullOrEmpty(x.Kontonummer)), plan));
                    }
                    if (this.kontentypen.Count == 0 || this.kontentypen.Contains(KontenTypen.Debitor))
                    {
                        // The flag is true for debtor accounts and false for creditor accounts in
                        // the call that follows.
                        possibleKonten.AddRange(this.SortKonten(kontoRepository.GetPersonenkontenSimple(this.mandant.Id, true, this.wirtschaftsjahr.Endedatum), plan));
                    }
                    if (this.kontentypen.Count == 0 || this.kontentypen.Contains(KontenTypen.Kreditor))
                    {
                        possibleKonten.AddRange(this.SortKonten(kontoRepository.GetPersonenkontenSimple(this.mandant.Id, false, this.wirtschaftsjahr.Endedatum), plan));
                    }
                }

                // The repositories are already disposed here. The dialog gets the full list and
                // the current text.
                using (var frm = new FilterKontenSelectionForm(possibleKonten, this.Text))
                {
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        this.Text = frm.Selected;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading or in the dialog is shown to the user, and the text
                // stays unchanged.
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Orders by a TextNumberComparable built once per DisplayNummer and cached, so duplicate
        /// numbers share one instance. The two-digit flag comes from the plan type. An empty input
        /// is returned as it is.
        /// </summary>
        private IEnumerable<IKontoSimple> SortKonten(IEnumerable<IKontoSimple> konten, Kontenplan plan)
        {
            if (!konten.Any())
            {
                return konten;
            }

            var textNumComps = new Dictionary<string, TextNumberComparable>();
            return konten.OrderBy(x =>
            {
                if (!textNumComps.TryGetValue(x.DisplayNummer, out var tnc))
                {
                    textNumComps.Add(x.DisplayNummer, tnc = new TextNumberComparable(x.DisplayNummer, plan?.Typ == KontenplanTypen.Zweistellig));
                }
                return tnc;
            });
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
                // Drops the references to the client and fiscal year when the control is disposed.
                this.mandant = null;
                this.wirtschaftsjahr = null;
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
            // FilterKontenControl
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
