/*
 * Shows Firma records in an object grid and raises a debounced event when the selection changes.
 * The grid is bound to a BindingSource that sorts by Nummer over a BindingListView. Display builds
 * a ManagerPool from the drive and connection, loads firms through FirmaManager, passes them
 * through ForCurrentUser and clears the selection. Deleted firms are hidden or shown by the grid's
 * ShowDeleted setting, not by a list filter. SelectionChanged uses the same 300 ms timer and
 * displayList flag as FachbereicheControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Util;
using Vallalia.Common;
using Vallalia.ComponentModel.Design;
using Vallalia.Data;
using C1.Win.C1FlexGrid;
using Vallalia;

namespace DrariRia.Controls
{
    /// <summary>
    /// Steuerelement für Anzeige / Auswahl von <see cref="T:DrariRia.Firma" />.
    /// </summary>
    [Description("Steuerelement für Anzeige / Auswahl von Firmen")]
    public class FirmenControl : UserControl
    {
        /// <summary>
        /// Underlying list of firms. The grid reaches it only through bindingSource, which adds the
        /// sorting.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<Firma> bindList;
        /// <summary>
        /// True only while Display runs; selectionTimer_Tick checks it before raising
        /// SelectionChanged.
        /// </summary>
        private bool displayList;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirmenControl"/> class.
        /// </summary>
        public FirmenControl()
        {
            InitializeComponent();
            bindList = new Vallalia.ComponentModel.BindingListView<Firma>();
            // Replaces the designer's typeof(Firma) data source with the live list, then sorts the
            // view by the Nummer property.
            bindingSource.DataSource = bindList;
            bindingSource.Sort = "Nummer";
        }

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn eine Firma selektiert wird
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn eine Firma selektiert wird")]
        public event EventHandler SelectionChanged;

        /// <inheritdoc />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool Focused
        {
            get
            {
                if (base.Focused)
                {
                    return true;
                }

                // Focus normally sits on the embedded grid, so it is checked in addition to the
                // control itself.
                if (firmGrid.Focused)
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Liefert die Firma die zur gegebenen Zelle im Control gehört, oder <see langword="null"/> falls keine existiert.
        /// </summary>
        /// <value>Die Firma, die zu dieser Zelle gehört oder <see langword="null"/>, falls keine Firma zugeordnet ist.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Firma MouseFirma
        {
            get
            {
                if (firmGrid.MouseRow > -1)
                {
                    // Rows are bound to Firma objects directly. Rows without a Firma, such as the
                    // header row, give null through the cast.
                    return firmGrid.Rows[firmGrid.MouseRow].DataSource as Firma;
                }
                return null;
            }
        }
        /// <summary>
        /// Liefert die aktuell im Grid ausgewählte Firma.
        /// </summary>
        /// <value>Die Firma, die im Kopfbogen-Grid ausgewählt ist, <see langword="null"/>, falls keine Firma ausgewählt ist.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Firma SelectedFirma
        {
            get
            {
                if (firmGrid.Row > -1)
                {
                    // Row is -1 when nothing is selected, for example right after Display.
                    return firmGrid.Rows[firmGrid.Row].DataSource as Firma;
                }
                return null;
            }
        }

        /// <summary>
        /// Liefert oder setzt den Id der im Grid aktuell selektierten Firma.
        /// </summary>
        /// <value>Id der aktuell selektierten Firma, oder <c>0</c> falls keine
        /// Firma selektiert ist.</value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public long SelectedFirmaId
        {
            get { return SelectedFirma == null ? 0 : SelectedFirma.Id; }
            set
            {
                var found = false;
                // Zero or negative ids clear the selection, and so does an id with no matching
                // row. Otherwise the first row whose Firma.Id matches is selected and shown,
                // keeping the current column.
                if (value > 0)
                {
                    foreach (Row row in firmGrid.Rows)
                    {
                        var item = row.DataSource as Firma;
                        if (item != null && item.Id == value)
                        {
                            firmGrid.Select(row.Index, firmGrid.Col, true);
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    firmGrid.Select(-1, -1);
                }
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob auch gelöschte <see cref="T:DrariRia.Firma" />
        /// angezeigt werden sollen.
        /// </summary>
        [Description("Ob Gelöschte Firmen auch mit angezeigt werden sollen")]
        [DefaultValue(false)]
        public bool IncludeDeleted
        {
            get
            {
                // No local state: the value lives entirely in the grid's ShowDeleted setting.
                return firmGrid.ShowDeleted;
            }
            set
            {
                firmGrid.ShowDeleted = value;
            }
        }

        internal Vallalia.ComponentModel.BindingListView<Firma> BindList
        {
            get { return bindList; }
        }

        /// <summary>
        /// Stellt das Grid auf den Stiel der Zentralen Stammdatenverwaltung
        /// </summary>
        public void SetStyleStamm()
        {
            // Only the SubTotal0, Normal and EmptyArea styles are recolored; SetStyleNormal
            // reverts the same three.
            firmGrid.Styles["SubTotal0"].BackColor = VallaliaColorTable.StammHeadlineBackColor;
            firmGrid.Styles["SubTotal0"].ForeColor = VallaliaColorTable.StammHeadlineForeColor;
            firmGrid.Styles["Normal"].BackColor = VallaliaColorTable.StammBackColor;
            firmGrid.Styles["Normal"].ForeColor = VallaliaColorTable.StammForeColor;
            firmGrid.Styles["EmptyArea"].BackColor = VallaliaColorTable.StammBackColor;
            firmGrid.Styles["EmptyArea"].ForeColor = VallaliaColorTable.StammForeColor;
        }

        /// <summary>
        /// Resets the style normal.
        /// </summary>
        public void SetStyleNormal()
        {
            // Resets the three styles to the system window colors rather than to the resource
            // style settings.
            firmGrid.Styles["SubTotal0"].BackColor = SystemColors.Window;
            firmGrid.Styles["SubTotal0"].ForeColor = SystemColors.WindowText;
            firmGrid.Styles["Normal"].BackColor = SystemColors.Window;
            firmGrid.Styles["Normal"].ForeColor = SystemColors.WindowText;
            firmGrid.Styles["EmptyArea"].BackColor = SystemColors.Window;
            firmGrid.Styles["EmptyArea"].ForeColor = SystemColors.WindowText;
        }

        /// <summary>
        /// Lädt die Firmen für die gegebenen Mandanten / Kanzlei.
        /// </summary>
        /// <param name="laufwerk">Laufwerk der Kanzlei-Datenbank.</param>
        /// <param name="connection">Die Datenbankverbindung.</param>
        public void Display(string laufwerk, VallaliaDbConnection connection)
        {
            // Only the drive is checked here; the connection is passed straight to ManagerPool.
            if (String.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            }

            // Set before the list is cleared so that selection changes from the reload do not
            // raise SelectionChanged.
            displayList = true;
            try
            {
                // Unlike FachbereicheControl, list notifications stay on, so the grid follows each
                // change as it happens.
                bindList.RemoveFilter();
                bindList.Clear();
                // The pool is disposed after loading. The manager comes from the pool and is not
                // disposed separately here.
                using (ManagerPool pool = new ManagerPool(laufwerk, connection))
                {
                    var firmMan = pool.GetManager<FirmaManager>();
                    // LoadFirmen(true) is passed through ForCurrentUser with the same drive before
                    // the result is added in one call.
                    bindList.AddRange(firmMan.LoadFirmen(true).ForCurrentUser(laufwerk));
                }
                // After a reload the grid starts with no row selected.
                firmGrid.Select(-1, -1);
            }
            finally
            {
                // Cleared in finally so that a failed load does not suppress later selection
                // events.
                displayList = false;
            }
        }

        /// <summary>
        /// Aktualisiert die Liste
        /// </summary>
        public void ResetList()
        {
            // false means only the values are refreshed; the list schema is treated as unchanged.
            bindingSource.ResetBindings(false);
        }

        /// <summary>
        /// Ruft ab oder legt fest, wie die Ränder des Kontrolls angezeigt werden.
        /// </summary>
        [DefaultValue(typeof(C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum), "XpThemes")]
        public C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum BorderStyle
        {
            // Forwards to the grid, because the grid fills the control and draws the visible
            // border.
            get { return firmGrid.BorderStyle; }
            set { firmGrid.BorderStyle = value; }
        }

        #region EventHandler
        private void selectionTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each burst of selection changes produce at most one event.
            selectionTimer.Stop();
            if (!displayList)
            {
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        private void firmGrid_DoubleClick(object sender, EventArgs e)
        {
            // Grid double clicks are forwarded as the control's own DoubleClick and
            // MouseDoubleClick events.
            this.OnDoubleClick(e);
        }

        private void firmGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void firmGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Every selection change restarts the 300 ms countdown, so SelectionChanged fires 300
            // ms after the last change.
            selectionTimer.Stop();
            selectionTimer.Start();
        }

        /// <summary>
        /// Löst das <see cref="E:SelectionChanged"/>-Ereignis mit den übergebenen Argumenten und Daten aus.
        /// </summary>
        /// <param name="e">Ein <see cref="T:System.EventArgs"/>, welches die Ereignisdaten enthält.</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call.
            var handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Vallalia.ComponentModel.Design.BaseObjectGrid firmGrid;
        private System.Windows.Forms.Timer selectionTimer;
        private System.Windows.Forms.BindingSource bindingSource;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns selectionTimer and bindingSource, so both are disposed with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmenControl));
            this.selectionTimer = new System.Windows.Forms.Timer(this.components);
            this.firmGrid = new Vallalia.ComponentModel.Design.BaseObjectGrid();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.firmGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // selectionTimer
            // 
            this.selectionTimer.Interval = 300;
            this.selectionTimer.Tick += new System.EventHandler(this.selectionTimer_Tick);
            // 
            // firmGrid
            // 
            this.firmGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.firmGrid.AllowEditing = false;
            this.firmGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.firmGrid.AutoGenerateColumns = false;
            this.firmGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.firmGrid.ColumnInfo = resources.GetString("firmGrid.ColumnInfo");
            this.firmGrid.DataSource = this.bindingSource;
            this.firmGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.firmGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.firmGrid.ExtendLastCol = true;
            this.firmGrid.Location = new System.Drawing.Point(0, 0);
            this.firmGrid.Name = "firmGrid";
            this.firmGrid.ReselectWithRightMouse = true;
            this.firmGrid.Rows.Count = 1;
            this.firmGrid.Rows.DefaultSize = 17;
            this.firmGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.firmGrid.Size = new System.Drawing.Size(541, 332);
            this.firmGrid.StyleInfo = resources.GetString("firmGrid.StyleInfo");
            this.firmGrid.TabIndex = 2;
            this.firmGrid.Tree.Column = 0;
            this.firmGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.firmGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.firmGrid_AfterSelChange);
            this.firmGrid.DoubleClick += new System.EventHandler(this.firmGrid_DoubleClick);
            this.firmGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.firmGrid_MouseDoubleClick);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Firma);
            // 
            // FirmenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.firmGrid);
            this.Name = "FirmenControl";
            this.Size = new System.Drawing.Size(541, 332);
            ((System.ComponentModel.ISupportInitialize)(this.firmGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
