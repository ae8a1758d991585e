/*
 * Shows ledger accounts (Sachkonto) in a flex grid bound to a list of DisplayKonto wrappers, with
 * a search box under the grid. Display replaces the list contents and stores the chart-of-accounts
 * number in each wrapper so the Konto column can show the account number for that chart. In single
 * mode the current grid row is the selection, read and set through SelectedSachkonto. With
 * MultiSelect on, the grid switches to ListBox mode, shows the Selected checkbox column and allows
 * the context menu, and SelectedSachkonten reads and writes the checkbox state. Pressing Enter in
 * the search box moves to the next matching row, wrapping to the top once.
 */
#pragma warning disable IDE1006 // Benennungsstile
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Controls
{
    [Description("Steuerelement für die Anzeige der Sachkonten")]
    public partial class KontenindexListControl : UserControl
    {
        /// <summary>
        /// Grid data source; its items are replaced on every Display call.
        /// </summary>
        private readonly BindingListView<DisplayKonto> bindList;
        /// <summary>
        /// Column indexes are looked up by name once after InitializeComponent, so the designer
        /// column layout must keep columns named Selected and Konto.
        /// </summary>
        private readonly int colSelected;
        private readonly int colKonto;
        private Kontenplan kontenplan;


        public KontenindexListControl()
        {
            InitializeComponent();
            colSelected = indexGrid.Cols["Selected"].Index;
            colKonto = indexGrid.Cols["Konto"].Index;

            this.bindList = new BindingListView<DisplayKonto>();
            this.indexGrid.DataSource = this.bindList;

            // The grid starts in Row selection mode, so MultiSelect is false here and the checkbox
            // column starts hidden.
            this.indexGrid.Cols[this.colSelected].Visible = this.MultiSelect;
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Sachkonto SelectedSachkonto
        {
            get
            {
                // Row is -1 when no row is current; rows whose DataSource is not a DisplayKonto
                // also give null.
                if (this.indexGrid.Row >= 0)
                {
                    var konto = this.indexGrid.Rows[this.indexGrid.Row].DataSource as DisplayKonto;
                    if (konto != null)
                    {
                        return konto.Sachkonto;
                    }
                }

                return null;
            }
            set
            {
                // Linear scan that compares with ==; if no row matches, including for null, the
                // selection is moved to row -1.
                foreach (Row row in this.indexGrid.Rows)
                {
                    var konto = row.DataSource as DisplayKonto;
                    if (konto != null && konto.Sachkonto == value)
                    {
                        this.indexGrid.Select(row.Index, this.indexGrid.Col);
                        return;
                    }
                }

                this.indexGrid.Select(-1, this.indexGrid.Col);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Sachkonto[] SelectedSachkonten
        {
            get
            {
                // Reads the checkbox state of the bound items, not the grid selection; returns an
                // empty array when nothing is checked.
                var list = new List<Sachkonto>();
                foreach (var konto in this.bindList)
                {
                    if (konto.Selected)
                    {
                        list.Add(konto.Sachkonto);
                    }
                }

                return list.ToArray();
            }
            set
            {
                // Ignored in single-selection mode; a null value counts as empty and unchecks
                // every item.
                if (!this.MultiSelect) return;

                var list = new List<Sachkonto>(value ?? Array.Empty<Sachkonto>());
                foreach (var konto in this.bindList)
                {
                    konto.Selected = list.Contains(konto.Sachkonto);
                }
            }
        }

        [DefaultValue(false)]
        public bool MultiSelect
        {
            // There is no backing field: the state lives only in the grid's selection mode.
            get { return this.indexGrid.SelectionMode == SelectionModeEnum.ListBox; }
            set
            {
                if (this.MultiSelect != value)
                {
                    this.indexGrid.SelectionMode = value ? SelectionModeEnum.ListBox : SelectionModeEnum.Row;
                    this.indexGrid.Cols[this.colSelected].Visible = value;
                }
            }
        }


        public void Display(IEnumerable<Sachkonto> collection, Kontenplan kontenplan)
        {
            if (collection is null)
            {
                throw new ArgumentNullException(nameof(collection));
            }


            this.kontenplan = kontenplan;
            // Change events are off during the bulk add, so ResetBindings refreshes the grid once
            // at the end instead of once per item.
            this.bindList.RaiseListChangedEvents = false;
            this.bindList.Clear();
            foreach (Sachkonto sachkonto in collection)
            {
                this.bindList.Add(new DisplayKonto(sachkonto, kontenplan));
            }
            this.bindList.RaiseListChangedEvents = true;
            this.bindList.ResetBindings();

            // Without a chart of accounts every Konto value is empty, so the column is hidden.
            this.indexGrid.Cols[this.colKonto].Visible = kontenplan != null;
        }

        private void selectionContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The selection menu opens only in multi-select mode.
            e.Cancel = !this.MultiSelect;
        }

        private void searchTxt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var search = this.searchTxt.Text.Trim();
                if (string.IsNullOrEmpty(search))
                {
                    return;
                }

                // The search starts after the current row; when no row is current (-1) it starts
                // at 0. Pass 1 runs to the end, and pass 2 restarts at row 0 and scans every row.
                // For example, with 10 rows and row 5 current, it checks rows 6 to 9 and then 0 to
                // 9, so row 5 itself is found again if it is the only match.
                int row = this.indexGrid.Row + 1;
                for (int step = 1; step <= 2; step++)
                {
                    for (int i = row; i < this.indexGrid.Rows.Count; i++)
                    {
                        if (i < 0) continue;

                        var konto = this.indexGrid.Rows[i].DataSource as DisplayKonto;
                        if (konto != null)
                        {
                            var match = false;
                            // The index or account number must equal the search text exactly; the
                            // description only needs to contain it, ignoring case.
                            if (konto.Index == search || konto.Konto == search)
                            {
                                match = true;
                            }
                            else if (konto.Bezeichnung.IndexOf(search, StringComparison.OrdinalIgnoreCase) > -1)
                            {
                                match = true;
                            }

                            if (match)
                            {
                                this.indexGrid.Select(i, this.indexGrid.Col, true);
                                return;
                            }
                        }
                    }

                    row = 0;
                }

            }
        }

        /// <summary>
        /// Row wrapper for the grid. Only Selected has its own state and raises PropertyChanged;
        /// the other properties are read from the Sachkonto each time they are accessed.
        /// </summary>
        private sealed class DisplayKonto : INotifyPropertyChanged
        {
            private readonly Sachkonto sachkonto;
            private readonly long kontenplanNr;
            private bool selected;

            internal DisplayKonto(Sachkonto sachkonto, Kontenplan kontenplan)
            {
                if (sachkonto is null)
                {
                    throw new ArgumentNullException(nameof(sachkonto));
                }

                this.sachkonto = sachkonto;
                // 0 marks "no chart of accounts", and the Konto property then returns an empty
                // string.
                this.kontenplanNr = kontenplan != null ? kontenplan.Nummer : 0;
            }


            public bool Selected
            {
                get { return this.selected; }
                set
                {
                    if (this.selected != value)
                    {
                        this.selected = value;
                        this.OnPropertyChanged(nameof(Selected));
                    }
                }
            }
            public string Index
            {
                get { return this.sachkonto.Nummer; }
            }
            public string Bezeichnung
            {
                get { return this.sachkonto.CurrentDaten.BezeichnungFibu; }
            }
            public string Konto
            {
                get
                {
                    if (this.kontenplanNr > 0)
                    {
                        return this.sachkonto.GetKontonummer(this.kontenplanNr);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
            internal Sachkonto Sachkonto
            {
                get { return this.sachkonto; }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
