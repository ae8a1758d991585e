/*
 * Writes a client's fixed-asset data into semicolon-separated CSV files in a target folder. Export
 * writes one row per asset with its master data and the tax-balance (Sb) booking summary. For
 * BilMoG periods it also adds the commercial-balance (Hb) summary, and along the way it reports
 * progress and polls a cancel callback. ExportVallaliaEBilanzAnlagespiegel builds the shared
 * leading header columns and hands them to one of two near-identical writers, which emit an
 * E-Bilanz asset schedule for either the commercial or the tax view. Row values pass through
 * Escape so separators, quotes and line breaks cannot shift the column layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Vallalia.ApplicationServices;
using Vallalia.AuthLib;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel;

namespace Vallalia.Anlag.Lib
{
  public static class AfaExportManager
  {
    /// <summary>
    /// Returns false when cancel reports true at one of its checks, and true otherwise. A cancelled
    /// export leaves the file on disk with the rows written so far, because the using block closes
    /// the writer on return. mandant, positionen and selectedZeitraum are dereferenced without
    /// checks, so none of them may be null.
    /// </summary>
    public static bool Export(AfaMandant mandant, AfaWgPositionCollection positionen, string zielpfad, AfaZeitraum selectedZeitraum,
	  DateTime bis, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
    {
      bool cancelled = false;

      // The header order must mirror the order of the writes in the row loop below: these base
      // columns first, then the Sb columns, then the Hb columns only for BilMoG periods.
      var spaltenNamen = new List<string> {"Position", "Konto", "WGNummer", "Bezeichnung", "Suchname", "Seriennummer", "Anschaffung", "BeginnAbschreibung", "Kostenstelle", "Kostentraeger", "Standort", "Beweglichkeit", "AfaArtSb", "AfaArtSbGuid", "AfaArtHb", "AfaArtHbGuid", "SonderAfa", "SonderAfaGuid", "ErinnerungswertSb", "ErinnerungswertHb", "WgBemerkung", "ErstesJahrSb", "ErstesJahrHb", "AfaMonateSb", "AfaMonateHb", "IAB", "IabBetrag", "IabFuerJahr", "IabProzent", "IabFunktion", "IabGrundRgm", "IabBetragTeilRgm", "IabJahrTeilwRgm", "IabBetragVollRgm", "IabJahrVollRgm", "PoolWgNr", "ManuellerRbwHb", "ManuellerRbwSb"};
      var addSpalten = new[] { "HbAHKUrspruenglich", "HbAhk", "HbAhkImAnschaffungsjahr", "HbRestbuchwertBeginnWj", "HbZugang", "HbAbgang", "HbAfaLaufend", "HbAfaKum", "HbAHKAbzugsbetrag", "HbZuschreibungenWj", "HbMonateRestnutzung", "HbAendBetriebsprueferAHK", "HbAendBetriebsprueferRN", "HbUmbuchung", "HbAbschreibungsart", "HbDegAbschreibungsSatz", "HbAbgangRestbuchwert", "HbBuchwertAktuell", "HbJahresleistung", "HbGesamtleistung", "HbRestleistung", "HbAhkHistAbgang", "HbAufwandErloes", "HbGewinnVerlust", "HbDtErloesErtrag", "HbTeilVollabgangKuerzel", "HbGrundAhkAbzug"};
      var sbSpalten = new[] { "SbAHKUrspruenglich", "SbAhk", "SbAhkImAnschaffungsjahr", "SbRestbuchwertBeginnWj", "SbZugang", "SbAbgang", "SbAfaLaufend", "SbAfaKum", "SbAHKAbzugsbetrag", "SbZuschreibungenWj", "SbMonateRestnutzung", "SbAendBetriebsprueferAHK", "SbAendBetriebsprueferRN", "SbUmbuchung", "SbAbschreibungsart", "SbDegAbschreibungsSatz", "SbAbgangRestbuchwert", "SbBuchwertAktuell", "SbJahresleistung", "SbGesamtleistung", "SbRestleistung", "SbAhkHistAbgang", "SbAufwandErloes", "SbGewinnVerlust", "SbDtErloesErtrag", "SbTeilVollabgangKuerzel", "SbGrundAhkAbzug", "SbSAfAlaufend", "SbSAfAkum", "SbSonderafaGesamt", "SbSAfAGebucht", "SbSAfARest", "SbSAfAStichtag"};

      spaltenNamen.AddRange(sbSpalten);
      // Hb values are only written for BilMoG periods, so the Hb headers are added under the same
      // condition.
      if (selectedZeitraum.IsBilmog)
      {
        spaltenNamen.AddRange(addSpalten);
      }
      bool isKonsolidiert = mandant.ShowKonsolidiert;
      if (isKonsolidiert)
      {
        // Index 3 puts the client column right after WGNummer, which matches the row loop writing
        // StammMandant right after wg.Nummer, for example
        // Position;Konto;WGNummer;Mandantnr.;Bezeichnung.
        spaltenNamen.Insert(3, "Mandantnr.");
      }

      AfaBerichtsBuchung buchung = null;
      AfaBerichtsBuchung buchungHb = null;

      // wertAlt keeps the last reported percentage, so the callback fires only when the percentage
      // changes.
      int wertAlt = 0;
      int wert = 0;

      // The date part comes from ToShortDateString and so follows the current culture; slashes
      // are replaced so no path separators end up in the file name.
      zielpfad = Path.Combine(zielpfad,
                              "vallalia.anlag.export_" +
                              mandant.Nummer + "_" +
                              DateTime.Now.ToShortDateString().Replace('/', '.') + "_" +
                              DateTime.Now.ToString("HH_mm_ss") + ".csv");
      // With append set to false, any file of the same name is replaced; the name has one-second
      // resolution, so two exports of one client within the same second end up in one file.
      // Encoding.Default depends on the runtime and system settings, and the buffer holds 262144
      // characters.
      using (var stream = new StreamWriter(zielpfad, false, System.Text.Encoding.Default, 65536 * 4))
      {
        // The first two lines form a title block, the period from the Zeitraum start to bis and
        // then client number and name; they are not escaped.
        string line = "Export Zeitraum von " + selectedZeitraum.Beginn.ToShortDateString() + " bis " + bis.ToShortDateString();
        stream.Write(line);
        stream.Write(stream.NewLine);

        line = "Mandant" + mandant.Nummer + "-" + mandant.Bezeichnung;
        stream.Write(line);
        stream.Write(stream.NewLine);

        // A separator follows every header except the last one.
        int column = spaltenNamen.Count;
        int col = 0;
        foreach (var spalte in spaltenNamen)
        {
          stream.Write(spalte);
          if (col < (column - 1))
          {
            stream.Write(";");
          }
          col++;
        }
        stream.Write(stream.NewLine);

        AfaWgKonto konto = null;
        AfaWgPosition pos = null;
        // WirtschaftgueterCount is the denominator of the progress percentage.
        int anzahlWgAnlage = positionen.WirtschaftgueterCount;
        int lfdVersuche = 0; //Dient auch der Übersicht wie viele WG´s bereits exportiert wurden -> zum Fortschritt anzeigen
        foreach (AfaWirtschaftsgut wg in positionen.Wirtschaftsgueter)
        {
          // Position and account may be missing for an asset; an empty field is written instead so
          // the row keeps its width.
          pos = positionen.FindPosition(wg);
          konto = positionen.FindWirtschaftsgutKonto(wg.Id);

          if (pos != null)
            stream.Write(Escape(pos.Bezeichnung, ";") + ";");
          else
            stream.Write(string.Empty + ";");
          if (konto != null)
            stream.Write(Escape(konto.KontoNummer, ";") + ";");
          else
            stream.Write(string.Empty + ";");

          stream.Write(Escape(wg.Nummer, ";") + ";");
          // When the consolidated asset has no StammMandant, this field is written empty so every
          // later value in the row stays under its header.
          if (isKonsolidiert)
          {
            stream.Write(Escape((wg.StammMandant != null ? (object)wg.StammMandant.Nummer : string.Empty), ";") + ";");
          }
          stream.Write(Escape(wg.Bezeichnung, ";") + ";");
          stream.Write(Escape(wg.Suchname, ";") + ";");
          stream.Write(Escape(wg.Seriennummer, ";") + ";");
          // ToShortDateString follows the current culture, so the date format in the file depends
          // on the machine's settings.
          stream.Write(Escape(wg.Anschaffungsdatum.ToShortDateString(), ";") + ";");
          stream.Write(Escape(wg.BeginnAbschreibung.ToShortDateString(), ";") + ";");
          stream.Write(Escape((wg.Kostenstelle != null ? wg.Kostenstelle.Nummer : wg.VbKostenstellenNr), ";") + ";");
          stream.Write(Escape((wg.Kostentraeger != null ? wg.Kostentraeger.Nummer : wg.VbKostentraegerNr), ";") + ";");
          stream.Write(Escape(wg.StandortTxt, ";") + ";");
          stream.Write(Escape(wg.WgBeweglichkeit, ";") + ";");
          stream.Write(Escape((wg.AktuelleAfaArtSb != null ? wg.AktuelleAfaArtSb.Bezeichnung : string.Empty), ";") + ";");
          stream.Write(Escape((wg.AktuelleAfaArtSb != null ? wg.AktuelleAfaArtSb.AfaArtGuid : Guid.Empty), ";") + ";");
          stream.Write(Escape((wg.AktuelleAfaArtHb != null ? wg.AktuelleAfaArtHb.Bezeichnung : string.Empty), ";") + ";");
          stream.Write(Escape((wg.AktuelleAfaArtHb != null ? wg.AktuelleAfaArtHb.AfaArtGuid : Guid.Empty ), ";" ) + ";");
          stream.Write(Escape((wg.AktuelleAfaArtSonder != null ? wg.AktuelleAfaArtSonder.Bezeichnung : string.Empty), ";") + ";");
          stream.Write(Escape((wg.AktuelleAfaArtSonder != null ? wg.AktuelleAfaArtSonder.AfaArtGuid : Guid.Empty ), ";" ) + ";" );

          stream.Write(Escape(wg.Erinnerungwert, ";") + ";");
          stream.Write(Escape(wg.ErinnerungswertHGB, ";") + ";");
          stream.Write(Escape(wg.WgBemerkung, ";") + ";");
          stream.Write(Escape(wg.ErstesJahr, ";") + ";");
          stream.Write(Escape(wg.ErstesJahrHGB, ";") + ";");
          stream.Write(Escape(wg.AfaMonate, ";") + ";");
          stream.Write(Escape(wg.AfaMonateHGB, ";") + ";");
          stream.Write(Escape(wg.IAB, ";") + ";");
          stream.Write(Escape(wg.IABBetrag, ";") + ";");
          stream.Write(Escape(wg.IABDatumJahr, ";") + ";");
          stream.Write(Escape(wg.IAPProzent, ";") + ";");
          stream.Write(Escape(wg.IABFunktion, ";") + ";");
          stream.Write(Escape(wg.IABGrundRGM, ";") + ";");
          stream.Write(Escape(wg.IABBetragTeilRGM, ";") + ";");
          stream.Write(Escape(wg.IABJahrTeilwRGM, ";") + ";");
          stream.Write(Escape(wg.IABBetragVollRGM, ";") + ";");
          stream.Write(Escape(wg.IABJahrVollRGM, ";") + ";");
          // The PoolWgNr column gets the parent asset's number, or 0 when the asset has no parent.
          stream.Write(Escape((wg.ParentWg != null ? wg.ParentWg.Nummer : 0), ";") + ";");
          stream.Write(Escape(wg.ManuellerRestbuchwertHB, ";") + ";");
          stream.Write(Escape(wg.ManuellerRestbuchwertSB, ";") + ";");

          // Monthly evaluation is requested when bis falls before the period end, comparing dates
          // only; for a period ending 31.12., bis 30.06. gives Monatsweise and bis 31.12. gives
          // Normal.
          buchung = wg.GetVerdichteteBuchung(selectedZeitraum.Beginn, bis, BetrachtungBilanz.Steuerbilanz, true,
                                          bis.Date < selectedZeitraum.Ende.Date
                                            ? AuswertungMonatlichEnum.Monatsweise
                                            : AuswertungMonatlichEnum.Normal);
          // When no tax booking comes back, its 33 fields are written empty, so the commercial
          // values that follow stay under their own headers.
          if (buchung != null)
          {
            stream.Write(Escape(buchung.AHKUrspruenglich, ";") + ";");
            stream.Write(Escape(buchung.AHK, ";") + ";");
            stream.Write(Escape(buchung.AhkImAnschaffungsjahr, ";") + ";");
            stream.Write(Escape(buchung.RestbuchwertBeginnWj, ";") + ";");
            stream.Write(Escape(buchung.Zugang, ";") + ";");
            stream.Write(Escape(buchung.Abgang, ";") + ";");
            stream.Write(Escape(buchung.AfaLaufend, ";") + ";");
            stream.Write(Escape(buchung.AfaKum, ";") + ";");
            stream.Write(Escape(buchung.AHKAbzugsbetrag, ";") + ";");
            stream.Write(Escape(buchung.ZuschreibungenWj, ";") + ";");
            stream.Write(Escape(buchung.MonateRestnutzung, ";") + ";");
            stream.Write(Escape(buchung.AendBetriebsprueferAHK, ";") + ";");
            stream.Write(Escape(buchung.AendBetriebsprueferRN, ";") + ";");
            stream.Write(Escape(buchung.Umbuchung, ";") + ";");
            stream.Write(Escape(buchung.Abschreibungsart, ";") + ";");
            stream.Write(Escape(buchung.DegAbschreibungsSatz, ";") + ";");
            stream.Write(Escape(buchung.AbgangRestbuchwert, ";") + ";");
            stream.Write(Escape(buchung.BuchwertAktuell, ";") + ";");
            stream.Write(Escape(buchung.Jahresleistung, ";") + ";");
            stream.Write(Escape(buchung.Gesamtleistung, ";") + ";");
            stream.Write(Escape(buchung.Restleistung, ";") + ";");
            stream.Write(Escape(buchung.AhkHistAbgang, ";") + ";");
            stream.Write(Escape(buchung.AufwandErloes, ";") + ";");
            stream.Write(Escape(buchung.GewinnVerlust, ";") + ";");
            // DateTime.MinValue stands for no date and is written as an empty field.
            stream.Write(Escape((buchung.DtErloesErtrag != DateTime.MinValue ? buchung.DtErloesErtrag.ToShortDateString() : string.Empty), ";") + ";");
            stream.Write(Escape(buchung.TeilVollabgangKuerzel, ";") + ";");
            stream.Write(Escape(buchung.GrundAhkAbzug, ";") + ";");
            stream.Write(Escape(buchung.SAfaLfd, ";") + ";");
            stream.Write(Escape(buchung.SAfaKum, ";") + ";");
            stream.Write(Escape(buchung.SonderafaGesamt, ";") + ";");
            stream.Write(Escape(buchung.SonderafaGebucht, ";") + ";");
            stream.Write(Escape(buchung.SonderafaRest, ";") + ";");
            stream.Write(Escape((buchung.SonderafaStichtag != DateTime.MinValue ? buchung.SonderafaStichtag.ToShortDateString() : string.Empty), ";") + ";");

          }
          else
          {
            // One separator is written per Sb header.
            for (int i = 0; i < sbSpalten.Length; i++)
              stream.Write(";");
          }
          if (selectedZeitraum.IsBilmog)
          {
            // Same date range and evaluation mode as the Sb booking, so both views cover the same
            // interval.
            buchungHb = wg.GetVerdichteteBuchung(selectedZeitraum.Beginn, bis,
                                                 BetrachtungBilanz.Handelsbilanz, true,
                                                 bis.Date < selectedZeitraum.Ende.Date
                                            ? AuswertungMonatlichEnum.Monatsweise
                                            : AuswertungMonatlichEnum.Normal);
            if (buchungHb != null)
            {
              stream.Write(Escape(buchungHb.AHKUrspruenglich, ";") + ";");
              stream.Write(Escape(buchungHb.AHK, ";") + ";");
              stream.Write(Escape(buchungHb.AhkImAnschaffungsjahr, ";") + ";");
              stream.Write(Escape(buchungHb.RestbuchwertBeginnWj, ";") + ";");
              stream.Write(Escape(buchungHb.Zugang, ";") + ";");
              stream.Write(Escape(buchungHb.Abgang, ";") + ";");
              stream.Write(Escape(buchungHb.AfaLaufend, ";") + ";");
              stream.Write(Escape(buchungHb.AfaKum, ";") + ";");
              stream.Write(Escape(buchungHb.AHKAbzugsbetrag, ";") + ";");
              stream.Write(Escape(buchungHb.ZuschreibungenWj, ";") + ";");
              stream.Write(Escape(buchungHb.MonateRestnutzung, ";") + ";");
              stream.Write(Escape(buchungHb.AendBetriebsprueferAHK, ";") + ";");
              stream.Write(Escape(buchungHb.AendBetriebsprueferRN, ";") + ";");
              stream.Write(Escape(buchungHb.Umbuchung, ";") + ";");
              stream.Write(Escape(buchungHb.Abschreibungsart, ";") + ";");
              stream.Write(Escape(buchungHb.DegAbschreibungsSatz, ";") + ";");
              stream.Write(Escape(buchungHb.AbgangRestbuchwert, ";") + ";");
              stream.Write(Escape(buchungHb.BuchwertAktuell, ";") + ";");
              stream.Write(Escape(buchungHb.Jahresleistung, ";") + ";");
              stream.Write(Escape(buchungHb.Gesamtleistung, ";") + ";");
              stream.Write(Escape(buchungHb.Restleistung, ";") + ";");
              stream.Write(Escape(buchungHb.AhkHistAbgang, ";") + ";");
              stream.Write(Escape(buchungHb.AufwandErloes, ";") + ";");
              stream.Write(Escape(buchungHb.GewinnVerlust, ";") + ";");
              stream.Write(Escape((buchungHb.DtErloesErtrag != DateTime.MinValue ? buchungHb.DtErloesErtrag.ToShortDateString() : string.Empty), ";") + ";");
              stream.Write(Escape(buchungHb.TeilVollabgangKuerzel, ";") + ";");
              stream.Write(Escape(buchungHb.GrundAhkAbzug, ";") + ";");
            }
          }
          // Pauses 10 ms per asset, so 1,000 assets take at least 10 seconds.
          Thread.Sleep(10);
          lfdVersuche++;
          // Cancel and progress are handled only on every tenth asset; with 25 assets the checks
          // run after the 10th and the 20th.
          if (lfdVersuche%10 == 0)
          {
            //Alle 10 Datensätze ist es Zeit zum Checken ob auf cancel gedrückt wurde
            if (cancel != null)
            {
              if (cancel()) //Prüfen ob cancel gedrückt wurde
              {
                return false;
              }
            }

            // lfdVersuche is incremented before this point and 1 is added again, so the 10th of
            // 200 assets gives (11 / 200) * 100 = 5.5, which the cast turns into 5.
            wert = (int)(((lfdVersuche + 1) / (double)anzahlWgAnlage) * 100);
            if (wertAlt != wert)
            {
              wertAlt = wert;
              // Because of the added 1, the value can pass 100 (the 10th of 10 assets gives 110),
              // and such values are not reported.
              if (wert <= 100)
              {
                // The callback receives null as sender.
                if (progressChanged != null) progressChanged(null, wert);
              }
            }
          }
          // Ends the row; each data field, including the last one, was followed by a separator.
          stream.Write(stream.NewLine);
        }
      }

      return !cancelled;
    }

    /// <summary>
    /// Starts the column list with account, asset number, name and id, plus the client column when
    /// consolidated. The Hb or Sb writer then appends one column per Entwicklungen entry.
    /// Buchungsart values other than Handelsbilanz and Steuerbilanz write no file.
    /// </summary>
    public static bool ExportVallaliaEBilanzAnlagespiegel(AfaMandant mandant, AfaWgPositionCollection positionen, string zielpfad, AfaZeitraum selectedZeitraum,
      Buchungsarten buchungsart, ProgressChangedDelegate progressChanged, CancelDelegate cancel)
    {
      bool cancelled = false;

      var spaltenNamen = new List<string>();
      spaltenNamen.Add("Konto");
      spaltenNamen.Add("WgNummer");
      spaltenNamen.Add("WgBezeichnung");
      spaltenNamen.Add("WgId");
      if (mandant.ShowKonsolidiert)
      {
        spaltenNamen.Add("Mandantnr.");
      }
      if (buchungsart == Buchungsarten.Handelsbilanz)
      {
        // The list is handed over and extended in place by the writer.
        ExportEBanzAnlagHb(mandant, positionen, zielpfad, selectedZeitraum, spaltenNamen);
      }
      else if (buchungsart == Buchungsarten.Steuerbilanz)
      {
        ExportEBanzAnlagSb(mandant, positionen, zielpfad, selectedZeitraum, spaltenNamen);
      }

      return !cancelled;
    }

    /// <summary>
    /// Writes the commercial E-Bilanz asset schedule from positionen.EBilanzAnlagespiegelHb.
    /// ExportEBanzAnlagSb repeats the same layout for the tax view, so layout changes belong in
    /// both methods.
    /// </summary>
    private static void ExportEBanzAnlagHb(AfaMandant mandant, AfaWgPositionCollection positionen, string zielpfad,
                                           AfaZeitraum selectedZeitraum, List<string> headerToExport)
    {
      // Header names follow the enumeration order of Entwicklungen; the row loop enumerates it
      // again for the values, which keeps the values under their headers.
      foreach (var entwicklung in positionen.EBilanzAnlagespiegelHb.Entwicklungen)
      {
        headerToExport.Add(entwicklung.Key.NameOriginal);
      }
      //Wirtschaftsjahr ermitteln
      var wj = mandant.ZeitraumCollection.GetWirtschaftsjahrByDate(selectedZeitraum.Ende);

      var isKonsolidiert = mandant.ShowKonsolidiert;

      // The file name holds the period end date as well as the export date and time.
      zielpfad = Path.Combine(zielpfad,
                              "vallalia.anlag.export_ebilanz_handelsrecht_" +
                              mandant.Nummer + "_" +
                              selectedZeitraum.Ende.ToShortDateString().Replace('/', '.') + "_" +
                              DateTime.Now.ToShortDateString().Replace('/', '.') + "_" +
                              DateTime.Now.ToString("HH_mm_ss") + ".csv");
      using (var stream = new StreamWriter(zielpfad, false, Encoding.Default, 65536 * 4))
      {
        var column = headerToExport.Count;
        var col = 0;

        // The first line holds the marker VALLALIA, Buchungstyp, Category, E-Bilanz version,
        // business-year end, and client number, name and id, all joined by semicolons without
        // escaping.
        var line = "VALLALIA;" + positionen.EBilanzAnlagespiegelHb.Buchungstyp + ";" + positionen.EBilanzAnlagespiegelHb.Category + ";" +
                  (wj != null ? wj.BasisWirtschaftsjahr.EBilanzVersion.ToString() : "") + ";" +
                  (wj != null ? wj.Ende.ToShortDateString() : "") + ";" +
                  string.Format("{0};{1};{2}", mandant.Nummer, mandant.Bezeichnung, mandant.Id);

        stream.Write(line);
        stream.Write(stream.NewLine);

        foreach (var spalte in headerToExport)
        {
          stream.Write(spalte);
          if (col < (column - 1))
          {
            stream.Write(";");
          }
          col++;
        }
        stream.Write(stream.NewLine);

        AfaWgKonto konto = null;
        // Flattens the assets of all positions into one sequence; an asset listed under several
        // positions yields one row per listing.
        foreach (XbrlAnlagenspiegelPositionWg wgBewegung in
          positionen.EBilanzAnlagespiegelHb.Positionen.SelectMany(x => x.Wirtschaftsgueter))
        {
          konto = positionen.FindWirtschaftsgutKonto(wgBewegung.WgId);

          // Assets without a matching account get no row at all.
          if (konto != null)
          {
            stream.Write(Escape(konto.KontoNummer, ";") + ";");
            stream.Write(Escape(wgBewegung.WgNummer, ";") + ";");
            stream.Write(Escape(wgBewegung.WgBezeichnung, ";") + ";");
            stream.Write(Escape(wgBewegung.WgId, ";") + ";");
            if (isKonsolidiert)
            {
              var wg = positionen.FindWirtschaftsgut(wgBewegung.WgId);
              // Without a StammMandant the client column is written empty, so the row's values keep
              // their columns.
              if (wg != null && wg.StammMandant != null)
              {
                stream.Write(Escape(wg.StammMandant.Nummer, ";") + ";");
              }
              else
              {
                stream.Write(";");
              }
            }
            // Writes one value per Entwicklung header, taken from the asset's movement data
            // through GetValue.
            foreach (var entw in positionen.EBilanzAnlagespiegelHb.Entwicklungen)
            {
              stream.Write(Escape(wgBewegung.GetValue(entw), ";") + ";");
            }

            stream.Write(stream.NewLine);
          }
        }
      }
    }

    /// <summary>
    /// Same layout as ExportEBanzAnlagHb, but it reads EBilanzAnlagespiegelSb and names the file
    /// steuerrecht.
    /// </summary>
    private static void ExportEBanzAnlagSb(AfaMandant mandant, AfaWgPositionCollection positionen, string zielpfad,
                                           AfaZeitraum selectedZeitraum, List<string> headerToExport)
    {
      foreach (var entwicklung in positionen.EBilanzAnlagespiegelSb.Entwicklungen)
      {
        headerToExport.Add(entwicklung.Key.NameOriginal);
      }
      //Wirtschaftsjahr ermitteln
      var wj = mandant.ZeitraumCollection.GetWirtschaftsjahrByDate(selectedZeitraum.Ende);

      var isKonsolidiert = mandant.ShowKonsolidiert;

      zielpfad = Path.Combine(zielpfad,
                              "vallalia.anlag.export_ebilanz_steuerrecht_" +
                              mandant.Nummer + "_" +
                              selectedZeitraum.Ende.ToShortDateString().Replace('/', '.') + "_" +
                              DateTime.Now.ToShortDateString().Replace('/', '.') + "_" +
                              DateTime.Now.ToString("HH_mm_ss") + ".csv");
      using (var stream = new StreamWriter(zielpfad, false, Encoding.Default, 65536 * 4))
      {
        var column = headerToExport.Count;
        var col = 0;

        var line = "VALLALIA;" + positionen.EBilanzAnlagespiegelSb.Buchungstyp + ";" + positionen.EBilanzAnlagespiegelSb.Category + ";" +
                   (wj != null ? wj.BasisWirtschaftsjahr.EBilanzVersion.ToString() : "") + ";" +
                   (wj != null ? wj.Ende.ToShortDateString() : "") + ";" +
                   string.Format("{0};{1};{2}", mandant.Nummer, mandant.Bezeichnung, mandant.Id);
        stream.Write(line);
        stream.Write(stream.NewLine);

        foreach (var spalte in headerToExport)
        {
          stream.Write(spalte);
          if (col < (column - 1))
          {
            stream.Write(";");
          }
          col++;
        }
        stream.Write(stream.NewLine);

        AfaWgKonto konto = null;
        // Flattened like the Hb schedule; assets listed under several positions yield several
        // rows.
        foreach (var wgBewegung in positionen.EBilanzAnlagespiegelSb.Positionen.SelectMany(x => x.Wirtschaftsgueter))
        {
          konto = positionen.FindWirtschaftsgutKonto(wgBewegung.WgId);

          // Rows are only written for assets whose account is found.
          if (konto != null)
          {
            stream.Write(Escape(konto.KontoNummer, ";") + ";");
            stream.Write(Escape(wgBewegung.WgNummer, ";") + ";");
            stream.Write(Escape(wgBewegung.WgBezeichnung, ";") + ";");
            stream.Write(Escape(wgBewegung.WgId, ";") + ";");
            if (isKonsolidiert)
            {
              var wg = positionen.FindWirtschaftsgut(wgBewegung.WgId);
              // Without a StammMandant the client column is written empty, so the following values
              // keep their columns.
              if (wg != null && wg.StammMandant != null)
              {
                stream.Write(Escape(wg.StammMandant.Nummer, ";") + ";");
              }
              else
              {
                stream.Write(";");
              }
            }
            foreach (var entw in positionen.EBilanzAnlagespiegelSb.Entwicklungen)
            {
              stream.Write(Escape(wgBewegung.GetValue(entw), ";") + ";");
            }

            stream.Write(stream.NewLine);
          }
        }
      }
    }

    /// <summary>
    /// Id rückwarts ins Csv-Format wandeln
    /// </summary>
    private static int ConvertGuidToAfaArtInt(Guid afaArtGuid )
    {
      // Compares against three fixed GUIDs and returns the matching ArtenAfa value as an int; any
      // other GUID falls through to Linear at the end.
      if (afaArtGuid.Equals(new Guid("cb8ebbc1-afa8-4ee0-a239-62d1681dac42")))
      {
        return (int) ArtenAfa.Linear;
      }
      if (afaArtGuid.Equals(new Guid("dd0922fd-b070-4171-8522-e3580201fa68")))
      {
        return (int)ArtenAfa.PolErmittelt;
      }
      if (afaArtGuid.Equals(new Guid("064df348-4c3c-44fe-8731-19ef7cec5882")))
      {
        return (int)ArtenAfa.Degressiv;
      }
      return (int) ArtenAfa.Linear;
    }

    /// <summary>
    /// Prüft, ob im Text der Splitzeichen enthalten ist. Ist bei Csv-Dateien notwendig, falls das Trennzeichen
    /// im String vorkommt. Verpackt den String dann zwischen "
    /// </summary>
    private static string Escape(object obj, string delimiter)
    {
      // A null value stays null, and concatenating it with the separator writes an empty field.
      var src = obj == null ? null : obj.ToString();
      // Without a delimiter the text is returned unchanged.
      if (string.IsNullOrEmpty(delimiter))
      {
        return src;
      }
      if (string.IsNullOrEmpty(src))
      {
        return src;
      }

      // Quoting applies when the text contains the delimiter, CR, LF or a quote; a;b becomes
      // "a;b", and 12" Monitor becomes "12"" Monitor".
      if (src.Contains(delimiter) || src.Contains("\r") || src.Contains("\n") || src.Contains("\""))
      {
        src = "\"" + src.Replace("\"", "\"\"") + "\"";
        // Line breaks are removed after quoting, so each record stays on one line: Zeile1 CR LF
        // Zeile2 becomes "Zeile1Zeile2". Text with none of these characters is returned as it is.
        src = src.Replace("\r", "");
        src = src.Replace("\n", "");
      }
      return src;
    }
  }
}
