/*
 * Shows a dialog for assigning the positions of one BWA evaluation to handbook text IDs by
 * dragging them between two grids. OnShown loads the evaluation from the mandant database, or from
 * the archive when mandant is 0. It builds one TextIdZuordnung per handbook text ID valid for the
 * evaluation's Kontenplan, places positions already carrying that ID under it and leaves all other
 * positions in the unassigned list. The drag handlers move positions between the flex grid of
 * unassigned positions and the two-band UltraGrid. AddZuordnung and RemoveZuordnung set or clear
 * PositionBWA.TextID on the loaded objects. Speichern writes the whole evaluation back; Abbrechen
 * only closes, so those in-memory edits are not written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Vallalia.Stamm.Gliederungen.UI
{
    internal class FormTextIdZuordnungEx : PositionedForm
    {
        readonly string vallaliaLw;
        readonly uint auswertungNr;
        readonly uint mandant;

        /// <summary>
        /// Stays null until OnShown loads it; Speichern_Click saves this same object, whose
        /// positions the drag handlers edit in place.
        /// </summary>
        AuswertungBWA auswertungBWA;
        /// <summary>
        /// Holds the same PositionBWA objects as auswertungBWA.Positionen, but in a separate list,
        /// so removing an entry here leaves the evaluation's own collection intact.
        /// </summary>
        Vallalia.ComponentModel.BindingListView<PositionBWA> nichtZugeordneteList;
        /// <summary>
        /// Holds one parent row per handbook text ID valid for the evaluation's Kontenplan, each
        /// with its assigned positions as children.
        /// </summary>
        Vallalia.ComponentModel.BindingListView<TextIdZuordnung> zugeordneteList;

        public FormTextIdZuordnungEx(string vallaliaLw, uint mandant, uint auswertungNr)
        {
            InitializeComponent();
            AcceptButton = speichernBn;
            CancelButton = abbrBn;

            this.vallaliaLw = vallaliaLw;
            this.mandant = mandant;
            this.auswertungNr = auswertungNr;

            // Must run after InitializeComponent, because it configures the nzGrid column that
            // InitializeComponent creates.
            CreateDataMap();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Any failure while loading is shown with this form as owner, and the form then
            // closes, because the dialog cannot work without auswertungBWA.
            try
            {
                if (mandant > 0)
                {
                    using (VallaliaDbConnection dbc = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandant, true))
                    {
                        auswertungBWA = AuswertungManager.GetBWAAuswertung(vallaliaLw, dbc, auswertungNr);
                    }
                }
                else
                {
                    using (VallaliaDbConnection dbc = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Archiv, true))
                    {
                        auswertungBWA = AuswertungManager.GetBWAAuswertung(vallaliaLw, dbc, auswertungNr);
                    }
                }

                // A null result is turned into an exception, so the catch below reports it and
                // closes the form.
                if (auswertungBWA == null)
                    throw new ArgumentException(String.Format("BWA Auswertung '{0}' konnte nicht geladen werden.", auswertungNr));

                if (mandant > 0)
                    Text = String.Format("TextID Zuordnung - M: {0}, BWA: {1}, {2} ", mandant, auswertungBWA.Nummer, auswertungBWA.Bezeichnung);
                else
                    Text = String.Format("TextID Zuordnung - Archiv, BWA: {0}, {1} ", auswertungBWA.Nummer, auswertungBWA.Bezeichnung);

                stdLb.Text = "vallalia - Standard BWA für Kontenplan " + auswertungBWA.Kontenplan;
                bwaLb.Text = auswertungBWA.Bezeichnung;

                nichtZugeordneteList = new Vallalia.ComponentModel.BindingListView<PositionBWA>(new List<PositionBWA>(auswertungBWA.Positionen));
                zugeordneteList = new Vallalia.ComponentModel.BindingListView<TextIdZuordnung>();

                foreach (HandbuchID handbuch in Handbuch.GetHandbuchTextIds(vallaliaLw))
                {
                    // Handbook IDs for other Kontenplans get no row, so positions whose TextID
                    // refers to them are never removed and stay in the unassigned list.
                    if (handbuch.ValidKontenplaene.Contains(auswertungBWA.Kontenplan))
                    {
                        TextIdZuordnung item = new TextIdZuordnung(handbuch);
                        List<Int32> positionen;

                        // The text ID is looked up as a string. Example: TextID 1234 with
                        // positions 5 and 7 marked "1234" gives two child rows, and both positions
                        // leave the unassigned list.
                        if (auswertungBWA.Positionen.TryGetBWAIDs(handbuch.TextID.ToString(), out positionen))
                        {
                            foreach (Int32 id in positionen)
                            {
                                PositionBWA position = auswertungBWA.Positionen.GetID((UInt32)id);
                                // AddZuordnung rewrites TextID to the same string here, so loading
                                // itself changes no position.
                                item.AddZuordnung(position);
                                nichtZugeordneteList.Remove(position);
                            }
                        }

                        zugeordneteList.Add(item);
                    }
                }

                textIdZuordnungBindingSource.DataSource = zugeordneteList;
                positionBWABindingSource.DataSource = nichtZugeordneteList;

                // Raises the first row of the flex grid to 25 pixels; the designer sets the grid
                // to a single row with a default size of 18.
                nzGrid.Rows[0].Height = 25;
                // Expands every parent row so that all assigned positions are visible at once.
                zuordGrid.Rows.ExpandAll(false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                Close();
            }
        }

        void CreateDataMap()
        {
            // The ZeilenArt column shows only an icon, picked by the BWAZeilenArt value. Any value
            // without an entry in this map shows no image.
            nzGrid.Cols["ZeilenArt"].ImageAndText = false;
            nzGrid.Cols["ZeilenArt"].ImageMap = new Dictionary<BWAZeilenArt, Image>();
            nzGrid.Cols["ZeilenArt"].ImageMap.Add(BWAZeilenArt.Rechenzeile, Vallalia.StammdatenUI.Resources.rechenzeile);
            nzGrid.Cols["ZeilenArt"].ImageMap.Add(BWAZeilenArt.Textzeile, Vallalia.StammdatenUI.Resources.textzeile);
            nzGrid.Cols["ZeilenArt"].ImageMap.Add(BWAZeilenArt.Leerzeile, Vallalia.StammdatenUI.Resources.leerzeile);
        }

        void abbrBn_Click(object sender, EventArgs e)
        {
            // Also reached through Esc, since this button is the CancelButton. Nothing is saved on
            // this path.
            Close();
        }

        void Speichern_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Writes the complete evaluation, including every TextID changed by drag and drop.
                // DialogResult becomes OK only when this call succeeds.
                AuswertungManager.SetBwaAuswertung(vallaliaLw, mandant, auswertungBWA);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On failure the form stays open with its edits intact, so saving can be tried
                // again.
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                // Restores the cursor whether or not the save succeeded.
                Cursor = Cursors.Default;
            }
        }

        void zuordGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Replaces the designer's EditAndSelectText, so clicking a cell selects its row
            // instead of editing it.
            zuordGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            zuordGrid.DisplayLayout.Override.HeaderPlacement = HeaderPlacement.FixedOnTop;

            // Band 0 holds the TextIdZuordnung parent rows and band 1 holds the Zuordnungen child
            // rows; only the parent rows are drawn bold.
            zuordGrid.DisplayLayout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.True;

            zuordGrid.DisplayLayout.Bands[1].ColHeadersVisible = false;
            zuordGrid.DisplayLayout.Bands[1].Columns["Art"].Width = 20;
            zuordGrid.DisplayLayout.Bands[1].Columns["Bezeichnung"].Width = 300;
            zuordGrid.DisplayLayout.Bands[1].Columns["Bezeichnung"].ColSpan = 2;
        }

        /// <summary>
        /// Performs a linear search that compares the string form of each TextId with the given
        /// text. It returns null for positions whose TextID matches no row, such as the empty
        /// string that RemoveZuordnung leaves behind.
        /// </summary>
        TextIdZuordnung FindZuordnung(string textId)
        {
            foreach (TextIdZuordnung item in zugeordneteList)
            {
                if (String.Equals(item.TextId.ToString(), textId))
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Shared by StdToStdDragDropManager (nzGrid to zuordGrid) and toStdDragDropManager
        /// (zuordGrid to zuordGrid). The drag stays cancelled unless a PositionBWA is found under
        /// the start point.
        /// </summary>
        void stdDragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
        {
            PositionBWA zeile = null;
            e.Cancel = true;

            if (e.DragControl is C1FlexGrid)
            {
                C1FlexGrid grid = (C1FlexGrid)e.DragControl;

                if (grid.Selection.IsValid)
                {
                    // Uses the top row of the flex grid selection, so with several rows selected
                    // only the first one is dragged.
                    if (grid.Rows[grid.Selection.TopRow].DataSource is PositionBWA)
                        zeile = grid.Rows[grid.Selection.TopRow].DataSource as PositionBWA;
                }
            }
            else if (e.DragControl is UltraGrid)
            {
                UIElement target = ((UltraGrid)e.DragControl).DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.MouseInControlX, e.MouseInControlY));

                if (target != null)
                {
                    UltraGridCell cell = target.GetContext(typeof(UltraGridCell)) as UltraGridCell;

                    // Only child rows carry a position, so a parent TextIdZuordnung row cannot be
                    // dragged.
                    if (cell != null && cell.Row.ListObject is ZugeordneteZeile)
                        zeile = ((ZugeordneteZeile)cell.Row.ListObject).BwaZeile;
                }
            }

            if (zeile != null)
            {
                e.Cancel = false;
                e.DisplayText = zeile.Gliederungstext;
                e.DragDropObject = zeile;
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Accepts the drop only over a cell of either band; headers and empty space show no drop
        /// effect.
        /// </summary>
        void stdDragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(PositionBWA)))
            {
                UIElement element = ((UltraGrid)e.DropControl).DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.MouseInControlX, e.MouseInControlY));

                if (element != null)
                {
                    UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;

                    if (cell != null)
                    {
                        if (cell.Row.ListObject is TextIdZuordnung || cell.Row.ListObject is ZugeordneteZeile)
                            e.Effect = DragDropEffects.Move;
                    }
                }
            }
        }

        void stdDragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            PositionBWA zeile = e.Data.GetData(typeof(PositionBWA)) as PositionBWA;

            if (zeile != null)
            {
                // This is the group that currently owns the dragged position, or null when the
                // position comes from the unassigned list.
                TextIdZuordnung zuordnung = FindZuordnung(zeile.TextID);
                UIElement element = ((UltraGrid)e.DropControl).DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.MouseInControlX, e.MouseInControlY));

                if (element != null)
                {
                    UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;

                    if (cell != null)
                    {
                        if (cell.Row.ListObject is TextIdZuordnung || cell.Row.ListObject is ZugeordneteZeile)
                        {
                            if (zuordnung != null)
                            {
                                // The position keeps its group only when it is dropped on a child
                                // row of that same group. AddZuordnung below then finds it already
                                // present and changes nothing. Dropping it on its own parent row
                                // removes it and appends it again at the end.
                                if (!(cell.Row.ListObject is ZugeordneteZeile && String.Equals(((ZugeordneteZeile)cell.Row.ListObject).BwaZeile.TextID, zeile.TextID)))
                                    zuordnung.RemoveZuordnung(zeile);
                            }

                            if (cell.Row.ListObject is TextIdZuordnung)
                            {
                                ((TextIdZuordnung)cell.Row.ListObject).AddZuordnung(zeile);
                            }
                            else if (cell.Row.ListObject is ZugeordneteZeile)
                            {
                                // For a child row target, the receiving group is found through
                                // that child's TextID.
                                zuordnung = FindZuordnung(((ZugeordneteZeile)cell.Row.ListObject).BwaZeile.TextID);

                                if (zuordnung != null)
                                    zuordnung.AddZuordnung(zeile);
                            }

                            // For a drag that starts in nzGrid, this takes the position out of the
                            // unassigned list.
                            nichtZugeordneteList.Remove(zeile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only child rows can start a drag back to nzGrid; parent rows keep the drag cancelled.
        /// </summary>
        void toBwaDragDropManager_StartDragDrop(object sender, DragDropManager.StartDragDropEventArgs e)
        {
            UIElement target = ((UltraGrid)e.DragControl).DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.MouseInControlX, e.MouseInControlY));
            e.Cancel = true;

            if (target != null)
            {
                UltraGridCell cell = target.GetContext(typeof(UltraGridCell)) as UltraGridCell;

                if (cell != null)
                {
                    if (cell.Row.ListObject is ZugeordneteZeile)
                    {
                        e.Cancel = false;
                        PositionBWA zeile = ((ZugeordneteZeile)cell.Row.ListObject).BwaZeile;
                        e.DisplayText = zeile.Gliederungstext;
                        e.DragDropObject = zeile;
                        e.Effect = DragDropEffects.Move;
                    }
                }
            }
        }

        void toBwaDragDropManager_DropControlDragOver(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            // Any drag over nzGrid is accepted as a move.
            e.Effect = DragDropEffects.Move;
        }

        void toBwaDragDropManager_DropControlDragDrop(object sender, DragDropManager.DropControlDragEventArgs e)
        {
            PositionBWA zeile = e.Data.GetData(typeof(PositionBWA)) as PositionBWA;

            if (zeile != null)
            {
                // Detaches the position from its group, which clears its TextID, and appends it to
                // the end of the unassigned list.
                TextIdZuordnung zuordnung = FindZuordnung(zeile.TextID);
                zuordnung.RemoveZuordnung(zeile);
                nichtZugeordneteList.Add(zeile);
            }
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable Members
        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button speichernBn;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label stdLb;
        private System.Windows.Forms.Label bwaLb;
        private Infragistics.Win.UltraWinGrid.UltraGrid zuordGrid;
        private System.Windows.Forms.BindingSource textIdZuordnungBindingSource;
        private System.Windows.Forms.BindingSource positionBWABindingSource;
        private Vallalia.ComponentModel.DragDropManager StdToStdDragDropManager;
        private Vallalia.ComponentModel.DragDropManager toStdDragDropManager;
        private Vallalia.ComponentModel.DragDropManager toBwaDragDropManager;
        private C1.Win.C1FlexGrid.C1FlexGrid nzGrid;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTextIdZuordnungEx));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("TextIdZuordnung", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Art");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TextId");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Bezeichnung");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Zuordnungen");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Zuordnungen", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Art");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Bezeichnung");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
            Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl1 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
            Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl2 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
            Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl2 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
            Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl3 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
            Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl3 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
            this.nzGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.positionBWABindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.zuordGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.textIdZuordnungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.abbrBn = new System.Windows.Forms.Button();
            this.speichernBn = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.stdLb = new System.Windows.Forms.Label();
            this.bwaLb = new System.Windows.Forms.Label();
            this.StdToStdDragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
            this.toStdDragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
            this.toBwaDragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nzGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.positionBWABindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zuordGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textIdZuordnungBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // nzGrid
            // 
            this.nzGrid.AutoGenerateColumns = false;
            this.nzGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.nzGrid.ColumnInfo = resources.GetString("nzGrid.ColumnInfo");
            this.nzGrid.DataSource = this.positionBWABindingSource;
            this.nzGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nzGrid.ExtendLastCol = true;
            this.nzGrid.Location = new System.Drawing.Point(0, 13);
            this.nzGrid.Name = "nzGrid";
            this.nzGrid.Rows.Count = 1;
            this.nzGrid.Rows.DefaultSize = 18;
            this.nzGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.nzGrid.Size = new System.Drawing.Size(417, 395);
            this.nzGrid.StyleInfo = resources.GetString("nzGrid.StyleInfo");
            this.nzGrid.TabIndex = 1;
            // 
            // positionBWABindingSource
            // 
            this.positionBWABindingSource.DataSource = typeof(PositionBWA);
            // 
            // zuordGrid
            // 
            this.zuordGrid.DataSource = this.textIdZuordnungBindingSource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.zuordGrid.DisplayLayout.Appearance = appearance1;
            this.zuordGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
            ultraGridColumn5.Header.VisiblePosition = 0;
            ultraGridColumn6.Header.VisiblePosition = 1;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn5,
            ultraGridColumn6});
            this.zuordGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.zuordGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.zuordGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.zuordGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.zuordGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.zuordGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.zuordGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.zuordGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.zuordGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.zuordGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.zuordGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.zuordGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.zuordGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.zuordGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.zuordGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.zuordGrid.DisplayLayout.Override.CellAppearance = appearance8;
            this.zuordGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.zuordGrid.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.zuordGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.zuordGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.zuordGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.zuordGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.zuordGrid.DisplayLayout.Override.RowAppearance = appearance11;
            this.zuordGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.zuordGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.zuordGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.zuordGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.zuordGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zuordGrid.Location = new System.Drawing.Point(0, 13);
            this.zuordGrid.Name = "zuordGrid";
            this.zuordGrid.Size = new System.Drawing.Size(471, 395);
            this.zuordGrid.TabIndex = 2;
            this.zuordGrid.Text = "ultraGrid1";
            this.zuordGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.zuordGrid_InitializeLayout);
            // 
            // textIdZuordnungBindingSource
            // 
            this.textIdZuordnungBindingSource.DataSource = typeof(Vallalia.Stamm.Gliederungen.UI.FormTextIdZuordnungEx.TextIdZuordnung);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(829, 426);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // speichernBn
            // 
            this.speichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.speichernBn.Location = new System.Drawing.Point(748, 426);
            this.speichernBn.Name = "speichernBn";
            this.speichernBn.Size = new System.Drawing.Size(75, 23);
            this.speichernBn.TabIndex = 1;
            this.speichernBn.Text = "Speichern";
            this.speichernBn.UseVisualStyleBackColor = true;
            this.speichernBn.Click += new System.EventHandler(this.Speichern_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(12, 12);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.zuordGrid);
            this.splitContainer.Panel1.Controls.Add(this.stdLb);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.nzGrid);
            this.splitContainer.Panel2.Controls.Add(this.bwaLb);
            this.splitContainer.Size = new System.Drawing.Size(892, 408);
            this.splitContainer.SplitterDistance = 471;
            this.splitContainer.TabIndex = 2;
            // 
            // stdLb
            // 
            this.stdLb.AutoSize = true;
            this.stdLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.stdLb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stdLb.Location = new System.Drawing.Point(0, 0);
            this.stdLb.Name = "stdLb";
            this.stdLb.Size = new System.Drawing.Size(124, 13);
            this.stdLb.TabIndex = 1;
            this.stdLb.Text = "vallalia - Standard BWA";
            // 
            // bwaLb
            // 
            this.bwaLb.AutoSize = true;
            this.bwaLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.bwaLb.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bwaLb.Location = new System.Drawing.Point(0, 0);
            this.bwaLb.Name = "bwaLb";
            this.bwaLb.Size = new System.Drawing.Size(33, 13);
            this.bwaLb.TabIndex = 0;
            this.bwaLb.Text = "BWA";
            // 
            // StdToStdDragDropManager
            // 
            dragCtrl1.Control = this.nzGrid;
            this.StdToStdDragDropManager.DragControls.Add(dragCtrl1);
            dropCtrl1.Control = this.zuordGrid;
            this.StdToStdDragDropManager.DropControls.Add(dropCtrl1);
            this.StdToStdDragDropManager.ParentControl = this;
            this.StdToStdDragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.stdDragDropManager_StartDragDrop);
            this.StdToStdDragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.stdDragDropManager_DropControlDragOver);
            this.StdToStdDragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.stdDragDropManager_DropControlDragDrop);
            // 
            // toStdDragDropManager
            // 
            dragCtrl2.Control = this.zuordGrid;
            this.toStdDragDropManager.DragControls.Add(dragCtrl2);
            dropCtrl2.Control = this.zuordGrid;
            this.toStdDragDropManager.DropControls.Add(dropCtrl2);
            this.toStdDragDropManager.ParentControl = this;
            this.toStdDragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.stdDragDropManager_StartDragDrop);
            this.toStdDragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.stdDragDropManager_DropControlDragOver);
            this.toStdDragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.stdDragDropManager_DropControlDragDrop);
            // 
            // toBwaDragDropManager
            // 
            dragCtrl3.Control = this.zuordGrid;
            this.toBwaDragDropManager.DragControls.Add(dragCtrl3);
            dropCtrl3.Control = this.nzGrid;
            this.toBwaDragDropManager.DropControls.Add(dropCtrl3);
            this.toBwaDragDropManager.ParentControl = this;
            this.toBwaDragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.toBwaDragDropManager_StartDragDrop);
            this.toBwaDragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.toBwaDragDropManager_DropControlDragOver);
            this.toBwaDragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.toBwaDragDropManager_DropControlDragDrop);
            // 
            // FormTextIdZuordnungEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(916, 461);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.speichernBn);
            this.Controls.Add(this.abbrBn);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormTextIdZuordnungEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "TextID Zuordnung";
            ((System.ComponentModel.ISupportInitialize)(this.nzGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.positionBWABindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zuordGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textIdZuordnungBindingSource)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code
        #region SubClasses

        /// <summary>
        /// Serves as the parent row for one handbook text ID; the Zuordnungen property supplies the
        /// child band of zuordGrid.
        /// </summary>
        public class TextIdZuordnung
        {
            readonly HandbuchID handbuch;
            readonly BindingList<ZugeordneteZeile> zuordnungen;

            internal TextIdZuordnung(HandbuchID zuordnung)
            {
                handbuch = zuordnung;
                zuordnungen = new BindingList<ZugeordneteZeile>();
            }

            [DisplayName(" ")]
            public Image Art
            {
                get
                {
                    // Compares case-insensitively with "r" and "t"; any other ZeilenTyp shows no
                    // icon.
                    if (ZeilenTyp.ToLower() == "r")
                        return Vallalia.StammdatenUI.Resources.rechenzeile;
                    else if (ZeilenTyp.ToLower() == "t")
                        return Vallalia.StammdatenUI.Resources.textzeile;
                    else
                        return null;
                }
            }

            public UInt32 TextId
            {
                get { return handbuch.TextID; }
            }

            public string Bezeichnung
            {
                get { return handbuch.Bezeichnung; }
            }

            [Browsable(false)]
            public string ZeilenTyp
            {
                get { return handbuch.ZeilenTyp; }
            }

            [Browsable(false)]
            public string Kontenplaene
            {
                get { return handbuch.KontenplaeneString; }
            }

            public BindingList<ZugeordneteZeile> Zuordnungen
            {
                get { return zuordnungen; }
            }

            internal void AddZuordnung(PositionBWA zeile)
            {
                ZugeordneteZeile zuordnung = new ZugeordneteZeile(zeile);

                // Contains compares by PositionBWA reference, so adding the same position twice is
                // ignored and its TextID is not rewritten.
                if (!zuordnungen.Contains(zuordnung))
                {
                    zeile.TextID = TextId.ToString();
                    zuordnungen.Add(zuordnung);
                }
            }

            internal void RemoveZuordnung(PositionBWA zeile)
            {
                // TextID is cleared only when the position was in this group, so removing an
                // unrelated position leaves its TextID untouched.
                if (zuordnungen.Remove(new ZugeordneteZeile(zeile)))
                    zeile.TextID = String.Empty;
            }
        }

        /// <summary>
        /// Wraps a PositionBWA as a child row. Two values are equal exactly when they wrap the same
        /// object, which is what Contains and Remove in TextIdZuordnung rely on.
        /// </summary>
        public struct ZugeordneteZeile : IEquatable<ZugeordneteZeile>
        {
            readonly PositionBWA bwaZeile;
            readonly int hashCode;

            internal ZugeordneteZeile(PositionBWA bwaZeile)
            {
                this.bwaZeile = bwaZeile;
                // The hash comes from the wrapped object, so two values wrapping the same object
                // always share a hash, as Equals requires.
                hashCode = bwaZeile.GetHashCode();
            }

            [Browsable(false)]
            public UInt32 ID
            {
                get { return bwaZeile.ID; }
            }

            [DisplayName(" ")]
            public Image Art
            {
                get
                {
                    // Uses the same icons as the ZeilenArt image map of nzGrid, so a position
                    // looks the same in both grids.
                    switch (BwaZeile.ZeilenArt)
                    {
                        case BWAZeilenArt.Rechenzeile:
                            return Vallalia.StammdatenUI.Resources.rechenzeile;
                        case BWAZeilenArt.Textzeile:
                            return Vallalia.StammdatenUI.Resources.textzeile;
                        case BWAZeilenArt.Leerzeile:
                            return Vallalia.StammdatenUI.Resources.leerzeile;
                        default:
                            return null;
                    }
                }
            }

            public string Bezeichnung
            {
                get { return bwaZeile.Gliederungstext; }
            }

            [Browsable(false)]
            public PositionBWA BwaZeile
            {
                get { return bwaZeile; }
            }

            #region IEquatable<ZugeordneteZeile> Members

            public override int GetHashCode()
            {
                return hashCode;
            }

            public override bool Equals(object obj)
            {
                return (obj is ZugeordneteZeile) && Equals((ZugeordneteZeile)obj);
            }

            public bool Equals(ZugeordneteZeile other)
            {
                // Identity, not field values, decides equality, so two distinct positions with
                // identical data remain separate rows.
                return Object.ReferenceEquals(bwaZeile, other.bwaZeile);
            }
            #endregion IEquatable<ZugeordneteZeile> Members
        }

        #endregion SubClasses
    }
}
