/*
 * Computes and lays out a balance sheet by structure (Gliederung) for the client and key date of
 * the table list. The parameterless Calculate builds a CalcZeitraum per value column, collects the
 * distinct periods and loads accounts, debtors, creditors and the structure through the data
 * manager. It then has the structure compute its position values. The other overload takes
 * precomputed values and periods instead. Both clear the per-run state with ClearHelper and end in
 * CalculateReally, which builds the tables and rasterizes them. Optional Vorspalten are extra
 * columns derived from yearly Saldo columns and share their period.
 */
using System;
using Vallalia.ComponentModel;
using System.Collections.Generic;
using Vallalia.Datalayer;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Korrespondenz;
using Vallalia.Connector;
using vallaliaR = Vallalia.AuswertungenLib.Properties.Resources;
using Vallalia.Korrespondenz.Bausteine;
using DrariRia;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Languages;
using System.Drawing;
using System.ComponentModel;
using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed partial class BilanzGlied : ExtendedDataManager
        {
            /// <summary>
            /// Layout and settings for this report, supplied by the constructor.
            /// </summary>
            Design.ReportBilanz reportBilanz;
            ReportSettingsBilanz settingsBilanz;
            /// <summary>
            /// Period to compute for each value column, including the generated Vorspalten; filled
            /// by both Calculate overloads and cleared by ClearHelper.
            /// </summary>
            readonly Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> zeitraeume;
            readonly Dictionary<ReportTableRow, Dictionary<ReportColumn, decimal>> uebertrag;
            readonly Dictionary<GliederungCalculator.IPositionwert, bool> positionSums;
            readonly Dictionary<GliederungCalculator.IPositionwert, uint> positionEbeneWidths;
            readonly Dictionary<GliederungCalculator.IWertBase, KeyValuePair<int, int>> asChildInfos;
            readonly Dictionary<GliederungBereich, GliederungNumerierung> verdichtungTiefste;
            /// <summary>
            /// Consolidated sub-clients, sorted by descending Nummer.
            /// </summary>
            readonly List<Mandant> unterbetriebe;
            
            /// <summary>
            /// Two-way mapping between a Vorspalte and its Saldo column; AddVorpsalte always fills
            /// both together.
            /// </summary>
            readonly Dictionary<Design.ReportColumn, Design.ReportColumn> vorspalteSaldo;
            readonly Dictionary<Design.ReportColumn, Design.ReportColumn> saldoVorspalte;

            /// <summary>
            /// Height of an 'X' in the table list's regular font, set at the start of
            /// CalculateReally.
            /// </summary>
            uint uebertragHeight;
            /// <summary>
            /// Twice the width of a bold 'X' in the balance font, set in CalculateReally.
            /// </summary>
            uint defaultPosNrWidth;

            /// <summary>
            /// Deepest structure level printed; -1: all levels. Nothing in this version restricts it
            /// (written from the callers in ReportDataManager.BilanzGlied.CellBezeichnung.cs).
            /// </summary>
            internal int RestrictionMaxGliederingTiefe { get; set; } = -1;

            /// <summary>
            /// Creates empty helper collections only; no data is loaded until Calculate runs.
            /// </summary>
            internal BilanzGlied(ReportDataManager dataManager, ReportTableList tableList, Design.ReportBilanz reportBilanz, ReportSettingsBilanz settingsBilanz)
                : base(dataManager, tableList)
            {
                this.reportBilanz = reportBilanz;
                this.settingsBilanz = settingsBilanz;
                this.zeitraeume = new Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum>();
                this.uebertrag = new Dictionary<ReportTableRow, Dictionary<ReportColumn, decimal>>();
                this.vorspalteSaldo = new Dictionary<Design.ReportColumn, Design.ReportColumn>();
                this.saldoVorspalte = new Dictionary<Design.ReportColumn, Design.ReportColumn>();
                this.unterbetriebe = new List<Mandant>();
                this.positionSums = new Dictionary<GliederungCalculator.IPositionwert, bool>();
                this.positionEbeneWidths = new Dictionary<GliederungCalculator.IPositionwert, uint>();
                this.asChildInfos = new Dictionary<GliederungCalculator.IWertBase, KeyValuePair<int, int>>();
                this.verdichtungTiefste = new Dictionary<GliederungBereich, GliederungNumerierung>();
            }

            /// <summary>
            /// Computed position values; null after ClearHelper and set by either Calculate
            /// overload.
            /// </summary>
            public GliederungCalculator.IGliederungswerte Gliederungswerte { get; private set; }

            /// <summary>
            /// Stays null in the parameterless Calculate; only the other overload sets it.
            /// </summary>
            private List<GliederungBereich> ValidBereiche { get; set; }

            /// <summary>
            /// True only when ListeGlied exists, a compression level other than OhneVerdichtung is
            /// chosen, and group sums in the main column are requested.
            /// </summary>
            private bool GruppensummenInHauptspalte
            {
                get { return this.settingsBilanz?.ListeGlied != null && this.settingsBilanz.ListeGlied.Verdichtung != ReportSettingsBilanz.BilanzVerdichtungen.OhneVerdichtung
                        && this.settingsBilanz.ListeGlied.GruppensummenInHauptspalte; }
            }

            public void Calculate()
            {
                this.ClearHelper();
                // Structure id 0 means none was chosen; an info table is shown and nothing is
                // computed.
                if (this.settingsBilanz.ListeGlied.GliederungId == 0)
                {
                    this.SetInfoTable("Keine Bilanzgliederung angegeben.");
                    return;
                }

                // Consolidation only applies when the client is a Hauptbetrieb. Loaded clients are
                // de-duplicated by Id and re-fetched through CheckLoadMandant.
                if (this.settingsBilanz.ListeGlied.Konsolidiert && this.TableList.Mandant.IsHauptbetrieb)
                {
                    var unterbetrieb = new Dictionary<long, Mandant>();
                    foreach (Mandant m in GliederungCalculator.LoadKonsolidierungsMandanten(this.DataManager.Pool, TableList.Mandant.Id
                        , this.TableList.Stichtag).Values)
                    {
                        if (!unterbetrieb.ContainsKey(m.Id))
                            unterbetrieb.Add(m.Id, this.DataManager.CheckLoadMandant(m.Id));
                    }
                    this.unterbetriebe.AddRange(unterbetrieb.Values);
                    this.unterbetriebe.Sort((x, y) => y.Nummer.CompareTo(x.Nummer));
                }

                // Summen/Salden as the value source switches all periods to SummenSalden;
                // otherwise balances before closing are used.
                KontenwertArt kwArt = KontenwertArt.SaldoVorSummenAbschluss;
                if (settingsBilanz.WertHerkunft == BuchungBilanzTypen.SummenSalden)
                    kwArt = KontenwertArt.SummenSalden;
                // A column only gets a period when it holds calculated values and the data manager
                // can derive its time range.
                foreach (var rc in this.reportBilanz.Columns)
                {
                    TimeRange tr;
                    if (this.IsColumnCalcValue(rc, null) && DataManager.GetZeitraum(this.TableList, rc, settingsBilanz.ListeGlied.VorjahreBisStichtag, out tr))
                    {
                        // Saldo and both percentage types use SaldoMitEB and Eb uses EB; any other
                        // calculated column type keeps the zero value.
                        GliederungCalculator.Kontenwert kw = 0;
                        if (rc.Type == Design.ReportColumnType.Saldo)
                            kw = GliederungCalculator.Kontenwert.SaldoMitEB;
                        else if (rc.Type == Design.ReportColumnType.Eb)
                            kw = GliederungCalculator.Kontenwert.EB;
                        else if (rc.Type == Design.ReportColumnType.ProzentSumme)
                            kw = GliederungCalculator.Kontenwert.SaldoMitEB;
                        else if (rc.Type == Design.ReportColumnType.ProzentGruppe)
                            kw = GliederungCalculator.Kontenwert.SaldoMitEB;

                        var cz = new GliederungCalculator.CalcZeitraum(tr.Beginn, tr.Ende, kwArt, kw);
                        this.zeitraeume.Add(rc, cz);

                        if ((this.settingsBilanz.ListeGlied.ExtraColumns & ReportSettingsBilanz.BilanzExtraColumns.Vorspalte) != 0)
                            AddVorpsalte(rc, cz);
                    }
                }

                // Dictionary used as a set of distinct periods, so columns with the same period
                // are computed only once.
                var czs = new Dictionary<GliederungCalculator.CalcZeitraum, object>();
                // Working copy, so columns added by the table-column generators never enter
                // zeitraeume itself.
                Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> reprtCols = new Dictionary<Design.ReportColumn, GliederungCalculator.CalcZeitraum>(this.zeitraeume);

                foreach (var v in reprtCols.Keys)
                {
                    if (!czs.ContainsKey(this.zeitraeume[v]))
                        czs.Add(this.zeitraeume[v], null);
                }

                foreach (var createTable in this.CreateTableColumns())
                {
                    // Iterates over a snapshot of the keys because reprtCols is extended inside
                    // the loop. Columns added here are not passed to the same generator again.
                    foreach (Design.ReportColumn rc in new List<Design.ReportColumn>(reprtCols.Keys))
                    {
                        foreach (var v in createTable(null, rc, reprtCols))
                        {
                            // Invalid periods are dropped; valid ones also join the distinct set.
                            if (v.Value.IsValid)
                            {
                                if (!czs.ContainsKey(v.Value))
                                    czs.Add(v.Value, null);
                                reprtCols.Add(v.Key, v.Value);
                            }
                        }
                    }
                }

                // No periods means nothing to compute, and no table is built.
                if (czs.Count == 0)
                    return;

                // Status messages use -3 as the progress value; the loads run in the order
                // accounts, debtors, creditors, structure.
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                this.DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag);
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Debitoren werden geladen...", -3));
                this.DataManager.CheckLoadDebitoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Kreditoren werden geladen...", -3));
                this.DataManager.CheckLoadKreditoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Gliederung wird geladen ...", -3));
                var gliederung = this.DataManager.CheckLoadGliederung(this.TableList.Mandant.Id
                    , this.settingsBilanz.ListeGlied.GliederungId, this.TableList.Stichtag, false, this.TableList.LanguageCulture);

                // A structure that cannot be loaded aborts with an ArgumentException naming the
                // id.
                if (gliederung == null)
                    throw new ArgumentException("Gliederung mit der Id " + this.settingsBilanz.ListeGlied.GliederungId + " konnte nicht geladen werden.");

                // The structure's own UseVerdichtungskonto is replaced by the setting only for
                // this computation. The finally block restores it even if GetPositionswerte
                // throws.
                var useVerdichtungskonto = gliederung.UseVerdichtungskonto;
                gliederung.UseVerdichtungskonto = settingsBilanz.ListeGlied.UseVerdichtungskonto;
                try
                {
                    this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Gliederung wird berechnet ...", -3));
                    // All distinct periods are computed in one call, with the chart-of-accounts
                    // number of the fiscal year.
                    this.Gliederungswerte = gliederung.GetPositionswerte(this.DataManager.Pool, this.DataManager.PoolVb, TableList.Stichtag, new List<GliederungCalculator.CalcZeitraum>(czs.Keys)
                        , TableList.Wirtschaftsjahr.Kontenplan.Nummer, GliederungCalculator.GliederungswerteListenTypen.Default);
                }
                finally
                {
                    gliederung.UseVerdichtungskonto = useVerdichtungskonto;
                }

                this.CalculateReally();
            }

            /// <summary>
            /// Variant for callers that already hold computed values; those values must come from
            /// the structure configured in the settings.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Calculate(GliederungCalculator.Gliederungswerte gliederungswerte, Dictionary<ReportColumn, GliederungCalculator.CalcZeitraum> useZeitraeume, List<GliederungBereich> validBereiche)
            {
                if (gliederungswerte == null)
                    throw new ArgumentNullException("gliederungswerte");
                if (useZeitraeume == null)
                    throw new ArgumentNullException("useZeitraeume");
                if (gliederungswerte.BaseGliederung.Id != this.settingsBilanz.ListeGlied.GliederungId)
                    throw new ArgumentException("Werte stammen nicht von der Gliederung welche in den Einstellungen angegeben ist.", "gliederungswerte");

                // Clearing comes after the argument checks, so an invalid call leaves the previous
                // results in place.
                this.ClearHelper();

                this.Gliederungswerte = gliederungswerte;
                this.ValidBereiche = validBereiche;

                // Adding to zeitraeume throws on a duplicate column; ClearHelper ensures it starts
                // empty.
                foreach (var v in useZeitraeume)
                {
                    this.zeitraeume.Add(v.Key, v.Value);
                    if ((this.settingsBilanz.ListeGlied.ExtraColumns & ReportSettingsBilanz.BilanzExtraColumns.Vorspalte) != 0)
                        this.AddVorpsalte(v.Key, v.Value);
                }

                // Same load calls and status messages as the parameterless Calculate; the returned
                // structure is not used here.
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Sachkonten werden geladen...", -3));
                this.DataManager.CheckLoadSachkonten(this.TableList.Mandant.Id, this.TableList.Stichtag);
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Debitoren werden geladen...", -3));
                this.DataManager.CheckLoadDebitoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Kreditoren werden geladen...", -3));
                this.DataManager.CheckLoadKreditoren(this.TableList.Mandant.Id, this.TableList.Stichtag);
                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Gliederung wird geladen ...", -3));
                this.DataManager.CheckLoadGliederung(this.TableList.Mandant.Id, this.settingsBilanz.ListeGlied.GliederungId
                    , this.TableList.Stichtag, false, this.TableList.LanguageCulture);

                this.CalculateReally();
            }

            /// <summary>
            /// Adds a Vorspalte only for a Saldo column covering a whole year with RangeYear 0. The
            /// new column copies alignment, expansion, width and text cutting.
            /// </summary>
            private void AddVorpsalte(Design.ReportColumn rc, GliederungCalculator.CalcZeitraum cz)
            {
                if (rc.Type == Design.ReportColumnType.Saldo
                    && rc.Time.Type == ReportTimeTypes.Year
                    && rc.Time.RangeYear == 0)
                {
                    var vrc = new Design.ReportColumn();
                    vrc.AlignmentHorz = rc.AlignmentHorz;
                    vrc.ExpandWidth = rc.ExpandWidth;
                    vrc.Width = rc.Width;
                    vrc.CutText = rc.CutText;

                    var vt = new List<string>();
                    if (!string.IsNullOrEmpty(rc.GetTitle(this.TableList.LanguageCulture)))
                    {
                        using (System.IO.StringReader reader = new System.IO.StringReader(rc.GetTitle(this.TableList.LanguageCulture)))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                // Keeps each title line containing EUR or EURO as a whole word,
                                // case-insensitive, and blanks all other lines, so both columns
                                // have the same number of title lines. For example,
                                // "Wirtschaftsjahr" and "EUR" becomes an empty line and "EUR".
                                // "TEUR" is blanked, because T is a word character.
                                if (!string.IsNullOrEmpty(line) && System.Text.RegularExpressions.Regex.IsMatch(line, @"(^|[^\w])(eur[o]?)([^\w]|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                                    vt.Add(line ?? "");
                                else
                                    vt.Add(string.Empty);
                            }
                        }
                    }
                    vrc.Title = vt.Count == 0
                        ? string.Empty
                        : string.Join(Environment.NewLine, vt.ToArray());

                    // Dictionary.Add throws if the Saldo column already has a Vorspalte.
                    vorspalteSaldo.Add(vrc, rc);
                    saldoVorspalte.Add(rc, vrc);

                    // The Vorspalte shares the Saldo column's period, so it adds no extra
                    // computation.
                    zeitraeume.Add(vrc, cz);
                }
            }

            /// <summary>
            /// Builds the output from Gliederungswerte and the helper dictionaries. It does nothing
            /// when no position is printable.
            /// </summary>
            void CalculateReally()
            {
                this.uebertragHeight = (uint)DataManager.GetLetterSize(this.TableList.Settings.FontName, this.TableList.Settings.FontSize, FontStyle.Regular, 'X').Height;
                var letter = DataManager.GetLetterSize(this.settingsBilanz.FontName, this.settingsBilanz.FontSize, FontStyle.Bold, 'X');

                this.defaultPosNrWidth = (uint)(letter.Width * 2);

                // Checks for any printable position by stopping at the first one, before the
                // status message and the full list are built.
                var hasValues = false;
                foreach (var v in this.GetPrintablePositions())
                {
                    hasValues = true;
                    break;
                }
                if (!hasValues)
                    return;

                this.DataManager.OnStatusChanged(new Vallalia.ComponentModel.StatusChangedEventArgs("Werte werden aufbereitet...", -3));

                var posList = new List<GliederungCalculator.IPositionwert>(this.GetPrintablePositions());
                if (posList.Count == 0)
                    return;

                // The first table is filled with false and then removed below. Only the second
                // table, filled with true, stays in the table list.
                var tbTotalHeader = this.CreateTable(posList[0]);
                this.Assign(tbTotalHeader, posList, false);

                var tbValues = this.CreateTable(posList[0]);
                var deleteTables = new List<ReportTable>();

                // Every table except tbValues is removed, including tbTotalHeader and any tables
                // from an earlier run.
                foreach (ReportTable tb in this.TableList.Tables)
                {
                    if (tb != tbValues)
                        deleteTables.Add(tb);
                }
                this.TableList.RemoveTables(deleteTables);

                this.Assign(tbValues, posList, true);

                // Rasterizing runs last, after all values are in tbValues.
                this.DoRaster(false);
            }

            /// <summary>
            /// Resets all per-run state so a repeated Calculate neither keeps old results nor fails
            /// on duplicate keys.
            /// </summary>
            void ClearHelper()
            {
                this.Gliederungswerte = null;
                this.ValidBereiche = null;
                this.zeitraeume.Clear();
                this.vorspalteSaldo.Clear();
                this.saldoVorspalte.Clear();
                this.unterbetriebe.Clear();
                this.positionEbeneWidths.Clear();
                this.asChildInfos.Clear();
                this.verdichtungTiefste.Clear();
                this.uebertrag.Clear();
                this.positionSums.Clear();
            }
        }
    }
}
