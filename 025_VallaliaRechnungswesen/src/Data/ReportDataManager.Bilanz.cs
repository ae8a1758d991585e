/*
 * Supports the balance-sheet report by deciding whether a calculated value is shown as a group
 * sum, and by computing calculation columns from other columns' values through a formula. It also
 * tells which columns may carry a sum over, lists columns whose width can expand, and releases
 * report state on dispose. IsGruppensumme and Formula both work from the value's parent position
 * and the shared settingsBilanz. Formula fetches each referenced column's value through
 * GetCalcValue. Dispose drops the report and settings references and empties the cached
 * collections before the base class disposes.
 */
namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    
    using Vallalia;
    using Vallalia.BusinessObjects;
    using DrariRia;
    using Vallalia.Rechnungswesen.Buchen;
    using Vallalia.Rechnungswesen.Design;
    using Vallalia.Rechnungswesen.Data;
    using Vallalia.Anlag.Bo;
    using Vallalia.Anlag.Lib;
    using Vallalia.Anlag.Data;
    using Vallalia.Lizenz;
    using Vallalia.Schluessel;

    public partial class ReportDataManager
    {
        public sealed partial class BilanzGlied : ReportDataManager.ExtendedDataManager
        {
            // its fields (reportBilanz, settingsBilanz, the column and position caches) are declared in BilanzGlied.cs

            private bool IsGruppensumme(GliederungCalculator.IWertBase wert, out int visibleIndex, out int visibleCount)
            {
                GliederungCalculator.IPositionwert parent = wert.WerteListe.FindPositionswert(wert);
                GliederungNumerierung verdichtungNum = GetVerdichtungNumerierung(parent);
                List<GliederungNumerierung> verdichtungen = GetVerdichtungen(parent);
                GliederungNumerierung verdichtungTiefste = GetVerdichtungTiefste(parent);

                // With no consolidation, a value whose position has no printable accounts is never
                // a group sum; visibleIndex -1 and visibleCount 0 mark it as not shown.
                if (settingsBilanz.ListeGlied.Verdichtung == ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung && GetPrintableKonten(parent).Count() == 0)
                {
                    visibleIndex = -1;
                    visibleCount = 0;
                    return false;
                }
                else if ((settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung))
                {
                    // With consolidation on, a value is rejected in several cases: its position
                    // has no parent, or the deepest consolidation level is set and differs from
                    // this position's level. It is also rejected if the parent is a key, heading,
                    // page, line or sub-line entry, or an unnamed plain or stepped position.
                    if (parent.Parent == null ||
                        (verdichtungTiefste != GliederungNumerierung.None
                        && verdichtungTiefste != verdichtungNum)
                        || parent.Parent.PositionTyp == GliederungPositionstyp.Schluessel
                        || parent.Parent.PositionTyp == GliederungPositionstyp.SchluesselKoSt
                        || (parent.Parent.PositionTyp == GliederungPositionstyp.None && String.IsNullOrWhiteSpace(parent.Parent.Bezeichnung))
                        || (parent.Parent.PositionTyp == GliederungPositionstyp.Staffelsatz && String.IsNullOrWhiteSpace(parent.Parent.Bezeichnung))
                        || parent.Parent.PositionTyp == GliederungPositionstyp.Ueberschrift
                        || parent.Parent.PositionTyp == GliederungPositionstyp.UeberschriftGedruckt
                        || parent.Parent.PositionTyp == GliederungPositionstyp.UeberschriftUnterstrichen
                        || parent.Parent.PositionTyp == GliederungPositionstyp.Unterzeile
                        || parent.Parent.PositionTyp == GliederungPositionstyp.Seite
                        || parent.Parent.PositionTyp == GliederungPositionstyp.Zeile
                        || parent.Parent.PositionTyp == GliederungPositionstyp.SchluesselBIWES
                        )
                    {
                        visibleIndex = -1;
                        visibleCount = 0;
                        return false;
                    }
                }
                // Every case not rejected above, including no consolidation with printable
                // accounts, takes its answer and index/count from GetAsChildInfo.
                return GetAsChildInfo(wert, out visibleIndex, out visibleCount);
            }

            private bool Formula(ReportTable table, ReportTableColumn column, bool inTEuro, GliederungCalculator.IWertBase wert, out string valueDisplay, out object valueOriginal)
            {
                // A null formula becomes empty and surrounding whitespace is trimmed, so a blank
                // formula takes the early return below.
                String formula = (column.ReportColumn.Formula.Formula ?? String.Empty).Trim();

                if (column.ReportColumn.Type != ReportColumnType.Calculation || String.IsNullOrEmpty(formula))
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                // Set by the converter once at least one referenced column has delivered an actual
                // value.
                bool oneHasValue = false;

                // The parser calls this for each column referenced in the formula and puts the
                // returned text in its place.
                Converter<ReportColumn, String> converter =
                    (item) =>
                    {
                        // Ersetze Column-Guid durch Werte
                        ReportTableColumn tablecol = table.FindColumn(item);
                        // A referenced column that is not in this table is replaced by a marker
                        // text instead of a number.
                        if (tablecol == null)
                            return "!Unbekannte Spaltenangabe!";
                        GliederungCalculator.IPositionwert positionwert = wert as GliederungCalculator.IPositionwert;
                        bool isPositionSum = false;
                        if (positionwert != null)
                        {
                            // A position that cannot display a value contributes only if
                            // GetPositionSum reports it as a position sum; otherwise it is
                            // replaced by "0" without counting as a value.
                            if (!positionwert.CanDisplayValue)
                            {
                                isPositionSum = GetPositionSum(positionwert);
                                if (!isPositionSum)
                                    return "0";
                            }
                        }
                        string valDisplay; object valOriginal;
                        // If no value can be computed, "0" is used and oneHasValue stays
                        // unchanged.
                        if (!GetCalcValue(wert, tablecol.ReportColumn, inTEuro, isPositionSum, true, out valDisplay, out valOriginal))
                            return "0";
                        decimal d;
                        // A display text that does not parse leaves d at 0, yet still counts as a
                        // value.
                        decimal.TryParse(valDisplay, out d);
                        oneHasValue = true;
                        return d.ToString();
                    };
                formula = ReportFormulaParser.ParseFormula(table, formula, converter);
                // If every reference fell back to "0" or the marker, the cell stays empty rather
                // than showing a computed zero.
                if(!oneHasValue) // Wenn kein Betrag enthalten ist, kein Wert
                {
                    valueDisplay = null;
                    valueOriginal = null;
                    return false;
                }
                // The substituted formula is evaluated by DataManager.GetFormulaValue, which also
                // fills both outputs.
                return DataManager.GetFormulaValue(formula, out valueDisplay, out valueOriginal);
            }

            /// <summary>
            /// Decides whether a column's value may be carried over: columns filled from a
            /// calculated value follow their type's sum flag, formula columns follow the formula's
            /// sum permission, and all other columns give false.
            /// </summary>
            internal bool IsUebtragColumn(ReportColumn col, GliederungCalculator.IWertBase wert)
            {
                if (col == null)
                    throw new ArgumentNullException("col");
                if (IsColumnCalcValue(col, wert))
                {
                    return col.Type.IsSumCol;
                }
                else if (col.Type == ReportColumnType.Calculation)
                {
                    return col.Formula.IsSumAllowed;
                }
                return false;
            }

            protected override IEnumerable<ReportColumn> GetExpandableCheckColumns(bool checkInnerTables)
            {
                // For each sub-company, and only when inner tables are checked, the column from
                // its check-date pair is yielded if it expands in width.
                foreach (Mandant unterbetrieb in unterbetriebe)
                {
                    if (checkInnerTables)
                    {
                        KeyValuePair<ReportColumn, GliederungCalculator.CalcZeitraum>? res = GetCheckDatesKvp(unterbetrieb);
                        if (res != null
                            && res.Value.Key.ExpandWidth != ReportExpands.None
                            && (res.Value.Key.ExpandWidth != ReportExpands.ValueOnly || unterbetriebe.Count > 0 /* guess: the report runs for sub-companies */))
                            yield return res.Value.Key;
                    }
                }
                // The base class columns are yielded after the sub-company columns.
                foreach (ReportColumn col in base.GetExpandableCheckColumns(checkInnerTables))
                {
                    yield return col;
                }
            }

            
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // References and cached collections are released only on explicit disposal;
                    // base.Dispose runs in both cases, after this cleanup.
                    this.reportBilanz = null;
                    this.settingsBilanz = null;
                    this.Gliederungswerte = null;
                    this.zeitraeume.Clear();
                    this.uebertrag.Clear();
                    this.vorspalteSaldo.Clear();
                    this.saldoVorspalte.Clear();
                    this.positionSums.Clear();
                    this.positionEbeneWidths.Clear();
                    this.asChildInfos.Clear();
                }

                base.Dispose(disposing);
            }
        }
    }
}
