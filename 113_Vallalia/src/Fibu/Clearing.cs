/*
 * Reads bank accounts, clearing balances and clearing entries from one client database, and
 * writes, lists and deletes the client's records in table dtaus. Each static loader runs one SQL
 * query through VallaliaDataConnector and maps the reader rows, by column index or by name, into
 * BankKonto, BankKontoClearingSaldo or ClearingBuchung objects, which only hold values. The two
 * SaveClearingData overloads share InsertDtaus, which numbers each dtaus row one above the current
 * maximum and writes the clearing date into both datum and uebernahmedatum. DeleteClearing and
 * DeleteErfassung find a row again by those values, and the instance members group dtaus rows into
 * runs by uebernahmedatum for the client given to the constructor.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Vallalia.Fibu
{
    /// <summary>
    /// Klassen für Vallalia.Fibu.ClearingManager
    /// </summary>
    #region Kopfdaten
    /// <summary>
    /// Bankkonto
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Konto: {kontonummer} {kontobezeichnung} BLZ: {bankleitzahl} Bankkonto: {bankKontonummer} Clearing: {customClearingPath}")]
    [CLSCompliant(false)]
    public class BankKonto
    {
        /// <summary>
        /// Holds one bank ledger account and its clearing settings. LoadBankKonten creates
        /// instances through new T(), so a subclass needs a parameterless constructor to be loaded.
        /// </summary>
        private ulong kontonummer;
        private string kontobezeichnung;
        /// <summary>
        /// The bank code is an int here, while ClearingBuchung keeps it as ulong, so moving a value
        /// between the two needs a conversion.
        /// </summary>
        private int bankleitzahl;
        private string iban;
        private ulong bankKontonummer;
        /// <summary>
        /// Never holds an empty string, because the only writer is the CustomClearingPath setter,
        /// which turns empty input into null.
        /// </summary>
        private string customClearingPath;
        private string clearingExtension;
        private ulong interimDeb;
        private ulong interimKred;
        private ulong interimKonto;
        private string lastschriftPfad;
        private string ueberweisungPfad;
        private string clearingAbsender;
        private string clearingAbsender2;
        /// <summary>
        /// LoadBankKonten fills this by casting the integer column AusgabeFormat to the enum.
        /// </summary>
        private ClearingAusgabeFormat zahlungsverkehrAusgabeFormat;
        
        /// <summary>
        /// Konstruktor
        /// </summary>
        public BankKonto() { }

        /// <summary>
        /// Konto
        /// </summary>
        public ulong Kontonummer
        { get { return kontonummer; } set { kontonummer = value; } }

        /// <summary>
        /// Konto-Kurzbezeichnung
        /// </summary>
        public string Kontobezeichnung
        { get { return kontobezeichnung; } set { kontobezeichnung = value; } }

        /// <summary>
        /// Clearing-Ausgabepfad
        /// </summary>
        public string CustomClearingPath { 
            get { return customClearingPath; } 
            set 
            { 
                // Null and "" both end up as null, so code that reads the path only has to test
                // for null; setting "" reads back as null.
                if(String.IsNullOrEmpty(value))
                {
                    customClearingPath = null;
                }
                else
                {
                    customClearingPath = value;
                }
            } 
        }

        /// <summary>
        /// Clearing-Datei-Extension
        /// </summary>
        public string ClearingExtension
        { get { return clearingExtension; } set { clearingExtension = value; } }

        /// <summary>
        /// Bankkontonummer
        /// </summary>
        public ulong BankKontonummer
        { get { return bankKontonummer; } set { bankKontonummer = value; } }

        /// <summary>
        /// Bankleitzahl
        /// </summary>
        public int Bankleitzahl
        { get { return bankleitzahl; } set { bankleitzahl = value; } }

        /// <summary>
        /// IBAN
        /// </summary>
        public string IBAN
        { get { return iban; } set { iban = value; } }

        /// <summary>
        /// Interima-Konto für Soll-Zahlungen, Lastschrifteinzüge, Kartenzahlungen etc.
        /// </summary>
        public ulong InterimDeb
        { get { return interimDeb; } set { interimDeb = value; } }

        /// <summary>
        /// Interima-Konto für Haben-Zahlungen, Kundeneinzahlungsbelege etc.
        /// </summary>
        public ulong InterimKred
        { get { return interimKred; } set { interimKred = value; } }

        /// <summary>
        /// Saldenvortragskonto
        /// </summary>
        public ulong InterimKonto
        { get { return interimKonto; } set { interimKonto = value; } }

        /// <summary>
        /// Lastschriftpfad
        /// </summary>
        public string LastschriftPfad
        { get { return lastschriftPfad; } set { lastschriftPfad = value; } }

        /// <summary>
        /// Überweisungspfad
        /// </summary>
        public string UeberweisungPfad
        { get { return ueberweisungPfad; } set { ueberweisungPfad = value; } }

        /// <summary>
        /// Ausgabe Clearing Auftraggeber
        /// </summary>
        public string ClearingAbsender
        { get { return clearingAbsender; } set { clearingAbsender = value; } }

        /// <summary>
        /// Ausgabe Clearing Auftraggeber 2
        /// </summary>
        public string ClearingAbsender2
        { get { return clearingAbsender2; } set { clearingAbsender2 = value; } }

        /// <summary>
        /// Zahlungsverkehr-Ausgabeformat
        /// </summary>
        public ClearingAusgabeFormat ZahlungsverkehrAusgabeFormat
        { get { return zahlungsverkehrAusgabeFormat; } set { zahlungsverkehrAusgabeFormat = value; } }
    }

    /// <summary>
    /// Clearingsaldo für eine Bankkonto
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Konto: {kontonummer} Betrag: {betrag} Per: {lastDate}")]
    public class BankKontoClearingSaldo
    {
        /// <summary>
        /// Each instance is one entry in the result of LoadClearingSalden. Betrag adds up the open
        /// amounts of every flag group of the account, and LastDate keeps the latest booking date
        /// among those groups.
        /// </summary>
        private ulong kontonummer;
        /// <summary>
        /// Starts at DateTime.MinValue, so in LoadClearingSalden the first row's date always
        /// replaces it.
        /// </summary>
        private DateTime lastDate;
        private decimal betrag;

        /// <summary>
        /// Kontonummer
        /// </summary>
        [CLSCompliant(false)]
        public ulong Kontonummer
        { get { return kontonummer; } set { kontonummer = value; } }

        /// <summary>
        /// Betrag
        /// </summary>
        public decimal Betrag
        { get { return betrag; } set { betrag = value; } }

        /// <summary>
        /// Letztes Buchungsdatum
        /// </summary>
        public DateTime LastDate
        { get { return lastDate; } set { lastDate = value; } }
    }
    #endregion

    /// <summary>
    /// Clearing-Buchungssatz
    /// </summary>
    public class ClearingBuchung
    {
        /// <summary>
        /// One clearing entry built by LoadKontoClearingBuchungen, which sets every property. The
        /// bank account number is a decimal here but a ulong in BankKonto.
        /// </summary>
        private decimal bankkontonummer;
        private ulong bankleitzahl;
        private decimal betrag;
        private string sollHaben;
        private DateTime buchungsDatum;
        private DateTime valutaDatum;
        private string verweisAnzeige;
        private string verweisArt;
        /// <summary>
        /// Declared as long, but LoadKontoClearingBuchungen reads it with GetInt, so loaded values
        /// stay within int range.
        /// </summary>
        private long verweisIdx;
        private string text;
        private string erfNr;
        /// <summary>
        /// True when the row's KzGeloescht flag is set; LoadKontoClearingBuchungen keeps such rows
        /// even when they have no ErfNr.
        /// </summary>
        private bool clearingBuchungGeloescht;
        
        /// <summary>
        /// ClearingBuchung
        /// </summary>
        public ClearingBuchung()
        {
        }

        /// <summary>
        /// Bankkontonummer
        /// </summary>
        public decimal Bankkontonummer
        {
            get { return bankkontonummer;}
            set { bankkontonummer = value;}
        }

        /// <summary>
        /// Bankleitzahl
        /// </summary>
        [CLSCompliant(false)]
        public ulong Bankleitzahl
        {
            get { return bankleitzahl;}
            set { bankleitzahl = value;}
        }

        /// <summary>
        /// Betrag
        /// </summary>
        public decimal Betrag
        {
            get { return betrag; }
            set { betrag = value; }
        }

        /// <summary>
        /// Soll / Haben Kennzeichen
        /// </summary>
        public string SollHaben
        {
            get { return sollHaben; }
            set { sollHaben = value; }
        }

        /// <summary>
        /// Buchungsdatum
        /// </summary>
        public DateTime BuchungsDatum
        {
            get { return buchungsDatum; }
            set { buchungsDatum = value; }
        }

        /// <summary>
        /// Valutadatum
        /// </summary>
        public DateTime ValutaDatum
        {
            get { return valutaDatum; }
            set { valutaDatum = value; }
        }

        /// <summary>
        /// Verwesanzeige
        /// </summary>
        public string VerweisAnzeige
        {
            get { return verweisAnzeige; }
            set { verweisAnzeige = value; }
        }

        /// <summary>
        /// Verweisart
        /// </summary>
        public string VerweisArt
        {
            get { return verweisArt; }
            set { verweisArt = value; }
        }

        /// <summary>
        /// Verweisindex
        /// </summary>
        public long VerweisIdx
        {
            get { return verweisIdx; }
            set { verweisIdx = value; }
        }

        /// <summary>
        /// Buchungstext
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Erfassungsnummer
        /// </summary>
        public string ErfNr
        {
            get { return erfNr; }
            set { erfNr = value; }
        }

        /// <summary>
        /// Geloesht
        /// </summary>
        public bool ClearingBuchungGeloescht {
            get { return clearingBuchungGeloescht; }
            set { clearingBuchungGeloescht = value; }
        }
    }


    /// <summary>
    /// Static Class for loading/saving Clearing data
    /// </summary>
    [CLSCompliant(false)]
    public class ClearingManager
    {

        /// <summary>
        /// Lädt eine Liste von Clearing-Salden
        /// </summary>
        /// <param name="mand">Mandantendbcon</param>
        /// <param name="zeitraumsbeginn">Beginn der Zeitraumsbuchungen</param>
        /// <param name="datumBis">Letztes Buchungsdatum</param>
        /// <returns>Dictionary&lt;Bankkontonummer, BankKontoClearingSaldo&gt;</returns>
        /// <exception cref="ArgumentException">wenn das Datum zu früh liegt</exception>
        public static SortedDictionary<ulong , BankKontoClearingSaldo> LoadClearingSalden(
            VallaliaDbConnection mand, 
            DateTime zeitraumsbeginn, 
            DateTime datumBis)
        {
            // Null as the account filter sums the clearing entries of every account.
            return ClearingManager.LoadClearingSalden(mand, zeitraumsbeginn, datumBis, null);
        }

        /// <summary>
        /// Lädt eine Liste von Clearing-Salden
        /// </summary>
        /// <param name="mand">Mandantendbcon</param>
        /// <param name="zeitraumsbeginn">Beginn der Zeitraumsbuchungen</param>
        /// <param name="datumBis">Letztes Buchungsdatum</param>
        /// <param name="bankkonten">IEnumerable&lt;ulong&gt; Nach Bankkonten filtern</param>
        /// <returns>SortedDictionary&lt;ulong, BankKontoClearingSaldo&gt;</returns>
        /// <exception cref="ArgumentException">wenn das Datum zu früh liegt</exception>
        public static SortedDictionary<ulong, BankKontoClearingSaldo> LoadClearingSalden(
            VallaliaDbConnection mand, 
            DateTime zeitraumsbeginn, 
            DateTime datumBis,
            IEnumerable<ulong> bankkonten)
        {
            // Equal dates are allowed; only a Stichtag before the start throws, and it throws
            // before any query runs.
            if (datumBis < zeitraumsbeginn)
            {
                throw new ArgumentException(String.Format("Stichtag ({0}) darf nicht vor Beginn des Wirtschaftsjahres ({1}) liegen.", datumBis, zeitraumsbeginn));
            }

            // Stays empty when no collection is given, so the query is then not limited by
            // account.
            string filter = String.Empty;
            if (bankkonten != null)
            {
                // VallaliaDbUtils joins the numbers into the IN list. The list filters on
                // Clearing.Kontonummer, the ledger account, which is also the key of the result.
                filter = " AND Clearing.Kontonummer IN(" + VallaliaDbUtils.JoinCollection(bankkonten, mand.ServerType) + ") ";
            }
            // A SortedDictionary keeps the result ordered by ledger account number.
            SortedDictionary<ulong, BankKontoClearingSaldo> salden = new SortedDictionary<ulong, BankKontoClearingSaldo>();

            // The join matches bank code and bank account number together, BETWEEN includes both
            // dates, and rows with a negative Sammelpos are excluded. Grouping by account and flag
            // gives one row for each flag value of each account.
            string query = "SELECT Clearing.Kontonummer, Clearingbuchungen.KZSollHaben, MAX(Datum), SUM(Clearingbuchungen.Betrag), SUM(Clearingbuchungen.BetragVerbucht) FROM ClearingBuchungen INNER JOIN Clearing ON Clearing.Bankleitzahl = Clearingbuchungen.Bankleitzahl AND Clearing.Bankkontonummer = Clearingbuchungen.Kontonummer " +
                "WHERE Clearingbuchungen.KzGeloescht = @Geloescht AND Clearingbuchungen.Datum BETWEEN @DatumVon AND @DatumBis AND (Clearingbuchungen.Sammelpos IS NULL OR Clearingbuchungen.Sammelpos >= 0)" + filter + " GROUP BY Clearing.Kontonummer, KZSollHaben";

            // The values false, zeitraumsbeginn and datumBis are passed in the order of
            // @Geloescht, @DatumVon and @DatumBis in the query.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand, query, false, zeitraumsbeginn, datumBis))
            {
                while (reader.Read())
                {
                    ulong bankkonto = VallaliaSQLValues.GetULong(reader, 0);

                    BankKontoClearingSaldo saldo;
                    // An account can come back once per flag group, so an existing entry is reused
                    // and the groups add up in it.
                    if(!salden.TryGetValue(bankkonto, out saldo))
                    {
                        saldo = new BankKontoClearingSaldo();
                        saldo.Kontonummer = bankkonto;
                        salden.Add(bankkonto, saldo);
                    }

                    DateTime buchungsdatum = VallaliaSQLValues.GetDateTime(reader, 2);
                    // Keeps the latest MAX(Datum) over the account's groups; for example, groups
                    // ending on 3 and 10 March give 10 March.
                    if (buchungsdatum > saldo.LastDate) saldo.LastDate = buchungsdatum;

                    // The variable is called haben, but it is true when the flag is "S". Entries
                    // flagged "S" add to the balance and every other flag subtracts. The already
                    // posted amount is taken off the open amount of either flag.
                    bool haben = String.Equals(VallaliaSQLValues.GetString(reader, 1), "S", StringComparison.OrdinalIgnoreCase);

                    decimal betrag = VallaliaSQLValues.GetDecimal(reader, 3);
                    decimal verbucht = VallaliaSQLValues.GetDecimal(reader, 4);
                    // Combined example: an account with an "S" group of 500 (100 posted) and an
                    // "H" group of 200 (50 posted) ends at 400 - 150 = 250.
                    if (haben)
                    {
                        saldo.Betrag += betrag - verbucht;
                    }
                    else
                    {
                        // Example for a flag other than "S": Betrag 100 and BetragVerbucht 30 give
                        // -100 + 30 = -70. With flag "S" the same numbers give 100 - 30 = 70.
                        saldo.Betrag += (-1) * betrag + verbucht;
                    }
                }
            }

            // Accounts with no matching entries in the range are left out of the result rather
            // than included with zero.
            return salden;
        }

        /// <summary>
        /// Lädt eine Liste von Bankkonten
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mand">Mandantendbcon</param>
        /// <returns>SortedDictionary&lt;ulong, T&gt;</returns>
        public static SortedDictionary<ulong, T> LoadBankKonten<T>(VallaliaDbConnection mand) where T : BankKonto, new()
        {
            // Null as the filter loads every account whose Kontenart is 'b'.
            return ClearingManager.LoadBankKonten<T>(mand, null);
        }

        /// <summary>
        /// Lädt eine Liste von Bankkonten
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="mand">Mandantendbcon</param>
        /// <param name="bankkonten">Nach Bankkonten filtern</param>
        /// <returns>SortedDictionary&lt;ulong, T&gt;</returns>
        public static SortedDictionary<ulong, T> LoadBankKonten<T>(VallaliaDbConnection mand, IEnumerable<ulong> bankkonten) where T : BankKonto, new()
        {
            string filter = string.Empty;
            if (bankkonten != null)
                filter = " AND Sachkonten.Kontonummer IN(" + VallaliaDbUtils.JoinCollection(bankkonten, mand.ServerType) + ") ";

            SortedDictionary<ulong, T> konten = new SortedDictionary<ulong, T>();

            // The LEFT JOIN keeps bank accounts (Kontenart 'b') that have no Clearing row. For
            // those, the clearing columns come back as NULL and are read through the
            // VallaliaSQLValues getters.
            string query = "SELECT Sachkonten.Kontonummer, Sachkonten.KontobezeichnungFibu, Clearing.Bankleitzahl, Clearing.Bankkontonummer, Clearing.ClearingDaten, Clearing.Dateiextension, " +
                           "Clearing.IBAN, Clearing.InterimDeb, Clearing.InterimKred, Sachkonten.Interimskonto, Clearing.LastschriftPfad, Clearing.UeberweisungPfad, " +
                           "Clearing.Absender, Clearing.Absender2, Clearing.AusgabeFormat " +
                           "FROM Sachkonten LEFT JOIN Clearing ON Sachkonten.Kontonummer = Clearing.Kontonummer WHERE Sachkonten.Kontenart = 'b'" + filter;

            // Columns 0 to 11 are read by position and must stay in the order of the SELECT list.
            // The last three are read by column name.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand, query))
            {
                while (reader.Read())
                {
                    // Every subclass of BankKonto gets the same columns filled; only the new()
                    // constraint is needed to create it here.
                    T konto = new T();
                    konto.Kontonummer = VallaliaSQLValues.GetULong(reader, 0);
                    konto.Kontobezeichnung = VallaliaSQLValues.GetString(reader, 1);

                    konto.Bankleitzahl = VallaliaSQLValues.GetInt(reader, 2);
                    konto.BankKontonummer = VallaliaSQLValues.GetULong(reader, 3);
                    // This goes through the CustomClearingPath setter, so an empty column value is
                    // stored as null.
                    konto.CustomClearingPath = VallaliaSQLValues.GetString(reader, 4);
                    konto.ClearingExtension = VallaliaSQLValues.GetString(reader, 5);

                    konto.IBAN = VallaliaSQLValues.GetString(reader, 6);
                    konto.InterimDeb = VallaliaSQLValues.GetULong(reader, 7);
                    konto.InterimKred = VallaliaSQLValues.GetULong(reader, 8);
                    konto.InterimKonto = VallaliaSQLValues.GetULong(reader, 9);

                    konto.LastschriftPfad = VallaliaSQLValues.GetString(reader, 10);
                    konto.UeberweisungPfad = VallaliaSQLValues.GetString(reader, 11);
                    konto.ClearingAbsender = VallaliaSQLValues.GetString(reader, "Absender");
                    konto.ClearingAbsender2 = VallaliaSQLValues.GetString(reader, "Absender2");
                    // The enum cast accepts any integer, including one that has no named
                    // ClearingAusgabeFormat member.
                    konto.ZahlungsverkehrAusgabeFormat = (ClearingAusgabeFormat)VallaliaSQLValues.GetInt(reader, "AusgabeFormat");


                    // Add throws ArgumentException if a Kontonummer appears twice, which happens
                    // when more than one Clearing row joins the same Sachkonten row.
                    konten.Add(konto.Kontonummer, konto);
                }
            }
            return konten;
        }

        /// <summary>
        /// The bank of an own account: the one with the BIC when a BIC is given and known, else the one with the bank code; null when none matches.
        /// </summary>
        public static Vallalia.Stamm.Bank GetBank(List<Vallalia.Stamm.Bank> banken, long bankleitzahl, string bic)
        {
            // A null list gives null, the same result as when no bank matches.
            if (banken == null) return null;
            // The BIC is compared without regard to case. A BIC that no bank in the list carries
            // falls through to the bank code lookup instead of returning null.
            if (!string.IsNullOrEmpty(bic))
            {
                Vallalia.Stamm.Bank perBic = banken.Find(b => string.Equals(b.BIC, bic, StringComparison.OrdinalIgnoreCase));
                if (perBic != null) return perBic;
            }
            // List.Find returns the first bank with that code, so when several banks share a code
            // the earlier one in the list is used.
            return banken.Find(b => b.Bankleitzahl == bankleitzahl);
        }

        // guess: the columns of the client's table dtaus are named after the fields of 063's DtausLog; no schema of it is in the tree.
        private const string insertDtaus = "INSERT INTO dtaus (lfdnr, zeitraumsnummer, erfassungsnummer, kz, datum, uebernahmedatum, persktonr, betrag, skonti, belegnummer, belegdatum, " +
                                           "agblz, agkto, institutblz, institutbez, kontonr, bic, iban, name, textschluessel, vz1) " +
                                           "VALUES (@lfdnr, @zeitraum, @erfnr, @kz, @datum, @uebernahme, @perskto, @betrag, @skonti, @belegnr, @belegdatum, " +
                                           "@agblz, @agkto, @blz, @bez, @kto, @bic, @iban, @name, @schl, @vz1)";

        /// <summary>
        /// Stores the clearing record of one booked DTAUS movement in the client's table dtaus; cleNr gets its running number.
        /// </summary>
        public static bool SaveClearingData(List<Vallalia.Stamm.Bank> banken, Vallalia.Fibu.Clearing.DTAUS.IDTAUSExport export, Vallalia.Fibu.Clearing.DTAUS.IDTAUSBewegung bew,
                                            DateTime clearingDatum, uint zeitraumsnummer, string kz, int erfassungsnummer, VallaliaDbConnection mand, ref int cleNr)
        {
            // Any exception from InsertDtaus is traced and turned into false. cleNr is assigned
            // only after a successful insert, so on failure it keeps the value the caller passed
            // in.
            try
            {
                // A DTAUS movement passes null for BIC and IBAN, so GetBank matches by bank code
                // only and the row gets empty strings in bic and iban.
                cleNr = InsertDtaus(mand, banken, bew, null, null, clearingDatum, zeitraumsnummer, kz, erfassungsnummer);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ClearingManager.SaveClearingData: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stores the clearing record of one booked SEPA movement through the connection of the booking; on failure the query and its
        /// first values are handed back for the booking log.
        /// </summary>
        public static bool SaveClearingData(List<Vallalia.Stamm.Bank> banken, Vallalia.Fibu.Clearing.Sepa.ISEPAExport export, Vallalia.Fibu.Clearing.Sepa.ISEPABewegung bew,
                                            DateTime clearingDatum, uint zeitraumsnummer, string kz, int erfassungsnummer, ref Vallalia.Interop.Fibu.BuchenExtern buchen,
                                            ref int clearingsatz, out string query, out string p1, out string p2, out string p3)
        {
            // The out values are set before the insert, so the caller has the query text and the
            // key values whether the insert succeeds or fails; p1 to p3 are zeitraumsnummer,
            // erfassungsnummer and the personal account as text.
            query = insertDtaus;
            p1 = zeitraumsnummer.ToString();
            p2 = erfassungsnummer.ToString();
            p3 = bew.PersonenKonto.ToString();
            try
            {
                // Runs on buchen.Connection instead of opening a connection of its own, and passes
                // the recipient BIC, so GetBank can pick the bank by BIC first. Passing bew where
                // IDTAUSBewegung is expected means the SEPA movement type converts to that
                // interface.
                clearingsatz = InsertDtaus(buchen.Connection, banken, bew, bew.EmpfaengerBIC, bew.EmpfaengerIBAN, clearingDatum, zeitraumsnummer, kz, erfassungsnummer);
                return true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("ClearingManager.SaveClearingData: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes one dtaus row and returns its lfdnr. Every value after the query text maps by
        /// position to a parameter of insertDtaus, so both lists must keep the same order.
        /// </summary>
        private static int InsertDtaus(VallaliaDbConnection mand, List<Vallalia.Stamm.Bank> banken, Vallalia.Fibu.Clearing.DTAUS.IDTAUSBewegung bew, string bic, string iban,
                                       DateTime clearingDatum, uint zeitraumsnummer, string kz, int erfassungsnummer)
        {
            // The next running number is the current maximum plus one, or 1 when the table is
            // empty because COALESCE turns NULL into 0; a maximum of 41 gives 42.
            int lfdNr = Convert.ToInt32(VallaliaDataConnector.ExecuteScalar(mand, "SELECT COALESCE(MAX(lfdnr), 0) + 1 FROM dtaus"));
            // When bic is null or empty, only the recipient bank code is used for the match.
            Vallalia.Stamm.Bank bank = GetBank(banken, bew.EmpfaengerBlz, bic);
            // clearingDatum fills both datum and uebernahmedatum, since DeleteClearing matches on
            // datum and GetClearings groups on uebernahmedatum. Null text values become empty
            // strings, and the bank name is empty when no bank matches.
            VallaliaDataConnector.ExecuteNonQuery(mand, insertDtaus, lfdNr, (int)zeitraumsnummer, erfassungsnummer, kz, clearingDatum, clearingDatum, bew.PersonenKonto,
                                                  bew.Zahlbetrag, bew.Skontobetrag, bew.BelegNummer ?? string.Empty, bew.BelegDatum, bew.AuftraggeberBlz, bew.AuftraggeberKto,
                                                  bew.EmpfaengerBlz, bank != null ? bank.Name : string.Empty, bew.EmpfaengerKto, bic ?? string.Empty, iban ?? string.Empty,
                                                  bew.EmpfaengerName ?? string.Empty, (int)bew.Schluessel, bew.Verwendungszweck ?? string.Empty);
            // Callers keep this number so that DeleteClearing can find the row again.
            return lfdNr;
        }

        /// <summary>
        /// Takes back the clearing record of a booking that is undone.
        /// </summary>
        public static bool DeleteClearing(VallaliaDbConnection mand, int clearingnummer, uint zeitraumsnummer, int erfassungsnummer, DateTime clearingDatum)
        {
            // All four values must match. True means at least one row was deleted, and false means
            // none matched.
            return VallaliaDataConnector.ExecuteNonQuery(mand, "DELETE FROM dtaus WHERE lfdnr = @lfdnr AND zeitraumsnummer = @zeitraum AND erfassungsnummer = @erfnr AND datum = @datum",
                                                         clearingnummer, (int)zeitraumsnummer, erfassungsnummer, clearingDatum) > 0;
        }

        // The members below serve 063's FormClearings, which resets the clearing runs of one client: a run is the set of
        // clearing records of one export (one clearing date, kept as uebernahmedatum by SaveClearingData).

        public ClearingManager()
        {
        }

        /// <summary>
        /// Sets the client that GetClearings and DeleteErfassung open. With the parameterless
        /// constructor, ProgLaufwerk stays null and MandantenNummer 0 until the properties are
        /// assigned.
        /// </summary>
        public ClearingManager(string progLaufwerk, uint mandantenNummer)
        {
            ProgLaufwerk = progLaufwerk;
            MandantenNummer = mandantenNummer;
        }

        public string ProgLaufwerk { get; set; }

        public uint MandantenNummer { get; set; }

        /// <summary>
        /// The runs of the client, one entry each: its date, the number of records, their sum and the first record's running number.
        /// </summary>
        internal List<Vallalia.Fibu.Clearing.DtausLog> GetClearings()
        {
            // Gets one entry per distinct uebernahmedatum, that is, one per export run.
            var runs = new List<Vallalia.Fibu.Clearing.DtausLog>();
            // Grouping is by uebernahmedatum only, so records of different periods on the same
            // date form one run and Zeitraumsnummer reports the lowest of them. Without ORDER BY,
            // the database decides the order of the runs.
            using (var mand = new VallaliaDbConnection(ProgLaufwerk, VallaliaDbTypEnum.Mand, MandantenNummer, true))
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand, "SELECT uebernahmedatum, MIN(lfdnr), COUNT(*), SUM(betrag), MIN(zeitraumsnummer) FROM dtaus GROUP BY uebernahmedatum"))
            {
                while (reader.Read())
                {
                    // Example: rows on one date with lfdnr 5, 6 and 7 and betrag 10, 20 and 30
                    // give LfdNr 5, Anzahl 3 and Betrag 60.
                    runs.Add(new Vallalia.Fibu.Clearing.DtausLog
                    {
                        UebernahmeDatum = VallaliaSQLValues.GetDateTime(reader, 0),
                        LfdNr = VallaliaSQLValues.GetUInt(reader, 1),
                        Anzahl = VallaliaSQLValues.GetInt(reader, 2),
                        Betrag = VallaliaSQLValues.GetDecimal(reader, 3),
                        Zeitraumsnummer = VallaliaSQLValues.GetUInt(reader, 4),
                    });
                }
            }
            return runs;
        }

        /// <summary>
        /// The records of the run of <paramref name="lauf"/>.
        /// </summary>
        internal List<Vallalia.Fibu.Clearing.DtausLog> GetClearingDetails(string progLaufwerk, uint mandantenNummer, Vallalia.Fibu.Clearing.DtausLog lauf)
        {
            var records = new List<Vallalia.Fibu.Clearing.DtausLog>();
            // Opens the client given as arguments rather than the ProgLaufwerk and MandantenNummer
            // properties. The run is identified by its UebernahmeDatum alone.
            using (var mand = new VallaliaDbConnection(progLaufwerk, VallaliaDbTypEnum.Mand, mandantenNummer, true))
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mand, "SELECT lfdnr, zeitraumsnummer, erfassungsnummer, persktonr, betrag, belegnummer, name, uebernahmedatum FROM dtaus WHERE uebernahmedatum = @datum ORDER BY lfdnr", lauf.UebernahmeDatum))
            {
                while (reader.Read())
                {
                    // Rows come sorted by lfdnr, so records are listed in the order InsertDtaus
                    // numbered them.
                    records.Add(new Vallalia.Fibu.Clearing.DtausLog
                    {
                        LfdNr = VallaliaSQLValues.GetUInt(reader, 0),
                        Zeitraumsnummer = VallaliaSQLValues.GetUInt(reader, 1),
                        Erfassungsnummer = VallaliaSQLValues.GetUInt(reader, 2),
                        PersKtoNr = VallaliaSQLValues.GetUInt(reader, 3),
                        Betrag = VallaliaSQLValues.GetDecimal(reader, 4),
                        Belegnummer = VallaliaSQLValues.GetString(reader, 5),
                        Name = VallaliaSQLValues.GetString(reader, 6),
                        UebernahmeDatum = VallaliaSQLValues.GetDateTime(reader, 7),
                    });
                }
            }
            return records;
        }

        /// <summary>
        /// Deletes the booking of a clearing record in the client and then the record itself.
        /// </summary>
        internal bool DeleteErfassung(Vallalia.Fibu.Clearing.DtausLog record)
        {
            // The booking is deleted before the dtaus row. If Loeschen fails, nothing is deleted
            // and false is returned; if the row deletion then matches nothing, the booking is
            // already gone and false is still returned.
            using (var mand = new VallaliaDbConnection(ProgLaufwerk, VallaliaDbTypEnum.Mand, MandantenNummer, false))
            using (var buchen = new Vallalia.Interop.Fibu.BuchenExtern(ProgLaufwerk, mand, MandantenNummer, 1, (int)record.Zeitraumsnummer))
            {
                if (!buchen.Loeschen((int)record.Erfassungsnummer))
                    return false;
                // UebernahmeDatum can stand in for datum here because InsertDtaus writes the same
                // clearing date into both columns.
                return DeleteClearing(mand, (int)record.LfdNr, record.Zeitraumsnummer, (int)record.Erfassungsnummer, record.UebernahmeDatum);
            }
        }

        /// <summary>
        /// Load Clearing Buchungen
        /// </summary>
        /// <param name="mand">Mandantendbcon</param>
        /// <param name="bankkontoNummer">Bankkontonummer</param>
        /// <param name="dtVon">Datum von</param>
        /// <param name="dtBis">Datum bis</param>
        /// <returns></returns>
        public static List<ClearingBuchung> LoadKontoClearingBuchungen(VallaliaDbConnection mand, ulong bankkontoNummer, DateTime dtVon, DateTime dtBis)
        {
            // The values follow the parameter order @bankkontoNummer, @von and @bis. The number is
            // passed as a decimal and compared with clearing.Kontonummer, the ledger account.
            object[] SqlArgs = { (decimal)bankkontoNummer, dtVon, dtBis };
            string erfnr = "";
            bool clsolsk = false;
            // Like LoadClearingSalden, this join matches on the bank code and the bank account
            // number together.
            string query = "SELECT clearing.Bankleitzahl, clearing.Bankkontonummer, clearing.Kontonummer, clearingbuchungen.Betrag, " +
                "clearingbuchungen.Datum, clearingbuchungen.KZSollHaben, clearingbuchungen.VW1, clearingbuchungen.VW10, clearingbuchungen.VW11, clearingbuchungen.VW12, " +
                "clearingbuchungen.VW13, clearingbuchungen.VW14, clearingbuchungen.VW2,  clearingbuchungen.VW3, clearingbuchungen.VW4, clearingbuchungen.VW5, " +
                "clearingbuchungen.VW6, clearingbuchungen.VW7, clearingbuchungen.VW8, clearingbuchungen.VW9, clearingbuchungen.Valuta, clearingbuchungen.ErfNr, " +
                "clearingbuchungen.VW15, clearingbuchungen.VW16, clearingbuchungen.VW17, clearingbuchungen.VW18, clearingbuchungen.VW19, clearingbuchungen.VW20, " +
                "clearingbuchungen.VerweisArt, clearingbuchungen.VerweisIdx, clearingbuchungen.Buchungstext,clearingbuchungen.KzGeloescht " +
                "FROM clearing INNER JOIN clearingbuchungen ON clearing.Bankleitzahl = clearingbuchungen.Bankleitzahl AND clearing.Bankkontonummer = clearingbuchungen.Kontonummer " +
                "WHERE  clearing.Kontonummer = @bankkontoNummer and datum between @von and @bis";

            List<ClearingBuchung> liste = new List<ClearingBuchung>();
            // An account number of 0 returns an empty list without running the query.
            if (bankkontoNummer > 0)
            {
                using (DbDataReader rdr = VallaliaDataConnector.ExecuteReader(mand, query, SqlArgs))
                {
                    while (rdr.Read())
                    {
                        erfnr =VallaliaSQLValues.GetString(rdr, "ErfNr");
                        clsolsk = VallaliaSQLValues.GetBoolean(rdr, "KzGeloescht");
                        // Only rows that have an ErfNr or the deleted flag are returned; other
                        // entries in the date range are skipped.
                        if (erfnr.Length > 0 || clsolsk == true)
                        {
                            ClearingBuchung cb = new ClearingBuchung();
                            cb.Bankkontonummer = VallaliaSQLValues.GetDecimal(rdr, "Bankkontonummer");
                            cb.Bankleitzahl = VallaliaSQLValues.GetULong(rdr, "Bankleitzahl");
                            cb.Betrag = VallaliaSQLValues.GetDecimal(rdr, "Betrag");
                            cb.BuchungsDatum = VallaliaSQLValues.GetDateTime(rdr, "Datum");
                            cb.ErfNr = erfnr;
                            cb.SollHaben = VallaliaSQLValues.GetString(rdr, "KZSollHaben");
                            cb.Text = VallaliaSQLValues.GetString(rdr, "Buchungstext");
                            cb.ValutaDatum = VallaliaSQLValues.GetDateTime(rdr, "Valuta");
                            cb.VerweisArt = VallaliaSQLValues.GetString(rdr, "VerweisArt");
                            cb.VerweisIdx = VallaliaSQLValues.GetInt(rdr, "VerweisIdx");
                            // For example, VerweisArt "A" and VerweisIdx 17 give "A (17)".
                            cb.VerweisAnzeige = cb.VerweisArt + " (" + cb.VerweisIdx.ToString() + ")";
                            cb.ClearingBuchungGeloescht = clsolsk;
                            // The VW columns are read by name, so their mixed order in the SELECT
                            // list does not matter. The text is built in numeric order from VW1 to
                            // VW20, with a space before each value.
                            for (int i = 1; i <= 20; i++)
                            {
                                cb.Text = cb.Text + " " + VallaliaSQLValues.GetString(rdr, "VW" + i.ToString());
                            }
                            // Trim removes the leading space left by an empty Buchungstext and the
                            // trailing spaces of empty VW columns, but inner gaps stay: "Miete",
                            // an empty VW1 and VW2 "Mai" give "Miete  Mai".
                            cb.Text = cb.Text.Trim();
                            liste.Add(cb);
                        }
                    }
                }
            }
            return liste;
        }
    }
}
