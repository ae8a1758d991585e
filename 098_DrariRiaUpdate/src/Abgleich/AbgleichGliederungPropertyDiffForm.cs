/*
 * Shows one outline property difference in detail, either as two read-only text boxes with the old
 * and new complete display values or, for PropertyKontenDif properties, as two grids of
 * Kontozuordnung entries. Display is the entry point: it sets the caption and side labels, calls
 * ClearView, and then makes exactly one of the two panels visible. Grid cells in the state column
 * get an icon and a tooltip from GetKontenState, which lazily builds the lastKontenDifferences
 * cache; ClearView resets that cache for each new property. The toolbar toggle hides unchanged
 * rows, and double-clicking a WechselkontoPos cell raises JumpToPosition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using DrariRia.Update.Abgleich.Objects;
using DrariRia.Update.Properties;
using PropertyKontenDif = DrariRia.Update.Abgleich.Objects.PropertyGliederungPositionDatenKonten;

namespace DrariRia.Update.Abgleich
{
    internal partial class AbgleichGliederungPropertyDiffForm : PositionedForm
    {
        /// <summary>
        /// None produces no icon and no tooltip; the other three values map to the images
        /// registered in the constructor and to the texts in GetKontenToolTipText.
        /// </summary>
        private enum KontenStates
        {
            None,
            Adding,
            Removing,
            Changing
        }

        /// <summary>
        /// Defaults to false, so entries without HasKontonummer are filtered out until
        /// ShowAllKonten is set.
        /// </summary>
        private bool showAllKonten;
        /// <summary>
        /// Kept so that the ShowAllKonten setter can redraw the current property with the new
        /// filter.
        /// </summary>
        private PropertyGliederungBase lastProperty = null;
        /// <summary>
        /// Maps each non-null side of every difference pair to its whole pair; null means the cache
        /// has not been built for the current property yet.
        /// </summary>
        private Dictionary<PropertyKontenDif.Kontozuordnung, KeyValuePair<PropertyKontenDif.Kontozuordnung, PropertyKontenDif.Kontozuordnung>> lastKontenDifferences = null;

        [Description("Das Ereignis wird ausgelöst wenn zu einer Position gesprungen werden soll")]
        public event EventHandler<JumpToPositionEventArgs> JumpToPosition;

        /// <summary>
        /// These must match the column names in the grids' column info resources, because the
        /// constructor and the handlers look the columns up by these names.
        /// </summary>
        private readonly string colKtoAssignStateUnbound = "AssignStateUnbound";
        private readonly string colKtoWechselkonto = "Wechselkonto";
        private readonly string colKtoWechselkontoPos = "WechselkontoPos";

        public AbgleichGliederungPropertyDiffForm()
        {
            this.InitializeComponent();
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;

            // Es soll im Graph ein Ja gemappt werden, aber nicht zurück.
            // Auch nicht im Editmodus (e.Value wird immer als String übergeben -> leerer String)
            var tmp = kontenNewValueGrid.Cols[colKtoWechselkonto].DataMap = kontenOldValueGrid.Cols[colKtoWechselkonto].DataMap = new Dictionary<bool, string>();
            // The same dictionary instance is assigned to both grids, so these two entries apply
            // to the Wechselkonto column in both.
            tmp.Add(true, "Ja");
            tmp.Add(false, string.Empty);

            kontenNewValueGrid.Cols[colKtoAssignStateUnbound].ImageAndText = kontenOldValueGrid.Cols[colKtoAssignStateUnbound].ImageAndText = false;
            // Both grids share one ImageMap instance, so the entries added through
            // kontenNewValueGrid also apply to kontenOldValueGrid; None has no entry and therefore
            // shows no image.
            kontenNewValueGrid.Cols[colKtoAssignStateUnbound].ImageMap = kontenOldValueGrid.Cols[colKtoAssignStateUnbound].ImageMap = new Dictionary<KontenStates, System.Drawing.Image>();
            kontenNewValueGrid.Cols[colKtoAssignStateUnbound].ImageMap.Add(KontenStates.Adding, Resources.NewDocumentHS);
            kontenNewValueGrid.Cols[colKtoAssignStateUnbound].ImageMap.Add(KontenStates.Removing, Resources.DeleteHS);
            kontenNewValueGrid.Cols[colKtoAssignStateUnbound].ImageMap.Add(KontenStates.Changing, Resources.stift);
        }

        /// <summary>
        /// Gibt an ob die ganzen Konten angezeigt werden sollen
        /// oder nur diejenigen bei denen eine Kontonummer angegeben ist
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool ShowAllKonten
        {
            get { return showAllKonten; }
            set
            {
                // Redisplays only on an actual change; with no property shown yet, Display(null)
                // just sets the "keine Einstellung" caption.
                if (showAllKonten != value)
                {
                    showAllKonten = value;
                    // Es muss dann wahrscheinlich eine Aktualisierung der Anzeige erfolgen
                    Display(lastProperty);
                }
            }
        }

        /// <summary>
        /// A null property still ends in the text branch, where the ?. operators leave both text
        /// boxes empty.
        /// </summary>
        public void Display(PropertyGliederungBase property)
        {
            if (property == null)
                this.Text = "Detailanzeige: Keine Einstellung ausgewählt!";
            else
            {
                this.Text = "Detailanzeige: " + property.Bezeichnung;
                if (property is PropertyGliederungPosition pos)
                    this.Text += " (Gliederungsposition: " + pos.PackageGliederungPosition.Nummer.ToString() + " - " + pos.PackageGliederungPosition.GliederungstextProtokoll + ")";
                else if (property is PropertyGliederungPositionDaten dat)
                    this.Text += " (Gliederungsposition: " + dat.PackageGliederungPosition.Nummer.ToString() + " - " + dat.PackageGliederungPosition.GliederungstextProtokoll + ")";

                // Both label pairs get the texts, so whichever panel becomes visible is labelled.
                AbgleichGliederungManagement.GetPropertyDifferenceTexte(property.PackageGliederung, true, out string tmpOld, out string tmpNew);

                textOldValueLb.Text = tmpOld;
                kontenOldValueLb.Text = tmpOld;
                textNewValueLb.Text = tmpNew;
                kontenNewValueLb.Text = tmpNew;
            }

            // Must run before lastProperty is assigned, because ClearView resets lastProperty to
            // null.
            this.ClearView();

            lastProperty = property;

            // Datenarchivänderungen von Konten
            if (property is PropertyKontenDif datKonten)
            {
                kontenPanel.Dock = DockStyle.Fill;
                kontenPanel.Visible = true;

                // Copies, so the filtering below does not change the property's own lists.
                var tmpDif = new List<PropertyKontenDif.Kontozuordnung>(datKonten.Konten);
                var tmpArchiv = new List<PropertyKontenDif.Kontozuordnung>(datKonten.KontenArchiv);
                var tmpDifKv = datKonten.DifferentKonten();
                // Keeps only pure additions (null Key, non-null Value) that are not already in the
                // archive list and appends them to the new side. Example: Konten [A], KontenArchiv
                // [A], pairs (null,B) and (A,null) give old [A] and new [A,B].
                tmpDifKv.RemoveAll(x => x.Key != null || x.Value == null || tmpArchiv.Contains(x.Value));
                tmpArchiv.AddRange(tmpDifKv.Select(x => x.Value));

                // Filtering runs after the additions are appended, so added entries without a
                // Kontonummer are hidden too.
                if (ShowAllKonten == false)
                {
                    // Wenn keine Kontonummer angegeben ist, dann kann das Konto außen vor bleiben
                    tmpDif.RemoveAll(x => !x.HasKontonummer);
                    tmpArchiv.RemoveAll(x => !x.HasKontonummer);
                }
                kontenOldValueGrid.DataSource = tmpDif;
                kontenNewValueGrid.DataSource = tmpArchiv;
                // Runs after both DataSource assignments because it walks the rows the binding has
                // just created.
                CheckKontenFilter();
            }
            else
            { // alle Standard-Felder
                textTableLayoutPanel.Dock = DockStyle.Fill;
                textTableLayoutPanel.Visible = true;
                textOldValueTxt.Text = property?.ValueOldCompleteDisplay;
                textNewValueTxt.Text = property?.ValueNewCompleteDisplay;
            }
        }

        /// <summary>
        /// Empty lists are bound instead of null so the grids keep a data source, and resetting
        /// lastKontenDifferences forces GetKontenState to rebuild it for the next property.
        /// </summary>
        private void ClearView()
        {
            lastProperty = null;
            lastKontenDifferences = null;

            kontenPanel.Visible = false;
            kontenOldValueGrid.DataSource = new List<PropertyKontenDif.Kontozuordnung>();
            kontenNewValueGrid.DataSource = new List<PropertyKontenDif.Kontozuordnung>();

            textTableLayoutPanel.Visible = false;
            textOldValueTxt.Text = string.Empty;
            textNewValueTxt.Text = string.Empty;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // 27 is the Escape character; because KeyPreview is set on the form, this also fires
            // while a child control has focus.
            if (e.KeyChar == 27)
            {
                this.Close();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The cache is built from whichever entry is asked about first and is not keyed by
        /// property, so every row must belong to the same PropertyKonten until ClearView runs.
        /// Dictionary.Add requires each entry to appear at most once across all pairs.
        /// </summary>
        private KontenStates GetKontenState(PropertyKontenDif.Kontozuordnung zuordnung)
        {
            // Falls die zuvor berechneten Unterschiede verwaltet werden, dann entprechend zuordnen
            if (lastKontenDifferences == null)
            {
                lastKontenDifferences = new Dictionary<PropertyKontenDif.Kontozuordnung, KeyValuePair<PropertyKontenDif.Kontozuordnung, PropertyKontenDif.Kontozuordnung>>();
                foreach (var kv in zuordnung.PropertyKonten.DifferentKonten())
                {
                    if (kv.Key != null)
                        lastKontenDifferences.Add(kv.Key, kv);
                    if (kv.Value != null)
                        lastKontenDifferences.Add(kv.Value, kv);
                }
            }

            if (lastKontenDifferences.TryGetValue(zuordnung, out var dif) == false)
                return KontenStates.None;

            // (X,null) gives Removing, (null,X) gives Adding, and a pair with both sides set gives
            // Changing.
            if (dif.Key != null && dif.Value == null)
                return KontenStates.Removing;

            if (dif.Key == null && dif.Value != null)
                return KontenStates.Adding;

            return KontenStates.Changing;
        }

        /// <summary>
        /// Ruft die ungebundenen Werte ab
        /// </summary>
        private void GetKontenUnboundValue(C1FlexGrid grid, UnboundValueEventArgs e)
        {
            // Negative indices and rows without a Kontozuordnung, such as the header row, are
            // skipped.
            if (e.Row < 0 || e.Col < 0)
                return;

            if (grid.Cols[e.Col].Name != colKtoAssignStateUnbound)
                return;

            if (!(grid.Rows[e.Row].DataSource is PropertyKontenDif.Kontozuordnung zuordnung))
                return;

            var state = GetKontenState(zuordnung);
            // For None, e.Value stays unset, so the cell shows no image.
            if (state != KontenStates.None)
                e.Value = state;
        }

        /// <summary>
        /// Applies the same checks as GetKontenUnboundValue; MouseRow and MouseCol are negative
        /// when the pointer is outside the cells, which yields an empty tooltip.
        /// </summary>
        private string GetKontenToolTipText(C1FlexGrid grid, int row, int col)
        {
            if (row < 0 || col < 0)
                return string.Empty;

            if (grid.Cols[col].Name != colKtoAssignStateUnbound)
                return string.Empty;

            if (!(grid.Rows[row].DataSource is PropertyKontenDif.Kontozuordnung zuordnung))
                return string.Empty;

            var state = GetKontenState(zuordnung);
            switch (state)
            {
                case KontenStates.Adding: return "Konto wird der Gliederungsposition hinzugefügt";
                case KontenStates.Removing: return "Konto wird aus der Gliederungsposition entfernt";
                case KontenStates.Changing: return "Wechselkonteneinstellungen werden angepasst";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// With the button unchecked, hidden rows are shown again; with it checked, rows whose
        /// state is None are hidden. Redraw is switched off during the loop and restored in finally
        /// to its earlier value, even if an exception occurs.
        /// </summary>
        private void CheckKontenFilter()
        {
            var noDifs = kontenShowOnlyDiffsStripBn.Checked;

            foreach (var grid in new C1FlexGrid[] { kontenOldValueGrid, kontenNewValueGrid })
            {
                var redraw = grid.Redraw;
                if (grid.Redraw)
                    grid.Redraw = false;
                try
                {
                    foreach (Row row in grid.Rows)
                    {
                        // Die erste Zeile, welche die Ueberschriften enthält wird nicht berücksichtigt
                        if (!(row.DataSource is PropertyKontenDif.Kontozuordnung zuordnung))
                        {
                            continue;
                        }

                        // Zeile soll gruendsaetzlich angezeigt werden
                        if (noDifs == false && row.Visible == false)
                            row.Visible = true;
                        else if (noDifs == true && this.GetKontenState(zuordnung) == KontenStates.None)
                            row.Visible = false;
                    }
                }
                finally
                {
                    if (grid.Redraw != redraw)
                        grid.Redraw = redraw;
                }
            }
        }

        /// <summary>
        /// Because CheckOnClick is set, Checked has already toggled when Click fires, so the filter
        /// reads the new state.
        /// </summary>
        private void kontenShowOnlyDiffsStripBn_Click(object sender, EventArgs e)
        {
            CheckKontenFilter();
        }

        private void kontenOldValueGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            this.GetKontenUnboundValue(kontenOldValueGrid, e);
        }

        private void kontenOldValueGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
        }

        private void kontenOldValueGrid_MouseHoverCell(object sender, EventArgs e)
        {
            toolTip.SetToolTip(kontenOldValueGrid, GetKontenToolTipText(kontenOldValueGrid, kontenOldValueGrid.MouseRow, kontenOldValueGrid.MouseCol));
        }

        /// <summary>
        /// Reacts only to the WechselkontoPos column of a bound row whose GliederungKonto has a
        /// WechselkontoPos, and passes that position on to the subscribers.
        /// </summary>
        private void kontenOldValueGrid_DoubleClick(object sender, EventArgs e)
        {
            int row = kontenOldValueGrid.MouseRow;
            int col = kontenOldValueGrid.MouseCol;
            if (row < 0 || col < 0)
                return;

            var cn = kontenOldValueGrid.Cols[col].Name;
            if (cn != colKtoWechselkontoPos)
                return;

            if (!(kontenOldValueGrid.Rows[row].DataSource is PropertyKontenDif.Kontozuordnung zuordnung))
                return;

            if ((zuordnung.GliederungKonto.WechselkontoPos == null))
                return;

            this.OnJumpToPosition(new JumpToPositionEventArgs(zuordnung.GliederungKonto.WechselkontoPos));
        }

        private void kontenNewValueGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            this.GetKontenUnboundValue(kontenNewValueGrid, e);
        }

        private void kontenNewValueGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {

        }

        private void kontenNewValueGrid_MouseHoverCell(object sender, EventArgs e)
        {
            toolTip.SetToolTip(kontenNewValueGrid, GetKontenToolTipText(kontenNewValueGrid, kontenNewValueGrid.MouseRow, kontenNewValueGrid.MouseCol));
        }

        /// <summary>
        /// Same behaviour as kontenOldValueGrid_DoubleClick, but for the new-value grid.
        /// </summary>
        private void kontenNewValueGrid_DoubleClick(object sender, EventArgs e)
        {
            int row = kontenNewValueGrid.MouseRow;
            int col = kontenNewValueGrid.MouseCol;
            if (row < 0 || col < 0)
                return;

            var cn = kontenNewValueGrid.Cols[col].Name;
            if (cn != colKtoWechselkontoPos)
                return;

            if (!(kontenNewValueGrid.Rows[row].DataSource is PropertyKontenDif.Kontozuordnung zuordnung))
                return;

            if ((zuordnung.GliederungKonto.WechselkontoPos == null))
                return;

            this.OnJumpToPosition(new JumpToPositionEventArgs(zuordnung.GliederungKonto.WechselkontoPos));
        }

        /// <summary>
        /// Uses the form as sender and does nothing when there are no subscribers.
        /// </summary>
        protected virtual void OnJumpToPosition(JumpToPositionEventArgs e)
        {
            JumpToPosition?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            // ClearView drops the grid data sources and the cache before the designer components
            // are disposed.
            if (disposing)
                ClearView();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
