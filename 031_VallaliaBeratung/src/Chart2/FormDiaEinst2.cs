using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart2 {
    /// <summary>
    /// Chart settings: the chart type, the legend's place, the groups and the series. A value's
    /// formula is edited by the <see cref="EditChartSerie"/> handler (double-click on its cell).
    /// The given chart is changed in place; <see cref="Diagramm"/> returns it.
    /// </summary>
    public class FormDiaEinst2 : Form {

        private readonly Diagramm2 diagramm;
        private readonly ComboBox typCombo = new ComboBox();
        private readonly ComboBox legendeCombo = new ComboBox();
        private readonly DataGridView gruppenGrid = new DataGridView();
        private readonly DataGridView reihenGrid = new DataGridView();

        public event EditChartSerieEventHandler EditChartSerie;

        public FormDiaEinst2(Diagramm2 diagramm) {
            if (diagramm == null)
                throw new ArgumentNullException(nameof(diagramm));
            this.diagramm = diagramm;

            this.Text = "Diagramm einrichten";
            this.Font = SystemFonts.MessageBoxFont;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Size = new Size(820, 520);

            FlowLayoutPanel kopf = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
            this.typCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.typCombo.Width = 220;
            foreach (ChartType typ in Enum.GetValues(typeof(ChartType)))
                this.typCombo.Items.Add(typ);
            this.typCombo.SelectedItem = diagramm.Typ;
            this.typCombo.SelectedIndexChanged += (s, e) => this.diagramm.Typ = (ChartType)this.typCombo.SelectedItem;
            this.legendeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (LegendPosition position in Enum.GetValues(typeof(LegendPosition)))
                this.legendeCombo.Items.Add(position);
            this.legendeCombo.SelectedItem = diagramm.Legende;
            this.legendeCombo.SelectedIndexChanged += (s, e) => this.diagramm.Legende = (LegendPosition)this.legendeCombo.SelectedItem;
            kopf.Controls.Add(new Label { Text = "Diagrammtyp:", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            kopf.Controls.Add(this.typCombo);
            kopf.Controls.Add(new Label { Text = "Legende:", AutoSize = true, Margin = new Padding(12, 6, 3, 3) });
            kopf.Controls.Add(this.legendeCombo);

            FlowLayoutPanel fuss = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            Button abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            fuss.Controls.Add(abbrechen);
            fuss.Controls.Add(ok);
            this.AcceptButton = ok;
            this.CancelButton = abbrechen;

            SplitContainer teilung = new SplitContainer { Dock = DockStyle.Fill };
            InitGrid(this.gruppenGrid);
            this.gruppenGrid.Columns.Add("Bezeichnung", "Gruppe");
            this.gruppenGrid.CellEndEdit += this.GruppenGrid_CellEndEdit;
            teilung.Panel1.Controls.Add(this.gruppenGrid);
            teilung.Panel1.Controls.Add(Knoepfe(
                Knopf("Neue Gruppe", (s, e) => { this.diagramm.AddGroup("Gruppe " + (this.diagramm.ChartGroups.Count + 1)); this.FillGrids(); }),
                Knopf("Gruppe löschen", (s, e) => this.DeleteGroup())));
            teilung.Panel1.Controls.Add(new Label { Text = "Gruppen", Dock = DockStyle.Top, Height = 20 });

            InitGrid(this.reihenGrid);
            this.reihenGrid.CellEndEdit += this.ReihenGrid_CellEndEdit;
            this.reihenGrid.CellDoubleClick += this.ReihenGrid_CellDoubleClick;
            teilung.Panel2.Controls.Add(this.reihenGrid);
            teilung.Panel2.Controls.Add(Knoepfe(
                Knopf("Neue Reihe", (s, e) => { this.diagramm.Series.Add(new ChartSerie("Reihe " + (this.diagramm.Series.Count + 1))); this.FillGrids(); }),
                Knopf("Reihe löschen", (s, e) => this.DeleteSerie())));
            teilung.Panel2.Controls.Add(new Label { Text = "Reihen (Doppelklick auf einen Wert bearbeitet seine Formel)", Dock = DockStyle.Top, Height = 20 });

            this.Controls.Add(teilung);
            this.Controls.Add(fuss);
            this.Controls.Add(kopf);
            // Set once the form has its size; before that the container clamps it.
            this.Load += (s, e) => teilung.SplitterDistance = 300;
            this.FillGrids();
        }

        public Diagramm2 Diagramm {
            get { return this.diagramm; }
        }

        protected virtual void OnEditChartSerie(EditChartSerieEventArgs e) {
            EditChartSerieEventHandler handler = this.EditChartSerie;
            if (handler != null)
                handler(this, e);
        }

        private static void InitGrid(DataGridView grid) {
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.MultiSelect = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        private static Button Knopf(string text, EventHandler click) {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private static Control Knoepfe(params Button[] buttons) {
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            panel.Controls.AddRange(buttons);
            return panel;
        }

        /// <summary>
        /// One row per group on the left; on the right one row per series, its title and one
        /// column per group with the value's formula.
        /// </summary>
        private void FillGrids() {
            this.gruppenGrid.Rows.Clear();
            foreach (ChartGroup group in this.diagramm.ChartGroups)
                this.gruppenGrid.Rows[this.gruppenGrid.Rows.Add(group.Bezeichnung)].Tag = group;

            this.reihenGrid.Rows.Clear();
            this.reihenGrid.Columns.Clear();
            this.reihenGrid.Columns.Add("Bezeichnung", "Reihe");
            foreach (ChartGroup group in this.diagramm.ChartGroups) {
                int index = this.reihenGrid.Columns.Add("G" + group.Nummer, group.Bezeichnung);
                this.reihenGrid.Columns[index].Tag = group;
                this.reihenGrid.Columns[index].ReadOnly = true;
                this.reihenGrid.Columns[index].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (ChartSerie serie in this.diagramm.Series) {
                DataGridViewRow row = this.reihenGrid.Rows[this.reihenGrid.Rows.Add()];
                row.Tag = serie;
                row.Cells[0].Value = serie.Bezeichnung;
                for (int i = 1; i < this.reihenGrid.Columns.Count; i++) {
                    ChartSerieValue value = serie.FindValue(((ChartGroup)this.reihenGrid.Columns[i].Tag).Nummer);
                    row.Cells[i].Value = value != null ? value.UserData : null;
                }
            }
        }

        private void GruppenGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            ChartGroup group = (ChartGroup)this.gruppenGrid.Rows[e.RowIndex].Tag;
            group.Bezeichnung = Convert.ToString(this.gruppenGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            this.BeginInvoke(new MethodInvoker(this.FillGrids));
        }

        private void ReihenGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if (e.ColumnIndex == 0)
                ((ChartSerie)this.reihenGrid.Rows[e.RowIndex].Tag).Bezeichnung = Convert.ToString(this.reihenGrid.Rows[e.RowIndex].Cells[0].Value);
        }

        private void ReihenGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 1)
                return;
            ChartSerie serie = (ChartSerie)this.reihenGrid.Rows[e.RowIndex].Tag;
            ChartGroup group = (ChartGroup)this.reihenGrid.Columns[e.ColumnIndex].Tag;
            ChartSerieValue value = serie.FindValue(group.Nummer);
            bool neu = value == null;
            if (neu)
                value = new ChartSerieValue(group, string.Empty);
            this.OnEditChartSerie(new EditChartSerieEventArgs(value));
            // A new value is kept only once it has a formula.
            if (neu && !string.IsNullOrEmpty(value.UserData))
                serie.Values.Add(value);
            this.reihenGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = value.UserData;
        }

        private void DeleteGroup() {
            if (this.gruppenGrid.CurrentRow == null)
                return;
            ChartGroup group = (ChartGroup)this.gruppenGrid.CurrentRow.Tag;
            this.diagramm.ChartGroups.Remove(group);
            foreach (ChartSerie serie in this.diagramm.Series)
                serie.Values.RemoveAll(v => v.ChartGroup != null && v.ChartGroup.Nummer == group.Nummer);
            this.FillGrids();
        }

        private void DeleteSerie() {
            if (this.reihenGrid.CurrentRow == null)
                return;
            this.diagramm.Series.Remove((ChartSerie)this.reihenGrid.CurrentRow.Tag);
            this.FillGrids();
        }
    }
}
