/*
 * Imports the shareholders of a Mandant from a CSV file in two phases and can then write them,
 * with addresses, to the address database. CreateImportGesellschafter reads each CSV row, finds or
 * creates the shareholder by number, makes sure a person exists, and creates address, bank,
 * capital and address-link objects only when the settings map a property of that part. It then
 * assigns the evaluated formula values. CheckDaten validates the collected rows, including address
 * codes across rows and against the address database. SaveImportGesellschafter takes these
 * ImportGesellschafter objects, saves the Mandant, and creates the missing addresses under the
 * Vorprogramm address code that TryGetVorprogrammAdresscode resolves.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia;

namespace Vallalia.Import.Csv.Gesellschafter
{
    using Land = DrariRia.Land;
    using Bank = DrariRia.Bank;
    using GesellschafterManager = DrariRia.GesellschafterManager;

    /// <summary>
    /// Static entry points for the shareholder CSV import. Callers build the list with
    /// CreateImportGesellschafter, can inspect its ImportResults, and then pass the Mandant and the
    /// list to SaveImportGesellschafter.
    /// </summary>
    public static class ImportGesellschafterManager
    {
        /// <summary>
        /// Saves the Mandant inside a ManagerPool transaction. When at least one row carries an
        /// address link and the Vorprogramm address code can be resolved, it also writes addresses
        /// and links inside a second transaction on the Adr connection. That inner transaction is
        /// committed before the outer one.
        /// </summary>
        [ReadWriteDbAccess]
        public static void SaveImportGesellschafter(string laufwerk, Stammdaten.Mandant mandant, List<ImportGesellschafter> list)
        {
            // Preconditions: a drive path, a Mandant and a list are required. An empty list is
            // allowed and then only saves the Mandant.
            if (string.IsNullOrEmpty(laufwerk)) { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (mandant == null) { throw new ArgumentNullException(nameof(mandant)); }
            if (list == null) { throw new ArgumentNullException(nameof(list)); }
            // The using blocks dispose the transaction, the data layer service and the pool in
            // reverse order. If an exception leaves the block, the Commit of tsc is never reached.
            using (var mp = new ManagerPool(laufwerk))
            using (var dalc = new DataLayerService(mp))
            using (var tsc = mp.StartTransaction())
            {
                // Mandant speichern
                mp.GetManager<MandantManager>().SaveMandant(mandant);
                // The Mandant is saved first through its MandantManager and then through the data
                // layer service, and both calls share the transaction opened above.
                dalc.Save(mandant);
                // Importgesellschafter anlegen und in Dictionary ablegen.
                Dictionary<string, ImportGesellschafter> adrGesells = new(StringComparer.OrdinalIgnoreCase);
                foreach (ImportGesellschafter impGesell in list)
                {
                    // Only rows that still have both a link object and a code are written.
                    // CheckDatenAdresscodes clears both for rows whose existing link already uses
                    // the same code, so those rows drop out here.
                    if (impGesell.AdresseToPerson != null && !string.IsNullOrEmpty(impGesell.AdresscodeVorprogramm))
                    {
                        // The keys are the codes the new addresses will get in the address
                        // database.
                        adrGesells.Add(impGesell.AdresscodeVorprogramm, impGesell);
                    }
                }
                // This pool is separate from the ManagerPool and supplies the Adr database
                // connection used for the writes below.
                using (var adrPool = new VallaliaConnectionPool(laufwerk))
                {
                    string? vorAdresscode;
                    string? whyNot;
                    // The lookup runs only when something is to be written, and passes false so
                    // the Adr connection is not requested read-only. If the lookup fails, no
                    // address is written and whyNot is not used, but the Mandant save is still
                    // committed.
                    if (adrGesells.Count > 0 && TryGetVorprogrammAdresscode(mp, adrPool, mandant.Id, false, out vorAdresscode, out whyNot))
                    {
                        // Hier wird die Adr-Db benutzt!
                        var con = adrPool.GetAdr(0);
                        // Maps each newly inserted address code to the link object that must point
                        // at it. Only codes inserted in this call end up here.
                        Dictionary<string, AdresseToPerson> adpersons = new();
                        using (var adr = new Adressen(con))
                        using (var tsa = con.StartTransaction())
                        {
                            // Each code is handled on its own; one skipped code does not stop the
                            // others.
                            foreach (string adrCode in adrGesells.Keys)
                            {
                                // Codes that already exist in the address database are skipped
                                // entirely: no insert, no link and no AdresseToPerson record.
                                if (!adr.ExistsAdresscode(adrCode))
                                {
                                    // CreateAdresse returns null when the person is neither
                                    // natural nor juristic, and such a row is skipped.
                                    Stamm.Adresse? stAdresse = CreateAdresse(adrGesells[adrCode]);
                                    if (stAdresse != null)
                                    {
                                        // Hier passiert die eigentlich Adr Insert
                                        AdressenManager.CreateAdresse(con, stAdresse, adrGesells[adrCode].AdressartVorprogramm);
                                        // In Liste packen
                                        adpersons.Add(stAdresse.Adresscode, adrGesells[adrCode].AdresseToPerson!);
                                    }
                                }
                            }
                            // All new addresses are linked in one call under the Mandant's
                            // Vorprogramm address, with the link type "Gesellschafter".
                            if (adpersons.Count > 0)
                            {
                                // The null-forgiving operator relies on the successful lookup
                                // above, which always sets vorAdresscode when it returns true.
                                AdressenManager.CreateAdressenverknuepfung(con, vorAdresscode!, "Gesellschafter", new List<string>(adpersons.Keys));
                                //Hier werden die Adr-Personen zugeordnet
                                AdresseToPersonManager atpm = mp.GetManager<AdresseToPersonManager>();
                                foreach (string code in adpersons.Keys)
                                {
                                    // The link gets the code that was actually inserted before it
                                    // is stored.
                                    adpersons[code].Adresscode = code;
                                    // Only new links (Id 0) are inserted. A link that already has
                                    // an Id only has its code changed in memory here.
                                    if (adpersons[code].Id == 0)
                                    {
                                        atpm.InsertNew(adpersons[code]);
                                    }
                                }
                            }
                            // The null-conditional call means a null transaction from
                            // StartTransaction is simply not committed.
                            tsa?.Commit();
                        }
                    }
                }
                // The outer commit covers the Mandant and the AdresseToPerson inserts.
                tsc?.Commit();
            }
        }

        /// <summary>
        /// Builds an address-database record from an import row. Name, titles, salutations, sector
        /// and dates come from the person; location from the address; and at most one bank account
        /// from the bank data. Returns null when the person type is unknown.
        /// </summary>
        private static Stamm.Adresse? CreateAdresse(ImportGesellschafter impGesell)
        {
            // Adresscode
            Stamm.Adresse adr = new()
            {
                Adresscode = impGesell.AdresscodeVorprogramm,
            };
            
            // Natural persons supply name, first name, four titles, two salutations and their
            // occupation as the sector.
            if (impGesell.Gesellschafter.Person is Stammdaten.NatuerlichePerson natPerson)
            {
                adr.Name = natPerson.Name1;
                adr.Vorname = natPerson.Vorname1;
                adr.Titel = natPerson.Titel1;
                adr.Titel2 = natPerson.Titel2;
                adr.Titel3 = natPerson.Titel3;
                adr.Titel4 = natPerson.Titel4;
                adr.Briefanrede = natPerson.Briefanrede;
                adr.Briefanrede2 = natPerson.Briefanrede2;
                adr.Branche = natPerson.BerufTaetig;
                // The birth date is copied only when it is later than the Stamm null date, so
                // unset dates stay empty in the address record.
                if (natPerson.Geburtsdatum > Stamm.NullDate.Value)
                {
                    adr.Geburtsdatum = natPerson.Geburtsdatum;
                }
            }
            else if (impGesell.Gesellschafter.Person is Stammdaten.JuristischePerson juriPerson)
            {
                // Juristic persons supply only name, salutations and sector; a founding date takes
                // the place of a birth date.
                adr.Name = juriPerson.Name1;
                adr.Briefanrede = juriPerson.Briefanrede;
                adr.Briefanrede2 = juriPerson.Briefanrede2;
                adr.Branche = juriPerson.Branche;
                // Same rule as for the birth date: only founding dates later than the null date
                // are copied.
                if (juriPerson.Gruendungsdatum > Stamm.NullDate.Value)
                {
                    adr.Gruendungsdatum = juriPerson.Gruendungsdatum;
                }
            }
            else { return null; }
            // A street address fills city, postal code and street. A PO box fills the PO box
            // fields. Any other address type or a null address leaves these fields empty.
            if (impGesell.Anschrift is Stammdaten.StrassenAnschrift straAnschrift)
            {
                adr.Ort = straAnschrift.Ort;
                adr.Postleitzahl = straAnschrift.PLZ;
                adr.StrasseNr = straAnschrift.StrassePostfach;
            }
            else if (impGesell.Anschrift is Stammdaten.PostfachAnschrift pfAnschrift)
            {
                adr.Postfach = pfAnschrift.Postfach;
                adr.PostleitzahlPostfach = pfAnschrift.PLZ;
            }
            if (impGesell.Bankverbindung != null)
            {
                // The bank account carries the same code as the address it belongs to.
                Stamm.Bankverbindung bv = new()
                {
                    Adresscode = adr.Adresscode,
                };
                // Tracks whether enough data exists to add the account; a Bankverbindung without
                // usable data adds nothing.
                bool made = false;
                // A foreign account needs at least a BIC or an IBAN. Example: IBAN set and BIC
                // empty gives an account with an IBAN and an empty BIC.
                if (impGesell.Bankverbindung.AuslandBank)
                {
                    if (!string.IsNullOrEmpty(impGesell.Bankverbindung.AuslandBankBIC) || !string.IsNullOrEmpty(impGesell.Bankverbindung.IBAN))
                    {
                        bv.Bic = impGesell.Bankverbindung.AuslandBankBIC;
                        bv.Iban = impGesell.Bankverbindung.IBAN;
                        made = true;
                    }
                }
                else
                {
                    // A domestic account needs a resolved Bank object, from which BIC and bank
                    // code are taken; IBAN and account number come from the import row.
                    if (impGesell.Bankverbindung.Bank != null)
                    {
                        bv.Bic = impGesell.Bankverbindung.Bank.BIC;
                        // The bank code is cast to uint for the address record.
                        bv.Bankleitzahl = (uint)impGesell.Bankverbindung.Bank.BLZ;
                        bv.Iban = impGesell.Bankverbindung.IBAN;
                        bv.Kontonummer = impGesell.Bankverbindung.Kontonummer;
                        made = true;
                    }
                }
                if (made)
                {
                    adr.Bankverbindungen.Add(bv);
                }
            }
            return adr;
        }

        /// <summary>
        /// Overload that opens and disposes its own pools and requests the Adr connection
        /// read-only, for callers that only want to check whether the address code can be resolved.
        /// </summary>
        public static bool TryGetVorprogrammAdresscode(string laufwerk, long toMandantId, out string? adresscode, out string? whyNot)
        {
            // Same preconditions as the other overload, checked before any pool is opened.
            if (string.IsNullOrEmpty(laufwerk)) { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (toMandantId == 0) { throw new ArgumentException("Es wurde keine Mandanten-Id angegeben.", nameof(toMandantId)); }
            using (var mp = new ManagerPool(laufwerk))
            using (var conPool = new VallaliaConnectionPool(laufwerk))
            {
                return TryGetVorprogrammAdresscode(mp, conPool, toMandantId, true, out adresscode, out whyNot);
            }
        }

        /// <summary>
        /// Resolves the Vorprogramm address code of a Mandant in four steps: the Abgleich mapping
        /// gives the Vorprogramm Mandant number, that Mandant is loaded from the Org connection,
        /// its address code must be non-empty, and the code must exist in the Adr database. The
        /// first failing step sets whyNot to a German reason and returns false, with adresscode
        /// null. On success whyNot is null.
        /// </summary>
        public static bool TryGetVorprogrammAdresscode(ManagerPool mp, VallaliaConnectionPool conPool, long toMandantId, bool adrConAsReadOnly,
            out string? adresscode, out string? whyNot)
        {
            if (mp == null) { throw new ArgumentNullException(nameof(mp)); }
            if (conPool == null) { throw new ArgumentNullException(nameof(conPool)); }
            if (toMandantId == 0) { throw new ArgumentException("Es wurde keine Mandanten-Id angegeben.", nameof(toMandantId)); }
            // A result of 0 means there is no mapping to a Vorprogramm Mandant.
            int vpMandantId = mp.GetManager<MandantManager>().FindAbgleichVbMandant(toMandantId);
            if (vpMandantId == 0)
            {
                adresscode = null;
                whyNot = "Der Mandant wurde nicht aus dem Vorprogramm importiert oder es wurde keine Vorprogramm Mandantennummer in den Mandantenstammdaten hinterlegt.";
                return false;
            }
            // Hier wird die SacheDb-Connection benutzt!
            var sacheCon = conPool.GetOrg(0);
            // The Vorprogramm Mandant is loaded by its number, cast to uint.
            var vpMandant = MandantenManager.LoadMandant(sacheCon, (uint)vpMandantId);
            if (vpMandant == null)
            {
                adresscode = null;
                whyNot = $"Der Vorprogramm Mandant '{vpMandantId}' konnte nicht geladen werden.";
                return false;
            }
            // A Vorprogramm Mandant without an address code cannot serve as the parent of the
            // shareholder addresses.
            if (string.IsNullOrEmpty(vpMandant.Adresscode))
            {
                adresscode = null;
                whyNot = $"Bei dem Vorprogramm Mandant '{vpMandantId}' wurde keine Adresse hinterlegt.";
                return false;
            }
            // Hier wird die AdrDb-Connection benutzt!
            var adrCon = conPool.GetAdr(0, adrConAsReadOnly);
            using (Adressen adr = new(adrCon))
            {
                if (!adr.ExistsAdresscode(vpMandant.Adresscode))
                {
                    adresscode = null;
                    whyNot = $"Zu dem Adresscode '{vpMandant.Adresscode}' des Vorprogramm Mandanten '{vpMandantId}' wurde keine Adresse gefunden.";
                    return false;
                }
            }
            adresscode = vpMandant.Adresscode;
            whyNot = null;
            return true;
        }


        /// <summary>
        /// Turns every CSV row into at most one ImportGesellschafter and returns them in row order.
        /// Rows without a usable shareholder number are left out. The Mandant is returned through
        /// the out parameter with its shareholders loaded, because rows are matched against them
        /// and new shareholders are created on it. Errors are attached to the rows as ImportResults
        /// instead of being thrown, except for the argument checks and a Mandant that cannot be
        /// loaded.
        /// </summary>
        public static List<ImportGesellschafter> CreateImportGesellschafter(string laufwerk, ImportSettings settings, long toMandantId, out Stammdaten.Mandant mandant)
        {
            if (string.IsNullOrEmpty(laufwerk)) { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
            if (settings == null) { throw new ArgumentNullException(nameof(settings)); }
            if (toMandantId == 0) { throw new ArgumentException("Es wurde kein Mandant angegeben.", nameof(toMandantId)); }
            List<ImportGesellschafter> lImpGesells = new();
            IDictionary<long, Land> laender;
            IDictionary<long, Bank> banken;
            // The pool is released in the finally block, so it is disposed even when loading or
            // parsing throws.
            ManagerPool mp = new(laufwerk);
            try
            {
                // LoadList is given a single id. If that id is missing from the result, the import
                // stops with an exception.
                if (!mp.GetManager<MandantManager>().LoadList(new long[] { toMandantId }).TryGetValue(toMandantId, out mandant))
                {
                    throw new ArgumentException("Zu der angegebenen Mandanten-Id konnte kein Mandant geladen werden.");
                }
                mp.GetManager<MandantManager>().LoadGesellschafter(mandant);
                // Countries and banks are loaded once with an empty id array and reused for every
                // row by SetPropertyValueSpecial.
                laender = mp.GetManager<LandManager>().LoadList(Array.Empty<long>());
                banken = mp.GetManager<BankManager>().LoadList(Array.Empty<long>());
                // One parser serves all rows and properties. GetFormulaValue sets its formula and
                // row before each evaluation.
                using (var formulaParser = new FormulaParserCalc(settings.CsvFile))
                {
                    for (int row = 0; row < settings.CsvFile.RowCount; row++)
                    {
                        ImportResult? impResult;
                        var galle = CheckCreateGesellschafter(mp, formulaParser, settings, mandant, row, out impResult);
                        // A null shareholder means one of two things. If there is no result, the
                        // row had no usable number and is dropped silently. If there is a result,
                        // the shareholder was deleted, and the row is kept as an entry without a
                        // shareholder so that the error is shown.
                        if (galle == null)
                        {
                            if (impResult != null)
                            {
                                ImportGesellschafter impGesell = new(galle);
                                impGesell.AddImportResult(impResult);
                                lImpGesells.Add(impGesell);
                            }
                            continue; //Weil Zeile übersprungen wurde soll, evtl.: ""*"
                        }
                        // The row is added to the list before the person check, so a row that
                        // fails later still appears with its errors.
                        ImportGesellschafter gle = new(galle);
                        lImpGesells.Add(gle);
                        // Every part below hangs off the person, so a row without one stops here.
                        if (!CheckCreatePerson(mp, formulaParser, settings, galle, row, out impResult))
                        {
                            gle.AddImportResult(impResult);
                            continue; // Person, ohne Person gehts nicht!
                        }
                        // Each flag has three states: null means the part has not been created yet
                        // for this row, true means it is ready, and false means creation failed.
                        // The first property of a part triggers creation once per row, a failure
                        // is reported once, and later properties of that part are skipped.
                        // Example: three address properties and one failed address creation give a
                        // single error, and none of the three values is set.
                        bool? adrOk = null, bankOk = null, kapitalOk = null, vorOk = null;
                        foreach (ImportSettings.PropertySettings propSettings in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Gesellschafter))
                        {
                            // The number property is excluded because CheckCreateGesellschafter
                            // has already used it to pick the shareholder.
                            if (propSettings.ValidSettings && (propSettings.Property != GesellschafterProperty.PropertyNummer))
                            {
                                // Settings whose property is not a GesellschafterProperty are
                                // ignored.
                                GesellschafterProperty? gProp = propSettings.Property as GesellschafterProperty;
                                if (gProp != null)
                                {
                                    if (gProp.Part == GesellschafterProperty.GesellschafterParts.Anschrift)
                                    {
                                        if (adrOk == null)
                                        {
                                            adrOk = CheckCreateAnschrift(mp, formulaParser, settings, gle, row, out impResult);
                                            if (!adrOk.Value)
                                            {
                                                gle.AddImportResult(impResult);
                                            }
                                        }
                                        // Skips value assignment for this property while its part
                                        // could not be created.
                                        if (!adrOk.Value) { continue; }
                                    }
                                    if (gProp.Part == GesellschafterProperty.GesellschafterParts.Bankverbindung)
                                    {
                                        if (bankOk == null)
                                        {
                                            bankOk = CheckCreateBankverbindung(mp, formulaParser, settings, gle, row, out impResult);
                                            if (!bankOk.Value)
                                            {
                                                gle.AddImportResult(impResult);
                                            }
                                        }
                                        if (!bankOk.Value) { continue; }
                                    }
                                    if (gProp.Part == GesellschafterProperty.GesellschafterParts.Kapital)
                                    {
                                        if (kapitalOk == null)
                                        {
                                            kapitalOk = CheckCreateKapital(mp, formulaParser, settings, gle, row, out impResult);
                                            if (!kapitalOk.Value)
                                            {
                                                gle.AddImportResult(impResult);
                                            }
                                        }
                                        if (!kapitalOk.Value) { continue; }
                                    }
                                    // The Vorprogramm part prepares the link between person and
                                    // address code, which CheckDaten and SaveImportGesellschafter
                                    // rely on.
                                    if (gProp.Part == GesellschafterProperty.GesellschafterParts.Vorprogramm)
                                    {
                                        if (vorOk == null)
                                        {
                                            vorOk = CheckCreateAdresseToPerson(mp, formulaParser, settings, gle, row, out impResult);
                                            if (!vorOk.Value)
                                            {
                                                gle.AddImportResult(impResult);
                                            }
                                        }
                                        if (!vorOk.Value)
                                        {
                                            continue;
                                        }
                                    }
                                    // impResult is overwritten here, so results from the part
                                    // creation above have already been added.
                                    object? formulaValue = GetFormulaValue(formulaParser, propSettings, row, out impResult);
                                    if (formulaValue != null)
                                    {
                                        //setze Werte Property (Ausnahmen erfolgen in SetPropertyValueSpecial)
                                        if (!SetPropertyValueSpecial(gle, propSettings, formulaValue, galle, laender, banken))
                                        {
                                            // The generic setter is used only when
                                            // SetPropertyValueSpecial did not claim the property.
                                            gle.SetValue(propSettings.Property!, formulaValue);
                                        }
                                    }
                                    // A message from the formula evaluation is recorded even when
                                    // the value is null and nothing was set.
                                    if (impResult != null)
                                    {
                                        gle.AddImportResult(impResult);
                                    }
                                }
                            } //if (propSettings.ValidSettings)
                        } //foreach ImportSettings.PropertySettings
                    } //for row
                }
                // Validation runs after all rows are built, so duplicate address codes can be
                // detected across rows.
                CheckDaten(mp, mandant, lImpGesells);
            }
            finally
            {
                mp?.Dispose();
            }
            return lImpGesells;
        }

        /// <summary>
        /// Adds error results to each row that has a shareholder: a positive number, entry and exit
        /// dates not before the Mandant's founding date, a name, a city when an address exists, and
        /// a consistent, unique Vorprogramm address code. The first row with a given code (ignoring
        /// case) is kept in a dictionary, and those codes are then checked against the address
        /// database.
        /// </summary>
        private static void CheckDaten(ManagerPool mp, Stammdaten.Mandant mandant, List<ImportGesellschafter> lImpGesells)
        {
            Dictionary<string, ImportGesellschafter> adresscodes = new(StringComparer.OrdinalIgnoreCase);
            foreach (var impGesell in lImpGesells)
            {
                // A row that was skipped with an error has a null shareholder and is not checked
                // here.
                if (impGesell.Gesellschafter == null) { continue; }
                // Zero and negative numbers are both reported with the same message.
                if (impGesell.Gesellschafter.Nummer <= 0)
                {
                    impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, "Keine oder negative Gesellschafternummer."));
                }
                // Dates are compared only when the founding date is set, meaning its date part is
                // neither MinValue nor MaxValue. Example: founded 01.07.2010 and entry 15.03.2009
                // give an error; an entry of MinValue counts as unset and is not checked.
                if (mandant.Gruendungsdatum.Date != DateTime.MaxValue.Date && mandant.Gruendungsdatum.Date != DateTime.MinValue.Date)
                {
                    if (impGesell.Gesellschafter.Eintrittsdatum > DateTime.MinValue)
                    {
                        if (impGesell.Gesellschafter.Eintrittsdatum.Date < mandant.Gruendungsdatum.Date)
                        {
                            impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, $"Eintrittsdatum '{impGesell.Gesellschafter.Eintrittsdatum:dd.MM.yyyy}' liegt vor Gründungsdatum '{mandant.Gruendungsdatum:dd.MM.yyyy}'."));
                        }
                    }
                    if (impGesell.Gesellschafter.Austrittsdatum > DateTime.MinValue)
                    {
                        if (impGesell.Gesellschafter.Austrittsdatum.Date < mandant.Gruendungsdatum.Date)
                        {
                            impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, $"Austrittsdatum '{impGesell.Gesellschafter.Austrittsdatum:dd.MM.yyyy}' liegt vor Gründungsdatum '{mandant.Gruendungsdatum:dd.MM.yyyy}'."));
                        }
                    }
                }
                Stammdaten.NatuerlichePerson? np = impGesell.Gesellschafter.Person as Stammdaten.NatuerlichePerson;
                // Both person types need a Name1. The else branch runs for juristic persons and
                // also for natural persons that have a name, where the cast gives null.
                if (np != null && string.IsNullOrEmpty(np.Name1))
                {
                    impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, "Keinen Namen bei der Person angegeben."));
                }
                else
                {
                    Stammdaten.JuristischePerson? jp = impGesell.Gesellschafter.Person as Stammdaten.JuristischePerson;
                    if (jp != null)
                    {
                        if (string.IsNullOrEmpty(jp.Name1))
                        {
                            impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, "Keinen Namen bei der Person angegeben."));
                        }
                    }
                }
                if (impGesell.Anschrift != null)
                {
                    if (string.IsNullOrEmpty(impGesell.Anschrift.Ort))
                    {
                        impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, "Keinen Ort bei der Anschrift angegeben."));
                    }
                }
                if ((impGesell.AdresseToPerson != null) && !string.IsNullOrEmpty(impGesell.AdresscodeVorprogramm))
                {
                    // An already stored link (Id > 0) may not be moved to a different code. If the
                    // code is unchanged, CheckDatenAdresscodes later clears it so that nothing is
                    // written again.
                    if ((impGesell.AdresseToPerson.Id > 0) && !string.Equals(impGesell.AdresscodeVorprogramm, impGesell.AdresseToPerson.Adresscode, StringComparison.OrdinalIgnoreCase))
                    {
                        impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error,
                            $"Adresscode '{impGesell.AdresscodeVorprogramm}' für die Vorprogrammverknüpfung passt nicht zur alten Verknüpfung '{impGesell.AdresseToPerson.Adresscode}'."));
                    }
                    ImportGesellschafter? sameAdrGesell;
                    // Example: rows with codes "abc" and "ABC" are duplicates. The second row gets
                    // an error naming the first row's number and is not added to the dictionary.
                    if (adresscodes.TryGetValue(impGesell.AdresscodeVorprogramm, out sameAdrGesell))
                    {
                        impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, $"Gleichen Adresscode auch schon beim Gesellschafter mit der Nummer '{sameAdrGesell.Gesellschafter.Nummer}' angegeben."));
                    }
                    else
                    {
                        adresscodes.Add(impGesell.AdresscodeVorprogramm, impGesell);
                    }
                }
            }
            // The Adr database is opened only when at least one code needs checking, and the
            // connection is disposed after the check.
            if (adresscodes.Count > 0)
            {
                var adr = new VallaliaDbConnection(mp.Laufwerk, VallaliaDbTypEnum.Adr, true);
                using (adr)
                {
                    CheckDatenAdresscodes(mp, adr, adresscodes);
                }
            }
        }

        /// <summary>
        /// Checks the first row of each distinct address code against the Vorprogramm data: the
        /// address type must exist, a new link must not reuse a code already linked, and the code
        /// must not yet exist as an address. Rows whose stored link already has this code are taken
        /// out of the later save.
        /// </summary>
        private static void CheckDatenAdresscodes(ManagerPool mp, VallaliaDbConnection adr, Dictionary<string, ImportGesellschafter> adresscodes)
        {
            // All address-type selections are loaded once and looked up by number for every code.
            AdressenSelektionen adrSels = new(new List<AdressenSelektion>(AdressenSelektionManager.LoadSelektionen<AdressenSelektion>(adr)));
            using (Adressen qry = new(adr))
            {
                foreach (string adrcode in adresscodes.Keys)
                {
                    ImportGesellschafter impGesell = adresscodes[adrcode];
                    // The null-forgiving operator holds because CheckDaten only adds rows whose
                    // link object is not null.
                    if (impGesell.AdresseToPerson!.Id > 0 && string.Equals(impGesell.AdresscodeVorprogramm, impGesell.AdresseToPerson.Adresscode, StringComparison.OrdinalIgnoreCase))
                    {
                        // Sonst wird die schon in der DB vorhandene Adr gelöscht
                        impGesell.AdresscodeVorprogramm = string.Empty;
                        // With code and link cleared, SaveImportGesellschafter leaves out this
                        // row, so the existing address is not created again.
                        impGesell.AdresseToPerson = null;
                        continue;
                    }
                    // An address type of 0 counts as not given and is not checked; negative values
                    // are errors.
                    if (impGesell.AdressartVorprogramm < 0)
                    {
                        impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, "Eine negative Adressartnummer ist nicht zulässig."));
                    }
                    else if (impGesell.AdressartVorprogramm > 0)
                    {
                        // The cast to uint is reached only for positive values. On success, the
                        // type's name is stored for display.
                        if (!adrSels.TryGetSelection((uint)impGesell.AdressartVorprogramm, out AdressenSelektion? sel))
                        {
                            impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, $"Eine Adressart mit der Nummer '{impGesell.AdressartVorprogramm}' existiert im Vorprogramm nicht."));
                        }
                        else
                        {
                            impGesell.AdressartVorprogrammDisplay = sel.Bezeichnung;
                        }
                    }
                    // Darf der AdresseToPerson überhaupt angelegt werden
                    if (impGesell.AdresseToPerson.Id == 0 && mp.GetManager<AdresseToPersonManager>().FindAdresscode(adrcode) != null)
                    {
                        impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, $"Eine Adresse mit dem Adresscode '{adrcode}' wurde schonmal importiert."));
                    }
                    // A code that already exists as an address is an error.
                    // SaveImportGesellschafter would skip such a code and create no link for it.
                    if (qry.ExistsAdresscode(adrcode))
                    {
                        impGesell.AddImportResult(new ImportResult(ImportResult.Results.Error, $"Eine Adresse mit dem Adresscode '{adrcode}' existiert bereits im Vorprogramm."));
                    }
                }
            }
        }

        /// <summary>
        /// The shared parser keeps state, so formula and row must be set before every
        /// GetPropertyValue call, in this order. Otherwise the previous property's formula or row
        /// would be evaluated.
        /// </summary>
        private static object? GetFormulaValue(FormulaParserCalc formulaParser, ImportSettings.PropertySettings propSettings, int row, out ImportResult? impResult)
        {
            formulaParser.Formel = propSettings.FormulaSettings;
            formulaParser.CurrentCsvRow = row;
            return formulaParser.GetPropertyValue(propSettings.Property!, out impResult);
        }

        /// <summary>
        /// Handles the properties that need lookups instead of plain assignment: bank BIC or bank
        /// code, and any Land-typed property. It returns true for these even when nothing matched,
        /// so the generic setter never receives the raw value; for all other properties it returns
        /// false.
        /// </summary>
        private static bool SetPropertyValueSpecial(ImportGesellschafter impGesell, ImportSettings.PropertySettings propSettings, object value, 
            Stammdaten.Gesellschafter gesellschafter, IDictionary<long, Land> laender, IDictionary<long, Bank> banken)
        {
            if ((propSettings.Property == GesellschafterProperty.PropertyBankBic) ||
                (propSettings.Property == GesellschafterProperty.PropertyBankBlz))
            {
                // Spaces are removed first. Values of six characters or fewer, or rows without a
                // Bankverbindung, are ignored.
                string bank = value.ToString()!.Replace(" ", string.Empty);
                if (bank.Length > 6 && impGesell.Bankverbindung != null)
                {
                    // ein Ausland BIC hat Positio 4,5 NICHT "DE"
                    if ((propSettings.Property == GesellschafterProperty.PropertyBankBic) && !string.Equals(bank.Substring(4, 2), "DE", StringComparison.OrdinalIgnoreCase))
                    {
                        //Ausland
                        impGesell.Bankverbindung.AuslandBank = true;
                        impGesell.Bankverbindung.AuslandBankBIC = bank;
                        impGesell.Bankverbindung.Bank = null;
                    }
                    else
                    {
                        impGesell.Bankverbindung.AuslandBank = false;
                        impGesell.Bankverbindung.AuslandBankBIC = string.Empty;
                        // Inland: Bank in der Liste der Banken suchen.
                        foreach (Bank currBank in banken.Values)
                        {
                            if (!currBank.Geloescht)
                            {
                                if ((propSettings.Property == GesellschafterProperty.PropertyBankBic) && 
                                    string.Equals(bank, currBank.BIC.Replace(" ", string.Empty), StringComparison.OrdinalIgnoreCase))
                                {
                                    impGesell.Bankverbindung.Bank = currBank;
                                    break;
                                }
                                else if (propSettings.Property == GesellschafterProperty.PropertyBankBlz)
                                {
                                    if (string.Equals(bank, currBank.BLZ.ToString(), StringComparison.OrdinalIgnoreCase))
                                    {
                                        impGesell.Bankverbindung.Bank = currBank;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            // Country values are trimmed, and a few short forms are expanded (for example "a"
            // becomes "AT" and "usa" becomes "US"). The result is then matched against the ISO-2
            // code or the name of the first non-deleted country that fits. Nothing happens without
            // an address or when no country matches.
            if (propSettings.Property.PropertyType == PropertyType.Land)
            {
                string? landStr = value.ToString();
                if (!string.IsNullOrEmpty(landStr) && impGesell.Anschrift != null)
                {
                    landStr = landStr.Trim();
                    if (string.Equals(landStr, "D", StringComparison.OrdinalIgnoreCase)) { landStr = "DE"; }
                    else if (string.Equals(landStr, "F", StringComparison.OrdinalIgnoreCase)) { landStr = "FR"; }
                    else if (string.Equals(landStr, "B", StringComparison.OrdinalIgnoreCase)) { landStr = "BE"; }
                    else if (string.Equals(landStr, "I", StringComparison.OrdinalIgnoreCase)) { landStr = "IT"; }
                    else if (string.Equals(landStr, "A", StringComparison.OrdinalIgnoreCase)) { landStr = "AT"; }
                    else if (string.Equals(landStr, "USA", StringComparison.OrdinalIgnoreCase)) { landStr = "US"; }
                    foreach (Land currLand in laender.Values)
                    {
                        if (!currLand.Geloescht)
                        {
                            if (string.Equals(landStr, currLand.ISOCode2, StringComparison.OrdinalIgnoreCase) ||
                                string.Equals(landStr, currLand.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                // The Land object is set instead of the raw text.
                                impGesell.SetValue(propSettings.Property, currLand);
                                break;
                            }
                        }
                    }
                }
                return true;
            }
            return false;
        }

        // Hilfs-Methoden

        /// <summary>
        /// Ermittelt zur CSV-Zeile den Gesellschafter anhand der Gesellschafternummer.
        /// Bei "*" wird ein neuer Gesellschafter angelegt, bei einer unbekannten Nummer ebenfalls, mit dieser Nummer.
        /// Gibt null zurück, wenn die Zeile übersprungen wird oder der Gesellschafter gelöscht wurde (dann mit ImportResult).
        /// </summary>
        /// <param name="managerPool">ManagerPool</param>
        /// <param name="formulaParser">Der Formula-Parser</param>
        /// <param name="settings">Alle Settings</param>
        /// <param name="mandant">Der Mandant des Gesellschafters</param>
        /// <param name="row">Die Zeile aus der CSV-Datei</param>
        /// <param name="impResult">Das Import-Result</param>
        /// <returns></returns>
        private static Stammdaten.Gesellschafter? CheckCreateGesellschafter(ManagerPool managerPool, FormulaParserCalc formulaParser, 
            ImportSettings settings, Stammdaten.Mandant mandant, int row, out ImportResult? impResult)
        {
            // The number cell decides the case. "*" becomes 0 and means a new shareholder. A
            // positive integer is looked up. An empty, non-numeric or non-positive value leaves
            // the number null, and the row is skipped without a result. Any message from the
            // formula evaluation is discarded.
            GesellschafterManager gm = managerPool.GetManager<GesellschafterManager>();
            int? galleNummer = null;
            if (settings.TryGetSettings(GesellschafterProperty.PropertyNummer, out ImportSettings.PropertySettings? propSettings))
            {
                if (propSettings.ValidSettings)
                {
                    string galleStr = GetFormulaValue(formulaParser, propSettings, row, out ImportResult? res)?.ToString() ?? string.Empty;
                    if (!string.IsNullOrEmpty(galleStr))
                    {
                        if (galleStr == "*")
                        {
                            galleNummer = 0;
                        }
                        else if (int.TryParse(galleStr, out int nummer))
                        {
                            if (nummer > 0)
                            {
                                galleNummer = nummer;
                            }
                        }
                    }
                }
            }
            if (!galleNummer.HasValue)
            {
                impResult = null;
                return null;
            }
            if (galleNummer.Value == 0)
            {
                impResult = null;
                return gm.CreateNewGesellschafter(mandant);
            }
            Stammdaten.Gesellschafter? galle = mandant.GetGesellschafter(galleNummer.Value, true);
            if (galle != null)
            {
                if (galle.Geloescht)
                {
                    impResult = new ImportResult(ImportResult.Results.Error, $"Der Gesellschafter mit der Nummer '{galleNummer.Value}' wurde gelöscht.");
                    return null;
                }
            }
            else
            {
                // An unknown number creates a new shareholder on the Mandant that keeps the number
                // from the file.
                galle = gm.CreateNewGesellschafter(mandant);
                galle.Nummer = galleNummer.Value;
            }
            impResult = null;
            return galle;
        }

        /// <summary>
        /// Lädt die Person des Gesellschafters oder legt anhand der Rechtsform eine neue Person an.
        /// </summary>
        /// <param name="managerPool">ManagerPool</param>
        /// <param name="formulaParser">Der FormulaParser, bereits belegt mit CSV</param>
        /// <param name="settings">CSV-Settings</param>
        /// <param name="gesellschafter">Der Gesellschafter</param>
        /// <param name="row">Die CSV-Zeile</param>
        /// <param name="impResult">Das Ergebnis im Fehlerfall</param>
        /// <returns></returns>
        private static bool CheckCreatePerson(ManagerPool managerPool, FormulaParserCalc formulaParser, ImportSettings settings, 
            Stammdaten.Gesellschafter gesellschafter, int row, out ImportResult? impResult)
        {
            // A person that exists but is not loaded is loaded first. An existing person is always
            // kept, and the Rechtsform is used only when a new person has to be created.
            if (gesellschafter.PersonId > 0 && gesellschafter.Person == null)
            {
                managerPool.GetManager<GesellschafterManager>().LoadPerson(gesellschafter, true);
            }
            if (gesellschafter.Person != null)
            {
                impResult = null;
                return true;
            }
            if (!settings.TryGetSettings(GesellschafterProperty.PropertyRechtsform, out ImportSettings.PropertySettings? propSettings) || !propSettings.ValidSettings)
            {
                impResult = new ImportResult(ImportResult.Results.Error, $"Sie müssen eine Rechtsform für den Gesellschafter angeben damit eine passende Person generiert werden kann.");
                return false;
            }
            // The formula value is unboxed as int. Null becomes -1, which matches no Rechtsform
            // and leads to the error branch.
            GesellschafterRechtsform rechtForm = (GesellschafterRechtsform)(int)(GetFormulaValue(formulaParser, propSettings, row, out ImportResult? res) ?? -1);
            switch (rechtForm)
            {
                case GesellschafterRechtsform.NatuerlichePerson:
                    gesellschafter.Person = new Stammdaten.NatuerlichePerson();
                    impResult = null;
                    return true;
                // Both partnerships and corporations are stored as juristic persons.
                case GesellschafterRechtsform.Personengesellschaft:
                case GesellschafterRechtsform.Koerperschaft:
                    gesellschafter.Person = new Stammdaten.JuristischePerson();
                    impResult = null;
                    return true;
                default:
                    impResult = new ImportResult(ImportResult.Results.Error, $"Unbekannte Rechtsform angegeben, Person konnte nicht generiert werden kann.");
                    return false;
            }
        }

        /// <summary>
        /// Siehe CheckCreatePerson
        /// </summary>
        private static bool CheckCreateAnschrift(ManagerPool managerPool, FormulaParserCalc formulaParser, ImportSettings settings, 
            ImportGesellschafter importGesell, int row, out ImportResult? impResult)
        {
            // Makes the person's main address (residence for natural persons, business address for
            // juristic persons) available as the row's Anschrift. It loads the address if needed,
            // creates an empty street address valid from MinValue to MaxValue if there is none,
            // and undeletes it. Later address property values are then written straight into that
            // address on the person.
            Stammdaten.NatuerlichePerson? natPerson = importGesell.Gesellschafter.Person as Stammdaten.NatuerlichePerson;
            if (natPerson != null)
            {
                if (!natPerson.AnschriftWohnortLoaded)
                {
                    managerPool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(natPerson, true);
                }
                if (natPerson.AnschriftWohnort.Eigenschaft == null)
                {
                    natPerson.SetAnschriftWohnort(new Stammdaten.StrassenAnschrift(), DateTime.MinValue, DateTime.MaxValue);
                }
                // A deleted address would receive the imported values while staying deleted, so
                // both the entry and its address are undeleted.
                if (natPerson.AnschriftWohnort.Geloescht || natPerson.AnschriftWohnort.Eigenschaft.Geloescht)
                {
                    natPerson.AnschriftWohnort.Geloescht = false;
                    natPerson.AnschriftWohnort.Eigenschaft.Geloescht = false;
                }
                importGesell.Anschrift = natPerson.AnschriftWohnort.Eigenschaft;
                impResult = null;
                return true;
            }
            Stammdaten.JuristischePerson? jurPerson = importGesell.Gesellschafter.Person as Stammdaten.JuristischePerson;
            if (jurPerson != null)
            {
                if (!jurPerson.AnschriftUnternLoaded)
                {
                    managerPool.GetManager<JuristischePersonManager>().LoadAnschriftUntern(jurPerson, true);
                }
                if (jurPerson.AnschriftUntern.Eigenschaft == null)
                {
                    jurPerson.SetAnschriftUntern(new Stammdaten.StrassenAnschrift(), DateTime.MinValue, DateTime.MaxValue);
                }
                if (jurPerson.AnschriftUntern.Geloescht || jurPerson.AnschriftUntern.Eigenschaft.Geloescht)
                {
                    jurPerson.AnschriftUntern.Geloescht = false;
                    jurPerson.AnschriftUntern.Eigenschaft.Geloescht = false;
                }
                importGesell.Anschrift = jurPerson.AnschriftUntern.Eigenschaft;
                impResult = null;
                return true;
            }
            impResult = new ImportResult(ImportResult.Results.Error, $"Unbekannter Personentyp.");
            return false;
        }

        /// <summary>
        /// Siehe CheckCreatePerson
        /// </summary>
        private static bool CheckCreateBankverbindung(ManagerPool managerPool, FormulaParserCalc formulaParser, ImportSettings settings, 
            ImportGesellschafter importGesell, int row, out ImportResult? impResult)
        {
            // The account is created once per row and reused for every bank property.
            if (importGesell.Bankverbindung != null) //Einmal geladen
            {
                impResult = null;
                return true;
            }
            // Neue Bankverbindung an der Person des Gesellschafters anlegen.
            importGesell.Bankverbindung = new Stammdaten.Bankverbindung();
            // The new account is attached to the person with unlimited validity. The person is not
            // null because CheckCreatePerson succeeded earlier for this row.
            importGesell.Gesellschafter.Person!.AddBankverbindungen(importGesell.Bankverbindung, DateTime.MinValue, DateTime.MaxValue);
            impResult = null;
            return true;
        }

        /// <summary>
        /// Siehe CheckCreatePerson
        /// </summary>
        private static bool CheckCreateKapital(ManagerPool managerPool, FormulaParserCalc formulaParser, ImportSettings settings, 
            ImportGesellschafter importGesell, int row, out ImportResult? impResult)
        {
            // Same pattern as the bank account: one capital entry per row, attached to the
            // shareholder with unlimited validity.
            if (importGesell.Kapital != null) //Einmal geladen
            {
                impResult = null;
                return true;
            }
            importGesell.Kapital = new Stammdaten.GesellschafterKapital();
            importGesell.Gesellschafter.AddKapital(importGesell.Kapital, DateTime.MinValue, DateTime.MaxValue);
            impResult = null;
            return true;
        }

        private static bool CheckCreateAdresseToPerson(ManagerPool managerPool, FormulaParserCalc formulaParser, ImportSettings settings,
            ImportGesellschafter importGesell, int row, out ImportResult? impResult)
        {
            // Reuses the link object once it exists for this row.
            if (importGesell.AdresseToPerson != null) //Einmal geladen
            {
                impResult = null;
                return true;
            }
            // A stored person may already have a link, which is looked up by the person's id. A
            // new person (Id 0) always gets a new link.
            if (importGesell.Gesellschafter.Person!.Id > 0)
            {
                importGesell.AdresseToPerson = managerPool.GetManager<AdresseToPersonManager>().FindPersonId(importGesell.Gesellschafter.Person.Id, false);
            }
            if (importGesell.AdresseToPerson == null)
            {
                // A new link has Id 0, which is what CheckDatenAdresscodes and
                // SaveImportGesellschafter use to tell new links from stored ones.
                importGesell.AdresseToPerson = new AdresseToPerson
                {
                    Person = importGesell.Gesellschafter.Person,
                    ImportFirmaId = managerPool.StandardFirmaId,
                };
            }
            impResult = null;
            return true;
        }

    }
}
