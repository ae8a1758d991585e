/*
 * Lets the user pick a text block for a booking from one of two lists, one for the booking's
 * client (Mandant tab) and one for the shared archive (Archiv tab). Each list is loaded from the
 * FibuClientService the first time its tab is shown, wrapped in DisplayTextbaustein items, sorted
 * and cached per view mode, then bound to the grid. Selecting a grid row has the service parse
 * that block's text against the booking, caches the result as the item's Preview and points the
 * binding source at the item so the search name and preview boxes follow the selection. Taking
 * over an archive block first saves a copy for the client; callers read Selected and
 * SelectedParsedText after the dialog closes with OK.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using C1.Win.C1FlexGrid;

    using Vallalia.Common;
    using Vallalia.Common.Controls;
    using Vallalia.BusinessObjects;
    using Vallalia.ComponentModel;

    internal partial class TextbausteineForm : Form
    {
        /// <summary>
        /// Service used to load both lists, parse previews and save copied archive blocks; it is
        /// set to null in Dispose.
        /// </summary>
        private FibuClientService fibuService;

        /// <summary>
        /// Booking that supplies the client id for loading and saving and the context for parsing
        /// previews.
        /// </summary>
        private readonly BuchungBilanzBase buchung;

        /// <summary>
        /// Id of the block to preselect after the first load; values of zero or below mean no
        /// preselection.
        /// </summary>
        private readonly long firstSelectedId;

        /// <summary>
        /// Grid column that AdjustSize widens to fill the space the other columns leave; null if
        /// the grid has no column with that name.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.Column colTextFirstLine;

        /// <summary>
        /// One cached list per view mode, filled lazily by CheckLoad; dropping an entry makes the
        /// next CheckLoad fetch that list again.
        /// </summary>
        private readonly Dictionary<ViewModes, Vallalia.ComponentModel.BindingListView<DisplayTextbaustein>> viewBindLists;

        private readonly Dictionary<DisplayTextbaustein, string> previews;

        /// <summary>
        /// Result of the dialog: set only by ueberBn_Click, and cleared at the start of that
        /// handler and by abbrBn_Click.
        /// </summary>
        private BuchungTextbaustein selectedOnUeber;

        /// <summary>
        /// Stays false during InitializeComponent, so a SelectedIndexChanged raised while the
        /// designer code adds the tab pages returns early instead of loading before the
        /// dictionaries and service exist.
        /// </summary>
        private readonly bool canLoadLists;

        /// <summary>
        /// True only while a new list is being assigned to the grid, so grid_AfterSelChange skips
        /// the selection changes that the rebinding raises.
        /// </summary>
        private bool displayingList;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="TextbausteineForm"/> Klasse.
        /// </summary>
        public TextbausteineForm(FibuClientService fibuService, BuchungBilanzBase buchung, long selectedId)
        {
            // CreateBindings must run after InitializeComponent, because it binds to the text
            // boxes and the binding source created there.
            this.InitializeComponent();
            this.CreateBindings();
            this.Font = SystemFonts.MessageBoxFont;

            // Escape acts like the Abbrechen button, which clears the result and closes.
            this.CancelButton = this.abbrBn;

            this.viewBindLists = new Dictionary<ViewModes, Vallalia.ComponentModel.BindingListView<DisplayTextbaustein>>();
            this.previews = new Dictionary<DisplayTextbaustein, string>();
            this.colTextFirstLine = this.grid.Cols["TextFirstLine"];

            this.fibuService = fibuService;
            this.buchung = buchung;
            this.firstSelectedId = selectedId;

            this.canLoadLists = true;
        }

        /// <summary>
        /// Identifies the two lists; ViewMode derives the current value from the selected tab page.
        /// </summary>
        private enum ViewModes
        {
            Mandant = 0,

            Archiv = 1
        }

        /// <summary>
        /// Read-only view of a BuchungTextbaustein for the grid and the detail bindings, plus a
        /// settable Preview that holds the parsed text.
        /// </summary>
        private sealed class DisplayTextbaustein : IComparable<DisplayTextbaustein>
        {
            private string textFirstLine;

            /// <summary>
            /// A null block is rejected here, so the properties below can read PgTextbaustein
            /// without checks.
            /// </summary>
            internal DisplayTextbaustein(BuchungTextbaustein pgTextbausteine)
            {
                if (pgTextbausteine == null)
                {
                    throw new ArgumentNullException("pgTextbausteine");
                }

                this.PgTextbaustein = pgTextbausteine;
            }

            public string Suchname
            {
                get
                {
                    return this.PgTextbaustein.Suchname;
                }
            }

            public string Text
            {
                get
                {
                    return this.PgTextbaustein.Bausteintext;
                }
            }

            /// <summary>
            /// Computed once and cached; null or empty text gives an empty string, and "Zeile
            /// A\nZeile B" gives "Zeile A".
            /// </summary>
            public string TextFirstLine
            {
                get
                {
                    if (this.textFirstLine == null)
                    {
                        if (string.IsNullOrEmpty(this.Text))
                        {
                            this.textFirstLine = string.Empty;
                        }
                        else
                        {
                            using (var reader = new StringReader(this.Text))
                            {
                                this.textFirstLine = reader.ReadLine();
                            }
                        }
                    }

                    return this.textFirstLine;
                }
            }

            /// <summary>
            /// Null means not parsed yet; CheckBausteinParseText fills it once and later reads
            /// reuse the stored value.
            /// </summary>
            public string Preview { get; set; }

            public int AnzahlAktivierungen
            {
                get
                {
                    return this.PgTextbaustein.AnzahlAkt;
                }
            }

            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime Beginn
            {
                get
                {
                    return this.PgTextbaustein.Beginn;
                }
            }

            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime Ende
            {
                get
                {
                    return this.PgTextbaustein.Ende;
                }
            }

            internal BuchungTextbaustein PgTextbaustein { get; private set; }

            /// <summary>
            /// Orders by search name and, when those are equal, by the first text line, using
            /// culture-sensitive string comparison.
            /// </summary>
            public int CompareTo(DisplayTextbaustein other)
            {
                // ReSharper disable once SuggestVarOrType_Elsewhere
                int number = string.Compare(this.Suchname, other.Suchname);
                if (number == 0)
                {
                    number = string.Compare(this.TextFirstLine, other.TextFirstLine);
                }

                return number;
            }
        }

        /// <summary>
        /// Tab control used only as a row of tab headers: tabs have a fixed size of 100 by 20, and
        /// the Region clips the control to the header height, so page bodies are never visible and
        /// the grid below shows the list.
        /// </summary>
        private sealed class TabReiterControl : TabControl
        {
            public TabReiterControl()
            {
                base.SizeMode = TabSizeMode.Fixed;
                base.ItemSize = new Size(100, 20);
                this.CheckRegion();
            }

            /// <summary>
            /// Hidden from the designer and made get-only so the fixed header size that CheckRegion
            /// depends on cannot be changed.
            /// </summary>
            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new TabSizeMode SizeMode
            {
                get
                {
                    return base.SizeMode;
                }
            }

            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public new Size ItemSize
            {
                get
                {
                    return base.ItemSize;
                }
            }

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                this.CheckRegion();
            }

            /// <summary>
            /// With the 20-pixel item height the visible strip is 22 pixels high and as wide as the
            /// control; it is rebuilt on every resize.
            /// </summary>
            private void CheckRegion()
            {
                Rectangle rect = new Rectangle(0, 0, this.Width, base.ItemSize.Height + 2);
                this.Region = new Region(rect);
            }
        }

        private ViewModes ViewMode
        {
            get
            {
                if (ReferenceEquals(this.tabReiterControl.SelectedTab, this.archivPage))
                {
                    return ViewModes.Archiv;
                }

                return ViewModes.Mandant;
            }
        }

        /// <summary>
        /// Returns null when no row is current or the current row is not bound to a
        /// DisplayTextbaustein.
        /// </summary>
        private DisplayTextbaustein SelectedDisplayBaustein
        {
            get
            {
                if (this.grid.Row < 0)
                {
                    return null;
                }

                Row selRow = this.grid.Rows[this.grid.Row];
                return selRow.DataSource as DisplayTextbaustein;
            }
        }

        public BuchungTextbaustein Selected
        {
            get
            {
                return this.selectedOnUeber;
            }
        }

        /// <summary>
        /// Returns the preview of the row that is current now, not one stored with Selected; it is
        /// empty unless a block was taken over.
        /// </summary>
        public string SelectedParsedText
        {
            get
            {
                if (this.Selected != null && this.SelectedDisplayBaustein != null)
                {
                    return this.SelectedDisplayBaustein.Preview;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Löst das <see cref="E:System.Windows.Forms.Form.Shown" />-Ereignis aus.
        /// </summary>
        /// <param name="e">Ein <see cref="T:System.EventArgs" />, das die Ereignisdaten enthält.</param>
        protected override void OnShown(EventArgs e)
        {
            // Refresh paints the form before the possibly slow first load starts.
            base.OnShown(e);
            this.Refresh();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.CheckLoadAndDisplay();

                // Walks all grid rows and selects the first one whose block id matches; if none
                // matches, the selection after loading stays.
                if (this.firstSelectedId > 0)
                {
                    foreach (Row row in this.grid.Rows)
                    {
                        DisplayTextbaustein el = row.DataSource as DisplayTextbaustein;
                        if (el != null && el.PgTextbaustein != null && el.PgTextbaustein.Id == this.firstSelectedId)
                        {
                            this.grid.Select(row.Index, this.grid.Col);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed first load leaves nothing to pick from, so the error is shown and the
                // dialog closes.
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void CreateBindings()
        {
            ((System.ComponentModel.ISupportInitialize)this.bindingSource).BeginInit();
            // Binding to the type gives the binding source a schema without an item, so the text
            // boxes can bind to Suchname and Preview before any block is selected.
            this.bindingSource.DataSource = typeof(DisplayTextbaustein);
            this.suchnameTxt.DataBindings.Add("Text", this.bindingSource, "Suchname");
            this.previewTxt.DataBindings.Add("Text", this.bindingSource, "Preview");
            ((System.ComponentModel.ISupportInitialize)this.bindingSource).EndInit();
        }

        private void RemoveBindings()
        {
            this.suchnameTxt.DataBindings.Clear();
            this.previewTxt.DataBindings.Clear();
        }

        /// <summary>
        /// Does nothing when the mode already has a cached list. Otherwise it registers a new list,
        /// fills it from the client or archive query and sorts it.
        /// </summary>
        private void CheckLoad(ViewModes mode)
        {
            Vallalia.ComponentModel.BindingListView<DisplayTextbaustein> bl;
            if (!this.viewBindLists.TryGetValue(mode, out bl))
            {
                bl = new Vallalia.ComponentModel.BindingListView<DisplayTextbaustein>();
                this.viewBindLists.Add(mode, bl);
                switch (mode)
                {
                    case ViewModes.Mandant:
                        // ReSharper disable once SuggestVarOrType_SimpleTypes
                        foreach (BuchungTextbaustein el in this.fibuService.LoadTextbausteineMandant(this.buchung.MandantId))
                        {
                            bl.Add(new DisplayTextbaustein(el));
                        }

                        break;
                    case ViewModes.Archiv:
                        // ReSharper disable once SuggestVarOrType_SimpleTypes
                        foreach (BuchungTextbaustein el in this.fibuService.LoadTextbausteineArchiv())
                        {
                            bl.Add(new DisplayTextbaustein(el));
                        }

                        break;
                }
                
                bl.Sort();
            }
        }

        /// <summary>
        /// Clears the selection before and after rebinding while displayingList suppresses the
        /// selection handler, then calls ReSelect once so the detail boxes match the new list.
        /// </summary>
        private void CheckLoadAndDisplay()
        {
            this.CheckLoad(this.ViewMode);

            if (!this.viewBindLists.TryGetValue(this.ViewMode, out var bl))
            {
                bl = new Vallalia.ComponentModel.BindingListView<DisplayTextbaustein>();
            }

            this.displayingList = true;
            this.grid.Select(-1, this.grid.Col);
            this.grid.DataSource = bl;
            this.displayingList = false;
            this.grid.Select(-1, this.grid.Col);
            
            this.ReSelect();
            this.AdjustSize();
        }

        /// <summary>
        /// Asks the service to parse the selected block only when it has no preview yet. A false
        /// result stores an empty preview, and an exception is shown and stores its type name, so a
        /// failing block is not parsed again on every selection.
        /// </summary>
        private void CheckBausteinParseText()
        {
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (this.SelectedDisplayBaustein == null || this.SelectedDisplayBaustein.PgTextbaustein == null)
            {
                return;
            }

            if (this.SelectedDisplayBaustein.Preview != null)
            {
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;
                string textOut;
                if (this.fibuService.ParseBuchungTextbausteinTextByBausteinId(this.buchung, this.SelectedDisplayBaustein.PgTextbaustein.Id, true, out textOut))
                {
                    this.SelectedDisplayBaustein.Preview = textOut;
                }
                else
                {
                    this.SelectedDisplayBaustein.Preview = string.Empty;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Show(this, e);
                this.SelectedDisplayBaustein.Preview = e.GetType().Name;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Gives the text column the grid's client width minus all other columns, but at least 100
        /// pixels; with width 494 and other columns of 200 it gets 294, with other columns of 450
        /// it gets 100.
        /// </summary>
        private void AdjustSize()
        {
            if (this.colTextFirstLine == null)
            {
                return;
            }

            // ReSharper disable once SuggestVarOrType_SimpleTypes
            int cw = 0;
            // ReSharper disable once SuggestVarOrType_SimpleTypes
            foreach (Column col in this.grid.Cols)
            {
                if (col.Index != this.colTextFirstLine.Index)
                {
                    cw += col.WidthDisplay;
                }
            }

            // Teile den Rest der Textspalte zu
            if (this.grid.ClientRectangle.Width - cw >= 100)
            {
                this.colTextFirstLine.WidthDisplay = this.grid.ClientRectangle.Width - cw;
            }
            else
            {
                this.colTextFirstLine.WidthDisplay = 100; // Minimalgroesse
            }
        }

        /// <summary>
        /// Switching tabs loads the new mode's list if needed and shows it; errors are shown while
        /// the dialog stays open.
        /// </summary>
        private void tabReiterControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.canLoadLists)
            {
                return;
            }

            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.CheckLoadAndDisplay();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.selectedOnUeber = null;
            this.Close();
        }

        /// <summary>
        /// Also used for a double click on the grid.
        /// </summary>
        private void ueberBn_Click(object sender, EventArgs e)
        {
            this.selectedOnUeber = null;
            DisplayTextbaustein selBaust = this.SelectedDisplayBaustein;
            if (selBaust == null)
            {
                MessageBox.Show(this, "Sie haben keinen Textbaustein ausgewählt.", "Textbaustein auswählen.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // An archive block cannot be returned directly; a copy is saved for the client unless
            // the client list already holds a block whose ArchivBausteinId points to it.
            if (this.ViewMode == ViewModes.Archiv)
            {
                this.CheckLoad(ViewModes.Mandant);
                // ReSharper disable once SuggestVarOrType_SimpleTypes
                foreach (DisplayTextbaustein el in this.viewBindLists[ViewModes.Mandant])
                {
                    if (el.PgTextbaustein.ArchivBausteinId == selBaust.PgTextbaustein.Id)
                    {
                        MessageBox.Show(this, "Dieser Textbaustein wurde bereits zum Mandanten übernommen.", "Textbaustein bereits vorhanden.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // The clone gets id 0 and VbId 0, the booking's client id and a link back to the
                // archive block; the saved object returned by the service becomes the result.
                this.selectedOnUeber = (BuchungTextbaustein)selBaust.PgTextbaustein.Clone();
                this.selectedOnUeber.Id = 0;
                this.selectedOnUeber.VbId = 0;
                this.selectedOnUeber.MandantId = this.buchung.MandantId;
                this.selectedOnUeber.ArchivBausteinId = selBaust.PgTextbaustein.Id;
                this.selectedOnUeber = fibuService.SaveTextbaustein(this.selectedOnUeber);

                // Removes the cached client list so the next CheckLoad for the Mandant mode
                // reloads it with the new copy.
                this.viewBindLists.Remove(ViewModes.Mandant);
            }
            else
            {
                this.selectedOnUeber = selBaust.PgTextbaustein;
            }

            // If saving returned null, the dialog stays open without setting a result.
            if (this.selectedOnUeber != null)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Parses first so the preview is set before the binding source is pointed at the item and
        /// the boxes read it; with no selection it falls back to the type, which empties the boxes.
        /// </summary>
        private void ReSelect()
        {
            this.CheckBausteinParseText();
            DisplayTextbaustein selected = this.SelectedDisplayBaustein;
            if (selected != null)
            {
                this.bindingSource.DataSource = selected;
            }
            else
            {
                this.bindingSource.DataSource = typeof(DisplayTextbaustein);
            }
        }

        /// <summary>
        /// Ignores the selection changes CheckLoadAndDisplay causes while it swaps the grid's data
        /// source.
        /// </summary>
        private void grid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if (this.displayingList)
            {
                return;
            }

            this.ReSelect();
        }

        private void grid_SizeChanged(object sender, EventArgs e)
        {
            this.AdjustSize();
        }

        private void grid_AfterCollapse(object sender, RowColEventArgs e)
        {
            this.AdjustSize();
        }

        #region Overrides of Form

        /// <summary>
        /// Gibt die von der <see cref="T:System.Windows.Forms.Form" /> verwendeten Ressourcen frei; gibt optional auch die verwalteten Ressourcen frei.
        /// </summary>
        /// <param name="disposing">true, um verwaltete und nicht verwaltete Ressourcen freizugeben, false, um nur nicht verwaltete Ressourcen freizugeben.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the text box bindings before the components and base resources are
                // released.
                this.RemoveBindings();
                this.fibuService = null;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
