using System;
using System.Collections.Generic;

namespace Vallalia.Import.Csv.Konten
{
  
  public static class ImportKontenManager
  {
    public static List<ImportKonto> CreateImportKonten(string laufwerk, ImportSettings settings,
      Rechnungswesen.Kontenplan kontenplan, ArchivKennzeichnen toArchiv, long toMandantId)
    {
      return CreateImportKonten(laufwerk, settings, kontenplan, toArchiv, toMandantId, null);
    }

    public static List<ImportKonto> CreateImportKonten(string laufwerk, ImportSettings settings, 
      Rechnungswesen.Kontenplan kontenplan, ArchivKennzeichnen toArchiv, long toMandantId, Rechnungswesen.Sachkonten existingKonten)
    {
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
      if (settings == null)
        throw new ArgumentNullException("settings");
      if (kontenplan == null)
        throw new ArgumentNullException("kontenplan");
      // Exactly one target is allowed: either an archive or a client id, never both and never
      // neither.
      if (toArchiv != ArchivKennzeichnen.None && toMandantId != 0)
        throw new ArgumentException("Es wurde Archiv und Mandant angegeben, zulässig ist nur eines von beidem.");
      if (toArchiv == ArchivKennzeichnen.None && toMandantId == 0)
        throw new ArgumentException("Es wurde weder Archiv noch Mandant angegeben, eines von beidem muss angegeben sein.");

      List<ImportKonto> lRet = new List<ImportKonto>();
      Dictionary<int, ImportKonto> csvRowNrKtos = new Dictionary<int, ImportKonto>();
      Dictionary<string, ImportKonto> ktoCheck = new Dictionary<string, ImportKonto>();
      List<string> reportedKtoNr = new List<string>();

      // also check versorgte Kontonummer über alle Zeilen
      Dictionary<string, List<ImportKonto>> ktoNrCheck = new Dictionary<string, List<ImportKonto>>();

      SortedDictionary<int, Rechnungswesen.Steuerschluessel> steuerschluessel;
      using (ManagerPool pool = new ManagerPool(laufwerk))
      {
        // Tax keys for a client are loaded from the client archive marker, not from toArchiv,
        // which is always keine in that case.
        ArchivKennzeichnen archiv = toMandantId > 0 ? ArchivKennzeichnen.None : toArchiv;
        steuerschluessel = pool.GetManager<Rechnungswesen.SteuerschluesselManager>().LoadSteuerschluessel(archiv);
        Rechnungswesen.SachkontenManager ksMan = pool.GetManager<Rechnungswesen.SachkontenManager>();
        if (existingKonten == null)
        { 
          if (toMandantId > 0)
            existingKonten = ksMan.LoadSachkontenMandant(toMandantId);
          else
            existingKonten = ksMan.LoadSachkontenArchiv(toArchiv);
        }
        // Assignments, referenced accounts and tax keys are loaded only when accounts exist;
        // formulas and lookups below read these through the existing accounts. Evaluation date
        // today selects the current data.
        if (existingKonten.Count > 0)
        {
          // bestimmte Daten laden wegen Formeln u. Lookups später
          existingKonten.Auswertungsdatum = DateTime.Today;
          ksMan.LoadKontenzuordnungen(existingKonten, false);
          ksMan.LoadSachkontodatenReferencedKonten(existingKonten);
          ksMan.LoadSachkontodatenSteuerschluessel(existingKonten);
        }
      }

      // Es gibt den Bezug zwischen den Konten insbesondere für die Kontozuordnungen und Übertragungsregeln, der
      // sonst vor dem Anlegen nicht aufgelöst werden.
      // Dies setze ich mit einem Flag um, was effizienter sein wird als die CSV zwei Mal durchzugehen. 
      bool hasKontoProperty = false;

      using (FormulaParserCalc formulaParser = new FormulaParserCalc(settings.CsvFile))
      {
        for (int row = 0; row < settings.CsvFile.RowCount; row++)
        {
          // Erst vorhandenes Konto suchen
          Rechnungswesen.Sachkonto existingSk = null;
          string kontoNr = string.Empty;
          ImportSettings.PropertySettings nummerSettings;
          if (settings.TryGetSettings(SachkontoProperty.PropertyIndexnummer, out nummerSettings) && nummerSettings.ValidSettings)
          {
            ImportResult impResult;
            kontoNr = "" + GetFormulaValue(formulaParser, nummerSettings, row, out impResult);
            if (!string.IsNullOrEmpty(kontoNr))
              existingSk = existingKonten.FindKontoByIdxNr(kontoNr);
          }
          // Rows whose index number is empty or "0" are skipped entirely: they get no ImportKonto,
          // no row entry and no result message.
          if (!string.IsNullOrEmpty(kontoNr) && kontoNr != "0")  // Konten ohne Nummer werden nicht angelegt.
          {
            // Prüfung auf mehrfach angelegte Ktonr bzw. im Kontenplan vorhandene Ktonr
            ImportKonto dummyKto;
            // Only the first row per index number is imported; later rows are dropped and the
            // first account gets a single warning, tracked by reportedKtoNr so the warning is not
            // repeated for the third or later occurrence.
            if (ktoCheck.TryGetValue(kontoNr, out dummyKto))
            {
              if (!reportedKtoNr.Contains(kontoNr))
              { // kein weiteres Report
                dummyKto.AddImportResult(new ImportResult(ImportResult.Results.Warning,
                  "Indexnummer mehrfach vergeben, es wird nur erstes Ergebnis als Konto importiert."));
                reportedKtoNr.Add(kontoNr);
              }
            }
            else
            {
              // existierendes Konto ist keines vorhanden, dann ein neues anlegen
              if (existingSk == null)
              {
                existingSk = new Rechnungswesen.Sachkonto();
                if (toMandantId > 0)
                  existingSk.MandantId = toMandantId;
                else
                  existingSk.ArchivKz = toArchiv;
                // A new account needs a data entry before it can be added to a sorted collection;
                // DateTime.MinValue makes it valid from the start.
                existingSk.AddDaten(DateTime.MinValue);    // ist Vorbedingung für SortedList/Kollektion
              }
              ImportKonto impKto = new ImportKonto(existingSk, kontenplan);
              // Bei Neuanlage wird Fachbereich gleich mitgesetzt, danach nicht mehr möglich, da Prop=ReadOnly.
              if (existingSk.Id == 0)
              { 
                ImportSettings.PropertySettings fbPropSettings;
                if (settings.TryGetSettings(SachkontoProperty.PropertyFachbereich, out fbPropSettings) && fbPropSettings.ValidSettings)
                {
                  ImportResult impResult;
                  object propValue = GetFormulaValue(formulaParser, fbPropSettings, row, out impResult);
                  if (propValue != null && !SetPropertyValueSpecial(impKto, fbPropSettings, propValue, kontenplan, steuerschluessel))
                    impKto.SetValue(fbPropSettings.Property, propValue);
                }

                // Prüfung bei Anlage Format-Standard der Kontonummer
                string msg;
                if (!Rechnungswesen.SachkontoFormatNummer.CheckFormatIndexnummer(existingSk, kontoNr, out msg))
                  impKto.AddImportResult(new ImportResult(ImportResult.Results.Error, msg));
              }

              // The department property also appears in this loop, so for new accounts it is
              // applied a second time; the result is the same value.
              foreach (ImportSettings.PropertySettings propSettings in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Sachkonto))
              {
                if (propSettings.ValidSettings)
                {
                  // Properties that refer to other accounts cannot be resolved yet, since the
                  // referenced accounts may be created by later rows. They are resolved in a
                  // second pass over csvRowNrKtos.
                  if (propSettings.Property.PropertyType == PropertyType.Sachkonto)
                    // nur Flag setzen, später die Auflösung
                    hasKontoProperty = true;
                  else
                  {
                    // spezielle Sachkonto-Verarbeitung sonst generisch und ggfs. spez.Behandlung aus SetPropertyValueSpecial
                    ImportResult impResult;
                    object propValue = GetFormulaValue(formulaParser, propSettings, row, out impResult);
                    if (propValue != null && !SetPropertyValueSpecial(impKto, propSettings, propValue, kontenplan, steuerschluessel))
                      impKto.SetValue(propSettings.Property, propValue);
                    if (impResult != null)
                      impKto.AddImportResult(impResult);
                  }
                }
              }

              // ktoCheck is keyed by existingSk.Nummer, while the lookup above uses kontoNr from
              // the formula; if the index number property changes Nummer, a second row with the
              // same kontoNr can reach this Add and throw on the duplicate key.
              ktoCheck.Add(existingSk.Nummer, impKto);
              lRet.Add(impKto);
              csvRowNrKtos.Add(row, impKto);
              // Only accounts that have an account number in this chart of accounts take part in
              // the duplicate check and in resolving references. Numbers empty or "0" are left
              // out.
              string propKontonr = existingSk.GetKontonummer(kontenplan.Nummer);
              if (!string.IsNullOrEmpty(propKontonr) && propKontonr != "0")
              {
                List<ImportKonto> dummykto;
                if (!ktoNrCheck.TryGetValue(propKontonr, out dummykto))
                {
                  dummykto = new List<ImportKonto>();
                  ktoNrCheck.Add(propKontonr, dummykto);
                }
                dummykto.Add(impKto);
              }
            } // if vorhandene/erstellung 
          } // if kontonummer
        } // for rows (erster Durchgang)

        // Falls die Sachkonto-Eigenschaften waren, jetzt setzen
        if (hasKontoProperty)
          SetPropertiesKontenverweise(settings, formulaParser, csvRowNrKtos, kontenplan, existingKonten, ktoNrCheck);

      } // using formulaParser

