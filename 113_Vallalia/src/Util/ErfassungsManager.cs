/*
 * Reads booking rows from a client's per-period entry tables and splits each row into account
 * lines: a net line, plus collective-account, tax, discount and transfer lines where the row has
 * them. Each line is filed under every requested account it touches. The public GetErfassungen
 * overloads first find the period numbers whose fiscal year overlaps the date range. A private
 * worker then builds the SQL for each period through GetErfSQL and GetErfSQLWhere, reads the rows
 * and passes each derived line to AddErfassung. AddErfassung builds entries with
 * GetPrototypErfassung and stores them in one ErfassungenHelper per account, which keeps the first
 * entry per number, period, area and type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Fibu;

namespace Vallalia.Util
{
    /// <summary>
    /// Holds no mutable state: the only field is a constant column list, and every method works on
    /// its arguments and on collections it creates itself. Results of separate calls never share a
    /// dictionary or helper.
    /// </summary>
    [CLSCompliant(false)]
    public static class ErfassungsManager
    {
        #region Erfassungsleser

        /// <summary>
        /// Column list used in the SELECT of each period table. The branches are joined with UNION
        /// ALL, so each branch must yield these columns in the same order, followed by the constant
        /// columns the branch adds. The workers look the columns up by name with GetOrdinal, so
        /// renaming one here breaks the reader. The six-argument GetErfSQL builds its Fibu branch
        /// from a local constant with the same text, so a change here must also be made there.
        /// </summary>
        private const string erfSQLColumns =
"Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben," +
"Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag," +
"UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto," +
"SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag," +
"Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag," +
"Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG," +
"SkontoSteuerProzent,Kostenstelle,Kostenträger,BlattnummerKontendruck,StBExport,Datum2,MandantMUeB,Menge,KZHerkunft";

        /// <summary>
        /// Returns the largest Datum1 in the entry table of one period and one area. If that table
        /// does not exist, it returns DateTime.MinValue. The table name is the area's prefix
        /// followed by the period number, padded to at least four digits.
        /// </summary>
        public static DateTime LoadLetzteBuchungsdatum(VallaliaDbConnection mandRew, uint zeitraum, VallaliaErfBereich erfBereich)
        {
            // Only a connection whose DbTyp is Rewe is accepted, because the entry tables are read
            // from that database. A null connection is rejected with the same ArgumentException,
            // before DbTyp is read.
            if (mandRew == null || mandRew.DbTyp != VallaliaDbTypEnum.Rewe)
                throw new ArgumentException("Keine Verbindung zur Mandanten rew übergeben.");

            // Period 0 is rejected because it cannot name a period table. Any other value is used
            // as given, including values above 9999.
            if (zeitraum == 0)
                throw new ArgumentException("Keinen Zeitraum übergeben.");

            string tableName;
            // Maps the area to its table prefix. Any other enum value, including one cast from an
            // unknown integer, throws ArgumentException before the database is touched.
            switch (erfBereich)
            {
                case VallaliaErfBereich.Fibu:
                    tableName = "Erfassungen";
                    break;
                case VallaliaErfBereich.Bilanz:
                    tableName = "ErfassungenBilanz";
                    break;
                case VallaliaErfBereich.JVZ:
                    tableName = "ErfassungenBilanzJVZ";
                    break;
                case VallaliaErfBereich.Steuerbilanz:
                    tableName = "ErfassungenBilanzST";
                    break;
                default:
                    throw new ArgumentException($"Erfassungsbereich {erfBereich} unbekannt.");
            }

            // The "0000" format pads to at least four digits and never truncates. Period 7 in Fibu
            // gives Erfassungen0007; period 12345 gives Erfassungen12345.
            tableName += zeitraum.ToString("0000");

            DateTime datum = DateTime.MinValue;
            // Period tables are looked up by name, so the existence check keeps the aggregate
            // query from running against a missing table. That case falls through to
            // DateTime.MinValue.
            if (VallaliaDbUtils.IsTableInDatabase(mandRew, tableName))
            {
                // The table name is put into the SQL text with string.Format because identifiers
                // cannot be bound as parameters. The name is built only from the fixed prefixes
                // and the period number above.
                const string SQL0 = "SELECT MAX(Datum1) FROM {0}";
                using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mandRew, string.Format(SQL0, tableName)))
                {
                    // An aggregate without GROUP BY returns exactly one row, so a single Read is
                    // enough. The value is converted through VallaliaSQLValues.GetDateTime.
                    if (rdr.Read())
                        datum = VallaliaSQLValues.GetDateTime(rdr, 0);
                }
            }

            return datum;
        }

        /// <summary>
        /// Returns the lines of every period that overlaps von..bis, using the basic worker. That
        /// worker does not read correction, reconciliation, asset or open-item data. Unlike the
        /// ten-argument overload, this one passes konten on unchanged, so callers must supply a
        /// list. With an empty list the basic AddErfassung files nothing and the dictionary comes
        /// back empty.
        /// </summary>
        public static Dictionary<ulong, IErfassungen> GetErfassungen(VallaliaDbConnection mandRew, uint mandant, List<ulong> konten, DateTime von, DateTime bis, bool nurUmbuchungen)
        {
            List<uint> ZRListe = new List<uint>();
            // A period qualifies when von falls inside its fiscal year. The clauses appended below
            // also accept a year that contains bis, or a year that lies wholly inside von..bis.
            const string SQL0 = "SELECT Zeitraumsnummer FROM Zeitraumsdaten WHERE @DatVon BETWEEN BeginnWirtschaftsjahr AND EndeWirtschaftsjahr";

            //Ermittlung ZR
            {
                // Example with calendar fiscal years: von 2023-11-01 and bis 2024-02-28 select the
                // 2023 period (von inside) and the 2024 period (bis inside). A range from
                // 2022-06-01 to 2024-06-01 also picks 2023, because that year lies entirely inside
                // the range.
                string SQL = SQL0 + " OR @DatBis BETWEEN BeginnWirtschaftsjahr AND EndeWirtschaftsjahr";
                SQL += " OR ( BeginnWirtschaftsjahr BETWEEN @DatVon AND @DatBis";
                SQL += " AND EndeWirtschaftsjahr BETWEEN @DatVon AND @DatBis)";
                SQL += " ORDER BY Zeitraumsnummer";

                // The @DatVon and @DatBis placeholders in the text are supplied by passing von and
                // bis to ExecuteReader after the SQL.
                using (DbDataReader rsZeitraeume = VallaliaDataConnector.ExecuteReader(mandRew, SQL, von, bis))
                {
                    while (rsZeitraeume.Read())
                    {
                        // Non-positive period numbers are skipped before the cast to uint, which
                        // would otherwise turn a negative value into a very large period number.
                        // The ORDER BY makes the worker read periods in ascending order.
                        int ZR = VallaliaSQLValues.GetInt(rsZeitraeume, 0); 
                        if (ZR > 0)
                            ZRListe.Add((uint)ZR);
                    }
                }
            }

            // Passes the period list to the basic worker. If no period overlaps the range, the
            // worker's loop never runs and an empty dictionary is returned.
            return GetErfassungen(mandRew, ZRListe, mandant, konten, von, bis, nurUmbuchungen);
        }

        /// <summary>
        /// Same as the full overload with combinedLists and strictCheckForBuchungsArt both false. A
        /// non-empty account list therefore disables the entry-number filter, and every existing
        /// balance table is read.
        /// </summary>
        public static Dictionary<ulong, IErfassungen> GetErfassungen(VallaliaDbConnection mandRew, uint mandant, List<ulong> konten, DateTime von, DateTime bis, bool nurUmbuchungen, uint BuchungsArt, List<ulong> erfassungsNummern)
        {
            return GetErfassungen(mandRew, mandant, konten, von, bis, nurUmbuchungen, BuchungsArt, erfassungsNummern, false, false);
        }

        /// <summary>
        /// Full public entry point. It finds the overlapping periods and runs the extended worker,
        /// which also reads asset counts, reconciliation comments, correction data, text-module
        /// names and open-item counts for each entry.
        /// </summary>
        public static Dictionary<ulong, IErfassungen> GetErfassungen(VallaliaDbConnection mandRew, uint mandant, List<ulong> konten, DateTime von, DateTime bis, bool nurUmbuchungen, uint BuchungsArt, List<ulong> erfassungsNummern, bool combinedLists, bool strictCheckForBuchungsArt)
        {
            List<uint> ZRListe = new List<uint>();
            const string SQL0 = "SELECT Zeitraumsnummer FROM Zeitraumsdaten WHERE @DatVon BETWEEN BeginnWirtschaftsjahr AND EndeWirtschaftsjahr";

            // A null list becomes an empty one because GetErfSQLWhere, the extended GetErfSQL and
            // both AddErfassung overloads read Count or call Contains on konten. An empty list
            // drops the account filter, and the extended worker then produces only STD and STEUER
            // lines.
            if (konten == null)
                konten = new List<ulong>();

            //Ermittlung ZR
            {
                // Same period lookup as the seven-argument overload: von or bis inside the fiscal
                // year, or the whole year inside the range, in ascending period order.
                string SQL = SQL0 + " OR @DatBis BETWEEN BeginnWirtschaftsjahr AND EndeWirtschaftsjahr";
                SQL += " OR ( BeginnWirtschaftsjahr BETWEEN @DatVon AND @DatBis";
                SQL += " AND EndeWirtschaftsjahr BETWEEN @DatVon AND @DatBis)";
                SQL += " ORDER BY Zeitraumsnummer";

                using (DbDataReader rsZeitraeume = VallaliaDataConnector.ExecuteReader(mandRew, SQL, von, bis))
                {
                    while (rsZeitraeume.Read())
                    {
                        int ZR = VallaliaSQLValues.GetInt(rsZeitraeume, 0);
                        // As above, non-positive period numbers are left out so the uint cast
                        // cannot wrap.
                        if (ZR > 0)
                            ZRListe.Add((uint)ZR);
                    }
                }
            }

            // Passes the period list and every filter option on to the extended private worker,
            // which loops over the periods itself.
            return GetErfassungen(mandRew, ZRListe, mandant, konten, von, bis, nurUmbuchungen, BuchungsArt, erfassungsNummern, combinedLists, strictCheckForBuchungsArt);
        }

        /// <summary>
        /// Convenience overload without an entry-number list. The null list makes GetErfSQLWhere
        /// skip the Erfassungsnummer filter entirely.
        /// </summary>
        public static Dictionary<ulong, IErfassungen> GetErfassungen(VallaliaDbConnection mandRew, uint mandant, List<ulong> konten, DateTime von, DateTime bis, bool nurUmbuchungen, uint BuchungsArt)
        {
            return GetErfassungen(mandRew, mandant, konten, von, bis, nurUmbuchungen, BuchungsArt, null);
        }

        /// <summary>
        /// Basic worker. For each period it runs the query from the six-argument GetErfSQL and
        /// splits each row into lines in a fixed order: net, collective accounts, tax, NF tax, EG
        /// tax, discount, discount tax, transfer, transfer tax. The order matters because the tax
        /// step sets fstNf and the discount step sets oposNichtErstellen, and the transfer step
        /// reads both. All periods share one dictionary keyed by account, so lines from several
        /// periods gather in the same helpers.
        /// </summary>
        private static Dictionary<ulong, IErfassungen> GetErfassungen(VallaliaDbConnection mandRew, List<uint> Zeitraeume, uint mandant, List<ulong> konten, DateTime von, DateTime bis, bool nurUmbuchungen)
        {
            Dictionary<ulong, IErfassungen> ret = new Dictionary<ulong, IErfassungen>();
            
            for (int j = 0; j < Zeitraeume.Count; j++)
            {
                string SQL = GetErfSQL(mandRew, konten, von, bis, Zeitraeume[j], nurUmbuchungen);
                // An empty SQL string means the period's base table is missing, so that period is
                // skipped instead of queried.
                if (!string.IsNullOrEmpty(SQL))
                {
                    using (DbDataReader RdrErf = VallaliaDataConnector.ExecuteReader(mandRew, SQL))
                    {

                        // Ordinals are resolved once per reader, by column name. GetOrdinal fails
                        // for an absent name, so every name here must come from the query: from
                        // erfSQLColumns, from the constant Typ column, or from the KTyp, KArt,
                        // GKTyp and GKArt join columns.
                        int fldErfnint = RdrErf.GetOrdinal("Erfassungsnummer");
                        int fldWjint = RdrErf.GetOrdinal("Wirtschaftsjahr");
                        int fldTypint = RdrErf.GetOrdinal("Typ");
                        int fldKzShaint = RdrErf.GetOrdinal("KZSollHaben");
                        int fldDatumint = RdrErf.GetOrdinal("Datum1");
                        int fldBelegint = RdrErf.GetOrdinal("Belegnummer1");
                        int fldBelegNrint = RdrErf.GetOrdinal("Belegnummer2");
                        int fldErfTextint = RdrErf.GetOrdinal("Erfassungstext");
                        int fldBetragint = RdrErf.GetOrdinal("Betrag");
                        int fldSteuerint = RdrErf.GetOrdinal("SteuerBetrag");
                        int fldSteuerEGint = RdrErf.GetOrdinal("SteuerBetragEG");
                        int fldUSTSteuerNFint = RdrErf.GetOrdinal("SteuerkontoNFBetrag");
                        int fldSteuerUSTEGint = RdrErf.GetOrdinal("SteuerkontoUSTEGBetrag");
                        int fldSkontoBetragint = RdrErf.GetOrdinal("SkontokontoBetrag");
                        int fldSkontoSteuerBetragint = RdrErf.GetOrdinal("SkontoSteuerkontoBetrag");
                        int fldUmbBetragint = RdrErf.GetOrdinal("UmbBetrag");
                        int fldUmbSteuerint = RdrErf.GetOrdinal("UmbBetragSteuer");
                        int fldSchlint = RdrErf.GetOrdinal("Steuerschlüssel");
                        int fldProzent = RdrErf.GetOrdinal("Steuerprozent");
                        int fldProzentEG = RdrErf.GetOrdinal("SteuerprozentEG");
                        int fldKtoint = RdrErf.GetOrdinal("Konto");
                        int fldGKtoint = RdrErf.GetOrdinal("Gegenkonto");
                        int fldKtoSKtoint = RdrErf.GetOrdinal("KontoSammelkonto");
                        int fldKtoBetragint = RdrErf.GetOrdinal("Kontobetrag");
                        int fldGKtoSKtoint = RdrErf.GetOrdinal("GegenkontoSammelkonto");
                        int fldGKtoBetragint = RdrErf.GetOrdinal("GegenKontobetrag");
                        // Steuerkontobetrag is read only in the tax step, where its sign is
                        // compared with that of SteuerBetrag to decide which side the tax account
                        // goes on.
                        int fldSteuerBetragint = RdrErf.GetOrdinal("Steuerkontobetrag");

                        int fldSteuerKtoint = RdrErf.GetOrdinal("Steuerkonto");
                        int fldSteuerKtoNFint = RdrErf.GetOrdinal("SteuerkontoNF");
                        int fldSteuerKtoFint = RdrErf.GetOrdinal("SteuerkontoF");
                        // The VStEG and UStEG account columns. The EG step uses this pair in one
                        // role order, and the UStEG-only step uses it in the reverse order.
                        int fldSteuerKtoVERWAint = RdrErf.GetOrdinal("SteuerkontoVStEG");
                        int fldSteuerKtoVERWEint = RdrErf.GetOrdinal("SteuerkontoUStEG");

                        // KZBrutto: the values 1 and 2 decide which EG account goes on the Konto
                        // side, and which account partners the discount account.
                        int fldbruttint = RdrErf.GetOrdinal("KZBrutto");

                        int fldSkontoKonto = RdrErf.GetOrdinal("SkontoKonto");
                        int fldSkontoSteuerSchluessel = RdrErf.GetOrdinal("SkontoSteuerschlüssel");
                        int fldSkontoSteuerProzent = RdrErf.GetOrdinal("SkontoSteuerprozent");

                        // KTyp and GKTyp come from the joins in GetErfSQL: 1 for Sachkonten, 2 for
                        // Debitoren, 3 for Kreditoren. KArt and GKArt carry the Kontenart of a
                        // Sachkonto and are an empty string for the other two.
                        int fldKTyp = RdrErf.GetOrdinal("KTyp");
                        int fldGKTyp = RdrErf.GetOrdinal("GKTyp");
                        int fldGKArt = RdrErf.GetOrdinal("GKArt");
                        int fldKArt = RdrErf.GetOrdinal("KArt");

                        int fldSkontoSteuerKto = RdrErf.GetOrdinal("SkontoSteuerkonto");

                        // UmbKonto and UmbGKonto are the two accounts of the transfer step. The
                        // transfer step finds its direction by comparing UmbKonto with the row's
                        // other accounts.
                        int fldUmbKto = RdrErf.GetOrdinal("UmbKonto");
                        int fldUmbGKto = RdrErf.GetOrdinal("UmbGKonto");

                        int fldKostenstelle = RdrErf.GetOrdinal("Kostenstelle");
                        int fldKostentraeger = RdrErf.GetOrdinal("Kostenträger");

                        // Each row yields up to eleven lines, all sharing the entry number,
                        // period, area, date, document numbers, text and cost fields read below.
                        while (RdrErf.Read())
                        {
                            // Erfassungsnummer and Wirtschaftsjahr are cast to uint. The period
                            // stored on each line comes from the row, not from the period loop
                            // variable.
                            uint nummer = (uint) VallaliaSQLValues.GetInt(RdrErf, fldErfnint);
                            uint zeitraum =  (uint)VallaliaSQLValues.GetShort(RdrErf, fldWjint);
                            // Typ is the constant that GetErfSQL adds to each UNION branch, one
                            // per entry table. It is read back as the area of every line from this
                            // row.
                            VallaliaErfBereich bereich = (VallaliaErfBereich)VallaliaSQLValues.GetInt(RdrErf, fldTypint);
                            // Upper-casing lets a lowercase s or h count as Soll or Haben in the
                            // comparison below.
                            string kzsh = VallaliaSQLValues.GetString(RdrErf, fldKzShaint).ToUpper();
                            DateTime datum = VallaliaSQLValues.GetDateTime(RdrErf, fldDatumint);
                            string belegnr = VallaliaSQLValues.GetString(RdrErf, fldBelegint);
                            string belegNr2 = VallaliaSQLValues.GetString(RdrErf, fldBelegNrint);
                            string ErfTxt = VallaliaSQLValues.GetString(RdrErf, fldErfTextint);
                            // betrag is the gross amount and steuer the tax contained in it. The
                            // net line posts their difference, and the tax line posts steuer on
                            // its own.
                            decimal betrag = VallaliaSQLValues.GetDecimal(RdrErf, fldBetragint);
                            decimal steuer = VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerint);
                            decimal steuerEG = VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerEGint);
                            decimal ustNF = VallaliaSQLValues.GetDecimal(RdrErf, fldUSTSteuerNFint);
                            decimal ustEG = VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerUSTEGint);
                            // Discount amounts are taken as absolute values here; the side of the
                            // discount line comes from the raw stored sign, which is re-read below.
                            decimal skb = System.Math.Abs(VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoBetragint));
                            decimal sks = System.Math.Abs(VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoSteuerBetragint));
                            // The transfer amount and its tax. The transfer line posts ub minus
                            // us, and us gets its own line when it is non-zero.
                            decimal ub = VallaliaSQLValues.GetDecimal(RdrErf, fldUmbBetragint);
                            decimal us = VallaliaSQLValues.GetDecimal(RdrErf, fldUmbSteuerint);
                            // The account kinds are converted once and passed only to the STD and
                            // collective lines. Tax, discount and transfer lines pass Undefiniert
                            // instead.
                            VallaliaKontenArt gtyp = KontenArtConverter.StringToVallaliaKontenArt(VallaliaSQLValues.GetString(RdrErf, fldGKArt));
                            VallaliaKontenArt typ = KontenArtConverter.StringToVallaliaKontenArt(VallaliaSQLValues.GetString(RdrErf, fldKArt));
                            // KzBrutto as stored. The EG and discount steps re-read it, because
                            // the discount step may overwrite this variable.
                            uint brutto = (uint)VallaliaSQLValues.GetShort(RdrErf, fldbruttint);
                            uint SteuerSchlüssel = (uint)VallaliaSQLValues.GetShort(RdrErf, fldSchlint);
                            decimal Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzent);
                            // When a tax key is set but the stored rate is 0, the EG rate is used
                            // instead. Example: key 9, Steuerprozent 0 and SteuerprozentEG 19 give
                            // 19. With key 0 the rate stays 0 whatever the EG column holds.
                            if (SteuerSchlüssel > 0 && Steuerprozent == decimal.Zero)
                            {
                                Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzentEG);
                            }
                            // Cost centre and cost unit are copied unchanged onto every line of
                            // the row.
                            ulong KostenstelleULong = VallaliaSQLValues.GetULong(RdrErf, fldKostenstelle);
                            ulong KostentraegerULong = VallaliaSQLValues.GetULong(RdrErf, fldKostentraeger);

                            // istnegativ gives the NF and EG tax lines the sign of the gross
                            // amount, whatever sign their own stored amounts have.
                            bool istnegativ = betrag < decimal.Zero;
                            bool fstOK;
                            // Keys 55 and 95 always produce a tax line, even when the tax amount
                            // is zero. Every other key needs a non-zero SteuerBetrag.
                            if (SteuerSchlüssel == 55 || SteuerSchlüssel == 95)
                            {
                                fstOK = true;
                            }
                            else
                            {
                                fstOK = steuer != decimal.Zero;
                            }
                            // Each flag below switches one later step on. A zero amount skips its
                            // step, so no zero-valued line of that kind is created.
                            bool fstEG = steuerEG != decimal.Zero;
                            bool fskb = skb != decimal.Zero;
                            bool funb = ub != decimal.Zero;
                            bool fustNF = ustNF != decimal.Zero;
                            // The UStEG-only step runs when a UStEG amount exists but
                            // SteuerbetragEG is zero. It therefore never runs in the same row as
                            // the EG step.
                            bool fstustNF = ustEG != decimal.Zero && steuerEG == decimal.Zero;
                            // Set by the discount step and read by the transfer step, but only
                            // when UmbKonto equals the discount account.
                            bool oposNichtErstellen = false;
                            // Set by the tax step and read by the transfer step, but only when
                            // UmbKonto equals the tax account. It stays false when no tax line is
                            // built.
                            bool fstNf = false;
                            bool f1;
                            VallaliaSollHaben nErfKZSH = VallaliaSollHaben.ERF_UNDEFINED;
                            // string.Compare with ignoreCase false is exact, but kzsh is already
                            // upper-cased. Any value other than S or H leaves ERF_UNDEFINED, and
                            // the whole row is skipped without creating any line.
                            if (string.Compare(kzsh, "S", false) == 0)
                                nErfKZSH = VallaliaSollHaben.ERF_SOLL;
                            else if (string.Compare(kzsh, "H", false) == 0)
                                nErfKZSH = VallaliaSollHaben.ERF_HABEN;

                            if (nErfKZSH == VallaliaSollHaben.ERF_HABEN || nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                            {
                                //Erfassung 1. Zeile
                                decimal erfBetrag = betrag - steuer;
                                // Net line: betrag minus steuer is booked on Konto against
                                // Gegenkonto. Example: Soll, betrag 119, steuer 19 gives 100. If
                                // both are requested, that is BetragSoll under Konto 1200 and
                                // BetragHaben under Gegenkonto 8400.
                                ulong erfKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                ulong erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                // ustNF is passed on every line as BetragNf. The NF account number
                                // passed here is 0.
                                AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STD, datum, belegnr, belegNr2,
                                    ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, gtyp, typ, KostenstelleULong, KostentraegerULong, ret,
                                    ustNF, 0, brutto);

                                // When Konto has a collective account, a second line books
                                // Kontobetrag on that collective account against Gegenkonto. For
                                // Haben the amount is negated. Example: Haben with Kontobetrag 119
                                // books -119.
                                if ((ulong) VallaliaSQLValues.GetInt(RdrErf, fldKtoSKtoint) > 0)
                                {
                                    erfBetrag = VallaliaSQLValues.GetDecimal(RdrErf, fldKtoBetragint);

                                    erfKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldKtoSKtoint);
                                    erfGKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                    // Soll keeps Kontobetrag as read; only Haben negates it.
                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                    {
                                    }
                                    else if (nErfKZSH == VallaliaSollHaben.ERF_HABEN)
                                    {
                                        erfBetrag = 0 - erfBetrag;
                                    }

                                    AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SAMMELKONTO, datum, belegnr, belegNr2,
                                        ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, gtyp, typ, KostenstelleULong, KostentraegerULong, ret,
                                        ustNF, 0, brutto);
                                }

                                // Mirror case for Gegenkonto's collective account:
                                // Gegenkontobetrag is booked between Konto and that collective
                                // account. Here Soll negates the amount instead of Haben; for
                                // example, Soll with 119 books -119.
                                if ((ulong) VallaliaSQLValues.GetInt(RdrErf, fldGKtoSKtoint) > 0)
                                {
                                    erfBetrag = VallaliaSQLValues.GetDecimal(RdrErf, fldGKtoBetragint);

                                    erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoSKtoint);
                                    erfKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                    {
                                        erfBetrag = 0 - erfBetrag;
                                    }
                                    else if (nErfKZSH == VallaliaSollHaben.ERF_HABEN)
                                    {
                                    }

                                    AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SAMMELKONTOGEGENKONTO, datum, belegnr, belegNr2,
                                        ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, gtyp, typ, KostenstelleULong, KostentraegerULong, ret,
                                        ustNF, 0, brutto);
                                }
                                // Tax line for SteuerBetrag as stored. It runs when the row has
                                // tax or uses key 55 or 95.
                                if (fstOK)
                                {
                                    erfBetrag = steuer;
                                    // f1 is true when SteuerBetrag and Steuerkontobetrag have
                                    // opposite signs, and Soll XOR f1 picks the layout. Example:
                                    // Soll with both amounts 19 gives f1 false, so Steuerkonto
                                    // becomes Konto against Gegenkonto. Haben with the same
                                    // amounts books Konto against Steuerkonto.
                                    f1 = (steuer < decimal.Zero) != (VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerBetragint) < decimal.Zero);
                                    if ((nErfKZSH == VallaliaSollHaben.ERF_SOLL) != f1)
                                    {
                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                        erfKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);
                                        // fstNf records that the tax account took the Konto side.
                                        // The transfer step uses it as its direction when UmbKonto
                                        // is the tax account.
                                        fstNf = true;
                                    }
                                    else
                                    {
                                        erfKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                        erfGKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);
                                        fstNf = false;
                                    }

                                    // Tax lines carry key 0, rate 0 and Undefiniert kinds, so only
                                    // the net and collective lines show the row's tax key.
                                    AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER, datum, belegnr, belegNr2,
                                        ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                        ustNF, 0, brutto);
                                }

                                // NF tax line. The amount is the absolute ustNF with the sign of
                                // the gross amount: betrag -119 and ustNF 19 give -19. f1 is true
                                // when ustNF and betrag have the same sign.
                                if (fustNF)
                                {
                                    erfBetrag = System.Math.Abs(ustNF) * (istnegativ ? -1 : 1);

                                    if ((ustNF < 0) != istnegativ)
                                    {
                                        f1 = false;
                                    }
                                    else
                                    {
                                        f1 = true;
                                    }
                                    // Soll XOR f1 picks the layout. Soll with matching signs books
                                    // SteuerkontoNF against SteuerkontoF. Soll with differing
                                    // signs, or Haben with matching signs, books SteuerkontoF
                                    // against SteuerkontoNF.
                                    if ((nErfKZSH == VallaliaSollHaben.ERF_SOLL) != f1)
                                    {
                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoNFint);
                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoFint);
                                    }
                                    else
                                    {
                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoNFint);
                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoFint);
                                    }

                                    AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER_NF, datum, belegnr, belegNr2,
                                        ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                        ustNF, brutto, brutto);
                                }

                                // EG tax line. It is built only when both the VStEG and the UStEG
                                // account are set. The amount is the absolute SteuerbetragEG with
                                // the sign of the gross amount.
                                if (fstEG)
                                {
                                    ulong PositivKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWAint);
                                    ulong NegativKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWEint);
                                    if (PositivKonto > 0 && NegativKonto > 0)
                                    {
                                        brutto = (uint) VallaliaSQLValues.GetShort(RdrErf, fldbruttint);
                                        erfBetrag = System.Math.Abs(steuerEG)* (istnegativ ? -1 : 1);

                                        // KzBrutto 1 puts the UStEG account on the Konto side with
                                        // VStEG as counter account, and 2 reverses them. Any other
                                        // value leaves both accounts 0, so the line is filed only
                                        // if 0 is among the requested accounts.
                                        switch (brutto)
                                        {
                                            case 1:
                                                erfGKonto = PositivKonto;
                                                erfKonto = NegativKonto;
                                                break;
                                            case 2:
                                                erfKonto = PositivKonto;
                                                erfGKonto = NegativKonto;
                                                break;
                                            default:
                                                erfKonto = 0;
                                                erfGKonto = 0;
                                                break;
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER_EG, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                            ustNF, 0, brutto);
                                    }
                                }

                                // UStEG-only line. It uses the same account pair as the EG step
                                // with the two roles swapped. The amount is the absolute UStEG
                                // amount with the sign of betrag, and the line is typed STEUER_EG
                                // as well.
                                if (fstustNF)
                                {
                                    ulong PositivKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWEint);
                                    ulong NegativKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWAint);
                                    if (PositivKonto > 0 && NegativKonto > 0)
                                    {
                                        erfBetrag = System.Math.Abs(ustEG) * (istnegativ ? -1 : 1);

                                        // f1 is true when the UStEG amount and the gross amount
                                        // have the same sign. For example, betrag 100 and UStEG
                                        // amount 19 give true.
                                        if (istnegativ != (ustEG < 0))
                                        {
                                            f1 = false;
                                        }
                                        else
                                        {
                                            f1 = true;
                                        }

                                        // Soll with matching signs books VStEG against UStEG. Soll
                                        // with differing signs, or Haben with matching signs,
                                        // books UStEG against VStEG.
                                        if ((nErfKZSH == VallaliaSollHaben.ERF_SOLL) != f1)
                                        {
                                            erfKonto = PositivKonto;
                                            erfGKonto = NegativKonto;
                                        }
                                        else
                                        {
                                            erfGKonto = PositivKonto;
                                            erfKonto = NegativKonto;
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER_EG, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                            ustNF, 0, brutto);
                                    }
                                }


                                // Discount line for the absolute discount amount. From here on,
                                // the discount tax key and rate replace the row's key and rate.
                                // The transfer step re-reads them from the row, so only the
                                // discount lines carry the discount values.
                                if (fskb)
                                {
                                    erfBetrag = skb;
                                    brutto = (uint)VallaliaSQLValues.GetShort(RdrErf, fldbruttint);
                                    ulong erfSkontoKonto = 0;
                                    // erfSkontoSKonto is the discount account. erfSkontoKonto,
                                    // chosen below, is the partner account it is booked against.
                                    ulong erfSkontoSKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSkontoKonto);
                                    SteuerSchlüssel = (uint)VallaliaSQLValues.GetShort(RdrErf, fldSkontoSteuerSchluessel);
                                    Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoSteuerProzent);

                                    // When both sides are Sachkonten, KzBrutto is replaced. A
                                    // counter account whose Kontenart is b or k (compared
                                    // case-insensitively) gives 1, and any other kind gives 2.
                                    if (VallaliaSQLValues.GetInt(RdrErf, fldKTyp) == 1 && VallaliaSQLValues.GetInt(RdrErf, fldGKTyp) == 1)
                                    {
                                        if (string.Compare(VallaliaSQLValues.GetString(RdrErf, fldGKArt), "b", true) == 0 || //Bilanz
                                        string.Compare(VallaliaSQLValues.GetString(RdrErf, fldGKArt), "k", true) == 0) //Kapital
                                        {
                                            brutto = 1;
                                        }
                                        else
                                        {
                                            brutto = 2;
                                        }
                                    }
                                    // brutto 1 makes Konto the discount partner; every other value
                                    // makes Gegenkonto the partner.
                                    if (brutto == 1)
                                    {
                                        erfSkontoKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                    }
                                    else
                                    {
                                        erfSkontoKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                    }

                                    // The sign as stored decides the layout, because skb was made
                                    // absolute above. For a positive discount: kind 1 books the
                                    // discount account as Konto; kind 2 does the same for Soll and
                                    // swaps the accounts for Haben; kind 3 is the reverse of kind
                                    // 2.
                                    if (VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoBetragint) > decimal.Zero)
                                    {
                                        // brutto 1 reads the kind of Konto and brutto 2 the kind
                                        // of Gegenkonto; in both cases that is the kind of the
                                        // partner chosen above. Example: a Kreditor partner (3)
                                        // with Soll books the partner as Konto against the
                                        // discount account.
                                        if (brutto == 1)
                                        {
                                            switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                            {
                                                case 1:
                                                    erfGKonto = erfSkontoKonto;
                                                    erfKonto = erfSkontoSKonto;
                                                    break;
                                                case 2:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                    }
                                                    else
                                                    {
                                                        erfKonto = erfSkontoKonto;
                                                        erfGKonto = erfSkontoSKonto;
                                                    }
                                                    break;
                                                case 3:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfGKonto = erfSkontoSKonto;
                                                        erfKonto = erfSkontoKonto;
                                                    }
                                                    else
                                                    {
                                                        erfKonto = erfSkontoSKonto;
                                                        erfGKonto = erfSkontoKonto;
                                                    }
                                                    break;
                                            }
                                        }
                                        else if (brutto== 2)
                                        {
                                            switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                            {
                                                case 1:
                                                    erfGKonto = erfSkontoKonto;
                                                    erfKonto = erfSkontoSKonto;
                                                    break;
                                                case 2:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                    }
                                                    else
                                                    {
                                                        erfKonto = erfSkontoKonto;
                                                        erfGKonto = erfSkontoSKonto;
                                                    }
                                                    break;
                                                case 3:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfGKonto = erfSkontoSKonto;
                                                        erfKonto = erfSkontoKonto;
                                                    }
                                                    else
                                                    {
                                                        erfKonto = erfSkontoSKonto;
                                                        erfGKonto = erfSkontoKonto;
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Minusbuchung umdrehen
                                        if (brutto == 1)
                                        {
                                            // Negative stored discount (zero never gets here).
                                            // Kind 1 still books the discount account as Konto,
                                            // while kinds 2 and 3 swap the sides used in the
                                            // positive branch. Example: a Debitor partner (2) with
                                            // Soll books the partner as Konto against the discount
                                            // account.
                                            switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                            {
                                                case 1:
                                                    erfGKonto = erfSkontoKonto;
                                                    erfKonto = erfSkontoSKonto;
                                                    break;
                                                case 2:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfKonto = erfSkontoKonto;
                                                        erfGKonto = erfSkontoSKonto;
                                                    }
                                                    else
                                                    {
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                    }
                                                    break;
                                                case 3:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                    }
                                                    else
                                                    {
                                                        erfKonto = erfSkontoKonto;
                                                        erfGKonto = erfSkontoSKonto;
                                                    }
                                                    break;
                                            }
                                        }
                                        else if (brutto == 2)
                                        {
                                            // Same negative-case rules as above, applied to the
                                            // kind of Gegenkonto because Gegenkonto is the partner
                                            // when brutto is 2.
                                            switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                            {
                                                case 1:
                                                    erfGKonto = erfSkontoKonto;
                                                    erfKonto = erfSkontoSKonto;
                                                    break;
                                                case 2:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfKonto = erfSkontoKonto;
                                                        erfGKonto = erfSkontoSKonto;
                                                    }
                                                    else
                                                    {
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                    }
                                                    break;
                                                case 3:
                                                    if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                    {
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                    }
                                                    else
                                                    {
                                                        erfKonto = erfSkontoKonto;
                                                        erfGKonto = erfSkontoSKonto;
                                                    }
                                                    break;
                                            }
                                        }
                                    }

                                    // oposNichtErstellen is true when the discount account ended
                                    // up on the Konto side. The transfer step uses it as its
                                    // direction when UmbKonto is the discount account.
                                    oposNichtErstellen = erfKonto == erfSkontoSKonto;
                                    AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SKONTO, datum, belegnr, belegNr2,
                                        ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                        ustNF, 0, brutto);

                                    // Reset so that a brutto value or account kind not covered by
                                    // the switches below leaves the discount-tax line with
                                    // accounts 0, instead of the discount line's accounts.
                                    erfKonto = 0;
                                    erfGKonto = 0;

                                    // Discount tax line for the absolute discount tax amount. It
                                    // follows the same layout rules as the discount line, with
                                    // SkontoSteuerkonto in place of the discount account and the
                                    // same partner account.
                                    if (sks != decimal.Zero)
                                    {
                                        erfBetrag = sks;
                                        erfSkontoSKonto = (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSkontoSteuerKto);

                                        // Again the stored discount amount, not the discount tax
                                        // amount, picks the positive or the negative table. The
                                        // two tax lines therefore always lie the same way round.
                                        if (VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoBetragint) > decimal.Zero)
                                        {
                                            // The switch is on brutto, so values other than 1 and
                                            // 2 leave both accounts at the 0 set above.
                                            switch (brutto)
                                            {
                                                case 1:
                                                    switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                                    {
                                                        case 1:
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                            break;
                                                        case 2:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                        case 3:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                case 2:
                                                    switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                                    {
                                                        case 1:
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                            break;
                                                        case 2:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                        case 3:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Negative table for the discount tax line: cases 2
                                            // and 3 swap the sides exactly as the discount line's
                                            // negative table does.
                                            switch (brutto)
                                            {
                                                case 1:
                                                    switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                                    {
                                                        case 1:
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                            break;
                                                        case 2:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                        case 3:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                                case 2:
                                                    switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                                    {
                                                        case 1:
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                            break;
                                                        case 2:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                        case 3:
                                                            if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                            {
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                            }
                                                            else
                                                            {
                                                                erfKonto = erfSkontoKonto;
                                                                erfGKonto = erfSkontoSKonto;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                            }
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SKONTO_STEUER, datum, belegnr, belegNr2,
                                                ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                                ustNF, 0, brutto);
                                    }
                                }

                                // Transfer line for the net transfer amount; for example,
                                // UmbBetrag 119 and UmbBetragSteuer 19 give 100. The row's key and
                                // rate are re-read, with the same EG fallback, because the
                                // discount step may have overwritten them.
                                if (funb)
                                {
                                    erfBetrag = ub - us;
                                    bool blnAH = true;
                                    bool blnAF = true;

                                    SteuerSchlüssel = (uint)VallaliaSQLValues.GetShort(RdrErf, fldSchlint);
                                    Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzent);
                                    if (SteuerSchlüssel > 0 && Steuerprozent == decimal.Zero)
                                    {
                                        Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzentEG);
                                    }

                                    // The direction depends on which of the row's accounts equals
                                    // UmbKonto. Konto gives blnAH true and Gegenkonto gives false.
                                    // The discount account takes oposNichtErstellen and the tax
                                    // account takes fstNf. The checks run in that order and the
                                    // first match wins; if none matches, blnAF becomes false.
                                    ulong zwischenSpeicherMandant = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbKto);
                                    if ((ulong) VallaliaSQLValues.GetInt(RdrErf, fldKtoint) == zwischenSpeicherMandant)
                                    {
                                        blnAH = true;
                                    }
                                    else if ((ulong) VallaliaSQLValues.GetInt(RdrErf, fldGKtoint) == zwischenSpeicherMandant)
                                    {
                                        blnAH = false;
                                    }
                                    else if ((ulong) VallaliaSQLValues.GetInt(RdrErf, fldSkontoKonto) == zwischenSpeicherMandant)
                                    {
                                        blnAH = oposNichtErstellen;
                                    }
                                    else if ((ulong) VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint) == zwischenSpeicherMandant)
                                    {
                                        blnAH = fstNf;
                                    }
                                    else
                                    {
                                        blnAF = false;
                                    }

                                    // Without a match no transfer or transfer tax line is built.
                                    // With a match, blnAH true books UmbGKonto against UmbKonto,
                                    // and false books UmbKonto against UmbGKonto.
                                    if (blnAF)
                                    {
                                        if (blnAH)
                                        {
                                            erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbKto);
                                            erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                        }
                                        else
                                        {
                                            erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbKto);
                                            erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                        }
                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.UMBUCHUNG, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                            ustNF, 0, brutto);

                                        // Reset before the transfer tax line, so stale accounts
                                        // from the transfer line cannot be reused.
                                        erfKonto = 0;
                                        erfGKonto = 0;
                                        // Transfer tax line for UmbBetragSteuer. It pairs
                                        // Steuerkonto with UmbGKonto when Steuerkonto is set, and
                                        // otherwise pairs SkontoSteuerkonto with UmbGKonto. blnAH
                                        // puts UmbGKonto on the Konto side.
                                        if (us != decimal.Zero)
                                        {
                                            erfBetrag = us;
                                            if (VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint) > 0)
                                            {
                                                erfGKonto = blnAH
                                                    ? (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint)
                                                    : (ulong) VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                                erfKonto = blnAH
                                                    ? (ulong) VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto)
                                                    : (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);
                                            }
                                            else
                                            {
                                                erfGKonto = blnAH
                                                    ? (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSkontoSteuerKto)
                                                    : (ulong) VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                                erfKonto = blnAH
                                                    ? (ulong) VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto)
                                                    : (ulong) VallaliaSQLValues.GetInt(RdrErf, fldSkontoSteuerKto);
                                            }

                                            AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.UMBUCHUNG_STEUER, datum, belegnr, belegNr2,
                                                ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, ret,
                                                ustNF, 0, brutto);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Holds every requested account that any period's rows touched. Requested accounts
            // without lines have no key at all, rather than an empty helper.
            return ret;
        }

        /// <summary>
        /// Extended worker. It splits rows like the basic worker, but its query from the
        /// ten-argument GetErfSQL adds asset, reconciliation, correction, text-module and open-item
        /// values, which are copied onto every line. Discount amounts keep their stored sign, the
        /// tax line is built before the collective lines, and with an empty account list only STD
        /// and STEUER lines are produced. The tax step sets steuerSkotoVertauscht and the discount
        /// step sets oposNichtErstellen, and the transfer step reads both.
        /// </summary>
        private static Dictionary<ulong, IErfassungen> GetErfassungen(VallaliaDbConnection mandRew, List<uint> Zeitraeume, uint mandant, List<ulong> konten, DateTime von, DateTime bis, bool nurUmbuchungen, uint BuchungsArt, List<ulong> erfassungsNummern, bool combinedLists, bool strictCheckForBuchungsArt)
        {
            Dictionary<ulong, IErfassungen> ret = new Dictionary<ulong, IErfassungen>();

            for (int j = 0; j < Zeitraeume.Count; j++)
            {
                string SQL = GetErfSQL(mandRew, konten, von, bis, Zeitraeume[j], nurUmbuchungen, BuchungsArt, erfassungsNummern, combinedLists, strictCheckForBuchungsArt);

                if (!string.IsNullOrEmpty(SQL))
                {
                    using (DbDataReader RdrErf = VallaliaDataConnector.ExecuteReader(mandRew, SQL))
                    {
                        // As in the basic worker, each name must be produced by the query, here
                        // including the columns added by the outer join layers.
                        int fldErfnint = RdrErf.GetOrdinal("Erfassungsnummer");
                        int fldWjint = RdrErf.GetOrdinal("Wirtschaftsjahr");
                        int fldTypint = RdrErf.GetOrdinal("Typ");
                        int fldKzShaint = RdrErf.GetOrdinal("KZSollHaben");
                        int fldDatumint = RdrErf.GetOrdinal("Datum1");
                        int fldBelegint = RdrErf.GetOrdinal("Belegnummer1");
                        int fldBelegNrint = RdrErf.GetOrdinal("Belegnummer2");
                        int fldErfTextint = RdrErf.GetOrdinal("Erfassungstext");
                        int fldBetragint = RdrErf.GetOrdinal("Betrag");
                        int fldSteuerint = RdrErf.GetOrdinal("SteuerBetrag");
                        int fldSteuerEGint = RdrErf.GetOrdinal("SteuerBetragEG");
                        int fldUSTSteuerNFint = RdrErf.GetOrdinal("SteuerkontoNFBetrag");
                        int fldSteuerUSTEGint = RdrErf.GetOrdinal("SteuerkontoUSTEGBetrag");
                        int fldSkontoBetragint = RdrErf.GetOrdinal("SkontokontoBetrag");
                        int fldSkontoSteuerBetragint = RdrErf.GetOrdinal("SkontoSteuerkontoBetrag");
                        int fldUmbBetragint = RdrErf.GetOrdinal("UmbBetrag");
                        int fldUmbSteuerint = RdrErf.GetOrdinal("UmbBetragSteuer");
                        int fldSchlint = RdrErf.GetOrdinal("Steuerschlüssel");
                        int fldProzent = RdrErf.GetOrdinal("Steuerprozent");
                        int fldProzentEG = RdrErf.GetOrdinal("SteuerprozentEG");
                        int fldKtoint = RdrErf.GetOrdinal("Konto");
                        int fldGKtoint = RdrErf.GetOrdinal("Gegenkonto");
                        int fldKtoSKtoint = RdrErf.GetOrdinal("KontoSammelkonto");
                        int fldKtoBetragint = RdrErf.GetOrdinal("Kontobetrag");
                        int fldGKtoSKtoint = RdrErf.GetOrdinal("GegenkontoSammelkonto");
                        int fldGKtoBetragint = RdrErf.GetOrdinal("GegenKontobetrag");
                        int fldSteuerBetragint = RdrErf.GetOrdinal("Steuerkontobetrag");

                        int fldSteuerKtoint = RdrErf.GetOrdinal("Steuerkonto");
                        int fldSteuerKtoNFint = RdrErf.GetOrdinal("SteuerkontoNF");
                        int fldSteuerKtoFint = RdrErf.GetOrdinal("SteuerkontoF");
                        int fldSteuerKtoVERWAint = RdrErf.GetOrdinal("SteuerkontoVStEG");
                        int fldSteuerKtoVERWEint = RdrErf.GetOrdinal("SteuerkontoUStEG");

                        int fldbruttint = RdrErf.GetOrdinal("KZBrutto");

                        int fldSkontoKonto = RdrErf.GetOrdinal("SkontoKonto");
                        int fldSkontoSteuerSchluessel = RdrErf.GetOrdinal("SkontoSteuerschlüssel");
                        int fldSkontoSteuerProzent = RdrErf.GetOrdinal("SkontoSteuerprozent");

                        int fldKTyp = RdrErf.GetOrdinal("KTyp");
                        int fldGKTyp = RdrErf.GetOrdinal("GKTyp");
                        int fldGKArt = RdrErf.GetOrdinal("GKArt");
                        int fldKArt = RdrErf.GetOrdinal("KArt");

                        int fldSkontoSteuerKto = RdrErf.GetOrdinal("SkontoSteuerkonto");

                        int fldUmbKto = RdrErf.GetOrdinal("UmbKonto");
                        int fldUmbGKto = RdrErf.GetOrdinal("UmbGKonto");

                        int fldKostenstelle = RdrErf.GetOrdinal("Kostenstelle");
                        int fldKostentraeger = RdrErf.GetOrdinal("Kostenträger");

                        // anzahlAnlagen and the columns after it come from the outer LEFT JOIN
                        // layers of the extended query. An entry without a match in one of those
                        // layers gets NULL in that layer's columns.
                        int fldAnzahlAnlagen = RdrErf.GetOrdinal("anzahlAnlagen");

                        int fldKommentar = RdrErf.GetOrdinal("Kommentar");
                        int fldKorrekturKommentar = RdrErf.GetOrdinal("KorrekturKommentar");
                        int TextBausteinSuchname = RdrErf.GetOrdinal("TextBausteinSuchname");
                        int fldAbstimmNr = RdrErf.GetOrdinal("AbstimmNr");
                        // Correction date, PC name, user name and origin come from the correction
                        // record with zaehler 0.
                        int fldKorrDatum = RdrErf.GetOrdinal("KorDatum");
                        int fldKorrPcName = RdrErf.GetOrdinal("KorPcName");

                        int fldKorrSbName = RdrErf.GetOrdinal("KorSbName");
                        int fldKorrHerkunft = RdrErf.GetOrdinal("Herkunft");
                        // MaxZ is the highest correction counter for the entry, and anzahlOpos is
                        // the number of open items linked to it.
                        int fldMaxZ = RdrErf.GetOrdinal("MaxZ");
                        int fldOposZaehler = RdrErf.GetOrdinal("anzahlOpos");
                        int fldgetBlattnummerKontendruck = RdrErf.GetOrdinal("BlattnummerKontendruck");
                        int fldStbOhneMapping = RdrErf.GetOrdinal("StBExport");
                        // ZROriginal is 0 for reconciliation data stored under this period. For
                        // data stored under another period and redirected here, it holds that
                        // other period.
                        int fldZrOriginal = RdrErf.GetOrdinal("ZROriginal");
                        int fldDatum2 = RdrErf.GetOrdinal("Datum2");
                        int fldMandantMUeB = RdrErf.GetOrdinal("MandantMUeB");
                        int fldMenge = RdrErf.GetOrdinal("Menge");
                        int fldKzHerkunf = RdrErf.GetOrdinal("KZHerkunft");



                        // Each row yields up to eleven lines. With an empty account list only the
                        // first two kinds are built.
                        while (RdrErf.Read())
                        {
                            uint nummer = (uint)VallaliaSQLValues.GetInt(RdrErf, fldErfnint);
                            uint zeitraum = (uint)VallaliaSQLValues.GetShort(RdrErf, fldWjint);
                            VallaliaErfBereich bereich = (VallaliaErfBereich)VallaliaSQLValues.GetInt(RdrErf, fldTypint);
                            string kzsh = VallaliaSQLValues.GetString(RdrErf, fldKzShaint).ToUpper();
                            DateTime datum = VallaliaSQLValues.GetDateTime(RdrErf, fldDatumint);
                            string belegnr = VallaliaSQLValues.GetString(RdrErf, fldBelegint);
                            string belegNr2 = VallaliaSQLValues.GetString(RdrErf, fldBelegNrint);
                            string ErfTxt = VallaliaSQLValues.GetString(RdrErf, fldErfTextint);
                            decimal betrag = VallaliaSQLValues.GetDecimal(RdrErf, fldBetragint);
                            decimal steuer = VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerint);
                            decimal steuerEG = VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerEGint);
                            decimal ustNF = VallaliaSQLValues.GetDecimal(RdrErf, fldUSTSteuerNFint);
                            decimal ustEG = VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerUSTEGint);
                            // Unlike in the basic worker, the discount amounts keep their stored
                            // sign here. The discount and discount tax lines can therefore carry
                            // negative amounts, and skb > 0 below tests the stored sign directly.
                            decimal skb = VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoBetragint);
                            decimal sks = VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoSteuerBetragint);
                            decimal ub = VallaliaSQLValues.GetDecimal(RdrErf, fldUmbBetragint);
                            decimal us = VallaliaSQLValues.GetDecimal(RdrErf, fldUmbSteuerint);
                            VallaliaKontenArt gtyp = KontenArtConverter.StringToVallaliaKontenArt(VallaliaSQLValues.GetString(RdrErf, fldGKArt));
                            VallaliaKontenArt typ = KontenArtConverter.StringToVallaliaKontenArt(VallaliaSQLValues.GetString(RdrErf, fldKArt));
                            uint SteuerSchlüssel = (uint)VallaliaSQLValues.GetShort(RdrErf, fldSchlint);
                            decimal Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzent);
                            if (SteuerSchlüssel > 0 && Steuerprozent == decimal.Zero)
                            {
                                Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzentEG);
                            }
                            ulong KostenstelleULong = VallaliaSQLValues.GetULong(RdrErf, fldKostenstelle);
                            ulong KostentraegerULong = VallaliaSQLValues.GetULong(RdrErf, fldKostentraeger);
                            // HasAnlagen is true for any non-zero asset count from the asset join.
                            bool HasAnlagen = VallaliaSQLValues.GetInt(RdrErf, fldAnzahlAnlagen) == 0 ? false : true;

                            string AbstimmKzKommentar = VallaliaSQLValues.GetString(RdrErf, fldKommentar);
                            // AbstimmNr is the highest reconciliation number joined for the entry
                            // and its area. The discount line may replace it with a lookup for a
                            // single account.
                            uint AbstimmNr = (uint)VallaliaSQLValues.GetUInt(RdrErf, fldAbstimmNr);
                            string KorrekturKommentar = VallaliaSQLValues.GetString(RdrErf, fldKorrekturKommentar);
                            string TextbausteinSuchname = VallaliaSQLValues.GetString(RdrErf, TextBausteinSuchname);
                            ulong KorrHerkunft = VallaliaSQLValues.GetULong(RdrErf, fldKorrHerkunft);
                            string KorrPcName = VallaliaSQLValues.GetString(RdrErf, fldKorrPcName);
                            string KorrSbName = VallaliaSQLValues.GetString(RdrErf, fldKorrSbName);
                            DateTime KorrDatum = VallaliaSQLValues.GetDateTime(RdrErf, fldKorrDatum);
                            // These values are copied as they are onto every line of the row and
                            // are not used in any calculation here.
                            uint MaxKorrZaehler = (uint)VallaliaSQLValues.GetUInt(RdrErf, fldMaxZ);
                            int OposZaehler = (int)VallaliaSQLValues.GetInt(RdrErf, fldOposZaehler);
                            int BlattnummerKontodruck = (int)VallaliaSQLValues.GetInt(RdrErf, fldgetBlattnummerKontendruck);
                            uint AbstimmungZrOriginal = (uint)VallaliaSQLValues.GetUInt(RdrErf, fldZrOriginal);
                            DateTime Datum2 = VallaliaSQLValues.GetDateTime(RdrErf, fldDatum2);
                            ulong mandantMUeB = VallaliaSQLValues.GetULong(RdrErf, fldMandantMUeB);
                            decimal menge = VallaliaSQLValues.GetDecimal(RdrErf, fldMenge);
                            // KzBrutto as stored. The NF, EG and discount steps re-read it before
                            // use, because the discount step can overwrite this variable.
                            uint brutto = (uint)VallaliaSQLValues.GetShort(RdrErf, fldbruttint);


                            // Same role as istnegativ in the basic worker: it gives the NF and EG
                            // tax lines the sign of the gross amount.
                            bool fstNEGATIV = betrag < decimal.Zero;
                            bool fstOK;

                            // Keys 55 and 95 always produce a tax line; any other key needs a
                            // non-zero SteuerBetrag.
                            if (SteuerSchlüssel == 55 || SteuerSchlüssel == 95)
                            {
                                fstOK = true;
                            }
                            else
                            {
                                fstOK = steuer != decimal.Zero;
                            }
                            bool fstEG = steuerEG != decimal.Zero;
                            bool fskb = skb != decimal.Zero;
                            bool funb = ub != decimal.Zero;
                            bool fustNF = ustNF != decimal.Zero;
                            bool fstustNF = ustEG != decimal.Zero && steuerEG == decimal.Zero;
                            // stbOhneMapping and kzHerkunft are read once per row and stored on
                            // every line of it.
                            bool stbOhneMapping = VallaliaSQLValues.GetBoolean(RdrErf, fldStbOhneMapping);
                            int kzHerkunft = VallaliaSQLValues.GetInt(RdrErf, fldKzHerkunf);
                            bool oposNichtErstellen = false;
                            // steuerSkotoVertauscht plays the role of fstNf in the basic worker.
                            // It becomes true when the tax account took the Konto side, and the
                            // transfer step reads it.
                            bool steuerSkotoVertauscht = false;
                            VallaliaSollHaben nErfKZSH = VallaliaSollHaben.ERF_UNDEFINED;
                            // Only S and H, after upper-casing, give a side; any other mark skips
                            // the row without creating lines.
                            if (string.Compare(kzsh, "S", false) == 0)
                                nErfKZSH = VallaliaSollHaben.ERF_SOLL;
                            else if (string.Compare(kzsh, "H", false) == 0)
                                nErfKZSH = VallaliaSollHaben.ERF_HABEN;

                            if (nErfKZSH == VallaliaSollHaben.ERF_HABEN || nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                            {
                                //Erfassung 1. Zeile
                                decimal erfBetrag = betrag - steuer;
                                // Net line: betrag minus steuer is booked on Konto against
                                // Gegenkonto. For example, betrag 238 and steuer 38 give 200.
                                ulong erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                ulong erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);

                                // With an empty account list, the extended AddErfassung still
                                // files this line, once, under the account on its booking side.
                                AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STD, datum, belegnr, belegNr2,
                                ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, gtyp, typ, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                , kzHerkunft);

                                // The tax line comes before the collective lines here, so it is
                                // produced even for an empty account list.
                                if (fstOK)
                                {
                                    erfBetrag = steuer;
                                    // Same rule as in the basic worker: f1 is true when
                                    // SteuerBetrag and Steuerkontobetrag differ in sign, and Soll
                                    // XOR f1 puts Steuerkonto on the Konto side.
                                    bool f1 = (steuer < decimal.Zero) != (VallaliaSQLValues.GetDecimal(RdrErf, fldSteuerBetragint) < decimal.Zero);


                                    if ((nErfKZSH == VallaliaSollHaben.ERF_SOLL) != f1)
                                    {
                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);
                                        steuerSkotoVertauscht = true;
                                    }
                                    else
                                    {
                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);
                                        steuerSkotoVertauscht = false;
                                    }

                                    // Passes the row's tax key with rate 0, while the basic worker
                                    // passes 0 for both.
                                    AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER, datum, belegnr, belegNr2,
                                    ErfTxt, zeitraum, SteuerSchlüssel, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                    AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                    , kzHerkunft);

                                }

                                // All further lines need a non-empty account list. A run with an
                                // empty list yields only STD and STEUER lines.
                                if (konten.Count > 0)
                                {
                                    // Collective line for Konto: Kontobetrag booked on the
                                    // collective account against Gegenkonto, negated for Haben.
                                    if ((ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoSKtoint) > 0)
                                    {
                                        erfBetrag = VallaliaSQLValues.GetDecimal(RdrErf, fldKtoBetragint);

                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoSKtoint);
                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                        {
                                        }
                                        else if (nErfKZSH == VallaliaSollHaben.ERF_HABEN)
                                        {
                                            erfBetrag = 0 - erfBetrag;
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SAMMELKONTO, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, gtyp, typ, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                            AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto,
                                            kzHerkunft);
                                    }

                                    // Collective line for Gegenkonto: Gegenkontobetrag booked
                                    // between Konto and the collective account, negated for Soll.
                                    if ((ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoSKtoint) > 0)
                                    {
                                        erfBetrag = VallaliaSQLValues.GetDecimal(RdrErf, fldGKtoBetragint);

                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoSKtoint);
                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                        {
                                            erfBetrag = 0 - erfBetrag;
                                        }
                                        else if (nErfKZSH == VallaliaSollHaben.ERF_HABEN)
                                        {
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SAMMELKONTOGEGENKONTO, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, gtyp, typ, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                            AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto,
                                            kzHerkunft);
                                    }

                                    // NF tax line. The amount is the absolute ustNF with the sign
                                    // of the gross amount, and the layout rule is the same as in
                                    // the basic worker.
                                    if (fustNF)
                                    {
                                        brutto = (uint)VallaliaSQLValues.GetShort(RdrErf, fldbruttint);
                                        ulong ZrNFKonto = 0;
                                        erfBetrag = System.Math.Abs(ustNF) * (fstNEGATIV ? -1 : 1);
                                        bool f1;
                                        if ((ustNF < 0) != fstNEGATIV)
                                        {
                                            f1 = false;
                                        }
                                        else
                                        {
                                            f1 = true;
                                        }

                                        if ((nErfKZSH == VallaliaSollHaben.ERF_SOLL) != f1)
                                        {
                                            erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoNFint);
                                            erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoFint);
                                            // ZrNFKonto records the SteuerkontoNF account
                                            // whichever side it lands on, and the line stores it
                                            // as KontoNrSteuerNf.
                                            ZrNFKonto = erfGKonto;
                                        }
                                        else
                                        {
                                            erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoNFint);
                                            erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoFint);
                                            ZrNFKonto = erfKonto;
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER_NF, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                            AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, ZrNFKonto, brutto
                                            , kzHerkunft);


                                    }

                                    // EG tax line, built only when both EG accounts are set.
                                    // KzBrutto 1 books UStEG against VStEG, 2 reverses them, and
                                    // other values give accounts 0.
                                    if (fstEG)
                                    {
                                        ulong PositivKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWAint);
                                        ulong NegativKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWEint);

                                        if (PositivKonto > 0 && NegativKonto > 0)
                                        {
                                            brutto = (uint)VallaliaSQLValues.GetShort(RdrErf, fldbruttint);
                                            erfBetrag = System.Math.Abs(steuerEG) * (fstNEGATIV ? -1 : 1);

                                            switch (brutto)
                                            {
                                                case 1:
                                                    erfGKonto = PositivKonto;
                                                    erfKonto = NegativKonto;
                                                    break;
                                                case 2:
                                                    erfKonto = PositivKonto;
                                                    erfGKonto = NegativKonto;
                                                    break;
                                                default:
                                                    erfKonto = 0;
                                                    erfGKonto = 0;
                                                    break;
                                            }


                                            AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER_EG, datum, belegnr, belegNr2,
                                                ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                                AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                                ,kzHerkunft
                                                );
                                        }
                                    }

                                    // The UStEG-only step runs only without an EG line. fstustNF
                                    // already requires a zero SteuerbetragEG, so this guard and
                                    // that flag agree.
                                    if (!fstEG)
                                    {
                                        if (fstustNF)
                                        {
                                            ulong PositivKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWEint);

                                            ulong NegativKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoVERWAint);

                                            if (PositivKonto > 0 && NegativKonto > 0)
                                            {
                                                // Amount as in the basic worker: the absolute UStEG
                                                // amount with the sign of betrag. For example,
                                                // betrag -50 and UStEG amount 9.5 give -9.5.
                                                erfBetrag = System.Math.Abs(ustEG) * (fstNEGATIV ? -1 : 1);
                                                bool f1;
                                                if (fstNEGATIV != (ustEG < 0))
                                                {
                                                    f1 = false;
                                                }
                                                else
                                                {
                                                    f1 = true;
                                                }
                                                if ((nErfKZSH == VallaliaSollHaben.ERF_SOLL) != f1)
                                                {
                                                    erfKonto = PositivKonto;
                                                    erfGKonto = NegativKonto;
                                                }
                                                else
                                                {
                                                    erfGKonto = PositivKonto;
                                                    erfKonto = NegativKonto;
                                                }

                                                AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.STEUER_EG, datum, belegnr, belegNr2,
                                                    ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen
                                                    , AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                                    , kzHerkunft);


                                            }
                                        }

                                    }

                                    // Discount line. Here erfBetrag is the signed discount amount,
                                    // and the discount tax key and rate replace the row's values
                                    // for the discount lines.
                                    if (fskb)
                                    {
                                        erfBetrag = skb;
                                        brutto = (uint)VallaliaSQLValues.GetShort(RdrErf, fldbruttint);
                                        ulong erfSkontoKonto = 0;
                                        ulong erfSkontoSKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSkontoKonto);

                                        SteuerSchlüssel = (uint)VallaliaSQLValues.GetShort(RdrErf, fldSkontoSteuerSchluessel);
                                        Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoSteuerProzent);

                                        // Both sides Sachkonten: a counter account of Kontenart b
                                        // or k gives brutto 1, and any other kind gives 2,
                                        // whatever KzBrutto holds.
                                        if (VallaliaSQLValues.GetInt(RdrErf, fldKTyp) == 1 && VallaliaSQLValues.GetInt(RdrErf, fldGKTyp) == 1)
                                        {
                                            if (string.Compare(VallaliaSQLValues.GetString(RdrErf, fldGKArt), "b", true) == 0 || //Bilanz
                                                string.Compare(VallaliaSQLValues.GetString(RdrErf, fldGKArt), "k", true) == 0) //Kapital
                                            {
                                                brutto = 1;
                                            }
                                            else
                                            {
                                                brutto = 2;
                                            }
                                        }

                                        // brutto 1 makes Konto the discount partner; every other
                                        // value makes Gegenkonto the partner.
                                        if (brutto == 1)
                                        {
                                            erfSkontoKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoint);
                                        }
                                        else
                                        {
                                            erfSkontoKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint);
                                        }


                                        // skb keeps its sign in this worker, so this is the same
                                        // positive test the basic worker makes on the re-read
                                        // column.
                                        if (skb > decimal.Zero)
                                        {
                                            if (brutto == 1)
                                            {
                                                switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                                {
                                                    case 1:
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                        break;
                                                    case 2:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                        }
                                                        else
                                                        {
                                                            erfKonto = erfSkontoKonto;
                                                            erfGKonto = erfSkontoSKonto;
                                                        }
                                                        break;
                                                    case 3:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfGKonto = erfSkontoSKonto;
                                                            erfKonto = erfSkontoKonto;
                                                        }
                                                        else
                                                        {
                                                            erfKonto = erfSkontoSKonto;
                                                            erfGKonto = erfSkontoKonto;
                                                        }
                                                        break;
                                                }
                                            }
                                            else if (brutto == 2)
                                            {
                                                switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                                {
                                                    case 1:
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                        break;
                                                    case 2:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                        }
                                                        else
                                                        {
                                                            erfKonto = erfSkontoKonto;
                                                            erfGKonto = erfSkontoSKonto;
                                                        }
                                                        break;
                                                    case 3:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfGKonto = erfSkontoSKonto;
                                                            erfKonto = erfSkontoKonto;
                                                        }
                                                        else
                                                        {
                                                            erfKonto = erfSkontoSKonto;
                                                            erfGKonto = erfSkontoKonto;
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {

                                            //Bei einer Minusbuchung auf einem Skonto muss man nicht unbedingt umdrehen.
                                            #region
                                            if (brutto == 1)
                                            {
                                                // Negative discount: the layout matches the basic
                                                // worker's negative table. Kind 1 keeps the discount
                                                // account as Konto, while kinds 2 and 3 swap the
                                                // sides of the positive table.
                                                switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                                {
                                                    case 1:
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                        break;
                                                    case 2:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfKonto = erfSkontoKonto;
                                                            erfGKonto = erfSkontoSKonto;
                                                        }
                                                        else
                                                        {
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                        }
                                                        break;
                                                    case 3:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                        }
                                                        else
                                                        {
                                                            erfKonto = erfSkontoKonto;
                                                            erfGKonto = erfSkontoSKonto;
                                                        }
                                                        break;
                                                }
                                            }
                                            else if (brutto == 2)
                                            {
                                                switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                                {
                                                    case 1:
                                                        erfGKonto = erfSkontoKonto;
                                                        erfKonto = erfSkontoSKonto;
                                                        break;
                                                    case 2:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfKonto = erfSkontoKonto;
                                                            erfGKonto = erfSkontoSKonto;
                                                        }
                                                        else
                                                        {
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                        }
                                                        break;
                                                    case 3:
                                                        if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                        {
                                                            erfGKonto = erfSkontoKonto;
                                                            erfKonto = erfSkontoSKonto;
                                                        }
                                                        else
                                                        {
                                                            erfKonto = erfSkontoKonto;
                                                            erfGKonto = erfSkontoSKonto;
                                                        }
                                                        break;
                                                }
                                            }
                                            #endregion
                                        }

                                        // true when the discount account ended up as Konto. The
                                        // transfer step uses this when UmbKonto is the discount
                                        // account.
                                        if (erfKonto == erfSkontoSKonto)
                                        {
                                            oposNichtErstellen = true;
                                        }
                                        else
                                        {
                                            oposNichtErstellen = false;
                                        }

                                        // With exactly one requested account, the discount line
                                        // gets the reconciliation number stored for that account
                                        // with idx 1, for this entry, period and area. Otherwise
                                        // the discount line carries 0 rather than the row's
                                        // AbstimmNr.
                                        uint AbstimmNrKonto = 0;
                                        if (konten != null && konten.Count == 1)
                                        {
                                            // The values are passed in the order of the
                                            // placeholders, with the area enum and the account
                                            // cast to int.
                                            AbstimmNrKonto = (uint)VallaliaDataConnector.ExecuteScalarInt(mandRew, "Select Nr from erfassungenabstimmkz where ErfNr=@erfNr and zr= @zr and idx=1 and Bereich=@Bereich and Konto = @Konto", new object[] { nummer, zeitraum, (int)bereich, (int)konten[0] });
                                        }

                                        AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SKONTO, datum, belegnr, belegNr2,
                                            ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                           AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNrKonto, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                           ,
                                            kzHerkunft);

                                        // Reset so that an uncovered brutto value or kind leaves
                                        // the discount tax line with accounts 0.
                                        erfKonto = 0;
                                        erfGKonto = 0;

                                        // Discount tax line for the signed discount tax amount. It
                                        // uses the same tables as the discount line, with
                                        // SkontoSteuerkonto in place of the discount account.
                                        if (sks != decimal.Zero)
                                        {
                                            erfBetrag = sks;
                                            erfSkontoSKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSkontoSteuerKto);

                                            #region
                                            // The stored discount amount, not the discount tax
                                            // amount, chooses the table, so both discount lines
                                            // lie the same way round.
                                            if (VallaliaSQLValues.GetDecimal(RdrErf, fldSkontoBetragint) > decimal.Zero)
                                            {
                                                switch (brutto)
                                                {
                                                    case 1:
                                                        switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                                        {
                                                            case 1:
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                                break;
                                                            case 2:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                            case 3:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                        }
                                                        break;
                                                    case 2:
                                                        switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                                        {
                                                            case 1:
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                                break;
                                                            case 2:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                            case 3:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                        }
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                switch (brutto)
                                                {
                                                    case 1:
                                                        switch (VallaliaSQLValues.GetInt(RdrErf, fldKTyp))
                                                        {
                                                            case 1:
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                                break;
                                                            case 2:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                            case 3:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                        }
                                                        break;
                                                    case 2:
                                                        switch (VallaliaSQLValues.GetInt(RdrErf, fldGKTyp))
                                                        {
                                                            case 1:
                                                                erfGKonto = erfSkontoKonto;
                                                                erfKonto = erfSkontoSKonto;
                                                                break;
                                                            case 2:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                            case 3:
                                                                if (nErfKZSH == VallaliaSollHaben.ERF_SOLL)
                                                                {
                                                                    erfGKonto = erfSkontoKonto;
                                                                    erfKonto = erfSkontoSKonto;
                                                                }
                                                                else
                                                                {
                                                                    erfKonto = erfSkontoKonto;
                                                                    erfGKonto = erfSkontoSKonto;
                                                                }
                                                                break;
                                                        }
                                                        break;
                                                }
                                            }
                                            #endregion
                                            // Passes the discount tax key with rate 0; the basic
                                            // worker passes 0 for both.
                                            AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.SKONTO_STEUER, datum, belegnr, belegNr2,
                                                ErfTxt, zeitraum, SteuerSchlüssel, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                                AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0,
                                                brutto, kzHerkunft);

                                        }
                                    }

                                    // Transfer line for UmbBetrag minus UmbBetragSteuer. The row's
                                    // key and rate are re-read because the discount step replaced
                                    // them.
                                    if (funb)
                                    {
                                        erfBetrag = ub - us;
                                        bool blnAH = true;
                                        bool blnAF = true;

                                        SteuerSchlüssel = (uint)VallaliaSQLValues.GetShort(RdrErf, fldSchlint);
                                        Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzent);

                                        if (SteuerSchlüssel > 0 && Steuerprozent == decimal.Zero)
                                        {
                                            Steuerprozent = VallaliaSQLValues.GetDecimal(RdrErf, fldProzentEG);
                                        }

                                        // Direction as in the basic worker: Konto gives true,
                                        // Gegenkonto false, the discount account
                                        // oposNichtErstellen and the tax account
                                        // steuerSkotoVertauscht. No match means no transfer lines.
                                        ulong zwischenSpeicherMandant = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbKto);
                                        if ((ulong)VallaliaSQLValues.GetInt(RdrErf, fldKtoint) == zwischenSpeicherMandant)
                                        {
                                            blnAH = true;
                                        }
                                        else if ((ulong)VallaliaSQLValues.GetInt(RdrErf, fldGKtoint) == zwischenSpeicherMandant)
                                        {
                                            blnAH = false;
                                        }
                                        else if ((ulong)VallaliaSQLValues.GetInt(RdrErf, fldSkontoKonto) == zwischenSpeicherMandant)
                                        {
                                            blnAH = oposNichtErstellen;
                                        }
                                        else if ((ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint) == zwischenSpeicherMandant)
                                        {
                                            blnAH = steuerSkotoVertauscht;
                                        }
                                        else
                                        {
                                            blnAF = false;
                                        }

                                        // blnAH true books UmbGKonto against UmbKonto; false books
                                        // UmbKonto against UmbGKonto.
                                        if (blnAF)
                                        {
                                            if (blnAH)
                                            {
                                                erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbKto);
                                                erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                            }
                                            else
                                            {
                                                erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbKto);
                                                erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                            }
                                            AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.UMBUCHUNG, datum, belegnr, belegNr2,
                                                ErfTxt, zeitraum, SteuerSchlüssel, Steuerprozent, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                                AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                                , kzHerkunft);


                                            erfKonto = 0;
                                            erfGKonto = 0;
                                            // Transfer tax line. It pairs Steuerkonto with
                                            // UmbGKonto when Steuerkonto is set, otherwise
                                            // SkontoSteuerkonto, and blnAH decides which one is on
                                            // the Konto side.
                                            if (us != decimal.Zero)
                                            {
                                                erfBetrag = us;
                                                if (VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint) > 0)
                                                {
                                                    if (blnAH)
                                                    {
                                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);

                                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                                    }
                                                    else
                                                    {
                                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);

                                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSteuerKtoint);
                                                    }
                                                }
                                                else
                                                {
                                                    if (blnAH)
                                                    {
                                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSkontoSteuerKto);

                                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);
                                                    }
                                                    else
                                                    {
                                                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldUmbGKto);

                                                        erfKonto = (ulong)VallaliaSQLValues.GetInt(RdrErf, fldSkontoSteuerKto);
                                                    }
                                                }

                                                AddErfassung(nummer, konten, erfKonto, erfGKonto, nErfKZSH, erfBetrag, bereich, VallaliaErfType.UMBUCHUNG_STEUER, datum, belegnr, belegNr2,
                                                    ErfTxt, zeitraum, 0, 0, VallaliaKontenArt.Undefiniert, VallaliaKontenArt.Undefiniert, KostenstelleULong, KostentraegerULong, HasAnlagen,
                                                    AbstimmKzKommentar, KorrekturKommentar, TextbausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, stbOhneMapping, AbstimmungZrOriginal, Datum2, mandantMUeB, menge, ret, ustNF, 0, brutto
                                                    , kzHerkunft);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Per-account helpers for every account that received at least one line, from all
            // periods.
            return ret;
        }

        /// <summary>
        /// Creates a new Erfassung holding the values shared by both sides of a line. The asset
        /// flag is false and the comment strings are empty, because the basic query does not read
        /// them. AddErfassung sets Gegenkonto, the counter account's kind and the Soll or Haben
        /// amount; each call returns a separate object, so the two sides never share one.
        /// </summary>
        private static Erfassung GetPrototypErfassung(uint Nummer, VallaliaErfBereich nErfBereich, VallaliaErfType nErfType, DateTime Datum, string Belegnummer, string Belegnummer2, string ErfText, uint Zeitraum
   , uint Steuerschluessel, decimal Steuerprozent, ulong Kostenstelle, ulong Kostentraeger, decimal BetragNF, ulong ktoNrSteuerNf, uint kzBrutto, VallaliaSollHaben nKZSH
)
        { 
            return new Erfassung() { Art = nErfType, Belegnummer = Belegnummer, Belegnummer2 = Belegnummer2, Bereich = nErfBereich, Datum = Datum, Nummer = Nummer, Text = ErfText, Zeitraumsnummer = Zeitraum, Steuerprozent = Steuerprozent, Steuerschluessel = Steuerschluessel, Kostenstelle = Kostenstelle, Kostentraeger = Kostentraeger, HasAnlagen = false, AbstimmKzKommentar="", KorrekturKommentar="", TextBausteinSuchname="", BetragNf=BetragNF, KontoNrSteuerNf=ktoNrSteuerNf, KzBrutto=kzBrutto, KzSollHaben=nKZSH};
        }
        /// <summary>
        /// Same as the basic overload, but it copies every extra value read by the extended worker
        /// onto the new entry, including KzSollHaben, Menge and KzHerkunft.
        /// </summary>
        private static Erfassung GetPrototypErfassung(uint Nummer, VallaliaErfBereich nErfBereich, VallaliaErfType nErfType, DateTime Datum, string Belegnummer, string Belegnummer2, string ErfText, uint Zeitraum
            , uint Steuerschluessel, decimal Steuerprozent, ulong Kostenstelle, ulong Kostentraeger, bool HasAnlagen, string AbstimmKzKommentar, string KorrekturKommentar, string TextBausteinSuchname, uint AbstimmNr
            , ulong KorrHerkunft, string KorrPcName, string KorrSbName, DateTime KorrDatum, uint MaxKorrZaehler,int OposZaehler,int BlattnummerKontodruck, bool StBExport,uint AbstimmungZrOriginal, DateTime Datum2
            , VallaliaSollHaben sh,ulong mandantMUeB,decimal menge, decimal BetragNF,ulong ktoNrSteuerNf,uint kzBrutto,int kzHerkunf
            )
        {
            return new Erfassung() { Art = nErfType, Belegnummer = Belegnummer, Belegnummer2 = Belegnummer2, Bereich = nErfBereich, Datum = Datum, Nummer = Nummer, Text = ErfText, Zeitraumsnummer = Zeitraum, Steuerprozent = Steuerprozent, Steuerschluessel = Steuerschluessel, Kostenstelle = Kostenstelle, Kostentraeger = Kostentraeger, HasAnlagen = HasAnlagen, AbstimmKzKommentar = AbstimmKzKommentar, KorrekturKommentar = KorrekturKommentar, TextBausteinSuchname = TextBausteinSuchname, AbstimmNr= AbstimmNr, KorrHerkunft = KorrHerkunft, KorrPCName = KorrPcName, KorrSBName = KorrSbName, KorrDatum = KorrDatum, MaxKorrZaehler = MaxKorrZaehler ,OposZaehler=OposZaehler,BlattnummerKontodruck=BlattnummerKontodruck,StBExport=StBExport,AbstimmungZrOriginal=AbstimmungZrOriginal,Datum2=Datum2,KzSollHaben=sh,MandantMUeB=mandantMUeB,Menge=menge,BetragNf=BetragNF,KontoNrSteuerNf=ktoNrSteuerNf,KzBrutto=kzBrutto,KzHerkunft=kzHerkunf};
        }

        /// <summary>
        /// Files one line under each requested account it touches. The Konto side keeps the
        /// booking's own side and the Gegenkonto side gets the opposite one. An account outside
        /// konten receives nothing, so with an empty list this overload files nothing.
        /// </summary>
        private static void AddErfassung(uint Nummer, List<ulong> konten, ulong erfKonto, ulong erfGKonto, VallaliaSollHaben nKZSH, decimal Betrag, VallaliaErfBereich nErfBereich, VallaliaErfType nErfType, DateTime Datum, string Belegnummer, string Belegnummer2,
            string ErfText, uint Zeitraum, uint Steuerschluessel, decimal Steuerprozent, VallaliaKontenArt nGKtArt, VallaliaKontenArt nKtArt, ulong Kostenstelle, ulong Kostentraeger, Dictionary<ulong, IErfassungen> ret, decimal BetragNf, ulong ktoNrSteuerNf,uint kzBrutto)
        {
            // Konto side: Soll puts the amount into BetragSoll and Haben into BetragHaben, with
            // Gegenkonto and its kind as the counter account.
            if (konten.Contains(erfKonto))
            {
                Erfassung erfNeu = GetPrototypErfassung(Nummer, nErfBereich, nErfType, Datum, Belegnummer, Belegnummer2, ErfText, Zeitraum, Steuerschluessel, Steuerprozent, Kostenstelle, Kostentraeger, BetragNf, ktoNrSteuerNf, kzBrutto, nKZSH);

                // Callers pass only S or H, because rows with any other mark are skipped before a
                // line is built.
                if (nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    erfNeu.Gegenkonto = erfGKonto;
                    erfNeu.Gegenkontenart = nGKtArt;
                    erfNeu.BetragSoll = Betrag;
                }
                else if (nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    erfNeu.Gegenkonto = erfGKonto;
                    erfNeu.Gegenkontenart = nGKtArt;
                    erfNeu.BetragHaben = Betrag;
                }
                IErfassungen erfassListe;
                // The first line for an account creates its helper. Later lines, from any row or
                // period, are added to that same helper.
                if (!ret.TryGetValue(erfKonto, out erfassListe))
                {
                    erfassListe = new ErfassungenHelper(erfKonto);
                    ret.Add(erfKonto, erfassListe);
                }

                // Add keeps the first entry per number, period, area and type. A second line of
                // the same type for the same entry under this account is dropped.
                erfassListe.Add(erfNeu);
            }

            // Gegenkonto side, checked separately from the Konto side, so a line between two
            // requested accounts is filed under both. Example: Soll 100 from 1200 to 8400 gives
            // 1200 a BetragSoll of 100 against 8400, and 8400 a BetragHaben of 100 against 1200.
            if (konten.Contains(erfGKonto))
            {
                Erfassung erfNeu = GetPrototypErfassung(Nummer, nErfBereich, nErfType, Datum, Belegnummer, Belegnummer2, ErfText, Zeitraum, Steuerschluessel, Steuerprozent, Kostenstelle, Kostentraeger, BetragNf, ktoNrSteuerNf, kzBrutto, nKZSH);

                // If Konto equals Gegenkonto, this entry goes into the same helper under the same
                // key and is dropped by Add.
                if (nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    erfNeu.Gegenkonto = erfKonto;
                    erfNeu.Gegenkontenart = nKtArt;
                    erfNeu.BetragHaben = Betrag;
                }
                else if (nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    erfNeu.Gegenkonto = erfKonto;
                    erfNeu.Gegenkontenart = nKtArt;
                    erfNeu.BetragSoll = Betrag;
                }

                IErfassungen erfassListe;
                if (!ret.TryGetValue(erfGKonto, out erfassListe))
                {
                    erfassListe = new ErfassungenHelper(erfGKonto);
                    ret.Add(erfGKonto, erfassListe);
                }

                erfassListe.Add(erfNeu);
            }
        }

        /// <summary>
        /// Files lines like the basic overload, but also handles an empty account list. In that
        /// case each line is filed exactly once, under a single account chosen by the booking side.
        /// </summary>
        private static void AddErfassung(uint Nummer, List<ulong> konten, ulong erfKonto, ulong erfGKonto, VallaliaSollHaben nKZSH, decimal Betrag, VallaliaErfBereich nErfBereich, VallaliaErfType nErfType, DateTime Datum, string Belegnummer, string Belegnummer2,
            string ErfText, uint Zeitraum, uint Steuerschluessel, decimal Steuerprozent, VallaliaKontenArt nGKtArt, VallaliaKontenArt nKtArt, ulong Kostenstelle, ulong Kostentraeger, bool HasAnlagen
            , string AbstimmKzKommentar,string KorrekturKommentar,string TextBausteinSuchname,uint AbstimmNr,ulong KorrHerkunft,string KorrPcName,string KorrSbName,DateTime KorrDatum,uint MaxKorrZaehler,int OposZaehler, int BlattnummerKontodruck, bool StBExport, uint AbstimmungZrOriginal,DateTime Datum2, ulong mandantMUeB, decimal menge,Dictionary<ulong, IErfassungen> ret, decimal BetragNf, ulong ktoNrSteuerNf, uint kzBrutto,int kzHerkunft)
        {
            // Konto side, with the same mapping as the basic overload: the booking's own side, and
            // Gegenkonto as the counter account.
            if (konten.Contains(erfKonto))
            {
                Erfassung erfNeu = GetPrototypErfassung(Nummer, nErfBereich, nErfType, Datum, Belegnummer, Belegnummer2, ErfText, Zeitraum, Steuerschluessel, Steuerprozent, Kostenstelle, Kostentraeger, HasAnlagen, AbstimmKzKommentar, KorrekturKommentar, TextBausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler,OposZaehler,BlattnummerKontodruck, StBExport, AbstimmungZrOriginal, Datum2, nKZSH, mandantMUeB, menge, BetragNf, ktoNrSteuerNf, kzBrutto, kzHerkunft);

                if (nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    erfNeu.Gegenkonto = erfGKonto;
                    erfNeu.Gegenkontenart = nGKtArt;

                    erfNeu.BetragSoll = Betrag;
                }
                else if (nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    erfNeu.Gegenkonto = erfGKonto;
                    erfNeu.Gegenkontenart = nGKtArt;
                    erfNeu.BetragHaben = Betrag;
                }



                IErfassungen erfassListe;
                if (!ret.TryGetValue(erfKonto, out erfassListe))
                {
                    erfassListe = new ErfassungenHelper(erfKonto);
                    ret.Add(erfKonto, erfassListe);
                }

                erfassListe.Add(erfNeu);
            }

            if (konten.Contains(erfGKonto))
            {
                Erfassung erfNeu = GetPrototypErfassung(Nummer, nErfBereich, nErfType, Datum, Belegnummer, Belegnummer2, ErfText, Zeitraum, Steuerschluessel, Steuerprozent, Kostenstelle, Kostentraeger, HasAnlagen, AbstimmKzKommentar, KorrekturKommentar, TextBausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, StBExport, AbstimmungZrOriginal,Datum2, nKZSH, mandantMUeB, menge, BetragNf, ktoNrSteuerNf, kzBrutto, kzHerkunft);

                // The Gegenkonto side tests Haben first, but maps the same way as the basic
                // overload: the amount goes on the opposite side, with Konto as the counter
                // account.
                if (nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    erfNeu.Gegenkonto = erfKonto;
                    erfNeu.Gegenkontenart = nKtArt;
                    erfNeu.BetragSoll = Betrag;
                }
                else if (nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    erfNeu.Gegenkonto = erfKonto;
                    erfNeu.Gegenkontenart = nKtArt;
                    erfNeu.BetragHaben = Betrag;
                }

                IErfassungen erfassListe;
                if (!ret.TryGetValue(erfGKonto, out erfassListe))
                {
                    erfassListe = new ErfassungenHelper(erfGKonto);
                    ret.Add(erfGKonto, erfassListe);
                }

                erfassListe.Add(erfNeu);
            }
            if (konten.Count == 0) //Beim Erfassungslauf werden alle Erfassungen übernommen
            {
                Erfassung erfNeu = GetPrototypErfassung(Nummer, nErfBereich, nErfType, Datum, Belegnummer, Belegnummer2, ErfText, Zeitraum, Steuerschluessel, Steuerprozent, Kostenstelle, Kostentraeger, HasAnlagen, AbstimmKzKommentar, KorrekturKommentar, TextBausteinSuchname, AbstimmNr, KorrHerkunft, KorrPcName, KorrSbName, KorrDatum, MaxKorrZaehler, OposZaehler, BlattnummerKontodruck, StBExport, AbstimmungZrOriginal, Datum2, nKZSH, mandantMUeB, menge, BetragNf, ktoNrSteuerNf, kzBrutto, kzHerkunft);
                // For Soll the line is filed under Konto, with Gegenkonto as counter account and
                // BetragSoll. For Haben it is filed under Gegenkonto, with Konto as counter
                // account, Konto's kind and BetragHaben. Example: Haben 100 from 1200 to 8400 is
                // filed once under 8400, with Gegenkonto 1200 and BetragHaben 100.
                ulong konkenkreisKonto = erfKonto;

                if (nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    erfNeu.Gegenkonto = erfKonto;
                    konkenkreisKonto = erfGKonto;
                    erfNeu.Gegenkontenart = nKtArt;
                    erfNeu.BetragHaben = Betrag;
                }
                else if (nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    erfNeu.Gegenkonto = erfGKonto;
                    erfNeu.Gegenkontenart = nGKtArt;
                    erfNeu.BetragSoll = Betrag;
                }
                IErfassungen erfassListe;
                if (!ret.TryGetValue(konkenkreisKonto, out erfassListe))
                {
                    erfassListe = new ErfassungenHelper(konkenkreisKonto);
                    ret.Add(konkenkreisKonto, erfassListe);
                }

                erfassListe.Add(erfNeu);
            }
        }

        /// <summary>
        /// Builds the WHERE clause for one branch of the period union. Dates are placed into the
        /// text as literals through DateToSQL, and lists through JoinCollection, both formatted for
        /// the connection's server type. It returns an empty string when neither an account list
        /// nor an applicable entry-number list exists. The branch then reads the whole table, with
        /// no date limit.
        /// </summary>
        private static string GetErfSQLWhere(VallaliaDbConnection mandRew, List<ulong> konten, DateTime von, DateTime bis, uint nAnzahlBilanzErfassungen, List<ulong> erfassungsNummern, uint buchungsArt, bool combinedLists)
        {
            string SQL = "";
            string erfNrBWhere = "";

            if (konten.Count > 0)
            {

                string selectedAccounts = VallaliaDbUtils.JoinCollection(konten, mandRew.ServerType);

                // The KzHerkunft/Gegenkonto condition is added only when nAnzahlBilanzErfassungen
                // is positive and buchungsArt is Handelsbilanz or Steuerbilanz. Balance-table
                // branches pass 1 here; the Fibu branch passes the record count of the balance
                // table.
                if (nAnzahlBilanzErfassungen > 0)
                {
                    if (buchungsArt == (uint)Buchungsarten.Handelsbilanz || buchungsArt == (uint)Buchungsarten.Steuerbilanz)
                    {
                        erfNrBWhere = @" (NOT KzHerkunft=99 OR Gegenkonto=-1) AND";
                    }
                }

                SQL = " WHERE " + erfNrBWhere + @" (Datum1 BETWEEN " + VallaliaDbUtils.DateToSQL(von, mandRew.ServerType) + " AND " + VallaliaDbUtils.DateToSQL(bis, mandRew.ServerType) + ") ";
                SQL += @"AND (";
                // An entry matches if any of its thirteen account columns holds a requested
                // account. Rows that touch an account only through a tax, discount, collective or
                // transfer column are read too, and AddErfassung then files the lines that fall on
                // that account.
                SQL += @"Konto IN(" + selectedAccounts + ") OR Gegenkonto IN(" + selectedAccounts + ") OR KontoSammelkonto IN(" + selectedAccounts + ") OR GegenkontoSammelkonto IN(" + selectedAccounts + ")";
                SQL += @" OR SkontoKonto IN(" + selectedAccounts + @") OR SkontoSteuerkonto IN(" + selectedAccounts + ")";
                SQL += @" OR Steuerkonto IN(" + selectedAccounts + ") OR SteuerkontoF IN(" + selectedAccounts + ") OR SteuerkontoNF IN(" + selectedAccounts + ")";
                SQL += @" OR SteuerkontoUSTEG IN(" + selectedAccounts + ") OR SteuerkontoVSTEG IN(" + selectedAccounts + ")";
                SQL += @" OR UmbKonto IN(" + selectedAccounts + ") OR UmbGKonto IN(" + selectedAccounts + ")";
                SQL += ")";
            }

            // The number filter applies only with combinedLists or when no accounts are given.
            // With an account list and combinedLists false, the numbers are ignored.
            if (erfassungsNummern != null)
            {
                if (combinedLists || konten.Count == 0)
                {
                    string selectedNumbers = VallaliaDbUtils.JoinCollection(erfassungsNummern, mandRew.ServerType);

                    if (nAnzahlBilanzErfassungen > 0)
                    {
                        if (buchungsArt == (uint)Buchungsarten.Handelsbilanz || buchungsArt == (uint)Buchungsarten.Steuerbilanz)
                        {
                            erfNrBWhere = @" (NOT KzHerkunft=99 OR Gegenkonto=-1) AND";
                        }
                    }

                    // Without an account clause, this starts the WHERE. Otherwise it appends a
                    // second date condition (repeating the KzHerkunft condition if set), and the
                    // number list is ANDed with the account clause. Example: accounts given,
                    // numbers 5 and 6, combinedLists true gives WHERE (dates) AND (accounts) AND
                    // (dates) AND (Erfassungsnummer IN(5,6)).
                    if (string.IsNullOrEmpty(SQL))
                    {
                        SQL = " WHERE " + erfNrBWhere + @" (Datum1 BETWEEN " + VallaliaDbUtils.DateToSQL(von, mandRew.ServerType) + " AND " + VallaliaDbUtils.DateToSQL(bis, mandRew.ServerType) + ") ";
                    }
                    else
                    {
                        SQL += " AND " + erfNrBWhere + @" (Datum1 BETWEEN " + VallaliaDbUtils.DateToSQL(von, mandRew.ServerType) + " AND " + VallaliaDbUtils.DateToSQL(bis, mandRew.ServerType) + ") ";
                    }


                    SQL += @"AND (";
                    SQL += @"Erfassungsnummer IN(" + selectedNumbers + @") ";
                    SQL += ")";
                }
            }


            return SQL;
        }

        /// <summary>
        /// Builds the basic worker's query for one period. It is a UNION ALL of that period's entry
        /// tables, each tagged with a constant Typ: 1 Erfassungen, 2 ErfassungenBilanz, 3
        /// ErfassungenBilanzJVZ, 4 ErfassungenBilanzST. Two LEFT JOINs against a union of
        /// Sachkonten (1), Debitoren (2) and Kreditoren (3) then add KTyp and KArt for Konto, and
        /// GKTyp and GKArt for Gegenkonto. An empty string comes back when the base table of the
        /// chosen mode is missing.
        /// </summary>
        private static string GetErfSQL(VallaliaDbConnection mandRew, List<ulong> konten, DateTime von, DateTime bis, uint nZR, bool nurUmbuchungen)
        {

            string SQL = "";
            string SQL0 = "";
            // Table names use the padded period: period 12 becomes 0012, so the Fibu table is
            // Erfassungen0012.
            string zr = nZR.ToString("0000");

            SQL = "SELECT C.*,D.GKTyp,D.GKArt FROM(";
            SQL += "SELECT A.*,B.KTyp,B.KArt FROM(";

            // With nurUmbuchungen only the balance tables are read. The Fibu table is left out,
            // and ErfassungenBilanz must exist or the period is skipped.
            if (nurUmbuchungen)
            {
                if (!VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanz" + zr))
                    return "";

                SQL0 = "SELECT " + erfSQLColumns;
                SQL0 += ",2 AS Typ FROM ErfassungenBilanz" + zr;
                // Every branch here passes 1 as the balance count, 0 as buchungsArt and no number
                // list, so only the date and account conditions apply.
                SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, 0, false);

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzJVZ" + zr))
                {
                    SQL0 += " UNION ALL SELECT " + erfSQLColumns;
                    SQL0 += " ,3 AS Typ FROM ErfassungenBilanzJVZ" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, 0, false);
                }

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzST" + zr))
                {
                    SQL0 += " UNION ALL SELECT " + erfSQLColumns;
                    SQL0 += " ,4 AS Typ FROM ErfassungenBilanzST" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, 0, false);
                }
            }
            else
            {
                if (!VallaliaDbUtils.IsTableInDatabase(mandRew, "Erfassungen" + zr))
                    return "";

                const string erfSqlColumns =
                    "Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben," +
                    "Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag," +
                    "UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto," +
                    "SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag," +
                    "Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag," +
                    "Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG," +
                    "SkontoSteuerProzent,Kostenstelle,Kostenträger,BlattnummerKontendruck,StBExport,Datum2,MandantMUeB,Menge,KZHerkunft";

                // The record count of ErfassungenBilanz is passed to the Fibu branch's WHERE
                // builder, and it also decides whether the Bilanz branch is added at all.
                uint AnzahlBilanzbuchungen = VallaliaDbUtils.RecordCount(mandRew, "ErfassungenBilanz" + zr);

                SQL0 = "SELECT " + erfSqlColumns +
                ",1 AS Typ FROM Erfassungen" + zr;
                SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, AnzahlBilanzbuchungen, null, 0, false);

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanz" + zr) && AnzahlBilanzbuchungen > 0)
                {
                    SQL0 += " UNION ALL SELECT " + erfSqlColumns +
                        " ,2 AS Typ FROM ErfassungenBilanz" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, 0, false);

                }

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzJVZ" + zr))
                {
                    SQL0 += " UNION ALL SELECT " + erfSqlColumns +
                        " ,3 AS Typ FROM ErfassungenBilanzJVZ" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, 0, false);
                }

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzST" + zr))
                {
                    SQL0 += " UNION ALL SELECT " + erfSqlColumns +
                        " ,4 AS Typ FROM ErfassungenBilanzST" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, 0, false);


                }
            }

            // The derived table A is joined to the account master data on Konto, and the result C
            // is joined again on Gegenkonto. An account not in any of the three master tables gets
            // NULL kinds.
            SQL += SQL0;
            SQL += ") AS A LEFT JOIN ";
            SQL += "(SELECT Debitorennummer AS Nr, Kontobezeichnung AS Name, 2 AS KTyp, '' AS KArt FROM Debitoren UNION ALL ";
            SQL += "SELECT Kreditorennummer AS Nr, Kontobezeichnung AS Name, 3 AS KTyp, '' AS KArt FROM Kreditoren UNION ALL ";
            SQL += "SELECT Kontonummer AS Nr, KontobezeichnungFibu AS Name, 1 AS KTyp, Kontenart AS KArt FROM Sachkonten) ";
            SQL += "AS B ON A.Konto = B.Nr";
            SQL += ") AS C LEFT JOIN ";
            SQL += "(SELECT Debitorennummer AS Nr, Kontobezeichnung AS Name, 2 AS GkTyp, '' AS GkArt FROM Debitoren UNION ALL ";
            SQL += "SELECT Kreditorennummer AS Nr, Kontobezeichnung AS Name, 3 AS GkTyp, '' AS GkArt FROM Kreditoren UNION ALL ";
            SQL += "SELECT Kontonummer AS Nr, KontobezeichnungFibu AS Name, 1 AS GkTyp, Kontenart AS GkArt FROM Sachkonten) ";
            SQL += "AS D ON C.Gegenkonto = D.Nr";
            // Rows are sorted by fiscal year, Typ, date and number before the worker reads them.
            SQL += " ORDER BY Wirtschaftsjahr, Typ, Datum1,Erfassungsnummer";

            return SQL;
        }

        /// <summary>
        /// Builds the extended worker's query for one period. Each Fibu and balance branch adds the
        /// constants BuchungsArt (1 Fibu, 3 Bilanz, 5 ST, 4 JVZ) and Quelle (0, 1, 2, -1). Eight
        /// nested LEFT JOINs add account kinds, asset counts, reconciliation data, the first
        /// correction record, the text-module name, the highest correction counter and the
        /// open-item count. After the two account joins, every join matches on the entry number
        /// plus BuchungsArt or Quelle, so the same number in different tables gets its own data.
        /// </summary>
        private static string GetErfSQL(VallaliaDbConnection mandRew, List<ulong> konten, DateTime von, DateTime bis, uint nZR, bool nurUmbuchungen, uint buchungsArt, List<ulong> erfassungsNummern, bool combinedLists, bool strictCheckForBuchungsArt)
        {
            string SQL = "";
            string SQL0 = "";
            string zr = nZR.ToString("0000");

            // These opening SELECTs are closed one by one after the union. Each layer adds its
            // joined columns to everything beneath it, ending with anzahlOpos in the outermost
            // one.
            SQL = "Select J.*,anzahlOpos from (";
            SQL += "Select I.*,MaxErfNummer.MaxZ from (";
            SQL += "Select H.*,ErfTextbausteine.TextBausteinSuchname from (";
            SQL += "Select G.*,ErfKorrektur.Nummer,ErfKorrektur.KorrekturKommentar,ErfKorrektur.KorDatum,ErfKorrektur.KorPcName,ErfKorrektur.KorSbName,ErfKorrektur.Herkunft from (";
            SQL += "SELECT F.*, ErfAbstimmKz.Kommentar,ANr as AbstimmNr,ZROriginal FROM(";
            SQL += "Select E.*, Anlagen.anzahlAnlagen FROM(";
            SQL += "SELECT C.*,D.GKTyp,D.GKArt FROM(";
            SQL += "SELECT A.*,B.KTyp,B.KArt FROM(";

            if (nurUmbuchungen)
            {
                if (!VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanz" + zr))
                    return "";

                SQL0 = "SELECT " + erfSQLColumns;
                SQL0 += ",2 AS Typ FROM ErfassungenBilanz" + zr;
                SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, buchungsArt, combinedLists);

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzJVZ" + zr))
                {
                    SQL0 += " UNION ALL SELECT " + erfSQLColumns;
                    SQL0 += " ,3 AS Typ FROM ErfassungenBilanzJVZ" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, buchungsArt, combinedLists);
                }

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzST" + zr))
                {
                    SQL0 += " UNION ALL SELECT " + erfSQLColumns;
                    SQL0 += " ,4 AS Typ FROM ErfassungenBilanzST" + zr;
                    SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, null, buchungsArt, combinedLists);
                }
            }
            else
            {
                if (!VallaliaDbUtils.IsTableInDatabase(mandRew, "Erfassungen" + zr))
                    return "";


                // Only the Fibu branch receives the record count of the balance table for the
                // KzHerkunft rule. Each balance branch passes 1.
                uint AnzahlBilanzbuchungen = VallaliaDbUtils.RecordCount(mandRew, "ErfassungenBilanz" + zr);

                // The Fibu branch is always part of the union. Unlike the balance branches, it
                // gets both the account and the number filters with the real balance count.
                SQL0 = "SELECT " + erfSQLColumns + " ,1 AS Typ, 1 as BuchungsArt,0 as Quelle FROM Erfassungen" + zr;
                SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, AnzahlBilanzbuchungen, erfassungsNummern, buchungsArt, combinedLists);

                //Anzahl bilanzerfasungen > 0 fehlt in der Fibu Selektion
                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanz" + zr))
                {
                    // With strictCheckForBuchungsArt, each balance table is added only when
                    // buchungsArt names it: Handelsbilanz for ErfassungenBilanz, Steuerbilanz for
                    // ErfassungenBilanzST, BilanzJvz for ErfassungenBilanzJVZ. Unlike the basic
                    // query, ErfassungenBilanz is added here even when it has no records.
                    if (!strictCheckForBuchungsArt || buchungsArt == (uint)Buchungsarten.Handelsbilanz)
                    {
                        SQL0 += " UNION ALL SELECT " + erfSQLColumns +
                                              " ,2 AS Typ, 3 as BuchungsArt,1 as Quelle FROM ErfassungenBilanz" + zr;
                        SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, erfassungsNummern, buchungsArt, combinedLists);
                    }

                }

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzST" + zr))
                {
                    if (!strictCheckForBuchungsArt || buchungsArt == (uint)Buchungsarten.Steuerbilanz)
                    {
                        SQL0 += " UNION ALL SELECT " + erfSQLColumns +
                            " ,4 AS Typ, 5 as BuchungsArt,2 as Quelle FROM ErfassungenBilanzST" + zr;
                        SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, erfassungsNummern, buchungsArt, combinedLists);
                    }


                }

                if (VallaliaDbUtils.IsTableInDatabase(mandRew, "ErfassungenBilanzJVZ" + zr))
                {
                    if (!strictCheckForBuchungsArt || buchungsArt == (uint)Buchungsarten.BilanzJvz)
                    {
                        SQL0 += " UNION ALL SELECT " + erfSQLColumns +
                            " ,3 AS Typ, 4 as BuchungsArt,-1 as Quelle FROM ErfassungenBilanzJVZ" + zr;
                        SQL0 += GetErfSQLWhere(mandRew, konten, von, bis, 1, erfassungsNummern, buchungsArt, combinedLists);
                    }

                }
            }

            // The inner union is wrapped in the same two account-kind joins as the basic query,
            // before the extra layers are added.
            SQL += SQL0;
            SQL += ") AS A LEFT JOIN ";
            SQL += "(SELECT Debitorennummer AS Nr, Kontobezeichnung AS Name, 2 AS KTyp, '' AS KArt FROM Debitoren UNION ALL ";
            SQL += "SELECT Kreditorennummer AS Nr, Kontobezeichnung AS Name, 3 AS KTyp, '' AS KArt FROM Kreditoren UNION ALL ";
            SQL += "SELECT Kontonummer AS Nr, KontobezeichnungFibu AS Name, 1 AS KTyp, Kontenart AS KArt FROM Sachkonten) ";
            SQL += "AS B ON A.Konto = B.Nr";
            SQL += ") AS C LEFT JOIN ";
            SQL += "(SELECT Debitorennummer AS Nr, Kontobezeichnung AS Name, 2 AS GkTyp, '' AS GkArt FROM Debitoren UNION ALL ";
            SQL += "SELECT Kreditorennummer AS Nr, Kontobezeichnung AS Name, 3 AS GkTyp, '' AS GkArt FROM Kreditoren UNION ALL ";
            SQL += "SELECT Kontonummer AS Nr, KontobezeichnungFibu AS Name, 1 AS GkTyp, Kontenart AS GkArt FROM Sachkonten) ";
            SQL += "AS D ON C.Gegenkonto = D.Nr";
            SQL += " ORDER BY Wirtschaftsjahr, Typ, Datum1,Erfassungsnummer";
            SQL += ") as E LEFT JOIN";
            // With an account list, assets are counted only where their Kontonummer or Gegenkonto
            // is requested. Without one, every asset of the period is counted per entry number and
            // BuchungsArt. The period goes into the text unpadded: 12, not 0012.
            if (konten.Count > 0)
            {
                SQL += "(Select count(ID)  as anzahlAnlagen, Erfassungsnummer,Buchungsart from Anlagen where ZR="+nZR.ToString()+" and (Kontonummer in (" + VallaliaDbUtils.JoinCollection(konten, mandRew.ServerType) + ") OR Gegenkonto in (" + VallaliaDbUtils.JoinCollection(konten, mandRew.ServerType) + ")) group by Anlagen.Erfassungsnummer,Buchungsart) as Anlagen On (e.Erfassungsnummer=Anlagen.Erfassungsnummer) and (E.BuchungsArt=Anlagen.Buchungsart)";
                SQL += ") as F LEFT JOIN";
            }
            else
            {
                SQL += "(Select count(ID)  as anzahlAnlagen, Erfassungsnummer,Buchungsart from Anlagen where ZR=" + nZR.ToString() + " group by Anlagen.Erfassungsnummer,Buchungsart) as Anlagen On (e.Erfassungsnummer=Anlagen.Erfassungsnummer) and (E.BuchungsArt=Anlagen.Buchungsart)";
                SQL += ") as F LEFT JOIN";
            }

            // With an account list, the reconciliation rows of this period are united with rows
            // recorded under another period whose ZRAbweichend is this one. ANr is the highest Nr
            // per entry, comment and area. ZROriginal is 0 for this period's own rows and the
            // recording period for the others. Several comments for one entry give several joined
            // rows, and the helper's key keeps only the first line of each resulting duplicate.
            if (konten.Count>0)
            {
                SQL += "(";
                SQL += "Select ErfNr,Kommentar,max(Nr) as ANr,Bereich,erfassungenabstimmkz.ZR,0 as ZROriginal from erfassungenabstimmkz  where ZR=" + nZR.ToString() + " and Konto in (" + VallaliaDbUtils.JoinCollection(konten, mandRew.ServerType) + ") group by erfnr,kommentar,Bereich,ZR ";
                SQL += "UNION";
                SQL += " Select ErfNr,Kommentar,max(Nr) as ANr,Bereich,erfassungenabstimmkzabwzr.ZRAbweichend,erfassungenabstimmkzabwzr.ZR as ZROriginal  from erfassungenabstimmkzabwzr  where ZRAbweichend=" + nZR.ToString() + " and Konto in (" + VallaliaDbUtils.JoinCollection(konten, mandRew.ServerType) + ") group by erfnr,kommentar,Bereich,ZRAbweichend,ZR";
                SQL += ")";
                SQL += "AS ErfAbstimmKz ON (f.Erfassungsnummer=ErfAbstimmKz.ErfNr) and (F.BuchungsArt=ErfAbstimmKz.Bereich)";
            }
            else
            {
                // Without an account list, ANr and ZROriginal are both 0, so lines read this way
                // carry no reconciliation number or original period.
                SQL += "(Select Distinct ErfNr,Kommentar,0 as ANr,Bereich,0 as ZROriginal from erfassungenabstimmkz  where ZR=" + nZR.ToString() + " group by erfnr,kommentar,Bereich) AS ErfAbstimmKz ON (f.Erfassungsnummer=ErfAbstimmKz.ErfNr) and (F.BuchungsArt=ErfAbstimmKz.Bereich)";
            }
            SQL += ") as G LEFT JOIN";
            // Only the correction record with zaehler 0 supplies the correction comment, date, PC
            // name, user name and origin.
            SQL += "(Select Nummer,Kommentar as KorrekturKommentar,KorDatum,KorPcName,KorSbName,Herkunft,Buchungsart from ErfassungenKorrektur where Zeitraum =" + nZR.ToString() + " and zaehler =0) AS ErfKorrektur ON (g.Erfassungsnummer=ErfKorrektur.Nummer) and (ErfKorrektur.Buchungsart=G.BuchungsArt)";
            SQL += ") as H LEFT JOIN";
            SQL += "(Select ErfNr,Suchname as TextBausteinSuchname,Buchungsart  from erfassungentextbaustein where ZrNr =" + nZR.ToString() + " ) AS ErfTextbausteine ON (h.Erfassungsnummer=ErfTextbausteine.ErfNr) and (H.BuchungsArt=ErfTextbausteine.Buchungsart)";
            SQL += ") as I LEFT JOIN";
            // MaxZ is the highest correction counter per entry number and BuchungsArt in this
            // period.
            SQL += "(Select Nummer,max(Zaehler) as MaxZ,Buchungsart from ErfassungenKorrektur where Zeitraum = " + nZR.ToString() + " group by Nummer ,Buchungsart)as MaxErfNummer  ON (I.Erfassungsnummer=MaxErfNummer.Nummer) and (I.BuchungsArt=MaxErfNummer.Buchungsart)";
            SQL += ") as J LEFT JOIN";
            // anzahlOpos counts the open items per entry number and Quelle in this period. The
            // match uses the Quelle constant each union branch adds.
            SQL += "(Select count(*) as anzahlOpos,Erfassungsnummer,Quelle from OffenePosten where Zeitraumsnummer = " + nZR.ToString() + " group by Erfassungsnummer,Quelle) as OposZaehler  ON (J.Erfassungsnummer=OposZaehler.Erfassungsnummer) and (OposZaehler.Quelle=J.Quelle)";


            return SQL;
        }

        #endregion

        /// <summary>
        /// One account's entries, keyed by entry number, period, area and line type.
        /// </summary>
        private class ErfassungenHelper : IErfassungen
        {
            /// <summary>
            /// The account number this collection was created for; it is set once in the
            /// constructor.
            /// </summary>
            readonly ulong kontoNr;
            /// <summary>
            /// The key makes each combination of number, period, area and type appear at most once
            /// per account.
            /// </summary>
            readonly Dictionary<ErfIdx, IErfassung> ht;

            public ErfassungenHelper(ulong kontoNr)
            {
                this.kontoNr = kontoNr;
                ht = new Dictionary<ErfIdx, IErfassung>();
            }

            #region IErfassungen Member

            /// <summary>
            /// Enumerates the stored entries as untyped objects; GetErfassung casts each one to
            /// IErfassung in its foreach.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                return ht.Values.GetEnumerator();
            }

            public int Count()
            {
                return ht.Count;
            }

            /// <summary>
            /// Adding an entry whose key already exists is ignored without an error, so the first
            /// line added under a key stays.
            /// </summary>
            public void Add(IErfassung item)
            {
                ErfIdx key = new ErfIdx(item.Nummer, item.Zeitraumsnummer, item.Bereich, item.Art);
                if (!ht.ContainsKey(key))
                    ht.Add(key, item);
            }

            /// <summary>
            /// Removing a key that is not present does nothing.
            /// </summary>
            public void Remove(ErfIdx key)
            {
                ht.Remove(key);
            }

            /// <summary>
            /// Returns null for an unknown key instead of throwing, as the Dictionary indexer
            /// would.
            /// </summary>
            public IErfassung Item(ErfIdx key)
            {
                if (ht.ContainsKey(key))
                    return ht[key];

                return null;
            }

            /// <summary>
            /// Collects every line type of one entry number, area and period. Returns null when the
            /// collection is empty, and an empty dictionary when the collection has entries but
            /// none match. The rebuilt keys are equal to the stored ones, so Add never meets a
            /// duplicate key here.
            /// </summary>
            public Dictionary<ErfIdx, IErfassung> GetErfassung(uint Nummer, VallaliaErfBereich erfBereich, uint Zeitraum)
            {
                if (ht.Count > 0)
                {
                    ErfIdx erfIdx;
                    Dictionary<ErfIdx, IErfassung> ret = new Dictionary<ErfIdx, IErfassung>();
                    foreach (IErfassung erf in this)
                    {
                        if (erf.Nummer == Nummer && erf.Bereich == erfBereich && erf.Zeitraumsnummer == Zeitraum)
                        {
                            erfIdx = new ErfIdx(Nummer, Zeitraum, erfBereich, erf.Art);
                            ret.Add(erfIdx, erf);
                        }
                    }

                    return ret;
                }

                return null;
            }
            #endregion
        }
    }
}
