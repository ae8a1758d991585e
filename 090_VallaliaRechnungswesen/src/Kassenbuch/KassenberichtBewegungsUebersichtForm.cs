/*
 * Shows the movements of one cash report in a read-only grid and reports the selected movement to
 * the management object. When the form is first shown, columns are hidden according to the
 * settings and then one row is added per movement. Each row keeps its movement as user data in
 * column 0, which is how the selection and hover handlers find it again. Selecting a row turns its
 * movement into a booking and raises the management's change notification. The init flag stops
 * that handler from running while rows are being filled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    internal class KassenberichtBewegungsUebersichtForm : PositionedForm
    {
        private KasseBaseManagement management;

        private KassenBericht kassenbericht;
        private List<KassenBerichtBewegung> bewegungen;

        /// <summary>
        /// True only while ListBewegung is adding and filling a row, so that grid_RowColChange
        /// ignores row changes caused by the grid itself.
        /// </summary>
        private bool init;

        public KassenberichtBewegungsUebersichtForm(KasseBaseManagement management,
                                                    KassenBericht kassenbericht,
                                                    List<KassenBerichtBewegung> bewegungen)
        {
            InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            this.management = management;

            this.kassenbericht = kassenbericht;
            this.bewegungen = bewegungen;

            init = false;
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Columns are hidden before rows are listed, so that AutoSizeCols in ListBewegungen
            // sizes only the visible columns.
            BelegenForm();

            ListBewegungen();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Row 0 is the header, so it is never reported; any data row has its stored movement
        /// passed to UpdateBewegung.
        /// </summary>
        private void grid_RowColChange(object sender, EventArgs e)
        {
            if (grid.Row > 0 && !this.init)
            {
                KassenBerichtBewegung bewegung = new KassenBerichtBewegung();
                if (grid.Row > 0)
                {
                    bewegung = (KassenBerichtBewegung)grid.GetUserData(grid.Row, 0);
                }

                UpdateBewegung(bewegung);
            } 
        }
        /// <summary>
        /// The tooltip is cleared first, so the header, an empty row or an unmapped column shows
        /// nothing. Columns 3 to 6 map to tax key, counter account, cost centre and cost unit;
        /// other columns keep the empty pair.
        /// </summary>
        private void grid_MouseHoverCell(object sender, EventArgs e)
        {
            int row = grid.MouseRow;
            int col = grid.MouseCol;
            toolTip1.SetToolTip(grid, "");
            if (row > 0)
            {
                string[] item = { "", "" };

                KassenBerichtBewegung bewegung = (KassenBerichtBewegung)grid.GetUserData(row, 0);
                if (bewegung != null)
                {
                    if (col == 3)
                    {
                        item = management.GetSteuerschluesselFuerAnzeige(bewegung.SteuerschluesselId);
                    }
                    else if (col == 4)
                    {
                        item = management.GetKontoFuerAnzeige(bewegung.GegenkontoId);
                    }
                    else if (col == 5)
                    {
                        item = management.GetSolmerexKtrFuerAnzeige(bewegung.KostenstelleId, false);
                    }
                    else if (col == 6)
                    {
                        item = management.GetSolmerexKtrFuerAnzeige(bewegung.KostentraegerId, true);
                    }
                    // A tooltip appears only when the looked-up code is neither empty nor "0".
                    if (!string.IsNullOrEmpty(item[0]) && item[0] != "0")
                    {
                        toolTip1.SetToolTip(grid, item[0] + " " + item[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Setting the count to 1 keeps only the header row. Every movement is inserted at index 1,
        /// so the list ends up reversed: movements A, B, C appear as rows C, B, A.
        /// </summary>
        private void ListBewegungen()
        {
            grid.Rows.Count = 1;

            foreach (KassenBerichtBewegung bewegung in bewegungen)
            {
                ListBewegung(bewegung, 1);
            }

            if (grid.Rows.Count > 1)
            {
                grid.AutoSizeCols();
                grid.Row = 1;
                // The handler is also called directly, so the movement in the top row is reported
                // once the list is loaded.
                grid_RowColChange(new Object(), new EventArgs());
            }
        }
        /// <summary>
        /// The date column shows the report date, not a per-movement date. Withdrawals and
        /// transfers are marked "A" and all other kinds "E". Only the code part of each lookup is
        /// stored; the text part is used only for the tooltip.
        /// </summary>
        private void ListBewegung(KassenBerichtBewegung _bewegung, int idx)
        {
            this.init = true;
            grid.AddItem(kassenbericht.Datum.ToString("dd.MM."), idx);

            grid.SetData(idx, 1, _bewegung.Betrag);

            if (_bewegung.Art == KassenberichtBewegung.Barentnahmen || _bewegung.Art == KassenberichtBewegung.Umbuchung)
            {
                grid.SetData(idx, 2, "A");
            }
            else
            {
                grid.SetData(idx, 2, "E");
            }

            string[] item = management.GetSteuerschluesselFuerAnzeige(_bewegung.SteuerschluesselId);
            grid.SetData(idx, 3, System.Convert.ToInt16(item[0]));
            item = management.GetKontoFuerAnzeige(_bewegung.GegenkontoId);
            grid.SetData(idx, 4, item[0]);
            item = management.GetSolmerexKtrFuerAnzeige(_bewegung.KostenstelleId, false);
            grid.SetData(idx, 5, item[0]);
            item = management.GetSolmerexKtrFuerAnzeige(_bewegung.KostentraegerId, true);
            grid.SetData(idx, 6, item[0]);
            grid.SetData(idx, 7, _bewegung.Bewegungstext);

            // The FiBu check comes first. With DatumInFibuBis on the 31st, DatumEndgueltigBis on
            // the 15th and a report dated the 10th, the row gets "InFibu", not "Endgueltig".
            if (management.DatumInFibuBis >= kassenbericht.Datum)
            {
                CellRange cr = grid.GetCellRange(idx, 0, idx, grid.Cols.Count - 1);
                cr.Style = grid.Styles["InFibu"];
            }
            else if (management.DatumEndgueltigBis >= kassenbericht.Datum)
            {
                CellRange cr = grid.GetCellRange(idx, 0, idx, grid.Cols.Count - 1);
                cr.Style = grid.Styles["Endgueltig"];
            }
            // The movement is attached after the cells are filled; the hover and selection
            // handlers read it back from here.
            grid.SetUserData(idx, 0, _bewegung);

            this.init = false;
        }

        /// <summary>
        /// The tax-key and account columns are hidden together when accounts are switched off.
        /// </summary>
        private void BelegenForm()
        {
            if (!management.Einstellungen.MitKonten)
            {
                grid.Cols["StSchl"].Visible = false;
                grid.Cols["Konto"].Visible = false;
            }
            if (!management.Einstellungen.MitKostenstellen)
            {
                grid.Cols["Solmerex"].Visible = false;
            }
            if (!management.EinstellungenMitKostentraeger)
            {
                grid.Cols["Ktr"].Visible = false;
            }
        }

        private void UpdateBewegung(KassenBerichtBewegung _bewegung)
        {
            // The booking is built with the report's date, which matches the date shown in column
            // 0.
            KassenBuchung buchung = management.ConvertBewegung(kassenbericht.Datum, _bewegung);

            management.OnBuchungChanged(buchung);
        }




        #region Controls

        private StatusStrip statusStrip1;

        private ProfessionalFlexGrid grid;

        /// <summary>
        /// It is created with the components container, so Dispose releases it through that
        /// container.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;

        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KassenberichtBewegungsUebersichtForm));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new System.Drawing.Point(0, 240);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(473, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // grid
            // 
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowSort = false;
            this.grid.Size = new System.Drawing.Size(473, 240);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 6;
            this.grid.Tree.Column = 1;
            this.grid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
            this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
            // 
            // KassenberichtBewegungsUebersichtForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(473, 262);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.statusStrip1);
            this.Name = "KassenberichtBewegungsUebersichtForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Kassenberichtbewegungen";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