      CheckKontonummern(lRet, kontenplan, existingKonten, ktoNrCheck);

      // Sorts by the index number from the Nummer property, so the result order is independent of
      // CSV row order; duplicates of the same index number cannot occur because only the first row
      // per number is imported.
      lRet.Sort(delegate(ImportKonto x, ImportKonto y) { return x.Konto.Nummer.CompareTo(y.Konto.Nummer); });
      return lRet;
    }

    /// <summary>
    /// The parser is shared, so formula and row are set on each call before evaluating; the caller
    /// must not rely on an earlier formula staying set.
    /// </summary>
    private static object GetFormulaValue(FormulaParserCalc formulaParser, ImportSettings.PropertySettings propSettings, 
      int row, out ImportResult impResult)
    {
      formulaParser.Formel = propSettings.FormulaSettings;
      formulaParser.CurrentCsvRow = row;
      return formulaParser.GetPropertyValue(propSettings.Property, out impResult);
    }

    /// <summary>
    /// Setzt Properties mit speziellen Besonderheiten.
    /// </summary>
    /// <returns>True, wenn speziell behandelt.</returns>
    private static bool SetPropertyValueSpecial(ImportKonto impKto, ImportSettings.PropertySettings propSettings, object value,  
      Rechnungswesen.Kontenplan kontenplan, SortedDictionary<int,Rechnungswesen.Steuerschluessel> steuerschluessel)
    {
      // Tax keys are read as numbers and replaced by the loaded key object; an unknown number
      // leaves the property unchanged without an error. Returning true stops the generic setter.
      if (propSettings.Property.PropertyType == PropertyType.Steuerschluessel)
      {
        int stSchlNr = Convert.ToInt32(value);
        Rechnungswesen.Steuerschluessel skSteuerschluessel;
        if (steuerschluessel.TryGetValue(stSchlNr, out skSteuerschluessel))
          impKto.SetValue(propSettings.Property, skSteuerschluessel);
        return true;
      }

      if (propSettings.Property == SachkontoProperty.PropertyKontonummer)
      {  // Kontonummer spezielle Behandlung 
        string nummer = "" + value;

        // An empty account number or "0" is ignored; any other value is set only if it matches the
        // chart's number format, otherwise an error is recorded.
        if (!string.IsNullOrEmpty(nummer) && nummer != "0")  // keine oder Sonder-Nr. 0 ist keine Kontonr.
        {
          string msgPart;
          if (Rechnungswesen.SachkontoFormatNummer.CheckFormatKontonummer(kontenplan, nummer, out msgPart))
            impKto.SetValue(propSettings.Property, value);
          else
            impKto.AddImportResult(new ImportResult(ImportResult.Results.Error,
              "Ungültige Kontonummer '" + nummer + "': " + msgPart));
        }
        return true;
      }

      // kann zu Änderung der Kontonummer-Gültigkeit führen, dazu Spezial.
      if (propSettings.Property == SachkontoProperty.PropertyFachbereich)
      {
        int fbNr = Convert.ToInt32(value);
        // Department 0 or below is ignored; unknown numbers produce an error instead of being set.
        if (fbNr > 0)
        {
          Kontenfachbereiche fachbereich;
          if (Rechnungswesen.SachkontoFormatNummer.TryGetFachbereich(fbNr, out fachbereich))
            impKto.SetValue(propSettings.Property, fachbereich);
          else
            impKto.AddImportResult(new ImportResult(ImportResult.Results.Error,
              "Ein Fachbereich mit der Nummer "+ fbNr+ " ist unbekannt."));
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Setze Eigenschaften (Property und Kontenliste) mit referenzierten Konto-Objekten.
    /// Setzt vorausgesetzt wird, dass alle anderen Eigenschaften bereits gesetzt sind.
    /// </summary>
    private static void SetPropertiesKontenverweise(ImportSettings settings, FormulaParserCalc formulaParser,
      Dictionary<int, ImportKonto> csvRowNrKtos, Rechnungswesen.Kontenplan kontenplan,
      Rechnungswesen.Sachkonten existingKonten, Dictionary<string, List<ImportKonto>> ktoNrCheck)
    {
      // Hintergrund: erste Runde muss zunächst Kontenobjekte anlegen, um dann 
      // Alle Formeln auch für Konten rechnen, die Bezug auf andere im Import vorkommende Konten
      // nehmen (Problem: wie findet man dieses Konto)
      // Zwingend erforderlich: Kontonummer
      foreach (int csvRow in csvRowNrKtos.Keys)
      {  // die erstellten bzw. vorhandenen Sachkonten die Referenzen jetzt setzen
        ImportKonto impKto = csvRowNrKtos[csvRow];

        foreach (ImportSettings.PropertySettings propSettings in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Sachkonto))
        {
          if (propSettings.ValidSettings && propSettings.Property.PropertyType == PropertyType.Sachkonto)
          {
            formulaParser.Formel = propSettings.FormulaSettings;
            formulaParser.CurrentCsvRow = csvRow;
            string kontonummer = string.Empty;
            ImportResult impResult;
            object value = formulaParser.GetPropertyValue(propSettings.Property, out impResult);
            if (value != null)
              kontonummer = "" + value;
            if (impResult != null)
              impKto.AddImportResult(impResult);
            if (!string.IsNullOrEmpty(kontonummer))
            {
              // kann eine Kontonummer mehr als einmal importiert werden, nehmen wir nur den ersten.
              // Warnung dazu wurde schon angezeigt.
              Rechnungswesen.Sachkonto refKonto = null;

              List<ImportKonto> check;
              // A number in the import is used only if exactly one row carries it; with two or
              // more the reference stays unset and a warning is added. Numbers not in the import
              // are looked up in the existing accounts.
              if (ktoNrCheck.TryGetValue(kontonummer, out check))
              { // Kontonummer im Import
                if (check.Count == 1)
                  refKonto = check[0].Konto;
              }
              else
                // nicht im Import, dann im vorhandenen Bestand suchen
                refKonto = existingKonten.FindKontoByPlan(kontenplan.Nummer, kontonummer);

              if (refKonto != null)
                impKto.SetValue(propSettings.Property, refKonto);
              else
                impKto.AddImportResult(new ImportResult(ImportResult.Results.Warning,
                  "Eigenschaft '" + propSettings.Property.Bezeichnung + "': Konto mit Kontonummer '" + kontonummer + "' nicht gefunden" +
                  " werden oder die Kontonummer wurde öfters zugewiesen."));
            }
          }
        }
      }
    }

    /// <summary>
    /// Prüfe Eindeutigkeit der Kontonummern
    /// </summary>
    private static void CheckKontonummern(List<ImportKonto> lRet, Rechnungswesen.Kontenplan kontenplan,
      Rechnungswesen.Sachkonten existingKonten, Dictionary<string, List<ImportKonto>> ktoNrCheck)
    {
      foreach (string key in ktoNrCheck.Keys)
      {
        List<ImportKonto> ktoList = ktoNrCheck[key];
        Rechnungswesen.Sachkonto exSk = existingKonten.FindKontoByPlan(kontenplan.Nummer, key);
        // A stored account with the same number counts as another holder unless it is the same
        // object as an imported one. Example: one imported account plus a different stored account
        // with number 4400 gives a list of two and an error.
        if (exSk != null)
        {
          // wenn aus den Ktos nicht von in der DB abgelegter dabei ist, fügen wir db SKonto zur Liste
          if ((ktoList.Count == 1 && ktoList[0].Konto != exSk) ||
            (ktoList.Count != 1 && !ktoList.Exists(delegate(ImportKonto item) { return item.Konto == exSk; })))
          {
            ktoList.Add(new ImportKonto(exSk, kontenplan));
          }
        }
        if (ktoList.Count > 1)
        { // doppelte Nummer, Umstand melden und Liste der doppelten Idx bilden 
          string idxList = string.Empty;
          for (int j = 0; j < ktoList.Count; j++)
          {
            // At most ten index numbers are listed; an eleventh entry adds ", ..." and stops.
            if (j < 10)
              idxList = Common.Strings.AppendText(idxList, ", ") + ktoList[j].Konto.Nummer;
            else
            {
              idxList += ", ...";
              break;
            }
          }
          foreach (ImportKonto impKtoNr in ktoList)
          {  // Fehler gilt nur für Konten im Import, deshalb prüfen ob im Import
            // The stored account added above is not in lRet, so it gets no error; only imported
            // accounts do.
            if (lRet.Contains(impKtoNr))
              // Fehler-Message kann mehrfach an einem Konto hängen, deshalb vorher prüfen, in der CSV gibt es dieselben ja ggfs. noch anderswo ebenfalls
              impKtoNr.AddImportResult(new ImportResult(ImportResult.Results.Error,
                "Kontonummer öfters vergeben, folgende Kontenindexe haben gleiche Kontonummer: " + idxList));
          }
        }
      }
    }
  }

  /// <summary>
  /// Ein Objekt, das einen aus einer CSV generierten/geänderten Kontendatensatz abbildet.
  /// </summary>
  public sealed class ImportKonto : ImportObject
  {
    readonly Rechnungswesen.Kontenplan kontenplan;

    internal ImportKonto(Rechnungswesen.Sachkonto konto, Rechnungswesen.Kontenplan kontenplan)
      : base(konto)
    {
      if (kontenplan == null)
        throw new ArgumentNullException("kontenplan");
      this.kontenplan = kontenplan;
    }

    public Rechnungswesen.Sachkonto Konto { get { return (Rechnungswesen.Sachkonto)BaseObject; } }

    /// <summary>
    /// Setzen einer Eigenschaft des Kontos.
    /// In property ist bereits der indirekte Bezug enthalten, deshalb hier
    /// als BaseObjekt nur der Kontodatenzeiger zur Basis nehmen.
    /// </summary>
    internal void SetValue(PropertyBase property, object value)
    {
      // allgemeine Behandlung mit Basis aus ImportObject
      object propObject = GetInstance(Konto, property);
      object oldValue = null;
      // The old value is taken only for stored accounts; new accounts compare against null.
      if (Konto.Id > 0)
      {   // PropertyInfo-Ausgabe als Formel-Vergleichsbasis wie AccessV8
        // Änderung tritt auch ein wenn Kontonummer und Format durch Fachbereich geändert werden!
        if (property == SachkontoProperty.PropertyKontonummer)
          oldValue = Konto.GetKontonummer(kontenplan.Nummer);
        else
          oldValue = property.PropertyInfo.GetValue(propObject, null);
      }

      if (property == SachkontoProperty.PropertyKontonummer)
        Konto.SetKontonummer(kontenplan, "" + value);
      else
        property.PropertyInfo.SetValue(propObject, value, null);

      // Daten von Archiv markieren, das local eingestellt werden kann
      // sonst gibts beim Speichern ein AutoMergePropertiesException
      if (Konto.ArchivKontoId > 0)
      {
        SachkontoProperty skProp = property as SachkontoProperty;
        if (skProp != null)
        {
          if (skProp.DisconnectedSachkonto != DisconnectedSachkontoProperties.None)
            Konto.DisconnectedProperties |= skProp.DisconnectedSachkonto;
          else if (skProp.DisconnectedSachkontodaten != DisconnectedSachkontodatenProperties.None)
            Konto.CurrentDaten.DisconnectedProperties |= skProp.DisconnectedSachkontodaten;
          else if (skProp.DisconnectedSachkontodatenEx != Rechnungswesen.DisconnectedSachkontodatenExProperties.None)
            Konto.CurrentDaten.DisconnectedPropertiesEx |= (long)skProp.DisconnectedSachkontodatenEx;
        } 
      }
      // oldvalue nur bei Kontonummer anders, ansonsten wird Vergleich in ImportObject Basis verwendet
      SetOldValueComparison(property, value, oldValue);
    }

    public override string GetValueDisplay(PropertyBase property)
    {
      if (property == SachkontoProperty.PropertyKontonummer)
        return "" + Konto.GetKontonummer(kontenplan.Nummer);
      if (property.PropertyInfo != null)
        return GetPropertyDisplayValue(property.PropertyInfo.GetValue(GetInstance(Konto, property), null));
      else
        return string.Empty; //  AnsprechpartnerProperty retourniert property.PropertyInfo == null
    }

    public override object GetInstance(BaseObject baseObject, PropertyBase property)
    {
      object retObj = baseObject;
      if (property.PropertyInfo != null)
      {
        // Properties declared on the account data types are read and written on CurrentDaten, not
        // on the account itself.
        if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(Rechnungswesen.Kontodaten)))
          retObj = ((Rechnungswesen.Sachkonto)baseObject).CurrentDaten;
        else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(Rechnungswesen.Sachkontodaten)))
          retObj = ((Rechnungswesen.Sachkonto)baseObject).CurrentDaten;
      }
      return retObj;
    }

  }
}
