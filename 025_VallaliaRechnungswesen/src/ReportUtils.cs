/*
 * Collects static helpers that turn report definitions into settings objects, file names and print
 * parameters, and that parse and build the semicolon-separated selection strings kept in report
 * settings. CreateReport makes a design object for a report type, CreateSettings derives the
 * matching settings object from it, and the View overloads call CreateSettings once per offered
 * entry and store the result in selectable items. Range strings such as '100-199;250' are resolved
 * against numbered items by the GetItemsFromBereich overloads, while the escaping helpers protect
 * the '|', ';' and ',' separators inside stored values. The nested Printer class caches the
 * default printer and the installed printer list in static fields after their first lookup, and
 * turns millimetre settings into System.Drawing.Printing page settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using C1.C1Preview;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen
  {
  /// <summary>
  /// Hilfsklasse für das Arbeiten mit Berichten.
  /// </summary>
  public static class ReportUtils
    {
    #region Fields (5)

    // NOTE: If any of these are changed, then also TextPreProcessing.cs must be changed!!!
    internal const string PatternEuroLower = @"(^|[^\w])(eur[o]?)([^\w]|$)";
    /// <summary>
    /// Pairs with PatternEuroLower: groups 1 and 3 hold the boundary characters (start, end or a
    /// non-word character) and group 2 holds 'eur' or 'euro', so the replacement puts a 't' right
    /// before the word and keeps its surroundings, e.g. '5 euro.' becomes '5 teuro.'.
    /// </summary>
    internal const string PatternEuroLowerReplacement = @"$1t$2$3";
    /// <summary>
    /// Upper-case counterpart of the lower-case pair: 'EUR' or 'EURO' standing as its own word gets
    /// a 'T' inserted before it, e.g. 'EUR 5' becomes 'TEUR 5'.
    /// </summary>
    internal const string PatternEuroUpper = @"(^|[^\w])(EUR[O]?)([^\w]|$)";
    internal const string PatternEuroUpperReplacement = @"$1T$2$3";
    internal const string NoLaufwerkWebUser = @"WebUser darf nicht";

    // NOTE: Needs to be < 0.5
    internal const float CutterDiff = 0.1F;
    #endregion Fields

    #region Internal methods

    /// <summary>
    /// Strips every trailing repetition of isolator by stepping back one isolator length at a time
    /// and cutting the string there; occurrences before the last non-isolator character are kept.
    /// Example with ';': 'a;b;;;' loses one separator per pass, three passes in all, and returns
    /// 'a;b'. Null or empty text, or an empty isolator, comes back unchanged.
    /// </summary>
    internal static string TrimUnusedIsolators(string text, string isolator)
      {
      if (String.IsNullOrEmpty(text))
        return text;
      if (String.IsNullOrEmpty(isolator))
        return text;
      // pos marks where the last isolator-sized chunk starts; when text is shorter than the
      // isolator it is negative and the loop body never runs.
      int lengthIsolator = isolator.Length;
      int pos = text.Length - lengthIsolator;
      while (pos >= 0)
        {
        if (pos < 0)
          break;
        if (text.Substring(pos, lengthIsolator) != isolator)
          break;
        // Remove(pos) drops everything from pos to the end, which is exactly the matched isolator,
        // so the next chunk to test starts one isolator length earlier.
        text = text.Remove(pos);
        pos = pos - lengthIsolator;
        } // while
      return text;
      } // TrimUnusedIsolators
    #endregion Internal methods

    #region Public methods

    /// <summary>
    /// Erzeugen eines qualifizierten Namens, der als Dateiname verwendeten werden kann.
    /// </summary>
    /// <param name="name">String, der in qualifizierten Namen umgewandelt werden soll.</param>
    /// <returns>Qualifizierter Name, Zuordnung '(a1)' nach 'a1' ist nicht 1 zu 1</returns>
    /// <exception cref="ArgumentException">Exception.</exception>
    public static string CreateQualifiedName(string name)
      {
      // Null or empty input throws instead of giving an empty name, but input that contains no
      // allowed character at all still yields an empty string, e.g. '///' becomes ''.
      if (String.IsNullOrEmpty(name))
        throw new ArgumentException(@"Keinen Namen angegeben.", nameof(name));

      // Keeps only ASCII letters, digits, space, underscore, hyphen, the German umlauts, dot and
      // parentheses; every other character is deleted, not replaced, and 'ß' is not in the set.
      // Example: 'Bilanz/Q: A&B' becomes 'BilanzQ AB'. Braces are removed as well, which matters
      // where the result is later used inside a format string.
      var regGoodChars = new Regex($@"[^a-zA-Z 0-9_\-äöüÄÖÜ.()]");
      return regGoodChars.Replace(name, string.Empty);
      } // CreateQualifiedName

    /// <summary>
    /// Berechnen eines Standardwertes für die Berichtsbezeichnung aus Fibu-Name, Report-Name, Mandant-Nr., Wirtschaftsjahr-Ende.
    /// </summary>
    /// <param name="mandant">Existierendes Mandant-Objekt.</param>
    /// <param name="wirtschaftsjahr">Existierendes Wirtschaftsjahr-Objekt.</param>
    /// <param name="bilanzTyp">Typ der aktuellen Bilanz oder Unknown.</param>
    /// <param name="reportBezeichnung">Name des Berichtes.</param>
    /// <param name="reportSettings">Settings.</param>
    /// <returns>Standardwert.</returns>
    public static string CreateDocumentName(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen bilanzTyp, string reportBezeichnung, ReportSettingsBase reportSettings)
      {
      // Mandant and Wirtschaftsjahr are required because the name always ends with '_m', the
      // Mandant number, '_wj', the four-digit year of Endedatum and the current local time as
      // yyyyMMdd_HHmmss.
      if (mandant == null)
        throw new ArgumentNullException(nameof(mandant));
      if (wirtschaftsjahr == null)
        throw new ArgumentNullException(nameof(wirtschaftsjahr));
      if (String.IsNullOrEmpty(reportBezeichnung))
        throw new ArgumentException(@"Keinen Namen angegeben.", nameof(reportBezeichnung));

      // Stays empty for BuchungBilanzTypen values other than Fibu, Handelsrechtlich and
      // Steuerlich, unless the settings are SOLMEREX.
      string suffix = String.Empty;
      // NOTE: Pr³fung muss vor FIBU-Pr³fung stehen, da FIBU==true nat³rlich mit RE-Bilanz geht!
      if (reportSettings != null && reportSettings.Type == ReportTypes.Kostenstellen)
        suffix = "_SOLMEREX";
      else if (bilanzTyp == BuchungBilanzTypen.Finanzbuchhaltung)
        suffix = "_FIBU";
      else if (bilanzTyp == BuchungBilanzTypen.Handelsbilanz)
        {
        if (wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
          suffix = "_43";
        else
          suffix = "_HB";
        }
      else if (bilanzTyp == BuchungBilanzTypen.Steuerbilanz)
        suffix = "_SB";
      // Fibu settings build a longer name: an optional title from the Fibu report type, the
      // qualified report name, an optional subtitle from the account type, then the suffix and the
      // common tail. All other settings, including null, take the short form in the else branch,
      // where the qualified name is placed inside the format string; CreateQualifiedName has
      // removed any braces, so the name cannot add placeholders there.
      if (reportSettings is ReportSettingsFibu)
        // NOTE: Die Abfrage auf "Klaerfall" wollen wir nicht machen, da (1) die von der Fibu selbst ermittelten
        //       Typen angezeigt wrnden sollen und einige der Informationen nur bei den Listen fehlen.
        //       (2) Steht z.B. bei Debitoren die 20 grundsätzlich auf Klärfall.
        //       (3) Wenn man angibt, welche Datensatze, dann kann es sich doch auch nur um ein Konto
        //           handeln, welches das kann man dann am Inhalt erkennen.
        {
        string fibuTitle = null;
        string fibuSubTitle = null;
        // With TypeFibu None neither title nor subtitle is set, so the name starts directly with
        // the report name.
        if ((reportSettings as ReportSettingsFibu).TypeFibu != ReportFibuTypes.None)
          {
          var converter = new DescriptiveEnumConverter(typeof(ReportFibuTypes));
          // The converter's text for the enum value passes through CreateQualifiedName so that it
          // can be used inside a file name.
          fibuTitle = CreateQualifiedName(converter.ConvertToString((object)(reportSettings as ReportSettingsFibu).TypeFibu));

          // Only Kontenliste and Oposliste carry an account type; for every other Fibu type
          // tempType stays Unknown and no subtitle is added.
          ReportKontenTypenExtended tempType = ReportKontenTypenExtended.Unknown;
          if ((reportSettings as ReportSettingsFibu).TypeFibu == ReportFibuTypes.Kontenliste)
            tempType = (reportSettings as ReportSettingsFibu).ListeKto.Kontentyp;
          else if ((reportSettings as ReportSettingsFibu).TypeFibu == ReportFibuTypes.Oposliste)
            tempType = (reportSettings as ReportSettingsFibu).ListeOpos.Kontentyp;
          if (tempType != ReportKontenTypenExtended.Unknown)
            {
            var converter2 = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
            fibuSubTitle = CreateQualifiedName(converter2.ConvertToString((object)tempType));
            } // if
          } // if

        string reportBezeichnungOutput = CreateQualifiedName(reportBezeichnung);
        // The title is left out when it equals the qualified report name ignoring case, so a
        // report named after its type does not repeat it. Adding null to a string adds nothing,
        // which is how the optional parts drop out. Example: title 'Kontenliste', name 'Saldo',
        // subtitle 'Debitoren', suffix '_FIBU', Mandant number 7 gives
        // 'Kontenliste_Saldo_Debitoren_FIBU_m7_wj', then the year and timestamp. Two calls within
        // the same second with the same inputs give the same name.
        return (String.IsNullOrEmpty(fibuTitle) || String.Equals(fibuTitle, reportBezeichnungOutput, StringComparison.OrdinalIgnoreCase) == true ? null : fibuTitle + "_") +
               reportBezeichnungOutput +
               (String.IsNullOrEmpty(fibuSubTitle) ? null : "_" + fibuSubTitle) +
               suffix +
               String.Format(@"_m{0}_wj{1}_{2}", mandant.Nummer, wirtschaftsjahr.Endedatum.ToString(@"yyyy"), DateTime.Now.ToString(@"yyyyMMdd_HHmmss"));
        }
      else
        return String.Format(CreateQualifiedName(reportBezeichnung) + suffix + @"_m{0}_wj{1}_{2}", mandant.Nummer, wirtschaftsjahr.Endedatum.ToString(@"yyyy"), DateTime.Now.ToString(@"yyyyMMdd_HHmmss"));
      } // CreateDocumentName

    /// <summary>
    /// Methode, um einer Berichtstyp einen Berichts-Datensatz zu erzeugen.
    /// </summary>
    /// <param name="type">Berichtstyp für main Bericht-Datensatz.</param>
    /// <returns>Für den Berichtstyp einen Datensatz mit Default-Daten.</returns>
    /// <exception cref="ArgumentException">Exception.</exception>
    public static ReportBaseEx CreateReport(ReportTypes type)
      {
      // None is rejected before the switch so it gets its own message; any type the switch does
      // not list throws as well, so callers get either a new design object or an exception, never
      // null.
      if (type == ReportTypes.None)
        throw new ArgumentException(@"Keinen Typen angegebene.", nameof(type));
      // Kostenstellen maps to ReportSolmerex; CreateSettings relies on the same pairing when it
      // casts the report.
      switch (type)
        {
        case ReportTypes.Fibu: return new ReportFibu();
        case ReportTypes.Bilanz: return new ReportBilanz();
        case ReportTypes.AfA: return new ReportAfA();
        case ReportTypes.Stamm: return new ReportStamm();
        case ReportTypes.Kostenstellen: return new ReportSolmerex();
        default:
          throw new ArgumentException(String.Format(@"Typ {0} noch unbehandelt.", type), nameof(type));
        } // switch
      } // CreateReport

    /// <summary>
    /// Erzeugen eines Einstellungsobjektes des scheinbar notwendigen Typs.
    /// </summary>
    /// <param name="report">Bericht, nach dessen Typ die Einstellungen konstruiert werden.</param>
    /// <param name="setDefaultPrinter">Default-Drucker oder nicht ermittelbar.</param>
    /// <returns>Einstellungen.</returns>
    /// <exception cref="ArgumentNullException">Exception.</exception>
    /// <exception cref="ArgumentException">Exception.</exception>
    public static ReportSettingsBase CreateSettings(ReportBaseEx report, bool setDefaultPrinter)
      {
      // Builds a settings object of the class matching report.Type, tries to apply the report's
      // DefaultInheritedSettings, then copies printer, font, paper and margin defaults from the
      // report. report.Type must match the concrete report class because the as-cast result is
      // read at once, e.g. Type Fibu needs a ReportFibu instance.
      if (report == null)
        throw new ArgumentNullException(nameof(report));
      ReportSettingsBase settings = null;
      // NOTE: Problem ist, dass explizite incompatible settings aus der DB (bzw. falsche) nicht erkannt werden können.
      //       Lösung demzufolge: Ohne Settings fortsetzen, wenn strukturelle Änderung vorgenommen worden ist.
      bool repeat = true;
      // The loop runs at most twice: the first pass applies the inherited settings, and if they
      // fail validation the object is discarded and rebuilt once without them, because repeat is
      // then false and the parsing step is skipped.
      while (settings == null)
        {
        switch (report.Type)
          {
          case ReportTypes.Fibu:
            settings = new ReportSettingsFibu((report as ReportFibu).FibuType);
            break;
          case ReportTypes.Bilanz:
            settings = new ReportSettingsBilanz((report as ReportBilanz).BilanzType);
            break;
          case ReportTypes.AfA:
            settings = new ReportSettingsAfA((report as ReportAfA).AfAType);
            break;
          case ReportTypes.Stamm:
            settings = new ReportSettingsStamm((report as ReportStamm).StammType);
            break;
          case ReportTypes.Kostenstellen:
            settings = new ReportSettingsSolmerex((report as ReportSolmerex).SolmerexType);
            break;
          default:
            throw new ArgumentException(String.Format(@"Typ {0} noch unbehandelt.", report.Type), @"type");
          } // switch
        if (repeat == true)
          {
          // Empty DefaultInheritedSettings leaves the freshly constructed defaults as they are,
          // and the loop ends after one pass.
          if (string.IsNullOrEmpty(report.DefaultInheritedSettings) == false)
            {
            settings.ParseInheritedSettings(report.DefaultInheritedSettings);
            // On failure the parsed values are thrown away as a whole rather than partly kept,
            // since the next pass constructs a completely new object.
            if (settings.ValidReportSettings(report) == false)
              {
              settings = null;
              repeat = false; // Wenn man hier ist, ist mit der Konstruktion etwas schief gelaufen.
              }
            } // if
          } // if
        } // while
      // When no default printer is wanted, Printer gets a fixed descriptive text instead of a real
      // printer name; GetDefaultPrinter is only asked when setDefaultPrinter is true and returns
      // its cached value after the first call.
      settings.Printer = setDefaultPrinter == true ? Printer.GetDefaultPrinter() : "Standard printer disabled determination";
      // These layout values come from the report and are assigned after parsing, so they replace
      // any values for the same properties that ParseInheritedSettings may have set.
      settings.FontName = report.DefaultFontName;
      settings.FontSize = report.DefaultFontSize;
      settings.PaperKind = report.DefaultPaperKind;
      settings.Landscape = report.DefaultLandscape;
      settings.MarginLeft = report.DefaultMarginLeft;
      settings.MarginRight = report.DefaultMarginRight;
      settings.MarginTop = report.DefaultMarginTop;
      settings.MarginBottom = report.DefaultMarginBottom;
      settings.HeaderId = report.DefaultHeaderId;
      settings.FooterId = report.DefaultFooterId;
      return settings;
      } // CreateSettings

    #region Collections

    /// <summary>
    /// Resolves a range string against Steuerschluessel items by their Nummer, widened to long, and
    /// returns the matches keyed by their Id; the range syntax itself is handled by the generic
    /// overload. A null list throws, while a null or empty range returns an empty dictionary
    /// without touching the list.
    /// </summary>
    public static Dictionary<long, Steuerschluessel> GetItemsFromBereich(IEnumerable<Steuerschluessel> stsAll, string bereich)
      {
      if (stsAll == null)
        throw new ArgumentNullException(nameof(stsAll));
      if (String.IsNullOrEmpty(bereich))
        return new Dictionary<long, Steuerschluessel>();
      return GetItemsFromBereich(stsAll.Select(x => ((long)x.Nummer, x)), bereich);
      } // GetItemsFromBereich

    /// <summary>
    /// Same as the Steuerschluessel overload, matching Kostenstelle items by Nummer and keying the
    /// result by Id.
    /// </summary>
    public static Dictionary<long, Kostenstelle> GetItemsFromBereich(IEnumerable<Kostenstelle> solmerexKtrAll, string bereich)
      {
      if (solmerexKtrAll == null)
        throw new ArgumentNullException(nameof(solmerexKtrAll));
      if (String.IsNullOrEmpty(bereich))
        return new Dictionary<long, Kostenstelle>();
      return GetItemsFromBereich(solmerexKtrAll.Select(x => (x.Nummer, x)), bereich);
      } // GetItemsForBereich

    /// <summary>
    /// Same as the Steuerschluessel overload, matching Kostenstellengruppe items by Nummer and
    /// keying the result by Id.
    /// </summary>
    public static Dictionary<long, Kostenstellengruppe> GetItemsFromBereich(IEnumerable<Kostenstellengruppe> grAll, string bereich)
      {
      if (grAll == null)
        throw new ArgumentNullException(nameof(grAll));
      if (String.IsNullOrEmpty(bereich))
        return new Dictionary<long, Kostenstellengruppe>();
      return GetItemsFromBereich(grAll.Select(x => (x.Nummer, x)), bereich);
      } // GetItemsFromBereich

    /// <summary>
    /// Parses a ';'-separated list of integers, trimming each entry and skipping entries that do
    /// not parse; order and duplicates are kept. Example: '3; x;5;3' gives [3, 5, 3]. Unlike
    /// GetItemsFromBereich, ranges are not expanded: '1-4' fails to parse and is skipped.
    /// </summary>
    public static List<int> GetItemsFromBereichInteger(string bereich)
      {
      if (String.IsNullOrEmpty(bereich))
        return new List<int>();
      var list = new List<int>();
      var aliase = bereich.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
      // Siehe auch parser LstTypComparable - ToString.
      foreach (string alias in aliase)
        {
        var trimmedAlias = alias.Trim();
        if (!String.IsNullOrEmpty(trimmedAlias))
          if (int.TryParse(trimmedAlias, out var value))
            {
            list.Add(value);
            } // if
        } // foreach
      return list;
      } // GetItemsFromBereichInteger

    /// <summary>
    /// Parses entries of the form 'value' or 'value=text' separated by ';'. Entries without '=' get
    /// an empty text; with '=' the split stops after the first one, so the text may contain further
    /// '='. Entries whose number does not parse are skipped. Example: '1;2=Rent;x=3;4= a=b ' gives
    /// (1,''), (2,'Rent') and (4,'a=b').
    /// </summary>
    public static List<(int value, string text)> GetItemsFromBereichIntegerString(string bereich)
      {
      if (String.IsNullOrEmpty(bereich))
        return new List<(int value, string text)>();
      var list = new List<(int value, string text)>();
      var aliase = bereich.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
      // Siehe auch parser LstTypComparablePlusString - ToString.
      foreach (string alias in aliase)
        {
        var trimmedAlias = alias.Trim();
        if (!String.IsNullOrEmpty(trimmedAlias))
          {
          if (trimmedAlias.Contains("=") == false)
            {
            if (int.TryParse(trimmedAlias, out var value))
              list.Add(new ValueTuple<int, string>(value, String.Empty));
            }
          else
            {
            var splitted = trimmedAlias.Split(new char[] { '=' }, 2);
            if (splitted.Length == 2 && int.TryParse(splitted[0].Trim(), out var value))
              list.Add(new ValueTuple<int, string>(value, splitted[1].Trim()));
            }
          } // if
        } // foreach
      return list;
      } // GetItemsFromBereichIntegerString

    /// <summary>
    /// Inverse of GetItemsFromBereichIntegerString: each pair becomes 'value' or 'value=text',
    /// joined with ';'. Null, empty or whitespace texts drop the '=' part, so (5,' ') is written as
    /// '5'. Texts containing ';' or with leading or trailing spaces do not come back unchanged,
    /// because the parser splits on ';' and trims.
    /// </summary>
    public static string SetItemsForBereichIntegerString(IEnumerable<(int value, string text)> list)
      {
      if (list == null)
        throw new ArgumentNullException(nameof(list));
      return String.Join(@";", (from x in list select x.value.ToString() + (String.IsNullOrWhiteSpace(x.text) ? string.Empty : "=" + x.text)));
      } // SetItemsForBereichIntegerString

    #region Konten

    /// <summary>
    /// Resolves a range string against accounts through their DisplayNummer and returns the
    /// accounts keyed by Id. Single entries are looked up as exact display strings, so a display
    /// number that is not numeric can still be chosen by itself, while range bounds only compare
    /// display numbers that parse as long.
    /// </summary>
    public static Dictionary<long, IKontoSimple> GetItemsFromBereich(IEnumerable<IKontoSimple> kontenAll, string bereich)
      {
      if (kontenAll == null)
        throw new ArgumentNullException(nameof(kontenAll));
      if (String.IsNullOrEmpty(bereich))
        return new Dictionary<long, IKontoSimple>();

      // Input beschaffen sortieren.
      var lookup = new Dictionary<long, IKontoSimple>();
      // Maps display number to Id, next to lookup from Id to account; Dictionary.Add throws
      // ArgumentException if two accounts share a display number or an Id. Accounts with an empty
      // display number are left out and can never be selected.
      var lookupAll = new Dictionary<string, long>();
      foreach (var item in kontenAll)
        {
        if (!String.IsNullOrEmpty(item.DisplayNummer))
          {
          lookupAll.Add(item.DisplayNummer, item.Id);
          lookup.Add(item.Id, item);
          } // if
        } // foreach
      var dictList = new Dictionary<long, IKontoSimple>();
      var aliase = bereich.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
      // Siehe auch parser LstTypComparable - ToString.
      foreach (string alias in aliase)
        {
        var trimmedAlias = alias.Trim();
        if (!String.IsNullOrEmpty(trimmedAlias))
          {
          // Splitting on every '-' decides the entry kind: exactly two parts is a range, any other
          // count a single value. So '1200' is a single key and '1200-1299' a range, '-5' has an
          // empty lower bound that fails to parse and is skipped, and '1-2-3' yields three parts
          // and is treated as the single value '1'.
          var help = trimmedAlias.Split(new string[] { "-" }, StringSplitOptions.None);
          if (help.Length != 2)
            {
            // Gesamtheit wollen wir in der Zuordnung nicht unterstützen - nur ca. Schutz für Tests.
            if (help.Length != 0 && lookupAll.TryGetValue(help[0].Trim(), out var id))
              {
              // Entries that overlap add nothing twice, so '1200;1200-1210' adds account 1200
              // once.
              if (!dictList.ContainsKey(id))
                dictList.Add(id, lookup[id]);
              } // if
            } // if
          else
            {
            // Non-number not comparable - skipped.
            if (long.TryParse(help[0].Trim(), out var from) && long.TryParse(help[1].Trim(), out var to))
              {
              // Every known display number is checked for each range entry, so the work grows with
              // entries times accounts. An upper bound of 0 leaves the range open, so '8000-0'
              // selects every numeric display number from 8000 up, and a range like '300-100'
              // selects nothing.
              foreach (var key in lookupAll.Keys)
                {
                if (long.TryParse(key, out var value))
                  if (value >= from)
                    {
                    if (to == 0 || value <= to)
                      {
                      var id = lookupAll[key];
                      if (!dictList.ContainsKey(id))
                        dictList.Add(id, lookup[id]);
                      } // if
                    } // if
                } // foreach
              } // if
            } // if
          } // if
        } // foreach
      return dictList;
      } // GetItemsForBereich

    /// <summary>
    /// Same range resolution as the IKontoSimple overload, applied to (nummer, displayNummer)
    /// pairs; the result maps nummer to displayNummer, and nummer takes the place of the Id, so a
    /// repeated nummer or displayNummer makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<long, string> GetItemsFromBereich(IEnumerable<(long nummer, string displayNummer)> kontenAll, string bereich)
      {
      if (kontenAll == null)
        throw new ArgumentNullException(nameof(kontenAll));
      if (String.IsNullOrEmpty(bereich))
        return new Dictionary<long, string>();

      // Input beschaffen sortieren.
      var lookup = new Dictionary<long, string>();
      var lookupAll = new Dictionary<string, long>();
      foreach (var item in kontenAll)
        {
        if (!String.IsNullOrEmpty(item.displayNummer))
          {
          lookupAll.Add(item.displayNummer, item.nummer);
          lookup.Add(item.nummer, item.displayNummer);
          } // if
        } // foreach
      var dictList = new Dictionary<long, string>();
      var aliase = bereich.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
      // Siehe auch parser LstTypComparable - ToString.
      foreach (string alias in aliase)
        {
        var trimmedAlias = alias.Trim();
        if (!String.IsNullOrEmpty(trimmedAlias))
          {
          var help = trimmedAlias.Split(new string[] { "-" }, StringSplitOptions.None);
          if (help.Length != 2)
            {
            // Gesamtheit wollen wir in der Zuordnung nicht unterstützen - nur ca. Schutz für Tests.
            if (help.Length != 0 && lookupAll.TryGetValue(help[0].Trim(), out var id))
              {
              if (!dictList.ContainsKey(id))
                dictList.Add(id, lookup[id]);
              } // if
            } // if
          else
            {
            // Non-number not comparable - skipped.
            if (long.TryParse(help[0].Trim(), out var from) && long.TryParse(help[1].Trim(), out var to))
              {
              // As in the IKontoSimple overload, display numbers that do not parse as long are
              // never part of a range, and to equal to 0 means no upper limit.
              foreach (var key in lookupAll.Keys)
                {
                if (long.TryParse(key, out var value))
                  if (value >= from)
                    {
                    if (to == 0 || value <= to)
                      {
                      var id = lookupAll[key];
                      if (!dictList.ContainsKey(id))
                        dictList.Add(id, lookup[id]);
                      } // if
                    } // if
                } // foreach
              } // if
            } // if
          } // if
        } // foreach
      return dictList;
      } // GetItemsForBereich

    #endregion Konten

    /// <summary>
    /// Core of the numeric GetItemsFromBereich overloads: each entry is compared with the key of
    /// every item, and matches are stored under the item's Id, so two items with the same key but
    /// different Ids are both returned while one Id never appears twice. Single entries match by
    /// equality, ranges inclusively from 'from' to 'to', with 0 as an open upper bound. Example:
    /// keys 10, 20, 30 with '20-0' select the items keyed 20 and 30.
    /// </summary>
    static Dictionary<long, T> GetItemsFromBereich<T>(IEnumerable<(long key, T value)> searchList, string bereich) where T : BaseObject
      {
      if (searchList == null)
        throw new ArgumentNullException(nameof(searchList));
      if (String.IsNullOrEmpty(bereich))
        return new Dictionary<long, T>();
      var dictList = new Dictionary<long, T>();
      var aliase = bereich.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
      // Siehe auch parser LstTypComparable - ToString.
      foreach (string alias in aliase)
        {
        var trimmedAlias = alias.Trim();
        if (!String.IsNullOrEmpty(trimmedAlias))
          {
          var help = trimmedAlias.Split(new string[] { "-" }, StringSplitOptions.None);
          // Because every '-' counts as the range separator, negative numbers cannot be written in
          // the range string at all; '-5' becomes a range with an empty lower bound and is
          // skipped.
          if (help.Length != 2)
            {
            // Gesamtheit wollen wir in der Zuordnung nicht unterstützen - nur ca. Schutz für Tests.
            if (help.Length != 0 && long.TryParse(help[0].Trim(), out var value))
              {
              // searchList is enumerated once per entry; the callers pass Select projections, so
              // the projection runs again for every entry.
              foreach (var item in searchList)
                {
                long key = item.key;
                T selItem = item.value;
                if (key == value && !dictList.ContainsKey(selItem.Id))
                  dictList.Add(selItem.Id, selItem);
                } // foreach
              } // if
            } // if
          else
            {
            // Non-number not comparable - skipped.
            if (long.TryParse(help[0].Trim(), out var from) && long.TryParse(help[1].Trim(), out var to))
              {
              foreach (var item in searchList)
                {
                long key = item.key;
                T selItem = item.value;
                if (key >= from)
                  {
                  if (to == 0 || key <= to)
                    {
                    if (!dictList.ContainsKey(selItem.Id))
                      dictList.Add(selItem.Id, selItem);
                    } // if
                  } // if
                } // foreach
              } // if
            } // if
          } // if
        } // foreach
      return dictList;
      } // GetItemsFromBereich

    /// <summary>
    /// Selects Kostenstelle items whose Selektion text matches the search pattern built from
    /// selektion; null, empty or whitespace-only input selects nothing.
    /// </summary>
    public static Dictionary<long, Kostenstelle> GetItemsFromSelektion(IEnumerable<Kostenstelle> solmerexKtrAll, string selektion)
      {
      if (solmerexKtrAll == null)
        throw new ArgumentNullException(nameof(solmerexKtrAll));
      if (String.IsNullOrWhiteSpace(selektion))
        return new Dictionary<long, Kostenstelle>();
      return GetItemsFromSelektion(solmerexKtrAll.Select(x => (x.Selektion, x)), selektion);
      } // GetItemsFromSelektion

    static Dictionary<long, T> GetItemsFromSelektion<T>(IEnumerable<(string selektion, T value)> searchList, string selektion) where T : BaseObject
      {
      if (searchList == null)
        throw new ArgumentNullException(nameof(searchList));
      if (String.IsNullOrWhiteSpace(selektion))
        return new Dictionary<long, T>();
      // The pattern text comes from ReweRegex.GetSearchRegexPattern and is compiled once,
      // case-insensitively, for all items.
      var regex = new Regex(ReweRegex.GetSearchRegexPattern(selektion), RegexOptions.IgnoreCase);
      var dictList = new Dictionary<long, T>();
      foreach (var item in searchList)
        {
        string text = item.selektion;
        T selItem = item.value;
        // Appending an empty string turns a null Selektion into '', so items without text are
        // tested instead of making IsMatch throw; the first item seen for each Id is kept.
        if (regex.IsMatch(text + "") && !dictList.ContainsKey(selItem.Id))
          dictList.Add(selItem.Id, selItem);
        } // foreach
      return dictList;
      } // GetItemsFromSelektion
    #endregion Collections

    #region Convert

    /// <summary>
    /// Converts through the C1 preview unit helper and rounds to the nearest integer with
    /// Convert.ToInt32 instead of truncating. A twip is 1/1440 inch, so at 96 dpi 10 pixels give
    /// 150 twips.
    /// </summary>
    public static int ConvertPixelToTwips(int pixel, float dpi)
      {
      return Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits(pixel, UnitTypeEnum.Pixel, UnitTypeEnum.Twips, dpi, 0F));
      } // ConvertPixelToTwips

    /// <summary>
    /// Millimetres do not depend on the device, so no dpi is passed. 25.4 mm is one inch, so 10 mm
    /// gives 566.9 twips, returned as 567.
    /// </summary>
    public static int ConvertMmToTwips(int mm)
      {
      return Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits(mm, UnitTypeEnum.Mm, UnitTypeEnum.Twips, 0F, 0F));
      } // ConvertMmToTwips

    /// <summary>
    /// Gives the hundredths of an inch that AssignPageSettings passes to PaperSize and Margins;
    /// e.g. 210 mm becomes 826.8, returned as 827, and 297 mm becomes 1169.
    /// </summary>
    public static int ConvertMmToInHs(int mm)
      {
      return Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits(mm, UnitTypeEnum.Mm, UnitTypeEnum.InHs, 0F, 0F));
      } // ConvertMmToInHs

    /// <summary>
    /// dpi is passed as the last argument here but as the one before it in ConvertPixelToTwips,
    /// matching pixels being the target unit here and the source unit there; 10 mm at 96 dpi is
    /// 37.8 pixels, returned as 38.
    /// </summary>
    public static int ConvertMmToPx(int mm, float dpi)
      {
      return Convert.ToInt32(C1.C1Preview.Utils.ConvertUnits(mm, UnitTypeEnum.Mm, UnitTypeEnum.Pixel, 0F, dpi));
      } // ConvertMmToPx
    #endregion Convert

    #region Isolators

    /// <summary>
    /// The three separators go from coarse to fine; ConvertToEscaping and ConvertFromEscaping swap
    /// each one for a fixed token enclosed in '!' so that values can be stored inside text joined
    /// by these separators.
    /// </summary>
    internal static readonly string BigIsolator = "|";      // Kann in keinem String vorkommen
    internal static readonly string SmallIsolator = ";";    // Kann in keinem String vorkommen
    internal static readonly string TinyIsolator = ",";     // Kann in keinem String vorkommen

    /// <summary>
    /// Replaces the three separators with their tokens, then applies extendedEscaping key by key in
    /// the dictionary's enumeration order. That order matters whenever one replacement produces
    /// text that a later key matches. Null or empty text comes back unchanged.
    /// </summary>
    internal static string ConvertToEscaping(string text, Dictionary<string, string> extendedEscaping = null)
      {
      if (String.IsNullOrEmpty(text))
        return text;
      // Each token starts and ends with '!' and contains none of the separators, so escaped text
      // can be split on any separator without cutting a value apart.
      text = text.Replace(BigIsolator, "!^!");
      text = text.Replace(SmallIsolator, "!'^!");
      text = text.Replace(TinyIsolator, "!^'!");
      if (extendedEscaping != null)
      {
        foreach (string escape in extendedEscaping.Keys)
          text = text.Replace(escape, extendedEscaping[escape]);
      }
      return text;
      } // ConvertToEscaping

    /// <summary>
    /// Undoes ConvertToEscaping: the three separator tokens are restored first and the extended
    /// replacements after them, so callers pass the reversed mapping with tokens as keys.
    /// </summary>
    internal static string ConvertFromEscaping(string text, Dictionary<string, string> extendedEscaping = null)
      {
      if (String.IsNullOrEmpty(text))
        return text;
      text = text.Replace("!^!", BigIsolator);
      text = text.Replace("!'^!", SmallIsolator);
      text = text.Replace("!^'!", TinyIsolator);
      if (extendedEscaping != null)
      {
        foreach (string escape in extendedEscaping.Keys)
          text = text.Replace(escape, extendedEscaping[escape]);
      }
      return text;
      } // ConvertFromEscaping

    /// <summary>
    /// Encodes a language-to-text dictionary as one string: each pair becomes key, ':&lt;:' and
    /// text, pairs are joined by ':&gt;:', and then the separators, '=' and both markers are
    /// escaped, so none of '|', ';', ',' or '=' is left in the result. A null dictionary gives an
    /// empty string.
    /// </summary>
    internal static string ConvertToEscapingLanguages(Dictionary<string, string> languages)
      {
      string result = string.Empty;
      if (languages == null)
        return result;
      foreach (string key in languages.Keys)
        {
        // Pairs with a null or empty text are not written, so they are missing after
        // ConvertFromEscapingLanguages; e.g. {de: 'Konto', en: ''} is read back as {de: 'Konto'}.
        if (!string.IsNullOrEmpty(languages[key]))
          result = result.AppendText(":>:") + key + ":<:" + languages[key];
        }
      // None of the three tokens contains '=', ':>:' or ':<:', so the result does not depend on
      // the order in which these replacements run.
      return ConvertToEscaping(result, new Dictionary<string, string>()
      {
        { "=", "!CN!" },
        { ":>:", "!'CN!" },
        { ":<:", "!CN'!" }
      });
      } // ConvertToEscapingLanguages
    
    /// <summary>
    /// Decodes the string made by ConvertToEscapingLanguages into a dictionary with
    /// case-insensitive keys. Null or empty input gives an empty dictionary, items without ':&lt;:'
    /// are skipped, and when keys repeat ignoring case the first one wins, so 'de' followed by 'DE'
    /// keeps the 'de' text.
    /// </summary>
    internal static Dictionary<string, string> ConvertFromEscapingLanguages(string languages)
      {
      var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      if (String.IsNullOrEmpty(languages))
        return result;
      // Ersetze Trenner.
      languages = ConvertFromEscaping(languages, new Dictionary<string, string>()
      {
        { "!CN!", "=" },
        { "!'CN!", ":>:" },
        { "!CN'!", ":<:" }
      });
      // Empty items, such as the one before a leading ':>:', are skipped rather than read as
      // pairs.
      foreach (string item in languages.Split(new string[] { ":>:" }, StringSplitOptions.None))
        {
        if (!String.IsNullOrEmpty(item))
          {
          // Splitting into at most two parts keeps any later ':<:' inside the text instead of
          // dropping it.
          var support = item.Split(new string[] { ":<:" }, 2, StringSplitOptions.None);
          if (support.Length == 2)
            {
            if (!result.ContainsKey(support[0]))
              result.Add(support[0], support[1]);
            } // if
          } // if
        } // foreach
      return result;
      } // ConvertFromEscapingLanguages
    #endregion Isolators
    #endregion Public methods

    #region Printer

    /// <summary>
    /// Drucker-Parameter als Hilfsfunktionen.
    /// </summary>
    public static class Printer
      {
      #region Fields (2)

      /// <summary>
      /// Both caches are filled on first use by GetDefaultPrinter and GetInstalledPrinters and kept
      /// for the life of the process, so printers added or changed in the system later are not
      /// reflected.
      /// </summary>
      private static string defaultPrinter;
      private static ReadOnlyCollection<string> installedPrinters;
      #endregion Fields

      #region Public methods

      /// <summary>
      /// Methode, um anhand von Berichtsparametern die Druckerinformation für den DotNet-Drucker zu erzeugen.
      /// </summary>
      /// <param name="report">.</param>
      /// <param name="settings">Spezifische Einstellungen, die entweder von Dokument oder von Provider übergeben worden sind.</param>
      /// <returns>Druckerinformation für den DotNet-Drucker.</returns>
      /// <exception cref="ArgumentNullException">Exception.</exception>
      public static PrinterSettings GetPrinterSettings(ReportBaseEx report, ReportSettingsBase settings)
        {
        // Builds a new System.Drawing.Printing settings object from the report settings: printer
        // name, a print-file name from the report's Bezeichnung, all pages, copies, duplex and
        // page settings. A null or empty Bezeichnung makes CreateQualifiedName throw
        // ArgumentException.
        if (report == null)
          throw new ArgumentNullException(nameof(report));
        if (settings == null)
          throw new ArgumentNullException(nameof(settings));

        var printerSettings = new PrinterSettings();
        // PrinterName is assigned first because PrinterSettings answers CanDuplex below for the
        // printer currently named in it.
        printerSettings.PrinterName = settings.Printer;
        printerSettings.PrintFileName = ReportUtils.CreateQualifiedName(report.Bezeichnung);
        printerSettings.PrintRange = PrintRange.AllPages;
        // Settings behandeln ungültige Parameter und setzen Verwendungsparameter.
        // NOTE: Settings sollten gültige Werte nur dann setzen, wenn der Drucker tatsächlich unterstützt!
        printerSettings.Copies = Math.Max((short)1, settings.PrintCopies);
        // Copies below 1 have already been raised to 1 in the line above; duplex stays at the
        // printer's default unless a specific mode is requested and the named printer reports that
        // it can duplex.
        if (settings.PrintDuplex != Duplex.Default && printerSettings.CanDuplex == true)
          printerSettings.Duplex = settings.PrintDuplex;
        // Page size, orientation and margins go into DefaultPageSettings of this same object, so
        // they travel with the returned printer settings.
        AssignPageSettings(settings, printerSettings.DefaultPageSettings);
        return printerSettings;
        } // GetPrinterSettings

      /// <summary>
      /// Methode, um anhand von Berichtsparametern die Seiten-Information für den DotNet-Drucker zu erzeugen.
      /// </summary>
      /// <param name="settings">Spezifische Einstellungen, die entweder von Dokument oder von Provider übergeben worden sind.</param>
      /// <param name="pageSettings">PageSettings, an denen die anderen Einstellungen zugewiesen werden (locale data setting).</param>
      public static void AssignPageSettings(ReportSettingsBase settings, PageSettings pageSettings)
        {
        // Converts the millimetre page size and margins into the hundredths of an inch
        // System.Drawing expects. The PaperSize is built from PageWidth and PageHeight with an
        // empty name, so a size that matches no standard paper is still applied; a 148 x 210 mm
        // page gives 583 x 827. The Margins constructor takes left, right, top and bottom in that
        // order, each converted the same way, so 20 mm becomes 79.
        if (settings == null)
          throw new ArgumentNullException(nameof(settings));
        if (pageSettings == null)
          throw new ArgumentNullException(nameof(pageSettings));
        pageSettings.PaperSize = new PaperSize(string.Empty, ReportUtils.ConvertMmToInHs(settings.PageWidth), ReportUtils.ConvertMmToInHs(settings.PageHeight));
        pageSettings.PaperSize.RawKind = (int)settings.PaperKind; // Ansonsten bei Preview mit DIN A5 der Report in A5 angezeigt, jedoch beim Drucken auf A4.
        pageSettings.Landscape = settings.Landscape;
        // Settings behandeln ungültige Parameter und setzen Verwendungsparameter.
        // NOTE: Settings sollten gültige Werte nur dann setzen, wenn der Drucker tatsächlich unterstützt!
        pageSettings.Margins = new Margins(ReportUtils.ConvertMmToInHs(settings.MarginLeft), ReportUtils.ConvertMmToInHs(settings.MarginRight), ReportUtils.ConvertMmToInHs(settings.MarginTop), ReportUtils.ConvertMmToInHs(settings.MarginBottom));
        } // AssignPageSettings

      /// <summary>
      /// Methode, um auf die Papierarten-Auswahl für die Details-Ausführung am Bildschirm zuzugreifen.
      /// </summary>
      /// <returns>Array aus gültigen Papierarten.</returns>
      public static PaperKind[] GetPaperKinds()
        {
        // Lists only the four A-series sizes that GetPaperKindSize knows; any kind outside this
        // list gets Size.Empty from GetPaperKindSize.
        return new PaperKind[] { PaperKind.A3, PaperKind.A4, PaperKind.A5, PaperKind.A6 };
        } // GetPaperKinds

      /// <summary>
      /// Methode, um anhand einer Papierart die Dimension zurückzugeben.
      /// </summary>
      /// <param name="paperKind">Papierart (Standardwerte).</param>
      /// <returns>Standardgröße in mm.</returns>
      public static Size GetPaperKindSize(PaperKind paperKind)
        {
        // Sizes are width by height in millimetres in portrait form, while orientation is kept
        // apart in the Landscape setting. Any other kind returns Size.Empty, whose width and
        // height are 0.
        switch (paperKind)
          {
          case PaperKind.A3: return new Size(297, 420);
          case PaperKind.A4: return new Size(210, 297);
          case PaperKind.A5: return new Size(148, 210);
          case PaperKind.A6: return new Size(105, 148);
          default: return Size.Empty;
          } // switch
        } // GetPaperKindSize



      /// <summary>
      /// Helper method to determine the default printer.
      /// </summary>
      /// <returns>This method will return an empty string if no default printer has been setup.</returns>
      public static string GetDefaultPrinter()
        {
        // The first call reads the printer name of a new PrinterSettings, which is the system
        // default printer; the result is cached, so a missing default stays an empty string and is
        // not looked up again.
        if (defaultPrinter is null == true)
          {
          var printerSettings = new PrinterSettings();
          defaultPrinter = "" + printerSettings.PrinterName; // Ensure null is not returned.
          } // if
        return defaultPrinter;
        } // GetDefaultPrinter

      /// <summary>
      /// Helper method to determine a list of installed printers.
      /// </summary>
      /// <returns>This method will return an empty list if no printer has been setup.</returns>
      public static System.Collections.ObjectModel.ReadOnlyCollection<string> GetInstalledPrinters()
        {
        if (installedPrinters is null == true)
          {
          // InstalledPrinters is a non-generic collection of names, hence Cast<string>; the copied
          // list is wrapped read-only so callers cannot change the shared cache.
          string[] printers = PrinterSettings.InstalledPrinters.Cast<string>().ToArray();
          installedPrinters = new List<string>(printers).AsReadOnly();
          } // if
        return installedPrinters;
        } // GetInstalledPrinters
      #endregion Public methods
      } // class Printer
    #endregion Printer

    #region Config
    /// <summary>
    /// Konfigurationsschlüssel für Druckpakete.
    /// </summary>
    public static class Config
      {
      #region Public methods

      #region Druckpaket-Information

      /// <summary>
      /// Fixed section and key names for Druckpaket configuration entries; each property returns
      /// the same constant text on every read.
      /// </summary>
      public static string AbschnittDruckpaket
        {
        get { return "Druckpaket"; }
        } // AbschnittDruckpaket

      public static string AbschnittDruckpaketSchluesselWithoutPrinter
        {
        get { return "WithoutPrinter"; }
        } // AbschnittDruckpaketSchluesselWithoutPrinter

      public static string AbschnittGlobalDokName
        {
        get { return "globalDokName"; }
        } // AbschnittGlobalDokName

      #endregion Druckpaket-Information
      #endregion Public methods
      } // class Config
    #endregion Config

    #region View

    /// <summary>
    /// Builds the entries a user can choose for a report design: each GetSelectable overload
    /// creates settings through CreateSettings, adjusts them for the calling context and stores
    /// them in a new T together with the report's Id, Kategorie and Bezeichnung. Report subtypes an
    /// overload does not handle produce an empty list.
    /// </summary>
    public static class View
      {
      #region Full Selectables

      /// <summary>
      /// For Fibu designs: five list types give one entry each; Kontenliste and Oposliste give one
      /// entry when the stored account type is known and one entry per account type otherwise; BWA
      /// takes the passed gliederungNr. report must not be null, since its FibuType is read at
      /// once.
      /// </summary>
      public static List<ReportViewSelectableBase> GetSelectable<T>(bool setDefaultPrinter, Design.ReportFibu report, ReportTypes runtimeType, int gliederungNr)
        where T : ReportViewSelectableBase, new()
        {
        var result = new List<ReportViewSelectableBase>();
        if (report.FibuType == ReportFibuTypes.Erfassungsliste ||
            report.FibuType == ReportFibuTypes.Dauerbuchungen ||
            report.FibuType == ReportFibuTypes.Rechnungsabgrenzungen ||
            report.FibuType == ReportFibuTypes.Infobrief ||
            report.FibuType == ReportFibuTypes.Saldenbilanz)
          {
          // The base and inherited settings are produced only after all adjustments to support, so
          // the entry reflects them.
          var support = (ReportSettingsFibu)CreateSettings(report, setDefaultPrinter);
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
          else if (report.FibuType == ReportFibuTypes.Kontenliste)
          {
          var support = (ReportSettingsFibu)CreateSettings(report, setDefaultPrinter);
          // A Kontentyp already set through the inherited settings is kept and gives a single
          // entry without Bezeichnung2.
          if (support.ListeKto.Kontentyp != ReportKontenTypenExtended.Unknown)
            {
            var target = new T();
            target.ReportId = report.Id;
            target.Kategorie = report.Kategorie;
            target.Bezeichnung = report.Bezeichnung;
            target.BaseSettings = support.CreateBaseSettings(true, true, true);
            target.InheritedSettings = support.CreateInheritedSettings();
            result.Add(target);
            }
          else
            {
            // The converter's text for each account type becomes Bezeichnung2, which tells the
            // otherwise identically named entries apart.
            var converter = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
            foreach (var kontentyp in new ReportKontenTypenExtended[] {
                ReportKontenTypenExtended.Sachkonten,
                ReportKontenTypenExtended.Debitoren,
                ReportKontenTypenExtended.Kreditoren
                })
              {
              // In a SOLMEREX context, only Sachkonten is offered.
              if (runtimeType != ReportTypes.Kostenstellen || kontentyp == ReportKontenTypenExtended.Sachkonten)
                {
                // Settings are rebuilt for every account type so that the Kontentyp set for one
                // entry does not carry over into the next.
                support = (ReportSettingsFibu)CreateSettings(report, setDefaultPrinter);
                support.ListeKto.Kontentyp = kontentyp;
                var target = new T();
                target.ReportId = report.Id;
                target.Kategorie = report.Kategorie;
                target.Bezeichnung = report.Bezeichnung;
                target.Bezeichnung2 = converter.ConvertToString((object)kontentyp);
                target.BaseSettings = support.CreateBaseSettings(true, true, true);
                target.InheritedSettings = support.CreateInheritedSettings();
                result.Add(target);
                };
              }
            } // if
          }
        else if (report.FibuType == ReportFibuTypes.BWA)
          {
          var support = (ReportSettingsFibu)CreateSettings(report, setDefaultPrinter);
          // Every BWA entry gets the caller's gliederungNr, replacing any value that came from the
          // inherited settings.
          support.ListeBwa.GliederungNr = gliederungNr;
          // For SOLMEREX, an unset cost-centre handling defaults to individual cost centres. A value
          // that is already set is kept.
          if (runtimeType == ReportTypes.Kostenstellen && support.ListeBwa.KostenstellenHandling == ReportSettingsFibu.BwaListeKostenstellenHandling.Unknown)
            support.ListeBwa.KostenstellenHandling = ReportSettingsFibu.BwaListeKostenstellenHandling.EinzelKostenstellen;
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
          else if (report.FibuType == ReportFibuTypes.Oposliste)
          {
          var support = (ReportSettingsFibu)CreateSettings(report, setDefaultPrinter);
          // Same choice as for Kontenliste, reading and setting ListeOpos instead of ListeKto.
          if (support.ListeOpos.Kontentyp != ReportKontenTypenExtended.Unknown)
            {
            var target = new T();
            target.ReportId = report.Id;
            target.Kategorie = report.Kategorie;
            target.Bezeichnung = report.Bezeichnung;
            target.BaseSettings = support.CreateBaseSettings(true, true, true);
            target.InheritedSettings = support.CreateInheritedSettings();
            result.Add(target);
            }
          else
            {
            var converter = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
            foreach (var kontentyp in new ReportKontenTypenExtended[] {
                ReportKontenTypenExtended.Sachkonten,
                ReportKontenTypenExtended.Debitoren,
                ReportKontenTypenExtended.Kreditoren
                })
              {
              // Unlike Kontenliste, OP lists offer all three account types in a SOLMEREX context as
              // well.
              support = (ReportSettingsFibu)CreateSettings(report, setDefaultPrinter);
              support.ListeOpos.Kontentyp = kontentyp;
              var target = new T();
              target.ReportId = report.Id;
              target.Kategorie = report.Kategorie;
              target.Bezeichnung = report.Bezeichnung;
              target.Bezeichnung2 = converter.ConvertToString((object)kontentyp);
              target.BaseSettings = support.CreateBaseSettings(true, true, true);
              target.InheritedSettings = support.CreateInheritedSettings();
              result.Add(target);
              };
            } // if
          }
        return result;
        } // GetSelectable

      /// <summary>
      /// For Bilanz designs every entry gets WertHerkunft set to bilanzTyp. Eight list types give
      /// one entry each, with gliederungNr applied for Anlagespiegel and both Ueberleitung types;
      /// Gliederung always takes gliederungNr; Kontenliste expands to five account types when no
      /// account type is stored.
      /// </summary>
      public static List<ReportViewSelectableBase> GetSelectable<T>(bool setDefaultPrinter, Design.ReportBilanz report, ReportTypes runtimeType, BuchungBilanzTypen bilanzTyp, int gliederungNr)
        where T : ReportViewSelectableBase, new()
        {
        var result = new List<ReportViewSelectableBase>();
        if (report.BilanzType == ReportBilanzTypes.Umbuchungsliste ||
            report.BilanzType == ReportBilanzTypes.Hauptabschlussuebersicht ||
            report.BilanzType == ReportBilanzTypes.Anlagespiegel ||
            report.BilanzType == ReportBilanzTypes.SteuerlicheGewinnermittlung ||
            report.BilanzType == ReportBilanzTypes.Ueberleitungsbilanz ||
            report.BilanzType == ReportBilanzTypes.Ueberleitungsrechnung ||
            report.BilanzType == ReportBilanzTypes.Ergebnisverwendung ||
            report.BilanzType == ReportBilanzTypes.Kapitalkontenentwicklung)
          {
          // SteuerlicheGewinnermittlung is offered only for Steuerbilanz; for any other bilanzTyp
          // the list comes back empty.
          if (report.BilanzType == ReportBilanzTypes.SteuerlicheGewinnermittlung && bilanzTyp != BuchungBilanzTypen.Steuerbilanz)
            return result;
          var support = (ReportSettingsBilanz)CreateSettings(report, setDefaultPrinter);
          support.WertHerkunft = bilanzTyp;
          if (report.BilanzType == ReportBilanzTypes.Anlagespiegel)
            support.ListeAnlSpiegel.GliederungNr = gliederungNr;
          else if (report.BilanzType == ReportBilanzTypes.Ueberleitungsbilanz || report.BilanzType == ReportBilanzTypes.Ueberleitungsrechnung)
            support.ListeUeberleitung.GliederungNr = gliederungNr;
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        else if (report.BilanzType == ReportBilanzTypes.Gliederung)
          {
          var support = (ReportSettingsBilanz)CreateSettings(report, setDefaultPrinter);
          support.WertHerkunft = bilanzTyp;
          support.ListeGlied.GliederungNr = gliederungNr;
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        else if (report.BilanzType == ReportBilanzTypes.Kontenliste)
          {
          var support = (ReportSettingsBilanz)CreateSettings(report, setDefaultPrinter);
          // Unlike the Fibu overload, the expansion below covers five account types and does not
          // depend on runtimeType.
          if (support.ListeKto.Kontentyp != ReportKontenTypenExtended.Unknown)
            {
            support.WertHerkunft = bilanzTyp;
            var target = new T();
            target.ReportId = report.Id;
            target.Kategorie = report.Kategorie;
            target.Bezeichnung = report.Bezeichnung;
            target.BaseSettings = support.CreateBaseSettings(true, true, true);
            target.InheritedSettings = support.CreateInheritedSettings();
            result.Add(target);
            }
          else
            {
            var converter = new DescriptiveEnumConverter(typeof(ReportKontenTypenExtended));
            foreach (var kontentyp in new ReportKontenTypenExtended[] {
                ReportKontenTypenExtended.Sachkonten,
                ReportKontenTypenExtended.Debitoren,
                ReportKontenTypenExtended.Kreditoren,
                ReportKontenTypenExtended.KreditorischeDebitoren,
                ReportKontenTypenExtended.DebitorischeKreditoren
                })
              {
              // Fresh settings for each account type, as in the Fibu overload, with WertHerkunft
              // set again on each new object.
              support = (ReportSettingsBilanz)CreateSettings(report, setDefaultPrinter);
              support.WertHerkunft = bilanzTyp;
              support.ListeKto.Kontentyp = kontentyp;
              var target = new T();
              target.ReportId = report.Id;
              target.Kategorie = report.Kategorie;
              target.Bezeichnung = report.Bezeichnung;
              target.Bezeichnung2 = converter.ConvertToString((object)kontentyp);
              target.BaseSettings = support.CreateBaseSettings(true, true, true);
              target.InheritedSettings = support.CreateInheritedSettings();
              result.Add(target);
              };
            } // if
          }
        return result;
        } // GetSelectable

      /// <summary>
      /// Eight AfA types give one entry each, with WertHerkunft set to bilanzTyp; any other AfAType
      /// gives an empty list.
      /// </summary>
      public static List<ReportViewSelectableBase> GetSelectable<T>(bool setDefaultPrinter, Design.ReportAfA report, ReportTypes runtimeType, BuchungBilanzTypen bilanzTyp)
        where T : ReportViewSelectableBase, new()
        {
        var result = new List<ReportViewSelectableBase>();
        if (report.AfAType == ReportAfATypes.Abschreibungslisten ||
            report.AfAType == ReportAfATypes.EntwicklungAnlag ||
            report.AfAType == ReportAfATypes.WgListe ||
            report.AfAType == ReportAfATypes.Investitionsabzugsbetrag ||
            report.AfAType == ReportAfATypes.SteuerlichesVerzeichnis ||
            report.AfAType == ReportAfATypes.Anlagengitter ||
            report.AfAType == ReportAfATypes.Eroeffnungsbilanz ||
            report.AfAType == ReportAfATypes.Foerderung)
          {
          var support = (ReportSettingsAfA)CreateSettings(report, setDefaultPrinter);
          support.WertHerkunft = bilanzTyp;
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        return result;
        } // GetSelectable

      /// <summary>
      /// Seven StammType values give one entry each with the settings as CreateSettings built them;
      /// any other value gives an empty list.
      /// </summary>
      public static List<ReportViewSelectableBase> GetSelectable<T>(bool setDefaultPrinter, Design.ReportStamm report, ReportTypes runtimeType)
        where T : ReportViewSelectableBase, new()
        {
        var result = new List<ReportViewSelectableBase>();
        if (report.StammType == ReportStammTypes.Sachkonten ||
            report.StammType == ReportStammTypes.Debitoren ||
            report.StammType == ReportStammTypes.Kreditoren ||
            report.StammType == ReportStammTypes.Kostenstellen ||
            report.StammType == ReportStammTypes.Kostentraeger ||
            report.StammType == ReportStammTypes.Kostenstellengruppen ||
            report.StammType == ReportStammTypes.Kostentraegergruppen
            )
          {
          var support = (ReportSettingsStamm)CreateSettings(report, setDefaultPrinter);
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        return result;
        } // GetSelectable

      /// <summary>
      /// Three Solmerex types give one entry each: Kontendruck puts gliederungNr into
      /// KontenChoiceBwaGliederungNr, BWAKomplettuebersicht into ListeBwaKomp.GliederungNr, and
      /// Umbuchungsliste keeps the settings as built; any other type gives an empty list.
      /// </summary>
      public static List<ReportViewSelectableBase> GetSelectable<T>(bool setDefaultPrinter, Design.ReportSolmerex report, ReportTypes runtimeType, int gliederungNr)
        where T : ReportViewSelectableBase, new()
        {
        var result = new List<ReportViewSelectableBase>();
        if (report.SolmerexType == ReportSolmerexTypes.Umbuchungsliste)
          {
          var support = (ReportSettingsSolmerex)CreateSettings(report, setDefaultPrinter);
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        else if (report.SolmerexType == ReportSolmerexTypes.Kontendruck)
          {
          var support = (ReportSettingsSolmerex)CreateSettings(report, setDefaultPrinter);
          support.ListeKtoDruck.KontenChoiceBwaGliederungNr = gliederungNr;
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        else if (report.SolmerexType == ReportSolmerexTypes.BWAKomplettuebersicht)
          {
          var support = (ReportSettingsSolmerex)CreateSettings(report, setDefaultPrinter);
          support.ListeBwaKomp.GliederungNr = gliederungNr;
          var target = new T();
          target.ReportId = report.Id;
          target.Kategorie = report.Kategorie;
          target.Bezeichnung = report.Bezeichnung;
          target.BaseSettings = support.CreateBaseSettings(true, true, true);
          target.InheritedSettings = support.CreateInheritedSettings();
          result.Add(target);
          }
        return result;
        } // GetSelectable

      #endregion Full Selectables
      } // View
    #endregion View
    } // class ReportUtils
  } // namespace Vallalia.Rechnungswesen
