/*
 * Turns the rows of a CSV file into ImportUmbuchung bookings for one Mandant.
 * CheckImportBuchungskonten is a precheck. It evaluates the Konto and GKonto formulas for each row
 * and reports the account numbers that exist only in the archive assignments and are not yet
 * linked to the Mandant. CreateImportUmbuchungen loads the Mandant's Sachkonten, Debitoren,
 * Kreditoren and Steuerschluessel, builds one booking per row from the configured property
 * formulas, validates it, and runs the booking calculation only when no error has been recorded.
 * Both methods drive the same per-row, per-property loop over settings.CsvFile through one
 * FormulaParserCalc.
 */
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Import.Csv.Umbuchungen
{
    public static class ImportUmbuchungManager
    {
        /// <summary>
        /// Returns true when no CSV account number needs an archive account. Otherwise archivkonten
        /// maps each such archive Sachkonto Id to the first CSV number that pointed at it.
        /// </summary>
        public static bool CheckImportBuchungskonten(string laufwerk, ImportSettings settings, Kontenplan kontenplan,
                                                     long mandantId, out Dictionary<long, string> archivkonten)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (kontenplan == null)
            {
                throw new ArgumentNullException(nameof(kontenplan));
            }
            if (mandantId == 0L)
            {
                throw new ArgumentException("Es wurde kein Mandant angegeben.", nameof(mandantId));
            }

            archivkonten = new Dictionary<long, string>();

            Dictionary<long, long> konten;
            Dictionary<long, List<KeyValuePair<long, string>>> kontenplanKontenMandant,
                                                               kontenplanKontenArchiv;

            using (var mgrSachkonten = new SachkontenManager(laufwerk))
            {
                // The keys of konten are the archive Sachkonto Ids the Mandant is already linked
                // to; deleted ones are left out.
                konten = mgrSachkonten.LoadMandantenArchivKonten(mandantId, loadDeleted: false);
                kontenplanKontenMandant = mgrSachkonten.LoadKontenzuordnungMandant(mandantId);
                kontenplanKontenArchiv = mgrSachkonten.LoadKontenzuordnungArchiv(ArchivKennzeichnen.None);
            }

            // Index from plan number to Sachkonto Id for the chosen Kontenplan. For each account,
            // only its first entry for that plan with a usable number counts, because empty or "0"
            // means unassigned and the scan moves on to the next entry. A number already claimed
            // by an earlier account in enumeration order is skipped, and the break ends that
            // account's scan either way. Example: if accounts 7 and 9 both map "4400", then "4400"
            // points to whichever comes first.
            var kontonummern = new Dictionary<string, long>();
            foreach (var idSachkonto in kontenplanKontenMandant.Keys)
            {
                foreach (var item in kontenplanKontenMandant[idSachkonto])
                {
                    if (item.Key == kontenplan.Nummer)
                    {
                        if (!string.IsNullOrEmpty(item.Value) && (item.Value != "0"))
                        {
                            if (kontonummern.ContainsKey(item.Value))
                            {
                                break;
                            }
                            kontonummern.Add(item.Value, idSachkonto);
                            break;
                        }
                    }
                }
            }

            // The same index, built from the archive assignments; it finds numbers known to the
            // archive but not to the Mandant's plan.
            var kontonummernArchiv = new Dictionary<string, long>();
            foreach (var idSachkonto in kontenplanKontenArchiv.Keys)
            {
                foreach (var item in kontenplanKontenArchiv[idSachkonto])
                {
                    if (item.Key == kontenplan.Nummer)
                    {
                        if (!string.IsNullOrEmpty(item.Value) && (item.Value != "0"))
                        {
                            if (kontonummernArchiv.ContainsKey(item.Value))
                            {
                                break;
                            }
                            kontonummernArchiv.Add(item.Value, idSachkonto);
                            break;
                        }
                    }
                }
            }

            // The parser holds a single current formula and row, so Formel and CurrentCsvRow are
            // set before every GetPropertyValue call. It is disposed when the loop ends.
            using (var formula = new FormulaParserCalc(settings.CsvFile))
            {
                for (var i = 0; i < settings.CsvFile.RowCount; i++)
                {
                    foreach (var propSettings in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Umbuchung))
                    {
                        // Properties with invalid settings are ignored on every row.
                        if (!propSettings.ValidSettings)
                        {
                            continue;
                        }

                        if (propSettings.Property == UmbuchungProperty.PropertyKonto ||
                            propSettings.Property == UmbuchungProperty.PropertyGKonto)
                        {
                            formula.Formel = propSettings.FormulaSettings;
                            formula.CurrentCsvRow = i;

                            // The evaluation result is discarded here, because this precheck needs
                            // only the value, taken as text.
                            var value = formula.GetPropertyValue(propSettings.Property, out _);
                            var konto = value?.ToString();
                            if (!string.IsNullOrEmpty(konto))
                            {
                                // A number is reported only if the Mandant's plan lacks it, the
                                // archive has it, and the Mandant is not yet linked to that
                                // archive account. Numbers unknown to both are not reported here;
                                // they surface later as "nicht gefunden" errors in
                                // SetPropertyValueSpecial.
                                if (!kontonummern.ContainsKey(konto))
                                {
                                    if (kontonummernArchiv.TryGetValue(konto, out var idSachkonto))
                                    {
                                        if (!konten.ContainsKey(idSachkonto))
                                        {
                                            if (!archivkonten.ContainsKey(idSachkonto))
                                            {
                                                // Repeated hits on the same archive account keep the
                                                // first CSV number.
                                                archivkonten.Add(idSachkonto, konto);
                                            }
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
            }

            return archivkonten.Count == 0;
        }


        /// <summary>
        /// Builds one ImportUmbuchung per CSV row. Rows whose Betrag ends up zero are dropped.
        /// Bookings with errors are still returned, with the errors held in their ImportResults.
        /// Any exception from the loaders or from Convert.ToInt32 in SetPropertyValueSpecial
        /// propagates out, and no list is returned.
        /// </summary>
        public static List<ImportUmbuchung> CreateImportUmbuchungen(string laufwerk, ImportSettings settings, Kontenplan kontenplan,
                                                                   Wirtschaftsjahr wirtschaftsjahr, long toMandantId)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
            }
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (kontenplan == null)
            {
                throw new ArgumentNullException(nameof(kontenplan));
            }
            if (wirtschaftsjahr == null)
            {
                throw new ArgumentNullException(nameof(wirtschaftsjahr));
            }
            if (toMandantId == 0L)
            {
                throw new ArgumentException("Es wurde kein Mandant angegeben.", nameof(toMandantId));
            }
            // The Wirtschaftsjahr must belong to toMandantId, because every booking created here
            // receives both.
            if (wirtschaftsjahr.MandantId != toMandantId)
            {
                throw new ArgumentException("Das angegebene Wirtschaftsjahr stammt nicht aus dem angegebenem Mandanten.");
            }

            var items = new List<ImportUmbuchung>();

            Sachkonten sachkonten;
            Debitoren debitoren;
            Kreditoren kreditoren;
            SortedDictionary<int, Steuerschluessel> steuerschluessel;

            using (var pool = new ManagerPool(laufwerk))
            {
                using (var mgrBuchungBilanz = new BuchungBilanzManager(pool))
                {
                    var mgrSachkonten = pool.GetManager<SachkontenManager>();
                    sachkonten = mgrSachkonten.LoadSachkontenMandant(toMandantId);
                    // Kontenzuordnungen are loaded only when there are Sachkonten.
                    // GetKontenDisplayString shows plan numbers only for accounts whose
                    // assignments are loaded.
                    if (sachkonten.Count > 0)
                    {
                        mgrSachkonten.LoadKontenzuordnungen(sachkonten);
                    }

                    var mgrPersonenkonten = pool.GetManager<PersonenkontenManager>();
                    debitoren = mgrPersonenkonten.LoadDebitoren(toMandantId);
                    kreditoren = mgrPersonenkonten.LoadKreditoren(toMandantId);

                    var mgrSteuerschluessel = pool.GetManager<SteuerschluesselManager>();
                    // Tax keys come from the Vallalia archive, keyed by number;
                    // SetPropertyValueSpecial looks them up with the integer taken from the CSV.
                    steuerschluessel = mgrSteuerschluessel.LoadSteuerschluessel(ArchivKennzeichnen.Vallalia);

                    // Buchungstypen allowed in this year's closing balance; only Umbuchung and JVZ
                    // rows are checked against this list.
                    var abschlussBilanz = new List<BuchungBilanzTypen>(wirtschaftsjahr.AbschlussBilanz);

                    using (var formula = new FormulaParserCalc(settings.CsvFile))
                    {
                        for (var i = 0; i < settings.CsvFile.RowCount; i++)
                        {
                            // These defaults are set before the CSV formulas run, so a CSV mapping
                            // for the same property overwrites them.
                            var impUmb = new ImportUmbuchung(new BuchungBilanz(), kontenplan);
                            impUmb.Umbuchung.MandantId = toMandantId;
                            impUmb.Umbuchung.Wirtschaftsjahr = wirtschaftsjahr;
                            impUmb.Umbuchung.Zusatztext = "Datenübernahme";
                            impUmb.Umbuchung.Buchungscode = Buchungscodes.Vortrag_Umbuchung;
                            impUmb.Umbuchung.Quelle = Buchungsquellen.Import;

                            foreach (var propSettings in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Umbuchung))
                            {
                                if (!propSettings.ValidSettings)
                                {
                                    continue;
                                }

                                formula.Formel = propSettings.FormulaSettings;
                                formula.CurrentCsvRow = i;

                                // result holds this property's evaluation message and is recorded
                                // even when the value is null.
                                var value = formula.GetPropertyValue(propSettings.Property, out var result);
                                if (value != null)
                                {
                                    // Konto, GKonto and tax key values are resolved to objects in
                                    // SetPropertyValueSpecial; only the properties it declines
                                    // reach SetValue's generic reflection path.
                                    if (!SetPropertyValueSpecial(impUmb, propSettings, value,
                                                                 kontenplan, sachkonten, debitoren,
                                                                 kreditoren, steuerschluessel))
                                    {
                                        impUmb.SetValue(propSettings.Property, value);
                                    }
                                }
                                if (result != null)
                                {
                                    impUmb.AddImportResult(result);
                                }
                            }

                            // A row whose Betrag stays zero is skipped entirely, together with any
                            // errors already collected for it.
                            if (impUmb.Umbuchung.Betrag != decimal.Zero)
                            {
                                if (impUmb.Umbuchung.Konto == null)
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Eigenschaft '" + UmbuchungProperty.PropertyKonto.Bezeichnung + "': Kein Konto gesetzt."));
                                }
                                if (impUmb.Umbuchung.GKonto == null)
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Eigenschaft '" + UmbuchungProperty.PropertyGKonto.Bezeichnung + "': Kein G-Konto gesetzt."));
                                }
                                // The same Id on both sides is rejected even when the two objects
                                // are different instances.
                                if ((impUmb.Umbuchung.Konto != null) && (impUmb.Umbuchung.GKonto != null) &&
                                    (impUmb.Umbuchung.Konto.Id == impUmb.Umbuchung.GKonto.Id))
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Konto und G-Konto müssen unterschiedlich sein."));
                                }

                                if (impUmb.Umbuchung.SollHaben == SollHabenKennzeichen.Undefined)
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Soll / Haben Kennzeichen nicht definiert."));
                                }
                                if (impUmb.Umbuchung.BetragTyp == BuchungswertKennzeichen.Undefined)
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Buchungsart nicht definiert."));
                                }
                                if (impUmb.Umbuchung.Typ == BuchungBilanzTypen.Undefined)
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Buchungstyp nicht definiert."));
                                }

                                // Belegdatum must lie between Beginndatum and Endedatum, and both
                                // ends count as inside the year.
                                if ((wirtschaftsjahr.Beginndatum > impUmb.Umbuchung.Belegdatum) ||
                                    (wirtschaftsjahr.Endedatum < impUmb.Umbuchung.Belegdatum))
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Das Belegdatum befindet sich außerhalb des Wirtschaftsjahres."));
                                }

                                // Umbuchung and JVZ are accepted only if the year's
                                // AbschlussBilanz lists that type; other types skip this check.
                                if (impUmb.Umbuchung.Typ == BuchungBilanzTypen.Umbuchung ||
                                    impUmb.Umbuchung.Typ == BuchungBilanzTypen.JVZ)
                                {
                                    if (!abschlussBilanz.Contains(impUmb.Umbuchung.Typ))
                                    {
                                        impUmb.AddImportResult(new ImportResult(
                                            ImportResult.Results.Error, "Buchungstyp für das ausgewählte Wirtschaftsjahr nicht möglich."));
                                    }
                                }
                                // CashFlow bookings are always rejected, whatever the year.
                                if (impUmb.Umbuchung.Typ == BuchungBilanzTypen.CashFlow)
                                {
                                    impUmb.AddImportResult(new ImportResult(
                                        ImportResult.Results.Error, "Import in die Fibu derzeit noch nicht möglich."));
                                }

                                // Berechnung runs only for bookings without errors. A result other
                                // than Ok becomes a single error that gathers every
                                // GetBerechnungErrorTexte message, separated by
                                // Environment.NewLine.
                                if (!impUmb.ImportResults.ContainsKey(ImportResult.Results.Error))
                                {
                                    var berechnung = mgrBuchungBilanz.Berechnung(impUmb.Umbuchung, impUmb.Umbuchung.Belegdatum);
                                    if (berechnung != BuchungBilanzManager.BerechnungResults.Ok)
                                    {
                                        var error = string.Empty;
                                        foreach (var item in BuchungBilanzManager.GetBerechnungErrorTexte(berechnung))
                                        {
                                            error = error.AppendText(Environment.NewLine) + item;
                                        }
                                        impUmb.AddImportResult(new ImportResult(ImportResult.Results.Error, "Berechnungsfehler:\r\n" + error));
                                    }
                                }

                                // Bookings with errors are added as well, so callers need to check
                                // ImportResults before using them.
                                items.Add(impUmb);
                            }
                        }
                    }
                }
            }

            // Once all rows are built, SbExport is cleared on every JVZ booking, whatever the CSV
            // set.
            foreach (var imp in items)
            {
                if (imp.Umbuchung.SbExport && (imp.Umbuchung.Typ == BuchungBilanzTypen.JVZ))
                {
                    imp.Umbuchung.SbExport = false;
                }
            }

            return items;
        }

        /// <summary>
        /// Returns true when the property was handled here, even if no object was found, so the
        /// caller skips SetValue; false sends the property on to the generic path. An account
        /// number is looked up first as a Sachkonto number in this Kontenplan, then as a Debitor
        /// IdxNr, then as a Kreditor IdxNr, and the first hit wins. Example: "10000" missing from
        /// the plan but matching a Debitor IdxNr resolves to that Debitor.
        /// </summary>
        private static bool SetPropertyValueSpecial(ImportUmbuchung impUmb, ImportSettings.PropertySettings propSettings,
                                                    object value, Kontenplan kontenplan, Sachkonten sachkonten,
                                                    Debitoren debitoren, Kreditoren kreditoren,
                                                    SortedDictionary<int, Steuerschluessel> steuerschluessel)
        {
            if (propSettings.Property == UmbuchungProperty.PropertyKonto || propSettings.Property == UmbuchungProperty.PropertyGKonto)
            {
                var kontonummer = value.ToString();
                // An empty number sets nothing and adds no error here; if the Betrag is non-zero,
                // the later check reports the missing Konto or GKonto.
                if (!string.IsNullOrEmpty(kontonummer))
                {
                    var konto = sachkonten.FindKontoByPlan(kontenplan.Nummer, kontonummer);
                    if (konto == null)
                    {
                        konto = debitoren.FindKontoByIdxNr(kontonummer);
                    }
                    if (konto == null)
                    {
                        konto = kreditoren.FindKontoByIdxNr(kontonummer);
                    }

                    if (konto != null)
                    {
                        impUmb.SetValue(propSettings.Property, konto);
                    }
                    else
                    {
                        impUmb.AddImportResult(new ImportResult(ImportResult.Results.Error, "Eigenschaft '" + propSettings.Property.Bezeichnung + "': Konto '" + kontonummer + "' nicht gefunden."));
                    }
                }
                return true;
            }
            else if (propSettings.Property.PropertyType == PropertyType.Steuerschluessel)
            {
                // Text that is not a number makes Convert.ToInt32 throw, and the exception leaves
                // CreateImportUmbuchungen. A key that is not found is ignored without any message.
                int schl = Convert.ToInt32(value);
                if (steuerschluessel.TryGetValue(schl, out var st))
                {
                    impUmb.SetValue(propSettings.Property, st);
                }
                return true;
            }

            return false;
        }

    }
}
