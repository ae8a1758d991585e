using Vallalia.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Vallalia.Rechnungswesen.Opos
{
    /// <summary>
    /// Manager, der die verschiedenen komplexen Abfragen für OPOS bereitstell
    /// Manager nutzt eigene Connection, da push/pop in Conn nicht ausreichen
    /// </summary>
    public class OposManager : IDisposable
    {
        #region Fields

        /// <summary>
        /// ManagerPool für die Datenbankzugriffe
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")]
        private ManagerPool managerPool;

        /// <summary>
        /// Gibt an, ob der ManagerPool durch diese Instanz instanziert wurde
        /// </summary>
        private bool ownManagerPool;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialisiert den <see cref="OposManager"/>
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk auf dem die Datenbank liegt</param>
        /// <exception cref="ArgumentException">Kein Laufwerk angegeben.</exception>
        public OposManager(string laufwerk)
        {
            if(string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            }

            // A pool created here belongs to this instance and is disposed with it.
            this.managerPool = new ManagerPool(laufwerk);
            this.ownManagerPool = true;
        }

        /// <summary>
        /// Initialisiert den <see cref="OposManager"/>
        /// </summary>
        /// <param name="managerPool">Der ManagerPool für die Datenbankzugriffe</param>
        /// <exception cref="ArgumentNullException">Kein ManagerPool angegeben.</exception>
        public OposManager(ManagerPool managerPool)
        {
            // A passed-in pool stays owned by the caller and is not disposed here.
            this.managerPool = managerPool ?? throw new ArgumentNullException("managerPool");
            this.ownManagerPool = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Liefert den ManagerPool für Datenbankzugriffe
        /// </summary>
        public ManagerPool Pool
        {
            get
            {
                return this.managerPool;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lädt alle OPOS Daten anhand einer Liste von Sachkonten. Es wird nach Konten gesucht. Mit selektiertem
        /// Kontenplan werden auch die Kundenkonten bezüglich Kontobeziehung mit einbezogen.
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten</param>
        /// <param name="kontentyp">
        /// Die Kontenart des KONTEN SUCHKRITERIUMS bzw. die Eigenschaft Konto.Typ, welche die ERGEBNISMENGE im
        /// Konto-Angabe Block einschränkt. Angehäufte Beträge und OPOS-Daten werden berücksichtigt.
        /// </param>
        /// <param name="stichtag">Der Stichtag der ausgewerteten Buchungen</param>
        /// <param name="ktoNrsWithBelege">
        /// Die Konten-Nummern bzw. Personenkonten-Nummer (wenn Kontenplan angegeben ist) (Sachkonten sind OHNE
        /// führende Nummern zu generieren!!!) (Wenn Kontengruppen bzw. Konten -
        /// ohne Kontensuchkriterium - angegeben sind, dann werden zu diesen Resultaten nur zusätzliche Konten gefunden,
        /// welche die Belegnummer-Kriterien erfüllen.)
        /// </param>
        /// <param name="onlyOffen">Gibt an, ob es offene Buchungen sein müssen</param>
        /// <param name="kontenplanId">Die ID des Kontenplans (für Gegenkonto und Personenkonten)</param>
        /// <returns>Die OPOS-Daten des Kontos: Schlüssel => KontoID (muss aus der DB aufgelöst werden), Wert => KontoOposData</returns>
        public Dictionary<long, OposKontoSum> LoadOposeByKontenNrs(long mandantId, KontenTypen? kontentyp, DateTime stichtag, Dictionary<string, List<string>> ktoNrsWithBelege, bool onlyOffen, long kontenplanId)
        {
            //Nur nach einer Liste von Belegnummern zu suchen wird ignoriert.
            //Mit ktoNrsWithBelege wird nochmals nach Konten und Belegen (geringer) gefiltert.
            //Die Hauptreduktion soll aber über die Konten passieren.
            Dictionary<string, object> belegnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, Dictionary<string, object>> ktonrs = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

            //Da in der DB mit lower suchen sollen vorher die ktoNrsWithBelege bereinigen
            //von sich wiederholenden Kontonummern
            if (ktoNrsWithBelege != null)
            {
                foreach (string tmpKto in ktoNrsWithBelege.Keys)
                {
                    if (!ktonrs.ContainsKey(tmpKto))
                    {
                        // Keys are stored lowercased to match lower(...) in SQL. The
                        // case-insensitive comparer also merges numbers that differ only in case.
                        ktonrs.Add(tmpKto.ToLower(), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
                        foreach (string tmpBelegNr in ktoNrsWithBelege[tmpKto])
                        {
                            if (!ktonrs[tmpKto].ContainsKey(tmpBelegNr))
                            {
                                ktonrs[tmpKto].Add(tmpBelegNr.ToLower(), null);
                            }

                            if (!belegnrs.ContainsKey(tmpBelegNr))
                            {
                                belegnrs.Add(tmpBelegNr.ToLower(), null);
                            }
                        }
                    }
                }
            }

            //Wenn ich keine Konto gefunden habe dann gehe direkt zur 2.Abfrage.
            if (ktonrs.Count == 0)
            {
                //Gib hier einfach nur mal alle OPOS-Belege zurück
                return LoadOposeByKontenIds(mandantId, kontentyp, stichtag, null, onlyOffen, kontenplanId);
            }

            //Suche nach Konto-Ids. Der Query wird es nach Id filtern
            Dictionary<long, List<string>> ktoIdsWithBelege = new Dictionary<long, List<string>>();

            // The IN filter is added only for 1 to 299 numbers. With 300 or more, the query
            // returns the tenant's documents on all accounts and the dictionary checks after
            // reading do all of the filtering, so those checks must stay.
            string whereKontonr = ktonrs.Count > 0 && ktonrs.Count < 300 ? " AND lower(konto.nummer) IN( " + VallaliaDbUtils.JoinCollection(ktonrs.Keys, this.Pool.Connection.ServerType) + " ) " : string.Empty;
            // Same 300 limit as for account numbers. Above it, document numbers are matched only
            // in memory.
            string whereBelegnr = belegnrs.Count > 0 && belegnrs.Count < 300 && ktonrs.Values.All(b => b.Count > 0) ? " AND lower(oposbeleg.belegnummer) IN( " + VallaliaDbUtils.JoinCollection(belegnrs.Keys, this.Pool.Connection.ServerType) + " ) " : string.Empty;
            // An account type of NULL is treated as 0.
            string tmpKontentyp = kontentyp.HasValue ? string.Format(" AND COALESCE(konto.typ, 0) = {0} ", (int)kontentyp.Value) : string.Empty;

            // Yields one row per account and lowercased document number.
            var query = "SELECT konto.id, konto.nummer, lower(oposbeleg.belegnummer) " +
                        " FROM oposbeleg " +
                        string.Format(" INNER JOIN konto ON konto.geloescht = FALSE AND konto.mandantid = {0} AND konto.id = oposbeleg.kontoid {1} {2} ", mandantId, tmpKontentyp, whereKontonr) +
                        string.Format(" WHERE oposbeleg.geloescht = FALSE AND oposbeleg.mandantid = {0} {1}", mandantId, whereBelegnr) +
                        " GROUP BY konto.id, konto.nummer, lower(oposbeleg.belegnummer) ";

            using (var reader = VallaliaDataConnector.ExecuteReader(this.Pool.Connection, query))
            {
                while(reader.Read())
                {
                    long ktoid = VallaliaSQLValues.GetLong(reader, 0);
                    string ktonr = VallaliaSQLValues.GetString(reader, 1);
                    string belegnr = VallaliaSQLValues.GetString(reader, 2);

                    Dictionary<string, object> tmpKonten;
                    // Rows for accounts not asked for are dropped here. The comparer is
                    // case-insensitive, so the number stored in the database matches in any letter
                    // case.
                    if (ktonrs.TryGetValue(ktonr, out tmpKonten))
                    {
                        //Wenn ich belegnrs haben will, muss der Beleg vorhanden sein.
                        //Der Where Bedingung ist fix, d.h. 2 Statement sind mehr zu bearbeiten aber es geht einfacher und performanter.
                        if (tmpKonten.Count <= 0 || tmpKonten.ContainsKey(belegnr))
                        {
                            List<string> foundBelegnrs;
                            if (!ktoIdsWithBelege.TryGetValue(ktoid, out foundBelegnrs))
                            {
                                foundBelegnrs = new List<string>();
                                ktoIdsWithBelege.Add(ktoid, foundBelegnrs);
                            }

                            //Die Belegnr ist fix
                            if (tmpKonten.Count > 0)
                            {
                                foundBelegnrs.Add(belegnr);
                            }
                        }
                    }
                }
            }

            //Wenn nichts gefunden wurde
            if (ktoIdsWithBelege.Count == 0)
            {
                // Accounts were given but none matched. This returns an empty result rather than
                // falling back to loading everything.
                return new Dictionary<long, OposKontoSum>();
            }

            return LoadOposeByKontenIds(mandantId, kontentyp, stichtag, ktoIdsWithBelege, onlyOffen, kontenplanId);
        }

        /// <summary>
        /// Lädt alle OPOS Daten anhand einer Liste von Konten oder alle (wenn keine angegeben ist)
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten</param>
        /// <param name="kontentyp">
        /// Die Kontenart des KONTEN SUCHKRITERIUMS bzw. die Eigenschaft Konto.Typ, welche die ERGEBNISMENGE im
        /// Konto-Angabe Block einschränkt. Angehäufte Beträge und OPOS-Daten werden berücksichtigt.
        /// </param>
        /// <param name="stichtag">Der Stichtag der ausgewerteten Buchungen</param>
        /// <param name="ktoIdsWithBelege">Die Konten-IDs mit OPOS-Belegnummer (wenn Kontenplan angegeben ist) (Sachkonten haben ihre IDs in Personenkontodaten.kontoid!!!)</param>
        /// <param name="onlyOffen">Gibt an, ob es offene Buchungen sein müssen</param>
        /// <param name="kontenplanId">Die ID des Kontenplans (für Gegenkonto und Personenkonten)</param>
        /// <returns>Die OPOS-Daten des Kontos: Schlüssel => KontoID (muss aus der DB aufgelöst werden), Wert => KontoOposData</returns>
        public Dictionary<long, OposKontoSum> LoadOposeByKontenIds(long mandantId, KontenTypen? kontentyp, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege, bool onlyOffen, long kontenplanId)
        {
            return LoadOposeByKontenIds(mandantId, kontentyp, stichtag, ktoIdsWithBelege, onlyOffen, kontenplanId, CancellationToken.None);
        }

        /// <summary>
        /// Lädt alle OPOS Daten anhand einer Liste von Konten oder alle (wenn keine angegeben ist)
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten</param>
        /// <param name="kontentyp">
        /// Die Kontenart des KONTEN SUCHKRITERIUMS bzw. die Eigenschaft Konto.Typ, welche die ERGEBNISMENGE im
        /// Konto-Angabe Block einschränkt. Angehäufte Beträge und OPOS-Daten werden berücksichtigt.
        /// </param>
        /// <param name="stichtag">Der Stichtag der ausgewerteten Buchungen</param>
        /// <param name="ktoIdsWithBelege">Die Konten-IDs mit OPOS-Belegnummer (wenn Kontenplan angegeben ist) (Sachkonten haben ihre IDs in Personenkontodaten.kontoid!!!)</param>
        /// <param name="onlyOffen">Gibt an, ob es offene Buchungen sein müssen</param>
        /// <param name="kontenplanId">Die ID des Kontenplans (für Gegenkonto und Personenkonten)</param>
        /// <param name="cancellationToken">Das Abbruchflag</param>
        /// <returns>Die OPOS-Daten des Kontos: Schlüssel => KontoID (muss aus der DB aufgelöst werden), Wert => KontoOposData</returns>
        public Dictionary<long, OposKontoSum> LoadOposeByKontenIds(long mandantId, KontenTypen? kontentyp, DateTime stichtag, Dictionary<long, List<string>> ktoIdsWithBelege, bool onlyOffen, long kontenplanId, CancellationToken cancellationToken)
        {
            try
            { 
            Dictionary<string, object> belegnrs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            Dictionary<long, Dictionary<string, object>> ktoIdsWithBelegsStrs = new Dictionary<long, Dictionary<string, object>>();

            //Da in der DB mit lower suchen sollen vorher die ktoNrsWithBelege bereinigen
            //von sich wiederholenden Kontonummern
            if (ktoIdsWithBelege != null)
            {
                foreach (long ktoid in ktoIdsWithBelege.Keys)
                {
                    // Each id gets its own case-insensitive set of lowercased document numbers,
                    // matching lower(belegnummer) in the query.
                    ktoIdsWithBelegsStrs.Add(ktoid, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
                    foreach (string tmpBelegNr in ktoIdsWithBelege[ktoid])
                    {
                        if (!ktoIdsWithBelegsStrs[ktoid].ContainsKey(tmpBelegNr))
                        {
                            ktoIdsWithBelegsStrs[ktoid].Add(tmpBelegNr.ToLower(), null);
                        }

                        if (!belegnrs.ContainsKey(tmpBelegNr))
                        {
                            belegnrs.Add(tmpBelegNr.ToLower(), null);
                        }
                    }
                }
            }

            // Stays 0 when no chart is found, and then only a mapping keyed 0 can match further
            // down.
            long standardKto = 0;
            Dictionary<long, List<KeyValuePair<long, string>>> ktonrsFromZuordnungen = new Dictionary<long, List<KeyValuePair<long, string>>>();
            //Bilanzkonten AUF ZU SETZEN
            if (kontenplanId > 0 && (!kontentyp.HasValue || kontentyp.Value == KontenTypen.Sachkonto))
            {
                bool hasBilanzkonto = false;

                // Returns at most one row holding 1 if any balance-sheet account of the tenant,
                // restricted to the given ids when there are fewer than 500, has an open-item
                // document. The account mappings and the chart of accounts are loaded only in that
                // case.
                var queryBilanzkonto = "SELECT DISTINCT ON(1) 1 FROM oposbeleg " +
                            string.Format(" INNER JOIN konto ON konto.geloescht = FALSE AND konto.mandantid = {0} AND COALESCE(konto.typ, 0) = {1} AND konto.id = oposbeleg.kontoid ", mandantId, (int)KontenTypen.Sachkonto) +
                            string.Format(" WHERE oposbeleg.geloescht = FALSE AND oposbeleg.mandantid = {0} ", mandantId) +
                            (ktoIdsWithBelegsStrs.Count > 0 && ktoIdsWithBelegsStrs.Count < 500 ? " AND konto.id IN( " + VallaliaDbUtils.JoinCollection(ktoIdsWithBelegsStrs.Keys) + " ) " : string.Empty);

                using (var cmd = this.Pool.CreateCommand(queryBilanzkonto, cancellationToken)) 
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        hasBilanzkonto = VallaliaSQLValues.GetInt(reader, 0) == 1;
                    }
                }

                if (hasBilanzkonto)
                {
                    // Checked before the mapping and chart loads, which are skipped once
                    // cancellation is requested.
                    cancellationToken.ThrowIfCancellationRequested();
                    ktonrsFromZuordnungen = this.Pool.GetManager<SachkontenManager>().LoadKontenzuordnungMandant(mandantId, cancellationToken);
                    Kontenplan kontenplan;
                    if (kontenplanId > 0 && this.Pool.GetManager<KontenplanManager>().LoadList(new long[] { kontenplanId }, cancellationToken).TryGetValue(kontenplanId, out kontenplan))
                    {
                        //Die Nummer des Kontenplans ist die Kontonummer des Standardkontos
                        standardKto = kontenplan.Nummer;
                    }
                }
            }

            string whereBuchungen = OposBelegManager.StandardFromList;
            string stichtagQuery = VallaliaDbUtils.DateToSQL(stichtag, Pool.Connection.ServerType);
            // Bookings without a document date always count as on or before the cutoff.
            string whereStichtag = $" AND ((obuch.belegdatum <= {stichtagQuery} OR obuch.belegdatum is null)) ";
            // Account ids are filtered in SQL only for 1 to 499 ids, and document numbers only for
            // 1 to 299. Larger lists are filtered in memory when the rows are read.
            string whereKontoids = ktoIdsWithBelegsStrs.Count > 0 && ktoIdsWithBelegsStrs.Count < 500 ? " AND " + whereBuchungen + ".kontoid IN( " + VallaliaDbUtils.JoinCollection(ktoIdsWithBelegsStrs.Keys) + " ) " : string.Empty;
            string whereBelegnr = belegnrs.Count > 0 && belegnrs.Count < 300 && ktoIdsWithBelegsStrs.Values.All(b => b.Count > 0) ? " AND lower(" + whereBuchungen + ".belegnummer) IN( " + VallaliaDbUtils.JoinCollection(belegnrs.Keys, this.Pool.Connection.ServerType) + " ) " : string.Empty;


            string oesumrg = "SUM(obuch.rechnungsbetrag)";
            // Payments and cash discounts together count as paid. For example, an invoice of 100
            // with a payment of 97 and a discount of 3 gives an open amount of 0.
            string oesumzb = "(SUM(obuch.zahlungsbetrag) + SUM(obuch.skontobetrag))";

            // In MIN, document dates not after 01/01/0001 are replaced by the maximum date so they
            // never win. If every date of a document is like that, the minimum is the maximum
            // date, which is turned into DateTime.MinValue when the row is read.
            var query = @"SELECT k.id AS kontoid, k.typ AS kontotyp, k.nummer AS kontonr, k.bezeichnungfibu AS kontobezeichnung, k.kontoselektion, k.personid, 
                 MAX(ozhlg.faelligkeitsdatum) AS maxfaelligkeitsdatum, 
                 MIN(CASE WHEN obuch.belegdatum > '01/01/0001' THEN obuch.belegdatum ELSE {0} END) AS minbelegdatum, 
                 {1} AS oposrechnung, {2} AS oposzahlung, 
                 {3}.id AS oposbelegid, {4}.belegnummer AS oposbelegnr, 
                 MAX(ozhlg.mahnzaehler) AS maxmahnzaehler 
                 FROM {5} 
                 INNER JOIN {6} AS ozhlg ON ozhlg.geloescht = FALSE AND ozhlg.oposbelegid = {7}.id
                 INNER JOIN {8} AS obuch ON obuch.geloescht = FALSE AND obuch.oposzahlungsplanid = ozhlg.id 

                 INNER JOIN( 

                 SELECT DISTINCT ON(1) konto.id, konto.typ, 
                 (CASE WHEN konto.typ = {9} OR konto.typ = {10} THEN konto.nummer ELSE '' END) AS nummer, 
                 kontodaten.bezeichnungfibu, kontodaten.selektion AS kontoselektion, personenkontodaten.personid FROM konto 
                 INNER JOIN kontodaten ON kontodaten.geloescht = FALSE AND kontodaten.kontoid = konto.id AND kontodaten.gueltigab <= {11}
                 LEFT JOIN personenkontodaten ON personenkontodaten.geloescht = FALSE AND personenkontodaten.id = kontodaten.id 
                 WHERE konto.geloescht = FALSE AND konto.mandantid = {12} {13}
                {14}
                 ORDER BY konto.id, kontodaten.gueltigab DESC 
                 ) AS k ON k.id = {15}.kontoid 

                 WHERE {16}.geloescht = FALSE AND {17}.mandantid = {18} {19} {20} {21}
                 GROUP BY k.id, k.typ, k.nummer, k.bezeichnungfibu, k.kontoselektion, k.personid, {22}.id, {23}.belegnummer 
                {24}";


            // The placeholders are numbered in the order they appear in the text. Placeholder 0 is
            // the replacement date used in MIN.
            var query2 = string.Format(query,
                /* 0  */ VallaliaDbUtils.DateToSQL(DateTime.MaxValue.Date, Pool.Connection.ServerType),

                /* 1  */ oesumrg,
                /* 2  */ oesumzb,
                /* 3  */ whereBuchungen,
                /* 4  */ whereBuchungen,
                /* 5  */ whereBuchungen,
                /* 6  */ OposZahlungsplanManager.StandardFromList,
                /* 7  */ whereBuchungen,
                /* 8  */ OposBuchungManager.StandardFromList,

                /* 9  */ (int)KontenTypen.Debitor, // other version: Erlöskonten, read as the personal accounts
                /* 10 */ (int)KontenTypen.Kreditor, // other version: Aufwandkonten

                /* 11 */ VallaliaDbUtils.DateToSQL(stichtag, Pool.Connection.ServerType),
                /* 12 */ mandantId,
                /* 13 */ kontentyp.HasValue ? string.Format(" AND COALESCE(konto.typ, 0) = {0} ", (int)kontentyp.Value) : string.Empty,
                /* 14 */ ktoIdsWithBelegsStrs.Count > 0 && ktoIdsWithBelegsStrs.Count < 500 ? " AND konto.id IN( " + VallaliaDbUtils.JoinCollection(ktoIdsWithBelegsStrs.Keys) + " ) " : string.Empty,

                /* 15 */ whereBuchungen,
                /* 16 */ whereBuchungen,
                /* 17 */ whereBuchungen,
                /* 18 */ mandantId,
                /* 19 */ whereStichtag,
                /* 20 */ whereKontoids,
                /* 21 */ whereBelegnr,
                /* 22 */ whereBuchungen,
                /* 23 */ whereBuchungen,
                /* 24 */ onlyOffen ? " HAVING (" + oesumrg + "-" + oesumzb + ") != 0 " : string.Empty);

            Dictionary<long, OposKontoSum> result = new Dictionary<long, OposKontoSum>();

            using (var cmd = this.Pool.CreateCommand(query2, cancellationToken))
            using (var reader = cmd.ExecuteReader())
            { 
                while (reader.Read())
                {
                    long ktoId = VallaliaSQLValues.GetLong(reader, "kontoid");
                    KontenTypen kontoTyp = (KontenTypen)VallaliaSQLValues.GetInt(reader, "kontotyp");
                    string ktoNr = VallaliaSQLValues.GetString(reader, "kontonr");
                    string ktobez = VallaliaSQLValues.GetString(reader, "kontobezeichnung");
                    string ktokontoSelektion = VallaliaSQLValues.GetString(reader, "kontoselektion");
                    long personId = VallaliaSQLValues.GetLong(reader, "personid");

                    DateTime maxFaelligkeitsdatum = VallaliaSQLValues.GetDateTime(reader, "maxfaelligkeitsdatum");
                    DateTime minBelegDatum = VallaliaSQLValues.GetDateTime(reader, "minbelegdatum");
                    decimal oposRchng = VallaliaSQLValues.GetDecimal(reader, "oposrechnung");
                    decimal oposZhlg = VallaliaSQLValues.GetDecimal(reader, "oposzahlung");
                    long oposBelegId = VallaliaSQLValues.GetLong(reader, "oposbelegid");
                    string oposBelegNr = VallaliaSQLValues.GetString(reader, "oposbelegnr");
                    short maxMahnzaehler = VallaliaSQLValues.GetShort(reader, "maxmahnzaehler");

                    //In DB suchen aber die Ids im DIctionary nicht vorhanden -> raus
                    Dictionary<string, object> tmpBelegs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    // When ids were given, rows of other accounts are skipped here. This is what
                    // applies the filter once 500 or more ids leave the SQL unfiltered.
                    if (ktoIdsWithBelegsStrs.Count <= 0 || ktoIdsWithBelegsStrs.TryGetValue(ktoId, out tmpBelegs))
                    {
                        //Die Belegnummern sind eindeutig => lediglich den BelegNr checken
                        if (tmpBelegs.Count <= 0 || tmpBelegs.ContainsKey(oposBelegNr))
                        { 
                            // Mirrors the HAVING clause, using invoice minus payments and
                            // discounts.
                            if (onlyOffen && oposRchng - oposZhlg == 0)
                            {
                                continue;
                            }

                            //PersonKonto in SachKonto umrechnen
                            if (kontoTyp == KontenTypen.Sachkonto)
                            {
                                // A balance-sheet row shows the first mapped number for the
                                // standard account that is neither empty nor "0", never its own
                                // number.
                                ktoNr = string.Empty;
                                List<KeyValuePair<long, string>> tmpBilanzkonten;
                                if (ktonrsFromZuordnungen.TryGetValue(ktoId, out tmpBilanzkonten))
                                {
                                    foreach (KeyValuePair<long, string> bilanzKonto in tmpBilanzkonten)
                                    {
                                        if (bilanzKonto.Key == standardKto && !string.IsNullOrEmpty(bilanzKonto.Value) && bilanzKonto.Value != "0")
                                        {
                                            ktoNr = bilanzKonto.Value;
                                            break;
                                        }
                                    }
                                }

                                //Bilanzkonto nicht gefunden -> Debugausgabe
                                if (string.IsNullOrEmpty(ktoNr))
                                {
                                    // Marks an unmapped balance-sheet account with its id, for
                                    // example "!!! 4711 !!!", so the row stays visible instead of
                                    // having an empty number.
                                    ktoNr = string.Format("!!! {0} !!!", ktoId);
                                }
                            }

                            OposKontoSum tmpValue;
                            if (!result.TryGetValue(ktoId, out tmpValue))
                            {
                                tmpValue = new OposKontoSum(mandantId, ktoId, kontoTyp, personId, ktoNr, ktobez, ktokontoSelektion);
                                result.Add(tmpValue.KontoId, tmpValue);
                            }

                            // Each document number may appear only once per account. Rows are
                            // grouped by document id and number, so two document ids sharing a
                            // number on one account end up here.
                            if (tmpValue.Belege.ContainsKey(oposBelegNr))
                            {
                                throw new InvalidOperationException("Für das Konto " + ktoNr + " ist der OPOS-Beleg '" + oposBelegNr + "' bereits erfasst. (LoadOposeByKontenIds)");
                            }
                            // A year of 9999 or later means no usable document date was found, and
                            // it is stored as DateTime.MinValue.
                            tmpValue.Belege.Add(oposBelegNr, new OposKontoSumBeleg(tmpValue, oposBelegId, oposBelegNr, minBelegDatum.Year >= 9999 ? DateTime.MinValue : minBelegDatum, maxFaelligkeitsdatum, oposRchng, oposZhlg, maxMahnzaehler));
                        }
                    }
                }
            }

            return result;
            }
            catch when(cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Lädt alle Buchungen anhand einer Liste von OPOS-Belegnummern
        /// </summary>
        /// <param name="oposBelegIds">Alle OPOS Beleg-IDS für die die Buchungen gesucht werden sollen.</param>
        /// <returns>Die geladenen Buchungen. Schlüssel => OPOS-Beleg-ID, Wert => BuchungBilanzBase</returns>
        /// <exception cref="ArgumentNullException">Die BelegNummern dürfen nicht null sein.</exception>
        /// <exception cref="ArgumentException">Die BelegNummern dürfen nicht leer sein.</exception>
        public Dictionary<long, List<BuchungBilanzBase>> LoadBuchungen(long mandantId, IEnumerable<long> oposBelegIds)
        {
            if (oposBelegIds == null)
            {
                throw new ArgumentNullException("oposBelegIds");
            }
            // The sequence is enumerated here to test for emptiness and again when the IN list is
            // built, so it must be enumerable more than once.
            if (new List<long>(oposBelegIds).Count == 0)
            {
                throw new ArgumentException("Keine OPOS Belege angegeben.", "oposBelegIds");
            }

            Dictionary<long, List<BuchungBilanzBase>> result = new Dictionary<long, List<BuchungBilanzBase>>();

            //Buchungen finden
            string buchungFields = BuchungBilanzBaseManager.StandardFieldList.Replace(BuchungBilanzBaseManager.StandardFromList + ".", "bb.");

            string tmpQuery = "SELECT obel.id, " + buchungFields + " FROM oposbeleg AS obel " +
                                " INNER JOIN oposzahlungsplan AS ozhlg ON ozhlg.geloescht = FALSE AND ozhlg.oposbelegid = obel.id " +
                                " INNER JOIN oposbuchung AS obuch ON obuch.geloescht = FALSE AND obuch.oposzahlungsplanid = ozhlg.id " +
                                string.Format(" INNER JOIN buchungbilanzbase AS bb ON bb.geloescht = FALSE AND bb.id = obuch.buchungid AND bb.mandantid = {0} ", mandantId) +
                                string.Format(" WHERE obel.geloescht = FALSE AND obel.mandantid = {0} AND obel.id IN({1}) ", mandantId, VallaliaDbUtils.JoinCollection(oposBelegIds, Pool.Connection.ServerType)) +
                                " GROUP BY obel.id, " + buchungFields;


            using (var reader = VallaliaDataConnector.ExecuteReader(this.Pool.Connection, tmpQuery))
            {
                while (reader.Read())
                {
                    long oposId = VallaliaSQLValues.GetLong(reader, 0);
                    BuchungBilanzBase tmpBuchung = new BuchungBilanzBase();

                    ((System.ComponentModel.ISupportInitialize)(tmpBuchung)).BeginInit();
                    // Booking fields start at column 1 because column 0 holds the document id.
                    BuchungBilanzBaseManager.LoadFromReader(reader, tmpBuchung, 1);
                    ((System.ComponentModel.ISupportInitialize)(tmpBuchung)).EndInit();

                    //Belegweise sammeln
                    List<BuchungBilanzBase> tmpBuchungen;
                    if (!result.TryGetValue(oposId, out tmpBuchungen))
                    {
                        tmpBuchungen = new List<BuchungBilanzBase>();
                        result.Add(oposId, tmpBuchungen);
                    }

                    tmpBuchungen.Add(tmpBuchung);
                }
            }

            return result;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Gibt die im Client verwendeten Mittel frei
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gibt die im Client verwendeten Mittel frei
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Only a pool this instance created is disposed. A pool passed in by the caller is
                // only released.
                if(this.ownManagerPool && this.managerPool != null)
                {
                    this.managerPool.Dispose();
                    // Cleared so a repeated Dispose call never disposes the pool again.
                    this.ownManagerPool = false;
                }

                this.managerPool = null;
            }
        }
        #endregion
    }
}
