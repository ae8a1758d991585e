using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Vallalia;
using Vallalia.Common;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Klasse im Zuständigkeitsbereich der Buchführung von Vallalia.Rechnungswesen.Buchen. Sie ist Bestandteil der <see cref="Vallalia.Rechnungswesen.Kostenstellen"/> und bietet eine Sicht auf die Buchführung von Kostenstellen für die Buchhaltung (Anforderung unterscheidet sich von der Sicht der Kostenkontrolle).<br />
    /// Die Klasse ist nicht thread safe und kapselt einen ManagerPool der Kategorie <see cref="Vallalia.ManagerPoolCategory.MandantLesend"/>.
    /// </summary>
    public class SolmerexBuchhaltungManager : IDisposable
    {
        /// <summary>
        /// Private Instanz des ManagerPools der Klasse.
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")]
        private ManagerPool managerPool;

        /// <summary>
        /// Handelt es sich um einen von der Klasse verwalteten ManagerPool. Ist der Wert false, dann wird der ManagerPool in Consumer-Code verwaltet.
        /// </summary>
        private bool ownManagerPool;

        /// <summary>
        /// Initialisiert die Klasse.
        /// </summary>
        /// <param name="laufwerk">Angabe eines Laufwerkes, welches den Datenbank-Connection-Server obertraegt.</param>
        /// <exception cref="ArgumentException">Falls der Zentrallaufwerkswert null oder leer ist.</exception>
        public SolmerexBuchhaltungManager(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }

            // A pool created here is owned by this instance and is disposed in Dispose. A pool
            // passed in is left to the caller.
            this.managerPool = new ManagerPool(laufwerk);
            this.ownManagerPool = true;
        }

        /// <summary>
        /// Initialisiert die Klasse.
        /// </summary>
        /// <exception cref="ArgumentNullException">Bei Angabe eines null-Verweises für den Parameter <paramref name="managerPool"/>.</exception>
        public SolmerexBuchhaltungManager(ManagerPool managerPool)
        {
            this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
            this.ownManagerPool = false;
        }

        /// <summary>
        /// Aktueller ManagerPool der Klasse.
        /// </summary>
        public ManagerPool Pool => this.managerPool;

        #region API-Methoden Tabellengruppen

        /// <summary>
        /// Lädt Tabellengruppen anhand eines übergebenen Suchtextes.
        /// </summary>
        /// <param name="mandantId">Eindeutiger Schlüssel des Mandanten.</param>
        /// <param name="searchText">Freier Suchtext.</param>
        /// <param name="maxResult">Maximale Anzahl zurückzugebender Einträge -> falls Wert größer 0.</param>
        /// <param name="mitAnzahlVerwendung">Gibt an, ob die Anzahl der Verwendungen der Gruppe gesetzt werden soll.</param>
        /// <returns>Liste von gefundenen Tabellengruppen anhand des Suchtextkriteriums.</returns>
        /// <remarks>Es wird zuerst nach der Nummer gesucht, dann nach der Nummer unscharf und nach der Bezeichnung letztendlich unscharf nach den übergebenen Kriteriums.</remarks>
        public List<SolmerexTabelleGruppe> SearchTabellenGruppe(long mandantId, string searchText, int maxResult, bool mitAnzahlVerwendung)
        {
            var result = new List<SolmerexTabelleGruppe>();

            // A null or empty text returns an empty list without a query, because variant 1 would
            // otherwise match every group with the pattern "%".
            if (string.IsNullOrEmpty(searchText))
            {
                return result;
            }

            string sql = string.Empty;
            // [PLATZHALTER] is replaced per variant with the variant index. The mandant id is
            // formatted straight into the SQL, which is fine only because it is a long.
            string constantSql = string.Format(@"
SELECT 
nummer AS sequenceHelpNr,
[PLATZHALTER] AS sequenceSearchId,
{0}
FROM {1}
WHERE geloescht = FALSE AND mandantid = {2}
", KostenstellenTabelleGruppeManager.StandardFieldList, KostenstellenTabelleGruppeManager.StandardFromList, mandantId);

            // The five search variants are glued together with UNION ALL; iIndex becomes
            // sequenceSearchId, so a lower index means a better match. Variant 0 is skipped when
            // the text is not a positive integer, so the string may start with any other variant.
            for (int iIndex = 0; iIndex < 5; iIndex++)
            {
                switch (iIndex)
                {
                    case 0: //Kosenstellengruppen **********************************
                        //Suche auf Nummer gleich
                        if (int.TryParse(searchText, out int searchNr) && searchNr > 0)
                        {
                            sql = Strings.AppendText(sql, " " + Environment.NewLine + " UNION ALL " + Environment.NewLine + " ") +
                                string.Format(" {0} AND nummer = {1} ", constantSql.Replace("[PLATZHALTER]", iIndex.ToString()), searchNr);
                        }
                        break;
                    case 1:
                        //Suche nach Nummer allgemein
                        sql = Strings.AppendText(sql, " " + Environment.NewLine + " UNION ALL " + Environment.NewLine + " ") + " " + 
                            constantSql.Replace("[PLATZHALTER]", iIndex.ToString()) + " AND CAST(nummer AS VARCHAR(50))" + 
                            " ILIKE " + VallaliaDbUtils.StringToSQL(searchText + "%", Pool.Connection.ServerType) + " ";
                        break;
                    case 2:
                        //Suche nach Bezeichnung gleich
                        sql = Strings.AppendText(sql, " " + Environment.NewLine + " UNION ALL " + Environment.NewLine + " ") + " " + 
                            constantSql.Replace("[PLATZHALTER]", iIndex.ToString()) + " AND bezeichnung" + 
                            " ILIKE " + VallaliaDbUtils.StringToSQL(searchText, Pool.Connection.ServerType) + " ";
                        break;
                    case 3:
                        //Suche nach Bezeichnung am Anfang
                        sql = Strings.AppendText(sql, " " + Environment.NewLine + " UNION ALL " + Environment.NewLine + " ") + " " + 
                            constantSql.Replace("[PLATZHALTER]", iIndex.ToString()) + " AND bezeichnung" + 
                            " ILIKE " + VallaliaDbUtils.StringToSQL(searchText + "%", Pool.Connection.ServerType) + " ";
                        break;
                    case 4:
                        //Suche nach Bezeichnung allgemein
                        sql = Strings.AppendText(sql, " " + Environment.NewLine + " UNION ALL " + Environment.NewLine + " ") + " " + 
                            constantSql.Replace("[PLATZHALTER]", iIndex.ToString()) + " AND bezeichnung" +
                            " ILIKE " + VallaliaDbUtils.StringToSQL("%" + searchText + "%", Pool.Connection.ServerType) + " ";
                        break;
                    default:
                        throw new InvalidOperationException("Iteration fehlerhaft.");
                }
            }

            /* Reihenfolge der UNION SELECTs
                0 - Suche auf Nummer gleich
                1 - Suche nach Nummer unscharf
                2 - Suche nach Bezeichnung gleich
                3 - Suche nach Bezeichnung am Anfang
                4 - Suche nach Bezeichnung allgemein
             */
            sql = @"
SELECT sql.* FROM
(
    SELECT DISTINCT ON (1) sql.* 
    FROM 
    (" + sql + @"
    ) AS sql
    ORDER BY sequenceHelpNr, sequenceSearchId
) AS sql
ORDER BY sequenceSearchId, bezeichnung
" + (maxResult > 0 ? string.Format("LIMIT {0}", maxResult) : string.Empty) + @"
";

            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
            {
                while (reader.Read())
                {
                    var tmp = new SolmerexTabelleGruppe();

                    // The group is filled between BeginInit and EndInit, so loading it is not
                    // taken as a user change.
                    tmp.BeginInit();
                    // Offset 2 skips sequenceHelpNr and sequenceSearchId, the first two columns
                    // added in constantSql ahead of the standard field list.
                    KostenstellenTabelleGruppeManager.LoadFromReader(reader, tmp, 2);
                    tmp.EndInit();

                    result.Add(tmp);
                }
            }

            // Usage counts are fetched only when asked for and when something was found, to avoid
            // a query with an empty IN list.
            if (mitAnzahlVerwendung && result.Count > 0)
            {
                LoadZusaetzeGruppeAnzahlverwendung(mandantId, result);
            }

            return result;
        }

        /// <summary>
        /// Speichern von Tabellengruppen.
        /// </summary>
        /// <param name="gruppen">Tabellengruppen</param>
        public void SaveTabellenGruppen(IEnumerable<SolmerexTabelleGruppe> gruppen)
        {
            if (gruppen == null)
            {
                throw new ArgumentNullException(nameof(gruppen));
            }

            Pool.GetManager<KostenstellenTabelleGruppeManager>().SaveTabellenGruppen(gruppen);
        }

        /// <summary>
        /// Läd eine Tabellengruppe anhand der ID.
        /// </summary>
        /// <param name="id">ID der Tabellengruppe.</param>
        /// <param name="mitAnzahlVerwendung">Gibt an, ob die Anzahl der Verwendungen der Gruppe gesetzt werden soll.</param>
        /// <returns>Falls der Wert von id größer 0 ist, die Bezug gesuchte Instanz; andernfalls null.</returns>
        public SolmerexTabelleGruppe LoadTabellenGruppe(long id, bool mitAnzahlVerwendung)
        {
            var result = Pool.GetManager<KostenstellenTabelleGruppeManager>().LoadTabellenGruppe<SolmerexTabelleGruppe>(id);
            
            if (mitAnzahlVerwendung && result != null)
            {
                // The group is wrapped in an array so the batch counting routine can be reused for
                // a single item.
                LoadZusaetzeGruppeAnzahlverwendung(result.MandantId, new [] { result });
            }

            return result;
        }

        /// <summary>
        /// Laden Tabellengruppen eines Mandanten.
        /// </summary>
        /// <param name="mandantId">Mandantennummer.</param>
        /// <param name="mitAnzahlVerwendung">Gibt an, ob die Anzahl der Verwendungen der Gruppe gesetzt werden soll.</param>
        /// <returns>Dictionary von Schluessel der Tabellengruppe und der eigentlichen Instanz.</returns>
        public Dictionary<long, SolmerexTabelleGruppe> LoadTabellenGruppen(long mandantId, bool mitAnzahlVerwendung)
        {
            var result = Pool.GetManager<KostenstellenTabelleGruppeManager>().LoadTabellenGruppen<SolmerexTabelleGruppe>(mandantId);

            if (mitAnzahlVerwendung && result.Count > 0)
            {
                LoadZusaetzeGruppeAnzahlverwendung(mandantId, result.Values);
            }

            return result;
        }

        #endregion

        #region API-Methoden Kostenstellentabelle

        /// <summary>
        /// Laden der Auswertungen/Gliederungen des Typs SOLMEREX(3) eines Mandanten.
        /// </summary>
        /// <param name="mandantId">Mandantennummer.</param>
        /// <returns>Dictionary der geladenen Auswertungen.</returns>
        public Dictionary<long, SolmerexBwaSimple> LoadBwaAnzahlTabellenVerwendungen(long mandantId)
        {
            var result = new Dictionary<long, SolmerexBwaSimple>();

            // The LEFT JOIN with COUNT(t.gliederungid) gives 0 for layouts without any tables.
            // COUNT(*) would give 1 for those. The deleted filter is in the ON clause and not in
            // WHERE, so layouts whose tables are all deleted still show up.
            string sql = string.Format(@"
SELECT g.id, g.Nummer, g.Bezeichnung, g.VbNummer, COUNT(t.gliederungid) 
FROM gliederungbase AS g
LEFT JOIN kostenstellentabelle AS t ON t.geloescht = FALSE AND t.gliederungid = g.id
WHERE g.geloescht = FALSE AND g.mandantid = {0} AND g.typ = {1}
GROUP BY g.id, g.Nummer, g.Bezeichnung, g.VbNummer
", mandantId, (byte)GliederungTyp.Kostenstellen);

            using (var reader = VallaliaDataConnector.ExecuteReader(this.Pool.Connection, sql))
            {
                while (reader.Read())
                {
                    var tmp = new SolmerexBwaSimple
                    {
                        Id = VallaliaSQLValues.GetLong(reader, 0),
                        Nummer = VallaliaSQLValues.GetLong(reader, 1),
                        Bezeichnung = VallaliaSQLValues.GetString(reader, 2),
                        VbNummer = VallaliaSQLValues.GetInt(reader, 3),
                        AnzahlVerwendung = VallaliaSQLValues.GetInt(reader, 4),
                    };

                    // Add throws on a duplicate id. GROUP BY g.id makes each id appear only once.
                    result.Add(tmp.Id, tmp);
                }
            }

            return result;
        }

        /// <summary>
        /// Laden der Auswertung/Gliederung anhand der angegeben speziellen ID.
        /// </summary>
        /// <param name="gliederungId">Schlüssel der Auswertung/Gliederung.</param>
        /// <param name="kontenplanNr">Kontenplannummer; falls = 0, dann werden alle Konten hinzugefügt, unabhängig, ob ja NULL oder nein Protokollnummer im Kontenplan hinterlegt ist.</param>
        /// <param name="stichtag">Stichtag; wird für die Ausgabe der korrekten Bezeichnung verwendet bzw. die korrekte Kontenplannummer im Stichtagskontext. </param>
        /// <returns>Georderte Gliederung in die Sicht der BWA-Sicht für die Buchhaltung.</returns>
        public SolmerexBwaSimple LoadGliederung(long gliederungId, long kontenplanNr, DateTime stichtag)
        {
            var gli = this.Pool.GetManager<GliederungManager>().LoadGliederung(gliederungId, GliederungManager.GliederungLoaderFlags.None);

            if (gli == null)
            {
                return null;
            }

            // The key date is written into the loaded layout before it is converted, because names
            // and account numbers in the conversion depend on it.
            gli.Auswertungsdatum = stichtag;
            return this.LoadGliederung(gli, kontenplanNr);
        }

        /// <summary>
        /// Laden der Auswertung/Gliederung anhand der angegeben speziellen ID.
        /// </summary>
        /// <param name="gliederung">Auswertung/Gliederung.</param>
        /// <param name="kontenplanNr">Kontenplannummer; falls = 0, dann werden alle Konten hinzugefügt, unabhängig, ob ja NULL oder nein Protokollnummer im Kontenplan hinterlegt ist.</param>
        /// <returns>Georderte Gliederung in die Sicht der BWA-Sicht für die Buchhaltung.</returns>
        /// <exception cref="ArgumentNullException">Falls der Wert des Parameters gliederung null ist.</exception>
        public SolmerexBwaSimple LoadGliederung(Gliederung gliederung, long kontenplanNr)
        {
            if (gliederung == null)
            {
                throw new ArgumentNullException(nameof(gliederung));
            }

            // Auswertungswerte werden noch nicht geladen.
            var result = new SolmerexBwaSimple
            {
                Id = gliederung.Id,
                Nummer = gliederung.Nummer,
                Bezeichnung = gliederung.Bezeichnung,
                VbNummer = gliederung.VbNummer,
                PositionenLoaded = true,
            };

            // Position/Tabellenzeile der Auswertung/Gliederung.
            foreach (GliederungPosition pos in gliederung.GetPositionen())
            {
                var posTmp = new SolmerexBwaPositionSimple
                {
                    Id = pos.Id,
                    Nummer = pos.Nummer,
                    Gliederungstext = pos.Gliederungstext,
                    Ebene = pos.Ebene,
                    Positionstyp = pos.CurrentDaten.Positionstyp,
                    FormelErlauben = pos.CurrentDaten.FormelErlauben,
                    VbId = pos.VbId,
                };

                // Nun alle Sachkonten in die Position hinzufügen. Andere Konten schließen wir aus.
                foreach(Konto kt in pos.CurrentDaten.Konten)
                {
                    // Only ledger accounts (Sachkonto) are taken over. Any other account type in a
                    // position is skipped without notice.
                    if (kt is Sachkonto sk)
                    {
                        SachkontoSimple skSimple = SachkontoSimple.CreateSimple(sk, kontenplanNr);

                        // Falls wir das Konto nicht finden bzw. der Schlüssel nicht in Ordnung ist, wird das Konto übergangen.
                        // Achtung: ein Konto kann im Kontenplan auch ohne Kontonummer existieren -> trotzdem ist eine Buchung erlaubt
                        // daher nur überspringen, wenn wirklich die Kontonummer fehlt und nicht der Nummernkreis des Kontos in der Gliederung.
                        if (kontenplanNr != 0 && string.IsNullOrEmpty(skSimple.Kontonummer))
                        {
                            continue;
                        }

                        var sktmp = new SolmerexBwaKontoSimple
                        {
                            Id = skSimple.Id, 
                            DisplayNummer = skSimple.DisplayNummer,
                            BezeichnungFibu = skSimple.BezeichnungFibu,
                        };
                        posTmp.Konten.Add(sktmp);
                    }
                }

                result.Positionen.Add(posTmp);
            }

            return result;
        }

        /// <summary>
        /// Berechnet den Wert anhand des übergebenen Kontos oder der Kostenstelle für das übergebene Jahr.
        /// </summary>
        /// <param name="mandantId">Mandantennummer.</param>
        /// <param name="beginn">Beginn des Jahreszeitraumes.</param>
        /// <param name="ende">Ende des Jahreszeitraumes.</param>
        /// <param name="kontoId">Sachkontonummer; falls der Wert größer 0 ist, dann wird auf dieses Konto summiert.</param>
        /// <param name="kostenstellenId">Kostenstellennummer; falls der Wert größer 0 ist, dann wird auf diese Kostenstelle summiert.</param>
        /// <param name="kostentraegerId">Kostenträgernummer; falls der Wert größer 0 ist, dann wird auf diese Kostenelle summiert.</param>
        /// <param name="jahresuebergreifend"><c>true</c> falls nicht nur auf das aktuelle Geschäftsjahr gebucht werden soll, sondern unabhängig über alle Geschäftsjahre hinweg.</param>
        /// <returns>
        /// NULL - falls kein entsprechender Wert gefunden oder berechnet werden konnte.
        /// </returns>
        /// <remarks>
        /// Allgemeine Bemerkung: wir lassen bewusst Stapelbuchungen aus der Berechnung heraus.
        /// Zusätzlich summieren wir bewusst alle Werte auf, da die evtl. aufgetretenen Fehlersituationen
        /// innerhalb der Methoden, die wir hier aufrufen, ehernalig schon bekannt sind und akzeptiert wurden.
        /// </remarks>
        public decimal? LoadWertKostenstelle(long mandantId, DateTime beginn, DateTime ende, long kontoId, long? kostenstellenId, long? kostentraegerId, bool jahresuebergreifend )
        {
            IEnumerable<long> solmerexIds = null;
            if (kostenstellenId != null)
            {
                // null means no filter for that dimension. Id 0 becomes an empty list, which is
                // handed on as a distinct case from null.
                solmerexIds = kostenstellenId.Value != 0 ? new long[] { kostenstellenId.Value } : new long[0];
            }

            IEnumerable<long> ktrIds = null;
            if (kostentraegerId != null)
            {
                ktrIds = kostentraegerId.Value != 0 ? new long[] { kostentraegerId.Value } : new long[0];
            }

            // A kontoId of 0 gives an empty account list, not null. Unlike the cost-centre and
            // cost-carrier filters, the account filter cannot be switched off with null.
            var kontenIds = new long[0];
            if (kontoId != 0)
            {
                kontenIds = new long[] { kontoId};
            }

            Dictionary<long, BuchungBilanzKontenwert> ergebnis;
            
            using (var manager = new BuchungBilanzManager(Pool))
            {
                ergebnis = manager.LoadKostenstellenwerte(kontenIds, solmerexIds, ktrIds, mandantId, beginn, ende, BuchungBilanzTypen.KostenstellenNormalBuchung, jahresuebergreifend);
            }

            // The sum stays null if no values come back, so "nothing found" differs from a balance
            // of 0. For example, balances 100 and -40 give 60, while no rows give null.
            decimal? sum = null;
            foreach (var result in ergebnis.Values) // in dem Wertes BuchungBilanzKontenwert steckt Soll-, Haben- und Salden-Summe für das Konto, falls es gefunden wurde
            {
                sum = (sum ?? decimal.Zero) + result.Saldo;
            }

            return sum;
        }
        #endregion

        #region API-Methoden Kostenstellentabelle

        /// <summary>
        /// Speichern von Tabellen.
        /// </summary>
        /// <param name="tabellen">Tabellen</param>
        /// <param name="stichtag">Stichtag zur Ermittlung des Wirtschaftsjahres für die Konten.</param>
        public void SaveTabellen(IEnumerable<SolmerexTabelle> tabellen, DateTime stichtag)
        {
            if (tabellen == null)
            {
                throw new ArgumentNullException(nameof(tabellen));
            }

            // Ergebnis für den Manger speichern
            Pool.GetManager<KostenstellenTabelleManager>().SaveTabellen(tabellen);

            // Zusätze laden
            var groupByMandantId = tabellen.GroupBy(x => x.MandantId, x => x).ToDictionary(x => x.Key, x => x.ToList());

            foreach (var key in groupByMandantId.Keys)
            {
                // The business year is taken from the key date as both start and end. If none is
                // found, FirstOrDefault yields 0 and the account numbers stay empty.
                var wirtschaftsjahre = Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(key, stichtag, stichtag);
                LoadZusaetzeQuelleZiel(key, wirtschaftsjahre.FirstOrDefault(), groupByMandantId[key]);
            }
        }

        /// <summary>
        /// Läd eine SOLMEREX-Tabelle anhand der ID.
        /// </summary>
        /// <param name="id">ID der SOLMEREX-Tabelle.</param>
        /// <param name="stichtag">Stichtag zur Ermittlung des Wirtschaftsjahres für die Konten.</param>
        /// <returns>Falls der Wert von id größer 0 ist, die Bezug gesuchte Instanz; andernfalls null.</returns>
        public SolmerexTabelle LoadTabelle(long id, DateTime stichtag)
        {
            var result = Pool.GetManager<KostenstellenTabelleManager>().LoadTabelle<SolmerexTabelle>(id);
            if (result != null)
            {
                var wirtschaftsjahre = Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(result.MandantId, stichtag, stichtag);
                LoadZusaetzeQuelleZiel(result.MandantId, wirtschaftsjahre.FirstOrDefault(), new ISolmerexBaseQuelleZiel[] { result });
            }

            return result;
        }

        /// <summary>
        /// Läd alle SOLMEREX-Tabelle des Mandanten einer Auswertung/Gliederung.
        /// </summary>
        /// <param name="mandantId">Mandantennummer.</param>
        /// <param name="stichtag">Stichtag zur Ermittlung des Wirtschaftsjahres für die Konten.</param>
        /// <param name="gliederungId">Schlüssel der Auswertung/Gliederung.</param>
        /// <returns>Dictionary von Schluessel der SOLMEREX-Tabelle und der eigentlichen Instanz.</returns>
        public Dictionary<long, SolmerexTabelle> LoadTabellen(long mandantId, DateTime stichtag, long gliederungId)
        {
            var result = Pool.GetManager<KostenstellenTabelleManager>().LoadTabellen<SolmerexTabelle>(mandantId, gliederungId);
            if (result.Count > 0)
            {
                var wirtschaftsjahre = Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, stichtag, stichtag);
                LoadZusaetzeQuelleZiel(mandantId, wirtschaftsjahre.FirstOrDefault(), result.Values);
            }

            return result;
        }

        #endregion

        #region API-Methoden Kostenstellenbuchung

        /// <summary>
        /// Speichern von Buchungen.
        /// </summary>
        /// <param name="buchungen">Buchungen</param>
        public void SaveBuchungen(IEnumerable<SolmerexBuchung> buchungen)
        {
            if (buchungen == null)
            {
                throw new ArgumentNullException(nameof(buchungen));
            }

            // Ergebnis für den Manger speichern
            Pool.GetManager<KostenstellenBuchungManager>().SaveBuchungen(buchungen);

            // Zusätze laden
            var groupByMandantId = buchungen
                .Select(x => new { x.MandantId, x.WirtschaftsjahrId, Buchung = (ISolmerexBaseQuelleZiel)x })
                .GroupBy(x => new { x.MandantId, x.WirtschaftsjahrId }, x => x.Buchung)
                .ToDictionary(x => x.Key, x => x.ToList());

            foreach (var key in groupByMandantId.Keys)
            {
                this.LoadZusaetzeQuelleZiel(key.MandantId, key.WirtschaftsjahrId, groupByMandantId[key]);
            }
        }

        /// <summary>
        /// Läd eine SOLMEREX-Buchung anhand der ID.
        /// </summary>
        /// <param name="id">ID der SOLMEREX-Buchung.</param>
        /// <returns>Falls der Wert von id größer 0 ist, die Bezug gesuchte Instanz; andernfalls null.</returns>
        public SolmerexBuchung LoadBuchung(long id)
        {
            var result = Pool.GetManager<KostenstellenBuchungManager>().LoadBuchung<SolmerexBuchung>(id);
            if (result != null)
            {
                LoadZusaetzeQuelleZiel(result.MandantId, result.WirtschaftsjahrId, new ISolmerexBaseQuelleZiel[] {result});
            }

            return result;
        }

        /// <summary>
        /// Lädt alle SOLMEREX-Buchungen eines Mandanten und eines Wirtschaftsjahres.
        /// </summary>
        /// <param name="mandantId">Mandantennummer.</param>
        /// <param name="wirtschaftsjahrId">ID des Wirtschaftsjahres.</param>
        /// <returns>Dictionary von Schluessel der SOLMEREX-Buchung und der eigentlichen Instanz.</returns>
        public Dictionary<long, SolmerexBuchung> LoadBuchungen(long mandantId, long wirtschaftsjahrId)
        {
            var result = Pool.GetManager<KostenstellenBuchungManager>().LoadBuchungen<SolmerexBuchung>(mandantId, wirtschaftsjahrId);
            // There is no empty check here; LoadZusaetzeQuelleZiel returns at once for an empty
            // list.
            LoadZusaetzeQuelleZiel(mandantId, wirtschaftsjahrId, result.Values);

            return result;
        }

        /// <summary>
        /// Läd die Anzeigenummern von Quelle und Ziel, welche nicht in der Selektion der Tabelle vorhanden sind.
        /// </summary>
        /// <param name="mandantId">Mandantenschlüssel.</param>
        /// <param name="wirtschaftsjahrId">Wirtschaftsjahrschlüssel für die SOLMEREX-Kontonummern der Sachkonten.</param>
        /// <param name="list">Liste von Instanzen, für die die redundanten Werte geladen werden sollen.</param>
        private void LoadZusaetzeQuelleZiel(long mandantId, long wirtschaftsjahrId, IEnumerable<ISolmerexBaseQuelleZiel> list)
        {
            // Count() may enumerate the sequence. Callers pass lists or dictionary value
            // collections, so repeated enumeration is cheap here.
            if (list == null || list.Count() == 0)
            {
                return;
            }

            // Alle Zusätze auf leer setzen.
            foreach (var tmp in list)
            {
                tmp.DisplayZielSolmeRexNr = string.Empty;
                tmp.DisplayQuelleSolmeRexNr = string.Empty;
                tmp.DisplayZielKTrNr = string.Empty;
                tmp.DisplayQuelleKTrNr = string.Empty;
                tmp.DisplayZielKontoNr = string.Empty;
                tmp.DisplayQuelleKontoNr = string.Empty;
            }

            // Nun alle Zusätze laden.
            // Kostenstellen
            var kostenstellenIds = list
                .Select(x => x.ZielSolmeRexId)
                .Union(list.Select(x => x.QuelleSolmeRexId))
                .Union(list.Select(x => x.ZielKTrId))
                .Union(list.Select(x => x.QuelleKTrId))
                .Where(x => x != 0)
                .Distinct()
                .ToList();

            if (kostenstellenIds.Count > 0)
            {
                var solmerexInfos = new Dictionary<long, long>();
                string sql = string.Format(@"SELECT id, nummer FROM kostenstelle WHERE geloescht = FALSE AND  mandantid = {0} AND id IN({1})", mandantId, VallaliaDbUtils.JoinCollection(kostenstellenIds));
                using (DbDataReader reader = Vallalia.Data.VallaliaDataConnector.ExecuteReader(this.Pool.Connection, sql))
                {
                    while (reader.Read())
                    {
                        // Add would throw on a repeated id. The query returns one row per id of
                        // the table.
                        solmerexInfos.Add(VallaliaSQLValues.GetLong(reader, 0), VallaliaSQLValues.GetLong(reader, 1));
                    }
                }

                foreach (var solmerex in kostenstellenIds)
                {
                    // Ids that are missing, deleted or have number 0 are shown as "!!! id !!!".
                    // For example, id 4711 without a row is displayed as "!!! 4711 !!!".
                    string displayValue = solmerexInfos.ContainsKey(solmerex) && (solmerexInfos[solmerex] != 0) ? solmerexInfos[solmerex].ToString() : string.Format("!!! {0} !!!", solmerex);
                    // One id can fill several fields of the same item, for example when source and
                    // target point to the same cost centre.
                    foreach (var tmp in list)
                    {
                        if (tmp.ZielSolmeRexId == solmerex)
                        {
                            tmp.DisplayZielSolmeRexNr = displayValue;
                        }

                        if (tmp.QuelleSolmeRexId == solmerex)
                        {
                            tmp.DisplayQuelleSolmeRexNr = displayValue;
                        }

                        if (tmp.ZielKTrId == solmerex)
                        {
                            tmp.DisplayZielKTrNr = displayValue;
                        }

                        if (tmp.QuelleKTrId == solmerex)
                        {
                            tmp.DisplayQuelleKTrNr = displayValue;
                        }
                    }
                }
            }

            // Konten
            var kontoIds = list
                .Select(x => x.ZielKontoId)
                .Union(list.Select(x => x.QuelleKontoId))
                .Where(x => x != 0)
                .Distinct()
                .ToList();

            if (kontoIds.Count > 0)
            {
                // If the business year is not found, the account display fields stay empty and do
                // not get the "!!!" marker.
                if (Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadList(new long[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out Stammdaten.Wirtschaftsjahr wirtschaftsjahr))
                {
                    // The chart is loaded only when the year refers to one. Otherwise Kontenplan
                    // stays null, and the lookup below matches only entries keyed by null.
                    if (wirtschaftsjahr.KontenplanId > 0)
                    {
                        Pool.GetManager<Stammdaten.WirtschaftsjahrManager>().LoadKontenplan(wirtschaftsjahr, false);
                    }

                    var kontoInfos = new Dictionary<long, string>();
                    var loadkonten = Pool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(mandantId);
                    foreach (var key in kontoIds)
                    {
                        if (!loadkonten.TryGetValue(key, out List<KeyValuePair<long, string>> kontenplanKontonummern))
                        {
                            kontenplanKontonummern = new List<KeyValuePair<long, string>>();
                        }

                        // The number valid in the year's chart is taken. If there is no entry,
                        // FirstOrDefault gives a default pair whose Value is null, which marks the
                        // account as missing.
                        kontoInfos.Add(key, kontenplanKontonummern.FirstOrDefault(x => x.Key == (long?)wirtschaftsjahr.Kontenplan?.Nummer).Value);
                    }

                    // Nun fehlende Konten noch direkt aus den Sachkonten holen
                    var fehlendeKonten = kontoInfos.Where(x => string.IsNullOrEmpty(x.Value)).Select(x => x.Key).ToList();
                    if (fehlendeKonten.Count > 0)
                    {
                        string sql = string.Format(@"SELECT id, nummer FROM konto WHERE geloescht = FALSE AND mandant = {0} AND typ = {1} AND id IN({2})", mandantId, (int)KontoTyp.Sachkonto, VallaliaDbUtils.JoinCollection(fehlendeKonten));
                        using (DbDataReader reader = Vallalia.Data.VallaliaDataConnector.ExecuteReader(this.Pool.Connection, sql))
                        {
                            while (reader.Read())
                            {
                                kontoInfos[VallaliaSQLValues.GetLong(reader, 0)] = "(" + VallaliaSQLValues.GetString(reader, 1) + ")";
                            }
                        }
                    }

                    foreach (var konto in kontoIds)
                    {
                        // Accounts still without a number after both lookups are shown as "!!! id
                        // !!!", like cost centres.
                        string displayValue = kontoInfos.ContainsKey(konto) && !string.IsNullOrEmpty(kontoInfos[konto]) ? kontoInfos[konto] : string.Format("!!! {0} !!!", konto);
                        foreach (var tmp in list)
                        {
                            if (tmp.ZielKontoId == konto)
                            {
                                tmp.DisplayZielKontoNr = displayValue;
                            }

                            if (tmp.QuelleKontoId == konto)
                            {
                                tmp.DisplayQuelleKontoNr = displayValue;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region allgemeine Methoden
        /// <summary>
        /// Lädt Zusatzinformation der Tabellengruppe zur Anzahl Verwendung.
        /// </summary>
        /// <param name="mandantId">Mandantennummer.</param>
        /// <param name="gruppen">Zu ergängender Tabellengruppen-Liste.</param>
        private void LoadZusaetzeGruppeAnzahlverwendung(long mandantId, IEnumerable<SolmerexTabelleGruppe> gruppen)
        {
            if (gruppen == null || gruppen.Count() == 0)
            {
                return;
            }

            foreach (var tmp in gruppen)
            {
                // Counts are reset to null first, so that after the query null marks exactly the
                // groups without any tables.
                tmp.AnzahlVerwendung = null;
            }

            // The same group id may appear more than once in the input. Grouping keeps all
            // instances, so each one gets the count.
            var gruppenDictionary = gruppen
                .GroupBy(x => x.Id, x => x)
                .ToDictionary(x => x.Key, x => x.ToList());

            var sql = string.Format(@"
SELECT t.buchungsgruppeid, COUNT(id) FROM kostenstellentabelle AS t
WHERE t.geloescht = FALSE AND t.mandantid = {0} AND t.buchungsgruppeid IN( {1} )
GROUP BY t.buchungsgruppeid
", mandantId, VallaliaDbUtils.JoinCollection(gruppenDictionary.Keys.Distinct()));

            using (var reader = VallaliaDataConnector.ExecuteReader(Pool.Connection, sql))
            {
                while (reader.Read())
                {
                    var key = VallaliaSQLValues.GetLong(reader, 0);
                    var count = VallaliaSQLValues.GetInt(reader, 1);

                    if (gruppenDictionary.TryGetValue(key, out List<SolmerexTabelleGruppe> gruppenHelper))
                    {
                        foreach (var gruppeHelper in gruppenHelper)
                        {
                            gruppeHelper.AnzahlVerwendung = count;
                        }
                    }
                }
            }

            // Für nicht in der SQL verwendete Gruppen Anzahl Verwendung = 0 gesetzt.
            foreach (var tmp in gruppen.Where(x => !x.AnzahlVerwendung.HasValue))
            {
                tmp.AnzahlVerwendung = 0;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose Methode zur Freigabe aller benötigten privaten Ressourcen.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtuelle, geschützte Dispose Methode zur Freigabe aller benötigten Ressourcen sowohl der verwalten wie auch der nicht verwalteten Ressourcen.
        /// </summary>
        /// <param name="disposing">Angabe, ob die Methode zur Bereinigung unverwaltbarer Ressourcen (false) oder zur Bereitung sowohl verwalteter wie auch unverwalteter Ressourcen (true) verwendet wird.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
#pragma warning disable CS0612 // Typ oder Element ist veraltet
                // Only an owned pool is disposed. A pool passed in by the caller is merely
                // dropped. Clearing the flag and the field makes a second Dispose do nothing.
                if (this.ownManagerPool && this.managerPool != null)
                {
                    this.managerPool.Dispose();
                    this.ownManagerPool = false;
                }

                this.managerPool = null;
#pragma warning restore CS0612 // Typ oder Element ist veraltet
            }
        }

        #endregion
    }
}
