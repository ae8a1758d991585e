/*
 * Writes a run of credit transfers or direct debits as one EDIFACT message and books each payment
 * as a clearing entry in the client's accounting. The message is PAYMUL for credit transfers and
 * DIRDEB otherwise. The public Export checks the bank data, stores the client, address, currency
 * and connection value in static fields, and picks a free output file name. It then opens the
 * client database and calls the private Export. The private Export loads the bank list, checks
 * that a fiscal period covers the booking date, merges the payments, lets the user confirm them
 * and runs ErstellenDateiEdifact inside a transaction scope. ErstellenDateiEdifact writes the
 * header, the collector, one block per payment and the trailer, booking each payment as it goes,
 * and then attaches the file to the client.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Transactions;
using System.Windows.Forms;
using C1.C1Preview;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Export;
using Vallalia.Fibu.Clearing.DTAUS;
using Vallalia.Interop.Fibu;
using Vallalia.Kanzlei.Portal;
using Vallalia.Stamm;

namespace Vallalia.Fibu.Clearing.EDIFACT
{
  /// <summary>
  /// All members are static, and the state of a run lives in the fields below. Each call to the
  /// public Export overwrites them, so one run's values hold until the next call.
  /// </summary>
  public class EdiFactExporter
  {
    /// <summary>
    /// Owner window for the confirmation dialog, the message boxes and the portal calls. It is set
    /// by the public Export.
    /// </summary>
    static System.Windows.Forms.IWin32Window parentWindow;
    /// <summary>
    /// Full path of the output file, without an extension. The public Export chooses it before the
    /// dialog and ErstellenDateiEdifact read it.
    /// </summary>
    static string ausgabeDateiname=String.Empty;
    /// <summary>
    /// Booking date used for the period lookup, the booking text and the document reference. It is
    /// set when the class is first used and is not reassigned in this class.
    /// </summary>
    static DateTime buchungsDatum=DateTime.Now;
    /// <summary>
    /// Print document taken from the confirmation dialog and passed to ShowCombinedDocs once the
    /// file has been written.
    /// </summary>
    static C1PrintDocument printDoc=null;
    static uint mandantennummer=0;
    static string kzWaehrungISO;                                            // Waehrung in ISO 4217
    /// <summary>
    /// Set from vallaliaLw. It is passed to the database connections, the booking interface and the
    /// portal calls.
    /// </summary>
    static string hmdlw;
    /// <summary>
    /// Client address. Its Land value selects the code list qualifier of every FII segment and the
    /// SEQ form for direct debits.
    /// </summary>
    static Adresse MandAdr=null;
    static Mandant MandData=null;
    /// <summary>
    /// Banks loaded from the base data by the private Export and handed to SaveClearingData for
    /// each booking.
    /// </summary>
    static List<Bank> bankenListe=null;
    /// <summary>
    /// buchlog.txt in the export folder. Each booking text and each booking error is appended to
    /// it.
    /// </summary>
    static string buchlogFile;

    /// <summary>
    /// Fills Vt with up to 14 upper-case purpose lines of exactly 27 characters; any overflow past
    /// 27 is moved to the front of the next line; overflow of the last line of Vt is dropped.
    /// AnzVt and i are value parameters, so what is
    /// counted here never reaches the caller.
    /// </summary>
    static void checkVerwendungsText(ref string[] Vt, ref string[] Vz, int AnzVt, int i1, int i)
    {
      AnzVt=0;
      // A null source produces 14 empty lines.
      if(Vz==null)
        Vz=new string[0];
      i=0;
      {
        // All 14 lines are cleared first because the caller reuses one array for every payment;
        // otherwise text from the previous payment would remain.
        for(; i < 14; i++)
        {
          Vt[i]=string.Empty;
        }
      }
      i=0;
      {
        for(; i < 14; i++)
        {
          if(Vz.Length>i)
          {
            if(!string.IsNullOrEmpty(Vz[i]))
            {
              AnzVt++;
              // Appending keeps any overflow carried in from the line before in front of this
              // source line.
              Vt[i]=Vt[i] + Vz[i].ToUpper();
              if(Vt[i].Length < 27)
              {
                Vt[i]=Vt[i] + new String(' ', 27 - Vt[i].Length);
              }
            }
          }

          // Example: a 30-character line keeps its first 27 characters, and the last 3 move to the
          // front of line i+1. That line is then padded or split again on the next pass.
          if(Vt[i].Length > 27)
          {
            if(i + 1 < Vt.Length)
              Vt[i + 1]=Vt[i].Substring(27) + Vt[i + 1];
            Vt[i]=Vt[i].Substring(0, 27);
            AnzVt=i;
          }
          else
          {
            // This pads a line that holds only carried overflow and has no source text at its
            // index. Lines that are still empty stay empty, and the FTX loop skips them later.
            if(!string.IsNullOrEmpty(Vt[i]))
            {
              if(Vt[i].Length < 27)
              {
                Vt[i]=Vt[i] + new String(' ', 27 - Vt[i].Length);
                AnzVt=i;
              }
            }
            //ansonsten leer

          }
        }
      }
    }

    /// <summary>
    /// Writes Satz to tw unchanged. The loop counts into its own parameter copy, so the caller
    /// keeps its segment count through ZaehleSegmente.
    /// </summary>
    private static void schreiben2(string Hilfe, int p, int SumSegmente, string Satz, System.IO.TextWriter tw)
    {
      Hilfe=Satz;
      string[] a=new string[] { "'" };
      string[] b=Hilfe.Split(a, StringSplitOptions.None);

      int d=b.Length;
      int e=0;

      for(e=0; e < d; e++)
      {
        if(!string.IsNullOrEmpty(b[e]))
        {
          // A part ending in "?" is taken as an escaped apostrophe, not as the end of a segment.
          if(b[e].Substring(b[e].Length - 1)!="?")
          {
            SumSegmente++;
          }
        }
      }
      tw.Write(Satz);
      Satz="";
    }

    /// <summary>
    /// Reads the static fields set by the public Export. It returns Fehlerhaft before opening the
    /// file when no period covers the booking date. Otherwise it writes the file, books each
    /// payment and returns OK, even if booking stopped partway.
    /// </summary>
    private static VerarbeitungsErgebnis ErstellenDateiEdifact(VallaliaDbConnection dbConn, long gegenkontoClearing, IDTAUSExport export, List<IDTAUSBewegung> bewegungen, bool dokumentenPortal)
    {
      string nachricht=string.Empty;
      string nachricht2=string.Empty;
      short cntTextVor=0;
      short cntVwZw1=0;
      short cntVwZwStart=0;
      short cntNachSatzArt1=0;
      string[] VwZwArrLoesch=new string[14];
      int transNr;
      int sumSegmente;
      List<int> listeBelegnummern=new List<int>();
      Dictionary<int, int> nummernListe=new Dictionary<int, int>();
      //Belegnummern (1. fortlaufend, 2. beliebig)
      //Schlüssel Belegnr.,Wert Ersterfasserkz.
      bool noClearingErrors=true;
      // One booking interface serves the whole run, bound to hmdlw, the client number and the
      // booking date.
      Vallalia.Interop.Fibu.BuchenExtern bucher=new BuchenExtern(hmdlw, mandantennummer, 1, buchungsDatum.Date);
      uint zeitraumsnr=0;

      using(DbDataReader reader=VallaliaDataConnector.ExecuteReader(dbConn, "SELECT zeitraumsnummer FROM zeitraumsdaten WHERE beginnwirtschaftsjahr<=@datum1 AND endewirtschaftsjahr>=@datum2", new object[] { buchungsDatum.Date, buchungsDatum.Date }))
      {
        // If several periods match, the last row read wins.
        while(reader.Read())
        {
          zeitraumsnr=VallaliaSQLValues.GetUInt(reader, 0);
        }
      }
      if(zeitraumsnr==0)     // muss 1 oder höher sein
        return VerarbeitungsErgebnis.Fehlerhaft;

      string[] dateiKopie=new string[0];
      string buchungsText=string.Empty;
      bool exportDateienLeer=false;
      int belegnummer;
      bool gutschrift=export.KennzeichenDTAUS==KennzeichenDTAUS.Gutschrift;
      int ersterfasserKz;

      Cursor.Current=Cursors.WaitCursor;

      // ISO-8859-1 encoding, so umlauts in names are written as they are.
      TextWriter oStreamWriter=new StreamWriter(ausgabeDateiname, false, System.Text.Encoding.GetEncoding("ISO-8859-1"));
      // The finally block closes the writer even when a step throws. Exceptions outside the
      // booking block propagate, so the caller's scope is then not completed.
      try
      {

      transNr=0;
      sumSegmente=0;

      // Pads the caller's Kontoinhaber in place to 27 characters. NAD and FII trim it again, so
      // the padding stays only on the object.
      if(export.Kontoinhaber.Length < 27)
        export.Kontoinhaber=export.Kontoinhaber + new string(' ', 27 - export.Kontoinhaber.Length);

      string interchangeRef="";
      // The reference is GUTS or LAST followed by eight digits of day, month, hour and minute, 12
      // characters in all. UNH, RFF+AEK and UNT reuse it, so all three match.
      if(gutschrift)
      {
        interchangeRef="GUTS" + DateTime.Now.ToString("ddMMHHmm");
      }
      else
      {
        interchangeRef="LAST" + DateTime.Now.ToString("ddMMHHmm");
      }

      if(export.KennzeichenDTAUS==KennzeichenDTAUS.Gutschrift)
      {
        // Zahlungsverkehr
        nachricht="UNH+" + interchangeRef + "+PAYMUL:D:96A:UN'";
      }
      else
      {
        // Lastschrift
        nachricht="UNH+" + interchangeRef + "+DIRDEB:D:96A:UN'";
      }

      nachricht=nachricht + "BGM+452+9'";
      nachricht=nachricht + "DTM+137:" + DateTime.Now.ToString("yyyyMMddHHmmss") + ":204'";

      // The ordering bank's FII carries code 25 after the bank code. The switch below closes the
      // segment with or without a qualifier.
      nachricht=nachricht + "FII+MR+" + export.Bankleitzahl + "+" + export.Konto + ":25";
      // Country decides the code list qualifier: 131 for Germany, 137 for Austria. Any other
      // country value adds no qualifier; the segment is closed all the same.
      switch(MandAdr.Land)
      {
        case "DE":
        case "D":
        case "":
        case "0":
          nachricht=nachricht + ":131'";
          break;
        case "1":
        case "A":
        case "AT":
          nachricht=nachricht + ":137'";
          break;
        default:
          nachricht=nachricht + "'";
          break;
      }
      nachricht=nachricht + "NAD+MS++" + export.Kontoinhaber.ToUpper().Trim() + "'";
      nachricht=nachricht + "TE'";
      // The header holds six segments (UNH, BGM, DTM, FII, NAD, TE), and they are counted before
      // the write.
      sumSegmente+=ZaehleSegmente(nachricht);
      schreiben2(nachricht2, cntNachSatzArt1, sumSegmente, nachricht, oStreamWriter);

      // 5. einmalige Sammlerrecords "MOA" Summe aller Zahlungen
      nachricht="LIN+1'";
      nachricht=nachricht + "RFF+AEK:" + interchangeRef + "'";
      nachricht=nachricht + "BUS++DO++TRF'";

      // The collector MOA carries the total of all payments. summeBetrag is then reset and summed
      // again per payment for CNT+1. "#0.00" uses the current culture's decimal separator, so 10.5
      // plus 4.25 is written as "14.75" or "14,75".
      decimal summeBetrag=0;
      foreach(DTAUSBewegung bewegung in bewegungen)
      {
        summeBetrag+=bewegung.Zahlbetrag;
      }

      nachricht=nachricht + "MOA+9:" + summeBetrag.ToString("#0.00") + ":";
      summeBetrag=0;
      nachricht=nachricht + kzWaehrungISO + "'";

      // The ordering party's name is escaped, so a "+" or ":" in it does not split the data
      // element.
      nachricht=nachricht + "FII+OR+" + export.Konto + ":" + FilternSegmentString(export.Kontoinhaber.ToUpper().Trim()) + "+" + export.Bankleitzahl + ":25";
      switch(MandAdr.Land)
      {
        case "DE":
        case "D":
        case "":
        case "0":
          nachricht=nachricht + ":131'";
          break;
        case "1":
        case "A":
        case "AT":
          nachricht=nachricht + ":137'";
          break;
        default:
          nachricht=nachricht + "'";
          break;
      }
      // Counts five segments: LIN, RFF, BUS, MOA and FII.
      sumSegmente+=ZaehleSegmente(nachricht);
      schreiben2(nachricht2, cntNachSatzArt1, sumSegmente, nachricht, oStreamWriter);

      // 6. variable Anzahl: Blöcke pro Transaktion
      ersterfasserKz=0;
      // Each item is cast to DTAUSBewegung, so an item of another IDTAUSBewegung type throws
      // InvalidCastException here. A payment without a text array falls back to its single
      // Verwendungszweck.
      foreach(DTAUSBewegung bewegung in bewegungen)
      {
        string[] VwZwArr=bewegung.VwZwArr;
        if(VwZwArr==null)
        {
          VwZwArr=new string[] { bewegung.Verwendungszweck };
        }

        // The shared array is cleared and refilled for each payment, so it has to be read, and
        // copied below, before the next iteration.
        checkVerwendungsText(ref VwZwArrLoesch, ref VwZwArr, cntTextVor, cntVwZwStart, cntVwZw1);
        // Every payment is handed its own copy of the text lines.
        bewegung.VwZwArr=(string[])VwZwArrLoesch.Clone();

        if(gutschrift)
        {
          // The sequence number is the running index plus one: 0 becomes "1", 1 becomes "2".
          nachricht="SEQ++" + (transNr + 1).ToString() + "'";
        }
        else
        {
          // For direct debits, only "1" and "AT" select the qualified SEQ form. Every other Land
          // value, including "A", writes the plain SEQ.
          switch(MandAdr.Land)
          {
            case "1":
            case "AT":
              nachricht="SEQ++" + (transNr + 1).ToString() + ":82:EBA:137'";
              break;
            case "DE":
            case "":
            case "0":
            default:
              nachricht="SEQ++" + (transNr + 1).ToString() + "'";
              break;
          }
        }

        nachricht=nachricht + "MOA+9:" + bewegung.Zahlbetrag.ToString("#0.00") + ":";
        nachricht=nachricht + kzWaehrungISO + "'";

        // Holds the beneficiary account, the escaped name and the bank code, qualified by the same
        // country switch as the ordering bank.
        nachricht=nachricht + "FII+" + bewegung.EmpfaengerKto + ":" + FilternSegmentString(bewegung.EmpfaengerName.Trim()) + "+" + bewegung.EmpfaengerBlz + ":25";
        switch(MandAdr.Land)
        {
          case "DE":
          case "D":
          case "":
          case "0":
            nachricht=nachricht + ":131'";
            break;
          case "1":
          case "A":
          case "AT":
            nachricht=nachricht + ":137'";
            break;
          default:
            nachricht=nachricht + "'";
            break;
        }

        nachricht=nachricht + "PRC+11'";

        // Verwendungszweck umformen
        nachricht=nachricht + "FTX+PMD";

        // Only non-blank lines go into FTX, each trimmed, escaped and preceded by "+". Without any
        // text the segment is just "FTX+PMD'".
        for(int i=0; i < 14; ++i)
        {
          if(!string.IsNullOrEmpty(VwZwArrLoesch[i]) && !string.IsNullOrEmpty(VwZwArrLoesch[i].Trim()))
          {
            nachricht=nachricht + "+" + FilternSegmentString(VwZwArrLoesch[i].Trim());
          }
        }
        nachricht=nachricht + "'";

        // Each block adds five segments: SEQ, MOA, FII, PRC and FTX. Example: two payments give 6
        // + 5 + 10 = 21 segments before the trailer, so UNT carries 25.
        sumSegmente+=ZaehleSegmente(nachricht);
        schreiben2(nachricht2, cntNachSatzArt1, sumSegmente, nachricht, oStreamWriter);
        transNr++;
        summeBetrag+=bewegung.Zahlbetrag;

        // Errors in this block only clear noClearingErrors, and the loop goes on. Every payment is
        // therefore still written to the file.
        try
        {
          dateiKopie=new string[0];
          buchungsText=string.Empty;
          belegnummer=0;
          // The booking text is a list of space-separated key=value pairs for Buchen. Tax key,
          // cost fields, discount, 13b mark and open-item text appear only when set.
          buchungsText=buchungsText + " konto=" + bewegung.PersonenKonto.ToString();
          buchungsText=buchungsText + " gegenkonto=" + gegenkontoClearing.ToString();
          if(bewegung.Steuerschl!=0)
          {
            buchungsText=buchungsText + " sts=" + bewegung.Steuerschl.ToString();
          }
          buchungsText=buchungsText + " betrag=" + bewegung.Zahlbetrag.ToString("0.00");
          if(gutschrift)
          {
            buchungsText=buchungsText + " sh=S";
          }
          else
          {
            buchungsText=buchungsText + " sh=H";
          }
          if(bewegung.Kostentraeger!=0 || bewegung.Kostenstelle!=0)
          {
            buchungsText=buchungsText + " solmerex=" + bewegung.Kostenstelle.ToString();
            buchungsText=buchungsText + " ktr=" + bewegung.Kostentraeger.ToString();
          }
          if(bewegung.Skontobetrag!=0)
          {
            buchungsText=buchungsText + " skonto=" + bewegung.Skontobetrag.ToString("0.00");
          }
          buchungsText=buchungsText + " datum=" + buchungsDatum.ToString("dd.MM.yyyy");
          // The document reference is the booking date as yyyyMMdd, so every entry of one run
          // carries the same reference.
          buchungsText=buchungsText + " beleg='" + buchungsDatum.ToString("yyyyMMdd") + "'";
          if(bewegung.Kennz13b > 0)
          {
            buchungsText=buchungsText + " sv13b=" + bewegung.Kennz13b.ToString();
          }
          if(!string.IsNullOrEmpty(bewegung.oposBuchungsText))
          {
            buchungsText=buchungsText + " opos=" + bewegung.oposBuchungsText;
          }
          buchungsText=buchungsText + " text='Clearingerfassung aus vallalia.Zahlungsverkehr vom " + buchungsDatum.ToString("dd.MM.yyyy") + "'";
          buchungsText=buchungsText + " ";

          // Once noClearingErrors is false, no booking is attempted for the rest of the run.
          if(noClearingErrors)
          {
            Clearing.AddBuchungsLog(buchlogFile, buchungsText);
            // Buchen returns the document number, or 0 on failure. On failure the lines it
            // returned in dateiKopie are joined and logged.
            belegnummer=bucher.Buchen(buchungsText, 1206, ref dateiKopie);
            if(belegnummer==0)
            {
              string fehlerText=string.Empty;
              foreach(string zeile in dateiKopie)
              {
                fehlerText=fehlerText + zeile;
              }
              Clearing.AddBuchungsLog(buchlogFile, fehlerText);
            }
          }

          if(noClearingErrors && belegnummer > 0)
          {
            listeBelegnummern.Add(belegnummer);
            // If saving the clearing data fails, later bookings stop, but the current number stays
            // in listeBelegnummern.
            if(!ClearingManager.SaveClearingData(bankenListe, export, bewegung, buchungsDatum, zeitraumsnr, "O", belegnummer, dbConn, ref ersterfasserKz))
            {
              noClearingErrors=false;
            }
            if(belegnummer > 0 && ersterfasserKz > 0)
            {
              // Dictionary.Add throws on a repeated document number, and the catch below then
              // stops further bookings.
              nummernListe.Add(belegnummer, ersterfasserKz);
            }
          }
          else if(noClearingErrors)
          {
            // The warning appears at most once per run, on the first booking that returns no
            // number.
            if(!exportDateienLeer)
            {
              MessageBox.Show("Erfassungen können nicht geschrieben werden.\r\nEs werden dadurch nicht die Clearingbuchungen in den Mandanten zurückgeschrieben.\r\nDie Ausgabedatei wird dennoch erstellt.", "Fehler beim Erstellen der Erfassung", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              exportDateienLeer=true;
            }
            noClearingErrors=false;
          }
        }
        catch
        {
          noClearingErrors=false;
        }
      }

      // CNT+1 is the payment total, CNT+2 is always 1 and CNT+27 is the number of payment blocks.
      nachricht="CNT+1:" + summeBetrag.ToString("#0.00") + "'";
      nachricht=nachricht + "CNT+2:1'";
      nachricht=nachricht + "CNT+27:" + transNr.ToString() + "'";
      // The segment count written here is sumSegmente, raised before each write, plus the three
      // CNT segments and UNT itself.
      nachricht=nachricht + "UNT+" + (sumSegmente + 4).ToString() + "+" + interchangeRef + "'";
      schreiben2(nachricht2, cntNachSatzArt1, sumSegmente, nachricht, oStreamWriter);

      oStreamWriter.Flush();
      }
      finally
      {
        oStreamWriter.Close();
      }

      Cursor.Current=Cursors.Default;

      if(File.Exists(ausgabeDateiname))
      {
        string portalFehler;
        // Attaches the file to the client under category Zahlungsverkehr. If that reports an
        // error, the error is shown and no mail is sent.
        Clearing.AddAnlageToFibuMandant(parentWindow, hmdlw, mandantennummer, MandData, DTSKategorie.Zahlungsverkehr, ausgabeDateiname, null, false, dokumentenPortal, null, out portalFehler);
        if(!string.IsNullOrEmpty(portalFehler))
        {
          MessageBox.Show(portalFehler, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
          if(dokumentenPortal)
          {
            // The mail is sent only when portal transfer was chosen and the attachment reported no
            // error.
            PortalUpload.SendMail(hmdlw, mandantennummer, out portalFehler);
          }
          if(!string.IsNullOrEmpty(portalFehler))
          {
            MessageBox.Show(portalFehler, "Portaloperation nicht möglich", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          }
        }
      }

      // Shows the print document captured from the confirmation dialog.
      Clearing.ShowCombinedDocs(parentWindow, printDoc, null);
      return VerarbeitungsErgebnis.OK;
    }

    /// <summary>
    /// Escapes the EDIFACT separators with the release character "?". An existing "?" in the text
    /// is escaped as well, e.g. "A?B" becomes "A??B".
    /// </summary>
    private static string FilternSegmentString(string quelle)
    {
      quelle=quelle.Replace("?", "??");
      quelle=quelle.Replace("'", "?'");
      quelle=quelle.Replace("+", "?+");
      quelle=quelle.Replace(":", "?:");
      return quelle;
    }

    /// <summary>
    /// Counts the segments in satz. An apostrophe ends a segment unless an odd number of "?" comes
    /// right before it. Example: "NAD+MS++A?'B'" splits into "NAD+MS++A?", "B" and "", which counts
    /// 1.
    /// </summary>
    private static int ZaehleSegmente(string satz)
    {
      int anzahl=0;
      foreach(string teil in satz.Split(new string[] { "'" }, StringSplitOptions.None))
      {
        if(string.IsNullOrEmpty(teil))
          continue;
        int freigaben=0;
        while(freigaben < teil.Length && teil[teil.Length - 1 - freigaben]=='?')
          freigaben++;
        if(freigaben % 2==0)
          anzahl++;
      }
      return anzahl;
    }

    /// <summary>
    /// With error set to true, any call to this overload fails to compile. The body only returns
    /// Abbruch.
    /// </summary>
    [Obsolete("NICHT MEHR VERWENDEN!", true)]
    public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow, string vallaliaLw, Vallalia.Stamm.Mandant mandant, Vallalia.Stamm.Adresse mandAdresse, long gegenkontoClearing, string ExportFolder, string kzWaehrung, IDTAUSExport export, ref List<IDTAUSBewegung> bewegungen, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein)
    {
      return VerarbeitungsErgebnis.Abbruch;
    }

    public static VerarbeitungsErgebnis Export(IWin32Window ownerWindow, string vallaliaLw, Vallalia.Stamm.Mandant mandant, Vallalia.Stamm.Adresse mandAdresse, long gegenkontoClearing, string ExportFolder, bool dateinameErweitern, string individuellerText, string anzuhaengendesDatum, string kzWaehrung, IDTAUSExport export, ref List<IDTAUSBewegung> bewegungen, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein)
    {
      // The checks run before any static field is set, so a rejected call leaves the previous
      // run's values in place.
      if(export.Bankleitzahl==0)
      {
        throw new System.ArgumentException("Bankleitzahl ungültig!");
      }
      if(export.KennzeichenDTAUS==KennzeichenDTAUS.NotSet)
      {
        throw new System.ArgumentException("Kennzeichen DTAUS ungültig!");
      }
      if(export.Konto==0)
      {
        throw new System.ArgumentException("Kontonummer ungültig!");
      }
      if(String.IsNullOrEmpty(export.Kontoinhaber))
      {
        throw new System.ArgumentException("Kontoinhaber nicht belegt!");
      }
      if(mandant==null)
      {
        throw new System.ArgumentNullException("Mandant");
      }
      if(mandAdresse==null)
      {
        throw new System.ArgumentNullException("Adresse Mandant");
      }

      parentWindow=ownerWindow;
      mandantennummer=mandant.Nummer;
      MandAdr=mandAdresse;
      MandData=mandant;
      hmdlw=vallaliaLw;
      kzWaehrungISO=kzWaehrung;

      bool dokumenteInsPortal=false;
      // In client mode the files always go to the portal. Otherwise they go only if the client is
      // set up for portal transfer and the user answers yes.
      if(!VallaliaLizenz.MandantModeActive)
      {
        if(mandant.Portaltransfer)
        {
          if(MessageBox.Show(ownerWindow, "Der Mandant ist für Portaltransfer eingerichtet !\r\nSollen die Clearing- und Journaldatei in das vallalia.DTS-Portal übertragen werden ?", "Dokumente ins Portal hochladen", MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.Yes)
          {
            dokumenteInsPortal=true;
          }
        }
      }
      else
      {
        dokumenteInsPortal=true;
      }

      if(!Directory.Exists(ExportFolder))
      {
        // A file sitting where the folder should be is renamed with "_RENAMED" or, if the rename
        // fails, deleted. If the file still exists, the export ends with Fehlerhaft.
        if(File.Exists(ExportFolder))
        {
          // Einmal umbenennen versuchen
          try
          {
            File.Move(ExportFolder, ExportFolder + "_RENAMED");
          }
          catch
          {
            // oder einfach löschen...
            File.Delete(ExportFolder);
          }
          if(File.Exists(ExportFolder))
          {
            return VerarbeitungsErgebnis.Fehlerhaft;
          }
        }
        Directory.CreateDirectory(ExportFolder);
      }

      buchlogFile=Path.Combine(ExportFolder, "buchlog.txt");

      // The name forms are "EDIFACT" plus a number, "EDIFACT_<account>_<bank code>_" plus a
      // number, or custom text and/or date plus "_" and a number. In the date pattern, "J" becomes
      // "y" and "T" becomes "d", so "TTMMJJJJ" becomes "ddMMyyyy".
      string dateiNamePart="EDIFACT";
      if(dateinameErweitern)
      {
        dateiNamePart=dateiNamePart + "_" + export.Konto.ToString() + "_" + export.Bankleitzahl.ToString() + "_";
      }
      else if(!string.IsNullOrEmpty(individuellerText) || !string.IsNullOrEmpty(anzuhaengendesDatum))
      {
        dateiNamePart=string.Empty;
        if(!string.IsNullOrEmpty(individuellerText))
        {
          dateiNamePart=dateiNamePart + individuellerText;
        }
        if(!string.IsNullOrEmpty(anzuhaengendesDatum))
        {
          string datumsFormat=anzuhaengendesDatum;
          datumsFormat=datumsFormat.Replace("J", "y");
          datumsFormat=datumsFormat.Replace("T", "d");
          if(!string.IsNullOrEmpty(dateiNamePart))
          {
            dateiNamePart=dateiNamePart + "_";
          }
          dateiNamePart=dateiNamePart + DateTime.Now.ToString(datumsFormat);
        }
        dateiNamePart=dateiNamePart + "_";
      }

      // Takes the first free number from 1, checked against both files and folders. Example: if
      // EDIFACT1 and EDIFACT2 exist, the file becomes EDIFACT3, without an extension.
      uint n=1;
      while(File.Exists(Path.Combine(ExportFolder, dateiNamePart + n.ToString())) || Directory.Exists(Path.Combine(ExportFolder, dateiNamePart + n.ToString())))
      {
        ++n;
      }
      ausgabeDateiname=Path.Combine(ExportFolder, dateiNamePart + n.ToString());

      // The client connection stays open for the whole private Export and is disposed when it
      // returns.
      using(VallaliaDbConnection conn=new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.FibuMandant, mandantennummer, false))
      {
        // in privater Methode weitermachen...
        return Export(conn, gegenkontoClearing, export, ref bewegungen, bewegungenEinzelnAusgeben, showJournal, showDiskettenbegleitschein, dokumenteInsPortal);
      }
    }

    private static VerarbeitungsErgebnis Export(VallaliaDbConnection conn, long gegenkontoClearing, IDTAUSExport export, ref List<IDTAUSBewegung> bewegungenListe, bool bewegungenEinzelnAusgeben, bool showJournal, bool showDiskettenbegleitschein, bool dokumenteInsPortal)
    {
      // The base data connection is used only to load the bank list.
      using(VallaliaDbConnection basisConn=new VallaliaDbConnection(hmdlw, VallaliaDbTypEnum.Basisdaten, true))
      {
        bankenListe=BankenManager.LoadAll<Bank>(basisConn);
      }

      uint zeitraumsnr=0;
      using(DbDataReader reader=VallaliaDataConnector.ExecuteReader(conn, "SELECT zeitraumsnummer FROM zeitraumsdaten WHERE beginnwirtschaftsjahr<=@datum1 AND endewirtschaftsjahr>=@datum2", new object[] { buchungsDatum.Date, buchungsDatum.Date }))
      {
        while(reader.Read())
        {
          zeitraumsnr=VallaliaSQLValues.GetUInt(reader, 0);
        }
      }
      if(zeitraumsnr==0)     // muss 1 oder höher sein
        return VerarbeitungsErgebnis.Fehlerhaft;

      // The merged list is what gets written and booked. The user confirms it in the dialog before
      // the file exists.
      List<IDTAUSBewegung> zusammengefassteBewegungen=DTAUSExport.SortierenUndZusammenfassen(ref bewegungenListe, bewegungenEinzelnAusgeben);
      Bank buchungsbank=ClearingManager.GetBank(bankenListe, export.Bankleitzahl, string.Empty);
      using(FormAnzeigeVerarbeitung frmAnzeige=new FormAnzeigeVerarbeitung(export, true, zusammengefassteBewegungen, bewegungenListe, ausgabeDateiname, hmdlw, mandantennummer, MandData, buchungsbank, dokumenteInsPortal))
      {
        DialogResult userFrmChoice=frmAnzeige.ShowDialog(parentWindow);
        // Any answer other than OK ends the run with Abbruch before the file is created or
        // anything is booked.
        if(userFrmChoice!=DialogResult.OK)
        {
          return VerarbeitungsErgebnis.Abbruch;
        }
        printDoc=frmAnzeige.GetPrintDoc();
      }

      //  Transaktionsscope für den Export öffnen, um bei einem Fehler alle Änderungen rückgängig
      //  zu machen. Ziel: Wenn Datei nicht geschrieben wird, soll es auch keine gebuchten Daten,
      //  temporäre Belege usw. geben. 
      using(TransactionScope theScope=new TransactionScope(TransactionScopeOption.RequiresNew, new System.TimeSpan(1, 0, 0)))
      {
        //  Transaktion an diese Connection hängen.
        conn.EnlistTransaction(System.Transactions.Transaction.Current);

        // Runs inside the one-hour scope. The file itself is written by a StreamWriter outside the
        // transaction, so a rollback does not remove it.
        VerarbeitungsErgebnis result=ErstellenDateiEdifact(conn, gegenkontoClearing, export, zusammengefassteBewegungen, dokumenteInsPortal);

        if(result==VerarbeitungsErgebnis.OK)
        {
          // Without Complete, disposing the scope rolls back the bookings and clearing data
          // written through this connection.
          theScope.Complete();
        }

        return result;
      }
    }

    /// <summary>
    /// Returns true for any list and does not touch it.
    /// </summary>
    private static bool BACKUPCODE(List<IDTAUSBewegung> bewegungen)
    {
      return true;
    }
  }
}
