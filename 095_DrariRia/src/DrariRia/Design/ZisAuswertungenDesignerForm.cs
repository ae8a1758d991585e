/*
 * Edits a list of evaluations and the ordered columns of whichever evaluation is selected. When
 * the form is shown, the evaluations are loaded through KundeninfoAuswertungManager into a
 * BindingListView that feeds auswertungenGrid. Selecting a row loads that evaluation's columns on
 * first use and rebuilds auswertungColsGrid, with each grid row holding its column object in
 * UserData. Adding, changing, removing or moving a column changes the selected evaluation's Cols
 * in memory and then rebuilds the grid. The manager writes anything only in Save, which also
 * deletes the stored evaluations collected in delAuswertungen.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Security;
using DrariRia.Controls.Edit;
using vallalia.appstatistics;

namespace DrariRia.Design
{
    /// <summary>
    /// Designer-Formular zur Bearbeitung von Kundeninfo-Auswertungen
    /// </summary>
    internal partial class ZisAuswertungenDesignerForm : System.Windows.Forms.Form
    {
        private readonly string laufwerk;
        /// <summary>
        /// Stays null until OnShown calls LoadAndBindAuswertungen, so adding or saving evaluations
        /// relies on the form having been shown first.
        /// </summary>
        private BindingListView<KundeninfoAuswertung> auswertungen;
        /// <summary>
        /// Grid column indices looked up once in the constructor from the column names "Spalte" and
        /// "Summenanzeige"; every cell read and write in this form uses them.
        /// </summary>
        private readonly int colWerteSpalte;
        private readonly int colSumme;
        /// <summary>
        /// Removed evaluations that already exist in storage; they are deleted only when Save runs,
        /// so Cancel leaves storage unchanged.
        /// </summary>
        private List<KundeninfoAuswertung> delAuswertungen;
        /// <summary>
        /// Last value picked in the add dialog, offered as the preselection the next time a column
        /// is added.
        /// </summary>
        private KundeninfoWert lastSelectedValue;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="laufwerk"></param>
        public ZisAuswertungenDesignerForm(string laufwerk)
        {
            InitializeComponent();
            this.laufwerk = laufwerk;
            // Must come after InitializeComponent, because the named columns exist only once the
            // designer's ColumnInfo resource has been applied.
            this.colWerteSpalte = auswertungColsGrid.Cols["Spalte"].Index;
            this.colSumme = auswertungColsGrid.Cols["Summenanzeige"].Index;
            delAuswertungen = new List<KundeninfoAuswertung>();
        }

        /// <summary>
        /// Anzeige der ausgewählten Auswertung
        /// </summary>
        private KundeninfoAuswertung SelectedAuswertung
        {
            get
            {
                // Row is -1 when nothing is selected; the as-cast also returns null for a row that
                // is not bound to an evaluation.
                if (auswertungenGrid.Row > -1)
                {
                    return auswertungenGrid.Rows[auswertungenGrid.Row].DataSource as KundeninfoAuswertung;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Anzeige der ausgewählten Auswertungsspalte
        /// </summary>
        private KundeninfoAuswertungSpalte SelectedAuswertungCol
        {
            get
            {
                if (auswertungColsGrid.Row > -1)
                {
                    // UserData is filled by DisplayAuswertungCols, so this works only on rows
                    // created by that rebuild, not through data binding.
                    return auswertungColsGrid.Rows[auswertungColsGrid.Row].UserData as KundeninfoAuswertungSpalte;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Aktions ausgeführt werden, wenn das Fenster sichtbar wird
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // Usage statistics are recorded only in intranet mode. Without an authenticated user
            // no statistics are recorded.
            if (AuthContext.Mode == AuthenticationMode.Intranet)
            {
                IAccount user = AuthContext.GetAuthenticatedUser(this.laufwerk, true);
                if (user != null)
                    vallalia.appstatistics.Statistics.Instance.Collect(this.laufwerk, 24101, (uint)user.SBNummer, 1);
            }
            // Loading must come first so the grid has rows; if no row is selected,
            // DisplayAuswertungCols returns without doing anything.
            LoadAndBindAuswertungen();
            DisplayAuswertungCols(this.SelectedAuswertung);
        }

        private void LoadAndBindAuswertungen()
        {
            using (KundeninfoAuswertungManager manager = new KundeninfoAuswertungManager(laufwerk))
            {
                List<KundeninfoAuswertung> result = manager.LoadAuswertungen<KundeninfoAuswertung>();
                // The manager is disposed right after loading; from then on the list is edited
                // only in memory until Save.
                this.auswertungen = new BindingListView<KundeninfoAuswertung>(result);
            }
            auswertungenBindingSource.DataSource = auswertungen;
        }

        private void DisplayAuswertungCols(KundeninfoAuswertung auswertung)
        {
            if (auswertung == null) return;
            // Columns are fetched once per evaluation; later rebuilds use the in-memory Cols, so
            // unsaved column edits survive switching between evaluations.
            if (!auswertung.ColsLoaded)
            {
                using (KundeninfoAuswertungManager manager = new KundeninfoAuswertungManager(laufwerk))
                {
                    manager.LoadCols(auswertung);
                }
            }
            // Points the name text box and its error provider at this evaluation.
            auswertungBindingSource.DataSource = auswertung;
            auswertungColsGrid.Redraw = false;
            // Cutting the count back to the fixed rows removes all data rows but keeps the header;
            // Redraw is off so the grid does not repaint for every row added.
            auswertungColsGrid.Rows.Count = auswertungColsGrid.Rows.Fixed;
            foreach (KundeninfoAuswertungSpalte col in auswertung.Cols)
            {
                C1.Win.C1FlexGrid.Row row = auswertungColsGrid.Rows.Add();
                row[colWerteSpalte] = col.Wert.Bezeichnung;
                row[colSumme] = col.Summenanzeige;
                // The column object is kept on the row so that selection, edit and move handlers
                // can map a grid row back to its KundeninfoAuswertungSpalte.
                row.UserData = col;
            }
            auswertungColsGrid.Redraw = true;
            // Widths are recalculated after each rebuild, since a new row set may change the
            // client area.
            AdjustColumnSize();
        }

        private void AddAuswertung()
        {
            // The new item goes straight into the bound list; its row is then found by reference
            // and selected, and focus moves to the name field.
            KundeninfoAuswertung auswertung = auswertungen.AddNew();
            SelectAuswert(auswertung);
            this.bezeichnungTextBox.Focus();
        }

        private void RemoveAuswertung(KundeninfoAuswertung auswertung)
        {
            // Only evaluations with a positive Id are queued for deletion; one with no stored
            // record is simply dropped from the list.
            if (auswertung.Id > 0) delAuswertungen.Add(auswertung);
            auswertungen.Remove(auswertung);
        }

        private void SelectAuswert(KundeninfoAuswertung auswertung)
        {
            // Compares by reference and checks every row, selecting each row that holds the given
            // evaluation.
            foreach (Row row in this.auswertungenGrid.Rows)
            {
                KundeninfoAuswertung rowAusw = row.DataSource as KundeninfoAuswertung;
                if (rowAusw != null && rowAusw == auswertung)
                {
                    this.auswertungenGrid.Select(row.Index, 0, true);
                }
            }
        }

        private void SelectCol(KundeninfoAuswertungSpalte col)
        {
            foreach (Row row in this.auswertungColsGrid.Rows)
            {
                KundeninfoAuswertungSpalte rowCol = row.UserData as KundeninfoAuswertungSpalte;
                if (rowCol != null && rowCol == col)
                {
                    this.auswertungColsGrid.Select(row.Index, 0, true);
                }
            }
        }

        private void AddNewCol(KundeninfoAuswertung auswertung)
        {
            if (auswertung != null)
            {
                KundeninfoWert kundeninfowert = lastSelectedValue;
                // The dialog gets the preselected value by ref and hands back the chosen one; a
                // column is added only when it returns true with a non-null value.
                if (Selector.ShowDialogZisWertAuswahl(this, this.laufwerk, ref kundeninfowert, "Auswahl eines ZIS-Wertefelds"))
                {
                    if (kundeninfowert != null)
                    {
                        auswertung.Cols.AddNew(kundeninfowert);
                        this.DisplayAuswertungCols(auswertung);
                        // Updated only after a successful add, so a cancelled dialog keeps the
                        // previous preselection.
                        lastSelectedValue = kundeninfowert;
                    }
                }
            }
        }

        private void EditColValue(KundeninfoAuswertungSpalte col)
        {

            KundeninfoAuswertung auswertung = this.SelectedAuswertung;
            if (auswertung != null)
            {
                KundeninfoWert kundeninfowert = col.Wert;
                if (Selector.ShowDialogZisWertAuswahl(this, this.laufwerk, ref kundeninfowert, "Auswahl eines ZIS-Wertefelds"))
                {
                    if (kundeninfowert != null)
                    {
                        // The value is replaced only when the chosen Id differs, but the grid is
                        // rebuilt in either case.
                        if (kundeninfowert != null && kundeninfowert.Id != col.WertId)
                            col.Wert = kundeninfowert;
                        DisplayAuswertungCols(auswertung);
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt die im Designer ausgewählte Spalte.
        /// </summary>
        private void RemoveCol(KundeninfoAuswertungSpalte col)
        {
            KundeninfoAuswertung auswertung = this.SelectedAuswertung;
            if (auswertung != null && col != null)
            {
                // Works on the evaluation selected in the left grid, not on any parent stored in
                // the column.
                auswertung.Cols.Remove(col);
                DisplayAuswertungCols(auswertung);
            }
        }

        private void MoveColUp(KundeninfoAuswertungSpalte col)
        {
            KundeninfoAuswertung auswertung = this.SelectedAuswertung;
            if (auswertung != null)
            {
                // The grid is rebuilt only when ItemMoveUp reports a move; the rebuild clears the
                // selection, so SelectCol reselects the moved column.
                if (auswertung.Cols.ItemMoveUp(col))
                {
                    DisplayAuswertungCols(auswertung);
                    SelectCol(col);
                }
            }
        }

        private void MoveColDown(KundeninfoAuswertungSpalte col)
        {
            KundeninfoAuswertung auswertung = this.SelectedAuswertung;
            if (auswertung != null)
            {
                // Same pattern as MoveColUp: rebuild and reselect only when ItemMoveDown reports a
                // move.
                if (auswertung.Cols.ItemMoveDown(col))
                {
                    DisplayAuswertungCols(auswertung);
                    SelectCol(col);
                }
            }
        }

        private void Save()
        {
            foreach (KundeninfoAuswertung auswertung in auswertungen)
            {
                // The first evaluation with a non-empty Error stops the whole save before anything
                // is written, so a partial save cannot happen.
                if (!String.IsNullOrEmpty(auswertung.Error))
                {
                    MessageBox.Show(this, "Bitte überprüfen Sie Ihre Angaben!", "Fehlende Angaben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            using (KundeninfoAuswertungManager manager = new KundeninfoAuswertungManager(laufwerk))
            {
                // All remaining evaluations are saved before the queued deletions run; setting
                // DialogResult then closes the modal form.
                manager.Save(auswertungen);
                if (delAuswertungen.Count > 0) manager.Remove(delAuswertungen);
            }
            this.DialogResult = DialogResult.OK;
        }

        #region Events Toolstrip and Buttons
        private void newAuswertungStripBn_Click(object sender, EventArgs e)
        {
            AddAuswertung();
        }

        private void removeAuswertungStripBn_Click(object sender, EventArgs e)
        {
            if (this.SelectedAuswertung != null)
                RemoveAuswertung(this.SelectedAuswertung);
        }

        private void addColToolStripButton_Click(object sender, EventArgs e)
        {
            KundeninfoAuswertung auswertung = this.SelectedAuswertung;
            if (auswertung != null)
                AddNewCol(auswertung);
        }

        private void auswertungenGrid_SelChange(object sender, EventArgs e)
        {
            KundeninfoAuswertung auswertung = this.SelectedAuswertung;
            if (auswertung != null)
            {
                this.DisplayAuswertungCols(auswertung);
            }
        }

        /// <summary>
        /// Ruft RemoveCol mit der im Designer ausgewählten Spalte auf.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeColToolStripButton_Click(object sender, EventArgs e)
        {
            KundeninfoAuswertungSpalte col = this.SelectedAuswertungCol;
            this.RemoveCol(col);
        }

        private void auswertungColsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a double-click on the value column opens the value dialog; the summation
            // checkbox column is edited in place.
            if (auswertungColsGrid.Col == colWerteSpalte)
            {
                KundeninfoAuswertungSpalte col = this.SelectedAuswertungCol;
                if (col != null)
                    EditColValue(col);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            Save();
        }
        #endregion


        private void colMoveUpToolStripButton_Click(object sender, EventArgs e)
        {
            KundeninfoAuswertungSpalte col = this.SelectedAuswertungCol;
            if (col != null)
                this.MoveColUp(col);
        }

        private void colMoveDownToolStripButton_Click(object sender, EventArgs e)
        {
            KundeninfoAuswertungSpalte col = this.SelectedAuswertungCol;
            if (col != null)
                this.MoveColDown(col);
        }

        private void auswertungColsGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == colSumme)
                {
                    KundeninfoAuswertungSpalte col = auswertungColsGrid.Rows[e.Row].UserData as KundeninfoAuswertungSpalte;
                    if (col != null)
                    {
                        // Writes the checkbox state back to the column object, since the cells are
                        // filled by hand and not data-bound.
                        col.Summenanzeige = ((auswertungColsGrid.GetCellCheck(e.Row, e.Col) == CheckEnum.Checked) ? true : false);
                    }
                }
            }
        }

        /// <summary>
        /// Passt die Breite der Spalten an
        /// </summary>
        private void AdjustColumnSize()
        {
            if (this.auswertungColsGrid == null || this.auswertungColsGrid.Cols.Count == 0) return;
            
            // The summation column is fixed at 50 and the value column takes all remaining width,
            // with a floor of 200. Example: a client width of 482 with the other columns totalling
            // 70 gives the value column 412; at a width of 250 the result would be 180, so it is
            // set to 200 and the grid overflows horizontally.
            C1.Win.C1FlexGrid.Column col1 = this.auswertungColsGrid.Cols[this.colSumme];
            C1.Win.C1FlexGrid.Column col2 = this.auswertungColsGrid.Cols[this.colWerteSpalte];
            if (col1 == null || col2 == null) return;

            col1.WidthDisplay = 50;
            int minWidth = 0;
            // The sum covers every column except the value column, fixed columns included.
            foreach (C1.Win.C1FlexGrid.Column col in this.auswertungColsGrid.Cols)
            {
                if (col.Index != col2.Index)
                    minWidth += col.WidthDisplay;
            }
                
            if (this.auswertungColsGrid.ClientRectangle.Width - minWidth < 200)
                col2.WidthDisplay = 200;
            else
                col2.WidthDisplay = this.auswertungColsGrid.ClientRectangle.Width - minWidth;
        }

        private void auswertungColsGrid_SizeChanged(object sender, EventArgs e)
        {
            // Recalculates widths whenever the grid is resized.
            AdjustColumnSize();
        }

        private void auswertungColsGrid_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // Runs after any user column resize, so a manual width change to the value column is
            // overwritten straight away.
            AdjustColumnSize();
        }

        private void auswertungColsGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (e.Col == colSumme)
            {
                KundeninfoAuswertungSpalte col = auswertungColsGrid.Rows[e.Row].UserData as KundeninfoAuswertungSpalte;
                if (col != null && col.Wert != null)
                {
                    // Summation may be toggled only for numeric values; when Wert is null the edit
                    // is not cancelled.
                    if (col.Wert.Datentyp != Vallalia.KundeninfoDatentyp.Numerisch)
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Release the unmanaged resources used by the Form and optionally managed resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
