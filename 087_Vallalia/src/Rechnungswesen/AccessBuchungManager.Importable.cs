/*
 * Decides whether bookings from the Access-side predecessor program can be imported into this
 * instance, and collects them. Importable and LoadImportableBuchungen follow the same path: they
 * load the mandants, list the fiscal years and previous years, and walk every ImportHerkunft flag
 * chosen in the settings. For each flag, GetImportHerkunftsDatas derives the booking type, value
 * kind, booking art and status label, and UseableImportWj filters out years that are locked or
 * masked. Importable stops at the first sign of pending work, while LoadImportableBuchungen
 * compares every Access booking against the mapping table and existing bookings into one
 * ImportDatas. CheckCreateExportPersonenkonto resolves personal accounts through caches kept in
 * the ExportSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.ComponentModel;
using Vallalia.Connector;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Util;

namespace Vallalia.Rechnungswesen
{
    public sealed partial class AccessBuchungManager
    {
        /// <summary>
        /// Returns a personal account number valid in the target mandant, or 0 if none can be found
        /// or created. It tries, in this order, the debitor cache, the kreditor cache, an Access
        /// debitor lookup and an Access kreditor lookup. As a last resort it syncs the account
        /// loaded by konto.Id from this instance via PersonenkontenSync.PostgreToAccess. Each
        /// account found or created is added to the matching settings dictionary, so a later call
        /// with that number returns at the cache checks.
        /// </summary>
        [ReadWriteDbAccess]
        private long CheckCreateExportPersonenkonto(VallaliaConnectionPool conPool, ExportSettings settings, PersonenkontoSimple konto, long kontoNummer)
        {
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            if (konto == null)
                throw new ArgumentNullException(nameof(konto));
            // Numbers of zero or below throw. Numbers above int.MaxValue return 0 because the
            // caches are keyed by int. For example, 3000000000 yields 0 rather than a wrapped
            // negative key.
            if (kontoNummer <= 0)
                throw new ArgumentException("Ungültige Kontonummer angegeben.");
            if (kontoNummer > int.MaxValue)
                return 0;

            if (settings.VbDebitoren.ContainsKey((int)kontoNummer))
                return kontoNummer;

            if (settings.VbKreditoren.ContainsKey((int)kontoNummer))
                return (int)kontoNummer;

            var connection = conPool.GetMand(settings.VbMandant.Nummer);
            // The ulong cast cannot wrap, because the checks above guarantee a positive number.
            var vbKonto = PersKontenManager.GetDebitor<PersKonto>(connection, (ulong)kontoNummer);
            if (vbKonto != null)
            {
                settings.VbDebitoren.Add((int)vbKonto.Nummer, vbKonto.Bezeichnung);
                return (int)vbKonto.Nummer;
            }
            vbKonto = PersKontenManager.GetKreditor<PersKonto>(connection, (ulong)kontoNummer);
            if (vbKonto != null)
            {
                settings.VbKreditoren.Add((int)vbKonto.Nummer, vbKonto.Bezeichnung);
                return (int)vbKonto.Nummer;
            }

            // This point is reached only if neither Access lookup found the number. The synced
            // account is cached by its own type, and a type that is neither debitor nor kreditor
            // is returned without being cached.
            var pgKonto = Pool.GetManager<PersonenkontenManager>().LoadPersonenkonto(konto.Id);
            vbKonto = PersonenkontenSync.PostgreToAccess(Pool, connection, pgKonto, settings.VbMandant.Rechnungswesen.Kontenrahmen, settings.PgSachkonten);
            if (vbKonto != null)
            {
                if (vbKonto.Typ == PersKontenTyp.Debitor)
                    settings.VbDebitoren.Add((int)vbKonto.Nummer, vbKonto.Bezeichnung);
                else if (vbKonto.Typ == PersKontenTyp.Kreditor)
                    settings.VbKreditoren.Add((int)vbKonto.Nummer, vbKonto.Bezeichnung);
                return (int)vbKonto.Nummer;
            }
            // 0 tells the caller that the account could neither be found nor created.
            return 0;
        }

        /// <summary>
        /// Unless IgnoreWjFibuMaskeAktiv is set, a year is rejected if its FiBu mask flag is set or
        /// VallaliaFibuAktivChecker reports FiBu active for its mandant today. After that,
        /// IgnoreWjGesperrt accepts the year outright. Otherwise the Fibu type checks StatusFiBu
        /// and every other type checks Status. Example: typ Handelsbilanz with Status Gesperrt
        /// gives false, even if StatusFiBu is open.
        /// </summary>
        private bool UseableImportWj(ImportSettings settings, Vallalia.BuchungBilanzTypen typ, KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr)
        {
            if ((settings.ImportAction & ImportActions.IgnoreWjFibuMaskeAktiv) == 0)
            {
                if (wjZr.Key.FibuMaskeAktiv)
                    return false;

                if (VallaliaFibuAktivChecker.IsActive(Pool, wjZr.Key.MandantId, DateTime.Today))
                    return false;
            }
            return ((settings.ImportAction & ImportActions.IgnoreWjGesperrt) != 0) || ((typ == BuchungBilanzTypen.Fibu && wjZr.Key.StatusFiBu != WirtschaftsjahrStatus.Gesperrt) || (typ != BuchungBilanzTypen.Fibu && wjZr.Key.Status != WirtschaftsjahrStatus.Gesperrt));
        }

        /// <summary>
        /// Maps one origin flag onto the values needed to load and compare its bookings. All
        /// outputs are reset at the start and again on rejection, so a false result always comes
        /// with zero values and a null label. It returns true only when the switch accepts the
        /// origin and the type is Fibu or appears in the year's AbschlussBilanz.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool GetImportHerkunftsDatas(Vallalia.Stamm.Mandant vbMandant, ImportHerkunft herkunft, KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr, out Vallalia.BuchungBilanzTypen typ, out BuchungswertKennzeichen betragTyp, out Buchungsarten buchungsart, out string statusBereich)
        {
            buchungsart = 0;
            betragTyp = 0;
            typ = 0;
            statusBereich = null;
            var wj = wjZr.Key;
            var mde = wjZr.Value;
            bool ret = false;

            switch (herkunft)
            {
                case ImportHerkunft.Fibu:
                    buchungsart = Buchungsarten.Fibu;
                    betragTyp = BuchungswertKennzeichen.Zugabrechnung;
                    statusBereich = "Fibu";
                    typ = BuchungBilanzTypen.Fibu;
                    ret = true;
                    break;
                case ImportHerkunft.Handelsbilanz:
                    buchungsart = Buchungsarten.HB;
                    betragTyp = BuchungswertKennzeichen.Berichtsjahr;
                    typ = BuchungBilanzTypen.Handelsbilanz;
                    statusBereich = "Handelsbilanz";
                    // The trade balance is accepted when either BilMoG flag is active, or when the
                    // year has no tax balance to separate it from.
                    IsBilMogAccess(vbMandant, mde, out var hbAktiv, out var stAktiv);
                    if (hbAktiv || stAktiv || !wj.AbschlussBilanz.Any(x => x == BuchungBilanzTypen.Steuerbilanz))
                        ret = true;
                    break;
                case ImportHerkunft.Steuerbilanz:
                    buchungsart = Buchungsarten.StB;
                    betragTyp = BuchungswertKennzeichen.Berichtsjahr;
                    typ = BuchungBilanzTypen.Steuerbilanz;
                    statusBereich = "Steuerbilanz";
                    IsBilMogAccess(vbMandant, mde, out var hbAktiv2, out var stAktiv2);
                    // The tax balance keeps its own booking art only when hbAktiv2 is true and
                    // stAktiv2 is false; in every other case it reads HB bookings. It is accepted
                    // when stAktiv2 is false or the year has no trade balance.
                    if (!hbAktiv2 || stAktiv2)
                    {
                        buchungsart = Buchungsarten.HB;
                    }
                    if (!stAktiv2 || !wj.AbschlussBilanz.Any(x => x == BuchungBilanzTypen.Handelsbilanz))
                        ret = true;
                    break;
                case ImportHerkunft.BilanzEbJvz:
                    buchungsart = Buchungsarten.Sonstige;
                    betragTyp = BuchungswertKennzeichen.Zugabrechnung;
                    statusBereich = "Bilanz EB / JVZ";
                    // With exactly one closing balance, its type is used. With none or several,
                    // the code falls back to Handelsbilanz.
                    if (wjZr.Key.AbschlussBilanz.Length == 1)
                        typ = wjZr.Key.AbschlussBilanz[0];
                    else
                        typ = BuchungBilanzTypen.Handelsbilanz;
                    ret = true;
                    break;
                // This case leaves ret false, so the combined value always goes through the reset
                // below.
                case ImportHerkunft.Fibu | ImportHerkunft.Handelsbilanz: //Ausschluss, genau eins soll gesetzt sein
                    break;
            }

            if (ret)
            {
                // An out parameter cannot be captured by a lambda, so the type is copied into a
                // local first.
                Vallalia.BuchungBilanzTypen tmpTyp = typ;
                if (typ == BuchungBilanzTypen.Fibu || wj.AbschlussBilanz.Any(x => x == tmpTyp))
                    return true;
            }
            buchungsart = 0;
            betragTyp = 0;
            typ = 0;
            statusBereich = null;
            return false;
        }

        /// <summary>
        /// Creates its own connection pool, which is disposed once the check returns.
        /// </summary>
        public bool Importable(ImportSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            using (var conPool = new VallaliaConnectionPool(Laufwerk))
            {
                return Importable(conPool, settings);
            }
        }

        /// <summary>
        /// Returns true as soon as any year and origin shows pending work. That is either a mapping
        /// entry marked Imported with a nonzero PsqlId, an entry marked Deleted or Unknown, or
        /// Access bookings with no mapping entries at all. It returns false when loading the
        /// mandants aborts or the mandant is not an import/export mandant. Unlike the full load,
        /// locked years are skipped without a warning.
        /// </summary>
        [ReadWriteDbAccess]
        public bool Importable(VallaliaConnectionPool conPool, ImportSettings settings)
        {
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            var abort = LoadSettingsMandanten(conPool, settings);
            if (abort != ImportExportAbortErrors.None)
                return false;

            if (!IsImportExportMandant(settings))
                return false;

            // Vorjahre sets how many previous fiscal years are checked besides the selected one.
            var wjZrs = new List<KeyValuePair<Wirtschaftsjahr, Zeitraum>>(GetWirtschaftsjahre(settings,
                settings.WirtschaftsjahrId, (int)settings.Vorjahre));

            var psqlIds = LoadPsqlIds(conPool, settings);

            foreach (var wjZr in wjZrs)
            {
                var wj = wjZr.Key;
                var mde = wjZr.Value;
                // All enum values are enumerated, and each is tested against the selected flags
                // with a bitwise AND. Keine is always skipped.
                foreach (ImportHerkunft herkunft in Enum.GetValues(typeof(ImportHerkunft)))
                {
                    if (herkunft == ImportHerkunft.Keine ||
                        (settings.Herkunft & herkunft) == ImportHerkunft.Keine ||
                        !GetImportHerkunftsDatas(settings.VbMandant, herkunft, wjZr, out var typ, out var betragTyp,
                            out var buchungsart, out var statusBereich) ||
                        !UseableImportWj(settings, typ, wjZr))
                        continue;

                    var tableBuchungen = psqlIds.GetPsqlIdObjects(mde.Nummer, buchungsart);
                    foreach (var psqlId in tableBuchungen)
                    {
                        if (psqlId.PsqlId != 0 && psqlId.Status == PsqlIdStatus.Imported) //Zuvor importierte -> gelöschte
                            return true;
                        if (psqlId.Status == PsqlIdStatus.Deleted || psqlId.Status == PsqlIdStatus.Unknown) //Aktuelle importierte -> geänderte oder ungeprüfte
                            return true;
                    }
                    // Access bookings exist while the mapping table holds none for this period and
                    // art, meaning nothing has been imported yet.
                    if (ExistsAccessBuchungen(conPool.GetMand(settings.VbMandant.Nummer), mde.Nummer, buchungsart)
                        && tableBuchungen.Count == 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sucht alle Buchungen, die aus Access importiert werden können.
        /// </summary>
        /// <param name="settings">Die Kriterien zur Suche nach Buchungen.</param>
        public ImportDatas LoadImportableBuchungen(ImportSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // The pool lives only for this call and is disposed after the overload below returns.
            using (var conPool = new VallaliaConnectionPool(Laufwerk))
            {
                return LoadImportableBuchungen(conPool, settings);
            }
        }

        /// <summary>
        /// Sucht alle Buchungen, die aus Access importiert werden können.
        /// </summary>
        /// <param name="settings">Die Kriterien zur Suche nach Buchungen.</param>
        [ReadWriteDbAccess]
        public ImportDatas LoadImportableBuchungen(VallaliaConnectionPool conPool, ImportSettings settings)
        {
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // Progress goes out through OnStatusChanged. An abort while loading the mandants is
            // returned inside ImportDatas rather than thrown, and is preceded by a status event
            // with null text and -1.
            OnStatusChanged(new StatusChangedEventArgs("Lädt Mandanten...", -2));

            Thread.Sleep(500);
            GC.Collect();

            var abort = LoadSettingsMandanten(conPool, settings);
            if (abort != ImportExportAbortErrors.None)
            {
                OnStatusChanged(new StatusChangedEventArgs(null, -1));
                return new ImportDatas(settings, abort);
            }

            // A mandant that is not set up for import/export gets an empty result with no abort
            // error.
            if (!IsImportExportMandant(settings))
                return new ImportDatas(settings, ImportExportAbortErrors.None);

            OnStatusChanged(new StatusChangedEventArgs("Lädt Mandantenstammdaten...", -2));
            LoadSettingsKonten(conPool, settings);

            OnStatusChanged(new StatusChangedEventArgs("Lädt Buchungsstammdaten...", -2));
            var import = new ImportDatas(settings, ImportExportAbortErrors.None);
            var wjZrs = new List<KeyValuePair<Wirtschaftsjahr, Zeitraum>>(GetWirtschaftsjahre(settings,
                settings.WirtschaftsjahrId, (int)settings.Vorjahre));

            //Buchungen des FiBu-Vorprogramms in diese Instanz ziehen
            uint startErfNr = 0;
            int countErfNr = 0;

            try
            {
                // The handler stays attached only during loading. The finally block detaches it
                // even on exceptions or the early return below, so repeated calls do not stack
                // handlers.
                BeforeLoadBuchungswerte += OnBeforeLoadBuchungswerte;

                // Both ErrorOnly and ErrorAndInfoOnly run the account check. ErrorAndInfoOnly then
                // returns straight away with only the check results, without loading any bookings.
                if (settings.Kontenpruefung == BooleanDefaultable.ErrorOnly || settings.Kontenpruefung == BooleanDefaultable.ErrorAndInfoOnly)
                {
                    OnStatusChanged(new StatusChangedEventArgs("Konten werden geprüft...", -2));
                    CheckImportableKonten(conPool, import, wjZrs);
                }

                if (settings.Kontenpruefung == BooleanDefaultable.ErrorAndInfoOnly)
                    return import;

                GC.Collect();
                OnStatusChanged(new StatusChangedEventArgs("Zuordnungstabelle wird geladen...", -2));
                var psqlIds = LoadPsqlIds(conPool, settings);

                // The cache is switched off when Fibu is selected with a limited entry range of 1
                // to 199999. Otherwise it stays on only if the summed counts exceed 200000.
                // Example: two years with 120000 FiBu entries each and no balance entries total
                // 240000, so the cache stays on.
                bool useCache = settings.CacheEnabled;
                if (useCache)
                {
                    if (settings.FibuCountErfNrs > 0 && settings.FibuCountErfNrs < 200000 && (settings.Herkunft & ImportHerkunft.Fibu) != 0)
                    {
                        useCache = false;
                    }
                    else
                    {
                        var cntBuchungen = 0;
                        foreach (var wjZr in wjZrs)
                        {
                            if ((settings.Herkunft & ImportHerkunft.Fibu) != 0)
                                cntBuchungen += wjZr.Value.AnzahlErfassungen;
                            cntBuchungen += wjZr.Value.AnzahlBilanzErfassungen + wjZr.Value.AnzahlBilanzErfassungenST; //Anzahl BilSt liefert z.B. nur GmbH
                        }
                        useCache = cntBuchungen > 200000;
                    }
                }

                foreach (var wjZr in wjZrs)
                {
                    var wj = wjZr.Key;
                    var mde = wjZr.Value;

                    // These dictionaries are created once per year, so origins that share a type
                    // or booking art load those bookings only once.
                    var bilanzBuchungen = new Dictionary<BuchungBilanzTypen, Dictionary<long, BuchungBilanzImport>>();
                    var accessSammelBuchungen = new Dictionary<Buchungsarten, Dictionary<int, BuchungBilanzImport>>();

                    foreach (ImportHerkunft herkunft in Enum.GetValues(typeof(ImportHerkunft)))
                    {
                        if (herkunft == ImportHerkunft.Keine || (settings.Herkunft & herkunft) == ImportHerkunft.Keine)
                            continue;

                        if (!GetImportHerkunftsDatas(settings.VbMandant, herkunft, wjZr,
                            out var typ, out var betragTyp, out var buchungsart, out var statusBereich))
                        {
                            continue;
                        }

                        // A locked year is reported as a warning in the result instead of being
                        // skipped silently.
                        if (!UseableImportWj(settings, typ, wjZr))
                        {
                            import.AddWarning(ImportExportWarnings.Unidentified, null,
                                $"Wirtschaftsjahr {wj.Beginndatum:dd.MM.yy} - {wj.Endedatum:dd.MM.yy} für {typ.ToString()} ist gesperrt.");
                            continue;
                        }

                        // The entry-number range set in the settings limits only FiBu bookings.
                        // Other origins load with start 0 and count 0.
                        startErfNr = (herkunft == ImportHerkunft.Fibu) ? (uint)settings.FibuStartErfNr : 0;
                        countErfNr = (herkunft == ImportHerkunft.Fibu) ? settings.FibuCountErfNrs : 0;

                        OnStatusChanged(new StatusChangedEventArgs($"Lädt die {statusBereich} Buchungen für {wj.Beginndatum:dd.MM.yyyy} - {wj.Endedatum:dd.MM.yyyy} (Vorprogramm) ...", -2));
                        // Only the pure FiBu case loads deleted Access bookings and the previously
                        // imported, since deleted, bookings below.
                        bool hasDelBuchungen = buchungsart == Buchungsarten.Fibu && typ == BuchungBilanzTypen.Fibu;
                        var accessBuchungen = LoadAccessBuchungen(conPool.GetMand(settings.VbMandant.Nummer), mde.Nummer,
                            buchungsart, hasDelBuchungen, 0, false, startErfNr, countErfNr);

                        if (useCache)
                        {
                            var options = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(2, Environment.ProcessorCount)
                            };
                            OnStatusChanged(new StatusChangedEventArgs(
                                $"Komprimiert {statusBereich} Buchungen für {wj.Beginndatum:dd.MM.yyyy} - {wj.Endedatum:dd.MM.yyyy} ab ...", -2));
                            // Reads the text fields and optional fields of each booking in
                            // parallel and discards the values. Exceptions are swallowed per
                            // booking, so one failing read does not stop the loop.
                            Parallel.ForEach(accessBuchungen.Values, options, abuch =>
                            {
                                try
                                {
                                    _ = abuch.Text;
                                    _ = abuch.GText;
                                    if (abuch.HasBelegfeld1V7)
                                        _ = abuch.Belegfeld1V7;
                                    if (settings.LoadLauf)
                                        _ = abuch.DomLauf;
                                }
                                catch
                                {
                                }
                            });
                            GC.Collect();
                        }

                        // Nach allen UNIMPORTIERTEN Buchungen suchen,
                        // die wegen einer Änderung in Access
                        // die Kontonummer geändert haben (entfernt, hinzugefügt).
                        var vbBuchungenGueltig = psqlIds.GetVbGueltige(mde.Nummer, buchungsart);

                        OnStatusChanged(new StatusChangedEventArgs($"Lädt die {statusBereich} Buchungen für {wj.Beginndatum:dd.MM.yyyy} - {wj.Endedatum:dd.MM.yyyy} (vallalia.fibu/vallalia.abschluss) ...", -2));
                        if (!bilanzBuchungen.TryGetValue(typ, out var bilBuchungen))
                        {
                            // Existing balance bookings of this year and type, keyed by id. The
                            // later steps remove entries from this dictionary as they handle them.
                            bilBuchungen = LoadBuchungenBilanz<BuchungBilanzImport>(settings.PgMandant.Id, new[] { wj.Id }, DateTime.MinValue, DateTime.MinValue, typ, null, true, false);
                            bilanzBuchungen.Add(typ, bilBuchungen);
                        }
                        if (!accessSammelBuchungen.TryGetValue(buchungsart, out var bilSammelBuchungen))
                        {
                            // Outside the FiBu case no deleted bookings apply, so an empty
                            // dictionary stands in for them.
                            if (!hasDelBuchungen)
                                bilSammelBuchungen = new Dictionary<int, BuchungBilanzImport>();
                            else
                                bilSammelBuchungen = LoadDeletedBuchungenImported(settings.PgMandant.Id, wj.Id, typ, settings.VbMandant.Nummer, mde.Nummer, buchungsart);
                            accessSammelBuchungen.Add(buchungsart, bilSammelBuchungen);
                        }

                        //Markiert alle bereits gelöschten Buchungen
                        foreach (var psqlId in psqlIds.GetPsqlIdObjects(mde.Nummer, buchungsart))
                        {
                            // Entries marked Imported with a nonzero PsqlId that still exist here
                            // are queued as deletable. They are removed from bilBuchungen so later
                            // checks do not evaluate them again.
                            if (psqlId.PsqlId != 0 && psqlId.Status == PsqlIdStatus.Imported &&
                                bilBuchungen.TryGetValue(psqlId.PsqlId, out var bilBuchung))
                            {
                                bilBuchung.Import = import;
                                import.AddDeletable(bilBuchung, psqlId);
                                bilBuchungen.Remove(psqlId.PsqlId); //Nicht nochmal auswerten, status ist bereits markiert
                            }
                        }

                        OnStatusChanged(new StatusChangedEventArgs($"Gleicht die {statusBereich} Buchungen für {wj.Beginndatum:dd.MM.yyyy} - {wj.Endedatum:dd.MM.yyyy} ab ...", -2));
                        // Loads all account numbers referenced by the Access bookings in one batch
                        // before the per-booking checks: account, offset account and both
                        // collective accounts.
                        PreloadImportKonten(Pool, import.Settings,
                            accessBuchungen.Select(x => new[] { x.Value.KontoNr, x.Value.GKontoNr, x.Value.KontoSammelkontoNr, x.Value.GKontoSammelkontoNr }).SelectMany(x => x));

                        foreach (var accessBuchung in accessBuchungen.Values)
                        {
                            // Caching is turned off for each booking during its check, and its
                            // previous setting is put back afterwards.
                            var cacheOld = accessBuchung.CacheEnabled;
                            accessBuchung.CacheEnabled = false;
                            CheckImportable(conPool, accessBuchung, import, wjZr, typ, betragTyp, vbBuchungenGueltig, bilBuchungen, bilSammelBuchungen, accessBuchungen);
                            accessBuchung.CacheEnabled = cacheOld;
                        }

                        // Runs once all bookings of this origin have been checked, over the
                        // remaining balance bookings and the collected result.
                        CheckImportableGewinnverbuchung(import, betragTyp, bilBuchungen);
                        CheckImportableVerrechnungsbuchungen(import);

                        GC.Collect();
                    }
                }
            }
            finally
            {
                BeforeLoadBuchungswerte -= OnBeforeLoadBuchungswerte;
            }
            // This closing event is sent only when the loops complete. The early returns above
            // send none.
            OnStatusChanged(new StatusChangedEventArgs(null, -1));
            return import;
        }
    }
}
