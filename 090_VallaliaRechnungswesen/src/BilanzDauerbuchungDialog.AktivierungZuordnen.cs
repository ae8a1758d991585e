/*
 * Shows, in a modal dialog, the gaps in earlier activation of standing bookings or accruals,
 * grouped per booking in a tree grid, and lets the user link one suggested booking to each gap.
 * Choosing a gap row loads that gap's suggestions into the right-hand booking list. Choosing a
 * booking there enables the link button only if the booking is one of the gap's suggestions. A
 * successful link is saved through the management object, the gap is removed and regrouped, and
 * the dialog closes by itself once no gaps remain. The dialog result is OK as soon as any link was
 * saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    internal class AktivierungZuordnenDialog : PositionedForm
    {
        private BuchungBaseManagement management;
        /// <summary>
        /// The dialog's own copy of the gaps. It is the grid's data source, and linked gaps are
        /// removed from it.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<IntervallListItem> luecken;
        /// <summary>
        /// Index of the label column that serves as the grouping key. It is hidden after grouping.
        /// </summary>
        private readonly int groupColIdx;
        /// <summary>
        /// Set after the first successful save. It makes the dialog report OK however it is closed.
        /// </summary>
        private bool activated;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer;
        private BuchungenListExtendedControl buchungenListControl;
        private Vallalia.Common.Controls.ProfessionalFlexGrid intervalleGrid;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button linkButton;
        private System.Windows.Forms.Label statusLabel;
        private Vallalia.Common.Controls.VisualStylePanel intervallPanel;
        private System.Windows.Forms.Button closeButton;

        public AktivierungZuordnenDialog(BuchungBaseManagement management, IEnumerable<IntervallListItem> luecken)
        {
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.management = management ?? throw new ArgumentNullException(nameof(management));
            if (luecken == null)
            {
                throw new ArgumentNullException(nameof(luecken));
            }
            // Copying into a new list keeps the sort and removals below off the caller's
            // collection.
            this.luecken = new Vallalia.ComponentModel.BindingListView<IntervallListItem>(new List<IntervallListItem>(luecken));
            // An empty list is rejected here. This also protects the last-element access below.
            if (this.luecken.Count == 0)
            {
                throw new ArgumentException("Keine Lücken übergeben.", nameof(luecken));
            }

            this.groupColIdx = this.intervalleGrid.Cols["Buchungsbezeichnung"].Index;

            this.buchungenListControl.Init(management);

            // Only the last item's kind decides the title. infoLabel's designer text is used as a
            // format string that receives the kind name.
            if (this.luecken[this.luecken.Count - 1].IsDauerbuchung)
            {
                this.Text = "Dauerbuchungen mit Lücken in der bisherigen Aktivierung";
                this.infoLabel.Text = string.Format(this.infoLabel.Text, "Dauerbuchung");
            }
            else
            {
                this.Text = "Rechnungsabgrenzungen mit Lücken in der bisherigen Aktivierung";
                this.infoLabel.Text = string.Format(this.infoLabel.Text, "Rechnungsabgrenzung");
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Sorting by booking number puts the gaps of one booking next to each other, so the
            // grouping in RefreshGroups makes one node per booking.
            this.luecken.Sort((i1, i2) => i1.Buchung.Nummer.CompareTo(i2.Buchung.Nummer));
            this.intervalleGrid.DataSource = this.luecken;
            this.RefreshGroups();
        }

        protected override WorkerStatus GetWorkerStatus()
        {
            return new WorkerStatus(this.statusLabel, this, null)
            {
                Cursor = Cursors.WaitCursor
            };
        }

        /// <summary>
        /// Null while the cursor is in the fixed header rows or on a row whose data item is not an
        /// IntervallListItem.
        /// </summary>
        private IntervallListItem SelectedIntervall => (intervalleGrid.Row < intervalleGrid.Rows.Fixed) ? null : intervalleGrid.Rows[intervalleGrid.Row].DataSource as IntervallListItem;

        /// <summary>
        /// Clears the old node rows, then inserts a node row for each run of equal labels, shown in
        /// tree column 0. It must run again after the list changes so the nodes match the remaining
        /// gaps.
        /// </summary>
        private void RefreshGroups()
        {
            this.intervalleGrid.Subtotal(AggregateEnum.Clear);
            this.intervalleGrid.Subtotal(AggregateEnum.None, 0, this.groupColIdx, this.groupColIdx);
            this.intervalleGrid.Cols[this.groupColIdx].Width = 0;
        }

        private void intervalleGrid_RowColChange(object sender, EventArgs e)
        {
            // A null selection makes the list clear itself and show a hint instead.
            this.buchungenListControl.Display(this.SelectedIntervall);
        }

        private void buchungenListControl_SelectedBuchungChanged(object sender, EventArgs e)
        {
            IntervallListItem selectedIntervall = this.SelectedIntervall;
            BuchungBilanz b = this.buchungenListControl.SelectedBuchung;
            // Linking is allowed only for a booking that appears in the selected gap's own
            // suggestions.
            this.linkButton.Enabled = selectedIntervall != null && b != null && selectedIntervall.Buchungsvorschlaege.Contains(b);
        }

        private void linkButton_Click(object sender, EventArgs e)
        {
            IntervallListItem selectedIntervall = this.SelectedIntervall;
            BuchungBilanz b = this.buchungenListControl.SelectedBuchung;
            // The same check as the enable rule, repeated because the selection may have changed
            // since the button was enabled.
            if (selectedIntervall == null || b == null || !selectedIntervall.Buchungsvorschlaege.Contains(b))
            {
                return;
            }

            try
            {
                // While saving, the status label shows the text and the wait cursor is displayed.
                using (WorkerStatus workerStatus = this.GetWorkerStatus())
                {
                    workerStatus.Text = "Buchung wird verknüpft...";
                    management.SaveAktivierungsbuchungLink(selectedIntervall.Buchung, b);
                }
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the gap stays in the list. The activated flag
                // is not changed.
                ExceptionHandler.Show(this, ex);
                return;
            }

            // The flag is set only after the save succeeded. The gap is then dropped and the
            // groups are rebuilt.
            this.activated = true;
            this.luecken.Remove(selectedIntervall);
            this.RefreshGroups();

            if (this.luecken.Count == 0)
            {
                // Clicking programmatically runs closeButton_Click, which sets OK and thereby
                // closes the modal dialog.
                this.closeButton.PerformClick();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it. Cancel is reported only when nothing
            // was linked.
            this.DialogResult = this.activated ? DialogResult.OK : DialogResult.Cancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing through the window frame also reports OK once a link was saved.
            if (this.activated)
            {
                this.DialogResult = DialogResult.OK;
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing)
            {
                // Drops the reference to the management object when the dialog is disposed.
                this.management = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AktivierungZuordnenDialog));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.intervallPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.intervalleGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.buchungenListControl = new Vallalia.Rechnungswesen.AktivierungZuordnenDialog.BuchungenListExtendedControl();
            this.infoLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.closeButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.linkButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.intervallPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.intervalleGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 46);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.intervallPanel);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.buchungenListControl);
            this.splitContainer.Size = new System.Drawing.Size(764, 337);
            this.splitContainer.SplitterDistance = 200;
            this.splitContainer.TabIndex = 0;
            // 
            // intervallPanel
            // 
            this.intervallPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.intervallPanel.Controls.Add(this.intervalleGrid);
            this.intervallPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.intervallPanel.Location = new System.Drawing.Point(0, 0);
            this.intervallPanel.Name = "intervallPanel";
            this.intervallPanel.Size = new System.Drawing.Size(200, 337);
            this.intervallPanel.TabIndex = 3;
            // 
            // intervalleGrid
            // 
            this.intervalleGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.intervalleGrid.AllowEditing = false;
            this.intervalleGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.intervalleGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.intervalleGrid.AutoGenerateColumns = false;
            this.intervalleGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.intervalleGrid.ColumnInfo = resources.GetString("intervalleGrid.ColumnInfo");
            this.intervalleGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.intervalleGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.intervalleGrid.ExtendLastCol = true;
            this.intervalleGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.intervalleGrid.Location = new System.Drawing.Point(1, 1);
            this.intervalleGrid.Name = "intervalleGrid";
            this.intervalleGrid.ReselectWithRightMouse = true;
            this.intervalleGrid.Rows.Count = 1;
            this.intervalleGrid.Rows.DefaultSize = 17;
            this.intervalleGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.intervalleGrid.Size = new System.Drawing.Size(198, 335);
            this.intervalleGrid.StyleInfo = resources.GetString("intervalleGrid.StyleInfo");
            this.intervalleGrid.TabIndex = 2;
            this.intervalleGrid.Tree.Column = 0;
            this.intervalleGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines)
                        | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf));
            this.intervalleGrid.RowColChange += new System.EventHandler(this.intervalleGrid_RowColChange);
            // 
            // buchungenListControl
            // 
            this.buchungenListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buchungenListControl.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buchungenListControl.Location = new System.Drawing.Point(0, 0);
            this.buchungenListControl.Name = "buchungenListControl";
            this.buchungenListControl.Size = new System.Drawing.Size(560, 337);
            this.buchungenListControl.TabIndex = 0;
            this.buchungenListControl.SelectedBuchungChanged += new System.EventHandler(this.buchungenListControl_SelectedBuchungChanged);
            // 
            // infoLabel
            // 
            this.infoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoLabel.Location = new System.Drawing.Point(0, 0);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.infoLabel.Size = new System.Drawing.Size(764, 46);
            this.infoLabel.TabIndex = 1;
            this.infoLabel.Text = resources.GetString("infoLabel.Text");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Controls.Add(this.statusLabel);
            this.panel1.Controls.Add(this.linkButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 383);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(764, 29);
            this.panel1.TabIndex = 2;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.AutoSize = true;
            this.closeButton.Location = new System.Drawing.Point(697, 3);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(64, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Schließen";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(3, 7);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(552, 14);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // linkButton
            // 
            this.linkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.linkButton.AutoSize = true;
            this.linkButton.Location = new System.Drawing.Point(561, 3);
            this.linkButton.Name = "linkButton";
            this.linkButton.Size = new System.Drawing.Size(130, 23);
            this.linkButton.TabIndex = 0;
            this.linkButton.Text = "Buchung kennzeichnen";
            this.linkButton.UseVisualStyleBackColor = true;
            this.linkButton.Click += new System.EventHandler(this.linkButton_Click);
            // 
            // AktivierungZuordnenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 412);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.panel1);
            this.Name = "AktivierungZuordnenDialog";
            this.SaveLocation = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lücken in der bisherigen Aktivierung";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.intervallPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.intervalleGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One gap from IntervallVon to IntervallBis in a booking's activation. The suggestion list
        /// starts empty and is filled by whoever creates the item.
        /// </summary>
        internal sealed class IntervallListItem
        {
            private IntervallListItem(DateTime intervallVon, DateTime intervallBis)
            {
                this.IntervallVon = intervallVon;
                this.IntervallBis = intervallBis;
                this.Buchungsvorschlaege = new List<BuchungBilanz>();
            }

            public IntervallListItem(DauerbuchungBilanz dauerbuchung, DateTime intervallVon, DateTime intervallBis)
                : this(intervallVon, intervallBis)
            {
                this.IsDauerbuchung = true;
                this.Buchung = dauerbuchung;
                // The label is the grouping key, so booking number 12 gives "Dauerbuchung 12".
                this.Buchungsbezeichnung = string.Format("Dauerbuchung {0}", dauerbuchung.Nummer);
            }

            public IntervallListItem(RechnungsabgrenzungBilanz rechnungsabgrenzung, DateTime intervallVon, DateTime intervallBis)
                : this(intervallVon, intervallBis)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                // IsDauerbuchung keeps its default false for accrual items.
                this.Buchung = rechnungsabgrenzung;
#pragma warning restore CS0618 // Type or member is obsolete
                this.Buchungsbezeichnung = string.Format("Rechnungsabgrenzung {0}", rechnungsabgrenzung.Nummer);
            }

            public bool IsDauerbuchung { get; }
            public BuchungBilanz Buchung { get; }
            public string Buchungsbezeichnung { get; }
            public DateTime IntervallVon { get; }
            public DateTime IntervallBis { get; }
            public List<BuchungBilanz> Buchungsvorschlaege { get; }
        }

        private sealed class BuchungenListExtendedControl : BuchungenListControl
        {
            public BuchungenListExtendedControl()
            {
                // Reduces the inherited control to its bare list by hiding both tool strips.
                this.OnlyListView = true;

                this.ToolStrip.Visible = false;
                this.ToolStripExtended.Visible = false;
            }

            public void Display(IntervallListItem intervall)
            {
                if (intervall != null)
                {
                    // The gap's suggestion list is passed in as the bookings to show.
                    this.Display(BuchungBilanzTypen.Finanzbuchhaltung, BuchungSearchDates.Default, false, intervall.Buchungsvorschlaege, null, true, true);
                    // An empty string clears the info line when suggestions exist. Otherwise the
                    // message names the gap's dates.
                    base.ShowLoadingInfo(intervall.Buchungsvorschlaege.Count == 0 ? "Keine Buchungsvorschläge für Intervall " + intervall.IntervallVon.ToShortDateString() + "-" + intervall.IntervallBis.ToShortDateString() + " gefunden." : string.Empty, false);
                }
                else
                {
                    this.ClearListe(false);
                    base.ShowLoadingInfo("Kein Intervall ausgewählt.", false);
                }
            }
        }
    }
}
