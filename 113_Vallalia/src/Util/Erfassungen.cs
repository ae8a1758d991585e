/*
 * Loads, for one client, one account number and an inclusive date range, every posting line that
 * touches that account, and keeps the lines in a dictionary exposed through IErfassungen. Reading
 * starts in a constructor: Einlesen first finds the period numbers whose fiscal year overlaps the
 * range, then builds one query per period with getErfSQL and walks its rows. Each source row is
 * split into up to ten partial lines (net amount, collective accounts, taxes, Skonto, Umbuchung),
 * and each line has its own pair of accounts. addErfassung keeps only the lines where the
 * requested account is on one side and files the amount as Soll or Haben from that account's point
 * of view. Keys combine number, period, area and line type, so a key must not repeat.
 */
using System.Collections;
using System.Data.Common;
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Vallalia.Data;
using Vallalia.Config;
using Vallalia.Fibu;

namespace Vallalia.Util
{
    /// <summary>
    /// ClassInterfaceType.None means COM generates no class interface, so COM clients reach
    /// instances only through the implemented IErfassungen interface. The fixed Guid keeps the COM
    /// class identity stable.
    /// </summary>
    [Guid("819402CB-C75C-4f5e-971A-F83FB1CFD628"), ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    class Erfassungen : IErfassungen
    {
        /// <summary>
        /// Holds the loaded lines. The key is built from Nummer, Zeitraumsnummer, Bereich and Art
        /// (line type), so one source row can store several lines as long as their types differ.
        /// </summary>
        private readonly Dictionary<ErfIdx, IErfassung> ht;
        /// <summary>
        /// Lower bound of the date filter. The reading constructors keep it at or below m_Bis by
        /// swapping the two dates.
        /// </summary>
        private readonly DateTime m_Von;
        /// <summary>
        /// Upper bound of the date filter. It is inclusive, because both the period lookup and the
        /// posting filter use SQL BETWEEN.
        /// </summary>
        private readonly DateTime m_Bis;
        /// <summary>
        /// Account that every stored line must have on its Konto or Gegenkonto side. It is also
        /// written as a literal into every posting filter.
        /// </summary>
        private readonly UInt64 m_KontoNr;
        /// <summary>
        /// Client number. A value of 0 makes Einlesen return at once, so the collection stays
        /// empty.
        /// </summary>
        private readonly UInt32 m_MandantenNr;
        /// <summary>
        /// When set, getErfSQL reads only the ErfassungenBilanz and ErfassungenBilanzJVZ tables of
        /// a period, not the Erfassungen table.
        /// </summary>
        private readonly bool m_bNurUmbuchungen;

        /// <summary>
        /// The same column list that each subquery in getErfSQL selects before it appends its
        /// constant Typ column.
        /// </summary>
        private const string erfSQLColumns = "Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben,Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag,UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto,SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag,Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag,Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG,SkontoSteuerProzent";


        #region Konstruktoren

        /// <summary>
        /// Gives an empty collection with zero dates, account 0 and client 0. The reading
        /// constructors chain to it so that the dictionary exists before Einlesen fills it.
        /// </summary>
        public Erfassungen() : base()
        {
            m_Von = new DateTime(0);
            m_Bis = new DateTime(0);
            m_KontoNr = 0;
            ht = new Dictionary<ErfIdx, IErfassung>();
            m_MandantenNr = 0;
        }


        /// <summary>
        /// Reads through a connection the caller already holds, with the Nur-Umbuchungen switch
        /// off. The connection is not disposed here.
        /// </summary>
        public Erfassungen(VallaliaDbConnection con, UInt32 MandantenNr, UInt64 Kontonummer, DateTime dtVon, DateTime dtBis) :
            this(con, MandantenNr, Kontonummer, dtVon, dtBis, false)
        {
        }

        /// <summary>
        /// Normalises the date order and stores the filters before Einlesen runs, because both the
        /// period lookup and the SQL builders read these fields.
        /// </summary>
        public Erfassungen(VallaliaDbConnection con, UInt32 MandantenNr, UInt64 Kontonummer,
                                         DateTime dtVon, DateTime dtBis, bool bNurUmbuchungen) : this()
        {
            m_Von = dtVon;
            m_Bis = dtBis;
            // Swaps reversed bounds, so a range passed as end, start gives the same result as
            // start, end.
            if (m_Von > m_Bis)
            {
                DateTime d = m_Von;
                m_Von = m_Bis;
                m_Bis = d;
            }
            m_KontoNr = Kontonummer;
            m_MandantenNr = MandantenNr;
            m_bNurUmbuchungen = bNurUmbuchungen;

            // A null connection or client 0 leaves the collection empty without an error.
            Einlesen(con);
        }

        /// <summary>
        /// Forwards to the overload below, with the Nur-Umbuchungen switch off.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.")]
        public Erfassungen(UInt32 MandantenNr, UInt64 Kontonummer, DateTime dtVon, DateTime dtBis) : this(MandantenNr, Kontonummer, dtVon, dtBis, false)
        {
        }

        /// <summary>
        /// Forwards with Winmenue.ZentralesLaufwerk as the laufwerk argument.
        /// </summary>
        [Obsolete("Überladung mit Laufwerk verwenden.")]
        public Erfassungen(UInt32 MandantenNr, UInt64 Kontonummer, DateTime dtVon, DateTime dtBis, bool bNurUmbuchungen) : this(Winmenue.ZentralesLaufwerk, MandantenNr, Kontonummer, dtVon, dtBis, bNurUmbuchungen)
        {
        }

        /// <summary>
        /// Same setup as the connection overload, but Einlesen opens and closes its own connection
        /// for the given laufwerk.
        /// </summary>
        public Erfassungen(string laufwerk, UInt32 MandantenNr, UInt64 Kontonummer,
            DateTime dtVon, DateTime dtBis, bool bNurUmbuchungen) : this()
        {
            m_Von = dtVon;
            m_Bis = dtBis;
            // The same date swap as in the connection overload, so both entry paths see ordered
            // bounds.
            if (m_Von > m_Bis)
            {
                DateTime d = m_Von;
                m_Von = m_Bis;
                m_Bis = d;
            }
            m_KontoNr = Kontonummer;
            m_MandantenNr = MandantenNr;
            m_bNurUmbuchungen = bNurUmbuchungen;

            Einlesen(laufwerk);
        }
        #endregion


        /// <summary>
        /// The using block disposes the connection it opens once reading ends, also when reading
        /// throws.
        /// </summary>
        private void Einlesen(string laufwerk)
        {
            // Opens the connection for the stored client with VallaliaDbTypEnum.Rew. The client
            // number comes from the field, so the constructor must set m_MandantenNr before it
            // calls this.
            using (VallaliaDbConnection con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Rew, m_MandantenNr, true))
            {
                Einlesen(con);
            }
        }



        /// <summary>
        /// Fills ht in two stages: it first collects the period numbers whose fiscal year overlaps
        /// [m_Von, m_Bis], then runs one posting query per period. For each row it derives the
        /// partial lines through addErfassung. It returns early, leaving the collection empty, when
        /// the client is 0, the connection is null, the Zeitraumsdaten table is missing or no
        /// period matches.
        /// </summary>
        private void Einlesen(VallaliaDbConnection con)
        {
            string sql;
            List<UInt32> zeitraums = new List<uint>();

            if (m_MandantenNr == 0) return;
            if (con == null) return;

            if (!VallaliaDbUtils.IsTableInDatabase(con, "Zeitraumsdaten")) return;

            // A period matches if it contains the start date, contains the end date, or lies fully
            // inside the range. These three cases cover every overlap between the range and a
            // fiscal year.
            sql = "SELECT Zeitraumsnummer FROM Zeitraumsdaten WHERE @Dat1 BETWEEN BeginnWirtschaftsjahr AND EndeWirtschaftsjahr";
            sql += " OR @Dat2 BETWEEN BeginnWirtschaftsjahr AND EndeWirtschaftsjahr";
            sql += " OR ( BeginnWirtschaftsjahr BETWEEN @Dat3 AND @Dat4";
            sql += " AND EndeWirtschaftsjahr BETWEEN @Dat5 AND @Dat6)";
            sql += " ORDER BY Zeitraumsnummer";

            // The six parameters fill @Dat1 to @Dat6 in order, so the start and end dates
            // alternate.
            DbDataReader rdr = VallaliaDataConnector.ExecuteReader(con, sql, m_Von, m_Bis, m_Von, m_Bis, m_Von, m_Bis);
            while (rdr.Read())
            {
                int val = VallaliaSQLValues.GetInt(rdr, 0);
                // Period numbers of 0 or less are dropped. The ORDER BY keeps the rest ascending,
                // so the periods are read oldest number first.
                if (val > 0)
                {
                    zeitraums.Add((UInt32)val);
                }
            }
            rdr.Close();

            if (zeitraums.Count == 0) return;

            UInt32 n_erfNummer;
            UInt32 n_ZeitJahr;
            VallaliaErfBereich n_erfBereich;
            string s_SH;
            string s_Belegnummer;
            string s_Belegnummer2;
            string s_ErfText;
            DateTime n_erfDatum;
            decimal d_erfBetrag, d_erfStBetrag, d_erfStBetragEG, d_erfSt2Betrag, d_erfSt2BetragEG;
            decimal d_SkontoBetrag, d_SkontoStBetrag, d_UmbBetrag, d_UmbStBetrag;
            UInt32 n_Stschl, n_KzBrutto;
            decimal d_St;
            VallaliaKontenArt n_ktArt, n_gktArt;
            bool bStNF, bSt, bSt2, bStUStEG, bSkonto, bUmbuch, bBetragNeg;
            bool bGegenKtSoll, bTechnKt, bKteHerkunft, bSkontoHerkunft, bBetragZeile;
            ulong erfKonto, erfGKonto, stKonto1, stKonto2, skKonto, skBasisKonto;
            VallaliaSollHaben erfKzSH;


            // Each period is handled in turn. An empty query string ends the loop, so periods
            // after it are not read.
            for (int n = 0; n < zeitraums.Count; n++)
            {
                sql = getErfSQL(con, zeitraums[n]);
                // getErfSQL returns an empty string only in Nur-Umbuchungen mode, when the period
                // has no ErfassungenBilanz table.
                if (string.IsNullOrEmpty(sql)) break;


                rdr = VallaliaDataConnector.ExecuteReader(con, sql);
                // The finally block closes the reader even when a row conversion or a duplicate
                // key throws. The reader must be closed before the next period's query runs on the
                // same connection.
                try
                {

                // Column ordinals are looked up once per query and then used for every row. Every
                // name here must be a column of the SELECT built by getErfSQL, including the
                // joined KTyp, KArt, GKTyp and GKArt.
                int ordErfNr = rdr.GetOrdinal("Erfassungsnummer");
                int ordWj = rdr.GetOrdinal("Wirtschaftsjahr");
                int ordType = rdr.GetOrdinal("Typ");
                int ordKzSH = rdr.GetOrdinal("KZSollHaben");
                int ordDatum = rdr.GetOrdinal("Datum1");
                int ordBeleg = rdr.GetOrdinal("Belegnummer1");
                int ordBeleg2 = rdr.GetOrdinal("Belegnummer2");
                int ordText = rdr.GetOrdinal("Erfassungstext");
                int ordBetrag = rdr.GetOrdinal("Betrag");
                int ordSTBetrag = rdr.GetOrdinal("SteuerBetrag");
                int ordSTBetragEG = rdr.GetOrdinal("SteuerBetragEG");
                int ordSt2Betrag = rdr.GetOrdinal("SteuerkontoNFBetrag");
                int ordSt2BetragEG = rdr.GetOrdinal("SteuerkontoUSTEGBetrag");
                int ordSkBetrag = rdr.GetOrdinal("SkontokontoBetrag");
                int ordSkStBetrag = rdr.GetOrdinal("SkontoSteuerkontoBetrag");
                int ordUmbBetrag = rdr.GetOrdinal("UmbBetrag");
                int ordUmbStBetrag = rdr.GetOrdinal("UmbBetragSteuer");
                int ordStschl = rdr.GetOrdinal("Steuerschlüssel");
                int ordSt = rdr.GetOrdinal("Steuerprozent");
                int ordStEg = rdr.GetOrdinal("SteuerprozentEG");
                int ordKto = rdr.GetOrdinal("Konto");
                int ordGKto = rdr.GetOrdinal("Gegenkonto");
                int ordKtoSammel = rdr.GetOrdinal("KontoSammelkonto");
                int ordKtoSammelBetrag = rdr.GetOrdinal("Kontobetrag");
                int ordGKtoSammel = rdr.GetOrdinal("GegenkontoSammelkonto");
                int ordGKtoSammelBetrag = rdr.GetOrdinal("GegenKontobetrag");
                int ordStKontoBetrag = rdr.GetOrdinal("Steuerkontobetrag");
                int ordStKonto = rdr.GetOrdinal("Steuerkonto");
                int ordStKtonNF = rdr.GetOrdinal("SteuerkontoNF");
                int ordStKontoF = rdr.GetOrdinal("SteuerkontoF");
                int ordStKontoVEG = rdr.GetOrdinal("SteuerkontoVStEG");
                int ordStKontoEG = rdr.GetOrdinal("SteuerkontoUStEG");
                int ordBrutto = rdr.GetOrdinal("KZBrutto");
                int ordSkontoKto = rdr.GetOrdinal("SkontoKonto");
                int ordSkontoStschl = rdr.GetOrdinal("SkontoSteuerschlüssel");
                int ordSkontoSt = rdr.GetOrdinal("SkontoSteuerprozent");
                int ordKtyp = rdr.GetOrdinal("KTyp");
                int ordGKtyp = rdr.GetOrdinal("GKTyp");
                int ordGKtArt = rdr.GetOrdinal("GKArt");
                int ordKtArt = rdr.GetOrdinal("KArt");
                int ordSkontoStKto = rdr.GetOrdinal("SkontoSteuerkonto");
                int ordUmbKto = rdr.GetOrdinal("UmbKonto");
                int ordUmbGKto = rdr.GetOrdinal("UmbGKonto");

                while (rdr.Read())
                {
                    // Erfassungsnummer and Wirtschaftsjahr go into the key of every line made from
                    // this row, together with the Typ value as Bereich.
                    n_erfNummer = (uint)VallaliaSQLValues.GetInt(rdr, ordErfNr);
                    n_ZeitJahr = (uint)VallaliaSQLValues.GetShort(rdr, ordWj);

                    // Typ is the constant that getErfSQL writes per source table: 1 for
                    // Erfassungen, 2 for ErfassungenBilanz and 3 for ErfassungenBilanzJVZ.
                    n_erfBereich = (VallaliaErfBereich)VallaliaSQLValues.GetInt(rdr, ordType);
                    // Upper-casing makes a lower-case "s" or "h" work too. Rows with any other
                    // value produce no lines at all.
                    s_SH = VallaliaSQLValues.GetString(rdr, ordKzSH).ToUpper();
                    n_erfDatum = VallaliaSQLValues.GetDateTime(rdr, ordDatum);
                    s_Belegnummer = VallaliaSQLValues.GetString(rdr, ordBeleg);
                    s_Belegnummer2 = VallaliaSQLValues.GetString(rdr, ordBeleg2);
                    s_ErfText = VallaliaSQLValues.GetString(rdr, ordText);
                    d_erfBetrag = VallaliaSQLValues.GetDecimal(rdr, ordBetrag);
                    d_erfStBetrag = VallaliaSQLValues.GetDecimal(rdr, ordSTBetrag);
                    d_erfStBetragEG = VallaliaSQLValues.GetDecimal(rdr, ordSTBetragEG);
                    d_erfSt2Betrag = VallaliaSQLValues.GetDecimal(rdr, ordSt2Betrag);
                    d_erfSt2BetragEG = VallaliaSQLValues.GetDecimal(rdr, ordSt2BetragEG);
                    // The Skonto amounts are stored without their sign. The sign of the raw
                    // SkontokontoBetrag is read again later and passed to setSkontoKonten, where
                    // it decides the account sides.
                    d_SkontoBetrag = Math.Abs(VallaliaSQLValues.GetDecimal(rdr, ordSkBetrag));
                    d_SkontoStBetrag = Math.Abs(VallaliaSQLValues.GetDecimal(rdr, ordSkStBetrag));
                    d_UmbBetrag = VallaliaSQLValues.GetDecimal(rdr, ordUmbBetrag);
                    d_UmbStBetrag = VallaliaSQLValues.GetDecimal(rdr, ordUmbStBetrag);
                    n_ktArt = KontenArtConverter.StringToVallaliaKontenArt(VallaliaSQLValues.GetString(rdr, ordGKtArt));
                    n_gktArt = KontenArtConverter.StringToVallaliaKontenArt(VallaliaSQLValues.GetString(rdr, ordKtArt));
                    n_Stschl = (uint)(VallaliaSQLValues.GetShort(rdr, ordStschl));
                    d_St = VallaliaSQLValues.GetDecimal(rdr, ordSt);
                    // If a tax key is set but the tax percent is 0, the EG percent is used
                    // instead. With key 5, Steuerprozent 0 and SteuerprozentEG 19, the lines get
                    // 19.
                    if (n_Stschl > 0 && d_St == 0)
                    {
                        d_St = VallaliaSQLValues.GetDecimal(rdr, ordStEg);
                    }

                    // The sign of the gross amount later gives the sign of the NF and EG tax
                    // lines.
                    bBetragNeg = d_erfBetrag < 0;
                    bSt = d_erfStBetrag != 0;
                    bSt2 = d_erfStBetragEG != 0;
                    bSkonto = d_SkontoBetrag != 0;
                    bUmbuch = d_UmbBetrag != 0;
                    bStNF = d_erfSt2Betrag != 0;
                    // This flag is set only when SteuerbetragEG is 0, while bSt2 needs it to be
                    // non-zero. So at most one of the two EG branches runs per row, and the
                    // STEUER_EG key is added at most once.
                    bStUStEG = (d_erfSt2BetragEG != 0) && (d_erfStBetragEG == 0);
                    // Both origin flags are reset for each row. They become true only when this
                    // row's tax or Skonto step puts that account on the Konto side, and the
                    // Umbuchung step reads them.
                    bSkontoHerkunft = false;
                    bKteHerkunft = false;

                    erfKzSH = 0;
                    if (string.Compare(s_SH, "S", false) == 0)
                    {
                        erfKzSH = VallaliaSollHaben.ERF_SOLL;
                    }
                    else if (string.Compare(s_SH, "H", false) == 0)
                    {
                        erfKzSH = VallaliaSollHaben.ERF_HABEN;
                    }
                    if (erfKzSH == VallaliaSollHaben.ERF_HABEN || erfKzSH == VallaliaSollHaben.ERF_SOLL)
                    {
                        // The main line carries the net amount: Betrag 119 with Steuerbetrag 19
                        // gives 100 between Konto and Gegenkonto.
                        decimal d_diff = d_erfBetrag - d_erfStBetrag;
                        erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordKto);
                        erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordGKto);
                        addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                            VallaliaErfType.STD, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, n_Stschl, d_St, n_ktArt, n_gktArt);

                        //Sammelkontenbuchung
                        if ((ulong)VallaliaSQLValues.GetInt(rdr, ordKtoSammel) > 0)
                        {
                            // The collective account line pairs KontoSammelkonto with Gegenkonto
                            // and uses Kontobetrag. For Haben the amount is negated, so a
                            // Kontobetrag of 50 becomes -50.
                            d_diff = VallaliaSQLValues.GetDecimal(rdr, ordKtoSammelBetrag);
                            erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordKtoSammel);
                            erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordGKto);
                            if (erfKzSH == VallaliaSollHaben.ERF_SOLL)
                            {
                                //do nothing
                            }
                            else if (erfKzSH == VallaliaSollHaben.ERF_HABEN)
                            {
                                d_diff = 0 - d_diff;
                            }
                            addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                VallaliaErfType.SAMMELKONTO, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, n_Stschl, d_St, n_ktArt, n_gktArt);
                        }
                        if ((ulong)VallaliaSQLValues.GetInt(rdr, ordGKtoSammel) > 0)
                        {
                            // This pairs Konto with GegenkontoSammelkonto and uses
                            // Gegenkontobetrag. The negation applies to Soll, the reverse of the
                            // KontoSammelkonto case above.
                            d_diff = VallaliaSQLValues.GetDecimal(rdr, ordGKtoSammelBetrag);
                            erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordGKtoSammel);
                            erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordKto);
                            switch (erfKzSH)
                            {
                                case VallaliaSollHaben.ERF_SOLL:
                                    d_diff = 0 - d_diff;
                                    break;
                                case VallaliaSollHaben.ERF_HABEN:
                                    //nothing
                                    break;
                            }
                            addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                VallaliaErfType.SAMMELKONTOGEGENKONTO, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, n_Stschl, d_St, n_ktArt, n_gktArt);
                        }

                        //Steuerkonto (Zeile 2)
                        if (bSt)
                        {
                            d_diff = d_erfStBetrag;
                            // bTechnKt is true when Steuerbetrag and Steuerkontobetrag have
                            // different signs. That flips which side the tax account goes on.
                            bTechnKt = d_erfStBetrag < 0 ^ VallaliaSQLValues.GetDecimal(rdr, ordStKontoBetrag) < 0;
                            // Soll with equal signs, for example 19 and 19, gives true ^ false =
                            // true. The tax account then becomes Konto against Gegenkonto, and
                            // bKteHerkunft records that for the Umbuchung step.
                            if (erfKzSH == VallaliaSollHaben.ERF_SOLL ^ bTechnKt)
                            {
                                erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordGKto);
                                erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKonto);
                                bKteHerkunft = true;
                            }
                            else
                            {
                                erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordKto);
                                erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKonto);
                                bKteHerkunft = false;
                            }
                            // Tax lines pass 0 for the tax key, the percent and both account
                            // kinds, so only STD, SAMMELKONTO and SAMMELKONTOGEGENKONTO lines
                            // carry the row's tax data and account kinds.
                            addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                VallaliaErfType.STEUER, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, 0, 0, 0, 0);
                        }

                        //Steuerkonto F / NF
                        if (bStNF)
                        {
                            // The NF amount takes its size from SteuerkontoNFBetrag and its sign
                            // from Betrag. With Betrag -119 and an NF amount of 19 the line amount
                            // is -19.
                            d_diff = Math.Abs(d_erfSt2Betrag) * (bBetragNeg ? -1 : 1);
                            // Equal signs of the NF amount and Betrag set bTechnKt. For Soll with
                            // Betrag 119 and NF 19 that gives Soll ^ true = false, so
                            // SteuerkontoNF becomes Konto and SteuerkontoF becomes Gegenkonto.
                            if (d_erfSt2Betrag < 0 ^ bBetragNeg)
                            {
                                bTechnKt = false;
                            }
                            else
                            {
                                bTechnKt = true;
                            }

                            if (erfKzSH == VallaliaSollHaben.ERF_SOLL ^ bTechnKt)
                            {
                                erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKtonNF);
                                erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKontoF);
                            }
                            else
                            {
                                erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKtonNF);
                                erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKontoF);
                            }
                            addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
            VallaliaErfType.STEUER_NF, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, 0, 0, 0, 0);
                        }

                        //Steuerkonto VSt EG / USt EG
                        if (bSt2)
                        {
                            stKonto1 = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKontoVEG);
                            stKonto2 = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKontoEG);
                            // The EG line is built only when both EG tax accounts are set.
                            // Otherwise the row gets no STEUER_EG line, even with a non-zero
                            // SteuerbetragEG.
                            if (stKonto1 > 0 && stKonto2 > 0)
                            {
                                n_KzBrutto = (UInt32)VallaliaSQLValues.GetShort(rdr, ordBrutto);
                                d_diff = Math.Abs(d_erfStBetragEG) * (bBetragNeg ? -1 : 1);
                                // KzBrutto 1 puts SteuerkontoUStEG on the Konto side and KzBrutto
                                // 2 puts SteuerkontoVStEG there. Any other value leaves both sides
                                // 0, so the line is kept only when the requested account number is
                                // itself 0.
                                switch (n_KzBrutto)
                                {
                                    case 1:
                                        erfGKonto = stKonto1;
                                        erfKonto = stKonto2;
                                        break;
                                    case 2:
                                        erfKonto = stKonto1;
                                        erfGKonto = stKonto2;
                                        break;
                                    default:
                                        erfKonto = 0;
                                        erfGKonto = 0;
                                        break;
                                }
                                addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                    VallaliaErfType.STEUER_EG, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, 0, 0, 0, 0);
                            }
                        }

                        //Steuerkonto USt EG ohne Steuerbetrag EG
                        if (bStUStEG)
                        {
                            // Here the USt EG account is stKonto1 and the VSt EG account is
                            // stKonto2, the reverse of the branch above. The XOR below then
                            // chooses their sides.
                            stKonto1 = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKontoEG);
                            stKonto2 = (ulong)VallaliaSQLValues.GetInt(rdr, ordStKontoVEG);

                            if (stKonto1 > 0 && stKonto2 > 0)
                            {
                                d_diff = Math.Abs(d_erfSt2BetragEG) * (bBetragNeg ? -1 : 1);
                                // As in the NF case, equal signs of SteuerkontoUStEGBetrag and
                                // Betrag make bTechnKt true. For Soll that makes SteuerkontoVStEG
                                // the Konto side.
                                if (bBetragNeg ^ (d_erfSt2BetragEG < 0))
                                {
                                    bTechnKt = false;
                                }
                                else
                                {
                                    bTechnKt = true;
                                }

                                if (erfKzSH == VallaliaSollHaben.ERF_SOLL ^ bTechnKt)
                                {
                                    erfGKonto = stKonto2;
                                    erfKonto = stKonto1;
                                }
                                else
                                {
                                    erfKonto = stKonto2;
                                    erfGKonto = stKonto1;
                                }
                                addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                    VallaliaErfType.STEUER_EG, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, 0, 0, 0, 0);
                            }
                        }

                        //Skonto
                        if (bSkonto)
                        {
                            d_diff = d_SkontoBetrag;
                            n_KzBrutto = (UInt32)VallaliaSQLValues.GetShort(rdr, ordBrutto);
                            skBasisKonto = 0;
                            skKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordSkontoKto);
                            // These overwrite the tax key and percent read for the row with the
                            // Skonto values. That is why the Umbuchung step reads them again.
                            n_Stschl = (uint)(VallaliaSQLValues.GetShort(rdr, ordSkontoStschl));
                            d_St = VallaliaSQLValues.GetDecimal(rdr, ordSkontoSt);
                            // When both sides are Sachkonten (KTyp and GKTyp 1), the stored
                            // KzBrutto is ignored. A GKArt of "b" or "k", in any case, chooses
                            // Konto as the base account; anything else chooses Gegenkonto.
                            if (VallaliaSQLValues.GetInt(rdr, ordKtyp) == 1 && VallaliaSQLValues.GetInt(rdr, ordGKtyp) == 1)
                            {
                                if (string.Compare(VallaliaSQLValues.GetString(rdr, ordGKtArt), "b", true) == 0 || string.Compare(VallaliaSQLValues.GetString(rdr, ordGKtArt), "k", true) == 0)
                                {
                                    n_KzBrutto = 1;
                                }
                                else
                                {
                                    n_KzBrutto = 2;
                                }
                            }

                            // KzBrutto 1 takes Konto as the base account and every other value
                            // takes Gegenkonto. The account type, however, is read only for
                            // KzBrutto 1 or 2.
                            if (n_KzBrutto == 1)
                            {
                                skBasisKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordKto);
                            }
                            else
                            {
                                skBasisKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordGKto);
                            }

                            // For a KzBrutto other than 1 or 2 the type stays 0. setSkontoKonten
                            // then changes nothing, and the Skonto line keeps the account pair
                            // left by the previous step of this row.
                            int nSkKontoTyp = 0;
                            if (n_KzBrutto == 1)
                            {
                                nSkKontoTyp = VallaliaSQLValues.GetInt(rdr, ordKtyp);
                            }
                            else if (n_KzBrutto == 2)
                            {
                                nSkKontoTyp = VallaliaSQLValues.GetInt(rdr, ordGKtyp);
                            }

                            // The raw, signed SkontokontoBetrag decides positive or not. The
                            // stored line amount stays the absolute value.
                            setSkontoKonten(nSkKontoTyp, erfKzSH, VallaliaSQLValues.GetDecimal(rdr, ordSkBetrag) > 0, skBasisKonto, skKonto, ref erfKonto, ref erfGKonto);
                            // True when the Skonto account ended up on the Konto side. The
                            // Umbuchung step uses this when UmbKonto equals SkontoKonto.
                            bSkontoHerkunft = erfKonto == skKonto;
                            addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                VallaliaErfType.SKONTO, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, n_Stschl, d_St, 0, 0);

                            // The sides are cleared before the Skonto tax line. If setSkontoKonten
                            // changes nothing, that line has account 0 on both sides and is kept
                            // only when the requested account is 0.
                            erfKonto = 0;
                            erfGKonto = 0;
                            if (d_SkontoStBetrag != 0)
                            {
                                d_diff = d_SkontoStBetrag;
                                // The Skonto tax line uses the same base account, type and sign
                                // rule as the Skonto line, with SkontoSteuerkonto in place of
                                // SkontoKonto.
                                skKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordSkontoStKto);
                                setSkontoKonten(nSkKontoTyp, erfKzSH, VallaliaSQLValues.GetDecimal(rdr, ordSkBetrag) > 0, skBasisKonto, skKonto, ref erfKonto, ref erfGKonto);
                                addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                    VallaliaErfType.SKONTO_STEUER, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, 0, 0, 0, 0);
                            }
                        }

                        //Umbuchung
                        if (bUmbuch)
                        {
                            // The Umbuchung line carries the net amount: UmbBetrag 119 with
                            // UmbBetragSteuer 19 gives 100.
                            d_diff = d_UmbBetrag - d_UmbStBetrag;
                            bGegenKtSoll = true;
                            bBetragZeile = true;
                            // The row's tax key and percent are read again, with the same EG
                            // fallback, because the Skonto step may have replaced them.
                            n_Stschl = (uint)(VallaliaSQLValues.GetShort(rdr, ordStschl));
                            d_St = VallaliaSQLValues.GetDecimal(rdr, ordSt);
                            if (n_Stschl > 0 && d_St == 0)
                            {
                                d_St = VallaliaSQLValues.GetDecimal(rdr, ordStEg);
                            }

                            // UmbKonto is compared with Konto, Gegenkonto, SkontoKonto and
                            // Steuerkonto in that order, and the first match wins. Konto means
                            // UmbKonto goes on the Gegenkonto side and Gegenkonto means the Konto
                            // side. For Skonto or tax, the side follows where that account landed
                            // earlier in this row.
                            if (VallaliaSQLValues.GetInt(rdr, ordKto) == VallaliaSQLValues.GetInt(rdr, ordUmbKto))
                            {
                                bGegenKtSoll = true;
                            }
                            else if (VallaliaSQLValues.GetInt(rdr, ordGKto) == VallaliaSQLValues.GetInt(rdr, ordUmbKto))
                            {
                                bGegenKtSoll = false;
                            }
                            else if (VallaliaSQLValues.GetInt(rdr, ordSkontoKto) == VallaliaSQLValues.GetInt(rdr, ordUmbKto))
                            {
                                bGegenKtSoll = bSkontoHerkunft;
                            }
                            else if (VallaliaSQLValues.GetInt(rdr, ordStKonto) == VallaliaSQLValues.GetInt(rdr, ordUmbKto))
                            {
                                bGegenKtSoll = bKteHerkunft;
                            }
                            else
                            {
                                // If UmbKonto matches none of these accounts, the row gets no
                                // Umbuchung lines.
                                bBetragZeile = false;
                            }

                            if (bBetragZeile)
                            {
                                if (bGegenKtSoll)
                                {
                                    erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordUmbKto);
                                    erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordUmbGKto);
                                }
                                else
                                {
                                    erfKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordUmbKto);
                                    erfGKonto = (ulong)VallaliaSQLValues.GetInt(rdr, ordUmbGKto);
                                }

                                addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                    VallaliaErfType.UMBUCHUNG, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, n_Stschl, d_St, 0, 0);

                                erfGKonto = 0;
                                erfKonto = 0;
                                if (d_UmbStBetrag != 0)
                                {
                                    d_diff = d_UmbStBetrag;
                                    // The rebooking tax is paired with Steuerkonto when one is
                                    // set, and otherwise with SkontoSteuerkonto. It goes on the
                                    // same side that UmbKonto took in the net line.
                                    if (VallaliaSQLValues.GetInt(rdr, ordStKonto) > 0)
                                    {
                                        erfGKonto = (ulong)(bGegenKtSoll ? VallaliaSQLValues.GetInt(rdr, ordStKonto) : VallaliaSQLValues.GetInt(rdr, ordUmbGKto));
                                        erfKonto = (ulong)(bGegenKtSoll ? VallaliaSQLValues.GetInt(rdr, ordUmbGKto) : VallaliaSQLValues.GetInt(rdr, ordStKonto));
                                    }
                                    else
                                    {
                                        erfGKonto = (ulong)(bGegenKtSoll ? VallaliaSQLValues.GetInt(rdr, ordSkontoStKto) : VallaliaSQLValues.GetInt(rdr, ordUmbGKto));
                                        erfKonto = (ulong)(bGegenKtSoll ? VallaliaSQLValues.GetInt(rdr, ordUmbGKto) : VallaliaSQLValues.GetInt(rdr, ordSkontoStKto));
                                    }

                                    addErfassung((uint)n_erfNummer, erfKonto, erfGKonto, erfKzSH, d_diff, n_erfBereich,
                                        VallaliaErfType.UMBUCHUNG, n_erfDatum, s_Belegnummer, s_Belegnummer2, s_ErfText, n_ZeitJahr, 0, 0, 0, 0);
                                }
                            }
                        }
                    }
                }
                }
                finally
                {
                    // Closing here, per period, releases the reader before the next getErfSQL call
                    // and its query.
                    rdr.Close();
                }
            }
        }

        /// <summary>
        /// Ordnet Skonto- bzw. Skontosteuerkonto und Basiskonto den Buchungsseiten zu.
        /// Bei unbekanntem Kontotyp bleiben die Konten unverändert.
        /// </summary>
        private static void setSkontoKonten(int nKontoTyp, VallaliaSollHaben nKZSH, bool bPositiv, ulong basisKonto, ulong skKonto, ref ulong erfKonto, ref ulong erfGKonto)
        {
            bool bBasisAlsGegenkonto;
            switch (nKontoTyp)
            {
                case 1:
                    bBasisAlsGegenkonto = true;
                    break;
                case 2:
                    bBasisAlsGegenkonto = (nKZSH == VallaliaSollHaben.ERF_SOLL) == bPositiv;
                    break;
                case 3:
                    bBasisAlsGegenkonto = (nKZSH == VallaliaSollHaben.ERF_SOLL) != bPositiv;
                    break;
                default:
                    return;
            }

            if (bBasisAlsGegenkonto)
            {
                erfGKonto = basisKonto;
                erfKonto = skKonto;
            }
            else
            {
                erfKonto = basisKonto;
                erfGKonto = skKonto;
            }
        }

        /// <summary>
        /// Keeps a line only if the requested account is on one side, and returns null otherwise.
        /// The side that account sits on, together with the Soll or Haben flag, chooses the amount
        /// field and the counter account.
        /// </summary>
        private Erfassung addErfassung(UInt32 Nummer, UInt64 erfKonto, UInt64 erfGKonto, VallaliaSollHaben nKZSH, decimal Betrag, VallaliaErfBereich nErfBereich, VallaliaErfType nErfType,
                DateTime Datum, string Belegnummer, string Belegnummer2, string ErfText, UInt32 Zeitraum, UInt32 Steuerschluessel, decimal Steuerprozent, VallaliaKontenArt nGKtArt, VallaliaKontenArt nKtArt)
        {
            if (erfKonto == m_KontoNr || erfGKonto == m_KontoNr)
            {
                Erfassung item = new Erfassung();
                item.Art = nErfType;
                item.Belegnummer = Belegnummer;
                item.Belegnummer2 = Belegnummer2;
                item.Bereich = nErfBereich;
                item.Datum = Datum;
                item.Nummer = Nummer;
                item.Text = ErfText;
                item.Zeitraumsnummer = Zeitraum;

                // Konto side with Soll, or Gegenkonto side with Haben, counts as Soll. The other
                // two combinations count as Haben. If both sides equal the requested account, the
                // Konto-side branch wins.
                if (erfKonto == m_KontoNr && nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    item.Gegenkonto = erfGKonto;
                    item.Gegenkontenart = nGKtArt;
                    item.BetragSoll = Betrag;
                }
                else if (erfGKonto == m_KontoNr && nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    item.Gegenkonto = erfKonto;
                    item.Gegenkontenart = nKtArt;
                    item.BetragSoll = Betrag;
                }
                else if (erfKonto == m_KontoNr && nKZSH == VallaliaSollHaben.ERF_HABEN)
                {
                    item.Gegenkonto = erfGKonto;
                    item.Gegenkontenart = nGKtArt;
                    item.BetragHaben = Betrag;
                }
                else if (erfGKonto == m_KontoNr && nKZSH == VallaliaSollHaben.ERF_SOLL)
                {
                    item.Gegenkonto = erfKonto;
                    item.Gegenkontenart = nKtArt;
                    item.BetragHaben = Betrag;
                }
                // Tax key and percent are set whatever branch ran. Tax lines get 0 for both
                // because their callers pass 0.
                item.Steuerprozent = Steuerprozent;
                item.Steuerschluessel = Steuerschluessel;

                ErfIdx key = new ErfIdx(Nummer, Zeitraum, nErfBereich, nErfType);
                // Dictionary.Add throws ArgumentException when the same number, period, area and
                // type are already stored.
                ht.Add(key, item);
                return item;
            }
            return null;
        }

        /// <summary>
        /// Builds the WHERE clause that selects rows in the inclusive date range where the
        /// requested account appears in any of 13 account columns. The dates are formatted for the
        /// server type, and the account number is written as a literal.
        /// </summary>
        private string getErfSQLWhere(UInt32 nAnzahlBilanzErfassungen, ServerTypes serverType)
        {
            string dtVon = VallaliaDbUtils.DateToSQL(m_Von, serverType);
            string dtBis = VallaliaDbUtils.DateToSQL(m_Bis, serverType);
            string kontoNr = m_KontoNr.ToString();

            string kztechn = "";
            string whr = "";
            // A count above 0 adds a filter that drops rows with KzHerkunft 99, except those with
            // Gegenkonto -1. The Bilanz and JVZ subqueries always pass 1, so they always get this
            // filter.
            if (nAnzahlBilanzErfassungen > 0)
            {
                kztechn = " (NOT KzHerkunft=99 OR Gegenkonto=-1) AND";
            }
            whr = " WHERE " + kztechn + " (Datum1 BETWEEN " + dtVon + " AND " + dtBis + ") AND (";
            whr += "Konto=" + kontoNr + " OR Gegenkonto=" + kontoNr + " OR KontoSammelkonto=" + kontoNr + " OR GegenkontoSammelkonto=" + kontoNr;
            whr += " OR SkontoKonto=" + kontoNr + " OR SkontoSteuerkonto="+kontoNr;
            whr += " OR Steuerkonto=" + kontoNr + " OR SteuerkontoF=" + kontoNr + " OR SteuerkontoNF=" + kontoNr;
            whr += " OR SteuerkontoUSTEG =" + kontoNr + " OR SteuerkontoVSTEG=" + kontoNr;
            whr += " OR UmbKonto=" + kontoNr + " OR UmbGKonto=" + kontoNr + ")";
            return whr;
        }

        /// <summary>
        /// Returns one SELECT for period nZR: a UNION ALL of the period's posting tables, each
        /// tagged with Typ 1, 2 or 3. The result is joined twice to Debitoren, Kreditoren and
        /// Sachkonten, first on Konto and then on Gegenkonto.
        /// </summary>
        private string getErfSQL(VallaliaDbConnection con, UInt32 nZR)
        {
            string sql = "";
            string sub = "";
            // The period number is zero-padded to four digits, so period 7 reads tables such as
            // Erfassungen0007.
            string s_zr = nZR.ToString("0000");
            sql = "SELECT C.*,D.GKTyp,D.GKArt FROM(";
            sql += "SELECT A.*,B.KTyp,B.KArt FROM(";
            // In Nur-Umbuchungen mode a missing ErfassungenBilanz table returns an empty string,
            // which makes Einlesen stop.
            if (m_bNurUmbuchungen)
            {
                if (!VallaliaDbUtils.IsTableInDatabase(con, "ErfassungenBilanz" + s_zr)) return "";
                sub =       "SELECT Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben,Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag,UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto,SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag,Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag,Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG,SkontoSteuerProzent,2 AS Typ FROM ErfassungenBilanz" + s_zr;
                sub += getErfSQLWhere(1, con.ServerType);
                sub += " UNION ALL SELECT Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben,Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag,UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto,SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag,Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag,Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG,SkontoSteuerProzent";
                sub = sub + " ,3 AS Typ FROM ErfassungenBilanzJVZ" + s_zr;
                sub += getErfSQLWhere(1, con.ServerType);
            }
            else
            {
                // The Bilanz row count serves two purposes. It switches the KzHerkunft filter on
                // for the Erfassungen table, and together with the table check it decides whether
                // the Bilanz part is added.
                UInt32 nAnzErfBilanz = VallaliaDbUtils.RecordCount(con, "ErfassungenBilanz" + s_zr);
                sub =       "SELECT Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben,Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag,UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto,SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag,Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag,Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG,SkontoSteuerProzent,1 AS Typ FROM Erfassungen" + s_zr;
                sub += getErfSQLWhere(nAnzErfBilanz, con.ServerType);
                if (VallaliaDbUtils.IsTableInDatabase(con, "ErfassungenBilanz" + s_zr) && nAnzErfBilanz > 0)
                {
                    sub = sub + " UNION ALL SELECT Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben,Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag,UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto,SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag,Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag,Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG,SkontoSteuerProzent";
                    sub = sub + " ,2 AS Typ FROM ErfassungenBilanz" + s_zr;
                    sub += getErfSQLWhere(1, con.ServerType);
                }
                // The JVZ part is added whenever its table exists, whatever the Bilanz count.
                if (VallaliaDbUtils.IsTableInDatabase(con, "ErfassungenBilanzJVZ" + s_zr))
                {
                    sub = sub + " UNION ALL SELECT Betrag,Datum1,Erfassungsnummer,Belegnummer1,Belegnummer2,Erfassungstext,Gegenkonto,Konto,KzBrutto,KzSollHaben,Skontobetrag,Skontokonto,SkontoKontobetrag,SkontoSteuerbetrag,SkontoSteuerkonto,SkontoSteuerKontobetrag,Steuerbetrag,SteuerbetragEG,Steuerkonto,SteuerKontobetrag,UmbBetrag,UmbBetragSteuer,UmbGKonto,UmbKonto,SteuerkontoF,SteuerkontoNF,SteuerkontoNFBetrag,SteuerkontoUStEG,SteuerkontoVStEG,SteuerkontoUStEGBetrag,Wirtschaftsjahr,KontoSammelkonto,GegenkontoSammelkonto,Kontobetrag,Gegenkontobetrag,Steuerschlüssel, SkontoSteuerschlüssel, SteuerProzent, SteuerProzentEG,SkontoSteuerProzent";
                    sub = sub + " ,3 AS Typ FROM ErfassungenBilanzJVZ" + s_zr;
                    sub += getErfSQLWhere(1, con.ServerType);
                }
            }
            sql += sub;
            sql += ") AS A LEFT JOIN ";
            // Rows from Debitoren get type 2, rows from Kreditoren type 3 and rows from Sachkonten
            // type 1. Only Sachkonten supply a Kontenart, and the other two give an empty string.
            sql += "(SELECT Debitorennummer AS Nr, Kontobezeichnung AS Name, 2 AS KTyp, '' AS KArt FROM Debitoren UNION ALL ";
            sql += "SELECT Kreditorennummer AS Nr, Kontobezeichnung AS Name, 3 AS KTyp, '' AS KArt FROM Kreditoren UNION ALL ";
            sql += "SELECT Kontonummer AS Nr, KontobezeichnungFibu AS Name, 1 AS KTyp, Kontenart AS KArt FROM Sachkonten) ";
            sql += "AS B ON A.Konto = B.Nr";
            sql += ") AS C LEFT JOIN ";
            sql += "(SELECT Debitorennummer AS Nr, Kontobezeichnung AS Name, 2 AS GkTyp, '' AS GkArt FROM Debitoren UNION ALL ";
            sql += "SELECT Kreditorennummer AS Nr, Kontobezeichnung AS Name, 3 AS GkTyp, '' AS GkArt FROM Kreditoren UNION ALL ";
            sql += "SELECT Kontonummer AS Nr, KontobezeichnungFibu AS Name, 1 AS GkTyp, Kontenart AS GkArt FROM Sachkonten) ";
            sql += "AS D ON C.Gegenkonto = D.Nr";
            // Rows come sorted by fiscal year, then Typ, date and number, and addErfassung adds
            // them to the dictionary in that order.
            sql += " ORDER BY Wirtschaftsjahr, Typ, Datum1,Erfassungsnummer";
            return sql;
        }

        #region IErfassungen Members

        /// <summary>
        /// Enumerates the stored lines, not the keys. Dictionary does not promise that its values
        /// come back in the order they were added.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return ht.Values.GetEnumerator();
        }

        public int Count()
        {
            return ht.Count;

        }

        /// <summary>
        /// The key is built from the item itself, the same way addErfassung builds it. An item
        /// whose key is already present makes Dictionary.Add throw.
        /// </summary>
        public void Add(IErfassung item)
        {
            ErfIdx key = new ErfIdx(item.Nummer, item.Zeitraumsnummer, item.Bereich, item.Art);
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
        /// Returns null for an unknown key instead of throwing.
        /// </summary>
        public IErfassung Item(ErfIdx key)
        {
            if (ht.ContainsKey(key))
            {
                return ht[key];
            }
            return null;
        }


        /// <summary>
        /// Liste der Erfassungen
        /// </summary>
        /// <param name="Nummer">Erfassungnummer</param>
        /// <param name="erfBereich">Erfassungsbereich</param>
        /// <param name="Zeitraum">Zeitjahr</param>
        /// <returns>Erfassung</returns>
        public Dictionary<ErfIdx,IErfassung> GetErfassung(UInt32 Nummer, VallaliaErfBereich erfBereich, UInt32 Zeitraum)
        {
            // Returns null when nothing is loaded at all. Otherwise it returns a new dictionary,
            // empty if nothing matches, with every line type stored for that number, area and
            // period.
            if (ht.Count > 0)
            {
                Dictionary<ErfIdx,IErfassung> list = new Dictionary<ErfIdx, IErfassung>();
                ErfIdx key;
                // Scans all stored lines, because the number, area and period alone do not form a
                // full key.
                foreach (IErfassung erf in this)
                {
                    if (erf.Nummer == Nummer && erf.Bereich == erfBereich && erf.Zeitraumsnummer == Zeitraum)
                    {
                        key = new ErfIdx(Nummer, Zeitraum, erfBereich, erf.Art);
                        list.Add(key, erf);
                    }
                }
                return list;
            }
            return null;
        }
        #endregion
    }
}
