/*
 * Finds ledger account numbers that a client (Mandant) uses, or that an archive chart lists, but
 * that have no mapping for a target chart of accounts, and then maps such accounts onto existing
 * or newly computed index numbers. The LoadMissingKonten overloads validate and narrow their
 * arguments step by step until CheckLoadSachkonten compares query results with the loaded account
 * assignments and fills a MissingIndexe. That MissingIndexe is returned only if it is not empty.
 * ImportMissingFromArchiv imports archive accounts whose mapping matches a missing number.
 * AutoZuordnung tries four strategies per account in a fixed order, records successes in a
 * MissingZugeordnetCollection and writes mismatch notes to its ProtokollListe, using TextEqualList
 * to compare descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;

using Microsoft.VisualBasic.FileIO;

using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Data;
using DrariRia;
using Vallalia.Stamm;

namespace Vallalia.Rechnungswesen
{
    public static class MissingIndexeManager
    {
        #region calculating fields
        /// <summary>
        /// Digit count taken as the base length of a main account. AutoZuordnungHauptUnterKonto
        /// subtracts it from the chart's Stellen to size the sub-account part, e.g. Stellen 6 gives
        /// 10^(6-4+1) = 1000.
        /// </summary>
        private const int standardStellenSachkonten = 4;
        /// <summary>
        /// Scale applied to a sub-account remainder before it is added to an index number; it is
        /// divided by a tenth of the sub-account size. It is also the default prefix multiplier in
        /// AutoZuordnungMehrStellen.
        /// </summary>
        private const int ktoIndexMultiplikator = 1000;
        #endregion

        #region Load
        /// <summary>
        /// Convenience entry that opens its own manager and connection pools and delegates to the
        /// pooled overload. Both pools are disposed when that call returns or throws. Each overload
        /// further down the chain repeats the same argument checks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MissingIndexe LoadMissingKontenMandant(string laufwerk, long mandantId)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandantId == 0) throw new ArgumentException("Keine Mandanten-Id angegeben.", nameof(mandantId));

            using (ManagerPool man = new ManagerPool(laufwerk))
            {
                using (VallaliaConnectionPool con = new VallaliaConnectionPool(laufwerk))
                {
                    return LoadMissingKontenMandant(laufwerk, man, con, mandantId);
                }
            }
        }

        /// <summary>
        /// Loads missing accounts without a period: both dates are passed as DateTime.MinValue,
        /// which the final overload treats as no date filter, so every account of the client
        /// database is read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MissingIndexe LoadMissingKontenMandant(string laufwerk, ManagerPool manPool, VallaliaConnectionPool conPool, long mandantId)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandantId == 0) throw new ArgumentException("Keine Mandanten-Id angegeben.", nameof(mandantId));
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (conPool == null) throw new ArgumentNullException(nameof(conPool));

            return LoadMissingKontenMandant(laufwerk, manPool, conPool, mandantId, DateTime.MinValue, DateTime.MinValue);
        }

        /// <summary>
        /// Resolves the client to its linked record in the org database. It returns null, not an
        /// empty result, when no link exists or that record has no Kontenrahmen; only otherwise is
        /// the search run.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MissingIndexe LoadMissingKontenMandant(string laufwerk, ManagerPool manPool, VallaliaConnectionPool conPool, long mandantId, DateTime von, DateTime bis)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandantId == 0) throw new ArgumentException("Keine Mandanten-Id angegeben.", nameof(mandantId));
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (conPool == null) throw new ArgumentNullException(nameof(conPool));
            // Equal dates pass this check, including MinValue for both as passed by the shorter
            // overload.
            if (bis < von) throw new ArgumentException("'bis' Datum kann nicht 'vor' Datum liegen.", nameof(bis));

            // A result of zero or below means there is no linked client, so there is nothing to
            // compare.
            int vbMandantId = manPool.GetManager<MandantManager>().FindAbgleichVbMandant(mandantId);
            if (vbMandantId <= 0) return null;

            // The linked number is read through the org connection and cast to uint, which the
            // check above keeps positive.
            Stamm.Mandant mandantVb = Stamm.MandantenManager.LoadMandant<Stamm.Mandant>(conPool.GetOrg(0), (uint)vbMandantId);
            if (mandantVb == null || mandantVb.Rechnungswesen.Kontenrahmen == 0) return null;

            return LoadMissingKontenMandant(laufwerk, manPool, conPool, mandantId, mandantVb, von, bis);
        }

        /// <summary>
        /// Builds the query of accounts in use for the client and runs it through
        /// CheckLoadSachkonten. It returns the collected numbers, or null when every used account
        /// already has a mapping for the client's Kontenrahmen.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MissingIndexe LoadMissingKontenMandant(string laufwerk, ManagerPool manPool, VallaliaConnectionPool conPool, long mandantId, Stamm.Mandant mandantVb, DateTime von, DateTime bis)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandantId == 0) throw new ArgumentException("Keine Mandanten-Id angegeben.", nameof(mandantId));
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (conPool == null) throw new ArgumentNullException(nameof(conPool));
            if (bis < von) throw new ArgumentException("'bis' Datum kann nicht 'vor' Datum liegen.", nameof(bis));
            if (mandantVb == null) throw new ArgumentNullException(nameof(mandantVb));

            // The MissingIndexe carries the linked client number, the caller's client id, the
            // Kontenrahmen as chart number and the configured account length. CheckLoadSachkonten
            // later relies on its MandantId and Kontenplan.
            MissingIndexe missing = new MissingIndexe((int)mandantVb.Nummer, mandantId, (long)mandantVb.Rechnungswesen.Kontenrahmen, (int)mandantVb.Rechnungswesen.StellenSachkonten);

            // Zusammenstellung der Konten auf denen noch gebucht wird
            List<ulong> konten = new List<ulong>();

            // Accounts configured in the asset accounting settings always count as in use, whether
            // or not they carry values in the period. Zero means not set, and the Contains check
            // keeps each number only once.
            if (mandantVb.Anlagenbuchhaltung.KontoAfA > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoAfA)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoAfA); //Konto AfA
            if (mandantVb.Anlagenbuchhaltung.KontoGWG > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoGWG)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoGWG); //Konto GWG
            if (mandantVb.Anlagenbuchhaltung.KontoSAfA > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoSAfA)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoSAfA); //Konto SonderAfA
            if (mandantVb.Anlagenbuchhaltung.KontoFoerdermittel > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoFoerdermittel)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoFoerdermittel); //Konto Förderung
            if (mandantVb.Anlagenbuchhaltung.KontoKalkAfA > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoKalkAfA)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoKalkAfA); //Konto kalk. AfA
            if (mandantVb.Anlagenbuchhaltung.KontoKalkAV > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoKalkAV)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoKalkAV); //Konto kalk. AV
            if (mandantVb.Anlagenbuchhaltung.KontoSonstigeErtraege > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoSonstigeErtraege)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoSonstigeErtraege); //Konto sonstiger Ertrag
            if (mandantVb.Anlagenbuchhaltung.KontoAHKMinderungohneKfz > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoAHKMinderungohneKfz)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoAHKMinderungohneKfz); //Konto AHK mit Minderungohne Kfz
            if (mandantVb.Anlagenbuchhaltung.KontoAHKMinderungfuerKfz > 0 && !konten.Contains(mandantVb.Anlagenbuchhaltung.KontoAHKMinderungfuerKfz)) konten.Add(mandantVb.Anlagenbuchhaltung.KontoAHKMinderungfuerKfz); //Konto AHK mit Minderungfuer Kfz
            // Profit distribution accounts stored for the linked client join the same list under
            // the same rules. Their numbers are cast to ulong to match the list type.
            foreach (Stamm.MandantGewinnverteilungskonto mv in Stamm.MandantenManager.LoadMandantGewinnverteilungskonten(laufwerk, mandantVb.Nummer))
            {
                if (mv.Kontonummer > 0 && !konten.Contains((ulong)mv.Kontonummer)) konten.Add((ulong)mv.Kontonummer);
            }
            // Collective debtor and creditor accounts are added last, again only when set and not
            // yet listed.
            if (mandantVb.Rechnungswesen.SammelkontoDebitor > 0 && !konten.Contains(mandantVb.Rechnungswesen.SammelkontoDebitor)) konten.Add(mandantVb.Rechnungswesen.SammelkontoDebitor);
            if (mandantVb.Rechnungswesen.SammelkontoKreditor > 0 && !konten.Contains(mandantVb.Rechnungswesen.SammelkontoKreditor)) konten.Add(mandantVb.Rechnungswesen.SammelkontoKreditor);

            string sql;
            string sqlKonten = String.Empty;
            // A non-empty list becomes an IN clause ending in OR, so the WHERE clauses below
            // select these accounts unconditionally. With an empty list the prefix stays empty and
            // only the value-based conditions remain.
            if (konten.Count > 0) sqlKonten = " sachkonten.kontonummer IN(" + VallaliaDbUtils.JoinCollection(konten, ServerTypes.MSSQL) + ") OR ";

            // The date filter applies only when bis is a real date. MinValue or MaxValue both fall
            // through to the plain query over all accounts, whatever von holds.
            if (bis > DateTime.MinValue && bis < DateTime.MaxValue)
            {
                // An account qualifies if it is in the fixed list or has rows within the period in
                // any of the three value tables. The period is compared as Wirtschaftsjahr * 100 +
                // Monat, so year and month form one ordered number and days are ignored. The outer
                // OR also adds each account named as unterkontovon of a qualifying account, and
                // GROUP BY returns each number once.
                sql = "SELECT sachkonten.kontonummer FROM sachkonten " +
                    " WHERE " + sqlKonten +
                    " ( " +
                    " sachkonten.kontonummer = (SELECT DISTINCT Kontenwerte.Kontonummer FROM Kontenwerte WHERE ((Kontenwerte.Wirtschaftsjahr * 100 + Kontenwerte.Monat) BETWEEN '" + ((von.Year * 100) + von.Month) + "' AND '" + ((bis.Year * 100) + bis.Month) + "') AND Kontenwerte.Kontonummer = sachkonten.kontonummer) OR " +
                    " sachkonten.kontonummer = (SELECT DISTINCT KontenwerteBilanz.Kontonummer FROM KontenwerteBilanz WHERE ((KontenwerteBilanz.Wirtschaftsjahr * 100 + KontenwerteBilanz.Monat) BETWEEN '" + ((von.Year * 100) + von.Month) + "' AND '" + ((bis.Year * 100) + bis.Month) + "') AND KontenwerteBilanz.Kontonummer = sachkonten.kontonummer) OR " +
                    " sachkonten.kontonummer = (SELECT DISTINCT kontenwertebilanzst.Kontonummer FROM kontenwertebilanzst WHERE ((kontenwertebilanzst.Wirtschaftsjahr * 100 + kontenwertebilanzst.Monat) BETWEEN '" + ((von.Year * 100) + von.Month) + "' AND '" + ((bis.Year * 100) + bis.Month) + "') AND kontenwertebilanzst.Kontonummer = sachkonten.kontonummer) " +
                    " ) OR (sachkonten.kontonummer IN( SELECT sachkonten.unterkontovon FROM sachkonten " +
                    " WHERE " + sqlKonten +
                    " ( " +
                    " sachkonten.kontonummer = (SELECT DISTINCT Kontenwerte.Kontonummer FROM Kontenwerte WHERE ((Kontenwerte.Wirtschaftsjahr * 100 + Kontenwerte.Monat) BETWEEN '" + ((von.Year * 100) + von.Month) + "' AND '" + ((bis.Year * 100) + bis.Month) + "') AND Kontenwerte.Kontonummer = sachkonten.kontonummer) OR " +
                    " sachkonten.kontonummer = (SELECT DISTINCT KontenwerteBilanz.Kontonummer FROM KontenwerteBilanz WHERE ((KontenwerteBilanz.Wirtschaftsjahr * 100 + KontenwerteBilanz.Monat) BETWEEN '" + ((von.Year * 100) + von.Month) + "' AND '" + ((bis.Year * 100) + bis.Month) + "') AND KontenwerteBilanz.Kontonummer = sachkonten.kontonummer) OR " +
                    " sachkonten.kontonummer = (SELECT DISTINCT kontenwertebilanzst.Kontonummer FROM kontenwertebilanzst WHERE ((kontenwertebilanzst.Wirtschaftsjahr * 100 + kontenwertebilanzst.Monat) BETWEEN '" + ((von.Year * 100) + von.Month) + "' AND '" + ((bis.Year * 100) + bis.Month) + "') AND kontenwertebilanzst.Kontonummer = sachkonten.kontonummer) " +
                    " ) )) " +
                    " GROUP BY sachkonten.kontonummer ";
            }
            else
            {
                // Without a period, every account of the client database is checked.
                sql = "SELECT kontonummer FROM sachkonten";
            }


            // The query runs on the linked client's own database connection, taken from the pool.
            CheckLoadSachkonten(manPool, conPool.GetMand(mandantVb.Nummer), sql, missing);

            // An empty result is returned as default, i.e. null as in the earlier exits, so
            // callers test for null rather than for an empty list.
            if (missing.Konten.Count == default) return default;
            return missing;
        }

        /// <summary>
        /// Archive counterpart of the client search: it opens its own pools, delegates to the
        /// pooled overload and disposes the pools afterwards. A zero archive kind or a zero chart
        /// number is rejected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MissingIndexe LoadMissingKontenArchiv(string laufwerk, ArchivKennzeichnen archiv, long kontenplan)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (archiv == (ArchivKennzeichnen)0) throw new ArgumentException("Kein Archiv angegeben.", nameof(archiv));
            if (kontenplan == 0) throw new ArgumentException("Keinen Kontenplan angegeben.", nameof(kontenplan));
            
            using (ManagerPool man = new ManagerPool(laufwerk))
            {
                using (VallaliaConnectionPool con = new VallaliaConnectionPool(laufwerk))
                {
                    return LoadMissingKontenArchiv(laufwerk, man, con, archiv, kontenplan);
                }
            }
        }

        /// <summary>
        /// Checks the accounts listed for one chart in the archive chart table. It returns null
        /// when the chart cannot be loaded from the accounting database, when it is not among the
        /// charts known to SachkontenManager, or when no account is missing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static MissingIndexe LoadMissingKontenArchiv(string laufwerk, ManagerPool manPool, VallaliaConnectionPool conPool, ArchivKennzeichnen archiv, long kontenplan)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (archiv == (ArchivKennzeichnen)0) throw new ArgumentException("Kein Archiv angegeben.", nameof(archiv));
            if (kontenplan == 0) throw new ArgumentException("Keinen Kontenplan angegeben.", nameof(kontenplan));
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (conPool == null) throw new ArgumentNullException(nameof(conPool));
            
            // Hier gibt es eine vorgegebene Struktur also müssen wir die auch laden/wissen ob überhaupt vorhanden
            Stamm.Kontenplan plan = new Stamm.Kontenplan();
            // LoadKontenplan fills the chart record in place, so only its number is set before the
            // call; a false return ends the search.
            plan.Nummer = (uint)kontenplan;
            if (!Stamm.KontenplanManager.LoadKontenplan(conPool.GetRew(), plan)) return default;
            
            // Both the stored chart and the manager's chart list must know the number.
            var aplans = manPool.GetManager<SachkontenManager>().LoadKontenplaene();
            if (!aplans.ContainsKey(kontenplan)) return default;
            
            // This constructor sets no client id, so CheckLoadSachkonten picks the archive's
            // account assignments. The digit count comes from the loaded chart.
            MissingIndexe missing = new MissingIndexe(archiv, kontenplan, (int)plan.StellenSachkonten);
            // kein MissingIndexe.CreateMissingKontenInfos() -> wäre Datenbankzugriff im Backup Server!
            CheckLoadSachkonten(manPool, conPool.GetRew(), "SELECT kontonummer FROM archivkontenplaene WHERE kontenplan = " + kontenplan, missing);

            // As in the client search, an empty result is returned as null.
            if (missing.Konten.Count == default) return default;
            
            return missing;
        }

        /// <summary>
        /// Runs sql, which must return account numbers in its first column. Every number without a
        /// mapping to missing.Kontenplan in the loaded account assignments is added to missing.
        /// Whether missing.MandantId is positive decides between client and archive assignments.
        /// </summary>
        private static void CheckLoadSachkonten(ManagerPool manPool, VallaliaDbConnection con, string sql, MissingIndexe missing)
        {
            SachkontenManager man = manPool.GetManager<SachkontenManager>();
            // The assignments are keyed by an archive account id, and each key holds pairs of
            // chart number and account number text. They are loaded once before reading, so every
            // row is checked against the same snapshot.
            var konVerw = missing.MandantId > 0 ? man.LoadKontenzuordnungMandant(missing.MandantId) : man.LoadKontenzuordnungArchiv(missing.Archiv);

            using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(con, sql))
            {
                while (rd.Read())
                {
                    long kontonr = VallaliaSQLValues.GetLong(rd, 0);
                    // The assignment values are strings, so each row's number is converted once,
                    // e.g. 8150 is compared as "8150".
                    string kontonrStr = kontonr.ToString();

                    bool gefunden = default;
                    // Linear scan over every archive id and every pair; the first pair with the
                    // same chart and number ends both loops.
                    foreach (long archiv in konVerw.Keys)
                    {
                        foreach (KeyValuePair<long, string> planzu in konVerw[archiv])
                        {
                            if (planzu.Key == missing.Kontenplan && planzu.Value == kontonrStr)
                            {
                                gefunden = true;
                                break;
                            }
                        }
                        if (gefunden) break;
                    }
                    // Only numbers without any matching pair are recorded.
                    if (!gefunden) missing.AddKonto(kontonr);
                }
            }
        }
        #endregion

        #region Import Missing
        /// <summary>
        /// Imports for a client-based MissingIndexe. Archive-based instances carry no client id and
        /// are rejected before anything is read.
        /// </summary>
        public static bool ImportMissingFromArchiv(ManagerPool manPool, MissingIndexe missing)
        {
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (missing == null) throw new ArgumentNullException(nameof(missing));
            if (missing.MandantId == default) throw new ArgumentException("Nur für Missing Mandanten Objekt erlaubt der Aufruf.", nameof(missing));

            return ImportMissingFromArchiv(manPool, missing.MandantId, missing.Konten, missing.Kontenplan);
        }

        /// <summary>
        /// Looks up each missing number in the assignments of the archive kind fixed in this code
        /// and collects the archive account id whose pairs map the number under kontenplanNr. All
        /// collected ids are imported for the client in one call. Returns true only when at least
        /// one id was found and passed to the import.
        /// </summary>
        public static bool ImportMissingFromArchiv(ManagerPool manPool, long mandantId, IEnumerable<long> missingKonten, long kontenplanNr)
        {
            if (manPool == null) throw new ArgumentNullException(nameof(manPool));
            if (missingKonten == null) throw new ArgumentNullException(nameof(missingKonten));
            // Unlike the other checks in this class, negative ids are rejected here as well as
            // zero.
            if (mandantId <= 0) throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));

            SachkontenManager man = manPool.GetManager<SachkontenManager>();
            List<long> archiveWork = new List<long>();            
            var konVerw = man.LoadKontenzuordnungArchiv(ArchivKennzeichnen.Vallalia);

            foreach (long kto in missingKonten)
            {
                string kontonrStr = kto.ToString();

                bool gefunden = default;
                // For each number only the first archive id with a matching pair is taken; numbers
                // without a match are skipped.
                foreach(long archiv in konVerw.Keys)
                {
                    foreach(KeyValuePair<long, string> planzu in konVerw[archiv])
                    {
                        if (planzu.Key == kontenplanNr && planzu.Value == kontonrStr)
                        {
                            gefunden = true;
                            break;
                        }
                    }
                    if (gefunden)
                    {
                        archiveWork.Add(archiv);
                        break;
                    }
                }
            }

            // If nothing was found, nothing is imported and the caller gets false.
            if (archiveWork.Count > 0)
            {
                man.ImportSachkontenMandant(mandantId, archiveWork);
                return true;
            }

            return false;
        }
        #endregion

        #region Auto Zugeordnet
        /// <summary>
        /// Client entry for automatic assignment: the archive kind is passed as zero, so the shared
        /// implementation treats the call as client-based.
        /// </summary>
        public static MissingZugeordnetCollection AutoZuordnungMandant(
            string laufwerk,
            long mandantId,
            Sachkonten existingSachkonten,
            IEnumerable<Stamm.Konto> missingKonten,
            long kontenplanNr
        )
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (mandantId == default) throw new ArgumentException("Keinen Mandant angegeben.", nameof(mandantId));
            if (existingSachkonten == null) throw new ArgumentNullException(nameof(existingSachkonten));
            if (missingKonten == null) throw new ArgumentNullException(nameof(missingKonten));
            if (kontenplanNr == default) throw new ArgumentException("Keinen Kontenplan angegeben.", nameof(kontenplanNr));

            return AutoZuordnung(laufwerk, mandantId, (ArchivKennzeichnen)0, existingSachkonten, missingKonten, kontenplanNr);
        }

        /// <summary>
        /// Archive entry: the client id is passed as 0L, which is the other half of the
        /// exactly-one-of rule checked in the shared implementation.
        /// </summary>
        public static MissingZugeordnetCollection AutoZuordnungArchiv(
            string laufwerk,
            ArchivKennzeichnen archiv,
            Sachkonten existingSachkonten,
            IEnumerable<Stamm.Konto> missingKonten,
            long kontenplanNr
        )
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (archiv == (ArchivKennzeichnen)0) throw new ArgumentException("Kein Archiv angegeben.", nameof(archiv));
            if (existingSachkonten == null) throw new ArgumentNullException(nameof(existingSachkonten));
            if (missingKonten == null) throw new ArgumentNullException(nameof(missingKonten));
            if (kontenplanNr == default) throw new ArgumentException("Keinen Kontenplan angegeben.", nameof(kontenplanNr));

            return AutoZuordnung(laufwerk, 0L, archiv, existingSachkonten, missingKonten, kontenplanNr);
        }

        /// <summary>
        /// Loads the target chart, tax keys and Davon positions in a short-lived pool. It wraps
        /// them, together with the existing accounts and a copy of missingKonten, in a new
        /// MissingZugeordnetCollection. It then runs the assignment over that collection's
        /// unassigned accounts and returns the filled collection.
        /// </summary>
        private static MissingZugeordnetCollection AutoZuordnung(
            string laufwerk,
            long mandantId,
            ArchivKennzeichnen archiv,
            Sachkonten existingSachkonten,
            IEnumerable<Stamm.Konto> missingKonten,
            long kontenplanNr
        )
        {
            // Exactly one of client id and archive kind must be set; both or neither is rejected.
            if (mandantId == default && archiv == (ArchivKennzeichnen)0) throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            if (mandantId != default && archiv != (ArchivKennzeichnen)0) throw new ArgumentException("Mandant und Archiv angegeben, es geht nur eines von beidem.");
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (existingSachkonten == null) throw new ArgumentNullException(nameof(existingSachkonten));
            if (missingKonten == null) throw new ArgumentNullException(nameof(missingKonten));
            if (kontenplanNr == default) throw new ArgumentException("Keinen Kontenplan angegeben.", nameof(kontenplanNr));

            //Ermitteln des Kontenplans
            Kontenplan kp;
            SortedDictionary<int, Steuerschluessel> stSchl;
            Dictionary<int, DavonPositionen> davonPositionen;
            using (ManagerPool mp = new ManagerPool(laufwerk))
            {
                kp = mp.GetManager<KontenplanManager>().LoadKontenplanByNr(kontenplanNr);
                if (kp == null) throw new ArgumentException($"Kontenplan zur Kontenplannummer {kontenplanNr} konnte nicht gefunden werden.", nameof(kontenplanNr));

                // Client runs use the tax keys of the archive kind fixed in this code, and archive
                // runs use those of their own archive.
                stSchl = mp.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(mandantId > 0 ? ArchivKennzeichnen.Vallalia : archiv);
                davonPositionen = mp.GetManager<SachkontenManager>().LoadDavonPositionen();
            }

            // missingKonten is copied into a new list, so later changes to the caller's sequence
            // do not reach the collection.
            MissingZugeordnetCollection zugeordnet = new MissingZugeordnetCollection(mandantId, archiv, kp, existingSachkonten, new List<Stamm.Konto>(missingKonten), stSchl, davonPositionen);
            // The count of assignments returned here is discarded, and callers read the results
            // from the collection. This call opens its own pool, because the one above is already
            // disposed.
            AutoZuordnung(laufwerk, zugeordnet);
            return zugeordnet;
        }

        /// <summary>
        /// Re-runs the assignment over the accounts the collection still reports as unassigned and
        /// returns how many of them were newly assigned.
        /// </summary>
        public static int AutoZuordnung(string laufwerk, MissingZugeordnetCollection missingZugeordnet)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (missingZugeordnet == null) throw new ArgumentNullException(nameof(missingZugeordnet));

            return AutoZuordnung(laufwerk, missingZugeordnet, missingZugeordnet.VbKontenUnassigned);
        }

        /// <summary>
        /// Runs every check, not only the description comparison.
        /// </summary>
        public static int AutoZuordnung(string laufwerk, MissingZugeordnetCollection missingZugeordnet, IEnumerable<Stamm.Konto> missingKonten)
        {
            return AutoZuordnung(laufwerk, missingZugeordnet, missingKonten, false);
        }

        /// <summary>
        /// Assigns each given account by the first strategy that succeeds and returns the number of
        /// successes. With onyBezeichnungCheck set, CanSetKontonummer compares only descriptions
        /// and ignores differences in function, tax and balance mapping.
        /// </summary>
        public static int AutoZuordnung(string laufwerk, MissingZugeordnetCollection missingZugeordnet, IEnumerable<Stamm.Konto> missingKonten, bool onyBezeichnungCheck)
        {
            if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            if (missingZugeordnet == null) throw new ArgumentNullException(nameof(missingZugeordnet));
            if (missingKonten == null) throw new ArgumentNullException(nameof(missingKonten));

            List<Sachkonto> loadKonten = new List<Sachkonto>();
            List<Sachkonto> loadSteuerschluessel = new List<Sachkonto>();
            // Accounts with an id of zero or below are not stored yet and are skipped. Stored
            // accounts get their assignments loaded only if these are missing, while tax key data
            // is loaded for all of them.
            foreach (Sachkonto existing in missingZugeordnet.Sachkonten)
            {
                if (existing.Id <= 0) continue;
                if (!existing.KontenzuordnungLoaded)
                {
                    loadKonten.Add(existing);
                }
                loadSteuerschluessel.Add(existing);
            }

            int ret = 0;
            using (ManagerPool mp = new ManagerPool(laufwerk))
            {
                SachkontenManager man = mp.GetManager<SachkontenManager>();
                // Both loads run as batches, only when there is work, and before any strategy
                // reads GetKontonummer or CurrentDaten.
                if (loadKonten.Count > 0) man.LoadKontenzuordnungen(loadKonten);
                if (loadSteuerschluessel.Count > 0) man.LoadSachkontodatenSteuerschluessel(loadSteuerschluessel);
                // The similar chart is loaded on demand, only when an id is set and the chart has
                // not been loaded yet.
                if (missingZugeordnet.Kontenplan.AehnlichKontenplanId > 0 && !missingZugeordnet.Kontenplan.AehnlichKontenplanLoaded)
                {
                    mp.GetManager<KontenplanManager>().LoadAehnlichKontenplan(missingZugeordnet.Kontenplan, false);
                }

                Kontenplan kpAehnlich = null;
                // A deleted or absent similar chart leaves kpAehnlich null, which makes
                // AutoZuordnungKtoPlanAehnlich return false for every account.
                if (missingZugeordnet.Kontenplan.AehnlichKontenplan != null && !missingZugeordnet.Kontenplan.AehnlichKontenplan.Geloescht)
                {
                    kpAehnlich = missingZugeordnet.Kontenplan.AehnlichKontenplan;
                }

                List<Stamm.Konto> list = new List<Stamm.Konto>(missingKonten);
                // Sorting fixes the processing order. Each success is added to the collection, and
                // later searches skip accounts and indices already taken, so this order decides
                // which account wins a contested candidate or a free index.
                list.Sort();

                // Filled on the first archive lookup of a client run by CheckArchivKonten and
                // reused through the ref parameter for the rest of the loop.
                Sachkonten existingArchivKonten = null;
                // One synonym table, including the parsing of the embedded resource, is built per
                // run and shared by all strategies.
                TextEqualList textEqualList = new TextEqualList();
                #region ermittelte VB-Konten Schleife
                // nextAuto is fixed to Alle, so every flag test below passes. The four strategies
                // are tried in this order: same description, similar chart, main plus sub-account,
                // longer number.
                MissingAutoTypes nextAuto = MissingAutoTypes.Alle;
                foreach (Stamm.Konto vbKto in list)
                {
                    if ((nextAuto & MissingAutoTypes.Bezeichnung) != default(MissingAutoTypes) && AutoZuordnungBezeichnung(vbKto, missingZugeordnet, textEqualList, onyBezeichnungCheck))
                    {
                        // On success, ClearProtokoll is called for the account number before the
                        // counter rises, so notes left by earlier strategies in this pass are
                        // handed to it.
                        missingZugeordnet.ProtokollListe.ClearProtokoll(vbKto.Nummer);
                        ret++;
                        continue;
                    }
                    if ((nextAuto & MissingAutoTypes.PlanAehnlich) != default(MissingAutoTypes) && AutoZuordnungKtoPlanAehnlich(vbKto, kpAehnlich, missingZugeordnet, textEqualList, onyBezeichnungCheck))
                    {
                        missingZugeordnet.ProtokollListe.ClearProtokoll(vbKto.Nummer);
                        ret++;
                        continue;
                    }
                    if ((nextAuto & MissingAutoTypes.HauptUnterkonto) != default(MissingAutoTypes) && AutoZuordnungHauptUnterKonto(mp, vbKto, missingZugeordnet, textEqualList, onyBezeichnungCheck, ref existingArchivKonten))
                    {
                        missingZugeordnet.ProtokollListe.ClearProtokoll(vbKto.Nummer);
                        ret++;
                        continue;
                    }
                    if ((nextAuto & MissingAutoTypes.MehrStellen) != default(MissingAutoTypes) && AutoZuordnungMehrStellen(vbKto, missingZugeordnet, textEqualList, onyBezeichnungCheck))
                    {
                        missingZugeordnet.ProtokollListe.ClearProtokoll(vbKto.Nummer);
                        ret++;
                        continue;
                    }
                }
                #endregion
            }

            return ret;
        }

        /// <summary>
        /// Looks for exactly one existing account that has no number in the target chart, is not
        /// part of a pending assignment and has the same description. The description can be either
        /// the general BezeichnungFibu or the chart-specific text. If several accounts match,
        /// CanSetKontonummer narrows them down.
        /// </summary>
        private static bool AutoZuordnungBezeichnung(Stamm.Konto kto, MissingZugeordnetCollection zugeordnete, TextEqualList textEqualList, bool onyBezeichnungCheck)
        {
            if (kto == null) throw new ArgumentNullException(nameof(kto));
            if (zugeordnete == null) throw new ArgumentNullException(nameof(zugeordnete));
            if (textEqualList == null) throw new ArgumentNullException(nameof(textEqualList));

            // Kto kann haben:
            // Hauptkonto die gleiche Bezeichnung, Bezeichnung wird für jedes Konto gesucht
            // Unterkonto die gleiche Bezeichnung, hier muss nun aber auch das Hauptkonto auf dem Planung angelegt sein (gleiche oder geänderte Bezeichnung)

            List<Sachkonto> louWork = new List<Sachkonto>();

            // Find equal Sachkto by Bezeichnung
            foreach (Sachkonto loutf in zugeordnete.Sachkonten)
            {
                // Only accounts still free for the target chart are candidates: they have no
                // number there and were not picked by an earlier assignment in this run.
                if (String.IsNullOrEmpty(loutf.GetKontonummer(zugeordnete.Kontenplan.Nummer)) && zugeordnete.FindMissingIndexNr(loutf.Nummer) == null)
                {
                    string bfibu1 = loutf.BezeichnungFibu;
                    string bfibu2 = kto.BezeichnungFibu;

                    // The general description is compared first. The chart-specific one from
                    // GetKontoBezeichnungFibu is only a fallback, and an empty fallback rejects
                    // the candidate.
                    if (!textEqualList.TextEqual(bfibu1, bfibu2))
                    {
                        bfibu1 = loutf.GetKontoBezeichnungFibu(zugeordnete.Kontenplan.Nummer, true);
                        if (String.IsNullOrEmpty(bfibu1) || !textEqualList.TextEqual(bfibu1, bfibu2))
                        {
                            continue;
                        }
                    }

                    louWork.Add(loutf);
                }
            }

            // With several candidates each is checked fully, walking backwards so that RemoveAt
            // keeps the remaining indices valid. Every rejection may write a protocol note.
            if (louWork.Count > 1)
            {
                for (int i = louWork.Count - 1; i >= 0; i--)
                {
                    if (!CanSetKontonummer(kto, louWork[i], zugeordnete, textEqualList, MissingAutoTypes.Bezeichnung, onyBezeichnungCheck))
                    {
                        louWork.RemoveAt(i);
                    }
                }
            }

            // Assignment needs exactly one candidate; none at all, or ambiguity left after
            // filtering, gives false. A single initial candidate is checked here for the only
            // time, while a survivor of the filter is checked again.
            if (louWork.Count == 1 && CanSetKontonummer(kto, louWork[0], zugeordnete, textEqualList, MissingAutoTypes.Bezeichnung, onyBezeichnungCheck))
            {
                // OK eine einzige gefunden
                zugeordnete.Add(new MissingZugeordnet(louWork[0], kto, MissingAutoTypes.Bezeichnung));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the account through the similar chart: the number is rescaled to that chart's digit
        /// count and the account with that number in the similar chart is looked up. That account
        /// is used if it is still free for the target chart and passes CanSetKontonummer.
        /// </summary>
        private static bool AutoZuordnungKtoPlanAehnlich(Stamm.Konto kto, Kontenplan planAehnlich, MissingZugeordnetCollection zugeordnete, TextEqualList textEqualList, bool onyBezeichnungCheck)
        {
            if (kto == null) throw new ArgumentNullException(nameof(kto));
            if (zugeordnete == null) throw new ArgumentNullException(nameof(zugeordnete));
            if (textEqualList == null) throw new ArgumentNullException(nameof(textEqualList));

            // Without a similar chart, or when it equals the target chart, there is nothing to
            // translate.
            if (planAehnlich == null || planAehnlich.Nummer == zugeordnete.Kontenplan.Nummer) return false;

            long stellenMulti;
            long sachkontonummerUmgerechnet;
            // Target chart longer: with 6 target digits and 4 similar ones, stellenMulti is 100.
            // So 840000 becomes 8400, while 840001 is rejected because it is not a multiple of
            // 100.
            if (zugeordnete.Kontenplan.Stellen > planAehnlich.Stellen)
            {
                // gewünschter Kontenplan hat mehr Stellen

                // ist auch kurze Hauptkonto so im langem Plan vorhanden
                stellenMulti = zugeordnete.Kontenplan.Stellen - planAehnlich.Stellen;
                stellenMulti = (long)Math.Pow(10, stellenMulti);
                if ((long)kto.Nummer % stellenMulti != 0) return false;

                sachkontonummerUmgerechnet = ((long)kto.Nummer / stellenMulti);
            }
            else
            {
                // gewünschter Kontenplan hat weniger Stellen

                // sack Konto hier gibt es eine vereinigung von Kontonummern
                stellenMulti = planAehnlich.Stellen - zugeordnete.Kontenplan.Stellen;
                stellenMulti = (long)Math.Pow(10, stellenMulti);
                // Target chart shorter or equal: with 4 target digits and 6 similar ones, 8400
                // becomes 840000. Equal lengths give 10^0 = 1, so the number is kept.
                sachkontonummerUmgerechnet = ((long)kto.Nummer * stellenMulti);
            }

            // A zero result, e.g. from an account number of zero, cannot be looked up.
            if (sachkontonummerUmgerechnet == default) return false;

            // The lookup uses the number's text form in the similar chart, and the match must not
            // have a number in the target chart yet.
            Sachkonto existing = zugeordnete.Sachkonten.FindKontoByPlan(planAehnlich.Nummer, sachkontonummerUmgerechnet.ToString());
            if (existing == null || !String.IsNullOrEmpty(existing.GetKontonummer(zugeordnete.Kontenplan.Nummer)))
                return false;
            // An account already chosen by a pending assignment is not offered twice.
            if (zugeordnete.FindMissingIndexNr(existing.Nummer) != null)
                return false;

            // OK eine einzige gefunden
            if (existing == null || CanSetKontonummer(kto, existing, zugeordnete, textEqualList, MissingAutoTypes.PlanAehnlich, onyBezeichnungCheck))
            {
                zugeordnete.Add(new MissingZugeordnet(existing, kto, MissingAutoTypes.PlanAehnlich));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Client runs only: looks up the main account number in the target chart among the archive
        /// accounts of the fixed archive kind. It returns that account's Nummer, used as its index
        /// number, or an empty string when nothing is found or the run is an archive run.
        /// </summary>
        private static string CheckArchivKonten(ManagerPool mp, MissingZugeordnetCollection zugeordnete, ref Sachkonten kontenArchiv, long hauptkonto)
        {
            if (zugeordnete.MandantId > 0)
            {
                // The archive accounts and their assignments are loaded once and handed back
                // through kontenArchiv, so later calls in the same run reuse them.
                if (kontenArchiv == null)
                {
                    kontenArchiv = mp.GetManager<SachkontenManager>().LoadSachkontenArchiv(ArchivKennzeichnen.Vallalia);
                    mp.GetManager<SachkontenManager>().LoadKontenzuordnungen(kontenArchiv);
                }
                Sachkonto archUKto = kontenArchiv.FindKontoByPlan(zugeordnete.Kontenplan.Nummer, hauptkonto.ToString());
                if (archUKto != null)
                {
                    return archUKto.Nummer;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Splits the account number into a main account and a sub-account remainder. It finds the
        /// main account's index number in the collection or, for clients, in the archive, and
        /// builds a new index from it with CheckCreateMissing. If no main account is found, a
        /// second try treats one more digit as the sub-account part.
        /// </summary>
        private static bool AutoZuordnungHauptUnterKonto(ManagerPool mp, Stamm.Konto kto, MissingZugeordnetCollection zugeordnete, TextEqualList textEqualList, bool onyBezeichnungCheck, ref Sachkonten kontenArchiv)
        {
            if (kto == null) throw new ArgumentNullException(nameof(kto));
            if (zugeordnete == null) throw new ArgumentNullException(nameof(zugeordnete));
            if (textEqualList == null) throw new ArgumentNullException(nameof(textEqualList));

            // Unterkontenummer suchen Stellen bestimmen gemäß Konfiguration
            // Das öffters versuchen geht nicht immer Stellen Multiplikator beachten
            // div 10 -> stellen nicht mehr auf Original sondern 9 um eine Stelle nach links um die vorgabe von der Idx Primärzahl (Hundertersystem) nicht überspringen zu lassen

            long stellenMulti = zugeordnete.Kontenplan.Stellen - standardStellenSachkonten + 1;
            // With Stellen 4, stellenMulti = 10^(4-4+1) = 10, so 8151 splits into remainder 1 and
            // main account 8150.
            stellenMulti = (long)Math.Pow(10, stellenMulti);
            long mod = (long)kto.Nummer % stellenMulti;
            long kontonummer = (long)kto.Nummer - mod;


            // A main account of zero, e.g. for a number below stellenMulti, cannot be looked up.
            if (kontonummer > 0)
            {
                // tausend scales the remainder to index positions. Stellen 4, 5, 6 and 7 give
                // stellenMulti 10, 100, 1000 and 10000 and tausend 1000, 100, 10 and 1, so with
                // Stellen 4 the remainder 1 becomes 1000.
                long tausend = ktoIndexMultiplikator / (stellenMulti / 10L);
                mod *= tausend;

                string hauptkontoIdxNr = zugeordnete.FindIndexNr(kontonummer);
                // The collection is searched first; only client runs fall back to the archive
                // accounts.
                if (String.IsNullOrEmpty(hauptkontoIdxNr) && zugeordnete.MandantId > 0)
                {
                    // Im Archiv suchen
                    hauptkontoIdxNr = CheckArchivKonten(mp, zugeordnete, ref kontenArchiv, kontonummer);
                }

                if (String.IsNullOrEmpty(hauptkontoIdxNr))
                {
                    // Second try with one more digit: for Stellen 4 stellenMulti becomes 100, so
                    // 8151 gives main account 8100 and remainder 51. The remainder is then scaled
                    // by the first try's tausend to 51000.
                    stellenMulti = zugeordnete.Kontenplan.Stellen - standardStellenSachkonten + 1;
                    stellenMulti = (long)Math.Pow(10, stellenMulti + 1);
                    mod = (long)kto.Nummer % stellenMulti;
                    kontonummer = (long)kto.Nummer - mod;

                    // OK Unterkonto eine 0 erweitern und versuchen.
                    // Wenn Unterkonto 0815 als 08150, 08151 in vb_konten und die Datenbank nur 081500, 081501 war dann hätte der Kontenkorrektur Assistent beide Konten als fehlende angezeigt.
                    // Wenn aber in der Datenbank 815 existierte dann hätte einzeln und dazwischen 8150, 8151, hier funktioniert das erweitern um eine Stelle.
                    if (kontonummer > 0)
                    {
                        mod *= tausend;
                        hauptkontoIdxNr = zugeordnete.FindIndexNr(kontonummer);

                        if (String.IsNullOrEmpty(hauptkontoIdxNr) && zugeordnete.MandantId > 0)
                        {
                            // Im Archiv suchen
                            hauptkontoIdxNr = CheckArchivKonten(mp, zugeordnete, ref kontenArchiv, kontonummer);
                        }
                    }
                }

                if (!String.IsNullOrEmpty(hauptkontoIdxNr))
                {
                    string diKonto, ndKonto;
                    // When GetIndexnummerNummern reports a second part in the found index, the
                    // scaling is undone, e.g. 1000 back to 1, so the remainder is added unscaled.
                    if (SachkontoFormatNummer.GetIndexnummerNummern(hauptkontoIdxNr, out diKonto, out ndKonto) && !String.IsNullOrEmpty(ndKonto))
                    {
                        mod /= tausend;
                    }

                    // CheckCreateMissing adds the remainder to the main account's index and
                    // returns an assignment to a free or reusable index, or null.
                    MissingZugeordnet neu = CheckCreateMissing(hauptkontoIdxNr, mod, kto, zugeordnete, textEqualList, MissingAutoTypes.HauptUnterkonto, onyBezeichnungCheck);
                    if (neu != null)
                    {
                        // OK die nächst nummerierte fehlende Kontonummer holen
                        zugeordnete.Add(neu);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tells whether a number is longer than the chart allows and, if so, which multiplier
        /// moves it into the index's primary range. AutoZuordnungMehrStellen applies the same rule
        /// inline.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool CalcMehrStellen(Kontenplan kontenplan, string kontoNummer, out long idxMulti)
        {
            if (kontenplan == null) throw new ArgumentNullException(nameof(kontenplan));
            if (String.IsNullOrEmpty(kontoNummer)) throw new ArgumentException("Keine zu prüfende Kontonummer angegeben.", nameof(kontoNummer));

            // Largest number that fits the chart, e.g. 9999 for 4 digits.
            long stellen = (long)Math.Pow(10, kontenplan.Stellen) - 1L;
            // A number that does not parse, is zero or negative, or fits the chart gives false
            // with idxMulti 0.
            if (Int64.TryParse(kontoNummer, out long vbNummer) && vbNummer > 0 && vbNummer > stellen)
            {
                // Achtung das ist hier fest kodiert.
                // Im Prinzip wird die Anzahl von ersten Ziffern im Primärbereich des Indexwertes ermittelt
                // eine 100 und eine 1000 bedeutet somit maximal 9 Stellen im Primärbereich vorhanden = multi 1000
                // eine 10 bedeutet somit maximal 8 Stellen im Primärbereich = multi 100
                idxMulti = 1000L;
                // Examples: 1234567 gives 10, 123456 gives 100 and 12345 gives 1000. Numbers up to
                // 9999 that still exceed a shorter chart keep the default 1000.
                if (vbNummer > 999999)
                {
                    idxMulti = 10;
                }
                else if (vbNummer > 99999)
                {
                    idxMulti = 100;
                }
                else if (vbNummer > 9999)
                {
                    idxMulti = 1000;
                }
                return true;
            }
            idxMulti = 0;
            return false;
        }

        /// <summary>
        /// Handles numbers longer than the target chart: the number times a prefix factor becomes
        /// the main index, passed with remainder 0 to CheckCreateMissing.
        /// </summary>
        private static bool AutoZuordnungMehrStellen(Stamm.Konto kto, MissingZugeordnetCollection zugeordnete, TextEqualList textEqualList, bool onyBezeichnungCheck)
        {
            if (kto == null) throw new ArgumentNullException(nameof(kto));
            if (zugeordnete == null) throw new ArgumentNullException(nameof(zugeordnete));
            if (textEqualList == null) throw new ArgumentNullException(nameof(textEqualList));

            // MissingDetails den letzten Kontenplan für das Mandant ermitteln?
            // und die Anzahl Stellen des alten Plans entsprechend vorrangestellt um Mod bei len stellen, PrimaryKey aber immer um 00000 erweitert
            // Kontonummername nur bis 9 Stellen

            long vorgaben = (long)Math.Pow(10, zugeordnete.Kontenplan.Stellen) - 1L;
            long primStellen = (long)kto.Nummer;
            if (primStellen > vorgaben)
            {
                // Ein Prefix bestimmen
                long idxMulti = ktoIndexMultiplikator;
                // The factors match CalcMehrStellen: 12345 * 1000, 123456 * 100 and 1234567 * 10
                // all give eight digits (12345000, 12345600, 12345670).
                if (kto.Nummer > 999999)
                {
                    idxMulti = 10;
                }
                else if (kto.Nummer > 99999)
                {
                    idxMulti = 100;
                }
                else if (kto.Nummer > 9999)
                {
                    idxMulti = 1000;
                }

                // A null result means neither the index nor any probed neighbour was usable.
                MissingZugeordnet neo = CheckCreateMissing((primStellen * idxMulti).ToString(), 0, kto, zugeordnete, textEqualList, MissingAutoTypes.MehrStellen, onyBezeichnungCheck);
                if (neo != null)
                {
                    zugeordnete.Add(neo);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds restForIdx to hauptIdxNr and returns an assignment for the resulting index when it
        /// is free. If an existing account sits at that index with no number in the target chart
        /// and passes CanSetKontonummer, that account is reused. Otherwise higher indices are
        /// probed for the first free one. Returns null when the addition fails or no free index is
        /// found.
        /// </summary>
        private static MissingZugeordnet CheckCreateMissing(string hauptIdxNr, long restForIdx, Stamm.Konto kto, MissingZugeordnetCollection zugeordnete, TextEqualList textEqualList, MissingAutoTypes autoTyp, bool onyBezeichnungCheck)
        {
            if (kto == null) throw new ArgumentNullException(nameof(kto));
            if (zugeordnete == null) throw new ArgumentNullException(nameof(zugeordnete));
            if (textEqualList == null) throw new ArgumentNullException(nameof(textEqualList));

            // When IndexnummerAdd reports failure, no assignment can be built.
            if (!SachkontoFormatNummer.IndexnummerAdd(hauptIdxNr, restForIdx, out string newKtoIndx)) return null;

            Sachkonto ots = zugeordnete.Sachkonten.FindKontoByIdxNr(newKtoIndx);
            MissingZugeordnet mots = zugeordnete.FindMissingIndexNr(newKtoIndx);
            // Free means that neither a stored account nor a pending assignment uses the index.
            if (ots == null && mots == null)
            {
                // OK die nächst nummerierte fehlende Kontonummer holen
                return new MissingZugeordnet(newKtoIndx, kto, autoTyp);
            }

            // Wenn das Unterkonto noch nicht in der DB existiert dann kann es so zugeordnet werden!
            if (mots == null && ots != null && String.IsNullOrEmpty(ots.GetKontonummer(zugeordnete.Kontenplan.Nummer)))
            {
                // OK eine einzige gefunden
                if (CanSetKontonummer(kto, ots, zugeordnete, textEqualList, autoTyp, onyBezeichnungCheck))
                {
                    // The existing account is reused instead of creating a new index.
                    return new MissingZugeordnet(ots, kto, autoTyp);
                }
            }

            // fehlende Zahlen bis 99 ergänzen
            // bzw bis 999 -> keine fehlenden dazuzählen wenn restForIdx < 10 -> kt soll noch alles darunter passen
            int stp = 10;
            // Probe step: a remainder below 10 steps by 1, otherwise by 10. So remainder 0 tries
            // +1 to +98, and remainder 1000 tries +10, +20 and so on up to +90.
            if (restForIdx < 10) stp = 1;

            for (int weVer = stp; weVer < 99; weVer += stp)
            {
                // Each probe adds weVer to the computed index, not to the previous probe.
                if (SachkontoFormatNummer.IndexnummerAdd(newKtoIndx, weVer, out string nuKtoIx))
                {
                    mots = zugeordnete.FindMissingIndexNr(nuKtoIx);
                    ots = zugeordnete.Sachkonten.FindKontoByIdxNr(nuKtoIx);
                    // Unlike the first index, an occupied probe index is never reused for an
                    // existing account.
                    if (mots == null && ots == null)
                    {
                        // OK die nächst nummerierte fehlende Kontonummer holen
                        return new MissingZugeordnet(nuKtoIx, kto, autoTyp);
                    }
                }
            }

            // When every probe is taken, null is returned and the calling strategy reports
            // failure.
            return null;
        }

        /// <summary>
        /// Decides whether vbKonto may be assigned to existingKonto. The descriptions must match
        /// and, unless onyBezeichnungCheck is set, function, Steuerbereich, both balance mappings
        /// and the tax key must agree. Any difference is written to the collection's protocol and
        /// yields false.
        /// </summary>
        private static bool CanSetKontonummer(Stamm.Konto vbKonto, Sachkonto existingKonto, MissingZugeordnetCollection zugeordnete, TextEqualList textEqualList, MissingAutoTypes autoTyp, bool onyBezeichnungCheck)
        {
            if (vbKonto == null) throw new ArgumentNullException(nameof(vbKonto));
            if (existingKonto == null) throw new ArgumentNullException(nameof(existingKonto));
            if (zugeordnete == null) throw new ArgumentNullException(nameof(zugeordnete));
            if (textEqualList == null) throw new ArgumentNullException(nameof(textEqualList));

            // Zuordnung Bilanz/Steuererklärung/Steuerschlüssel wird nun auch überprüft

            // Allgemeinen Bezeichnungstext auf Gleichheit überprüfen
            if (!textEqualList.TextEqual(vbKonto.BezeichnungFibu, existingKonto.BezeichnungFibu))
            {
                // A description mismatch returns false at once and writes no protocol entry; the
                // chart-specific description is the only fallback.
                string bt = existingKonto.GetKontoBezeichnungFibu(zugeordnete.Kontenplan.Nummer, true);
                if (String.IsNullOrEmpty(bt) || !textEqualList.TextEqual(vbKonto.BezeichnungFibu, bt))
                {
                    // Hauptkonto ist andere Bezeichnungen wie vorher deshalb ist ein Unterkonto definitiv nicht tauglich!
                    return false;
                }
            }

            string information = String.Empty;
            // Differences are gathered into one text, each on its own line through AppendText with
            // a newline, naming the old and the new value by their enum descriptions.
            if (!onyBezeichnungCheck)
            {
                // Funktion
                if (vbKonto.KontoArt.PgFunktion != existingKonto.Funktion)
                {
                    DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(Kontenfunktionen));
                    information = information.AppendText(Environment.NewLine) + "Funktion (Alt Kto: '" + conv.ConvertToString(vbKonto.KontoArt.PgFunktion) + "' Neu Kto: '" + conv.ConvertToString(existingKonto.Funktion) + "')";
                }

                // Steuerbereich
                if (vbKonto.Steuerbereich != default && existingKonto.CurrentDaten.Steuerbereich != default && vbKonto.Steuerbereich != existingKonto.CurrentDaten.Steuerbereich)
                {
                    DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(Steuerbereiche));
                    information = information.AppendText(Environment.NewLine) + "Steuerbereich (Alt Kto: '" + conv.ConvertToString(vbKonto.Steuerbereich) + "' Neu Kto: '" + conv.ConvertToString(existingKonto.CurrentDaten.Steuerbereich) + "')";
                }

                // 4 - Werte
                Kontenzuordnung vbZu = vbKonto.KontoZuordnungOrg != null ? vbKonto.KontoZuordnungOrg.ZuordnungPg : default;
                // As with Steuerbereich above, a mapping counts as different only when both sides
                // are set and differ. A missing KontoZuordnungOrg leaves vbZu at default, so
                // nothing is reported for it.
                if (vbZu != default && existingKonto.CurrentDaten.BilanzGuv != default && vbZu != existingKonto.CurrentDaten.BilanzGuv)
                {
                    DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(Kontenzuordnung));
                    information = information.AppendText(Environment.NewLine) + "Kontenzuordnung (Alt Kto: '" + conv.ConvertToString(vbZu) + "' Neu Kto: '" + conv.ConvertToString(existingKonto.CurrentDaten.BilanzGuv) + "')";
                }

                // 3 - Werte
                vbZu = vbKonto.KontoZuordnungOrg43 != null ? vbKonto.KontoZuordnungOrg43.ZuordnungPg : default;
                if (vbZu != default && existingKonto.CurrentDaten.BilanzGuv43 != default && vbZu != existingKonto.CurrentDaten.BilanzGuv43)
                {
                    DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(Kontenzuordnung));
                    information = information.AppendText(Environment.NewLine) + "Kontenzuordnung 4/3 (Alt Kto: '" + conv.ConvertToString(vbZu) + "' Neu Kto: '" + conv.ConvertToString(existingKonto.CurrentDaten.BilanzGuv43) + "')";
                }

                // Steuerschlüssel
                if (vbKonto.StSchl == null && existingKonto.CurrentDaten.Steuerschluessel != null)
                {
                    // Tax keys differ when exactly one side has one or when both numbers differ;
                    // the three branches cover these cases.
                    information = information.AppendText(Environment.NewLine) + "Steuerschlüssel (Alt Kto: '' Neu Kto: '" + existingKonto.CurrentDaten.Steuerschluessel.Nummer + "')";
                }
                else if (vbKonto.StSchl != null && existingKonto.CurrentDaten.Steuerschluessel == null)
                {
                    information = information.AppendText(Environment.NewLine) + "Steuerschlüssel (Alt Kto: '" + vbKonto.StSchl.Nummer + "' Neu Kto: '')";
                }
                else if (vbKonto.StSchl != null && existingKonto.CurrentDaten.Steuerschluessel != null && existingKonto.CurrentDaten.Steuerschluessel.Nummer != (int)vbKonto.StSchl.Nummer)
                {
                    information = information.AppendText(Environment.NewLine) + "Steuerschlüssel (Alt Kto: '" + vbKonto.StSchl.Nummer + "' Neu Kto: '" + existingKonto.CurrentDaten.Steuerschluessel.Nummer + "')";
                }
            }

            // No collected difference, which is always the case when only descriptions are
            // checked, allows the assignment.
            if (String.IsNullOrEmpty(information))
            {
                return true;
            }

            // Notes are kept per pair of account number and existing account id. An existing entry
            // only gains the strategy flag and its text is not extended, so the findings recorded
            // first stay in the text.
            MissingProtokoll protokoll = zugeordnete.ProtokollListe[vbKonto.Nummer, existingKonto.Id];
            if (protokoll != null)
            {
                protokoll.AutoTypes |= autoTyp;
            }
            else
            {
                protokoll = zugeordnete.ProtokollListe.CreateProtokoll(vbKonto, existingKonto);
                protokoll.AutoTypes |= autoTyp;
                protokoll.Text = protokoll.Text.AppendText(Environment.NewLine) + information;
            }
            return false;
        }

        #endregion

        #region TextEqualList
        /// <summary>
        /// Compares account descriptions after normalising punctuation and spacing. Texts also
        /// count as equal when they fall in the same row of the embedded comparison resource.
        /// </summary>
        private sealed class TextEqualList
        {
            /// <summary>
            /// Maps each normalised text from the resource to the number of its row, ignoring case;
            /// texts in the same row are treated as equal.
            /// </summary>
            private readonly Dictionary<string, int> dict;
            /// <summary>
            /// Cache from raw to normalised text. Its default comparer is case-sensitive, so texts
            /// that differ only in case are normalised and stored separately.
            /// </summary>
            private readonly Dictionary<string, string> formattedTexte;
            private readonly StringComparison stringComparison;
            private readonly StringComparer stringComparer;

            internal TextEqualList()
            {
                this.stringComparison = StringComparison.OrdinalIgnoreCase;
                this.stringComparer = StringComparer.OrdinalIgnoreCase;


                this.dict = new Dictionary<string, int>(this.stringComparer);
                this.formattedTexte = new Dictionary<string, string>();
                this.Init();
            }

            private void Init()
            {
                // The resource is parsed as semicolon-separated rows with optional quotes, decoded
                // with the system's default encoding.
                using (MemoryStream ms = new MemoryStream(global::Vallalia.Properties.FileResources.bezeichnungsvergleiche))
                {
                    using (TextFieldParser parser = new TextFieldParser(ms, System.Text.Encoding.Default))
                    {
                        parser.SetDelimiters(new string[] { ";" });
                        parser.HasFieldsEnclosedInQuotes = true;

                        // Row numbers start at 1 and rise once per row, including rows whose
                        // fields are all empty.
                        int wIdx = 1;
                        while (!parser.EndOfData)
                        {
                            string[] fields = parser.ReadFields();
                            for (int i = 0; i < fields.Length; i++)
                            {
                                string formatted = FormatText(fields[i].Trim());
                                // A text that appears in several rows keeps its first row, and
                                // empty fields are skipped.
                                if (!String.IsNullOrEmpty(formatted) && !dict.ContainsKey(formatted))
                                {
                                    dict.Add(formatted, wIdx);
                                }
                            }
                            wIdx++;
                        }
                    }
                }
            }

            /// <summary>
            /// Two nulls count as equal and one null as different. After that, plain
            /// case-insensitive equality, normalised equality and finally membership in the same
            /// resource row are tried, so two texts listed in one row match even if they share no
            /// words.
            /// </summary>
            public bool TextEqual(string text1, string text2)
            {
                if (text1 == null && text2 == null) return true;
                if (text1 == null) return false;
                if (text2 == null) return false;

                if (String.Equals(text1, text2, stringComparison)) return true;

                text1 = this.FormatText(text1);
                text2 = this.FormatText(text2);

                if (String.Equals(text1, text2, stringComparison)) return true;

                // A text missing from the resource cannot match through a row.
                if (!dict.TryGetValue(text1, out int i)) return false;
                if (!dict.TryGetValue(text2, out int j)) return false;

                return i == j;
            }


            /// <summary>
            /// Normalises a description and caches the result. Commas, dots and hyphens become
            /// spaces, one space next to &gt;, &lt; and / and one before % is removed, repeated
            /// spaces are collapsed and the result is trimmed.
            /// </summary>
            private string FormatText(string text)
            {
                if (formattedTexte.TryGetValue(text, out string formatted)) return formatted;

                formatted = text;

                // Alle Kommas, Punkten und Bindestriche durch Leerzeichen ersetzen
                formatted = formatted.Replace(",", " ");
                formatted = formatted.Replace(".", " ");
                formatted = formatted.Replace("-", " ");

                // Leerzeichen vor und nach Zeichen entfernen
                formatted = formatted.Replace(" >", ">").Replace("> ", ">");
                // Each Replace removes only one space per side, and it runs before the collapse
                // below. So 'a  / b' becomes 'a /b', while 'Kfz-Kosten / Leasing' becomes 'Kfz
                // Kosten/Leasing'.
                formatted = formatted.Replace(" <", "<").Replace("< ", "<");
                formatted = formatted.Replace(" /", "/").Replace("/ ", "/");
                formatted = formatted.Replace(" %", "%");


                // Doppelte Leerzeichen entfernen
                int oldLength = formatted.Length;
                // Replace works in a single pass, so three spaces would leave two; the loop
                // repeats until the length stops changing.
                do
                {
                    oldLength = formatted.Length;
                    formatted = formatted.Replace("  ", " ");
                } while (oldLength != formatted.Length);

                formatted = formatted.Trim();

                // Add would throw on a repeated key, but cached texts return through the lookup
                // above before reaching this line.
                formattedTexte.Add(text, formatted);
                return formatted;
            }
        }
        #endregion
    }
}
