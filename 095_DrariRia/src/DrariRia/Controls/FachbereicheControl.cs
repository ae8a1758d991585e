/*
 * Shows Fachbereich records in a flex grid and lets the user pick one, or several through a
 * checkbox column. Each record is wrapped in a SelectableFachbereich, which carries the per-row
 * Selected flag. Display loads the records through FachbereichManager and keeps only those created
 * on or before the cutoff day. It sorts them by Nummer and refills the binding list while change
 * notifications are off, then SetFilter hides deleted entries unless IncludeDeleted is set. Grid
 * selection changes restart a 300 ms timer, and SelectionChanged is raised only when that timer
 * fires while no Display is running, so a quick run of changes produces one event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using Vallalia;
using Vallalia.Common;

namespace DrariRia.Controls
{
    /// <summary>
    /// Steuerelement für Anzeige / Auswahl von <see cref="T:DrariRia.Fachbereich"/>.
    /// </summary>
    [Description("Steuerelement für Anzeige / Auswahl von Fachbereichen")]
    public class FachbereicheControl : UserControl
    {
        /// <summary>
        /// Data source of the grid. Display refills it with wrappers and SetFilter narrows it; the
        /// grid rows map back to these items through Row.DataSource.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<SelectableFachbereich> bindList;

        /// <summary>
        /// Backing field of IncludeDeleted. It is read by SetFilter through the property.
        /// </summary>
        private bool includeDeleted;
        /// <summary>
        /// Checkbox column bound to SelectableFachbereich.Selected. It is shown only in
        /// multi-select mode.
        /// </summary>
        private readonly Column colSelected;
        /// <summary>
        /// True only while Display runs. selectionTimer_Tick checks it so that the reload itself
        /// does not raise SelectionChanged.
        /// </summary>
        private bool displayList;
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="T:DrariRia.Controls.FachbereicheControl"/> Klasse.
        /// </summary>
        public FachbereicheControl()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the grid and loads its column
            // layout from resources.
            this.colSelected = this.fachGrid.Cols["Selected"];
            bindList = new Vallalia.ComponentModel.BindingListView<SelectableFachbereich>();
            fachGrid.DataSource = bindList;
            // Starts in single-row mode, which also hides the Selected column through the property
            // setter.
            this.MultiSelect = false;
        }

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn ein Fachbereich selektiert wird
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn ein Fachbereich selektiert wird")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Ruft ab oder legt fest, ob Mehrfachauswahl möglich ist.
        /// </summary>
        /// <value><c>true</c> Mehrfachauswahl ist möglich; ansonsten, <c>false</c>.</value>
        [DefaultValue(false)]
        [Description("Legt fest ob Mehrfachauswahl möglich sein soll.")]
        public bool MultiSelect
        {
            // ListBox selection mode is what counts as multi-select; any other mode reads as
            // false.
            get { return this.fachGrid.SelectionMode == SelectionModeEnum.ListBox; }
            set
            {
                this.fachGrid.SelectionMode = value ? SelectionModeEnum.ListBox : SelectionModeEnum.Row;
                // The checkbox column is tied to the mode, so switching back to single select
                // hides it again.
                this.colSelected.Visible = value;
            }
        }
        /// <inheritdoc />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool Focused
        {
            get
            {
                // Focus usually sits on the embedded grid rather than the UserControl, so both are
                // checked.
                if (base.Focused)
                {
                    return true;
                }

                if (fachGrid.Focused)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Liefert den im Grid gerade unter dem Mauszeiger stehenden Fachbereich.
        /// </summary>
        /// <value>Der gerade unter dem cursor stehende Fachbereich, oder <see langword="null"/> falls 
        /// der Mauszeiger gerade über keinem Fachbereich steht.</value>
        public Fachbereich MouseFachbereich
        {
            get
            {
                var mouseRow = fachGrid.MouseRow;
                // MouseRow is negative when the pointer is not over any row.
                if (mouseRow < 0)
                {
                    return null;
                }
                // Rows that are not bound to a wrapper, such as the header row, fail the cast and
                // give null.
                var item =
                    fachGrid.Rows[mouseRow].DataSource as SelectableFachbereich;
                return item != null ? item.Fachbreich : null;
            }
        }

        /// <summary>
        /// Liefert den aktuell im Grid selektierten Fachbereich.
        /// </summary>
        /// <value>Der aktuell selektierte Fachbereich, oder <see langword="null"/> falls kein
        /// Fachbereich selektiert ist.</value>
        public Fachbereich SelectedFachbereich
        {
            get
            {
                // Row is -1 after Select(-1, -1), for example right after Display.
                if (fachGrid.Row < 0)
                {
                    return null;
                }
                var item =
                    fachGrid.Rows[fachGrid.Row].DataSource as SelectableFachbereich;
                return item != null ? item.Fachbreich : null;
            }
        }
        /// <summary>
        /// Liefert die aktuell selektierten Fachbereiche.
        /// </summary>
        /// <value>Der aktuell selektierten Fachbereiche; falls keine Fachbereiche selektiert sind
        /// wird eine leere Liste zurückgegeben.</value>
        public ReadOnlyCollection<Fachbereich> SelectedFachbereiche
        {
            get
            {
                var list = new List<Fachbereich>();
                // In single-select mode the result stays empty even when a row is highlighted; use
                // SelectedFachbereich instead. In multi-select mode the checkbox flags are read,
                // not the grid's highlighted rows.
                if (MultiSelect)
                {
                    foreach (var fachbereich in bindList)
                    {
                        if (fachbereich.Selected)
                        {
                            list.Add(fachbereich.Fachbreich);
                        }
                    }
                }
                return list.AsReadOnly();
            }
        }
        /// <summary>
        /// Liefert oder setzt den Id des im Grid aktuell selektierten Fachbereichs.
        /// </summary>
        /// <value>Id des aktuell selektierten Fachbereichs, oder <c>0</c> falls kein
        /// Fachbereich selektiert ist.</value>
        public long SelectedFachbereichId
        {
            // Id 0 stands for no selection, which matches the setter treating values of 0 or less
            // as a request to clear the selection.
            get { return SelectedFachbereich == null ? 0 : SelectedFachbereich.Id; }
            set
            {
                var found = false;
                // Zero or negative ids skip the search and fall through to clearing the selection.
                if (value > 0)
                {
                    // Searches the grid's rows rather than bindList. Only rows bound to a wrapper
                    // can match, and the first match wins. For example, value 42 selects the first
                    // row whose Fachbereich.Id is 42.
                    foreach (Row row in fachGrid.Rows)
                    {
                        var item = row.DataSource as SelectableFachbereich;
                        if (item != null &&
                            item.Fachbreich.Id == value)
                        {
                            // Keeps the current column; the true argument asks the grid to show
                            // the selected row.
                            fachGrid.Select(row.Index, fachGrid.Col, true);
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    // An id with no matching row clears the selection, so the getter then returns
                    // 0.
                    fachGrid.Select(-1, -1);
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt die Guid des im Grid aktuell selektierten Fachbereichs.
        /// </summary>
        /// <value>Guid des aktuell selektierten Fachbereichs, oder <c>NULL</c> falls kein
        /// Fachbereich selektiert ist.</value>
        public Guid SelectedFachbereichGuid
        {
            get { return SelectedFachbereich == null ? Guid.Empty : SelectedFachbereich.FachGuid; }
            set
            {
                var found = false;
                // Guid.Empty is the no-selection value here, just as 0 is for
                // SelectedFachbereichId.
                if (value != Guid.Empty)
                {
                    foreach (Row row in fachGrid.Rows)
                    {
                        var item = row.DataSource as SelectableFachbereich;
                        if (item != null &&
                            item.Fachbreich.FachGuid == value)
                        {
                            fachGrid.Select(row.Index, fachGrid.Col, true);
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    fachGrid.Select(-1, -1);
                }
            }
        }

        /// <summary>
        /// Ruft ab oder legt fest, ob auch gelöschte <see cref="T:DrariRia.Fachbereich" />
        /// angezeigt werden sollen.
        /// </summary>
        [Description("Ob Gelöschte Fachbereiche auch mit angezeigt werden sollen")]
        [DefaultValue(false)]
        public bool IncludeDeleted
        {
            get
            {
                return includeDeleted;
            }
            set
            {
                // The filter is rebuilt only on a real change, so setting the same value again
                // does not reset the bindings.
                if (includeDeleted != value)
                {
                    includeDeleted = value;
                    SetFilter();
                }
            }
        }

        internal Vallalia.ComponentModel.BindingListView<SelectableFachbereich> BindList
        {
            get { return bindList; }
        }

        /// <summary>
        /// Lädt die Fachbereiche für die gegebenen Mandanten / Kanzlei.
        /// </summary>
        /// <param name="laufwerk">Laufwerk der Kanzlei-Datenbank.</param>
        /// <param name="stichtag">Nur Fachbereiche die am oder vor dem Stichtag angelegt wurden.</param>
        public void Display(string laufwerk, DateTime stichtag)
        {
            // This overload owns the pool and disposes it once loading is finished.
            using (var vallaliaPool = new ManagerPool(laufwerk))
            {
                Display(laufwerk, vallaliaPool, stichtag);
            }
        }
        /// <summary>
        /// Lädt die Fachbereiche für die gegebenen Mandanten / Kanzlei.
        /// </summary>
        /// <param name="laufwerk">Laufwerk der Kanzlei-Datenbank.</param>
        /// <param name="pool">The pool.</param>
        /// <param name="stichtag">Nur Fachbereiche die am oder vor dem Stichtag angelegt wurden.</param>
        public void Display(string laufwerk, ManagerPool pool, DateTime stichtag)
        {
            // The drive is checked before any state changes, so invalid arguments leave the
            // current list untouched.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Laufwerk angegeben.", "laufwerk");
            }

            if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }

            // Set before the list is touched so that selection changes caused by the reload are
            // swallowed by the timer tick.
            displayList = true;

            // Notifications are turned off so that Clear and each Add do not refresh the grid one
            // by one. The previous setting is restored in finally.
            var oldListChanged = bindList.RaiseListChangedEvents;
            bindList.RaiseListChangedEvents = false;
            try
            {
                // The filter is removed first so that Clear empties the whole list and not just
                // the visible part; SetFilter re-applies it below.
                bindList.RemoveFilter();
                bindList.Clear();
                var list = new List<Fachbereich>();
                using (var fachMan = new FachbereichManager(pool))
                {
                    foreach (Fachbereich fach in fachMan.LoadFachbereiche(true, true))
                    {
                        // Only the date parts are compared. An entry created at 14:30 on the
                        // cutoff day is still included, while one created the next day is not.
                        if (fach.ErstelltAm.Date <= stichtag.Date)
	                    {
	                        list.Add(fach);
	                    }
                    }
                    
                }
                // Sorted ascending by Nummer before the wrappers are added, so the grid shows them
                // in that order.
                list.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
                foreach (var fach in list)
                {
                    bindList.Add(new SelectableFachbereich(fach));
                }
                // Notifications are still off at this point, so SetFilter does not reset the
                // bindings itself; the single reset happens in finally.
                SetFilter();
            }
            finally
            {
                // The bindings are reset only if notifications were on before the call, which
                // keeps a caller's own suspension in place.
                bindList.RaiseListChangedEvents = oldListChanged;
                if (bindList.RaiseListChangedEvents)
                {
                    bindList.ResetBindings();
                }
                // Cleared in finally so that a failed load does not suppress SelectionChanged for
                // good.
                displayList = false;
            }
            // After a reload the grid starts with no row selected.
            fachGrid.Select(-1, -1);
        }

        /// <summary>
        /// Aktualisiert die Liste
        /// </summary>
        public void ResetList()
        {
            // Re-applies the deleted filter and repaints, for example after Geloescht flags of
            // loaded entries have changed.
            SetFilter();
            fachGrid.Invalidate();
        }

        private void SetFilter()
        {
            // Does nothing while bindList is unassigned.
            if (bindList != null)
            {
                // Same save, suspend and restore pattern as Display; when called from Display the
                // saved value is false, so no reset happens here.
                var oldListChanged = bindList.RaiseListChangedEvents;
                bindList.RaiseListChangedEvents = false;
                try
                {
                    bindList.RemoveFilter();
                    if (!IncludeDeleted)
                    {
                        // Without IncludeDeleted, only entries whose Fachbereich is not Geloescht
                        // stay visible.
                        bindList.ApplyCustomFilter(new NoDeletedFilter());
                    }
                }
                finally
                {
                    bindList.RaiseListChangedEvents = oldListChanged;
                    if (bindList.RaiseListChangedEvents)
                    {
                        bindList.ResetBindings();
                    }
                }
            }
        }

        private void selectionTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that each burst of selection changes fires at most one
            // tick.
            selectionTimer.Stop();
            if (!displayList)
            {
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        private void fachGrid_DoubleClick(object sender, EventArgs e)
        {
            // Double clicks on the grid are forwarded as the control's own events, so users of the
            // control can subscribe there.
            this.OnDoubleClick(e);
        }

        private void fachGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void fachGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Stop and Start restart the 300 ms countdown on every change. Moving through five
            // rows 100 ms apart gives one SelectionChanged, 300 ms after the last move.
            selectionTimer.Stop();
            selectionTimer.Start();
        }
        /// <summary>
        /// Löst das <see cref="E:SelectionChanged"/>-Ereignis mit den übergebenen Argumenten und Daten aus.
        /// </summary>
        /// <param name="e">Ein <see cref="T:System.EventArgs"/>, welches die Ereignisdaten enthält.</param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // The handler is copied to a local before the null check, so it cannot become null
            // between the check and the call.
            var handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private System.ComponentModel.IContainer components;
        private Vallalia.Common.Controls.ProfessionalFlexGrid fachGrid;
        private System.Windows.Forms.Timer selectionTimer;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds selectionTimer, so disposing it also stops and releases the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FachbereicheControl));
            this.fachGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.selectionTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.fachGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // fachGrid
            // 
            this.fachGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.fachGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.fachGrid.AutoGenerateColumns = false;
            this.fachGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.fachGrid.ColumnInfo = resources.GetString("fachGrid.ColumnInfo");
            this.fachGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fachGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fachGrid.ExtendLastCol = true;
            this.fachGrid.Location = new System.Drawing.Point(0, 0);
            this.fachGrid.Name = "fachGrid";
            this.fachGrid.ReselectWithRightMouse = true;
            this.fachGrid.Rows.Count = 1;
            this.fachGrid.Rows.DefaultSize = 17;
            this.fachGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.fachGrid.Size = new System.Drawing.Size(697, 432);
            this.fachGrid.StyleInfo = resources.GetString("fachGrid.StyleInfo");
            this.fachGrid.TabIndex = 1;
            this.fachGrid.Tree.Column = 0;
            this.fachGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.fachGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.fachGrid_AfterSelChange);
            this.fachGrid.DoubleClick += new System.EventHandler(this.fachGrid_DoubleClick);
            this.fachGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.fachGrid_MouseDoubleClick);
            // 
            // selectionTimer
            // 
            this.selectionTimer.Interval = 300;
            this.selectionTimer.Tick += new System.EventHandler(this.selectionTimer_Tick);
            // 
            // FachbereicheControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fachGrid);
            this.Name = "FachbereicheControl";
            this.Size = new System.Drawing.Size(697, 432);
            ((System.ComponentModel.ISupportInitialize)(this.fachGrid)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Custom filter that keeps only wrappers whose Fachbereich is not marked Geloescht. Its
        /// description is empty.
        /// </summary>
        private sealed class NoDeletedFilter : Vallalia.ComponentModel.BindingListView<SelectableFachbereich>.ICustomFilter
        {
            /// <summary>
            /// Gets a description that tells the user what is filtered out by using this filter.
            /// </summary>
            public string Description
            {
                get { return String.Empty; }
            }

            public bool Include(SelectableFachbereich item)
            {
                return !item.Fachbreich.Geloescht;
            }
        }

        /// <summary>
        /// Grid row item that wraps one Fachbereich. It adds the Selected flag for the checkbox
        /// column, passes Nummer and Bezeichnung through for display, and orders items by Nummer.
        /// </summary>
        internal sealed class SelectableFachbereich : INotifyPropertyChanged, IComparable<SelectableFachbereich>
        {
            private bool selected;
            private readonly Fachbereich fachbreich;

            internal SelectableFachbereich(Fachbereich fachbreich)
            {
                // A null argument is rejected, so Fachbreich is never null; the filter and the
                // selection getters rely on that.
                if (fachbreich == null)
                {
                    throw new ArgumentNullException("fachbreich");
                }
                this.fachbreich = fachbreich;
            }

            public bool Selected
            {
                get { return selected; }
                set
                {
                    // PropertyChanged is raised only on a real change, so the bound list updates
                    // the row only when needed.
                    if (selected != value)
                    {
                        selected = value;
                        OnPropertyChanged("Selected");
                    }
                }
            }
            public short Nummer
            {
                get { return fachbreich.Nummer; }
            }
            public string Bezeichnung
            {
                get { return fachbreich.Bezeichnung; }
            }

            internal Fachbereich Fachbreich
            {
                get { return fachbreich; }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            private void OnPropertyChanged(string propertyName)
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public int CompareTo(SelectableFachbereich other)
            {
                // A null other throws, because other.Nummer is read without a check.
                return Nummer.CompareTo(other.Nummer);
            }
        }
    }
}
