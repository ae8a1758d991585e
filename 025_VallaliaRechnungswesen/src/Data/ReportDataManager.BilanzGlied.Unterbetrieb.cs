using System.Collections.Generic;
using DrariRia;
using Vallalia.Rechnungswesen.Design;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        public sealed partial class BilanzGlied
        {
            // The column generated for each sub-company (by client id), read by GetExpandableCheckColumns.
            private readonly Dictionary<long, KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>> unterbetriebColumns
                = new Dictionary<long, KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();

            /// <summary>
            /// Spalteneinstellung erzeugen für die Unterbetriebe einer Konsolidierung: beside each current-year balance
            /// column one column per sub-company, over the same period, with the values of that client alone.
            /// Written from its callers (CreateTableColumns, GetExpandableCheckColumns) in the pattern of CreateTableColumnsVj.
            /// </summary>
            private IEnumerable<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>> CreateTableColumnsUnterbetrieb(ReportTable table, ReportColumn col, Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> checkZeit)
            {
                var list = new List<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();
                // Only current-year balance columns get sub-company columns; generated columns are not expanded again.
                if (this.unterbetriebe.Count == 0 || col.Time.RangeYear != 0 || col.Type != ReportColumnType.Saldo
                    || !checkZeit.TryGetValue(col, out GliederungCalculator.CalcZeitraum cz))
                {
                    return list;
                }

                foreach (Mandant unterbetrieb in this.unterbetriebe)
                {
                    var newCol = new ReportColumn();
                    newCol.Type = col.Type;
                    newCol.Width = col.Width;
                    newCol.ExpandWidth = col.ExpandWidth;
                    newCol.AlignmentHorz = ReportAlignmentHorz.Right;
                    newCol.Time.ParseSettingsText(col.Time.CreateSettingsText());
                    newCol.Title = unterbetrieb.Nummer + " " + unterbetrieb.Bezeichnung;
                    // guess: the client's own (not consolidated) values of the same period
                    var kvp = new KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>(newCol,
                        new GliederungCalculator.CalcZeitraum(cz.Beginn, cz.Ende, cz.WertArt, unterbetrieb.Id, (int)unterbetrieb.Nummer, cz.Kontenwert, true));
                    this.unterbetriebColumns[unterbetrieb.Id] = kvp;
                    list.Add(kvp);
                }

                // inserted right after the source column one by one, so reversed they end in the order of the list
                list.Reverse();
                return list;
            }

            /// <summary>
            /// Extra columns beside the outline's columns. This version's only extra column, the pre-column (Vorspalte),
            /// is added with its balance column (AddVorpsalte), so none is generated here.
            /// </summary>
            private IEnumerable<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>> CreateTableColumnsExtra(ReportTable table, ReportColumn col, Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> checkZeit)
            {
                return new List<KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>>();
            }

            /// <summary>The column generated for the sub-company, or null when none was.</summary>
            private KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>? GetCheckDatesKvp(Mandant unterbetrieb)
            {
                if (unterbetrieb != null && this.unterbetriebColumns.TryGetValue(unterbetrieb.Id, out var kvp))
                    return kvp;
                return null;
            }
        }
    }
}
