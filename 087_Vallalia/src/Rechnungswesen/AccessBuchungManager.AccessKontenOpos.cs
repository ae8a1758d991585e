/*
 * Reads accounting data from a mandant database and an organisation database into lists and
 * dictionaries. This covers the account numbers used by bookings, the open items (OPOS) with
 * optional pseudo items and bank details, the reconciliation markers and the account names. Most
 * loaders first check that their source table exists and return an empty result when it does not,
 * so a missing table looks to callers like "no data". Two instance methods read deleted bookings
 * through the manager's own Connection. One filters them by amount kind, and the other matches
 * them to imported bookings through a parsed booking-code suffix. LoadSettingsMandanten fills the
 * PG and VB mandant on the settings object, loading fiscal years, charts of accounts and periods
 * as needed, and reports which mandant could not be found.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Transactions;

using Vallalia.BaseBusinessObjects;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Data.Access;
using Vallalia.AccessCommon;
using Vallalia.Fibu.OPOS;
using Vallalia.Language;
using Vallalia.Rechnungswesen.Integration;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Util;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// eigener Manager für ACCESS Buchungen (alles read-only, von allem nur Summen, um RAM-Speicher zu sparen)
    /// </summary>
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        /// <summary>
        /// Collects every distinct positive account number that the bookings of the given periods
        /// and booking kinds refer to, taken from thirteen account columns. For debtors it also
        /// reads sondermeldung and ErfassungenGeloescht. The result follows the dictionary's key
        /// order and is not sorted.
        /// </summary>
        internal static List<long> LoadAccessBuchungenKonten( VallaliaDbConnection mandCon, Dictionary<uint, List<Buchungsarten>> zeitraumMitArt )
        {
            // Used as a set: the values stay null and only the keys count. An account such as 1200
            // that shows up as konto in one row and as gegenkonto in another is stored once.
            Dictionary<long, object> kontenAv = new Dictionary<long, object>();

            // Declared outside the loops and reassigned for each period and booking kind at the
            // array below.
            string[] tabellenNamen;
            foreach( uint zeitraum in zeitraumMitArt.Keys )
            {
                foreach( Buchungsarten typ in zeitraumMitArt[zeitraum] )
                {
                    // Only for the debtor kind, the sondermeldung table adds its debtor accounts,
                    // filtered by period and by the numeric value of the booking kind. GROUP BY
                    // returns each debtor once per period.
                    if( typ == Buchungsarten.Debitoren )
                    {
                        // debitoren Sondermeldungen 
                        if( VallaliaDbUtils.IsTableInDatabase( mandCon, "sondermeldung" ) )
                        {
                            // The period and booking kind are formatted straight into the SQL
                            // text; both are numbers (uint and the int value of the enum).
                            using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( mandCon,
                                string.Format( "SELECT debitor FROM sondermeldung WHERE zeitraum = {0} AND buchungsart = {1} GROUP BY debitor", zeitraum, (int)typ ) ) )
                            {
                                while( reader.Read() )
                                {
                                    // Column 0 is the only selected column, debitor.
                                    long konto = VallaliaSQLValues.GetLong( reader, 0 );
                                    // Zero and negative values are skipped, and the ContainsKey
                                    // check drops accounts already collected from other periods or
                                    // tables.
                                    if( konto > 0 && !kontenAv.ContainsKey( konto ) )
                                        kontenAv.Add( konto, null );
                                }
                            }
                        }
                    }

                    // The table name depends on both period and booking kind; a null or empty name
                    // is tolerated and skipped in the loop below.
                    tabellenNamen = new string[] { GetAccessTableName( zeitraum, typ ) };
                    // Debtors scan ErfassungenGeloescht as well. That table is read without any
                    // period filter, so it is read again for every debtor period, and only keys
                    // not already collected are added.
                    if( typ == Buchungsarten.Debitoren )
                        tabellenNamen = new string[] { tabellenNamen[0], @"ErfassungenGeloescht" };

                    foreach( string tableName in tabellenNamen )
                    {
                        // Skips a missing name or a table absent from this database instead of
                        // failing the whole collection.
                        if( string.IsNullOrEmpty( tableName ) || !VallaliaDbUtils.IsTableInDatabase( mandCon, tableName ) )
                            continue;

                        // Konten holen
                        using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( mandCon,
                            "SELECT konto, gegenkonto, kontosammelkonto, gegenkontosammelkonto, umbKonto, umbGKonto, SkontoKonto, SkontoSteuerkonto, SteuerKonto, SteuerkontoF, SteuerKontoNF, SteuerKontoUSTEG, SteuerkontoVSTEG FROM " + tableName ) )
                        {
                            while( reader.Read() )
                            {
                                // Each row can contribute up to thirteen accounts: the account and
                                // contra account, their collective accounts, the rebooking pair,
                                // the discount accounts and the tax accounts.
                                long[] konten = new long[] { 
                                VallaliaSQLValues.GetLong( reader, "konto" ), 
                                VallaliaSQLValues.GetLong( reader, "gegenkonto" ),
                                VallaliaSQLValues.GetLong( reader, "kontosammelkonto" ),
                                VallaliaSQLValues.GetLong( reader, "gegenkontosammelkonto" ),
                                VallaliaSQLValues.GetLong( reader, "umbKonto" ),
                                VallaliaSQLValues.GetLong( reader, "umbGKonto" ),
                                VallaliaSQLValues.GetLong( reader, "SkontoKonto" ),
                                VallaliaSQLValues.GetLong( reader, "SkontoSteuerkonto" ),
                                VallaliaSQLValues.GetLong( reader, "SteuerKonto" ),
                                VallaliaSQLValues.GetLong( reader, "SteuerkontoF" ),
                                VallaliaSQLValues.GetLong( reader, "SteuerKontoNF" ),
                                VallaliaSQLValues.GetLong( reader, "SteuerKontoUSTEG" ),
                                VallaliaSQLValues.GetLong( reader, "SteuerkontoVSTEG" ) 
                            };
                                // Same filter as for sondermeldung: only positive accounts that
                                // have not been seen yet.
                                foreach( long konto in konten )
                                {
                                    if( konto > 0 && !kontenAv.ContainsKey( konto ) )
                                        kontenAv.Add( konto, null );
                                }
                            }
                        }
                    }
                }
            }

            // Copies the keys into a new list, so the caller does not hold a view of the internal
            // dictionary.
            return new List<long>( kontenAv.Keys );
        }

        /// <summary>
        /// Returns each account number that has at least one row in offeneposten, or an empty list
        /// if the table is missing. Unlike the booking loader, a zero value read from the column is
        /// not filtered out.
        /// </summary>
        internal static List<long> LoadAccessOposKonten( VallaliaDbConnection mandCon )
        {
            List<long> konten = new List<long>();

            if( !VallaliaDbUtils.IsTableInDatabase( mandCon, "offeneposten" ) )
                return konten;

            // GROUP BY yields each kontonummer once, so the list has no duplicates.
            string sql = @"SELECT kontonummer FROM offeneposten GROUP BY kontonummer";

            using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( mandCon, sql ) )
            {
                while( reader.Read() )
                {
                    konten.Add( VallaliaSQLValues.GetLong( reader, 0 ) );
                }
            }
            return konten;

        }

        /// <summary>
        /// Loads open items with a document date on or after minBelegdatum. If createPseudoOpos is
        /// set, it also loads the older items as pseudo items flagged IsTempOpos. The list is
        /// sorted, an optional alternative bank connection is attached to each item, and a default
        /// document number replaces empty ones. An empty list is returned when offeneposten is
        /// missing.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public static List<AccessOpos> LoadAccessOpos( VallaliaDbConnection mandCon, DateTime minBelegdatum, bool createPseudoOpos, string belegNrEmptyOposBelege )
        {
            List<AccessOpos> oposList = new List<AccessOpos>();

            if( !VallaliaDbUtils.IsTableInDatabase( mandCon, "offeneposten" ) )
                return oposList;

            // The column list for real items, with the source, entry number and period read from
            // the table.
            string felder = @" Belegdatum, Fälligkeitsdatum, BetragEuroSoll, BetragEuroHaben, KZSkonto, SkontoZählerHauptBeleg, " +
                            @" Mahnzähler, Quelle, SkontoMaxBetragEuro, SkontoZiel, Mahnsperre, Erfassungsnummer, Zeitraumsnummer, Belegnummer, Kontonummer, " +
                            @" Zähler ";

            // Same columns for pseudo items, except that Quelle, Erfassungsnummer and
            // Zeitraumsnummer are fixed to 0. Pseudo items therefore get Zeitraum 0, ErfNr 0 and
            // the source with value 0. The shared reader method still works because the aliases
            // keep the column names.
            string feldernew = @" Belegdatum, Fälligkeitsdatum, BetragEuroSoll, BetragEuroHaben, KZSkonto, SkontoZählerHauptBeleg, " +
                            @" Mahnzähler, 0 AS Quelle, SkontoMaxBetragEuro, SkontoZiel, Mahnsperre, 0 AS Erfassungsnummer, 0 AS Zeitraumsnummer, Belegnummer, Kontonummer, " +
                            @" Zähler ";

            // The >= here and the < in the pseudo query split the table at minBelegdatum, so no
            // row is loaded twice.
            string sqlOpos = "SELECT " + felder + " FROM offeneposten WHERE belegdatum >= @belegdatum";
            string sqlPseudo = "SELECT " + feldernew + " FROM offeneposten WHERE belegdatum < @belegdatum ";

            // minBelegdatum is passed as the value for @belegdatum.
            using( DbDataReader readerOpos = VallaliaDataConnector.ExecuteReader( mandCon, sqlOpos, minBelegdatum ) )
            {
                while( readerOpos.Read() )
                {
                    oposList.Add( FromReaderAccessOpos( readerOpos ) );
                }
            }
            // Without createPseudoOpos, items dated before minBelegdatum are left out completely.
            if( createPseudoOpos )
            {
                using( DbDataReader readerPseudo = VallaliaDataConnector.ExecuteReader( mandCon, sqlPseudo, minBelegdatum ) )
                {
                    while( readerPseudo.Read() )
                    {
                        AccessOpos op = FromReaderAccessOpos( readerPseudo );
                        // Flags the item as a pseudo item so later processing can tell it from a
                        // real open item.
                        op.IsTempOpos = true;
                        oposList.Add( op );
                    }
                }
            }
            // Orders by account, then by document number ignoring case, then by counter. For
            // example (1000,"r1",2), (900,"x",1), (1000,"R1",1) become 900/x/1, 1000/R1/1,
            // 1000/r1/2, because "R1" and "r1" compare equal and the counter decides.
            oposList = oposList.OrderBy( x => x.Kontonummer ).ThenBy( x => x.Belegnummer, StringComparer.OrdinalIgnoreCase ).ThenBy( x => x.Zaehler ).ToList();

            // With no items, the bank queries are skipped.
            if( oposList.Count == 0 )
                return oposList;

            // Bankverbindungen 
            if( VallaliaDbUtils.IsTableInDatabase( mandCon, "offenepostenbanken" ) && VallaliaDbUtils.IsTableInDatabase( mandCon, "offenepostenzahlungsinfos" ) )
            {
                // Index of period → account → document number (case-insensitive) → items, used to
                // find the items for each bank row without scanning the whole list. Pseudo items
                // are filed under period 0.
                Dictionary<int, Dictionary<long, Dictionary<string, List<AccessOpos>>>> sicherung = new Dictionary<int, Dictionary<long, Dictionary<string, List<AccessOpos>>>>();
                foreach( AccessOpos opos in oposList )
                {
                    Dictionary<long, Dictionary<string, List<AccessOpos>>> eineZeitr;
                    if( !sicherung.TryGetValue( opos.Zeitraum, out eineZeitr ) )
                    {
                        eineZeitr = new Dictionary<long, Dictionary<string, List<AccessOpos>>>();
                        sicherung.Add( opos.Zeitraum, eineZeitr );
                    }
                    Dictionary<string, List<AccessOpos>> einKonto;
                    if( !eineZeitr.TryGetValue( opos.Kontonummer, out einKonto ) )
                    {
                        einKonto = new Dictionary<string, List<AccessOpos>>( StringComparer.OrdinalIgnoreCase );
                        eineZeitr.Add( opos.Kontonummer, einKonto );
                    }
                    List<AccessOpos> eineListe;
                    if( !einKonto.TryGetValue( opos.Belegnummer, out eineListe ) )
                    {
                        eineListe = new List<AccessOpos>();
                        einKonto.Add( opos.Belegnummer, eineListe );
                    }
                    eineListe.Add( opos );
                }

                // Bank connection objects are deduplicated: when an equal AccessOposBv is already
                // cached, that instance is reused, so items with equal bank data share one object.
                // What counts as equal is defined by AccessOposBv.
                Dictionary<AccessOposBv, AccessOposBv> cachedBv = new Dictionary<AccessOposBv, AccessOposBv>();
                // Joins each bank to its payment infos through the bank number and the personal
                // account, so each row links one bank connection to one document number, counter
                // and period.
                string sqlBankdaten = @" SELECT " +
                        @" ob.bankleitzahl, ob.bic, ob.iban, ob.kontonummer AS bankkontonummer, ob.personenkonto, " +
                        @" oz.belegnummer, oz.zähler, oz.zeitraumsnummer, oz.Lastschrift " +
                        @" FROM offenepostenbanken AS ob, offenepostenzahlungsinfos AS oz " +
                        @" WHERE ob.banknummer = oz.offenepostenbank AND ob.personenkonto = oz.kontonummer ";
                using( DbDataReader readerBv = VallaliaDataConnector.ExecuteReader( mandCon, sqlBankdaten ) )
                {
                    while( readerBv.Read() )
                    {
                        long kontonummer = VallaliaSQLValues.GetLong( readerBv, "personenkonto" );
                        string belegnummer = VallaliaSQLValues.GetString( readerBv, "belegnummer" );
                        int zaehler = VallaliaSQLValues.GetInt( readerBv, "zähler" );
                        int zeitraum = VallaliaSQLValues.GetInt( readerBv, "zeitraumsnummer" );
                        // The direct-debit flag is read as int and narrowed to byte.
                        byte lastschrift = (byte)VallaliaSQLValues.GetInt( readerBv, "Lastschrift" );

                        Dictionary<long, Dictionary<string, List<AccessOpos>>> eineZeitr;
                        Dictionary<string, List<AccessOpos>> einKonto;
                        List<AccessOpos> eineListe;
                        // Bank rows whose period, account or document number matches no loaded
                        // item are ignored.
                        if( !sicherung.TryGetValue( zeitraum, out eineZeitr ) )
                            continue;
                        if( !eineZeitr.TryGetValue( kontonummer, out einKonto ) )
                            continue;
                        if( !einKonto.TryGetValue( belegnummer, out eineListe ) )
                            continue;

                        AccessOposBv bv = new AccessOposBv( VallaliaSQLValues.GetInt( readerBv, "bankleitzahl" ), VallaliaSQLValues.GetString( readerBv, "bankkontonummer" ), VallaliaSQLValues.GetString( readerBv, "iban" ), VallaliaSQLValues.GetString( readerBv, "bic" ) );
                        // Lastschrift is set before the cache lookup; if an equal instance already
                        // exists, that instance is used with its own Lastschrift.
                        bv.Lastschrift = lastschrift;
                        if( !cachedBv.ContainsKey( bv ) )
                            cachedBv.Add( bv, bv );
                        else
                            bv = cachedBv[bv];

                        // Within the document's items, only the first one with the same counter
                        // gets the bank connection. If several bank rows match the same item, the
                        // last one read wins.
                        foreach( AccessOpos opos in eineListe )
                        {
                            if( opos.Zaehler == zaehler )
                            {
                                opos.AbwBv = bv;
                                break;
                            }
                        }
                    }
                }
            }

            // falls das Belegnummerfeld ein leerer String ist, den Belegnummerdefault setzen
            // für Opos so wichtig, Wg Verknüpfung der Opos zu ihrem Buchungsbeleg
            if( !string.IsNullOrEmpty( belegNrEmptyOposBelege ) )
                foreach( AccessOpos opos in oposList )
                    if( string.IsNullOrEmpty( opos.Belegnummer ) )
                        opos.Belegnummer = belegNrEmptyOposBelege;


            // The default document number is applied after sorting and bank linking. Those items
            // were therefore sorted and matched against bank rows with their empty document
            // number.
            return oposList;
        }

        /// <summary>
        /// Builds one open item from the current row by column name, so it serves both the real and
        /// the pseudo query. Amounts are rounded to 8 decimals with banker's rounding, for example
        /// 0.123456775 → 0.12345678 and 0.123456785 → 0.12345678.
        /// </summary>
        private static AccessOpos FromReaderAccessOpos( DbDataReader reader )
        {
            return new AccessOpos()
            {
                Kontonummer = VallaliaSQLValues.GetInt( reader, "Kontonummer" ),
                Belegnummer = VallaliaSQLValues.GetString( reader, "Belegnummer" ),
                Zaehler = VallaliaSQLValues.GetInt( reader, "Zähler" ),
                Belegdatum = VallaliaSQLValues.GetDateTime( reader, "Belegdatum" ),
                Faelligkeitsdatum = VallaliaSQLValues.GetDateTime( reader, "Fälligkeitsdatum" ),
                BetragSoll = Math.Round( VallaliaSQLValues.GetDecimal( reader, "BetragEuroSoll" ), 8, MidpointRounding.ToEven ),
                BetragHaben = Math.Round( VallaliaSQLValues.GetDecimal( reader, "BetragEuroHaben" ), 8, MidpointRounding.ToEven ),
                KzSkonto = VallaliaSQLValues.GetBoolean( reader, "KZSkonto" ),
                SkontoZaehlerHauptBeleg = VallaliaSQLValues.GetInt( reader, "SkontoZählerHauptBeleg" ),
                Quelle = (ErfassungsQuellen)VallaliaSQLValues.GetInt( reader, "Quelle" ),
                Zeitraum = VallaliaSQLValues.GetInt( reader, "Zeitraumsnummer" ),
                ErfNr = VallaliaSQLValues.GetInt( reader, "Erfassungsnummer" ),
                Mahnzaehler = VallaliaSQLValues.GetInt( reader, "Mahnzähler" ),
                SkontoMaxBetrag = Math.Round( VallaliaSQLValues.GetDecimal( reader, "SkontoMaxBetragEuro" ), 8, MidpointRounding.ToEven ),
                SkontoZiel = VallaliaSQLValues.GetDateTime( reader, "SkontoZiel" ),
                Mahnsperre = VallaliaSQLValues.GetBoolean( reader, "Mahnsperre" )
            };
        }

        // Quelltext DTAbstimmKZImport / aber immer im ersten/Mandantenzeitraum
        public static void LoadAccessAbstimmKz( VallaliaDbConnection orgCon, VallaliaDbConnection mandCon, uint mandantNr, uint zeitraum, out List<AccessKontoAbstimmKz> kontenAbstimmKz, out List<AccessErfassungenAbstimmKz> erfassungenAbstimmKz, out List<AccessErfassungenAbstimmKzAbwZr> erfassungenAbstimmKzAbwZr )
        {
            // The three out lists are always created first, so callers get empty lists, never
            // null, when tables are missing.
            kontenAbstimmKz = new List<AccessKontoAbstimmKz>();
            erfassungenAbstimmKz = new List<AccessErfassungenAbstimmKz>();
            erfassungenAbstimmKzAbwZr = new List<AccessErfassungenAbstimmKzAbwZr>();

            // Account reconciliation statuses come from the organisation database, filtered to
            // this mandant number and period.
            if( VallaliaDbUtils.IsTableInDatabase( orgCon, "mandantenabstimmkennzeichen" ) )
            {
                // The mandant number and period are unsigned integers concatenated into the SQL
                // text.
                string sql = "SELECT zeitraum, konto, status FROM mandantenabstimmkennzeichen " +
                            " WHERE mandant = " + mandantNr + " AND zeitraum = " + zeitraum;
                using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( orgCon, sql ) )
                {
                    while( reader.Read() )
                    {
                        AccessKontoAbstimmKz abstimm = new AccessKontoAbstimmKz()
                        {
                            Zeitraum = VallaliaSQLValues.GetUInt( reader, "zeitraum" ),
                            Konto = VallaliaSQLValues.GetInt( reader, "konto" ),
                            Status = (AbstimmStatus)VallaliaSQLValues.GetInt( reader, "status" )
                        };
                        kontenAbstimmKz.Add( abstimm );
                    }
                }
            }

            // Entry-level markers whose own period zr is the requested period.
            if( VallaliaDbUtils.IsTableInDatabase( mandCon, "erfassungenabstimmkz" ) )
            {
                string sql = "SELECT bereich, zr, erfnr, idx, konto,nr, kommentar, art " +
                             " FROM erfassungenabstimmkz " +
                             " WHERE zr = " + zeitraum;
                using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( mandCon, sql ) )
                {
                    while( reader.Read() )
                    {
                        AccessErfassungenAbstimmKz abstimm = new AccessErfassungenAbstimmKz();
                        FromReaderAccessAbstimmKzErfassungen( reader, abstimm );
                        erfassungenAbstimmKz.Add( abstimm );
                    }
                }
            }
            // Markers stored under a different period whose zrabweichend equals the requested
            // period. They are read with the same shared mapping, and the extra period is set
            // afterwards.
            if( VallaliaDbUtils.IsTableInDatabase( mandCon, "erfassungenabstimmkzabwzr" ) )
            {
                string sql = "SELECT bereich, zr, erfnr, idx, konto,nr, kommentar, art, zrabweichend " +
                             " FROM erfassungenabstimmkzabwzr " +
                             " WHERE zrabweichend = " + zeitraum;
                using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( mandCon, sql ) )
                {
                    while( reader.Read() )
                    {
                        AccessErfassungenAbstimmKzAbwZr abstimm = new AccessErfassungenAbstimmKzAbwZr();
                        FromReaderAccessAbstimmKzErfassungen( reader, abstimm );
                        abstimm.ZrAbweichend = VallaliaSQLValues.GetUInt( reader, "zrabweichend" );
                        erfassungenAbstimmKzAbwZr.Add( abstimm );
                    }
                }
            }
        }

        /// <summary>
        /// Fills the fields shared by both marker tables from the current row. The subtype for
        /// markers with a different period is passed in as well, so one mapping serves both
        /// loaders.
        /// </summary>
        private static void FromReaderAccessAbstimmKzErfassungen( DbDataReader reader, AccessErfassungenAbstimmKz set )
        {
            set.Bereich = (Buchungsarten)VallaliaSQLValues.GetInt( reader, "bereich" );
            set.Zr = VallaliaSQLValues.GetUInt( reader, "zr" );
            set.ErfNr = VallaliaSQLValues.GetInt( reader, "erfnr" );
            set.Idx = VallaliaSQLValues.GetInt( reader, "idx" );
            set.Konto = VallaliaSQLValues.GetInt( reader, "konto" );
            set.Nr = VallaliaSQLValues.GetInt( reader, "nr" );
            set.Kommentar = VallaliaSQLValues.GetString( reader, "kommentar" );
            set.Art = (AbstimmArt)VallaliaSQLValues.GetInt( reader, "art" );
        }

        /// <summary>
        /// Maps account number to name for general-ledger, debtor or creditor accounts. Any other
        /// KontenTypen value leaves sql empty and returns an empty dictionary. A repeated account
        /// number in the table would make Dictionary.Add throw.
        /// </summary>
        private static Dictionary<int, string> LoadAccessKonten( VallaliaDbConnection mandCon, KontenTypen typ )
        {
            string sql = string.Empty;
            switch( typ )
            {
                case KontenTypen.Sachkonten:
                    sql = "SELECT kontonummer, kontobezeichnungfibu FROM sachkonten";
                    break;
                case KontenTypen.Debitor:
                    sql = "SELECT debitorennummer, kontobezeichnung FROM debitoren";
                    break;
                case KontenTypen.Kreditor:
                    sql = "SELECT kreditorennummer, kontobezeichnung FROM kreditoren";
                    break;
            }

            if( string.IsNullOrEmpty( sql ) )
                return new Dictionary<int, string>();

            Dictionary<int, string> ret = new Dictionary<int, string>();
            using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( mandCon, sql ) )
            {
                // Reads by position: column 0 is the number and column 1 is the name, in the order
                // of each SELECT above.
                while( reader.Read() )
                    ret.Add( VallaliaSQLValues.GetInt( reader, 0 ), VallaliaSQLValues.GetString( reader, 1 ) );
            }
            return ret;
        }

        /// <summary>
        /// Loads the deleted main bookings (no hauptbuchungid, with an account) of one mandant,
        /// fiscal year and booking type, keyed by Id. A null or empty betragTypen loads all amount
        /// kinds; otherwise only the listed ones are kept.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public Dictionary<long, BuchungBilanzBase> LoadDeletedBuchungen( long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> betragTypen )
        {
            Dictionary<long, BuchungBilanzBase> ret = new Dictionary<long, BuchungBilanzBase>();

            // Null is turned into an empty list, which the filter below treats as "no
            // restriction".
            List<BuchungswertKennzeichen> betragTypList = new List<BuchungswertKennzeichen>( betragTypen ?? new BuchungswertKennzeichen[] { } );

            string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                         " WHERE geloescht = TRUE AND hauptbuchungid IS NULL AND kontoid IS NOT NULL AND mandantid = " + mandantId +
                         " AND wirtschaftsjahrid = " + wirtschaftsjahrId + " AND typ = " + (int)typ;

            using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( Connection, sql ) )
            {
                while( reader.Read() )
                {
                    BuchungBilanzBase rec = new BuchungBilanzBase();
                    // Offset 0 because the field list starts at the first column.
                    LoadFromReader( reader, rec, 0 );
                    // Resets the change flag that loading may have set, so the record counts as
                    // unmodified.
                    rec.Changed = false;
                    if( betragTypList.Count <= 0 || betragTypList.Contains( rec.BetragTyp ) )
                        ret.Add( rec.Id, rec );
                }
            }

            return ret;
        }

        /// <summary>
        /// Buchungscodezusatz: vbbuch=101,1; bzw. bei Mandanten vbbuch=...,...;vbbuch=...,...;m=...;zr=...;
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        private Dictionary<int, BuchungBilanzImport> LoadDeletedBuchungenImported( long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, uint vbMandantNr, uint vbZrNr, Buchungsarten vbBuchungsart )
        {
            // Maps a key taken from the vbbuch entries of the booking-code suffix to the deleted
            // booking that carries it. Only bookings whose suffix names the given mandant (m) and
            // period (zr) count, and only vbbuch entries whose second part equals the given
            // booking kind.
            Dictionary<int, BuchungBilanzImport> ret = new Dictionary<int, BuchungBilanzImport>();

            // The first column is the later of the change and creation time, and ORDER BY 1 DESC
            // processes the most recently touched booking first. That is why LoadFromReader starts
            // at offset 1. The ILIKE on '%[vbbuch%' only narrows the rows in the database; the
            // parsing below decides the match.
            string sql = "SELECT (CASE WHEN geaendertam > erstelltam THEN geaendertam ELSE erstelltam END), " + StandardFieldList + " FROM " + StandardFromList +
                         " WHERE geloescht = TRUE AND hauptbuchungid IS NULL " + " AND mandantid = " + mandantId +
                          " AND wirtschaftsjahrid = " + wirtschaftsjahrId + " AND typ = " + (int)typ + 
                         " AND buchungscodezusatz IS NOT NULL AND buchungscodezusatz ILIKE '%[vbbuch%' " +
                         " ORDER BY 1 DESC"; 

            // Numbers are compared as strings with the parsed suffix values.
            string vbmNr = vbMandantNr.ToString();
            string vbzrNr = vbZrNr.ToString();

            Dictionary<long, BuchungBilanzImport> imported = new Dictionary<long, BuchungBilanzImport>();
            using( DbDataReader reader = VallaliaDataConnector.ExecuteReader( Connection, sql ) )
            {
                while( reader.Read() )
                {
                    BuchungBilanzImport rec = new BuchungBilanzImport();
                    LoadFromReader( reader, rec, 1 );
                    rec.Changed = false;
                    // Rows whose suffix parses to nothing, or lacks a matching m, zr or vbbuch
                    // entry, are skipped.
                    Dictionary<string, List<string>> parseCodeZu = BuchungBilanzBaseManager.ParseBuchungscodezusatz( rec.BuchungscodeZusatz );
                    if( parseCodeZu.Count == 0 )
                        continue;
                    List<string> parts;
                    if( !parseCodeZu.TryGetValue( @"m", out parts ) || !parts.Contains(vbmNr))
                        continue;
                    if( !parseCodeZu.TryGetValue( @"zr", out parts) || !parts.Contains( vbzrNr ) )
                        continue;
                    if( !parseCodeZu.TryGetValue( @"vbbuch", out parts ) )
                        continue;
                    foreach( string eine in parts )
                    {
                        if( string.IsNullOrEmpty( eine ) )
                            continue;
                        // Each vbbuch entry must be exactly two comma-separated integers. For
                        // example "101,1" with a booking kind of value 1 gives key 101; "101",
                        // "a,1" or "101,2" are skipped.
                        string[] vb = eine.Split( new char[] { ',' } );
                        int vallalia;
                        int access;
                        if( vb.Length != 2 || !int.TryParse( vb[0].Trim(), out vallalia ) || !int.TryParse( vb[1].Trim(), out access ) || access != (int)vbBuchungsart )
                            continue;
                        // Since rows come newest first, the newest booking keeps a key, and older
                        // ones with the same key are ignored. The break means each booking
                        // registers at most one key, the first new one in its entries.
                        if( !ret.ContainsKey( vallalia ) )
                        {
                            ret.Add( vallalia, rec );
                            imported.Add( rec.Id, rec );
                            break;
                        }
                    } // foreach parts
                } // while
            } // using
            return ret;
        }

        /// <summary>
        /// Makes sure the settings hold a PG mandant with fiscal years and charts of accounts, and
        /// a VB mandant with its periods. Objects already on the settings are reused. It returns
        /// NoPgMandant or NoVbMandant when a mandant cannot be loaded, and None otherwise.
        /// </summary>
        [ReadWriteDbAccess]
        [EditorBrowsable( EditorBrowsableState.Never )]
        public ImportExportAbortErrors LoadSettingsMandanten( VallaliaConnectionPool conPool, ImportExportBaseSettings settings )
        {
            // Mandant PG
            if( settings.PgMandant == null )
            {
                Stammdaten.Mandant pgm;
                // The PG mandant is looked up by settings.PgMandantId; if it is not found, the
                // method stops before anything about the VB mandant is loaded.
                if( !GetManager<MandantManager>().LoadList( new long[] { settings.PgMandantId } ).TryGetValue( settings.PgMandantId, out pgm ) )
                    return ImportExportAbortErrors.NoPgMandant;
                settings.PgMandant = pgm;
            }
            // Fiscal years are loaded only once per mandant object.
            if( !settings.PgMandant.WirtschaftsjahreLoaded )
                GetManager<MandantManager>().LoadWirtschaftsjahre( settings.PgMandant );

            List<Wirtschaftsjahr> wjListe = new List<Wirtschaftsjahr>();
            // Collects the fiscal years that still need their chart of accounts: not deleted,
            // already saved (Id not 0), and with a chart id but no chart object loaded. They are
            // then loaded in a single call.
            foreach( Wirtschaftsjahr w in settings.PgMandant.Wirtschaftsjahre )
            {
                if( w.Geloescht )
                    continue;
                if( w.Id == 0 ) // wenn noch nicht gespeichert
                    continue;
                if( w.Kontenplan == null && w.KontenplanId > 0 ) //  wenn bergabe aus der Liste
                    wjListe.Add( w );
            }
            if( wjListe.Count > 0 )
                GetManager<WirtschaftsjahrManager>().LoadKontenplan<Kontenplan>( wjListe, null );

            // Mandant VB
            if( settings.VbMandant == null )
            {
                // The VB mandant is read through organisation connection 0 by its number.
                settings.VbMandant = MandantenManager.LoadMandant<Vallalia.Stamm.Mandant>( conPool.GetOrg( 0u ), (uint)settings.VbMandantNr );
                if( settings.VbMandant == null )
                     return ImportExportAbortErrors.NoVbMandant;
            }
            // Periods are loaded through the VB mandant's own connection, and only if they have
            // not been loaded yet.
            if( !settings.VbMandant.Rechnungswesen.ZeitraeumeGeladen ) // Zeitraeume
                MandantenManager.LoadZeitraeume( conPool.GetMand( settings.VbMandant.Nummer, true ), settings.VbMandant );

            return ImportExportAbortErrors.None;
        }

    }
}
