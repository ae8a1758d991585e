/*
 * A modal picker lists the reviewer groups that are not flagged as deleted, loaded through a
 * WorkflowPrueferGruppeManager for the given drive, and can highlight one group by its id. The
 * caller reads the chosen group back from SelectedWorkflowPrueferGruppe. The grid is bound through
 * a BindingSource to a list that is filled in OnShown, and LoadData must run before Preselect
 * because Preselect searches the bound grid rows. The OK button, a double-click and Enter all
 * confirm through okButton_Click, which keeps the dialog open until a group is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Rechnungswesen;
using Vallalia.Common;
using Vallalia.Common.Controls;

namespace DrariRia.Design
{
    /// <summary>
    /// Bietet eine Übersicht über alle Workflow-Gruppen. Kann eine
    /// preselection erhalten.
    /// </summary>
    internal sealed class WorkflowPrueferGruppeAuswahlDialog : PositionedForm
    {
        private readonly string _laufwerk;
        /// <summary>
        /// Zero means "no preselection", and Preselect returns at once for it, so a group whose Id
        /// is 0 can never be preselected.
        /// </summary>
        private readonly long _preselectionId;
        /// <summary>
        /// Filled by LoadData and used as the binding source's data, so it holds exactly the groups
        /// shown in the grid.
        /// </summary>
        private readonly List<WorkflowPrueferGruppe> _prueferGruppen;

        private IContainer components;
        private ProfessionalFlexGrid gruppenGrid;
        private Button noButton;
        private Button okButton;
        private Button cancelButton;
        private BindingSource gruppenBindingSource;

        /// <summary>
        /// Erstellt eine neue <see cref="WorkflowPrueferGruppeAuswahlDialog"/>-Instanz.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk, auf dem in der
        /// Gruppentabelle gesucht wird.</param>
        /// <param name="preselectionId">Die BOID des Objekts, das beim
        /// Anzeigen vorausgewählt sein soll.</param>
        public WorkflowPrueferGruppeAuswahlDialog(string laufwerk, long preselectionId)
        {
            InitializeComponent();

            // With AutoScaleMode.Font from the designer, assigning the message-box font here
            // rescales the designed layout to that font.
            Font = SystemFonts.MessageBoxFont;

            if (laufwerk == null)
            {
                throw new ArgumentNullException("laufwerk");
            }

            _laufwerk = laufwerk;
            _preselectionId = preselectionId;
            _prueferGruppen = new List<WorkflowPrueferGruppe>();
        }

        /// <summary>
        /// Erstellt eine neue <see cref="WorkflowPrueferGruppeAuswahlDialog"/>-Instanz.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk, auf dem in der
        /// Gruppentabelle gesucht wird.</param>
        public WorkflowPrueferGruppeAuswahlDialog(string laufwerk)
            : this(laufwerk, 0)
        { }

        /// <summary>
        /// Gibt die aktuell im Fenster ausgewählte Workflow-Gruppe zurück.
        /// </summary>
        /// <value>Die aktuell ausgewählte Workflow-Gruppe, oder null,
        /// falls keine Workflow-Gruppe ausgewählt ist.</value>
        public WorkflowPrueferGruppe SelectedWorkflowPrueferGruppe
        {
            get
            {
                // A row whose DataSource is not a WorkflowPrueferGruppe, such as the fixed header
                // row, yields null through the as cast.
                if (gruppenGrid.Row > -1)
                {
                    return gruppenGrid.Rows[gruppenGrid.Row].DataSource as WorkflowPrueferGruppe;
                }
                else
                {
                    return null;
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // LoadData fills and binds the grid rows that Preselect then searches, so this order
            // is required.
            LoadData();
            Preselect();

            // Gives the grid focus only when it has entries, so Enter can confirm at once; with an
            // empty list, Escape or Enter lands on Cancel.
            if (_prueferGruppen.Count > 0)
            {
                gruppenGrid.Focus();
            }
            else
            {
                cancelButton.Focus();
            }
        }

        private void Preselect()
        {
            if (_preselectionId == 0)
            {
                return;
            }

            // Fixed rows have no group as DataSource and are skipped by the null check; the first
            // row with a matching Id wins.
            foreach (Row row in gruppenGrid.Rows)
            {
                WorkflowPrueferGruppe gruppe = row.DataSource as WorkflowPrueferGruppe;
                if (gruppe != null && gruppe.Id == _preselectionId)
                {
                    gruppenGrid.Select(row.Index, 0, true);
                    return;
                }
            }
        }

        private void LoadData()
        {
            using (WorkflowPrueferGruppeManager manager = new WorkflowPrueferGruppeManager(_laufwerk))
            {
                // Entries flagged Geloescht are skipped here, so deleted groups are never listed
                // and cannot be preselected.
                foreach (KeyValuePair<long, WorkflowPrueferGruppe> pair in manager.LoadList(Array.Empty<long>()))
                {
                    if (pair.Value.Geloescht == false)
                    {
                        _prueferGruppen.Add(pair.Value);
                    }
                }
            }

            gruppenBindingSource.DataSource = _prueferGruppen;
            gruppenGrid.DataSource = gruppenBindingSource;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Returning without setting DialogResult keeps the modal dialog open so the user can
            // still pick a group.
            if (SelectedWorkflowPrueferGruppe == null)
            {
                MessageBox.Show(
                    this,
                    "Wählen Sie zunächst eine Gruppe aus.",
                    "Es ist keine Gruppe ausgewählt",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                return;
            }

            // okButton has no DialogResult of its own, so this assignment is what closes the
            // dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void gruppenGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (SelectedWorkflowPrueferGruppe != null)
            {
                // PerformClick goes through okButton_Click, so a double-click gets the same check
                // and result as the button.
                okButton.PerformClick();
            }
        }

        private void gruppenGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && SelectedWorkflowPrueferGruppe != null)
            {
                okButton.PerformClick();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// noButton closes with DialogResult.No and cancelButton with Cancel (also via Escape),
        /// letting callers tell "no group" apart from an aborted choice.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowPrueferGruppeAuswahlDialog));
            gruppenGrid = new ProfessionalFlexGrid();
            noButton = new Button();
            okButton = new Button();
            cancelButton = new Button();
            gruppenBindingSource = new BindingSource(components);
            ((ISupportInitialize)gruppenGrid).BeginInit();
            ((ISupportInitialize)gruppenBindingSource).BeginInit();
            SuspendLayout();
            // 
            // gruppenGrid
            // 
            gruppenGrid.AllowDragging = AllowDraggingEnum.None;
            gruppenGrid.AllowEditing = false;
            gruppenGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gruppenGrid.AutoGenerateColumns = false;
            gruppenGrid.ColumnInfo = resources.GetString("gruppenGrid.ColumnInfo");
            gruppenGrid.DrawMode = DrawModeEnum.OwnerDraw;
            gruppenGrid.ExtendLastCol = true;
            gruppenGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            gruppenGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            gruppenGrid.Location = new Point(12, 12);
            gruppenGrid.Name = "gruppenGrid";
            gruppenGrid.Rows.Count = 1;
            gruppenGrid.Rows.DefaultSize = 17;
            gruppenGrid.SelectionMode = SelectionModeEnum.ListBox;
            gruppenGrid.Size = new Size(356, 236);
            gruppenGrid.StyleInfo = resources.GetString("gruppenGrid.StyleInfo");
            gruppenGrid.TabIndex = 0;
            gruppenGrid.KeyUp += new KeyEventHandler(gruppenGrid_KeyUp);
            gruppenGrid.MouseDoubleClick += new MouseEventHandler(gruppenGrid_MouseDoubleClick);
            // 
            // noButton
            // 
            noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            noButton.DialogResult = DialogResult.No;
            noButton.Location = new Point(119, 254);
            noButton.Name = "noButton";
            noButton.Size = new Size(81, 23);
            noButton.TabIndex = 2;
            noButton.Text = "Keine";
            noButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.Location = new Point(206, 254);
            okButton.Name = "okButton";
            okButton.Size = new Size(81, 23);
            okButton.TabIndex = 1;
            okButton.Text = "Übernehmen";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(293, 254);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // WorkflowPrueferGruppeAuswahlDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(380, 289);
            Controls.Add(noButton);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(gruppenGrid);
            MinimizeBox = false;
            MinimumSize = new Size(390, 190);
            Name = "WorkflowPrueferGruppeAuswahlDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Auswahl Prüfergruppe";
            ((ISupportInitialize)gruppenGrid).EndInit();
            ((ISupportInitialize)gruppenBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
