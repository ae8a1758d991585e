/*
 * Lets the user pick one header, or one footer when showFooter is set, from the Kanzlei and
 * Vallalia archives, and shows a read-only preview of the highlighted entry. The constructor only
 * binds an empty list to the grid. OnShown fills that list from HeaderFooterManager with id and
 * name pairs. grid_AfterSelChange loads the full HeaderFooter for the highlighted row on demand
 * and caches it on that row's DisplayHeaderFooter. The buttons set selected and DialogResult, and
 * the caller reads the outcome through SelectedBn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
    internal partial class HeaderFooterForm : PositionedForm
    {
        private readonly string laufwerk;
        private readonly bool showFooter;
        private readonly HeaderFooterProgramms programms;
        private readonly Vallalia.Common.BindingListView<DisplayHeaderFooter> bindList;
        /// <summary>
        /// Id to preselect once the list is loaded; zero or a negative value preselects nothing.
        /// </summary>
        private readonly long firstSelectedHeaderFooterId;
        /// <summary>
        /// True while OnShown rebuilds the list, so selection changes caused by binding do not
        /// start preview loads.
        /// </summary>
        private bool displayingList;
        private HeaderFooter? selected;

        public HeaderFooterForm(string laufwerk, bool showFooter, bool showButtonKeine, HeaderFooterProgramms programms, long selectedHeaderFooterId)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;

            CancelButton = abbrBn;
            this.laufwerk = laufwerk;
            this.showFooter = showFooter;
            this.programms = programms;
            firstSelectedHeaderFooterId = selectedHeaderFooterId;
            // The list starts empty; OnShown fills it after the form is visible.
            this.bindList = new Vallalia.Common.BindingListView<DisplayHeaderFooter>();
            grid.DataSource = bindList;
            keineBn.Visible = showButtonKeine;
            Text = showFooter ? "Fußzeile auswählen" : "Kopfzeile auswählen";
        }

        /// <summary>
        /// Null when no row is selected or when the row's DataSource is not a DisplayHeaderFooter,
        /// such as a row the grid adds on its own.
        /// </summary>
        private DisplayHeaderFooter? SelectedDisplay => grid.Row < 0 ? null : grid.Rows[grid.Row].DataSource as DisplayHeaderFooter;

        /// <summary>
        /// Null after Abbrechen or Keine; only Keine and Übernehmen set DialogResult to OK.
        /// </summary>
        public HeaderFooter? SelectedBn => selected;

        /// <inheritdoc/>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Repaints the now visible form before the loading below runs on the UI thread.
            Refresh();
            try
            {
                displayingList = true;
                // Suppresses per-item notifications while adding; the ResetBindings call below
                // raises one reset instead, which also runs grid_AfterDataRefresh.
                bindList.RaiseListChangedEvents = false;
                using (HeaderFooterManager manager = new HeaderFooterManager(laufwerk))
                {
                    // guess: the other version's Normal/Archiv are the office's own (Kanzlei) and the delivered vallalia archive,
                    // as the editor (HeaderFooterEditorForm) names the two archives
                    foreach (ArchivKennzeichnen archivKz in new[] { ArchivKennzeichnen.Kanzlei, ArchivKennzeichnen.Vallalia })
                    {
                        // Only id and name pairs load here; full content loads per row when it is
                        // selected.
                        foreach (KeyValuePair<long, string> kvp in showFooter
                            ? manager.LoadSimpleFooter(archivKz, programms)
                            : manager.LoadSimpleHeader(archivKz, programms))
                        {
                            bindList.Add(new DisplayHeaderFooter(kvp, archivKz));
                        }
                    }
                }
                // Entries from different archives put Vallalia before Kanzlei, because a Kanzlei
                // entry compares as 1. Within one archive, names use ordinal order, so "Z" comes
                // before "a".
                bindList.Sort((x, y) => x.ArchivKz != y.ArchivKz ? x.ArchivKz == ArchivKennzeichnen.Kanzlei ? 1 : -1 : string.CompareOrdinal(x.Bezeichnung, y.Bezeichnung));
                bindList.RaiseListChangedEvents = true;
                bindList.ResetBindings();
                // Row -1 leaves no row selected after the rebuild.
                grid.Select(-1, grid.Col);
                displayingList = false;

                if (firstSelectedHeaderFooterId <= 0) { return; }

                foreach (Row row in grid.Rows)
                {
                    if (row.DataSource is DisplayHeaderFooter show && show.Id == firstSelectedHeaderFooterId)
                    {
                        // displayingList is already false here, so this selection raises
                        // AfterSelChange and loads the preview of the preselected entry.
                        grid.Select(row.Index, grid.Col, true);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        private void abbrBn_Click(object sender, [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "Wegen Delegate")] EventArgs e)
        {
            selected = null;
            Close();
        }

        private void ueberBn_Click(object sender, [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "Wegen Delegate")] EventArgs e)
        {
            // Also runs on a double-click in the grid. The result is null when no data row is
            // selected or when that row's content failed to load, since only grid_AfterSelChange
            // sets HeaderFooter.
            selected = SelectedDisplay?.HeaderFooter;
            if (selected == null)
            {
                string part = showFooter ? "Fußzeile" : "Kopfzeile";
                MessageBox.Show(this, "Bitte wählen Sie eine " + part + " aus.", part + " auswählen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void keineBn_Click(object sender, EventArgs e)
        {
            // OK with selected null means "no header or footer", which differs from Abbrechen,
            // whose code never sets OK.
            selected = null;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void grid_AfterSelChange(object sender, [SuppressMessage("Style", "IDE0060:Nicht verwendete Parameter entfernen", Justification = "Wegen Delegate")] RangeEventArgs e)
        {
            if (displayingList) { return; }
            DisplayHeaderFooter? selectedItem = SelectedDisplay;
            if (selectedItem == null)
            {
                headerFooterControl.Clear();
                return;
            }

            // Loaded content is cached on the row item. A failed load leaves it null, so the next
            // selection of that row tries again.
            if (selectedItem.HeaderFooter == null)
            {
                try
                {
                    using (HeaderFooterManager manager = new HeaderFooterManager(laufwerk))
                    {
                        selectedItem.HeaderFooter = manager.LoadHeaderFooter(selectedItem.Id);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Show(this, ex);
                    headerFooterControl.Clear();
                    return;
                }
            }
            headerFooterControl.Display(selectedItem.HeaderFooter);
        }

        /// <summary>
        /// Row item bound to the grid: id, name and archive from the simple list, plus content that
        /// is filled in later.
        /// </summary>
        private sealed class DisplayHeaderFooter
        {
            private readonly KeyValuePair<long, string> kvp;
            private readonly ArchivKennzeichnen archivKz;

            internal DisplayHeaderFooter(KeyValuePair<long, string> kvp, ArchivKennzeichnen archivKz)
            {
                this.kvp = kvp;
                this.archivKz = archivKz;
            }

            public long Id => kvp.Key;

            public string Bezeichnung => kvp.Value;

            public ArchivKennzeichnen ArchivKz => archivKz;

            public HeaderFooter? HeaderFooter { get; set; }
        }

        private void grid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset)
            {
                // Column 0 is ArchivKz according to the designer's ColumnInfo. It is passed as the
                // grouping column with no aggregate and then hidden by a zero width.
                grid.Subtotal(AggregateEnum.None, 0, 0, 0);
                grid.Cols[0].Width = 0;
            }
        }
    }
}
