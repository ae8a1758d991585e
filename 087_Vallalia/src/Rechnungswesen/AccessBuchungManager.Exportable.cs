/*
 * Compares and prepares postings between the PG Mandant, read through the manager classes and
 * Pool, and the VB Mandant, read through a VallaliaConnectionPool. Exportable is the main check.
 * It loads both Mandanten, rejects unsuitable ones, pairs each PG Wirtschaftsjahr with the VB
 * Zeitraeume via GetWirtschaftsjahre, and loads the psqlid records for those Zeitraeume. It then
 * compares each posting's change time with the time stored for it on the VB side.
 * LoadSettingsKonten caches account lists on the shared settings object and reloads the PG lists
 * only when they are stale. GetBuchungscode and GetKzHerkunft translate posting origins between
 * the two sides.
 */
using Vallalia.Anlag.Lib;
using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Stamm;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        /// <summary>
        /// Fills the account lists on settings, which needs settings.PgMandant and
        /// settings.VbMandant loaded. Each PG list is reloaded when it is missing or older than the
        /// last creation or change time reported for the Mandant. The VB lists are loaded only when
        /// null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ReadWriteDbAccess]
        public void LoadSettingsKonten(VallaliaConnectionPool conPool, ImportExportBaseSettings settings)
        {
            // Reset so the assignment inside the condition tells the later code whether the
            // timestamp was already fetched. If PgSachkonten is null, the || short-circuits,
            // loadDate stays null, and the load stamp has to query it again.
            DateTime? loadDate = null;
            if (settings.PgSachkonten == null || settings.PgSachkonten.KontenDate.IsOlder((loadDate = GetManager<SachkontenManager>().LoadMandantLastErstelltGeaendertAm(settings.PgMandant.Id)).Value, new KontenDatesTypes[] { KontenDatesTypes.Geladen, KontenDatesTypes.SachkontenZugeordnet }, null))
            {
                // A Mandant without Sachkonten gets them imported first, so the following load
                // returns a list.
                if (!GetManager<SachkontenManager>().ExistsSachkontenMandant(settings.PgMandant.Id))
                    GetManager<SachkontenManager>().ImportSachkontenMandant(settings.PgMandant.Id);

                settings.PgSachkonten = GetManager<SachkontenManager>().LoadSachkontenMandant(settings.PgMandant.Id);
                // The Geladen and SachkontenZugeordnet stamps are what IsOlder checks on the next
                // call to decide whether the cached list can be kept.
                settings.PgSachkonten.KontenDate[KontenDatesTypes.Geladen] = DateTime.Now;
                settings.PgSachkonten.KontenDate[KontenDatesTypes.SachkontenZugeordnet] = loadDate.HasValue ? loadDate.GetValueOrDefault() : GetManager<SachkontenManager>().LoadMandantLastErstelltGeaendertAm(settings.PgMandant.Id);
            }

            // Runs on every call, also when the cached Sachkonten list was kept, so the
            // Kontenzuordnungen are refreshed each time.
            GetManager<SachkontenManager>().LoadKontenzuordnungen(settings.PgSachkonten, false);

            // One reference day is used for both the Debitor and Kreditor loads, so both lists are
            // built against the same day.
            var loadDateBase = DateTime.Today;

            loadDate = null;
            if (settings.PgDebitoren == null || settings.PgDebitoren.KontenDate.IsOlder((loadDate = GetManager<PersonenkontenManager>().LoadMandantLastErstelltGeaendertAm(settings.PgMandant.Id, KontenTypen.Debitor)).Value, new KontenDatesTypes[] { KontenDatesTypes.Geladen, KontenDatesTypes.PersonenkontenZugeordnet }, null))
            {
                // The Fat list is cleared whenever the simple list is replaced, so it does not
                // stay alongside the newly loaded list.
                settings.PgDebitorenFat = null;
                settings.PgDebitoren = new PersonenkontoSimpleList(GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(settings.PgMandant.Id, KontenTypen.Debitor, loadDateBase).Values);
                settings.PgDebitoren.KontenDate[KontenDatesTypes.Geladen] = DateTime.Now;
                settings.PgDebitoren.KontenDate[KontenDatesTypes.PersonenkontenZugeordnet] = loadDate.HasValue ? loadDate.GetValueOrDefault() : GetManager<PersonenkontenManager>().LoadMandantLastErstelltGeaendertAm(settings.PgMandant.Id, KontenTypen.Debitor);
            }

            loadDate = null;
            if (settings.PgKreditoren == null || settings.PgKreditoren.KontenDate.IsOlder((loadDate = GetManager<PersonenkontenManager>().LoadMandantLastErstelltGeaendertAm(settings.PgMandant.Id, KontenTypen.Kreditor)).Value, new KontenDatesTypes[] { KontenDatesTypes.Geladen, KontenDatesTypes.PersonenkontenZugeordnet }, null))
            {
                settings.PgKreditorenFat = null;
                settings.PgKreditoren = new PersonenkontoSimpleList(GetManager<PersonenkontenManager>().LoadPersonenkontenSimpleMandant(settings.PgMandant.Id, KontenTypen.Kreditor, loadDateBase).Values);
                settings.PgKreditoren.KontenDate[KontenDatesTypes.Geladen] = DateTime.Now;
                settings.PgKreditoren.KontenDate[KontenDatesTypes.PersonenkontenZugeordnet] = loadDate.HasValue ? loadDate.GetValueOrDefault() : GetManager<PersonenkontenManager>().LoadMandantLastErstelltGeaendertAm(settings.PgMandant.Id, KontenTypen.Kreditor);
            }

            // Unlike the PG lists, the VB lists have no staleness check. Once set on settings they
            // are kept until something sets them back to null.
            if (settings.VbKonten == null)
                settings.VbKonten = LoadAccessKonten(conPool.GetMand(settings.VbMandant.Nummer, true), KontenTypen.Sachkonto);
            if (settings.VbDebitoren == null)
                settings.VbDebitoren = LoadAccessKonten(conPool.GetMand(settings.VbMandant.Nummer, true), KontenTypen.Debitor);
            if (settings.VbKreditoren == null)
                settings.VbKreditoren = LoadAccessKonten(conPool.GetMand(settings.VbMandant.Nummer, true), KontenTypen.Kreditor);
        }

        /// <summary>
        /// Yields (Wirtschaftsjahr, Zeitraum) pairs for the start year and up to vorjahre earlier
        /// years, newest first. As an iterator, the argument checks below run only when enumeration
        /// starts, not at the call.
        /// </summary>
        public static IEnumerable<KeyValuePair<Wirtschaftsjahr, Zeitraum>> GetWirtschaftsjahre(ImportExportBaseSettings settings, long wjIdStart, int vorjahre)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            if (settings.PgMandant == null)
                throw new InvalidOperationException("Der Postgre Mandant wurde noch nicht geladen.");
            if (!settings.PgMandant.WirtschaftsjahreLoaded)
                throw new InvalidOperationException("Die Wirtschaftsjahre des PG Mandanten wurden nicht geladen.");
            if (settings.VbMandant == null)
                throw new InvalidOperationException("Der VB Mandant wurde noch nicht geladen.");
            if (!settings.VbMandant.Rechnungswesen.ZeitraeumeGeladen)
                throw new InvalidOperationException("Die Zeiträume des VB Mandanten wurden nicht geladen.");

            Wirtschaftsjahr wj = null;
            // Runs vorjahre + 1 times at most. Each earlier year is found as the Wirtschaftsjahr
            // containing the day before the current year's Beginndatum. A gap between years
            // therefore ends the walk early.
            for (var i = 0; i <= vorjahre; i++)
            {
                if (i == 0)
                    wj = settings.PgMandant.FindWirtschaftsjahr(wjIdStart);
                else if ((wj = settings.PgMandant.FindWirtschaftsjahr(wj.Beginndatum.AddDays(-1))) == null)
                    break;

                // Also stops when wjIdStart itself is not found, in which case nothing is yielded.
                if (wj == null)
                    break;

                // Duplicates are filtered per Wirtschaftsjahr only. A Zeitraum that overlaps two
                // years can be yielded once for each of them.
                List<Zeitraum> zrs = new List<Zeitraum>();

                // The Zeitraum containing the first day of the year is looked up on its own,
                // because the month loop below starts one month after the begin month.
                Zeitraum zr = settings.VbMandant.Rechnungswesen.Wirtschaftsjahre.GetZeitraumByDate(wj.Beginndatum);
                if (zr != null && !zrs.Contains(zr))
                {
                    zrs.Add(zr);
                    yield return new KeyValuePair<Wirtschaftsjahr, Zeitraum>(wj, zr);
                }

                // Probes the first day of every following month up to Endedatum. For a year
                // starting on the 15th of month 4, the loop tests day 1 of month 5, 6, and so on.
                // Any extra Zeitraum that starts inside the year is found this way.
                DateTime dt = new DateTime(wj.Beginndatum.Year, wj.Beginndatum.Month, 1), dtEnde = wj.Endedatum;
                while ((dt = dt.AddMonths(1)) <= dtEnde)
                {
                    zr = settings.VbMandant.Rechnungswesen.Wirtschaftsjahre.GetZeitraumByDate(dt);
                    if (zr != null && !zrs.Contains(zr))
                    {
                        zrs.Add(zr);
                        yield return new KeyValuePair<Wirtschaftsjahr, Zeitraum>(wj, zr);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the psqlid records for every VB Zeitraum covered by the selected year and its
        /// Vorjahre. The numbers are passed in the order GetWirtschaftsjahre yields them.
        /// </summary>
        [ReadWriteDbAccess]
        private static PsqlIdObjects LoadPsqlIds(VallaliaConnectionPool conPool, ImportExportBaseSettings settings)
        {
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // Copying into a list runs the whole enumeration, and with it the precondition checks,
            // before any Zeitraum number is collected.
            var wjZrs = new List<KeyValuePair<Wirtschaftsjahr, Zeitraum>>(GetWirtschaftsjahre(settings, settings.WirtschaftsjahrId, (int)settings.Vorjahre));
            List<uint> zrNrs = new List<uint>();
            foreach (var wjZr in wjZrs)
                zrNrs.Add(wjZr.Value.Nummer);
            return PsqlIdObjectManager.LoadPsqlIds(conPool.GetMand(settings.VbMandant.Nummer, true), zrNrs);
        }

        /// <summary>
        /// Copies the current erfassung value from the psqlid table onto both the AccessBuchung
        /// (ErfNr) and its PsqlIdObject (Erfassung).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ReLoadPsqlIdsErfNrs(VallaliaDbConnection mand, IEnumerable<KeyValuePair<AccessBuchung, PsqlIdObject>> psqlObjects)
        {
            if (mand == null)
                throw new ArgumentNullException(nameof(mand));
            if (psqlObjects == null)
                throw new ArgumentNullException(nameof(psqlObjects));

            Dictionary<long, KeyValuePair<AccessBuchung, PsqlIdObject>> dict = new Dictionary<long, KeyValuePair<AccessBuchung, PsqlIdObject>>();
            foreach (var psqlObject in psqlObjects)
            {
                // Objects with Id 0 are not looked up. Two pairs with the same non-zero Id make
                // Dictionary.Add throw ArgumentException.
                if (psqlObject.Value.Id != 0)
                    dict.Add(psqlObject.Value.Id, psqlObject);
            }

            // Returning early avoids issuing a query with an empty IN list.
            if (dict.Count == 0)
                return;

            // The keys are long values joined into the IN list, so the query text holds only
            // numbers.
            using (var r = VallaliaDataConnector.ExecuteReader(mand, "SELECT [id], erfassung FROM psqlid WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(dict.Keys) + ")"))
            {
                while (r.Read())
                {
                    var psqlId = VallaliaSQLValues.GetLong(r, 0);
                    var erfNr = VallaliaSQLValues.GetInt(r, 1);

                    KeyValuePair<AccessBuchung, PsqlIdObject> value;
                    // Rows whose id is not in the dictionary are ignored, and pairs without a row
                    // keep their old values.
                    if (dict.TryGetValue(psqlId, out value))
                    {
                        value.Key.ErfNr = erfNr;
                        value.Value.Erfassung = erfNr;
                    }
                }
            }
        }
        /// <summary>
        /// Maps an Access posting to its Buchungscode. The Gewinnverbuchung flag is checked before
        /// KzHerkunft and wins over it. Any origin not listed yields Unbekannt.
        /// </summary>
        private static Buchungscodes GetBuchungscode(AccessBuchung ab)
        {
            if (ab.IsGewinnverbuchung)
                return Buchungscodes.Gewinnvortrag;

            switch (ab.KzHerkunft)
            {
                case AccessKzHerkunft.Uebertragung: return Buchungscodes.Uebertrag;
                case AccessKzHerkunft.UstVoranmeldung: return Buchungscodes.UStVoranmeldung;
                case AccessKzHerkunft.Abschluss: return Buchungscodes.Abschluss;
                case AccessKzHerkunft.KorrAbstimme: return Buchungscodes.KorrAbstimmen;
                case AccessKzHerkunft.Abstimmung: return Buchungscodes.Abstimmen;
                case AccessKzHerkunft.Fibu: return Buchungscodes.Fibu;
                case AccessKzHerkunft.Zahlungen: return Buchungscodes.Zahlungen;
                case AccessKzHerkunft.Sonstiges: return Buchungscodes.Sonstiges;
                case AccessKzHerkunft.FestwertManuell: return Buchungscodes.FestwertManuell;
                case AccessKzHerkunft.FestwertInventur: return Buchungscodes.FestwertInventur;
                case AccessKzHerkunft.BilMoG: return Buchungscodes.BilMoG;
                case AccessKzHerkunft.EroeffnungsbilanzFibu: return Buchungscodes.Eroeffnungsbilanz;
                case AccessKzHerkunft.Jahresende: return Buchungscodes.Jahresende;
                case AccessKzHerkunft.AfaBuchung: return Buchungscodes.Afa;
                case AccessKzHerkunft.AfaBuchungEStG: return Buchungscodes.EStGAfa;
                case AccessKzHerkunft.GWGSammelpostenAfa: return Buchungscodes.GWGSammelpostenAfa;
                default: return Buchungscodes.Unbekannt;
            }
        }

        /// <summary>
        /// Reverse of GetBuchungscode. Gewinnvortrag maps to the Gewinnverbuchung origin, the one
        /// case GetBuchungscode reads from a flag rather than from KzHerkunft. Unbekannt and
        /// unlisted codes give None.
        /// </summary>
        private static int GetKzHerkunft(Buchungscodes code)
        {
            switch (code)
            {
                case Buchungscodes.UStVoranmeldung: return AccessKzHerkunft.UstVoranmeldung;
                case Buchungscodes.Eroeffnungsbilanz: return AccessKzHerkunft.EroeffnungsbilanzFibu;
                case Buchungscodes.BilMoG: return AccessKzHerkunft.BilMoG;
                case Buchungscodes.Uebertrag: return AccessKzHerkunft.Uebertragung;
                case Buchungscodes.Gewinnvortrag: return AccessKzHerkunft.Gewinnverbuchung;
                case Buchungscodes.Abschluss: return AccessKzHerkunft.Abschluss;
                case Buchungscodes.KorrAbstimmen: return AccessKzHerkunft.KorrAbstimme;
                case Buchungscodes.Abstimmen: return AccessKzHerkunft.Abstimmung;
                case Buchungscodes.Fibu: return AccessKzHerkunft.Fibu;
                case Buchungscodes.Zahlungen: return AccessKzHerkunft.Zahlungen;
                case Buchungscodes.Sonstiges: return AccessKzHerkunft.Sonstiges;
                case Buchungscodes.FestwertManuell: return AccessKzHerkunft.FestwertManuell;
                case Buchungscodes.FestwertInventur: return AccessKzHerkunft.FestwertInventur;
                case Buchungscodes.Afa: return AccessKzHerkunft.AfaBuchung;
                case Buchungscodes.EStGAfa: return AccessKzHerkunft.AfaBuchungEStG;
                case Buchungscodes.Jahresende: return AccessKzHerkunft.Jahresende;
                case Buchungscodes.GWGSammelpostenAfa: return AccessKzHerkunft.GWGSammelpostenAfa;
                default: return AccessKzHerkunft.None;
            }
        }

        /// <summary>
        /// A Mandant takes part unless it is a Gesellschafter or its selected Wirtschaftsjahr uses
        /// a Kontenplan of type WJahr. An unknown Wirtschaftsjahr or one without a Kontenplan
        /// counts as usable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsImportExportMandant(AccessBuchungManager.ImportExportBaseSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            if (settings.PgMandant == null)
                throw new ArgumentException("PG Mandant ist noch nicht geladen.", nameof(settings));

            if (settings.PgMandant.IsGesellschafter)
                return false;

            var wj = settings.PgMandant.FindWirtschaftsjahr(settings.WirtschaftsjahrId);
            if (wj != null && wj.Kontenplan != null)
            {
                if (wj.Kontenplan.Typ == KontenplanTypen.WJahr)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// is43 depends only on the Mandant being Rechnungskreis2. isBilMog comes from the Zeitraum
        /// only for Rechnungskreis1 and stays false otherwise, so both can be false but never both
        /// true.
        /// </summary>
        public static void IsBilMogAccess(Vallalia.Stamm.Mandant mandant, Zeitraum zeitraum, out bool isBilMog, out bool is43)
        {
            if (mandant == null)
                throw new ArgumentNullException(nameof(mandant));
            if (zeitraum == null)
                throw new ArgumentNullException(nameof(zeitraum));

            isBilMog = false;
            is43 = mandant.Rechnungswesen.Abschluss == Vallalia.Stamm.MandantAbschluss.Rechnungskreis2;

            if (mandant.Rechnungswesen.Abschluss == Vallalia.Stamm.MandantAbschluss.Rechnungskreis1)
                isBilMog = zeitraum.BilMoG;
        }

        /// <summary>
        /// True when the office licence on the given drive holds either of the two keys. A null or
        /// empty drive is rejected before any licence lookup.
        /// </summary>
        public static bool IsActive(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));

            return VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.ABSCHLUSSpro) || VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.Fibu3);
        }

        /// <summary>
        /// Groups the PG Mandant's depreciation postings by BilanzBuchungId. Postings with
        /// BilanzBuchungId 0 are left out. T must be exactly AfaBuchung or AfaBuchungEStG, because
        /// the check compares types for equality, so a derived type throws.
        /// </summary>
        public Dictionary<long, List<T>> LoadAfaBuchungen<T>(ImportExportBaseSettings settings) where T : class
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            Type type = typeof(T);
            var buchungen = new Dictionary<long, List<T>>();

            if (type == typeof(AfaBuchung))
            {
                using (AfaAfaBuchungManager manager = new AfaAfaBuchungManager(Pool))
                {
                    foreach (AfaBuchung ab in manager.LoadBuchungen<AfaBuchung>(settings.PgMandantId))
                    {
                        if (ab.BilanzBuchungId != 0)
                        {
                            List<T> list;
                            if (!buchungen.TryGetValue(ab.BilanzBuchungId, out list))
                            {
                                list = new List<T>();
                                buchungen.Add(ab.BilanzBuchungId, list);
                            }
                            // The cast goes through object because the compiler cannot convert
                            // AfaBuchung to an unconstrained T directly. It cannot fail here,
                            // since T was checked to equal AfaBuchung.
                            list.Add((T)(object)ab);
                        }
                    }
                }
            }
            else if (type == typeof(AfaBuchungEStG))
            {
                using (Vallalia.Anlag.Lib.AfaAfaBuchungEstManager manager = new Vallalia.Anlag.Lib.AfaAfaBuchungEstManager(Pool))
                {
                    foreach (AfaBuchungEStG ab in manager.LoadBuchungen<AfaBuchungEStG>(settings.PgMandantId))
                    {
                        if (ab.BilanzBuchungId != 0)
                        {
                            List<T> list;
                            if (!buchungen.TryGetValue(ab.BilanzBuchungId, out list))
                            {
                                list = new List<T>();
                                buchungen.Add(ab.BilanzBuchungId, list);
                            }
                            list.Add((T)(object)ab);
                        }
                    }
                }
            }
            else
                throw new ArgumentException("Generic Angabe darf nur AfaBuchung oder AfaBuchungEStG sein.");

            return buchungen;
        }

        /// <summary>
        /// A year/period pair is usable only when the Fibu mask is off, the Fibu-active checker
        /// reports inactive for today, and the Wirtschaftsjahr and Zeitraum start and end on the
        /// same dates. The lock flag for the Buchungsart then decides. Any other Buchungsart is
        /// unusable.
        /// </summary>
        private bool UseableExportWj(Buchungsarten buchungsart, KeyValuePair<Wirtschaftsjahr, Zeitraum> wjZr)
        {
            if (wjZr.Key.FibuMaskeAktiv)
                return false;
            if (VallaliaFibuAktivChecker.IsActive(Pool, wjZr.Key.MandantId, DateTime.Today))
                return false;
            if (wjZr.Key.Beginndatum.Date != wjZr.Value.Beginn.Date || wjZr.Key.Endedatum.Date != wjZr.Value.Ende.Date)
                return false;

            switch (buchungsart)
            {
                case Buchungsarten.Fibu: return !wjZr.Value.SperrKzFibu;
                case Buchungsarten.Bilanz:
                case Buchungsarten.Festwertbilanz:
                case Buchungsarten.BilMoG: return !wjZr.Value.SperrKzBilanz;
            }

            return false;
        }

        /// <summary>
        /// Opens a connection pool for Laufwerk just for this check and disposes it afterwards.
        /// </summary>
        public bool Exportable(ExportSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            using (VallaliaConnectionPool conPool = new VallaliaConnectionPool(Laufwerk))
                return Exportable(conPool, settings);
        }

        /// <summary>
        /// Returns true as soon as one difference is found between the PG postings and the psqlid
        /// records, and false when no usable pair shows one. Loading errors and unsuitable
        /// Mandanten also give false.
        /// </summary>
        public bool Exportable(VallaliaConnectionPool conPool, ExportSettings settings)
        {
            if (conPool == null)
                throw new ArgumentNullException(nameof(conPool));
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            if (LoadSettingsMandanten(conPool, settings) != ImportErrors.None)
                return false;
            if (!IsImportExportMandant(settings))
                return false;

            // The pairs and psqlid records are loaded once and shared by all pairs and all
            // Herkunft flags.
            var wjZrs = new List<KeyValuePair<Wirtschaftsjahr, Zeitraum>>(GetWirtschaftsjahre(settings, settings.WirtschaftsjahrId, (int)settings.Vorjahre));
            var psqlIdsObjects = LoadPsqlIds(conPool, settings);

            foreach (var wjZr in wjZrs)
            {
                // Every flag set in settings.Herkunft is checked on its own for each year/period
                // pair.
                foreach (ExportHerkunft herkunft in Enum.GetValues(typeof(ExportHerkunft)))
                {
                    if (herkunft == ExportHerkunft.None)
                        continue;
                    if ((settings.Herkunft & herkunft) == 0)
                        continue;

                    Buchungsarten buchungsart = Buchungsarten.None;
                    BuchungBilanzTypen buchungenTyp = BuchungBilanzTypen.Bilanz;
                    string kzEb = null;
                    BuchungswertKennzeichen buchungswertKz = BuchungswertKennzeichen.None;

                    // Pairs for which no export data can be derived for this Herkunft are skipped,
                    // not treated as differences.
                    if (!GetExportHerkunftsDatas(settings, herkunft, wjZr, out buchungenTyp, out buchungswertKz, out buchungsart, out kzEb))
                        continue;
                    if (!UseableExportWj(buchungsart, wjZr))
                        continue;

                    // Fibu and Festwert postings are loaded together, so a psqlid record of either
                    // kind finds its posting.
                    var buchungswertKzs = new BuchungswertKennzeichen[] { buchungswertKz };
                    if (buchungswertKz == BuchungswertKennzeichen.Fibu || buchungswertKz == BuchungswertKennzeichen.Festwert)
                        buchungswertKzs = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Fibu, BuchungswertKennzeichen.Festwert };

                    // The dictionary is keyed by the same id stored as PsqlId, which lets the loop
                    // below match records to postings.
                    var buchungen = LoadExportableCheckBuchungen(settings.PgMandant.Id, wjZr, buchungenTyp, buchungswertKzs);
                    foreach (PsqlIdObject psqlIdObj in psqlIdsObjects.GetPsqlIdObjects(wjZr.Value.Nummer, buchungsart))
                    {
                        if (psqlIdObj.PsqlId == 0)
                            continue;

                        BuchungBilanzBase bb;
                        if (!buchungen.TryGetValue(psqlIdObj.PsqlId, out bb))
                            continue;

                        // Matched postings are removed, so whatever is left after the loops has no
                        // psqlid record.
                        buchungen.Remove(psqlIdObj.PsqlId);

                        // A record with an Erfassung whose posting is now deleted counts as a
                        // difference at once.
                        if (psqlIdObj.Erfassung != 0)
                        {
                            if (bb.Geloescht)
                                return true;
                        }

                        // The later of the change and creation times is what the recorded
                        // PsqlDatum must have caught up with.
                        DateTime dt = bb.GeaendertAm > bb.ErstelltAm ? bb.GeaendertAm : bb.ErstelltAm;
                        // Deleted postings without an Erfassung are not compared.
                        if (psqlIdObj.Erfassung != 0 || bb.Geloescht == false)
                        {
                            // One minute of tolerance. With PsqlDatum at 10:00:30 and a change at
                            // 10:01:00, 10:00:00 is not earlier, so there is no difference. A
                            // change at 10:02:00 gives 10:01:00, which is later, so it is a
                            // difference.
                            if (psqlIdObj.PsqlDatum < dt.AddMinutes(-1.0))
                                return true;
                        }
                    }

                    // PsqlIds der Bilanzbuchungen zu BilMoG-Buchungen entfernen
                    if (buchungsart == Buchungsarten.BilMoG)
                    {
                        // Only removal happens here. There is no timestamp or deletion check for
                        // these Bilanz records.
                        foreach (PsqlIdObject psqlIdObj in psqlIdsObjects.GetPsqlIdObjects(wjZr.Value.Nummer, Buchungsarten.Bilanz))
                        {
                            if (psqlIdObj.PsqlId == 0)
                                continue;

                            BuchungBilanzBase bb;
                            if (!buchungen.TryGetValue(psqlIdObj.PsqlId, out bb))
                                continue;

                            buchungen.Remove(psqlIdObj.PsqlId);
                        }
                    }

                    // Übrig gebliebene nicht gelöschte Buchungen bedeuten eine Differenz
                    foreach (var bb in buchungen.Values)
                    {
                        // Deleted postings without a record need nothing exported, so only a
                        // remaining live posting signals a difference.
                        if (bb.Geloescht)
                            continue;

                        return true;
                    }
                }
            }

            // Reached only when no pair and Herkunft produced a difference.
            return false;
        }

        /// <summary>
        /// Refuses an export object that already carries an abort error before opening any
        /// connection. Otherwise it opens a pool for Laufwerk, passes it to the pool overload, and
        /// disposes it afterwards.
        /// </summary>
        public void Export(ExportDatas export)
        {
            if (export == null)
                throw new ArgumentNullException(nameof(export));
            if (export.ErrorAbort != ImportExportErrors.None)
                throw new ArgumentException("Das übergebene Exportobjekt beinhaltet einen Abbruchfehler.", nameof(export));

            using (VallaliaConnectionPool conPool = new VallaliaConnectionPool(Laufwerk))
                Export(conPool, export);
        }
    }
}
