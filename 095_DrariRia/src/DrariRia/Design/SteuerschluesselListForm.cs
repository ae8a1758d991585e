/*
 * Lets the user pick one Steuerschluessel from a grid and hands it back through
 * SelectedBnSteuerschluessel together with the dialog result. On first show the form loads every
 * key of the chosen archive through a ManagerPool opened on the given drive path, narrows them to
 * those allowed at the cutoff date for the given chart-of-accounts numbers when both are supplied,
 * and binds the list to the grid sorted by number. The Bezeichnung column is unbound and is filled
 * row by row from FindDaten, which resolves period data by cutoff date and the first plan id.
 * Enter in the search box steps through matching rows, and Enter on a row that is already selected
 * accepts it.
 */
using Vallalia;
namespace DrariRia.Design
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.Win.C1FlexGrid;
    using Vallalia.BusinessObjects;
    using Vallalia.ComponentModel;
    using Vallalia.Rechnungswesen;

    internal partial class SteuerschluesselListForm : Vallalia.Common.PositionedForm
    {
        private readonly string laufwerk;
        private readonly ArchivKennzeichnen archiv;
        private readonly DateTime stichtag;
        private readonly IEnumerable<long> kontenplanIds;
        /// <summary>
        /// Stays null until the first FindDaten call, which then fixes the plan id for the rest of
        /// the form's life.
        /// </summary>
        private long? findDatenPlanId;
        /// <summary>
        /// Values of zero or less mean no key is preselected.
        /// </summary>
        private readonly long firstSelectedSteuerschluesselId;
        private BindingListView<Steuerschluessel> displayList;
        private Steuerschluessel selectedBnSteuerschluessel;
        /// <summary>
        /// Column index cached once so GetUnboundValue can compare it cheaply on every cell
        /// request.
        /// </summary>
        private readonly int colBezeichnungUnbound;

        public SteuerschluesselListForm(string laufwerk, ArchivKennzeichnen archiv, DateTime stichtag, IEnumerable<long> kontenplanIds, long selectedSteuerschluesselId)
        {
            this.InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.CancelButton = this.abbrBn;
            this.laufwerk = laufwerk;
            this.archiv = archiv;
            this.stichtag = stichtag;
            this.kontenplanIds = kontenplanIds;
            this.firstSelectedSteuerschluesselId = selectedSteuerschluesselId;
            this.colBezeichnungUnbound = this.stsGrid.Cols["BezeichnungUnbound"].Index;
        }

        public Steuerschluessel SelectedBnSteuerschluessel
        {
            get { return this.selectedBnSteuerschluessel; }
        }

        protected internal override string SettingsSubKeyName
        {
            // Gives the settings a different sub-key when the form runs as an MDI child.
            get { return this.IsMdiChild ? "MDIList" : "List"; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.archiv == ArchivKennzeichnen.Vallalia)
            {
                this.Text = "Steuerschlüssel (vallalia)";
            }
            else if (this.archiv == ArchivKennzeichnen.Kanzlei)
            {
                this.Text = "Steuerschlüssel (Kanzlei)";
            }

            // Repaints now so the new title shows before the loading below blocks the UI thread.
            this.Refresh();

            try
            {
                this.displayList = new BindingListView<Steuerschluessel>();
                using (var pool = new ManagerPool(this.laufwerk))
                {
                    var allSts = pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(this.archiv);
                    var stsList = allSts.Values.AsEnumerable();
                    // Filtering needs both a real cutoff date and at least one plan id; otherwise
                    // the full archive list is shown.
                    if (this.stichtag != DateTime.MinValue && this.kontenplanIds?.Any() == true)
                    {
                        var kontenPlanDict = pool.GetManager<KontenplanManager>().LoadList(this.kontenplanIds);
                        // If none of the plan ids load, the list stays unfiltered and the title
                        // keeps its plain form.
                        if (kontenPlanDict.Count > 0)
                        {
                            stsList = stsList.WhereIsAllowedSts(this.stichtag, kontenPlanDict.Values.Select(x => x.Nummer));
                            // The preselected key is added back even when the date filter dropped
                            // it, so the user can still see and keep the current value.
                            if (this.firstSelectedSteuerschluesselId > 0)
                            {
                                var firstSelectedSts = allSts.Values.FirstOrDefault(x => x.Id == this.firstSelectedSteuerschluesselId);
                                if (firstSelectedSts != null)
                                {
                                    stsList = stsList.Union(new[] { firstSelectedSts }).Distinct();
                                }
                            }

                            // Appends the date in the current culture's short format and the plan
                            // numbers sorted and joined by commas, for example "... Kontenplan
                            // 3,7".
                            this.Text = string.Format("{0} - laut {1:d} Kontenplan {2}", this.Text, this.stichtag, string.Join(",", kontenPlanDict.Values.OrderBy(x => x.Nummer).Select(x => x.Nummer)));
                        }
                    }

                    // The list is filled before it becomes the grid's DataSource, so the grid
                    // binds once to the complete sorted set.
                    this.displayList.AddRange(stsList.OrderBy(x => x.Nummer));
                }

                this.stsGrid.DataSource = this.displayList;
                if (this.firstSelectedSteuerschluesselId > 0)
                {
                    foreach (Row row in this.stsGrid.Rows)
                    {
                        var sts = row.DataSource as Steuerschluessel;
                        if (sts != null && sts.Id == this.firstSelectedSteuerschluesselId)
                        {
                            this.stsGrid.Select(row.Index, this.stsGrid.Col, true);
                            this.stsGrid.TopRow = row.Index;
                            // Putting the number into the search box means a single Enter re-finds
                            // this same row and, since it is already selected, accepts it.
                            this.searchTxt.Text = sts.Nummer.ToString();
                            break;
                        }
                    }
                }

                this.searchTxt.Focus();
                this.searchTxt.SelectAll();
            }
            catch (Exception ex)
            {
                // Any load failure is reported and the dialog closes instead of showing a partial
                // list.
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        /// <summary>
        /// Accepting with no key is a valid outcome: OK with a null selection.
        /// </summary>
        private void keineBn_Click(object sender, EventArgs e)
        {
            this.selectedBnSteuerschluessel = null;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void ueberBn_Click(object sender, EventArgs e)
        {
            this.selectedBnSteuerschluessel = null;
            // A row without a bound Steuerschluessel, or no current row at all, leaves the
            // selection null and triggers the error message below.
            if (this.stsGrid.Row > -1)
            {
                this.selectedBnSteuerschluessel = this.stsGrid.Rows[this.stsGrid.Row].DataSource as Steuerschluessel;
            }

            if (this.selectedBnSteuerschluessel == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "Keinen Steuerschlüssel ausgewählt.", "Keinen Steuerschlüssel ausgewählt", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without setting a result or a selection; the Escape key reaches this through
        /// CancelButton.
        /// </summary>
        private void abbrBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void stsGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            // Only the Bezeichnung column is unbound; any other cell keeps the grid's own value.
            if (e.Row < 0 || e.Col != this.colBezeichnungUnbound)
            {
                return;
            }

            var sts = this.stsGrid.Rows[e.Row].DataSource as Steuerschluessel;
            if (sts == null)
            {
                return;
            }

            var daten = this.FindDaten(sts);
            // When no period data exists for the cutoff date, the marker text is shown instead of
            // an empty cell.
            e.Value = daten != null ? daten.Bezeichnung : "!!! Zeitraumsdaten !!!";
        }

        private void searchTxt_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (string.IsNullOrEmpty(this.searchTxt.Text))
                {
                    return;
                }

                // int.MinValue marks text that isn't a whole number, which switches the search
                // from exact number match to a case-insensitive substring match on Bezeichnung.
                var nummer = int.MinValue;
                if (!int.TryParse(this.searchTxt.Text, out nummer))
                {
                    nummer = int.MinValue;
                }

                var selSts = this.stsGrid.Row >= 0 ? this.stsGrid.Rows[this.stsGrid.Row].DataSource as Steuerschluessel : null;
                var found = false;
                var from = this.stsGrid.Row + 1;
                // Two passes give wrap-around: the first scans from the row after the selection to
                // the end, the second from the top. With 10 rows, row 5 selected and the only
                // match at row 2, pass one checks 6 to 9, pass two finds 2; if the only match is
                // row 5 itself, pass two lands on it again.
                for (var i = 1; i <= 2; i++)
                {
                    for (var index = from; index < this.stsGrid.Rows.Count; index++)
                    {
                        if (index < 0)
                        {
                            continue;
                        }

                        var sts = this.stsGrid.Rows[index].DataSource as Steuerschluessel;
                        if (sts == null)
                        {
                            continue;
                        }

                        if (nummer != int.MinValue)
                        {
                            if (sts.Nummer != nummer)
                            {
                                continue;
                            }

                            this.stsGrid.Row = index;
                            this.stsGrid.TopRow = index;
                            found = true;
                            break;
                        }

                        var daten = this.FindDaten(sts);
                        if (daten != null && daten.Bezeichnung.IndexOf(this.searchTxt.Text, StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            this.stsGrid.Row = index;
                            this.stsGrid.TopRow = index;
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }

                    from = 0;
                }

                if (found)
                {
                    var newSts = this.stsGrid.Row >= 0 ? this.stsGrid.Rows[this.stsGrid.Row].DataSource as Steuerschluessel : null;
                    // Finding the row that was already selected is read as confirmation and
                    // accepts it like the Übernehmen button.
                    if (selSts == newSts)
                    {
                        this.ueberBn.PerformClick();
                    }
                }

                // Marks the Enter key as handled so the text box does not process it further.
                e.Handled = true;
            }
        }

        private void searchTxt_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void searchTxt_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private ISteuerschluesseldaten FindDaten(Steuerschluessel sts)
        {
            if (!this.findDatenPlanId.HasValue)
            {
                // FirstOrDefault gives 0 for an empty sequence and the ?? gives 0 for a null one,
                // so the cached id is always set after this.
                this.findDatenPlanId = this.kontenplanIds?.FirstOrDefault() ?? 0;
            }

            return sts.FindDatenWithPlanId(this.stichtag, this.findDatenPlanId.Value);
        }
    }
}
