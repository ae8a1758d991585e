/*
 * Offers bookkeeping operations for Kostenstellen and Kostenträger on top of a ManagerPool. The
 * operations search and load table groups, convert Gliederungen and compute their values, load and
 * save tables and bookings, and generate AutomatischeUmbuchungen bookings from table definitions.
 * Most loaders delegate to a manager taken from Pool and then enrich the results in place through
 * two private helpers: one fills display numbers for source and target ids and accounts, the other
 * fills usage counts of table groups. Several reads run hand-built PostgreSQL directly over
 * Pool.Connection. BildenTabellenBuchungen returns new, changed and deleted bookings, and
 * SaveBildungen then persists such a list in one transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Text;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Buchen;
using DrariRia;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Buchhaltung mit Kostenstellen und Kostenträger
    /// </summary>
    public class SolmerexBuchhaltungManager : IDisposable
    {
        #region Variables

        /// <summary>
        /// Pool created or received by the constructors and read everywhere through the Pool
        /// property.
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")]
        private ManagerPool managerPool;
        /// <summary>
        /// True only when the string constructor created the pool, so Dispose disposes only pools
        /// this instance owns; a pool passed in remains the caller's to dispose.
        /// </summary>
        private bool ownManagerPool;

        #endregion

        #region Constructors
        /// <summary>
        /// Erstellt eine neue Instanz der Klasse.
        /// </summary>
        /// <param name="laufwerk">Zentrallaufwerk</param>
        /// <exception cref="ArgumentException">Kein Zentrallaufwerk angegeben.</exception>
        public SolmerexBuchhaltungManager(string laufwerk)
        {
            // A null or empty drive is rejected before the pool is created.
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }

            managerPool = new ManagerPool(laufwerk);
            ownManagerPool = true;
        }

        /// <summary>
        /// Erstellt eine neue Instanz der Klasse.
        /// </summary>
        /// <param name="managerPool">ManagerPool</param>
        /// <exception cref="ArgumentNullException">Kein ManagerPool angegeben.</exception>
        public SolmerexBuchhaltungManager(ManagerPool managerPool)
        {
            // A pool handed in is used as it is and marked as not owned.
            this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            ownManagerPool = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// ManagerPool
        /// </summary>
        public ManagerPool Pool
        {
            get
            {
                return managerPool;
            }
        }

        #endregion

        #region Methods6


        #region Definition - Tabellengruppen

        /// <summary>
        /// Sucht Tabellengruppen abhängig vom Mandanten und dem angegebenen Suchtext.
        /// </summary>
        public List<SolmerexTabelleGruppe> SearchTabellenGruppe(long mandantId, string searchText, int maxResult, bool mitAnzahlVerwendung)
        {
            // Returns the empty list for a null or empty search text without touching the
            // database.
            List<SolmerexTabelleGruppe> list = new List<SolmerexTabelleGruppe>();
            if (string.IsNullOrEmpty(searchText))
            {
                return list;
            }

            string baseSql = string.Empty;
            // Each of the five search variants reuses this template. [PLATZHALTER] becomes the
            // variant index, so every row carries the rule that found it in sequenceSearchId, next
            // to the group number in sequenceHelpNr. Only non-deleted groups of the given Mandant
            // are searched.
            string sqlTemplate = $@"
SELECT 
nummer AS sequenceHelpNr,
[PLATZHALTER] AS sequenceSearchId,
{KostenstellenTabelleGruppeManager.StandardFieldList}
FROM {KostenstellenTabelleGruppeManager.StandardFromList}
WHERE geloescht = FALSE AND mandantid = {mandantId}
";

            // 0-4 includes NummerEqual, NummerStart, BezeichnungEqual, BezeichnungStartwiese, BezeichnungContains
            for (int i = 0; i < 5; i++)
            {
                // Variant 0 is an exact number match, 1 a number prefix, 2 an exact Bezeichnung, 3
                // a Bezeichnung prefix and 4 a Bezeichnung substring, so a lower index means a
                // closer match. Each variant is added to baseSql through Strings.AppendText with a
                // UNION ALL separator.
                switch (i)
                {
                    case 0:
                        {
                            // The exact-number variant applies only when the text parses as a
                            // positive int. For "abc" or "0" it is left out and the other four
                            // variants still run.
                            bool isNumeric = int.TryParse(searchText, out int n);
                            if (isNumeric && n > 0)
                            {
                                baseSql = Strings.AppendText(baseSql, $" {Environment.NewLine} UNION ALL {Environment.NewLine} ") + (string.Format(" {0} AND nummer = {1} ", sqlTemplate.Replace("[PLATZHALTER]", i.ToString()), n));
                            }

                            break;
                        }

                    case 1:
                        {
                            // The number column is cast to text so that ILIKE can match a prefix:
                            // "12" finds 12, 120 and 1234. The search text goes through
                            // VallaliaDbUtils.StringToSQL for the connection's server type before
                            // it is placed in the SQL.
                            baseSql = Strings.AppendText(baseSql, $" {Environment.NewLine} UNION ALL {Environment.NewLine} ") + " " + sqlTemplate.Replace("[PLATZHALTER]", i.ToString()) + " AND CAST(nummer AS VARCHAR(50)) ILIKE " + Vallalia.Data.VallaliaDbUtils.StringToSQL(searchText + "%", Pool.Connection.ServerType) + " ";
                            break;
                        }

                    case 2:
                        {
                            // ILIKE is PostgreSQL's case-insensitive LIKE, so without wildcards
                            // this is an equality test that ignores case.
                            baseSql = Strings.AppendText(baseSql, $" {Environment.NewLine} UNION ALL {Environment.NewLine} ") + " " + sqlTemplate.Replace("[PLATZHALTER]", i.ToString()) + " AND bezeichnung ILIKE " + Vallalia.Data.VallaliaDbUtils.StringToSQL(searchText, Pool.Connection.ServerType) + " ";
                            break;
                        }

                    case 3:
                        {
                            baseSql = Strings.AppendText(baseSql, $" {Environment.NewLine} UNION ALL {Environment.NewLine} ") + " " + sqlTemplate.Replace("[PLATZHALTER]", i.ToString()) + " AND bezeichnung ILIKE " + Vallalia.Data.VallaliaDbUtils.StringToSQL(searchText + "%", Pool.Connection.ServerType) + " ";
                            break;
                        }

                    case 4:
                        {
                            // Wildcards on both sides make this the broadest variant, so it also
                            // returns every row found by variants 2 and 3.
                            baseSql = Strings.AppendText(baseSql, $" {Environment.NewLine} UNION ALL {Environment.NewLine} ") + " " + sqlTemplate.Replace("[PLATZHALTER]", i.ToString()) + " AND bezeichnung ILIKE " + Vallalia.Data.VallaliaDbUtils.StringToSQL("%" + searchText + "%", Pool.Connection.ServerType) + " ";
                            break;
                        }

                    default:
                        throw new InvalidOperationException("Iteration fehlerhaft.");
                }
            }

            // DISTINCT ON (1) keeps one row per group number. Because the inner ORDER BY sorts by
            // sequenceSearchId within each number, the kept row is the best-ranked match. Example:
            // for "12", group 12 is found by variants 0 and 1 and survives once with id 0. The
            // outer query then sorts by match quality and Bezeichnung, and it applies LIMIT only
            // when maxResult is positive, so zero or less returns all rows.
            baseSql = $@"
SELECT sql.* FROM
(
    SELECT DISTINCT ON (1) sql.* 
    FROM 
    ({baseSql}
    ) AS sql
    ORDER BY sequenceHelpNr, sequenceSearchId
) AS sql
ORDER BY sequenceSearchId, bezeichnung
{(maxResult > 0 ? $"LIMIT {maxResult}" : string.Empty)}
";

            // Rows are read in the query's order, so the list keeps the ranking by match variant.
            using (var dr = VallaliaDataConnector.ExecuteReader(Pool.Connection, baseSql))
            {
                while (dr.Read())
                {
                    SolmerexTabelleGruppe g = new SolmerexTabelleGruppe();
                    ((ISupportInitialize)g).BeginInit();

                    // The first two columns are the helper columns sequenceHelpNr and
                    // sequenceSearchId, so the StandardFieldList columns start at index 2, the
                    // value passed here.
                    KostenstellenTabelleGruppeManager.LoadFromReader(dr, g, 2);

                    ((ISupportInitialize)g).EndInit();

                    list.Add(g);
                }
            }

            // Usage counts cost one more query, so they are loaded only on request and only when
            // something was found.
            if (mitAnzahlVerwendung && list.Count > 0)
            {
                LoadZusaetzeGruppeAnzahlverwendung(mandantId, list);
            }

            return list;
        }

        /// <summary>
        /// Speichert die angegebenen Tabellengruppen in der Datenbank.
        /// </summary>
        public void SaveTabellenGruppen(IEnumerable<SolmerexTabelleGruppe> gruppen)
        {
            if (gruppen == null)
            {
                throw new ArgumentNullException(nameof(gruppen));
            }

            // Saving is delegated entirely, and no usage counts are refreshed afterwards.
            Pool.GetManager<KostenstellenTabelleGruppeManager>().SaveTabellenGruppen(gruppen);
        }

        /// <summary>
        /// Loads one group through KostenstellenTabelleGruppeManager and returns null when it is
        /// not found, in which case no count is attempted. The Mandant for the count query comes
        /// from the loaded group itself.
        /// </summary>
        public SolmerexTabelleGruppe LoadTabellenGruppe(long id, bool mitAnzahlVerwendung)
        {
            SolmerexTabelleGruppe g = Pool.GetManager<KostenstellenTabelleGruppeManager>().LoadTabellenGruppe<SolmerexTabelleGruppe>(id);
            if (mitAnzahlVerwendung && g != null)
            {
                LoadZusaetzeGruppeAnzahlverwendung(g.MandantId, new[] { g });
            }

            return g;
        }

        /// <summary>
        /// Returns the manager's dictionary as delivered; usage counts are written into its values
        /// in place.
        /// </summary>
        public Dictionary<long, SolmerexTabelleGruppe> LoadTabellenGruppen(long mandantId, bool mitAnzahlVerwendung)
        {
            Dictionary<long, SolmerexTabelleGruppe> list = Pool.GetManager<KostenstellenTabelleGruppeManager>().LoadTabellenGruppen<SolmerexTabelleGruppe>(mandantId);
            if (mitAnzahlVerwendung && list.Count > 0)
            {
                LoadZusaetzeGruppeAnzahlverwendung(mandantId, list.Values);
            }

            return list;
        }

        #endregion

        #region Anzahlverwendungen

        /// <summary>
        /// Loads the Gliederungen of type Auswertung for a Mandant as SolmerexBwaSimple keyed by
        /// id. It can add two statistics: how many non-deleted tables reference each Gliederung,
        /// and, per month of the given Wirtschaftsjahr, how many AutomatischeUmbuchungen bookings
        /// came from tables that reference it.
        /// </summary>
        public Dictionary<long, SolmerexBwaSimple> LoadBwaAnzahlverwendungen(long mandantId, long wirtschaftsjahrId, bool anzahlTabellenVerwendungen, bool anzahlBuchungsbildungen, IEnumerable<long> bwaIds)
        {
            //Eine Auswertung ist durch die grobe Struktur einfacher als eine Gliederung und verwendet auch weniger Abfragen (vom Ergebnis her)
            Dictionary<long, SolmerexBwaSimple> dictionary = new Dictionary<long, SolmerexBwaSimple>();

            //Daten lesen
            string sqlSelect = $@"SELECT g.id, g.Nummer, g.Bezeichnung, g.VbNummer
FROM gliederungbase AS g
WHERE g.geloescht = FALSE AND g.mandantid = {mandantId} AND g.typ = {(int)Gliederungstyp.Auswertung}

{(bwaIds?.Count() > 0 ? " AND g.id IN(" + Vallalia.Data.VallaliaDbUtils.JoinCollection(bwaIds) + ") " : string.Empty)}

";
            // A null or empty bwaIds adds no id filter, so every Auswertung of the Mandant is
            // returned. Otherwise only listed ids that also match the Mandant and the type are
            // returned.
            using (var dr = Vallalia.Data.VallaliaDataConnector.ExecuteReader(Pool.Connection, sqlSelect))
            {
                while (dr.Read())
                {
                    SolmerexBwaSimple bwa = new SolmerexBwaSimple()
                    {
                        Id = Vallalia.Data.VallaliaSQLValues.GetLong(dr, 0),
                        Nummer = Vallalia.Data.VallaliaSQLValues.GetLong(dr, 1),
                        Bezeichnung = Vallalia.Data.VallaliaSQLValues.GetString(dr, 2),
                        VbNummer = Vallalia.Data.VallaliaSQLValues.GetInt(dr, 3)
                    };

                    // The later queries are limited to these keys, so statistics are gathered only
                    // for Gliederungen that passed the filters above.
                    dictionary.Add(bwa.Id, bwa);
                }
            }

            // With no Gliederung found, both statistics are skipped, because their IN lists would
            // have nothing to list.
            if (dictionary.Count == 0)
            {
                return dictionary;
            }

            //Anzahl Tabellenverwendungen
            if (anzahlTabellenVerwendungen)
            {
                // Counts non-deleted tables per gliederungid; a Gliederung without tables yields
                // no row.
                string sqlTabellenverwendungen = $@"
SELECT t.gliederungid, COUNT(t.gliederungid) 
FROM kostenstellentabelle AS t
WHERE t.geloescht = FALSE AND t.mandantid = {mandantId}
AND t.gliederungid IN({VallaliaDbUtils.JoinCollection(dictionary.Keys)})
GROUP BY t.gliederungid
";

                using (var dr = Vallalia.Data.VallaliaDataConnector.ExecuteReader(Pool.Connection, sqlTabellenverwendungen))
                {
                    while (dr.Read())
                    {
                        SolmerexBwaSimple bwa;
                        // Rows whose id is not in the dictionary are ignored.
                        if (dictionary.TryGetValue(Vallalia.Data.VallaliaSQLValues.GetLong(dr, 0), out bwa))
                        {
                            bwa.AnzahlVerwendung = Vallalia.Data.VallaliaSQLValues.GetInt(dr, 1);
                        }
                    }
                }

                // Fills 0 for Gliederungen that got no row, so after this block every entry has a
                // value and null means the count was not requested.
                foreach (var bwa in dictionary.Values.Where(x => !x.AnzahlVerwendung.HasValue))
                {
                    bwa.AnzahlVerwendung = 0;
                }
            }

            //Anzahl Buchungsbildungen

            if (anzahlBuchungsbildungen)
            {
                WirtschaftsjahrManager wjMgr = Pool.GetManager<WirtschaftsjahrManager>();

                Wirtschaftsjahr wj;
                // The month statistics need the Wirtschaftsjahr for its month list. If it cannot
                // be loaded, the whole block is skipped and AnzahlTabellenBuchungenLoaded is not
                // set.
                if (wjMgr.LoadList(new[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out wj))
                {
                    // Counts AutomatischeUmbuchungen bookings per Gliederung and per year and
                    // month of the booking date. Each booking is joined to its table to reach
                    // gliederungid, and only bookings of this Mandant and Wirtschaftsjahr are
                    // counted.
                    string sqlBuchungsbildungen = $@"SELECT kt.gliederungid, date_part('year', kb.datum), date_part('month', kb.datum), COUNT(kb.id) FROM kostenstellenbuchung AS kb
INNER JOIN kostenstellentabelle AS kt ON kb.tabelleid = kt.id AND kt.mandantid = {mandantId}
WHERE kb.geloescht = FALSE AND kb.mandantid = {mandantId} AND kb.wirtschaftsjahrid = {wirtschaftsjahrId} AND kb.buchungsart = {(int)KostenstellenBuchungArt.AutomatischeUmbuchungen}

AND kt.gliederungid IN({VallaliaDbUtils.JoinCollection(dictionary.Keys)})

GROUP BY kt.gliederungid, date_part('year', kb.datum), date_part('month', kb.datum)
";

                    using (var dr = VallaliaDataConnector.ExecuteReader(Pool.Connection, sqlBuchungsbildungen))
                    {
                        while (dr.Read())
                        {
                            SolmerexBwaSimple bwa;
                            if (dictionary.TryGetValue(VallaliaSQLValues.GetLong(dr, 0), out bwa))
                            {
                                // Rows are appended in database order; gaps and ordering are
                                // handled below.
                                bwa.AnzahlTabellenBuchungen.Add(new SolmeRexJahrMonatAnzahl(VallaliaSQLValues.GetInt(dr, 1), VallaliaSQLValues.GetInt(dr, 2), VallaliaSQLValues.GetInt(dr, 3)));
                            }
                        }
                    }

                    // Year and month of the first tuple element of each month of the
                    // Wirtschaftsjahr, used as the full set of months every entry must cover.
                    var allMonths = wj.GetMonate().Select(x => x.Item1).Select(x => (x.Year, x.Month)).ToList();

                    //(Alle Felder) nachfüllen                
                    foreach (SolmerexBwaSimple bwa in dictionary.Values)
                    {
                        foreach (var item in allMonths)
                        {
                            (int year, int month) = item;
                            // Months without bookings get a zero entry, so every Gliederung ends
                            // up with one entry for each month of the year even when nothing was
                            // booked.
                            if (!bwa.AnzahlTabellenBuchungen.Any(x => x.Year == year && x.Month == month))
                            {
                                bwa.AnzahlTabellenBuchungen.Add(new SolmeRexJahrMonatAnzahl(year, month, 0));
                            }
                        }

                        // Sorts by year, then month, which gives chronological order: (2023,12)
                        // comes before (2024,1).
                        bwa.AnzahlTabellenBuchungen.Sort((x, y) =>
                        {
                            int ret = x.Year.CompareTo(y.Year);
                            if (ret == 0)
                            {
                                ret = x.Month.CompareTo(y.Month);
                            }

                            return ret;
                        });

                        bwa.AnzahlTabellenBuchungenLoaded = true;
                    }
                }
            }

            return dictionary;
        }

        #endregion

        #region Gliederung

        /// <summary>
        /// Loads the Gliederung by id with default flags and converts it, returning null when none
        /// exists. stichtag is stored as Auswertungsdatum on the loaded object before the
        /// conversion reads its positions.
        /// </summary>
        public SolmerexBwaSimple LoadGliederung(long gliederungId, long kontenplanNr, bool loadKonten, DateTime stichtag)
        {
            Gliederung gl = Pool.GetManager<GliederungManager>().LoadGliederung(gliederungId, GliederungManager.GliederungLoaderFlags.Default);
            if (gl == null)
            {
                return null;
            }

            gl.Auswertungsdatum = stichtag;

            return LoadGliederung(gl, kontenplanNr, loadKonten);
        }

        /// <summary>
        /// Converts a Gliederung into a SolmerexBwaSimple with one SolmerexBwaPositionSimple per
        /// position, in GetPositionen order. Positionstyp, FormelErlauben and the accounts come
        /// from each position's CurrentDaten.
        /// </summary>
        public SolmerexBwaSimple LoadGliederung(Gliederung gliederung, long kontenplanNr, bool mitKonten)
        {
            if (gliederung == null)
            {
                throw new ArgumentNullException(nameof(gliederung));
            }

            SolmerexBwaSimple ret = new SolmerexBwaSimple()
            {
                Id = gliederung.Id,
                Nummer = gliederung.Nummer,
                Bezeichnung = gliederung.Bezeichnung,
                VbNummer = gliederung.VbNummer,
                PositionenLoaded = true
            };
            foreach (var pos in gliederung.GetPositionen())
            {
                SolmerexBwaPositionSimple tabelleGliederungPosition = new SolmerexBwaPositionSimple()
                {
                    Id = pos.Id,
                    Nummer = pos.Nummer,
                    Gliederungstext = pos.Gliederungstext,
                    Ebene = pos.Ebene,
                    Positionstyp = pos.CurrentDaten.Positionstyp,
                    FormelErlauben = pos.CurrentDaten.FormelErlauben,
                    VbId = pos.VbId
                };
                // Without mitKonten the Konten list stays empty and KontenLoaded keeps its
                // default, so callers can tell an unloaded list apart from a position that has no
                // accounts.
                if (mitKonten)
                {
                    tabelleGliederungPosition.KontenLoaded = true;
                    foreach (Konto konto in pos.CurrentDaten.Konten)
                    {
                        // Only Sachkonto entries are taken; any other Konto type in the position
                        // is ignored.
                        Sachkonto sk = konto as Sachkonto;
                        if (sk != null)
                        {
                            SachkontoSimple skSimple = SachkontoSimple.CreateSimple(sk, kontenplanNr);
                            // With kontenplanNr 0 every Sachkonto is kept. With a plan number,
                            // accounts whose Kontonummer is empty under that plan are left out.
                            if (kontenplanNr == 0 || !string.IsNullOrEmpty(skSimple.Kontonummer))
                            {
                                SolmerexBwaKontoSimple tabelleGliederungPositionSachkonto = new SolmerexBwaKontoSimple { Id = skSimple.Id, DisplayNummer = skSimple.DisplayNummer, BezeichnungFibu = skSimple.BezeichnungFibu };
                                tabelleGliederungPosition.Konten.Add(tabelleGliederungPositionSachkonto);
                            }
                        }
                    }
                }

                ret.Positionen.Add(tabelleGliederungPosition);
            }

            return ret;
        }

        /// <summary>
        /// Läd die Ergebnisse der Gliederung als Dictionaries (PositionId, Wert | PositionId, KontoId, Wert)
        /// </summary>
        public void LoadGliederungValues(long gliederungId, long mandantId, DateTime beginn, DateTime ende, long? kostenstellenId, long? kostentraegerId, bool jahresuebergreifend, out Dictionary<long, decimal> positionValues, out Dictionary<long, Dictionary<long, decimal>> positionWithKontenValues)
        {
            // Both out dictionaries are assigned first, so they are empty, not null, on the early
            // returns below when the Mandant or the Gliederung cannot be loaded.
            positionValues = new Dictionary<long, decimal>();
            positionWithKontenValues = new Dictionary<long, Dictionary<long, decimal>>();
            Mandant mandant;
            if (!Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { mandantId }).TryGetValue(mandantId, out mandant))
                return;

            Gliederung gl = Pool.GetManager<GliederungManager>().LoadGliederung(gliederungId, GliederungManager.GliederungLoaderFlags.Default);
            if (gl == null)
                return;

            LoadGliederungValues(gl, mandant, beginn, ende, kostenstellenId, kostentraegerId, jahresuebergreifend, out positionValues, out positionWithKontenValues);
        }

        /// <summary>
        /// Computes the Saldo of every visible position, and of each visible account in it, for one
        /// period. The result can be limited to Kostenstellen and Kostenträger. positionValues maps
        /// position id to value, and positionWithKontenValues maps position id to a dictionary from
        /// account id to value.
        /// </summary>
        public void LoadGliederungValues(Gliederung gl, Mandant mandant, DateTime beginn, DateTime ende, long? kostenstellenId, long? kostentraegerId, bool jahresuebergreifend, out Dictionary<long, decimal> positionValues, out Dictionary<long, Dictionary<long, decimal>> positionWithKontenValues)
        {
            if (gl == null)
            {
                throw new ArgumentNullException(nameof(gl));
            }

            if (mandant == null)
            {
                throw new ArgumentNullException(nameof(mandant));
            }

            positionValues = new Dictionary<long, decimal>();
            positionWithKontenValues = new Dictionary<long, Dictionary<long, decimal>>();

            //Wirtschaftsjahr mit Kontenplan
            if (!mandant.WirtschaftsjahreLoaded)
            {
                // Wirtschaftsjahre are loaded onto the Mandant object only when not yet loaded.
                // Their Kontenpläne are loaded before FindWirtschaftsjahr, which picks the year by
                // the period end.
                Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
            }

            Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mandant.Wirtschaftsjahre, false);

            Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(ende);
            if (wj == null)
            {
                // Without a Wirtschaftsjahr for ende, both dictionaries stay empty.
                return; //Kein Wirtschaftsjahr?? -> fertig
            }

            IEnumerable<long> kostenstellen = null;
            if (kostenstellenId.HasValue)
            {
                // The filter has three states: null leaves it null, 0 gives an empty sequence and
                // any other id gives a one-element array. The calculator receives these unchanged.
                kostenstellen = kostenstellenId.Value != 0 ? new[] { kostenstellenId.Value } : Enumerable.Empty<long>();
            }

            IEnumerable<long> kostentraeger = null;
            if (kostentraegerId.HasValue)
            {
                kostentraeger = kostentraegerId.Value != 0 ? new[] { kostentraegerId.Value } : Enumerable.Empty<long>();
            }


            //Gliederungscalc mit einem Wert (Alle anderen sind für Solmerex/Ktr nicht relevant)            
            var calcZ = new GliederungCalculator.CalcZeitraum(beginn, ende, KontenwertArt.Saldo)
            {
                KostenstellenIds = kostenstellen,
                KostentraegerIds = kostentraeger,
                KostenstellenTraegerJahresuebergreifend = jahresuebergreifend,
            };

            //Calc -> Daten
            using (GliederungCalculator calc = new GliederungCalculator(Pool.Laufwerk, gl, mandant))
            {
                // AfA values are not loaded for this calculation.
                calc.AfaLoadingState = GliederungCalculator.AfaLoadingStates.Disable;

                // The Wirtschaftsjahr's end date and its Kontenplan number are passed to
                // GetPositionswerte, with 0 when no Kontenplan is attached.
                var glwerte = calc.GetPositionswerte(Pool, wj.Endedatum, new List<GliederungCalculator.CalcZeitraum> { calcZ }, wj.Kontenplan?.Nummer ?? 0, GliederungCalculator.GliederungswerteListenTypen.Default);

                var positionen = glwerte.GetFlatPositions();

                foreach (var pos in positionen.Where(x => x.HasPosition && x.IsVisible))
                {
                    // A position without a value gets no entry in positionValues, but its accounts
                    // are still collected.
                    decimal? value = pos.GetWertEx(calcZ);
                    if (value.HasValue)
                    {
                        // Add expects each position id to appear only once in the flat list.
                        positionValues.Add(pos.Position.Id, value.Value);
                    }

                    foreach (var konto in pos.Konten.Where(x => x.IsVisible))
                    {
                        decimal v = konto.GetWert(calcZ);

                        Dictionary<long, decimal> positionKontoValue;
                        // The inner dictionary is created on a position's first visible account,
                        // so positions without visible accounts get no entry.
                        if (!positionWithKontenValues.TryGetValue(pos.Position.Id, out positionKontoValue))
                        {
                            positionWithKontenValues.Add(pos.Position.Id, positionKontoValue = new Dictionary<long, decimal>());
                        }

                        positionKontoValue.Add(konto.Konto.Id, v);
                    }
                }
            }
        }

        /// <summary>
        /// Sums the Saldo of every entry that LoadKostenstellenwerte returns for the period, the
        /// optional account and the filters. It returns null when no entry comes back and a number
        /// otherwise: Saldi of 100.50 and -20.00 give 80.50.
        /// </summary>
        public decimal? LoadWertKostenstelle(long mandantId, DateTime beginn, DateTime ende, long kontoId, long? kostenstellenId, long? kostentraegerId, bool jahresuebergreifend)
        {
            IEnumerable<long> kostenstellen = null;
            if (kostenstellenId.HasValue)
            {
                kostenstellen = kostenstellenId.Value != 0 ? new[] { kostenstellenId.Value } : Enumerable.Empty<long>();
            }

            IEnumerable<long> kostentraeger = null;
            if (kostentraegerId.HasValue)
            {
                kostentraeger = kostentraegerId.Value != 0 ? new[] { kostentraegerId.Value } : Enumerable.Empty<long>();
            }

            // kontoId 0 passes an empty account sequence instead of a single id.
            IEnumerable<long> konten = Enumerable.Empty<long>();
            if (kontoId != 0)
            {
                konten = new[] { kontoId };
            }

            Dictionary<long, BuchungBilanzKontenwert> buchungen;
            // The BuchungBilanzManager is created for this call and disposed right after loading.
            using (var buchungBilanz = new BuchungBilanzManager(Pool))
            {
                buchungen = buchungBilanz.LoadKostenstellenwerte(konten, kostenstellen, kostentraeger, mandantId, beginn, ende, BuchungBilanzTypen.Finanzbuchhaltung, jahresuebergreifend);
            }

            //Hier nur einzelwerte für das selektierte Konto, wenn angegeben, logische Abfrage: Wert <Konto> für Kostenstelle angegen
            decimal? wertSaldo = null;
            foreach (var buchung in buchungen.Values)
            {
                // Starting from null rather than zero keeps the no-data case apart from a real
                // zero sum.
                wertSaldo = (wertSaldo ?? decimal.Zero) + buchung.Saldo;
            }

            return wertSaldo;
        }
        #endregion

        #region Tabellen

        /// <summary>
        /// Saves through KostenstellenTabelleManager, then refreshes the display numbers on the
        /// same objects, one Mandant at a time.
        /// </summary>
        public void SaveTabellen(IEnumerable<SolmerexTabelle> tabellen, DateTime stichtag)
        {
            if (tabellen == null)
            {
                throw new ArgumentNullException(nameof(tabellen));
            }

            Pool.GetManager<KostenstellenTabelleManager>().SaveTabellen(tabellen);

            //Lookup-Texte aktualisieren
            var dict = tabellen.GroupBy(x => x.MandantId, x => (ISolmerexBaseQuelleZiel)x).ToDictionary(x => x.Key, x => x.ToList());
            // Tables are grouped by MandantId, and each group uses the Wirtschaftsjahr that covers
            // stichtag. If none covers it, FirstOrDefault yields 0 and that id is passed on.
            foreach (long mandantId in dict.Keys)
            {
                WirtschaftsjahrManager wMgr = Pool.GetManager<WirtschaftsjahrManager>();

                List<long> wjIds = wMgr.LoadWirtschaftsjahrIds(mandantId, stichtag, stichtag);

                LoadZusaetzeQuelleZiel(mandantId, wjIds.FirstOrDefault(), dict[mandantId]);
            }
        }

        /// <summary>
        /// Returns null when the table is not found. Otherwise display numbers are filled for the
        /// Wirtschaftsjahr covering stichtag, or for id 0 when none does.
        /// </summary>
        public SolmerexTabelle LoadTabelle(long id, DateTime stichtag)
        {
            SolmerexTabelle tabelle = Pool.GetManager<KostenstellenTabelleManager>().LoadTabelle<SolmerexTabelle>(id);
            if (tabelle != null)
            {
                List<long> wjIds = Pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(tabelle.MandantId, stichtag, stichtag);

                LoadZusaetzeQuelleZiel(tabelle.MandantId, wjIds.FirstOrDefault(), new[] { tabelle });
            }

            return tabelle;
        }

        /// <summary>
        /// Loads the Mandant's tables for gliederungId through KostenstellenTabelleManager and
        /// fills display numbers when any were found.
        /// </summary>
        public Dictionary<long, SolmerexTabelle> LoadTabellen(long mandantId, DateTime stichtag, long gliederungId)
        {
            Dictionary<long, SolmerexTabelle> list = Pool.GetManager<KostenstellenTabelleManager>().LoadTabellen<SolmerexTabelle>(mandantId, gliederungId);
            if (list.Count > 0)
            {
                List<long> wjIds = Pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, stichtag, stichtag);

                LoadZusaetzeQuelleZiel(mandantId, wjIds.FirstOrDefault(), list.Values);
            }

            return list;
        }
        #endregion

        #region Buchungen
        /// <summary>
        /// Saves, then refreshes display numbers grouped by MandantId and WirtschaftsjahrId,
        /// because account numbers are resolved through each Wirtschaftsjahr's Kontenplan.
        /// </summary>
        public void SaveBuchungen(IEnumerable<SolmerexBuchung> buchungen)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            Pool.GetManager<KostenstellenBuchungManager>().SaveBuchungen(buchungen);

            //Lookup-Texte aktualisieren
            var dict = buchungen.Select(x => new { x.MandantId, x.WirtschaftsjahrId, x }).GroupBy(x => new { x.MandantId, x.WirtschaftsjahrId }, x => (ISolmerexBaseQuelleZiel)x.x).ToDictionary(x => new { x.Key.MandantId, x.Key.WirtschaftsjahrId }, x => x.ToList());
            // The anonymous-type key compares by value, so bookings of the same Mandant and year
            // fall into one group.
            foreach (var key in dict.Keys)
            {
                LoadZusaetzeQuelleZiel(key.MandantId, key.WirtschaftsjahrId, dict[key]);
            }
        }

        /// <summary>
        /// Returns null when the booking does not exist. Otherwise the booking's own Mandant and
        /// Wirtschaftsjahr are used for the display numbers.
        /// </summary>
        public SolmerexBuchung LoadBuchung(long id)
        {
            SolmerexBuchung buchung = Pool.GetManager<KostenstellenBuchungManager>().LoadBuchung<SolmerexBuchung>(id);
            if (buchung != null)
            {
                LoadZusaetzeQuelleZiel(buchung.MandantId, buchung.WirtschaftsjahrId, new[] { buchung });
            }

            return buchung;
        }

        public Dictionary<long, SolmerexBuchung> LoadBuchungen(long mandantId, long wirtschaftsjahrId)
        {
            // null is passed as the load parameters. The result is enriched in place, and an empty
            // result makes LoadZusaetzeQuelleZiel return early.
            Dictionary<long, SolmerexBuchung> list = Pool.GetManager<KostenstellenBuchungManager>().LoadBuchungen<SolmerexBuchung>(mandantId, wirtschaftsjahrId, null);
            LoadZusaetzeQuelleZiel(mandantId, wirtschaftsjahrId, list.Values);

            return list;
        }
        #endregion

        #region Sonstiges

        /// <summary>
        /// Läd alle Sachkonten die bebucht wurden und denen eine Kostenstelle zugeordnet wurde.
        /// </summary>
        public List<SachkontoSimple> LoadBebuchteKontenMitKostenstelle(long mandantId, DateTime beginn, DateTime ende, bool jahresuebergreifend, long kontenplanNr, DateTime stichtag, bool onlyGuV)
        {
            //Alle Konten mit Buchungen und Kostenstelle
            Dictionary<long, BuchungBilanzKontenwert> buchungen;
            // Empty account and Kostenstelle sequences and a null Kostenträger filter are passed.
            // The keys of the result are then matched against Sachkonto ids in the final filter.
            using (BuchungBilanzManager buchungBilanz = new BuchungBilanzManager(Pool))
            {
                buchungen = buchungBilanz.LoadKostenstellenwerte(Enumerable.Empty<long>(), Enumerable.Empty<long>(), null, mandantId, beginn, ende, BuchungBilanzTypen.Finanzbuchhaltung, jahresuebergreifend);
            }

            // Without any values the Sachkonten are not loaded and an empty list is returned.
            if (buchungen.Count > 0)
            {
                // Stays null unless the GuV filter can be built, and null means no GuV filtering
                // below.
                Dictionary<long, object> guvKonten = null;

                if (onlyGuV)
                {
                    //=> die GuV Konten filtern das macht nur das Hack weil wir hier die Aufwands/Erträge nach SkR03 nicht finden :-(
                    List<long> wgIds = Pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, ende, ende);
                    // The Wirtschaftsjahr is looked up at ende first and then at beginn. If
                    // neither finds one, guvKonten stays null and the result is not limited to GuV
                    // accounts, even with onlyGuV.
                    if (wgIds.Count == 0)
                    {
                        wgIds = Pool.GetManager<WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, beginn);
                    }

                    Wirtschaftsjahr wg;
                    if (wgIds.Count > 0 && Pool.GetManager<WirtschaftsjahrManager>().LoadList(new[] { wgIds[0] }).TryGetValue(wgIds[0], out wg))
                    {
                        // weitereToleranz is true only for Gewinnermittlung Para4Abs3 and is
                        // handed to LoadGuVKonten.
                        bool weitereToleranz = wg.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3;     //EÜR Auntogliederung nimmt 1000er für Gewinn!!

                        using (BuchungBilanzManager buchungBilanz = new BuchungBilanzManager(Pool))
                        {
                            // Distinct runs before ToDictionary so duplicate ids cannot make it
                            // throw. The dictionary acts as a set of account ids, and its values
                            // are never read.
                            guvKonten = buchungBilanz.LoadGuVKonten(mandantId, stichtag, weitereToleranz).Distinct().ToDictionary(x => x, x => (object)null);
                        }
                    }
                }

                // Keeps the Mandant's Sachkonten for kontenplanNr and stichtag that have values
                // and, when the GuV set exists, are in it.
                return Pool.GetManager<SachkontenManager>().LoadSachkontenSimpleMandant(mandantId, kontenplanNr, stichtag).Values
                    .Where(x => buchungen.ContainsKey(x.Id) && (guvKonten == null || guvKonten.ContainsKey(x.Id))).ToList();
            }

            return new List<SachkontoSimple>();
        }

        #endregion

        #region Buchungsbildung

        /// <summary>
        /// Computes the AutomatischeUmbuchungen bookings that the given tables produce from the
        /// month of abDatum to the month of buchungsdatum, within one Wirtschaftsjahr. It returns
        /// new and changed bookings plus existing ones marked Geloescht, as a list for
        /// SaveBildungen to persist.
        /// </summary>
        public List<SolmerexBuchungBildung> BildenTabellenBuchungen(long mandantId, IEnumerable<KostenstellenTabelle> tabellen, DateTime abDatum, DateTime buchungsdatum, Buchungsquellen quelle)
        {
            #region Parameter prüfen

            // The parameter checks run before any calculation, and each one fails with
            // ArgumentException or ArgumentNullException.
            if (mandantId == 0)
            {
                throw new ArgumentException("Keine Mandanten-Id angegeben.", nameof(mandantId));
            }

            Mandant mand;
            if (!Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { mandantId }).TryGetValue(mandantId, out mand))
            {
                throw new ArgumentException("Mandant konnte nicht geladen werden.", nameof(mandantId));
            }

            if (tabellen == null)
            {
                throw new ArgumentNullException(nameof(tabellen));
            }

            // Every table must belong to mandantId, already be saved (Id not 0) and reference a
            // Gliederung.
            if (tabellen.Any(x => x.MandantId != mandantId))
            {
                throw new ArgumentException("Mindestens eine Tabellenbeschreibung passt nicht zum angegebenen Mandanten.", nameof(tabellen));
            }

            if (tabellen.Any(x => x.Id == 0))
            {
                throw new ArgumentException("Mindestens eine Tabellenbeschreibung hat keine DB Id.", nameof(tabellen));
            }

            if (tabellen.Any(x => x.GliederungId == 0))
            {
                throw new ArgumentException("Mindestens eine Tabellenbeschreibung hat keine Gliederungs-Id.", nameof(tabellen));
            }

            if (buchungsdatum == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Buchungsdatum angegeben.", nameof(buchungsdatum));
            }

            // abDatum may be DateTime.MinValue; it is replaced by the year's Beginndatum further
            // down.
            if (abDatum > buchungsdatum)
            {
                throw new ArgumentException("Ab-Datum kann nicht größer als das Buchungsdatum sein.", nameof(abDatum));
            }

            if (!mand.WirtschaftsjahreLoaded)
            {
                Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(mand);
            }

            Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mand.Wirtschaftsjahre, false);

            // The Wirtschaftsjahr is chosen by buchungsdatum and must have a Kontenplan, whose
            // number is used to load the Gliederungen with their accounts.
            Wirtschaftsjahr wirtschaftsjahr = mand.FindWirtschaftsjahr(buchungsdatum);
            if (wirtschaftsjahr == null)
            {
                throw new ArgumentException("Zum angegebenen Buchungsdatum wurde kein Wirtschaftsjahr gefunden.", nameof(buchungsdatum));
            }

            if (wirtschaftsjahr.Kontenplan == null)
            {
                throw new ArgumentException("Bitte ein Kontenplan beim Wirtschaftsjahr hinterlegen.");
            }

            #endregion

            // buchungsdatum is moved to the end of its month: in the last month of the
            // Wirtschaftsjahr to its Endedatum, otherwise to the last calendar day. Example:
            // 2023-03-14 becomes 2023-03-31, and with a year ending 2023-12-31, 2023-12-05 becomes
            // that end date.
            if (wirtschaftsjahr.Endedatum.Year == buchungsdatum.Year && wirtschaftsjahr.Endedatum.Month == buchungsdatum.Month)
            {
                buchungsdatum = wirtschaftsjahr.Endedatum;
            }
            else
            {
                buchungsdatum = new DateTime(buchungsdatum.Year, buchungsdatum.Month, DateTime.DaysInMonth(buchungsdatum.Year, buchungsdatum.Month));
            }

            //Lokale Variablen
            //- (GliederungsId, GliederungsDatensatz)
            Dictionary<long, SolmerexBwaSimple> gliederungCache = new Dictionary<long, SolmerexBwaSimple>();

            //- (QuelleKtoId, QuelleSolmerexId, QuelleKtrjId, Jahr, Monat, Wert) 
            Dictionary<(long? quellSolmerex, long? quellKtr), Dictionary<(long quellKto, int jahr, int monat), decimal>> buchwerteCache = new Dictionary<(long? quellSolmerex, long? quellKtr), Dictionary<(long quellKto, int jahr, int monat), decimal>>();

            // An unset abDatum starts the run at the beginning of the Wirtschaftsjahr.
            if (abDatum == DateTime.MinValue)
            {
                abDatum = wirtschaftsjahr.Beginndatum;
            }

            //Bemessungsgrundlage in diesem Zeitraum -> Jahre! Startjahr = Abdatum ; Endejahr = Buchungsdatum

            DateTime dateCheck = new DateTime(wirtschaftsjahr.Beginndatum.Year, wirtschaftsjahr.Beginndatum.Month, 1);
            // dateCheck is the first day of abDatum's month. Periods are compared as
            // year*100+month, so March 2023 is 202303.
            if (abDatum > DateTime.MinValue)
            {
                dateCheck = new DateTime(abDatum.Year, abDatum.Month, 1);
            }

            // An abDatum before the first month of the Wirtschaftsjahr returns an empty list.
            if (dateCheck.Year * 100 + dateCheck.Month < wirtschaftsjahr.Beginndatum.Year * 100 + wirtschaftsjahr.Beginndatum.Month)
                return new List<SolmerexBuchungBildung>();

            // allMonths holds the second tuple element of each month of the year, up to
            // buchungsdatum's month, and buchDatesAbBis narrows it to months from dateCheck on.
            // Example: a year Jan–Dec 2023 with abDatum 2023-02-10 and buchungsdatum 2023-04-14
            // gives Jan–Apr and Feb–Apr.
            var allMonths = wirtschaftsjahr.GetMonate().Select(x => x.Item2).Where(x => x.Year * 100 + x.Month <= buchungsdatum.Year * 100 + buchungsdatum.Month).ToList();

            var buchDatesAbBis = allMonths.Where(x => x.Year * 100 + x.Month >= dateCheck.Year * 100 + dateCheck.Month).ToList();

            // Collects every KostenstellenBuchungArt except AutomatischeUmbuchungen; the list is
            // handed to LoadKostenstellenwerteMonate when source values are loaded.
            var skipBuchungsarten = typeof(KostenstellenBuchungArt).GetEnumValues().OfType<KostenstellenBuchungArt>().Where(x => x != KostenstellenBuchungArt.AutomatischeUmbuchungen).ToList();

            // Only tables valid in at least one target month are used, and duplicates by Id
            // collapse to the first. When none remain, an empty list is returned and existing
            // bookings are left as they are.
            var validTabellen = tabellen.Where(x => buchDatesAbBis.Any(y => ValidGueltigTabelle(x, y))).GroupBy(x => x.Id, x => x).ToDictionary(x => x.Key, x => x.First());
            if (validTabellen.Count == 0)
            {
                return new List<SolmerexBuchungBildung>();
            }

            //Vorhandene Buchungen laden
            var existBuchungen = Pool.GetManager<KostenstellenBuchungManager>().LoadBuchungen<SolmerexBuchungBildung>(mandantId, wirtschaftsjahr.Id, new KostenstellenBuchungLoadParameters() { TabellenIds = validTabellen.Keys }).Values
                .Where(x => validTabellen.TryGetValue(x.TabelleId, out var tab) && tab != null && ValidGueltigTabelle(tab, x.Datum) && buchDatesAbBis.Any(y => x.Datum.Year * 100 + x.Datum.Month == y.Year * 100 + y.Month)).GroupBy(x => x.TabelleId, x => x).ToDictionary(x => x.Key, x => x.ToList());
            // existBuchungen holds this year's bookings of the valid tables, keeping only those
            // whose table is valid on their date and whose month is a target month, grouped by
            // table. Matched bookings are taken out of it, and whatever remains at the end is
            // marked Geloescht.
            List<SolmerexBuchungBildung> changedBuchungen = new List<SolmerexBuchungBildung>();
            //Gültige Tabellen

            foreach (KostenstellenTabelle tabelle in validTabellen.Values)
            {
                //- KommtWertAusGliederung -> (GliederungsId, PositionsNr, KontoIds[]) -> Kommt eine Position ist sie von 0 bis N gefüllt mit Werten.
                if (!gliederungCache.TryGetValue(tabelle.GliederungId, out SolmerexBwaSimple gl))
                {
                    // Gliederungen are cached by id, null results included, so tables that share
                    // one load it only once. Each is loaded with accounts at the year's Endedatum.
                    gliederungCache.Add(tabelle.GliederungId, gl = LoadGliederung(tabelle.GliederungId, wirtschaftsjahr.Kontenplan?.Nummer ?? 0, true, wirtschaftsjahr.Endedatum));
                }

                if (gl == null)
                {
                    // A table whose Gliederung cannot be loaded produces no bookings. Its existing
                    // bookings stay in existBuchungen and are deleted at the end.
                    continue;
                }

                //Gliederungsposition in der Tabelle: Quell/Ziel-Kto

                List<(long quellKtoId, long zielKontoId)> zuVerbuchendeKonten = new List<(long quellKtoId, long zielKontoId)>();

                //* Gliederungsposition nur bei Zielkonto
                if (tabelle.ZielKontoId != 0 && tabelle.ZielPosition == 0)
                {
                    //- KontoId einfügen Quell/Ziel
                    zuVerbuchendeKonten.Add((tabelle.QuelleKontoId, tabelle.ZielKontoId));
                }
                else if (tabelle.ZielKontoId == 0 && tabelle.ZielPosition != 0)
                {
                    //- KontoIds einfügen Quell/Ziel
                    SolmerexBwaPositionSimple pos = gl.Positionen.FirstOrDefault(x => x.Nummer == tabelle.ZielPosition);
                    // With only ZielPosition set, the accounts of the position with that Nummer
                    // are booked, each as its own source and target. If the Gliederung has no such
                    // position, the table is skipped.
                    if (pos == null)
                    {
                        continue;
                    }

                    // Distinct stops an account listed twice in the position from producing two
                    // pairs.
                    foreach (long kontoId in pos.Konten.Select(x => x.Id).Distinct())
                    {
                        zuVerbuchendeKonten.Add((kontoId, kontoId));
                    }
                }
                else if (tabelle.ZielKontoId == 0 && tabelle.ZielPosition == 0)
                {
                    //Gliederungsposition ohne Zielkonto              
                    foreach (long kontoId in gl.Positionen.SelectMany(x => x.Konten).Select(x => x.Id).Distinct())
                    {
                        // With neither ZielKontoId nor ZielPosition set, every distinct account of
                        // every position is paired with itself. With only ZielKontoId set, a
                        // single pair (QuelleKontoId, ZielKontoId) was added above.
                        zuVerbuchendeKonten.Add((kontoId, kontoId));
                    }
                }

                // Tables without pairs are skipped, including those with both ZielKontoId and
                // ZielPosition set, and their existing bookings end up marked Geloescht.
                if (zuVerbuchendeKonten.Count == 0)
                {
                    //Keine zu verbuchenden Konten ???
                    continue;
                }

                //- Betrag aus Bemessung holen (x.QuellKontenIds, x.QuelleSolmerex/Ktr[, x.GueltigBis,x.GueltigBis) -> Wert bei x.Prozent != 0
                //Bemessung kumullativ
                //Berechnung: quellKosten * x.Prozent/100

                var bemessungsGrundlage = $"{tabelle.BemessungGrundlage}".Split(';').Select(x => { int.TryParse(x.Trim(), out int ret); return ret; }).Where(x => x != 0).Distinct().ToList();

                // bemessungsGrundlage, parsed above, is the ';'-separated list of position numbers
                // with blanks, zeros and unparsable parts dropped, and a null text gives an empty
                // list. Example: "10; 20;x;10" gives [10, 20]. quellKtoIds are the distinct
                // accounts of those positions.
                var quellKtoIds = gl.Positionen.Where(x => bemessungsGrundlage.Contains(x.Nummer)).SelectMany(x => x.Konten).Select(x => x.Id).Distinct().ToList();

                long quellSolmerexId = tabelle.QuelleSolmeRexId;
                // A Kostenträger id of 0 is treated as no Kostenträger filter (null).
                long? quellKtrId = tabelle.QuelleKTrId != 0 ? tabelle.QuelleKTrId : default(long?);

                // Monthly values are loaded once per source pair of Kostenstelle and Kostenträger
                // and then cached. They cover all accounts from the year's Beginndatum to
                // buchungsdatum, keyed by (account, year, month) with the Saldo as value.
                if (!buchwerteCache.TryGetValue((quellSolmerexId, quellKtrId), out var quellMonatswerte))
                {
                    //alle Konten laden
                    var guv = Pool.GetManager<BuchungBilanzManager>().LoadKostenstellenwerteMonate(Enumerable.Empty<long>(), new[] { quellSolmerexId }, quellKtrId.HasValue ? new[] { quellKtrId.Value } : null, mandantId, wirtschaftsjahr.Beginndatum, buchungsdatum, BuchungBilanzTypen.Finanzbuchhaltung, skipBuchungsarten, false);
                    quellMonatswerte = new Dictionary<(long quellKto, int jahr, int monat), decimal>();
                    foreach (long stKtoId in guv.Keys)
                    {
                        foreach (var jm in guv[stKtoId].Keys)
                        {
                            quellMonatswerte.Add((stKtoId, jm.Item1, jm.Item2), guv[stKtoId][jm].Saldo);
                        }
                    }

                    buchwerteCache.Add((quellSolmerexId, quellKtrId), quellMonatswerte);
                }

                //For each Konto das zu verbuchen ist
                foreach ((long quellKtoId, long zielKontoId) in zuVerbuchendeKonten)
                {
                    //x.BemessungKumuliert -> rückwärts loopen: x.Anzahl Monate (Bemessungsgrundlage) && Check ob Null
                    foreach (var buchDate in buchDatesAbBis)
                    {
                        //Check Gueltig
                        if (!ValidGueltigTabelle(tabelle, buchDate))
                        {
                            // A month outside the table's validity produces nothing, and its
                            // existing booking is not taken out of existBuchungen, so it is
                            // deleted at the end.
                            continue;
                        }

                        //Quellkostenstellenwert auf MonatJahr holen (Monatswert!!!)
                        decimal monatsKostenstellenwert = decimal.Zero;

                        // Without a Bemessungsgrundlage, the value is the source account's own
                        // Saldo for this month, or 0 when there is none.
                        if (bemessungsGrundlage.Count == 0)
                        {
                            //Zeitraum ist monatlich fest
                            quellMonatswerte.TryGetValue((quellKtoId, buchDate.Year, buchDate.Month), out monatsKostenstellenwert);
                        }
                        else
                        {
                            //Der Einfachheit dann jedes Bemessungskonto x mal rechnen                            
                            foreach (long bemessungsKtoId in quellKtoIds)
                            {
                                //Anzahl kumulierter Monate
                                IEnumerable<DateTime> kumulierte;
                                // With a Bemessungsgrundlage the source account itself is not
                                // used. The value sums the Saldi of all Bemessung accounts, either
                                // for this month alone or, when BemessungKumuliert, for every
                                // month of allMonths up to this one. Example: Jan 100, Feb 50, Mar
                                // 25 gives 175 for March when cumulated and 25 otherwise.
                                if (!tabelle.BemessungKumuliert)
                                {
                                    //Zeitpunkt Datum
                                    kumulierte = new[] { buchDate };
                                }
                                else
                                {
                                    //prüfen (BuchDate <= Suchdatum)
                                    kumulierte = allMonths.Where(x => x <= buchDate);
                                }

                                foreach (var kumuliertDatum in kumulierte)
                                {
                                    if (quellMonatswerte.TryGetValue((bemessungsKtoId, kumuliertDatum.Year, kumuliertDatum.Month), out var wert))
                                    {
                                        monatsKostenstellenwert += wert;
                                    }
                                }
                            }
                        }

                        //- Vorhandene Buchung suchen (Tabellenid, Datum, Kto.ziel, Sz.ziel, Kta.ziel, KtoId.Quell, Sz.Quell, Kta.Quell)
                        SolmerexBuchungBildung buchung = null;

                        // An existing booking counts as the same one when its date, target
                        // account, source account and the table's target and source Kostenstelle
                        // and Kostenträger ids all match.
                        if (existBuchungen.TryGetValue(tabelle.Id, out var valList))
                        {
                            buchung = valList.FirstOrDefault(x => x.Datum == buchDate && x.ZielKontoId == zielKontoId && x.ZielSolmeRexId == tabelle.ZielSolmeRexId && x.ZielKTrId == tabelle.ZielKTrId && x.QuelleKontoId == quellKtoId && x.QuelleSolmeRexId == tabelle.QuelleSolmeRexId && x.QuelleKTrId == tabelle.QuelleKTrId);

                            if (buchung != null)
                            {
                                // Removing the match stops it from being reused for another month
                                // or pair and from the final deletion pass. A list that becomes
                                // empty is dropped from the dictionary.
                                valList.Remove(buchung);

                                if (valList.Count == 0)
                                {
                                    existBuchungen.Remove(tabelle.Id);
                                }
                            }
                        }

                        //oder neue Buchung erstellen/laden
                        if (buchung == null)
                        {
                            // A new booking has Id 0 and only Quelle set until the amount is
                            // known.
                            buchung = new SolmerexBuchungBildung
                            {
                                Quelle = quelle
                            };
                        }

                        //-> Prozent (absolute Zahl + Sz.Ziel/Sz.Quell/Kta.Ziel/Kta.Quell/Ktomit Saldo + SollHaben (Formulatext: Wertgrundlage)
                        //-> Betrag (absolute Zahl) + Sz.Ziel/Sz.Quell/Kta.Ziel/Kta.Quell/Kto + Haben/Soll

                        decimal monatsBetrag = decimal.Zero;
                        SollHabenKennzeichen shk = SollHabenKennzeichen.Soll;
                        string buchungstext = tabelle.Buchungstext;

                        // A fixed Betrag takes precedence over Prozent and is booked in every
                        // valid month with the table's SollHaben, whatever the source value is.
                        if (tabelle.Betrag != decimal.Zero)
                        {
                            //Bei Betrag
                            //- Sz.ziel/Sz.Quell/Kta.ziel/Kta.Quell/Ktomit ->> Wird aus der Tabelle genommen
                            //- Haben/Soll -> Wird aus der Tabelle genommen
                            monatsBetrag = tabelle.Betrag;
                            shk = tabelle.SollHaben;
                        }
                        else if (tabelle.Prozent != decimal.Zero && monatsKostenstellenwert != decimal.Zero)
                        {
                            //Bei Prozent
                            //- Sz.ziel/Sz.Quell/Kta.ziel/Kta.Quell/Ktomit ->> wird aus der Tabelle genommen
                            //- Haben/Soll -> wird aus dem Wert ermittelt
                            decimal b = Math.Round((monatsKostenstellenwert / 100) * tabelle.Prozent, 2, MidpointRounding.AwayFromZero);
                            // The percentage amount is rounded to cents away from zero; its sign
                            // chooses the side and its absolute value is booked. Example: a value
                            // of -1234.56 at Prozent 15 gives -185.184, rounded to -185.18, so
                            // 185.18 is booked as Haben. A positive result gives Soll.
                            monatsBetrag = Math.Abs(b);
                            shk = b > decimal.Zero ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;

                            //- Buchungstext wird generiert: Wertgrundlage
                            if (bemessungsGrundlage.Count > 0)
                            {
                                // Only with a Bemessungsgrundlage is the text replaced by the base
                                // value, formatted with N2 in the current culture.
                                buchungstext = $"Wertgrundlage: {monatsKostenstellenwert:N2}";
                            }
                        }

                        // A zero amount, such as a zero source value with only Prozent set,
                        // creates nothing. An already saved booking for that slot is marked
                        // Geloescht instead, and a new one is dropped.
                        if (monatsBetrag != 0)
                        {
                            // Every field is overwritten, so a reused existing booking is brought
                            // fully in line with the table.
                            buchung.Betrag = monatsBetrag;
                            buchung.SollHaben = shk;
                            buchung.Buchungstext = buchungstext;

                            buchung.MandantId = tabelle.MandantId;
                            buchung.WirtschaftsjahrId = wirtschaftsjahr.Id;
                            buchung.Belegnummer = tabelle.Belegnummer;                            
                            buchung.Buchungsart = KostenstellenBuchungArt.AutomatischeUmbuchungen;
                            buchung.Datum = buchDate;
                            buchung.TabelleId = tabelle.Id;

                            buchung.ZielKontoId = zielKontoId;
                            buchung.ZielSolmeRexId = tabelle.ZielSolmeRexId;
                            buchung.ZielKTrId = tabelle.ZielKTrId;
                            buchung.QuelleKontoId = quellKtoId;
                            buchung.QuelleSolmeRexId = tabelle.QuelleSolmeRexId;
                            buchung.QuelleKTrId = tabelle.QuelleKTrId;

                            changedBuchungen.Add(buchung);
                        }
                        else if (buchung.Id != 0)
                        {
                            buchung.Geloescht = true;
                            changedBuchungen.Add(buchung);
                        }
                    }
                }
            }

            //- Bereits vorhandene Buchungen löschen
            foreach (SolmerexBuchungBildung buchungToDelete in existBuchungen.Values.SelectMany(x => x))
            {
                // Existing bookings that no month and account pair matched are marked deleted.
                buchungToDelete.Geloescht = true;
                changedBuchungen.Add(buchungToDelete);
            }

            // Display numbers are filled for every changed booking, deleted ones included, using
            // this Wirtschaftsjahr.
            if (changedBuchungen.Count > 0)
            {
                //LoadZusaetze
                LoadZusaetzeQuelleZiel(mandantId, wirtschaftsjahr.Id, changedBuchungen);
            }

            //Validieren
            List<string> validationErrors = null;
            List<string> validationWarnings = null;
            // Only bookings that stay are validated. On failure the joined validationErrors are
            // stored as ErrorText, and the lists are passed by ref to each ValidateBuchung call.
            foreach (SolmerexBuchungBildung buchung in changedBuchungen.Where(x => !x.Geloescht).ToList())
            {
                if (!Pool.GetManager<KostenstellenBuchungManager>().ValidateBuchung(buchung, ref validationErrors, ref validationWarnings))
                {
                    buchung.ErrorText = string.Join(Environment.NewLine, validationErrors);
                }
            }

            //Markieren
            foreach (SolmerexBuchungBildung element in changedBuchungen.Where(x => x.Action != SolmerexBuchungBildungActions.None && x.Action != SolmerexBuchungBildungActions.Error).ToList())
            {
                // Bookings whose Action is neither None nor Error are preselected.
                element.Selected = true;
            }


            return changedBuchungen;
        }

        /// <summary>
        /// Writes a list from BildenTabellenBuchungen in one transaction: bookings marked Geloescht
        /// are removed first, then the rest are saved. Leaving the using block without Commit, for
        /// example on an exception, disposes the transaction uncommitted.
        /// </summary>
        public void SaveBildungen(IEnumerable<SolmerexBuchungBildung> buchungen)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            //Welche sollen gelöscht werden
            using (DbTransaction transaction = Pool.StartTransaction())
            {
                //Alles nach gelöscht/ungelöscht gruppieren
                var resultDictionary = buchungen.GroupBy(x => x.Geloescht).ToDictionary(x => x.Key, x => x.ToList());

                List<SolmerexBuchungBildung> geloeschte;
                if (resultDictionary.TryGetValue(true, out geloeschte))
                {
                    if (geloeschte.Count > 0)
                    {
                        Pool.GetManager<KostenstellenBuchungManager>().RemoveBuchungen(geloeschte);
                    }
                }

                List<SolmerexBuchungBildung> ungeloeschte;
                if (resultDictionary.TryGetValue(false, out ungeloeschte))
                {
                    if (ungeloeschte.Count > 0)
                    {
                        Pool.GetManager<KostenstellenBuchungManager>().SaveBuchungen(ungeloeschte);
                    }
                }

                // Commit is skipped when StartTransaction returned null.
                transaction?.Commit();
            }
        }

        /// <summary>
        /// Checkt ob die angegebene Tabelle am CheckDate gültig ist
        /// </summary>
        private static bool ValidGueltigTabelle(KostenstellenTabelle tab, DateTime checkDate)
        {
            // Both bounds are inclusive, and a GueltigBis of MinValue means open-ended. Example:
            // GueltigAb 2023-01-01 with GueltigBis 2023-06-30 is valid on 2023-06-30 but not on
            // 2023-07-31.
            return tab.GueltigAb <= checkDate && (tab.GueltigBis >= checkDate || tab.GueltigBis == DateTime.MinValue);
        }
        #endregion

        #region Gemeinsame Methoden

        /// <summary>
        /// Sucht alle notwendigen Lookup Texte raus
        /// </summary>
        private void LoadZusaetzeQuelleZiel(long mandantId, long wirtschaftsjahrId, IEnumerable<ISolmerexBaseQuelleZiel> list)
        {
            // Count() enumerates the sequence, and the method returns at once for null or empty
            // input.
            if (list == null || list.Count() == 0)
            {
                return;
            }

            //Anzeigetexte zurücksetzen
            foreach (var obj in list)
            {
                // All six display texts are cleared first, so ids of 0 and lookups that fail never
                // keep an old value.
                obj.DisplayZielSolmeRexNr = String.Empty;
                obj.DisplayQuelleSolmeRexNr = String.Empty;
                obj.DisplayZielKTrNr = String.Empty;
                obj.DisplayQuelleKTrNr = String.Empty;

                obj.DisplayZielKontoNr = String.Empty;
                obj.DisplayQuelleKontoNr = String.Empty;
            }

            //- KostenstellenIds
            List<long> solmerexIds = list.Select(x => x.ZielSolmeRexId).Union(list.Select(x => x.QuelleSolmeRexId)).Union(list.Select(x => x.ZielKTrId)).Union(list.Select(x => x.QuelleKTrId)).Where(x => x != 0).Distinct().ToList();
            // Target and source Kostenstelle and Kostenträger ids are gathered into one set
            // without 0. They are resolved by a single query on the kostenstelle table, limited to
            // the Mandant and to non-deleted rows.
            if (solmerexIds.Count > 0)
            {
                Dictionary<long, long> solmerexZuordnung = new Dictionary<long, long>();

                string sql = $"SELECT id, nummer FROM kostenstelle WHERE geloescht = FALSE AND  mandantid = {mandantId} AND id IN({VallaliaDbUtils.JoinCollection(solmerexIds)})";

                using (var dr = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
                {
                    while (dr.Read())
                    {
                        solmerexZuordnung.Add(VallaliaSQLValues.GetLong(dr, 0), VallaliaSQLValues.GetLong(dr, 1));
                    }
                }

                foreach (long curSolmerex in solmerexIds)
                {
                    // An id with no row, or with a nummer of 0, is shown as the id between "!!!"
                    // markers: id 57 shows as "!!! 57 !!!".
                    string curSolmerexStr = solmerexZuordnung.ContainsKey(curSolmerex) && solmerexZuordnung[curSolmerex] != 0 ? solmerexZuordnung[curSolmerex].ToString() : string.Format("!!! {0} !!!", curSolmerex);

                    // The same id may fill several of the four fields on one object.
                    foreach (var obj in list)
                    {
                        if (obj.ZielSolmeRexId == curSolmerex)
                        {
                            obj.DisplayZielSolmeRexNr = curSolmerexStr;
                        }
                        if (obj.QuelleSolmeRexId == curSolmerex)
                        {
                            obj.DisplayQuelleSolmeRexNr = curSolmerexStr;
                        }
                        if (obj.ZielKTrId == curSolmerex)
                        {
                            obj.DisplayZielKTrNr = curSolmerexStr;
                        }
                        if (obj.QuelleKTrId == curSolmerex)
                        {
                            obj.DisplayQuelleKTrNr = curSolmerexStr;
                        }
                    }
                }
            }

            //- Konten
            List<long> kontoIds = list.Select(x => x.ZielKontoId).Union(list.Select(x => x.QuelleKontoId)).Where(x => x != 0).Distinct().ToList();
            if (kontoIds.Count > 0)
            {
                WirtschaftsjahrManager wMgr = Pool.GetManager<WirtschaftsjahrManager>();

                Wirtschaftsjahr wj;
                // Account numbers are resolved only when the Wirtschaftsjahr loads; otherwise both
                // account display texts stay empty.
                if (wMgr.LoadList(new[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out wj))
                {
                    //KontoNr holen
                    if (wj.KontenplanId > 0)
                    {
                        // The Kontenplan is loaded only when the year has one, and its Nummer
                        // selects the mapping entry below.
                        wMgr.LoadKontenplan(wj, false);
                    }

                    //- Ausgänge (alle Konten die ein SkrKonto marker sind -> dict<KontoId, sachKonto)

                    Dictionary<long, string> kontoDict = new Dictionary<long, string>();

                    //- Skr-Zuordnung aller verwendeten Konten
                    Dictionary<long, List<KeyValuePair<long, string>>> skrZuordnung = Pool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(mandantId);

                    foreach (long kontoId in kontoIds)
                    {
                        List<KeyValuePair<long, string>> kontenList;
                        if (!skrZuordnung.TryGetValue(kontoId, out kontenList))
                        {
                            kontenList = new List<KeyValuePair<long, string>>();
                        }

                        // Takes the mapped number for the year's Kontenplan. With no such entry,
                        // or no Kontenplan, FirstOrDefault gives a default pair whose Value is
                        // null.
                        kontoDict.Add(kontoId, kontenList.FirstOrDefault(x => x.Key == wj.Kontenplan?.Nummer).Value);
                    }

                    //- Nur echte Kontorows suchen und eintragen
                    List<long> echteKonten = kontoDict.Where(x => String.IsNullOrEmpty(x.Value)).Select(x => x.Key).ToList();
                    // Accounts without a mapped number fall back to typ 0 rows of the Mandant in
                    // the konto table and are shown in parentheses, so nummer 4930 shows as
                    // "(4930)".
                    if (echteKonten.Count > 0)
                    {
                        string sql = $"SELECT id, nummer FROM konto WHERE geloescht = FALSE AND mandant = {mandantId} AND typ = 0 AND id IN({VallaliaDbUtils.JoinCollection(echteKonten)})";

                        using (var dr = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
                        {
                            while (dr.Read())
                            {
                                kontoDict[VallaliaSQLValues.GetLong(dr, 0)] = "(" + VallaliaSQLValues.GetString(dr, 1) + ")";
                            }
                        }
                    }

                    foreach (long curKonto in kontoIds)
                    {
                        // Accounts that still have no text show their id between "!!!" markers.
                        string curDisplayKonto = kontoDict.ContainsKey(curKonto) && !String.IsNullOrEmpty(kontoDict[curKonto]) ? kontoDict[curKonto] : string.Format("!!! {0} !!!", curKonto);

                        foreach (var obj in list)
                        {
                            if (obj.ZielKontoId == curKonto)
                            {
                                obj.DisplayZielKontoNr = curDisplayKonto;
                            }

                            if (obj.QuelleKontoId == curKonto)
                            {
                                obj.DisplayQuelleKontoNr = curDisplayKonto;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets AnzahlVerwendung on each group to the number of the Mandant's non-deleted tables
        /// whose buchungsgruppeid equals its Id, or 0 when there are none.
        /// </summary>
        private void LoadZusaetzeGruppeAnzahlverwendung(long mandantId, IEnumerable<SolmerexTabelleGruppe> gruppen)
        {
            if (gruppen == null || gruppen.Count() == 0)
            {
                return;
            }

            foreach (var item in gruppen)
            {
                // Reset to null first, so groups that get no count row can be found afterwards.
                item.AnzahlVerwendung = null;
            }

            // Grouping by Id lets several objects with the same Id all receive the count.
            Dictionary<long, List<SolmerexTabelleGruppe>> idAccess = gruppen.GroupBy(x => x.Id, x => x).ToDictionary(x => x.Key, x => x.ToList());

            string sql = $@"
SELECT t.buchungsgruppeid, COUNT(id) FROM kostenstellentabelle AS t
WHERE t.geloescht = FALSE AND t.mandantid = {mandantId} AND t.buchungsgruppeid IN( {VallaliaDbUtils.JoinCollection(idAccess.Keys.Distinct())} )
GROUP BY t.buchungsgruppeid
";

            using (var dr = Vallalia.Data.VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
            {
                while (dr.Read())
                {
                    long id = Vallalia.Data.VallaliaSQLValues.GetLong(dr, 0);
                    int count = Vallalia.Data.VallaliaSQLValues.GetInt(dr, 1);

                    List<SolmerexTabelleGruppe> groups;
                    if (idAccess.TryGetValue(id, out groups))
                    {
                        foreach (SolmerexTabelleGruppe group in groups)
                        {
                            group.AnzahlVerwendung = count;
                        }
                    }
                }
            }

            // Groups that got no row receive 0, so no group is left at null after a call.
            foreach (var item in gruppen.Where(x => !x.AnzahlVerwendung.HasValue))
            {
                item.AnzahlVerwendung = 0;
            }
        }
        #endregion


        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes the data.
        /// </summary>
        public void Dispose()
        {
            // Disposes the owned pool, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the data physical or logically
        /// </summary>
        /// <param name="disposing">
        /// True if the methode called directly
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does any work. The pool is disposed only when owned, and the
            // reference is cleared in both cases, so Pool returns null afterwards and a second
            // Dispose does nothing.
            if (disposing == true)
            {
                if (ownManagerPool && managerPool != null)
                {
                    managerPool.Dispose();
                    ownManagerPool = false;
                }
                managerPool = null;
            }
        }
        #endregion
    }
}
