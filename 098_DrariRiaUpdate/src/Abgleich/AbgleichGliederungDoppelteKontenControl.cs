/*
 * A WinForms control that lists a package's outline positions which share accounts with other
 * positions, shown as a two-level tree in a flex grid. Display walks the package's positions in
 * order. It adds a top-level row for each position found in the given dictionary, then a child row
 * for each related position with its shared accounts. Each group of rows gets one of two
 * alternating styles built in the constructor. Double-clicking any row that carries a position
 * raises JumpToPosition with that position's Position value.
 */
using Vallalia.Common.Controls;
using DrariRia.Update.Abgleich.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DrariRia.Update.Abgleich
{
    /// <summary>
    /// Zeigt Gliederungspositionen an die doppelte Konten enthalten.
    /// </summary>
    internal class AbgleichGliederungDoppelteKontenControl : UserControl
    {
        private readonly C1.Win.C1FlexGrid.Column colPosition1;
        private readonly C1.Win.C1FlexGrid.Column colPosition2;
        private readonly C1.Win.C1FlexGrid.Column colKonten;
        private readonly C1.Win.C1FlexGrid.CellStyle styleNormal1;
        private readonly C1.Win.C1FlexGrid.CellStyle styleNormal2;
        private IContainer components;
        private ProfessionalFlexGrid grid;

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn zu einer Position gesprungen werden soll
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn zu einer Position gesprungen werden soll")]
        public event EventHandler<JumpToPositionEventArgs> JumpToPosition;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public AbgleichGliederungDoppelteKontenControl()
        {
            this.InitializeComponent();

            // Columns are looked up by name in the layout loaded by InitializeComponent, so that
            // call must come first and these names must match that layout.
            this.colPosition1 = this.grid.Cols["Position1"];
            this.colPosition2 = this.grid.Cols["Position2"];
            this.colKonten = this.grid.Cols["Konten"];

            // Both colours are fetched once and kept in two named styles, and groups of rows
            // alternate between them.
            AbgleichGliederungManagement.GetAlternateColors(out Color colorAlternateGray, out Color colorAlternateYellow);

            this.styleNormal1 = this.grid.Styles.Add("PosStyleNormal1", this.grid.Styles.Normal);
            this.styleNormal1.DefinedElements &= ~C1.Win.C1FlexGrid.StyleElementFlags.Lines; // also remove border lines to boost performance
            this.styleNormal1.ForeColor = Color.Black;
            this.styleNormal1.BackColor = colorAlternateGray;

            this.styleNormal2 = this.grid.Styles.Add("PosStyleNormal2", this.grid.Styles.Normal);
            this.styleNormal2.DefinedElements &= ~C1.Win.C1FlexGrid.StyleElementFlags.Lines; // also remove border lines to boost performance
            this.styleNormal2.ForeColor = Color.Black;
            this.styleNormal2.BackColor = colorAlternateYellow;
        }

        /// <summary>
        /// Loescht die Anzeige.
        /// </summary>
        internal void ClearView()
        {
            // Setting the count back to the number of fixed rows drops every data row but keeps
            // the header, which is the single row set in InitializeComponent.
            this.grid.Rows.Count = this.grid.Rows.Fixed;
        }

        /// <summary>
        /// Anzeige aktualisieren.
        /// </summary>
        internal void Display(PackageGliederung package, Dictionary<PackageGliederungPosition, Dictionary<PackageGliederungPosition, string[]>> doppelte)
        {
            if (package == null)
            {
                throw new ArgumentNullException("package");
            }
            if (doppelte == null)
            {
                throw new ArgumentNullException("doppelte");
            }

            // The caller's Redraw state is saved so that a call made while redraw is already off
            // does not switch it back on in the finally block.
            var redraw = this.grid.Redraw;
            if (this.grid.Redraw)
            {
                this.grid.Redraw = false;
            }
            try
            {
                this.ClearView();

                // Because odd flips before each group, the first group is drawn with styleNormal1
                // (gray) and the second with styleNormal2 (yellow), and so on.
                var odd = true;
                foreach (var p in package.Positionen)
                {
                    // Positions missing from the dictionary are skipped, so the order of groups
                    // follows package.Positionen rather than the dictionary's order.
                    if (doppelte.TryGetValue(p, out var dict))
                    {
                        odd = !odd;

                        var row = this.grid.Rows.Add();
                        row.IsNode = true;
                        row.Node.Level = 0;
                        row.UserData = p;
                        row.Style = odd ? this.styleNormal2 : this.styleNormal1;
                        row[this.colPosition1.Index] = p.Nummer;

                        // Child rows reuse the parent's style so that each group reads as one
                        // coloured block, and they appear in the inner dictionary's key order.
                        foreach (var d in dict.Keys)
                        {
                            var row2 = this.grid.Rows.Add();
                            row2.IsNode = true;
                            row2.Node.Level = 1;
                            row2.UserData = d;
                            row2.Style = odd ? this.styleNormal2 : this.styleNormal1;
                            row2[this.colPosition2.Index] = d.Nummer;
                            // For example, the accounts {"a", "b"} are shown as "a, b".
                            row2[this.colKonten.Index] = string.Join(", ", dict[d]);
                        }
                    }
                }

            }
            finally
            {
                if (this.grid.Redraw != redraw)
                {
                    this.grid.Redraw = redraw;
                }
            }
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // A negative index means the double-click did not land on a cell, and the check below
            // ignores it.
            var row = this.grid.MouseRow;
            var col = this.grid.MouseCol;

            if (row < 0 || col < 0)
            {
                return;
            }
            // Parent and child rows both hold a position in UserData, so either level can trigger
            // a jump, while the header row holds none and does nothing.
            if (this.grid.Rows[row].UserData is PackageGliederungPosition bew)
            {
                this.OnJumpToPosition(new JumpToPositionEventArgs(bew.Position));
            }
        }

        /// <summary>
        /// Löst das JumpToPosition-Ereignis aus.
        /// </summary>
        protected virtual void OnJumpToPosition(JumpToPositionEventArgs e)
        {
            this.JumpToPosition?.Invoke(this, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing) // release managed resources
            {
                // Clearing the rows releases the positions that are still referenced from the
                // rows' UserData.
                this.ClearView();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbgleichGliederungDoppelteKontenControl));
            this.grid = new ProfessionalFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.Size = new System.Drawing.Size(440, 152);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.grid.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            // 
            // AbgleichGliederungDoppelteKontenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Name = "AbgleichGliederungDoppelteKontenControl";
            this.Size = new System.Drawing.Size(440, 152);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
