/*
 * Supplies the online variant of the cash book manager: the load, save and delete hooks of
 * KasseBaseManagement are forwarded to a FibuClientService, and files become documents through a
 * DocumentClient. Accounts, tax keys, charts of accounts and cost centres/cost objects are kept in
 * per-instance dictionaries, so repeated lookups by id skip the service call. The Reload*
 * overrides drop the matching cached accounts before the base class reloads its own lists. For
 * text modules, a booking or report movement has its cash account, counter account and cost
 * assignments resolved through these caches and wrapped. A shared routine then parses a module by
 * search name, shows the selection dialog or parses a preset module; the two import methods throw
 * NotSupportedException.
 */
using Vallalia.Data.Online.WebDocument;
using Vallalia.Kanzlei;
using Vallalia.Kasse.UI.Dialoge;
using Vallalia.Lizenzen;
using Vallalia.Rechnungswesen.KassenBuch;
using DrariRia;
using DrariRia.UI.Views.Starters;
using Vallalia.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Implementierung für Kassenbuch-online
    /// </summary>
    internal class KasseManagement : KasseBaseManagement
    {
        #region Felder und Eigenschaften

        /// <summary>
        /// Backend for all accounting data; set once in the constructor and never null afterwards.
        /// </summary>
        private FibuClientService fibuService;
        /// <summary>
        /// Creates documents from file bytes and streams document content back; also checked for
        /// null at construction.
        /// </summary>
        private DocumentClient documentService;

        // spezieller Dictionary-Cache
        private readonly Dictionary<long, Konto> checkLoadedKonten;
        /// <summary>
        /// Tax keys by id, filled only by CheckLoadSteuerschluessel; no method here removes
        /// entries, so a key stays cached for the life of the instance.
        /// </summary>
        private readonly Dictionary<long, Steuerschluessel> checkLoadedSteuerschluessel;
        /// <summary>
        /// Charts of accounts by id; access goes through LoadKontenplan, which locks on this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<long, Kontenplan> cachedKontenplan;

        /// <summary>
        /// Null until the first booking or movement with a cost centre id &gt; 0 needs it, then
        /// filled with the whole list in one call; it is never reset here, so later changes on the
        /// server are not seen by this instance.
        /// </summary>
        private Dictionary<long, Kostenstelle> cachedKostenstellen;
        /// <summary>
        /// Same lazy pattern as the cost-centre cache, but filled by the GetKostenstellenTraeger
        /// call with true.
        /// </summary>
        private Dictionary<long, Kostenstelle> cachedKostentraeger;

        private long KontenplanNr
        {
            // Yields 0 when the fiscal year has no chart of accounts loaded; Wirtschaftsjahr
            // itself must be set or this throws.
            get { return this.Wirtschaftsjahr.Kontenplan != null ? this.Wirtschaftsjahr.Kontenplan.Nummer : 0; }
        }

        #endregion




        #region construction

        /// <summary>
        /// The base class receives DateTime.MinValue as its date argument; the two cost
        /// dictionaries are left null here and created on demand.
        /// </summary>
        internal KasseManagement(FibuClientService fibuService, DocumentClient documentService, Mandant mandant, IEnumerable<Wirtschaftsjahr> wirtschaftsjahre, int? datevberater, int? datevmandant)
            : base(mandant, wirtschaftsjahre, DateTime.MinValue, datevberater, datevmandant)
        {
            // These checks run after the base constructor, so base initialisation has already
            // happened when one of them throws.
            if (fibuService == null) throw new ArgumentNullException("fibuService");
            if (documentService == null) throw new ArgumentNullException("documentService");
            this.checkLoadedKonten = new Dictionary<long, Konto>();
            this.checkLoadedSteuerschluessel = new Dictionary<long, Steuerschluessel>();
            this.cachedKontenplan = new Dictionary<long, Kontenplan>();
            this.fibuService = fibuService;
            this.documentService = documentService;
        }

        #endregion




        #region asynchrone Methoden

        /// <summary>
        /// Returns the requested accounts keyed by their Id, serving cache hits first and fetching
        /// only the misses. Example: ids {5, 7, 5} with 7 cached: the backward loop moves 7 into
        /// the result and removes it, leaving {5, 5} for one LoadKonten call; the loaded accounts
        /// go into both the result and the cache. Ids the service does not return are simply absent
        /// from the result.
        /// </summary>
        public override Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds, bool reload)
        {
            // Null throws ArgumentNullException and an empty sequence throws ArgumentException, so
            // the service is never called with no ids.
            if (kontenIds == null) throw new ArgumentNullException("kontenIds");
            var idliste = new List<long>(kontenIds ?? new long[0]);
            if (idliste.Count == 0) throw new ArgumentException("Leere Auflistung übergeben.", "kontenIds");
            // A reload evicts only the requested ids, forcing a fresh fetch for them; other cached
            // accounts stay.
            if (reload)
            {
                foreach (var kontoid in kontenIds)
                {
                    this.checkLoadedKonten.Remove(kontoid);
                }
            }
            var dict = new Dictionary<long, Konto>();
            // Iterating from the end lets RemoveAt(i) shift only indexes that were already
            // visited.
            for (var i = idliste.Count - 1; i >= 0; i--)
            {
                Konto konto;
                if (this.checkLoadedKonten.TryGetValue(idliste[i], out konto))
                {
                    // The result key is the account's own Id, and the ContainsKey guard keeps
                    // duplicate requested ids from making Add throw.
                    if (!dict.ContainsKey(konto.Id)) dict.Add(konto.Id, konto);
                    idliste.RemoveAt(i);
                }
            }
            if (idliste.Count > 0)
            {
                // The client id comes from the fiscal year, falling back to 0 when none is set.
                foreach (var konto in this.fibuService.LoadKonten(this.Wirtschaftsjahr?.MandantId ?? 0, idliste, true).Values)
                {
                    if (!dict.ContainsKey(konto.Id)) dict.Add(konto.Id, konto);
                    // Guarded Add so an id that reached the cache in the meantime does not throw.
                    if (!this.checkLoadedKonten.ContainsKey(konto.Id)) this.checkLoadedKonten.Add(konto.Id, konto);
                }
            }
            return dict;
        }

        /// <summary>
        /// Evicts only Sachkonto entries from the account cache, then lets the base class reload
        /// its ledger account list.
        /// </summary>
        public override void ReloadSachkonten()
        {
            if (this.checkLoadedKonten.Count > 0)
            {
                // ToArray takes a snapshot, because removing from the dictionary while enumerating
                // its Values would throw InvalidOperationException.
                foreach (var konto in this.checkLoadedKonten.Values.ToArray())
                {
                    if (konto is Sachkonto) checkLoadedKonten.Remove(konto.Id);
                }
            }
            base.ReloadSachkonten();
        }

        /// <summary>
        /// Evicts only person accounts of type Debitor; creditors and ledger accounts stay cached.
        /// </summary>
        public override void ReloadDebitoren()
        {
            if (this.checkLoadedKonten.Count > 0)
            {
                foreach (var konto in this.checkLoadedKonten.Values.ToArray())
                {
                    var k = konto as Personenkonto;
                    if (k != null && k.Typ == KontenTypen.Debitor) checkLoadedKonten.Remove(konto.Id);
                }
            }
            base.ReloadDebitoren();
        }

        /// <summary>
        /// Mirror of ReloadDebitoren for person accounts of type Kreditor.
        /// </summary>
        public override void ReloadKreditoren()
        {
            if (this.checkLoadedKonten.Count > 0)
            {
                foreach (var konto in this.checkLoadedKonten.Values.ToArray())
                {
                    var k = konto as Personenkonto;
                    if (k != null && k.Typ == KontenTypen.Kreditor) checkLoadedKonten.Remove(konto.Id);
                }
            }
            base.ReloadKreditoren();
        }

        /// <summary>
        /// Same cache-first pattern as CheckLoadKonten, without a reload switch; the service call
        /// takes only the missing ids, with no client id.
        /// </summary>
        public override Dictionary<long, Steuerschluessel> CheckLoadSteuerschluessel(IEnumerable<long> stsIds)
        {
            if (stsIds == null) throw new ArgumentNullException("stsIds");
            var idliste = new List<long>(stsIds ?? new long[0]);
            if (idliste.Count == 0) throw new ArgumentException("Leere Auflistung übergeben.", "stsIds");
            var dict = new Dictionary<long, Steuerschluessel>();
            for (var i = idliste.Count - 1; i >= 0; i--)
            {
                Steuerschluessel sts;
                if (this.checkLoadedSteuerschluessel.TryGetValue(idliste[i], out sts))
                {
                    if (!dict.ContainsKey(sts.Id)) dict.Add(sts.Id, sts);
                    idliste.RemoveAt(i);
                }
            }
            if (idliste.Count > 0)
            {
                // The result is keyed by each tax key's own Id; an id the service does not return
                // is missing from the result.
                foreach (var sts in this.fibuService.LoadSteuerschluessel(idliste).Values)
                {
                    if (!dict.ContainsKey(sts.Id)) dict.Add(sts.Id, sts);
                    if (!this.checkLoadedSteuerschluessel.ContainsKey(sts.Id))
                        this.checkLoadedSteuerschluessel.Add(sts.Id, sts);
                }
            }
            return dict;
        }

        #endregion




        #region Datenzugriff-Methoden

        /// <summary>
        /// Marks this manager as the online variant; OfflineLaufwerk below returns null
        /// accordingly.
        /// </summary>
        public override bool OnlineKasse { get { return true; } }

        public override string OfflineLaufwerk { get { return null; } }

        protected override Dictionary<long, SachkontoSimple> LoadSachkonten()
        {
            // Uses KontenplanNr (0 without a chart of accounts) and the fiscal year's end date as
            // reference date; Mandant and Wirtschaftsjahr must be set.
            return this.fibuService.LoadMandantSachkontenSimple(this.Mandant.Id, this.KontenplanNr, this.Wirtschaftsjahr.Endedatum);
        }
        protected override Dictionary<long, PersonenkontoSimple> LoadDebitoren()
        {
            // Debtors and creditors come from the same service call, differing only in the
            // KontenTypen value.
            return this.fibuService.LoadMandantPersonenkontenSimple(this.Mandant.Id, KontenTypen.Debitor, this.Wirtschaftsjahr.Endedatum);
        }
        protected override Dictionary<long, PersonenkontoSimple> LoadKreditoren()
        {
            return this.fibuService.LoadMandantPersonenkontenSimple(this.Mandant.Id, KontenTypen.Kreditor, this.Wirtschaftsjahr.Endedatum);
        }
        protected override Dictionary<long, Steuerschluessel> LoadSteuerschluesselById()
        {
            // ToDictionary throws ArgumentException if the service returns two tax keys with the
            // same Id.
            return this.fibuService.GetSteuerschluessels(ArchivKennzeichnen.Vallalia).ToDictionary(x => x.Id, x => x);
        }
        protected override void LoadKostenstellenTraegerNrBez(out Dictionary<long, KeyValuePair<long, string>> kostenstellen,
            out Dictionary<long, KeyValuePair<long, string>> kostentraeger)
        {
            // The service fills both out dictionaries directly; nothing is cached here.
            this.fibuService.LoadMandantKostenstellenTraegerNrBez(this.Mandant.Id, out kostenstellen, out kostentraeger);
        }


        //kassebase

        protected override Kasse LoadKasseEinstellungen(long mandantId, long kontoId)
        {
            // From here on, the base class persistence hooks for cash settings, period data,
            // bookings, reports and report movements map one to one onto FibuClientService calls
            // with unchanged arguments, without caching or validation in between.
            return this.fibuService.LoadKasseEinstellungen(mandantId, kontoId);
        }
        protected override Kasse SaveKasseEinstellungen(Kasse einstellungen)
        {
            return this.fibuService.SaveKasseEinstellungen(einstellungen);
        }
        protected override KassenZeitraumdaten LoadKasseZeitraumdaten(long mandantId, long kontoId, long wjId)
        {
            return this.fibuService.LoadKasseZeitraumdaten(mandantId, kontoId, wjId);
        }
        protected override KassenZeitraumdaten SaveKasseZeitraumdaten(KassenZeitraumdaten zrdata)
        {
            return this.fibuService.SaveKasseZeitraumdaten(zrdata);
        }
        protected override List<KassenBuchung> LoadKasseBuchungen(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            return this.fibuService.LoadKasseBuchungen(mandantId, kontoId, vonDatum, bisDatum);
        }
        protected override List<KassenBuchung> LoadKassebuchungenEx(long mandantId, long kontoId, string fuerTage)
        {
            // The fuerTage string is passed through as is; its format is defined by the service.
            return this.fibuService.LoadKasseBuchungenEx(mandantId, kontoId, fuerTage);
        }
        protected override List<KassenBuchung> SaveKasseBuchungen(List<KassenBuchung> buchungen)
        {
            return this.fibuService.SaveKasseBuchungen(buchungen);
        }
        protected override void DeleteKasseBuchungen(List<KassenBuchung> buchungen)
        {
            this.fibuService.DeleteKasseBuchungen(buchungen);
        }
        protected override DateTime GetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu)
        {
            return this.fibuService.GetKasseEndgueltigFibuBis(mandantId, kontoId, wjId, inFibu);
        }
        protected override Decimal[] GetKasseEinnahmenAusgaben(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            return this.fibuService.GetKasseEinnahmenAusgaben(mandantId, kontoId, vonDatum, bisDatum);
        }
        protected override Int32 GetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, DateTime datum)
        {
            return this.fibuService.GetKasseLetzteBelegnummer(mandantId, wirtschaftsjahrId, kontoId, datum);
        }
        protected override DateTime GetKasseLetztesBuchungsdatum(long mandantId, long kontoId, DateTime datum, bool geloeschte)
        {
            return this.fibuService.GetKasseLetztesBuchungsdatum(mandantId, kontoId, datum, geloeschte);
        }
        protected override void UpdateBelegnummern(long mandantId, long kontoId, DateTime bisDatum, long belegNr, int wert)
        {
            this.fibuService.UpdateBelegnummern(mandantId, kontoId, bisDatum, belegNr, wert);
        }
        protected override Dictionary<DateTime, int> GetKasseBebuchteTage(long mandantId, long kontoId, long wjId)
        {
            return this.fibuService.GetKasseBebuchteTage(mandantId, kontoId, wjId);
        }
        protected override Dictionary<DateTime, KassenBericht> LoadKassenBerichte(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            return this.fibuService.LoadKassenBerichte(mandantId, kontoId, vonDatum, bisDatum);
        }
        protected override List<KassenBericht> SaveKassenberichte(List<KassenBericht> kassenberichte)
        {
            return this.fibuService.SaveKassenBerichte(kassenberichte);
        }
        protected override void DeleteKassenberichte(List<KassenBericht> kassenberichte)
        {
            this.fibuService.DeleteKassenberichte(kassenberichte);
        }
        protected override List<KassenBerichtBewegung> LoadKassenBerichtBewegungen(long mandantId, long kassenberichtId)
        {
            return this.fibuService.LoadKassenBerichtBewegungen(mandantId, kassenberichtId);
        }
        protected override List<KassenBerichtBewegung> SaveKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen)
        {
            return this.fibuService.SaveKassenBerichtBewegungen(mandantId, bewegungen);
        }
        protected override void DeleteKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen)
        {
            this.fibuService.DeleteKassenBerichtBewegungen(mandantId, bewegungen);
        }

        protected override string GetKasseLizenznehmer(long mandantId)
        {
            // The license holder name is read per client id on every call.
            return this.fibuService.GetLizenznehmer(mandantId);
        }
        protected override int GetKassePrivilege(long mandantId)
        {
            return this.fibuService.GetKassePrivilege(mandantId);
        }

        protected override Kanzlei.DokBase CreateDokument(string fileName, DokumentHerkunft dokumentHerkunft, long mandantId, long wirtschaftsjahrId, string bezeichnung, bool readOnly)
        {
            // Reads the whole file into memory and stores it under its name without directory, a
            // new Guid and its last write time; a missing file makes FileInfo/File.ReadAllBytes
            // throw before the service is called. AddFileToKasseBuchung differs: full path,
            // Guid.Empty and the earlier of two timestamps.
            return this.documentService.CreateDokumentForMandant(mandantId, wirtschaftsjahrId,
                Path.GetFileName(fileName), Guid.NewGuid(), new FileInfo(fileName).LastWriteTime,
                dokumentHerkunft, bezeichnung, readOnly, File.ReadAllBytes(fileName));
        }

        protected override bool CheckLicenceNewKassenkonto(long mandantId, out int? licenseCheckResult)
        {
            // The service enum is cast to int for the out value even on success; only
            // LicenseCheckResult.Ok returns true.
            var result = this.fibuService.CheckLicenceNewKassenkonto(mandantId);
            licenseCheckResult = (int)result;
            return result == LicenseCheckResult.Ok;
        }


        public override List<KassenBuchung> LoadKasseBuchungHistory(long mandantId, long buchungId)
        {
            // History lists come straight from the service for the given booking or report id.
            return this.fibuService.LoadKasseBuchungHistory(mandantId, buchungId);
        }

        public override List<KassenBericht> LoadKassenBerichtHistory(long mandantId, long kassenberichtId)
        {
            return this.fibuService.LoadKassenBerichtHistory(mandantId, kassenberichtId);
        }

        public override List<KeyValuePair<DateTime, string>> LoadKasseBuchungstexte(long mandantId, long kontoId, DateTime bisDatum, int limit)
        {
            return this.fibuService.LoadKasseBuchungstexte(mandantId, kontoId, bisDatum, limit);
        }


        public override bool ShowMandantSachkontenDialog()
        {
            // Without a client no dialog is shown; the main form's handle is wrapped as owner, so
            // HauptForm must exist.
            if (this.Mandant == null) return false;
            return KontoDialogStarter.ShowMandantSachkontenDialog(new Vallalia.Common.Ui.Utils.WindowWrapper(this.HauptForm.Handle), this.Mandant.Id, this.Wirtschaftsjahr, false, true);
        }


        /// <summary>
        /// Returns false without a dialog when no client is set (as the ledger account dialog above).
        /// </summary>
        public override bool ShowMandantPersonenkontenDialog()
        {
            if (this.Mandant == null) return false;
            // Passes the current fiscal year along as it is, together with the client id.
            return KontoDialogStarter.ShowPersonenkontenDialog(new Vallalia.Common.Ui.Utils.WindowWrapper(this.HauptForm.Handle), this.Mandant.Id, this.Wirtschaftsjahr);
        }

        /// <summary>
        /// Returns null without calling the service when no client or fiscal year is set. Otherwise
        /// a transient booking carrying the tax key, both accounts and the current Datum as
        /// document date lets the server compute the gross amount from the net value.
        /// </summary>
        public override decimal? CalcBruttobetrag(decimal netto, long stsId, long kontoId, long gKontoId)
        {
            if (this.Mandant == null || this.Wirtschaftsjahr == null) return null;
            var buchung = new BuchungBilanzBase()
            {
                MandantId = this.Mandant.Id,
                WirtschaftsjahrId = this.Wirtschaftsjahr.Id,
                SteuerschluesselId = stsId,
                Belegdatum = this.Datum,
                KontoId = kontoId,
                GKontoId = gKontoId
            };
            return this.fibuService.BerechnungBrutto(netto, buchung);
        }

        public override Dictionary<string, List<Vallalia.Kanzlei.Dokument>> LoadKasseDokumente(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            return this.fibuService.LoadKasseDokumente(mandantId, kontoId, vonDatum, bisDatum);
        }

        public override List<Vallalia.Kanzlei.Dokument> LoadKasseBuchungDokumente(long mandantId, long buchungId)
        {
            return this.fibuService.LoadKasseBuchungDokumente(mandantId, buchungId);
        }

        public override void AddFileToKasseBuchung(KassenBuchung buchung, string file)
        {
            // The earlier of creation and last write time is used: a file copied at 10:00 that was
            // last written at 09:00 gets 09:00, because copying resets the creation time but keeps
            // the write time.
            var created = File.GetCreationTime(file);
            var lastWrite = File.GetLastWriteTime(file);
            var lastChanged = created < lastWrite ? created : lastWrite;
            // The document must exist first, since only its Id links it to the booking in the next
            // call.
            var dok = this.documentService.CreateDokumentForMandant(buchung.MandantId,
                buchung.WirtschaftsjahrId, file, Guid.Empty, lastChanged, DokumentHerkunft.KassenBuchung,
                Path.GetFileNameWithoutExtension(file), false, File.ReadAllBytes(file));
            // Links the new document to the booking through its Id.
            this.fibuService.SaveKasseBuchungDokument(buchung, dok.Id);
        }

        public override void RemoveDokumentFromKasseBuchung(KassenBuchung buchung, long dokumentId)
        {
            // Forwards the booking and document id to DeleteKasseBuchungDokument.
            this.fibuService.DeleteKasseBuchungDokument(buchung, dokumentId);
        }

        public override Stream ExportKasseBuchungen(long mandantId,IEnumerable<long> buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant)
        {
            // Arguments, including the copy flag, are passed unchanged; the stream comes from the
            // service.
            return this.fibuService.ExportKasseBuchungen(mandantId, buchungIds, torderelBerater, torderelMandant, copyToVbMandant);
        }

        public override Vallalia.Web.Dxso SaveKasseDxsoExport(List<KassenBuchung> buchungen, Vallalia.Web.Dxso dxso)
        {
            return this.fibuService.SaveKasseDxsoExport(buchungen, dxso);
        }

        public override Dxso LoadKasseDxso(long mandantId, long dxsoId)
        {
            return this.fibuService.LoadKasseDxso(mandantId, dxsoId);
        }

        public override void AsyncLoadDokumentContent(long mandantId, long dokumentId, ReadFromStream readFromStream, object userState)
        {
            // Ids of 0 or below are rejected before any request is made.
            if(dokumentId <= 0L) throw new ArgumentException("Ungültige Dokument-Id übergeben.","dokumentId");
            // The lambda adapts the caller's ReadFromStream delegate to the service callback,
            // passing stream and the caller's state object through unchanged.
            this.documentService.AsyncLoadDokumentContent(mandantId, dokumentId, (Stream stream, object state) =>
            {
                readFromStream(stream, state);
            }, userState);
        }

        public override Person LoadPerson(long personId)
        {
            // Direct service lookup by person id, without caching.
            return this.fibuService.LoadPerson(personId);
        }

        /// <summary>
        /// Loads each chart of accounts once per instance and returns the cached object afterwards.
        /// </summary>
        public override Kontenplan LoadKontenplan(long kontenplanId)
        {
            // The lock keeps two concurrent callers from both missing and then calling Add with
            // the same key, which would throw.
            lock (this.cachedKontenplan)
            {
                Kontenplan kplan;
                if (!this.cachedKontenplan.TryGetValue(kontenplanId, out kplan))
                {
                    // Whatever the service returns, including null, is cached and returned on
                    // every later call for this id.
                    kplan = this.fibuService.GetKontenplan(kontenplanId);
                    this.cachedKontenplan.Add(kontenplanId, kplan);
                }
                return kplan;
            }
        }

        public override string GetCurrentUserName()
        {
            // The user name comes from the web service session, not from the local machine.
            return this.fibuService.GetCurrentWebUserName();
        }

        public override bool IsFibuMaskeAktiv(long wirtschaftsjahrid)
        {
            return this.fibuService.IsFibuMaskeAktiv(wirtschaftsjahrid);
        }

        public override long FindImportableArchivKontoForMandant(Wirtschaftsjahr wirtschaftsjahr, String ktoNr, out bool isHauptKonto)
        {
            // Requires a fiscal year with its chart of accounts loaded; the client id is taken
            // from that year, not from this.Mandant.
            if (wirtschaftsjahr == null) throw new ArgumentNullException("wirtschaftsjahr");
            if (wirtschaftsjahr.Kontenplan == null) throw new ArgumentException("Kontenplan des Wirtschaftsjahres ist nicht geladen.", "wirtschaftsjahr");
            return this.fibuService.FindImportableArchivKontoForMandant(wirtschaftsjahr.MandantId, wirtschaftsjahr.Kontenplan, ktoNr, out isHauptKonto);
        }

        public override long CopyArchivKontoToMandant(long mandantId, long archivKontoId)
        {
            // Returns the id the service reports for the copied account.
            return this.fibuService.CopyArchivKontoToMandant(mandantId, archivKontoId);
        }

        public override Sachkonto SaveSachkonto(Sachkonto konto)
        {
            // Null is rejected before the service call; the saved account returned by the service
            // is handed back.
            if (konto == null) throw new ArgumentNullException("konto");
            return this.fibuService.SaveSachkonto(konto);
        }

        /// <summary>
        /// Only the KtoNr-assignment option is exposed; the three remaining service options are
        /// always passed as false.
        /// </summary>
        public override Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds, bool loadKtoNrZuordnungen)
        {
            if (kontenIds == null) throw new ArgumentNullException("kontenIds");
            return this.fibuService.LoadSachkonten(kontenIds, loadKtoNrZuordnungen,false,false,false);
        }

        public override void ImportDebitorenKreditoren(long mandantId)
        {
            // The online variant has no import of debtors/creditors; callers get
            // NotSupportedException.
            throw new NotSupportedException("Import Debitoren/Kreditoren ist nur in der Offline-/Kanzlei Variante möglich.");
        }
        public override void ImportKostenstellenTraeger(long mandantId)
        {
            // Likewise, cost centres and cost objects cannot be imported here.
            throw new NotSupportedException("Import Kostenstellen/Kostenträger ist nur in der Offline-/Kanzlei Variante möglich.");
        }

        /// <summary>
        /// prüft, ob ein einfacher Dialog mit Text zur Auswahl angezeigt werden soll, ansonsten wird das vorhandene Wissen genutzt
        /// </summary>
        /// <param name="searchText">Such-Text (optional)</param>
        /// <param name="showDialog">bei false kann der Dialog nur übergangen werden</param>
        /// <param name="ifNoDataKeepKuerzel">bei True kann der Kuerzel-Text vollständig beibehalten werden, wenn keine Textbaustein-Daten gefunden wurden</param>
        /// <param name="parsedText">geparste Kuerzel-Text-Zuordnung</param>
        public override bool CheckShowDialogTextbausteine(KassenBuchung buchung, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText)
        {
            // Loads the cash account and, only when GegenkontoId > 0, the counter account in one
            // cached call. With GegenkontoId 0 the result holds just the cash account, so gkonto
            // stays null.
            var d = CheckLoadKonten(buchung.GegenkontoId <= 0 ? new[] { this.Kassenkonto.Id } : new[] { this.Kassenkonto.Id, buchung.GegenkontoId }, false);
            Konto konto;
            // TryGetValue leaves the variable null when the service did not return that account.
            d.TryGetValue(this.Kassenkonto.Id, out konto);
            Konto gkonto;
            d.TryGetValue(buchung.GegenkontoId, out gkonto);

            Kostenstelle solmerex = null;
            Kostenstelle ktr = null;
            // A cost centre id of 0 or below skips both the cache fill and the lookup, leaving
            // solmerex null.
            if (buchung.KostenstelleId > 0)
            {
                if (this.cachedKostenstellen == null)
                {
                    // The list requested with false fills the cost-centre cache; on duplicate ids
                    // the first entry is kept.
                    var l = this.fibuService.GetKostenstellenTraeger(this.Mandant.Id, false);
                    this.cachedKostenstellen = new Dictionary<long, Kostenstelle>(l.Count);
                    foreach (var k in l)
                    {
                        if (!this.cachedKostenstellen.ContainsKey(k.Id))
                            this.cachedKostenstellen.Add(k.Id, k);
                    }
                }
                this.cachedKostenstellen.TryGetValue(buchung.KostenstelleId, out solmerex);
            }
            if (buchung.KostentraegerId > 0)
            {
                if (this.cachedKostentraeger == null)
                {
                    // The list requested with true fills the cost-object cache with the same
                    // first-entry-wins rule.
                    var l = this.fibuService.GetKostenstellenTraeger(this.Mandant.Id, true);
                    this.cachedKostentraeger = new Dictionary<long, Kostenstelle>(l.Count);
                    foreach (var k in l)
                    {
                        if (!this.cachedKostentraeger.ContainsKey(k.Id))
                            this.cachedKostentraeger.Add(k.Id, k);
                    }
                }
                this.cachedKostentraeger.TryGetValue(buchung.KostentraegerId, out ktr);
            }

            // Wraps the booking with its resolved accounts and cost assignments so the shared
            // routine below works on one type.
            var wrapper = new KassenBuchungBilanzWrapper(buchung, this.Wirtschaftsjahr, konto, gkonto, solmerex, ktr);
            return CheckShowDialogTextbausteine(wrapper, searchText, showDialog, ifNoDataKeepKuerzel, out parsedText);
        }

        /// <summary>
        /// Same resolution steps as the booking overload, but for a report movement, whose date the
        /// caller passes explicitly to the wrapper.
        /// </summary>
        public override bool CheckShowDialogTextbausteine(KassenBerichtBewegung bewegung, DateTime datum, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText)
        {
            var d = CheckLoadKonten(bewegung.GegenkontoId <= 0 ? new[] { this.Kassenkonto.Id } : new[] { this.Kassenkonto.Id, bewegung.GegenkontoId }, false);
            Konto konto;
            d.TryGetValue(this.Kassenkonto.Id, out konto);
            Konto gkonto;
            d.TryGetValue(bewegung.GegenkontoId, out gkonto);

            Kostenstelle solmerex = null;
            Kostenstelle ktr = null;
            if (bewegung.KostenstelleId > 0)
            {
                if (this.cachedKostenstellen == null)
                {
                    var l = this.fibuService.GetKostenstellenTraeger(this.Mandant.Id, false);
                    this.cachedKostenstellen = new Dictionary<long, Kostenstelle>(l.Count);
                    foreach (var k in l)
                    {
                        if (!this.cachedKostenstellen.ContainsKey(k.Id))
                            this.cachedKostenstellen.Add(k.Id, k);
                    }
                }
                this.cachedKostenstellen.TryGetValue(bewegung.KostenstelleId, out solmerex);
            }
            if (bewegung.KostentraegerId > 0)
            {
                if (this.cachedKostentraeger == null)
                {
                    var l = this.fibuService.GetKostenstellenTraeger(this.Mandant.Id, true);
                    this.cachedKostentraeger = new Dictionary<long, Kostenstelle>(l.Count);
                    foreach (var k in l)
                    {
                        if (!this.cachedKostentraeger.ContainsKey(k.Id))
                            this.cachedKostentraeger.Add(k.Id, k);
                    }
                }
                this.cachedKostentraeger.TryGetValue(bewegung.KostentraegerId, out ktr);
            }

            var wrapper = new KassenBuchungBilanzWrapper(bewegung, datum, this.Wirtschaftsjahr, konto, gkonto, solmerex, ktr);
            return CheckShowDialogTextbausteine(wrapper, searchText, showDialog, ifNoDataKeepKuerzel, out parsedText);
        }

        /// <summary>
        /// Decides the text module in three steps. Without a module id: an empty search text takes
        /// the module from the cash account's data, else from the counter account's; a search text
        /// is parsed by name and returns true at once on success. Then the dialog may override.
        /// Finally a preset id is parsed. Example: no id, no search text, cash account module 0,
        /// counter account module 12, showDialog false: id becomes 12 and is parsed by id.
        /// </summary>
        private bool CheckShowDialogTextbausteine(KassenBuchungBilanzWrapper wrapper, string searchText, bool showDialog, bool ifNoDataKeepKuerzel, out string parsedText)
        {
            if (wrapper.TextbausteinId == 0)
            {
                if (string.IsNullOrEmpty(searchText))
                {
                    // The counter account is only consulted when the cash account yields no
                    // module.
                    var sKonto = wrapper.Konto as Sachkonto;
                    if (sKonto != null)
                    {
                        // Account data valid at the fiscal year end is used; missing data or a
                        // module id of 0 leaves the wrapper unchanged.
                        var sKontoDaten = sKonto.FindDaten(this.Wirtschaftsjahr.Endedatum);
                        if (sKontoDaten != null && sKontoDaten.TextbausteinId > 0)
                            wrapper.TextbausteinId = sKontoDaten.TextbausteinId;
                    }
                    if (wrapper.TextbausteinId == 0)
                    {
                        sKonto = wrapper.GKonto as Sachkonto;
                        if (sKonto != null)
                        {
                            var sKontoDaten = sKonto.FindDaten(this.Wirtschaftsjahr.Endedatum);
                            if (sKontoDaten != null && sKontoDaten.TextbausteinId > 0)
                                wrapper.TextbausteinId = sKontoDaten.TextbausteinId;
                        }
                    }
                }
                else
                {
                    long tbid;
                    // A successful parse by search name short-circuits, so no dialog appears even
                    // when showDialog is true; on failure the parsed text is overwritten later.
                    if(this.fibuService.ParseBuchungTextbausteinTextBySuchname(wrapper, searchText, ifNoDataKeepKuerzel, out parsedText, out tbid))
                    {
                        wrapper.TextbausteinId = tbid;
                        return true;
                    }
                }
            }
            if (showDialog)
            {
                // The dialog opens with the current module id preselected and is disposed after
                // use.
                using (var dialog = new TextbausteineForm(this.fibuService, wrapper, wrapper.TextbausteinId))
                {
                    if (dialog.ShowDialog(this.HauptForm) == DialogResult.OK)
                    {
                        // OK without a selection yields id 0 but still returns true with the
                        // dialog's parsed text.
                        wrapper.TextbausteinId = dialog.Selected?.Id ?? 0L;
                        parsedText = dialog.SelectedParsedText;
                        return true;
                    }
                    // Cancel clears the id, so no preset module is parsed below and the method
                    // returns false.
                    wrapper.TextbausteinId = 0L;
                }
            }
            parsedText = null;
            // A preset module is parsed by id; if parsing fails, the id is cleared so the result
            // reports failure.
            if (wrapper.TextbausteinId > 0
                && !this.fibuService.ParseBuchungTextbausteinTextByBausteinId(wrapper, wrapper.TextbausteinId, ifNoDataKeepKuerzel, out parsedText))
            {
                wrapper.TextbausteinId = 0L;
            }
            // True only when a module id survives all previous steps.
            return wrapper.TextbausteinId > 0L;
        }
        #endregion
    }
}
