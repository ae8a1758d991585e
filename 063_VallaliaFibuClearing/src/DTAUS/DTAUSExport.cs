/*
 * Turns a list of payment movements into a DTAUS bank file and books each written payment as a
 * clearing entry in the client's accounting, undoing the bookings made so far when a booking, a
 * clearing save or a record step fails. Callers set the booking date with SetBuchungsDatum and
 * then call the public Export. That method validates the header bank data, settles the portal
 * upload, picks a free output file name and opens the client connection before handing over to the
 * private Export. The private Export groups and nets the movements through
 * SortierenUndZusammenfassen, lets the user confirm them in a dialog, adds each record to a Dtaus
 * object, books it, saves its clearing data, writes the ASCII file and builds the cover sheet with
 * PrintProtokoll. The state of one run lives in static fields that the public Export and
 * SetBuchungsDatum set and the later steps read, so each run overwrites the values of the previous
 * one.
 */
using C1.C1Preview;
using C1.C1Preview.Export;
using C1.C1Preview.Table;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Classic;
using Vallalia.Common;
using Vallalia.Common.Controls.Printing;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.DataTools;
using Vallalia.Interop.Fibu;
using Vallalia.Kanzlei.Portal;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Stamm;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Vallalia.Data.Insert;
using System.Drawing.Printing;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    /// <summary>
    /// Die einzelnen zahlungsrelevanten Angaben der einzelnen Datensätze können über die IDTAUSExport-Schnittstelle definiert werden.
    /// Die Objektinstanzen, die den Inhalt für die DTAUS-Datei darstellen, können über die IDTAUSBewegung-Schnittstelle übergeben werden.
    /// </summary>
    public class DTAUSExport : IDTAUSExport
    {
        /// <summary>
        /// The static methods share this run state. The public Export fills the window, the client
        /// number, the drive string and the guthaben flag, loads mandant and sets the output and
        /// log paths. The private Export and PrintProtokoll read these fields without taking them
        /// as parameters.
        /// </summary>
        static IWin32Window parentWindow = null;
        static uint mandantennummer = 0;
        static string hmdlw;
        /// <summary>
        /// Loaded by the public Export. It is read for the Portaltransfer flag and again whenever a
        /// file is attached to the client.
        /// </summary>
        static Mandant mandant = null;
        /// <summary>
        /// Full path of the output file chosen by the public Export. The same value is passed to
        /// the private Export as ExportDateiname.
        /// </summary>
        static string ausgabeDateiname = string.Empty;
        /// <summary>
        /// Path of buchlog.txt in the export folder. Every booking line, booking error, exception
        /// message and rollback notice of a run is appended to it.
        /// </summary>
        static string buchlogFile;
        /// <summary>
        /// Starts as the moment the type is first used and changes only through SetBuchungsDatum.
        /// It dates the BuchenExtern bookings, the zeitraum lookup and the datum and beleg fields
        /// of every booking line.
        /// </summary>
        static DateTime buchungsDatum = DateTime.Now;
        /// <summary>
        /// Stamped with the current time by SetBuchungsDatum and passed unchanged to both
        /// SaveClearingData and DeleteClearing, so a rollback addresses clearing rows with the same
        /// stamp they were saved with.
        /// </summary>
        static DateTime clearingDatum = DateTime.Now;
        /// <summary>
        /// Journal document taken from the confirmation dialog. At the end it is shown together
        /// with the cover sheet.
        /// </summary>
        static C1PrintDocument printDoc = null;
        /// <summary>
        /// Selects credit mode. When true, only negative Zahlbetrag sums become records, and their
        /// sign is flipped before writing. SortierenUndZusammenfassen reads this field, so it must
        /// be set before that method runs.
        /// </summary>
        internal static bool guthabenAbrechnen = false;

        /// <summary>
        /// Header bank data of the ordering account. The public Export throws for a zero Konto or
        /// Bankleitzahl, an empty Kontoinhaber or a KennzeichenDTAUS of NotSet.
        /// </summary>
        long konto;
        long bankleitzahl;
        string kontoinhaber;
        KennzeichenDTAUS kennzeichenDTAUS;
        public long Konto
        {
            get { return konto; }
            set { konto = value; }
        }
        public long Bankleitzahl
        {
            get { return bankleitzahl; }
            set { bankleitzahl = value; }
        }
        public string Kontoinhaber
        {
            get { return kontoinhaber; }
            set { kontoinhaber = value; }
        }
        public KennzeichenDTAUS KennzeichenDTAUS
        {
            get { return kennzeichenDTAUS; }
            set { kennzeichenDTAUS = value; }
        }


        /// <summary>
        /// Das Buchungsdatum für die Erfassungen.
        /// </summary>
        public static DateTime LetztesBuchungsDatum { get { return DTAUSExport.buchungsDatum; } }
        
        /// <summary>
        /// Das gültige Buchungsdatum muss vorher gesetzt werden, damit die Clearingdaten und Erfassungen in den Mandanten zurückgespielt werden können !!!
        /// </summary>
        /// <param name="datum"></param>
        public static void SetBuchungsDatum(DateTime datum)
        {
            // Must run before Export, because the stored date is used for BuchenExtern, the
            // zeitraum lookup and the datum and beleg fields of each booking line.
            DTAUSExport.buchungsDatum = datum;
            // Each call restamps the clearing date, so all clearing rows of one run carry the time
            // of the last call made before that run.
            DTAUSExport.clearingDatum = DateTime.Now;
        }

        /// <summary>
        /// Erstellt einen Dtaus Export anhand der übergebenen Daten. Es muß ein gültiger Zeitraum hinterlegt sein, d.h. das Buchungsdatum muss vorher gesetzt worden sein. 
        /// Es werden Erfassungen erzeugt und das DTAUS-Ergebnis wird verwaltet. Ebenfalls werden ein Journal und ein Diskettenbeiblatt erzeugt.  
        /// </summary>
        /// <param name="mandantenNummer">Der Mandant aus dem die Clearingdaten gelesen werden.</param>
        /// <param name="gegenkontoClearing">Das Gegenkonto zum Bankkonto wo die ausgeglichenen Posten ausgebucht werden.</param>
        /// <param name="ownerWindow">Der Eigentümer (Aufrufer) dieses Fensters.</param>
        /// <param name="ExportFolder"></param>
        /// <param name="export">Die Bankdaten für den Header.</param>
        /// <param name="bewegungen">Die Dtaus-Bewegungen.</param>
        /// <param name="ausfDatum"></param>
        /// <param name="bewegungenEinzelnAusgeben"></param>
        /// <param name="showJournal"></param>
        /// <param name="showDiskettenbegleitschein"></param>
        /// <returns></returns>
        [Obsolete("NICHT MEHR VERWENDEN!", true)]
        public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow,
                                                   string vallaliaLw,
                                                   uint mandantenNummer,
                                                   long gegenkontoClearing,
                                                   string ExportFolder,
                                                   IDTAUSExport export,
                                                   ref List<IDTAUSBewegung> bewegungen,                                                  
                                                   DateTime ausfDatum,
                                                   bool bewegungenEinzelnAusgeben,
                                                   bool showJournal,
                                                   bool showDiskettenbegleitschein)
        {
            // The Obsolete attribute has its error flag set, so any call fails at compile time.
            // The body only returns Abbruch.
            return VerarbeitungsErgebnis.Abbruch;
        }


        /// <summary>
        /// Erstellt einen Dtaus Export anhand der übergebenen Daten. Es muß ein gültiger Zeitraum hinterlegt sein, d.h. das Buchungsdatum muss vorher gesetzt worden sein. 
        /// Es werden Erfassungen erzeugt und das DTAUS-Ergebnis wird verwaltet. Ebenfalls werden ein Journal und ein Diskettenbeiblatt erzeugt.  
        /// </summary>
        /// <param name="mandantenNummer">Der Mandant aus dem die Clearingdaten gelesen werden.</param>
        /// <param name="gegenkontoClearing">Das Gegenkonto zum Bankkonto wo die ausgeglichenen Posten ausgebucht werden.</param>
        /// <param name="ownerWindow">Der Eigentümer (Aufrufer) dieses Fensters.</param>
        /// <param name="ExportFolder"></param>
        /// <param name="dateinameErweitern"></param>
        /// <param name="export">Die Bankdaten für den Header.</param>
        /// <param name="bewegungen">Die Dtaus-Bewegungen.</param>
        /// <param name="ausfDatum"></param>
        /// <param name="bewegungenEinzelnAusgeben"></param>
        /// <param name="showJournal"></param>
        /// <param name="showDiskettenbegleitschein"></param>
        /// <param name="anzuhaengendesDatum"></param>
        /// <param name="individuellerText"></param>
        /// <returns></returns>
        [Obsolete("Bitte Überladung mit Parameter abrechnungGuthaben verwenden", false)]
        public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow,
                                                   string vallaliaLw,
                                                   uint mandantenNummer,
                                                   long gegenkontoClearing,
                                                   string ExportFolder,
                                                   bool dateinameErweitern,
                                                   string individuellerText,
                                                   string anzuhaengendesDatum,
                                                   IDTAUSExport export,
                                                   ref List<IDTAUSBewegung> bewegungen,
                                                   DateTime ausfDatum,
                                                   bool bewegungenEinzelnAusgeben,
                                                   bool showJournal,
                                                   bool showDiskettenbegleitschein)
        {
            // Forwards every argument to the newest overload with abrechnungGuthaben false, so the
            // movements are handled as positive payments.
            return DTAUSExport.Export(ownerWindow, vallaliaLw, mandantenNummer, gegenkontoClearing, ExportFolder, dateinameErweitern, individuellerText, anzuhaengendesDatum, export, ref bewegungen, ausfDatum, bewegungenEinzelnAusgeben, showJournal, showDiskettenbegleitschein, false);
        }

        /// <summary>
        /// Erstellt einen Dtaus Export anhand der übergebenen Daten. Es muß ein gültiger Zeitraum hinterlegt sein, d.h. das Buchungsdatum muss vorher gesetzt worden sein. 
        /// Es werden Erfassungen erzeugt und das DTAUS-Ergebnis wird verwaltet. Ebenfalls werden ein Journal und ein Diskettenbeiblatt erzeugt.  
        /// </summary>
        /// <param name="mandantenNummer">Der Mandant aus dem die Clearingdaten gelesen werden.</param>
        /// <param name="gegenkontoClearing">Das Gegenkonto zum Bankkonto wo die ausgeglichenen Posten ausgebucht werden.</param>
        /// <param name="ownerWindow">Der Eigentümer (Aufrufer) dieses Fensters.</param>
        /// <param name="ExportFolder"></param>
        /// <param name="dateinameErweitern"></param>
        /// <param name="export">Die Bankdaten für den Header.</param>
        /// <param name="bewegungen">Die Dtaus-Bewegungen.</param>
        /// <param name="ausfDatum"></param>
        /// <param name="bewegungenEinzelnAusgeben"></param>
        /// <param name="showJournal"></param>
        /// <param name="showDiskettenbegleitschein"></param>
        /// <param name="anzuhaengendesDatum"></param>
        /// <param name="individuellerText"></param>
        /// <param name="abrechnungGuthaben">receivable accounting, die Guthaben sind zu saldieren. </param>
        /// <returns></returns>
        [UsesTable(VallaliaDbTypEnum.Mandant, "dtaus")]
        [UsesTable(VallaliaDbTypEnum.Mandant, "dtaushilfe")]
        public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow,
                                                   string vallaliaLw,
                                                   uint mandantenNummer,
                                                   long gegenkontoClearing,
                                                   string ExportFolder,
                                                   bool dateinameErweitern,
                                                   string individuellerText,
                                                   string anzuhaengendesDatum,
                                                   IDTAUSExport export,
                                                   ref List<IDTAUSBewegung> bewegungen,
                                                   DateTime ausfDatum,
                                                   bool bewegungenEinzelnAusgeben,
                                                   bool showJournal,
                                                   bool showDiskettenbegleitschein,
                                                   bool abrechnungGuthaben)
        {
            // The private Export, SortierenUndZusammenfassen and PrintProtokoll read these statics
            // instead of parameters, so they are set first. guthabenAbrechnen in particular drives
            // both the grouping and the record filter.
            parentWindow = ownerWindow;
            mandantennummer = mandantenNummer;
            hmdlw = vallaliaLw;
            guthabenAbrechnen = abrechnungGuthaben;            

            // Rounds the amounts and fills the missing key of every movement before the header is
            // checked. A Gutschrift header gives the default key Gutschrift, and every other
            // header gives Mandatszahlung. The movements are therefore already changed when a
            // following check throws.
            CheckValues(ref bewegungen, export.KennzeichenDTAUS == KennzeichenDTAUS.Gutschrift ? KennzeichenZahlung.Gutschrift : KennzeichenZahlung.Mandatszahlung);
            // Each header check throws ArgumentException instead of returning a
            // VerarbeitungsErgebnis, so callers must catch it.
            if (export.Bankleitzahl == 0)
                throw new ArgumentException("Bankleitzahl ungültig!");
            if (export.KennzeichenDTAUS == KennzeichenDTAUS.NotSet)
                throw new ArgumentException("Kennzeichen DTAUS ungültig!");
            if (export.Konto == 0)
                throw new ArgumentException("Kontonummer ungültig!");
            if (string.IsNullOrEmpty(export.Kontoinhaber))
                throw new ArgumentException("Kontoinhaber nicht belegt!");

            // mandant is read later for the Portaltransfer flag and for attaching the output file
            // and the PDF.
            mandant = MandantenManager.GetMandant(vallaliaLw, mandantennummer);
            bool portalSend = false;
            // In mandant mode the upload always happens, without a question. Otherwise it happens
            // only when the client has Portaltransfer set and the user answers Yes.
            if (!VallaliaLizenz.MandantModeActive)
            {
                if (mandant.Portaltransfer && MessageBox.Show(ownerWindow, "Der Mandant ist für Portaltransfer eingerichtet !\r\nSollen die Clearing- und Journaldatei in das vallalia.DTS-Portal übertragen werden ?"
                    , "Dokumente ins Portal hochladen", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    portalSend = true;
                }
            }
            else
            {
                portalSend = true;
            }
            
            
            
            // When the folder path is taken by a file, that file is renamed with the suffix
            // _RENAMED, or deleted if the rename throws. If it still exists afterwards, the run
            // stops with DateiKannNichtErstelltWerden before anything is booked. An exception from
            // the delete itself is not caught here.
            if (!Directory.Exists(ExportFolder))
            {
                if (File.Exists(ExportFolder))
                {
                    try 
                    {
                        File.Move(ExportFolder, ExportFolder + "_RENAMED"); 
                    }
                    catch {  File.Delete(ExportFolder); }
                    if (File.Exists(ExportFolder))
                        return VerarbeitungsErgebnis.DateiKannNichtErstelltWerden;
                }
                Directory.CreateDirectory(ExportFolder);
            }

            // The booking log sits in the same folder as the output file.
            buchlogFile = Path.Combine(ExportFolder, "buchlog.txt");
            string name = "DTAUS";
            // Example with Konto 1234567 and Bankleitzahl 10000000: the extended name is
            // DTAUS_1234567_10000000_. Without the extension, an individual text and/or a date
            // replace the DTAUS prefix, joined by an underscore and always ending in one.
            if (dateinameErweitern)
                name += "_" + export.Konto.ToString() + "_" + export.Bankleitzahl.ToString() + "_";
            else if (!string.IsNullOrEmpty(individuellerText) || !string.IsNullOrEmpty(anzuhaengendesDatum))
            {
                // The prefix is dropped completely, so an individual text Lohn alone gives the
                // base Lohn_ and then the file Lohn_1.
                name = string.Empty;
                if (!string.IsNullOrEmpty(individuellerText))
                    name += individuellerText;
                if (!string.IsNullOrEmpty(anzuhaengendesDatum))
                {
                    // The date pattern may use J for year and T for day, which are replaced with
                    // the .NET format letters. JJJJMMTT thus becomes yyyyMMdd and is applied to
                    // the current time, not to the booking date.
                    var dte = anzuhaengendesDatum;
                    dte = dte.Replace("J", "y");
                    dte = dte.Replace("T", "d");
                    if (!string.IsNullOrEmpty(name))
                        name += "_";
                    name += DateTime.Now.ToString(dte);
                }
                name += "_";
            }                
            // Appends the first counter from 1 upward for which neither a file nor a folder
            // exists. With DTAUS1 and DTAUS2 present, the output becomes DTAUS3. The name gets no
            // extension.
            uint j = 1;
            while (File.Exists(Path.Combine(ExportFolder, name + j.ToString())) ||
                   Directory.Exists(Path.Combine(ExportFolder, name + j.ToString())))
                j++;
            ausgabeDateiname = Path.Combine(ExportFolder, name + j.ToString());
          
            // The client connection stays open for the whole private Export and is closed when it
            // returns, whatever the result.
            using (var conn = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Mandant, mandantenNummer, false))
            {
                return Export(conn, gegenkontoClearing, ausgabeDateiname, export, ref bewegungen, ausfDatum, bewegungenEinzelnAusgeben, showJournal, showDiskettenbegleitschein, portalSend);
            }
        }

        /// <summary>
        /// Applies CheckBewegung to each movement in list order with the same default key. An empty
        /// list does nothing.
        /// </summary>
        static void CheckValues(ref List<IDTAUSBewegung> bewegungen, KennzeichenZahlung kzZahlung)
        {
            for (int i = 0; i < bewegungen.Count; i++)
            {
                IDTAUSBewegung tmp = bewegungen[i];
                CheckBewegung(ref tmp, kzZahlung);                             
            }
        }

        internal static void CheckBewegung(ref IDTAUSBewegung bew, KennzeichenZahlung kzZahlung)
        {            
            // Rounds to cents with halves away from zero, so 12.345 becomes 12.35 and -12.345
            // becomes -12.35. Banker's rounding would give 12.34.
            bew.Betrag = Math.Round(bew.Betrag, 2, MidpointRounding.AwayFromZero);
            bew.Skontobetrag = Math.Round(bew.Skontobetrag, 2, MidpointRounding.AwayFromZero);
            bew.Zahlbetrag = Math.Round(bew.Zahlbetrag, 2, MidpointRounding.AwayFromZero);

            // Only an unset key is replaced. A key set by the caller is kept even when it differs
            // from the header type.
            if (bew.Schluessel == KennzeichenZahlung.NotSet)
                bew.Schluessel = kzZahlung;
        }
				
        #region private static VerarbeitungsErgebnis Export(... IDTAUSExport export, ref List<IDTAUSBewegung> bewegungen, bool showFormAnzeigeVerarbeitung, bool showJournal, bool showDiskettenbegleitschein)
        /// <summary>
        /// Erstellt einen Dtaus Export anhand der übergebenen Daten. Es muß ein gültiger Zeitraum hinterlegt sein, d.h. das Buchungsdatum muss vorher gesetzt worden sein. 
        /// Es werden Erfassungen erzeugt und das DTAUS-Ergebnis wird verwaltet. Ebenfalls werden ein Journal und ein Diskettenbeiblatt erzeugt.  
        /// </summary>
        /// <param name="export">Die Bankdaten für den Header.</param>
        /// <param name="bewegungen">Die Dtaus-Bewegungen.</param>
        /// <param name="showJournal"></param>
        /// <param name="showDiskettenbegleitschein"></param>
        /// <returns></returns>
        private static VerarbeitungsErgebnis Export(VallaliaDbConnection conn, long gegenkontoClearing,
                                                    string ExportDateiname,
                                                    IDTAUSExport export,
                                                    ref List<IDTAUSBewegung> bewegungenListe,
                                                    DateTime ausfDatum,
                                                    bool bewegungenEinzelnAusgeben,
                                                    bool showJournal,
                                                    bool showDiskettenbegleitschein,
                                                    bool dokumenteInsPortal)
        {
            // The final result flag. It copies transOK once all records are processed and decides
            // between OK and Fehlerhaft.
            bool allOK = false;

            /* Bankenstamm lesen, um BLZ im DTAUS auszutauschen! */
            List<Bank> banken = null;
            // The bank list is read once per run. It is passed to GetBank for the dialog and to
            // SaveClearingData for every booked record.
            using (var cBank = new VallaliaDbConnection(hmdlw, VallaliaDbTypEnum.Benutzer, true))
            {
                banken = BankenManager.LoadAll<Bank>(cBank);
            }
            /* Ermitteln welche Bewegungen bei einer Erfassung berücksichtigt werden sollen */
            List<IDTAUSBewegung> bewegungen = SortierenUndZusammenfassen(ref bewegungenListe, bewegungenEinzelnAusgeben);
            /* Das ist ein Array aller erstellter Buchungen die zurückgenommen werden müssen wenn ein ein Fehler auftritt */
            List<int> buchungsNummern = new List<int>();

            /* Dictionary: key= Buchungsnummer, value= Clearingnummer */
            Dictionary<int, int> buchungsCleNummern = new Dictionary<int, int>();

            // Once a booking, a clearing save or a record step fails, transOK stays false. Later
            // records are still added to the DTAUS file but no longer booked, and at the end every
            // booking made so far is undone.
            bool transOK = true;
            string dtausString = "";
            string[] werteE = new string[0];
            // One BuchenExtern serves every booking of this run as well as the rollback deletions.
            BuchenExtern buchung = new BuchenExtern(hmdlw, mandantennummer, 1, buchungsDatum);
            
            uint zeitraumsNummer = 0;
            // Finds the fiscal period that contains the booking date. If several rows match, the
            // last one read wins.
            using (var reader = VallaliaDataConnector.ExecuteReader(conn, "SELECT zeitraumsnummer FROM zeitraumsdaten WHERE beginnwirtschaftsjahr<=@datum1 AND endewirtschaftsjahr>=@datum2",
                                                                     buchungsDatum.Date, buchungsDatum.Date))
            {
                while (reader.Read())
                    zeitraumsNummer = VallaliaSQLValues.GetUInt(reader, 0);
            }
            // Without a period nothing can be booked, so the run stops with Fehlerhaft before any
            // dialog, file or booking.
            if (zeitraumsNummer == 0)
            {
                MessageBox.Show(parentWindow, "Es konnte kein Zeitraum für die Verarbeitung der Erfassungen ermittelt werden!", "Zeitraumsdaten?",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return VerarbeitungsErgebnis.Fehlerhaft;
            }

            string[] ret = new string[0];
            string log = string.Empty;
            // Makes sure the booking-failure warning box appears only once per run, while every
            // failure is still written to the log.
            bool ausgabeInfo = false;
            /* Brutto-KZ auf S oder H prüfen */
            bool bruttoBSeitenKZ = export.KennzeichenDTAUS == KennzeichenDTAUS.Gutschrift;
                      
            // The user confirms the prepared records here. Any result other than OK ends the run
            // with Abbruch before any booking or file is written. The dialog's print document
            // becomes the journal shown at the end.
            using (var dlgAnzeige = new FormAnzeigeVerarbeitung(export, true, bewegungen, bewegungenListe, ExportDateiname, hmdlw, mandantennummer, mandant, 
                                                         ClearingManager.GetBank(banken, export.Bankleitzahl, string.Empty), dokumenteInsPortal))
            {
                if (dlgAnzeige.ShowDialog(parentWindow) != DialogResult.OK)
                    return VerarbeitungsErgebnis.Abbruch;

                printDoc = dlgAnzeige.GetPrintDoc();
            }

            // cleNr is filled by SaveClearingData through ref and is paired with the booking
            // number in the rollback map.
            int clearingnummer = 0;
            int cleNr = 0;
            // The DTAUS header is built from the validated ordering account, its type and the
            // execution date.
            var dtaus = new Dtaus(export.Kontoinhaber, export.Bankleitzahl, export.Konto, export.KennzeichenDTAUS, ausfDatum);
            // Iterating as DTAUSBewegung casts each record. This holds because
            // SortierenUndZusammenfassen only returns records it created as DTAUSBewegung.
            foreach (DTAUSBewegung b in bewegungen)
            {
                // Skips records whose net sum has the wrong sign for the mode. In normal mode, for
                // example, a record of 0.00 or below is left out. Records without a receiver bank
                // code, account or name are skipped as well.
                if (guthabenAbrechnen && b.Zahlbetrag >= 0)
                    continue;
                if (!guthabenAbrechnen && b.Zahlbetrag <= 0)
                    continue;              
                if (b.EmpfaengerBlz == 0 || b.EmpfaengerKto == 0 || string.IsNullOrEmpty(b.EmpfaengerName))
                    continue;
                // Ensures the document number appears in the purpose text. An empty text becomes
                // the number, and otherwise the number is appended after a space when it is
                // missing.
                if (string.IsNullOrEmpty(b.Verwendungszweck) || !b.Verwendungszweck.Contains(b.BelegNummer))
                {
                    if (string.IsNullOrEmpty(b.Verwendungszweck))
                        b.Verwendungszweck = b.BelegNummer;
                    else
                        b.Verwendungszweck += " " + b.BelegNummer;
                }
                try
                {
                    // DTAUS amounts are positive, so in credit mode the negative sum is flipped. A
                    // Zahlbetrag of -50.00 becomes 50.00 and is passed on as 5000 cents.
                    decimal betrag = 0;
                    /* Sicherstellen das die Beträge mit dem richtigen Vorzeichen verbucht werden */
                    if (!guthabenAbrechnen)
                        betrag = b.Zahlbetrag;
                    else
                        betrag = b.Zahlbetrag * -1;
                    
                    // Add gets the amount in whole cents (110.00 becomes 11000) and the key as its
                    // integer value. werteE receives the purpose lines as the record stores them.
                    // Only a record that Add accepts is booked; a rejected one is skipped without
                    // a message.
                    if (dtaus.Add(b.EmpfaengerName, b.Verwendungszweck, ref werteE, b.EmpfaengerBlz, b.EmpfaengerKto, (long)(betrag * 100), (int)b.Schluessel))
                    {
                        /* Verwendungszweck der erzeugten DTAUS-Datei sichern! */
                        if (!guthabenAbrechnen)
                        {
                            // A zero or wrong-signed Zahlbetrag is replaced by Betrag before it
                            // goes into the booking line.
                            if (b.Zahlbetrag == 0 || b.Zahlbetrag < 0)
                                b.Zahlbetrag = b.Betrag;
                        }
                        else if (b.Zahlbetrag == 0 || b.Zahlbetrag > 0)
                            b.Zahlbetrag = b.Betrag;

                        // Keeps on the movement itself the purpose lines that were written to the
                        // file.
                        b.VwZwArr = werteE;                        

                        // Reset for each record, so an earlier record's error text, booking line
                        // or number cannot carry over into this one.
                        ret = new string[0];
                        log = string.Empty;
                        clearingnummer = 0;
                        /* Festschreiben der Einzahlung */
                        log += " konto=" + b.PersonenKonto;
                        // The booking line is a list of space-separated key=value pairs, for
                        // example " konto=10001 gegenkonto=9999 betrag=110.00 sh=H ...". Amounts
                        // are formatted to two decimals in the current culture. The optional keys
                        // sts, solmerex and ktr, skonto, sv13b and opos are only added when their
                        // values are set.
                        log += " gegenkonto=" + gegenkontoClearing;
                        if (b.Steuerschl != 0)
                            log += " sts=" + b.Steuerschl;
                        log += " betrag=" + b.Zahlbetrag.ToString("0.00");
                        // The side is S for a Gutschrift header and H for every other header type.
                        if (bruttoBSeitenKZ)
                            log += " sh=S";
                        else
                            log += " sh=H";
                        // Both cost fields are written together as soon as either is non-zero, so
                        // one of them can appear as 0.
                        if (b.Kostentraeger != 0 || b.Kostenstelle != 0)
                        {
                            log += " solmerex=" + b.Kostenstelle;
                            log += " ktr=" + b.Kostentraeger;
                        }
                        if (b.Skontobetrag != 0)
                            log += " skonto=" + b.Skontobetrag.ToString("0.00");

                        log += " datum=" + buchungsDatum.ToString("dd.MM.yyyy");
                        // The beleg field is the booking date as an eight-digit yyyyMMdd string in
                        // quotes, not the movement's own BelegNummer.
                        log += " beleg='" + buchungsDatum.ToString("yyyyMMdd") + "'";
                        if(b.Kennz13b > 0)
                            log += " sv13b=" + b.Kennz13b;
                        // opos carries the combined open-item list built in
                        // SortierenUndZusammenfassen: one quoted document number, amount, discount
                        // and discount tax key per grouped entry.
                        if (!string.IsNullOrEmpty(b.oposBuchungsText))
                            log += " opos=" + b.oposBuchungsText;
                        log += " text='Clearingerfassung aus vallalia.Zahlungsverkehr vom " + buchungsDatum.ToString("dd.MM.yyyy") + "'";
                        log += " ";

                        string fehlerGrund = String.Empty;
                        // The line is logged before booking, so the log also shows attempts that
                        // fail. Buchen returns the new booking number, or 0 on failure with
                        // messages in ret, which are joined into the failure reason.
                        if (transOK)
                        {
                            Clearing.AddBuchungsLog(buchlogFile, log);
                            clearingnummer = buchung.Buchen(log, 1206, ref ret);
                            if (clearingnummer == 0)
                            {
                                string sRet = String.Empty;
                                foreach (string sTmp in ret)
                                    sRet += sTmp;

                                fehlerGrund = sRet;
                                Clearing.AddBuchungsLog(buchlogFile, sRet);
                            }
                        }
                        // A successful booking is remembered at once, so it is rolled back even
                        // when the following clearing save fails.
                        if (transOK && clearingnummer > 0)
                        {
                            buchungsNummern.Add(clearingnummer);
                            if (!ClearingManager.SaveClearingData(banken, 
                                                                  export, 
                                                                  b, 
                                                                  clearingDatum, 
                                                                  zeitraumsNummer, 
                                                                  "O", 
                                                                  clearingnummer,
                                                                  conn, 
                                                                  ref cleNr))
                                transOK = false;

                            // The pair is stored only when a clearing number came back. The
                            // rollback deletes clearing data only for bookings found in this map.
                            if (clearingnummer > 0 && cleNr > 0)
                                buchungsCleNummern.Add(clearingnummer, cleNr);
                        }
                        else if (transOK)
                        {
                            // First booking failure: warn once, log the reason and stop booking
                            // further records, while the DTAUS file is still written.
                            if (!ausgabeInfo)
                            {
                                MessageBox.Show($"Erfassungen können nicht geschrieben werden.{Environment.NewLine}" +
                                                $"Es werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.{Environment.NewLine}" +
                                                $"Die Ausgabedatei wird dennoch erstellt.{Environment.NewLine}{Environment.NewLine}" +
                                                $"Grund: {fehlerGrund}", "Fehler beim Erstellen der Erfassung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                ausgabeInfo = true;
                            }
                            Clearing.AddBuchungsLog(buchlogFile, $"Erfassungen können nicht geschrieben werden.{Environment.NewLine}" +
                                                $"Es werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.{Environment.NewLine}" +
                                                $"Die Ausgabedatei wird dennoch erstellt.{Environment.NewLine}Grund: {fehlerGrund}");
                            // From here on, later records skip both the booking and this failure
                            // branch, because each branch tests transOK.
                            transOK = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from Add, the booking or the clearing save marks the run as
                    // failed. The loop goes on with the next record, so the file still gets every
                    // record Add accepts.
                    transOK = false;
                    Clearing.AddBuchungsLog(buchlogFile, ex.Message);
                }
            }
            // The file text is taken after the loop. It includes every record Add accepted,
            // including those whose booking was skipped after a failure.
            dtausString = dtaus.GetDTAUSString();
            allOK = transOK;
            if (!allOK)
            {                
                Clearing.AddBuchungsLog(buchlogFile, "Erfassungen werden zurück gesetzt!");
                if (buchung == null)
                    buchung = new BuchenExtern(hmdlw, mandantennummer, 1, buchungsDatum.Date);

                // Bookings are deleted newest first. Clearing data is deleted only for bookings
                // that have an entry in buchungsCleNummern, using the same zeitraum and clearing
                // date as when it was saved.
                for (int i = buchungsNummern.Count - 1; i >= 0; i--)
                {
                    buchung.Loeschen(buchungsNummern[i]);
                    if (buchungsCleNummern.ContainsKey(buchungsNummern[i]))
                    {
                        int clearingnr = buchungsCleNummern[buchungsNummern[i]];
                        // The booking number is passed along with the clearing number, so
                        // DeleteClearing gets both keys of the pair.
                        ClearingManager.DeleteClearing(conn, clearingnr, zeitraumsNummer, buchungsNummern[i], clearingDatum);
                    }
                }
            }
            else
            {
                // On success only a log line is written, and all bookings and clearing rows stay
                // in place.
                Clearing.AddBuchungsLog(buchlogFile, "Transaction wird abgeschlossen.");
            }
            /* Vom erfassten DTAUS-Datensatz die Datei erzeugen! */
            if (!string.IsNullOrEmpty(ExportDateiname))
            {
                // Writes the DTAUS text in ASCII and overwrites any file of the same name. The
                // ASCII encoder replaces every non-ASCII character with a question mark.
                using (TextWriter ausgabe = new StreamWriter(ExportDateiname, false, Encoding.ASCII))
                {
                    ausgabe.Write(dtausString);
                    ausgabe.Flush();
                    ausgabe.Close();
                }
                /* im Portal abgelegen */
                if (File.Exists(ExportDateiname))
                {
                    // The written file is attached to the client's documents under Auswertungen,
                    // with the chosen portal flag.
                    Clearing.AddAnlageToFibuMandant(parentWindow, hmdlw, mandantennummer, mandant, DTSKategorie.Auswertungen, ExportDateiname, null, false, dokumenteInsPortal, null, out String result);
                    // A non-empty result is shown as a warning and skips the mail step.
                    if (!String.IsNullOrEmpty(result))
                        MessageBox.Show(result, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else if (dokumenteInsPortal)
                    {
                        // PortalUpload.SendMail is called for the client only after a successful
                        // attachment and only when portal upload was chosen.
                        Vallalia.Export.PortalUpload.SendMail(hmdlw, mandantennummer, out result);
                        if (!String.IsNullOrEmpty(result))
                            MessageBox.Show(result, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            /* Ein Diskettenbegleitblatt werden erzeugt und temporär gedruckt */
            string[] werteA = dtaus.GetDTAUSA();
            // werteE is reused here for the trailer values of the file, which PrintProtokoll reads
            // as count, sum in cents and the two checksums.
            werteE = dtaus.GetDTAUSE();

            // Builds, previews, stores and attaches the cover sheet. It returns null when the
            // header or trailer values have fewer than three items.
            C1PrintDocument printDocDisk = PrintProtokoll(ExportDateiname, werteA, werteE, dokumenteInsPortal);
            /* Journal und Diskettenbegleitblatt anzeigen */
            if (showJournal & showDiskettenbegleitschein)
                Clearing.ShowCombinedDocs(parentWindow, printDoc, printDocDisk);
            else if (showJournal)
                Clearing.ShowCombinedDocs(parentWindow, printDoc, null);
            else if (showDiskettenbegleitschein)
                Clearing.ShowCombinedDocs(parentWindow, null, printDocDisk);
            
            buchung = null;

            GC.Collect();
            // The result reflects only the bookings and clearing saves. The file may have been
            // written even when Fehlerhaft is returned.
            if (allOK)
                return VerarbeitungsErgebnis.OK;
            else
                return VerarbeitungsErgebnis.Fehlerhaft;
        }
        #endregion

        #region SortierenUndZusammenfassen
        /// <summary>
        /// Sorts the caller's list in place, fills missing purpose texts and groups the entries
        /// that have complete bank data by personal account, ordering account and receiving
        /// account. It then either nets each group into as few records as the purpose length
        /// allows, or turns every entry into its own record. Each input entry gets an Ergebnis and,
        /// when used, the position of the record it went into. The returned records are new
        /// objects; the caller's entries keep their own amounts.
        /// </summary>
        internal static List<IDTAUSBewegung> SortierenUndZusammenfassen(ref List<IDTAUSBewegung> bewegungen, bool bewegungenEinzelnAusgeben)
        {
            // Maps each account and bank combination to its entries in sorted order. Only entries
            // with complete bank data are added.
            Dictionary<string, List<DTAUSBewegung>> dict = new Dictionary<string, List<DTAUSBewegung>>();
            List<IDTAUSBewegung> ergebnis = new List<IDTAUSBewegung>();
            /* sortieren */
            bewegungen.Sort();
            /* manuelle Verwendungszweckangaben berücksichtigen */
            /* Zahlungsempfänger/in und Zahlungsgrund (insgesamt maximal 27 Zeichen) */
            foreach (IDTAUSBewegung bew in bewegungen)
            {
                // A missing purpose becomes "Re. " plus the document number and amount, for
                // example Re. R100 / 25.50, with the current culture's decimal separator.
                if (string.IsNullOrEmpty(bew.Verwendungszweck))
                    bew.Verwendungszweck = "Re. " + bew.BelegNummer + " / " + bew.Zahlbetrag.ToString("#0.00");
                // A manual purpose is appended after a space, and the total is cut to Dtaus.maxVZL
                // characters.
                if (!string.IsNullOrEmpty(bew.ManuellerVerwendungszweck))
                {
                    bew.Verwendungszweck = bew.Verwendungszweck + " " + bew.ManuellerVerwendungszweck;
                    if (bew.Verwendungszweck.Length > Dtaus.maxVZL)
                        bew.Verwendungszweck = bew.Verwendungszweck.Substring(0, Dtaus.maxVZL);
                }
                // Entries missing any ordering or receiving bank code or account get AngabenFehlen
                // and never reach a record.
                if (bew.AuftraggeberBlz > 0 && bew.AuftraggeberKto > 0 && bew.EmpfaengerBlz > 0 && bew.EmpfaengerKto > 0)
                {
                    // Example: PersonenKonto 10001, ordering bank 10000000 with account 1234 and
                    // receiver 20000000 with account 5678 give the key
                    // 10001_100000001234_200000005678.
                    string key = bew.PersonenKonto + "_" + bew.AuftraggeberBlz + bew.AuftraggeberKto + "_" + bew.EmpfaengerBlz + bew.EmpfaengerKto;
                    // Adding to a group casts the entry to DTAUSBewegung, so an entry of another
                    // IDTAUSBewegung type with complete bank data throws InvalidCastException.
                    if (!dict.ContainsKey(key))
                        dict.Add(key, new List<DTAUSBewegung>(new DTAUSBewegung[] { (DTAUSBewegung)bew }));
                    else
                        dict[key].Add((DTAUSBewegung)bew);

                    // AngabenKorrekt is provisional. The check at the end turns it into OK or
                    // NegativerSaldo.
                    bew.Ergebnis = VerarbeitungsErgebnis.AngabenKorrekt;
                }
                else
                    bew.Ergebnis = VerarbeitungsErgebnis.AngabenFehlen;
            }

            // Record numbers start at 1 and count across all groups. Each entry taken stores the
            // number of the record it joined.
            int ct = 1;
            // Normal netting: entry 0 opens the record if adding it keeps the sum at zero or above
            // and the texts fit. After that, the last untaken entry is tried first; otherwise
            // entry j is tried. A positive sum whose text no longer fits closes the record and
            // starts a new one with j. A negative sum with fitting text ends the group, and one
            // with too long text skips j. Credit mode mirrors this with reversed signs.
            if (!bewegungenEinzelnAusgeben)
            {
                foreach (var kvp in dict)
                {
                    // max is the last entry still available. Taking from the end shrinks it, so j
                    // and max move towards each other.
                    int max = kvp.Value.Count - 1;
                    int removeEntry = -1;
                    // A fresh record is started for each group, so a record never mixes entries of
                    // different account combinations.
                    DTAUSBewegung current = new DTAUSBewegung();
                    for (int j = 0; j <= max; j++)
                    {
                        removeEntry = -1;

                        if (guthabenAbrechnen)
                        {
                            // The length test adds two characters to the two text lengths, so two
                            // texts of 12 characters each fit only when maxVZL is at least 26.
                            if (j > 0 && (current.Zahlbetrag + kvp.Value[max].Zahlbetrag <= 0 && current.Verwendungszweck.Length + kvp.Value[max].Verwendungszweck.Length + 2 <= Dtaus.maxVZL))
                            {
                                removeEntry = max;
                                max--;
                                // Decrementing j lets the loop's increment bring it back to the
                                // same index, so entry j is tried again against the smaller max.
                                j--;
                            }
                            else if (j > 0 && (current.Zahlbetrag + kvp.Value[j].Zahlbetrag <= 0 && current.Verwendungszweck.Length + kvp.Value[j].Verwendungszweck.Length + 2 <= Dtaus.maxVZL))
                                removeEntry = j;
                            else if (j > 0 && current.Zahlbetrag + kvp.Value[j].Zahlbetrag < 0)
                            {
                                // Reached only when the text of entry j no longer fits. The record
                                // so far is closed under the current number, and entry j opens the
                                // next record with the next number.
                                current.Ergebnis = VerarbeitungsErgebnis.OK;
                                current.position = ct;
                                ergebnis.Add(current);
                                current = new DTAUSBewegung();
                                ct++;
                                removeEntry = j;
                            }
                            else if (j > 0 && current.Verwendungszweck.Length + kvp.Value[j].Verwendungszweck.Length + 2 <= Dtaus.maxVZL)
                                break;
                            else if (j == 0 && (current.Zahlbetrag + kvp.Value[j].Zahlbetrag <= 0 && current.Verwendungszweck.Length + kvp.Value[j].Verwendungszweck.Length + 2 <= Dtaus.maxVZL))
                                removeEntry = j;
                            else if (j == 0)
                                break;
                        }
                        else
                        {
                            // Trace for a normal group with the amounts 100, 30 and -20 in that
                            // order. j=0 takes 100. At j=1 the last entry, -20, gives 80, so it is
                            // taken and max drops to 1. j=1 then tries 30, which gives 110 and is
                            // taken; max becomes 0 and the loop ends with one record of 110.00.
                            if (j > 0 && (current.Zahlbetrag + kvp.Value[max].Zahlbetrag >= 0 && current.Verwendungszweck.Length + kvp.Value[max].Verwendungszweck.Length + 2 <= Dtaus.maxVZL))
                            {
                                removeEntry = max;
                                max--;
                                j--;
                            }
                            else if (j > 0 && (current.Zahlbetrag + kvp.Value[j].Zahlbetrag >= 0 && current.Verwendungszweck.Length + kvp.Value[j].Verwendungszweck.Length + 2 <= Dtaus.maxVZL))
                                removeEntry = j;
                            else if (j > 0 && current.Zahlbetrag + kvp.Value[j].Zahlbetrag > 0)
                            {
                                current.Ergebnis = VerarbeitungsErgebnis.OK;
                                current.position = ct;
                                ergebnis.Add(current);
                                current = new DTAUSBewegung();
                                ct++;
                                removeEntry = j;
                            }
                            else if (j > 0 && current.Verwendungszweck.Length + kvp.Value[j].Verwendungszweck.Length + 2 <= Dtaus.maxVZL)
                                break;
                            else if (j == 0 && (current.Zahlbetrag + kvp.Value[j].Zahlbetrag >= 0 && current.Verwendungszweck.Length + kvp.Value[j].Verwendungszweck.Length + 2 <= Dtaus.maxVZL))
                                removeEntry = j;
                            else if (j == 0)
                                break;
                        }

                        // Taking an entry adds its amounts and appends its purpose text after a
                        // space, then cuts the result to maxVZL characters. The first text is led
                        // by "KdNr: " and the customer number when there is one.
                        if (removeEntry > -1)
                        {
                            current.Zahlbetrag += kvp.Value[removeEntry].Zahlbetrag;
                            current.Betrag += kvp.Value[removeEntry].Betrag;
                            current.Skontobetrag += kvp.Value[removeEntry].Skontobetrag;
                            if (String.IsNullOrEmpty(current.Verwendungszweck) && !String.IsNullOrEmpty(kvp.Value[removeEntry].Kundennummer))
                                current.Verwendungszweck = "KdNr: " + kvp.Value[removeEntry].Kundennummer;

                            if (!string.IsNullOrEmpty(current.Verwendungszweck))
                                current.Verwendungszweck += " ";
                            current.Verwendungszweck += kvp.Value[removeEntry].Verwendungszweck;

                            if (current.Verwendungszweck.Length > Dtaus.maxVZL)
                                current.Verwendungszweck = current.Verwendungszweck.Substring(0, Dtaus.maxVZL);

                            // Bank codes and accounts are equal within a group because they form
                            // the key. The names come from the latest entry taken.
                            current.AuftraggeberBlz = kvp.Value[removeEntry].AuftraggeberBlz;
                            current.AuftraggeberKto = kvp.Value[removeEntry].AuftraggeberKto;
                            current.AuftraggeberName = kvp.Value[removeEntry].AuftraggeberName;
                            current.EmpfaengerBlz = kvp.Value[removeEntry].EmpfaengerBlz;
                            current.EmpfaengerKto = kvp.Value[removeEntry].EmpfaengerKto;
                            current.EmpfaengerName = kvp.Value[removeEntry].EmpfaengerName;
                            // For the coded fields, a positive value from the new entry replaces
                            // the stored one and a zero never overwrites a set value, so the last
                            // non-zero value wins.
                            if (current.Kennz13b == 0 || kvp.Value[removeEntry].Kennz13b > 0)
                                current.Kennz13b = kvp.Value[removeEntry].Kennz13b;
                            if (current.Kostenstelle == 0 || kvp.Value[removeEntry].Kostenstelle > 0)
                                current.Kostenstelle = kvp.Value[removeEntry].Kostenstelle;
                            if (current.Kostentraeger == 0 || kvp.Value[removeEntry].Kostentraeger > 0)
                                current.Kostentraeger = kvp.Value[removeEntry].Kostentraeger;
                            if (current.PersonenKonto == 0 || kvp.Value[removeEntry].PersonenKonto > 0)
                                current.PersonenKonto = kvp.Value[removeEntry].PersonenKonto;
                            if (current.Schluessel == KennzeichenZahlung.NotSet || kvp.Value[removeEntry].Schluessel != KennzeichenZahlung.NotSet)
                                current.Schluessel = kvp.Value[removeEntry].Schluessel;
                            if (current.SkontoStS == 0 || kvp.Value[removeEntry].SkontoStS > 0)
                                current.SkontoStS = kvp.Value[removeEntry].SkontoStS;
                            if (current.Steuerschl == 0 || kvp.Value[removeEntry].Steuerschl > 0)
                                current.Steuerschl = kvp.Value[removeEntry].Steuerschl;
                            // The document number follows the newest document date among the
                            // entries taken.
                            if (current.BelegDatum < kvp.Value[removeEntry].BelegDatum)
                            {
                                current.BelegDatum = kvp.Value[removeEntry].BelegDatum;
                                current.BelegNummer = kvp.Value[removeEntry].BelegNummer;
                            }
                            // Collects one open-item part per entry taken, separated by ';'. Each
                            // part holds the quoted document number ('' when empty), amount,
                            // discount and discount tax key, with commas turned into dots. For two
                            // entries R1 with 100 and R2 with -20 the result is
                            // 'R1',100.00,0.00,0;'R2',-20.00,0.00,0.
                            if (!String.IsNullOrEmpty(current.oposBuchungsText))
                                current.oposBuchungsText += ";";
                            current.oposBuchungsText += (String.IsNullOrEmpty(kvp.Value[removeEntry].BelegNummer) ? "''" : "'" + kvp.Value[removeEntry].BelegNummer + "'") + ","
                                                     + kvp.Value[removeEntry].Zahlbetrag.ToString("#0.00").Replace(",", ".") + ","
                                                     + kvp.Value[removeEntry].Skontobetrag.ToString("#0.00").Replace(",", ".") + ","
                                                     + kvp.Value[removeEntry].SkontoStS.ToString();

                            // Marks the entry as used in record ct. The reset below and the final
                            // check rely on this mark.
                            kvp.Value[removeEntry].Uebernommen = true;
                            kvp.Value[removeEntry].position = ct;
                            kvp.Value[removeEntry].Ergebnis = VerarbeitungsErgebnis.OK;
                        }
                    }
                    // A record is kept only if its final sum has the mode's sign. A normal group
                    // netting to 0.00, for example, is dropped.
                    if (guthabenAbrechnen && current.Zahlbetrag < 0 || !guthabenAbrechnen && current.Zahlbetrag > 0)
                    {
                        current.Ergebnis = VerarbeitungsErgebnis.OK;
                        current.position = ct;
                        ergebnis.Add(current);
                        ct++;
                    }
                    else
                    {
                        // A dropped record frees the number ct for the next group. Only the
                        // entries carrying that number are reset, so entries of records already
                        // closed in this group keep their OK.
                        current.Ergebnis = VerarbeitungsErgebnis.NegativerSaldo;
                        for (int j = 0; j < kvp.Value.Count; j++)
                        {
                            if (kvp.Value[j].position == ct)
                            {
                                kvp.Value[j].Uebernommen = false;
                                kvp.Value[j].position = 0;
                                kvp.Value[j].Ergebnis = VerarbeitungsErgebnis.NegativerSaldo;
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var kvp in dict)
                {
                    // Single-output mode: each entry becomes its own record. Only a Zahlbetrag
                    // with the sign for this mode is kept, and entries left out
                    // keep Uebernommen unset.
                    for (int j = kvp.Value.Count, k = 0; k < j; k++)
                    {
                        // Copies the same fields as netting mode does, but each record holds
                        // exactly one entry, so the coded fields are taken as they are.
                        DTAUSBewegung current = new DTAUSBewegung();
                        current.Zahlbetrag += kvp.Value[k].Zahlbetrag;
                        current.Betrag += kvp.Value[k].Betrag;
                        current.Skontobetrag += kvp.Value[k].Skontobetrag;
                        if (String.IsNullOrEmpty(current.Verwendungszweck) && !String.IsNullOrEmpty(kvp.Value[k].Kundennummer))
                            current.Verwendungszweck = "KdNr: " + kvp.Value[k].Kundennummer;

                        if (!string.IsNullOrEmpty(current.Verwendungszweck))
                            current.Verwendungszweck += " ";
                        current.Verwendungszweck += kvp.Value[k].Verwendungszweck;

                        if (current.Verwendungszweck.Length > Dtaus.maxVZL)
                            current.Verwendungszweck = current.Verwendungszweck.Substring(0, Dtaus.maxVZL);

                        current.AuftraggeberBlz = kvp.Value[k].AuftraggeberBlz;
                        current.AuftraggeberKto = kvp.Value[k].AuftraggeberKto;
                        current.AuftraggeberName = kvp.Value[k].AuftraggeberName;
                        current.EmpfaengerBlz = kvp.Value[k].EmpfaengerBlz;
                        current.EmpfaengerKto = kvp.Value[k].EmpfaengerKto;
                        current.EmpfaengerName = kvp.Value[k].EmpfaengerName;
                        current.Kennz13b = kvp.Value[k].Kennz13b;
                        current.Kostenstelle = kvp.Value[k].Kostenstelle;
                        current.Kostentraeger = kvp.Value[k].Kostentraeger;
                        current.PersonenKonto = kvp.Value[k].PersonenKonto;
                        current.Schluessel = kvp.Value[k].Schluessel;
                        current.SkontoStS = kvp.Value[k].SkontoStS;
                        current.Steuerschl = kvp.Value[k].Steuerschl;
                        if (current.BelegDatum < kvp.Value[k].BelegDatum)
                        {
                            current.BelegDatum = kvp.Value[k].BelegDatum;
                            current.BelegNummer = kvp.Value[k].BelegNummer;
                        }
                        if (!String.IsNullOrEmpty(current.oposBuchungsText))
                            current.oposBuchungsText += ";";
                        current.oposBuchungsText += (String.IsNullOrEmpty(kvp.Value[k].BelegNummer) ? "''" : "'" + kvp.Value[k].BelegNummer + "'") + ","
                                                 + kvp.Value[k].Zahlbetrag.ToString("#0.00").Replace(",", ".") + ","
                                                 + kvp.Value[k].Skontobetrag.ToString("#0.00").Replace(",", ".") + ","
                                                 + kvp.Value[k].SkontoStS.ToString();
                        // An entry with the wrong sign gets no record, no position and no OK.
                        if (guthabenAbrechnen && current.Zahlbetrag < 0m || !guthabenAbrechnen && current.Zahlbetrag > 0m)
                        {
                            current.Ergebnis = VerarbeitungsErgebnis.OK;
                            current.position = ct;
                            ergebnis.Add(current);
                            kvp.Value[k].Uebernommen = true;
                            kvp.Value[k].position = ct;
                            kvp.Value[k].Ergebnis = VerarbeitungsErgebnis.OK;
                            ct++;
                        }
                    }
                }
            }

            /* Ergebnis überprüfen */
            foreach (IDTAUSBewegung b in bewegungen)
            {
                // Turns the provisional AngabenKorrekt into OK when a grouped entry equal to it
                // has Uebernommen set, and into NegativerSaldo when that flag is false. Equality
                // is decided by the entries' Equals.
                if (b.Ergebnis == VerarbeitungsErgebnis.AngabenKorrekt)
                {
                    foreach (var kvp in dict)
                        foreach (DTAUSBewegung d in kvp.Value)
                            if (d.Equals(b))
                                b.Ergebnis = d.Uebernommen ? VerarbeitungsErgebnis.OK : VerarbeitungsErgebnis.NegativerSaldo;
                }
            }
            // Only the combined or single records are returned. Entries that were left out reach
            // the caller solely through their Ergebnis.
            return ergebnis;
        }
        #endregion

        /// <summary>
        /// Builds the cover sheet from the trailer values (count, sum in cents, bank code and
        /// account checksums) and the header values (orderer, bank code, account, execution date).
        /// It shows the sheet in a modal preview, exports it as a PDF next to the output file and
        /// attaches the PDF to the client.
        /// </summary>
        private static C1PrintDocument PrintProtokoll(string ausgabedatei, string[] werteA, string[] werteE, bool dokumentenPortal)
        {
            // Returns null and builds nothing when either array is missing or has fewer than three
            // items.
            if (werteE == null || werteE.Length < 3 || werteA == null || werteA.Length < 3) return null;

            // Page settings are not taken from the installed default printer.
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            C1PrintDocument doc = new C1PrintDocument();
            decimal summeBetrag = 0;
            // The trailer sum is in cents, so 123456 is printed as 1,234.56. A value that does not
            // parse stays 0.
            decimal.TryParse(werteE[1], out summeBetrag);
            if (summeBetrag > 0)
                summeBetrag = summeBetrag / 100m;
            // The checksums are left-padded with zeros to 17 digits, so 4711 becomes
            // 00000000000004711.
            while (werteE[2].Length < 17)
                werteE[2] = "0" + werteE[2];

            while (werteE[3].Length < 17)
                werteE[3] = "0" + werteE[3];

            RenderTable rt = new RenderTable();
            // The page header carries the title with a bottom line and the subtitle, with fixed
            // heights for rows 0 and 2.
            using (Font font = new Font("Tahoma", 10, FontStyle.Bold))
            {
                rt.Cells[0, 0].RenderObject = new RenderText("Diskettenbegleitzettel", font);
                rt.Cells[1, 0].RenderObject = new RenderText("   ", font);
            }
            using (Font font = new Font("Tahoma", 8, FontStyle.Bold))
            {
                rt.Cells[2, 0].RenderObject = new RenderText("Belegloser Datenträgeraustausch", font);
                rt.Cells[3, 0].RenderObject = new RenderText("   ", font);
            }
            rt.Rows[0].Height = new Unit(15, UnitTypeEnum.Mm);
            rt.Cells[0, 0].Style.Borders.Bottom = new LineDef(Color.Black);
            rt.Rows[2].Height = new Unit(10, UnitTypeEnum.Mm);
            (doc as C1PrintDocument).PageLayout.PageHeader = rt;

            rt = new RenderTable();
            // [pageno] is filled with the page number when the document is generated.
            rt.Cells[0, 1].RenderObject = new RenderText("Seite: [pageno]", AlignHorzEnum.Center);
            rt.Cols[0].Width = "100%parent";
            (doc as C1PrintDocument).PageLayout.PageFooter = rt;

            rt = new RenderTable();
            // Labels go in the left column and values in the right one, with an empty middle
            // column of 20 percent.
            rt.Cols[0].Width = "40%parent";
            rt.Cols[1].Width = "20%parent";
            rt.Cols[2].Width = "40%parent";
            rt.Rows[0].Height = new Unit(12, UnitTypeEnum.Mm);
            // Each entry advances row by two and fills row-1 with a blank spacer, so labels and
            // values sit on every second row.
            int row = 0;
            using (Font font = new Font("Tahoma", 8, FontStyle.Bold))
            {
                // werteA[2] names the bank in the heading and appears again on the Bankleitzahl
                // line further down.
                rt.Cells[row, 0].RenderObject = new RenderText("Sammelüberweisungsauftrag an " + werteA[2], font);
            }
            using (Font font = new Font("Tahoma", 8, FontStyle.Regular))
            {
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("VOL-Nummer der Diskette", font);
                // The volume number is always printed as 1.
                rt.Cells[row, 2].RenderObject = new RenderText("1", font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Dateiname", font);
                // The full output path is printed, not only the file name.
                rt.Cells[row, 2].RenderObject = new RenderText(ausgabedatei, font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Erstellungsdatum", font);
                // The creation date is the current day, not the booking or execution date.
                rt.Cells[row, 2].RenderObject = new RenderText(DateTime.Now.ToString("dd.MM.yyyy"), font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Anzahl der Datensätze C (Stückzahl)", font);
                rt.Cells[row, 2].RenderObject = new RenderText(werteE[0], font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Summe EUR der Datensätze C", font);
                rt.Cells[row, 2].RenderObject = new RenderText(summeBetrag.ToString("#,##0.00"), font, AlignHorzEnum.Right);
            }
            using (Font font = new Font("Tahoma", 8, FontStyle.Bold))
            {
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Kontrollsumme der Kontonummern", font);
            }
            using (Font font = new Font("Tahoma", 8, FontStyle.Regular))
            {
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("  der Überweisungs-Empfänger", font);
                // The account checksum comes from werteE[3], while the bank code checksum below
                // comes from werteE[2].
                rt.Cells[row, 2].RenderObject = new RenderText(werteE[3], font, AlignHorzEnum.Right);
            }
            using (Font font = new Font("Tahoma", 8, FontStyle.Bold))
            {
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Kontrollsumme der Bankleitzahlen", font);
            }

            using (Font font = new Font("Tahoma", 8, FontStyle.Regular))
            {
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("  der Überweisungs-Empfänger", font);
                rt.Cells[row, 2].RenderObject = new RenderText(werteE[2], font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Bankleitzahl", font);
                rt.Cells[row, 2].RenderObject = new RenderText(werteA[2], font, AlignHorzEnum.Right);
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Kontonummer", font);
                rt.Cells[row, 2].RenderObject = new RenderText(werteA[3], font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Auftraggeber", font);
                rt.Cells[row, 2].RenderObject = new RenderText(werteA[0], font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("Auszuführen am/bis", font);
                // werteA[4] is printed as the execution date, in the form Dtaus gives it.
                rt.Cells[row, 2].RenderObject = new RenderText(werteA[4], font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 2].RenderObject = new RenderText("", font, AlignHorzEnum.Right);

                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                // Signature block: today's date above a line, with the labels for date and
                // signature below it.
                rt.Cells[row, 0].RenderObject = new RenderText(DateTime.Now.ToString("dd.MM.yyyy"), font);
                rt.Cells[row, 2].RenderObject = new RenderText("", font, AlignHorzEnum.Right);
                rt.Cells[row, 0].Style.Borders.Bottom = new LineDef(Color.Black);
                row += 2;
                rt.Cells[row - 1, 0].RenderObject = new RenderText("  ", font);
                rt.Cells[row, 0].RenderObject = new RenderText("(Datum)          (Unterschrift)", font);
                rt.Cells[row, 2].RenderObject = new RenderText("", font, AlignHorzEnum.Right);
            }
            (doc as C1PrintDocument).Body.Children.Add(rt);
            // Generate lays out the pages before the preview and the PDF export use them.
            doc.Generate();

            using (var f = new FormPrintPreview((C1PrintDocument)doc, false, false))
            {
                // The PDF is exported only after the preview closes. Its name is built from the
                // output file, so DTAUS_3 gives "Diskettenbegleitzettel DTAUS_3.pdf" in the same
                // folder.
                f.ShowDialog();
                FileInfo pdfFile = new FileInfo(ausgabedatei);
                string fileName = Path.Combine(pdfFile.DirectoryName, "Diskettenbegleitzettel " + pdfFile.Name + ".pdf");
                (doc as C1PrintDocument).Export(fileName, ExportProviders.PdfExportProvider, null, true);
                if (File.Exists(fileName))
                {
                    // The PDF is attached under Auswertungen with the same portal flag as the
                    // DTAUS file. A non-empty result is shown as a warning.
                    Clearing.AddAnlageToFibuMandant(parentWindow, hmdlw, mandantennummer, mandant, DTSKategorie.Auswertungen, fileName, null, false, dokumentenPortal, null, out String result);
                    if (!String.IsNullOrEmpty(result))
                        MessageBox.Show(result, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // The generated document is returned for the combined display with the journal.
            return doc;
        }

    }
}
