/*
 * Wraps a remote Fibu service client for desktop code. Most methods check their arguments, box
 * request objects into TransportBox values with TransportCompressor, call the matching method on
 * Client, and unbox or stream-read the reply into typed dictionaries and lists. A few calls go
 * instead to repositories that are resolved lazily from DataFactoryRegistrar and kept in fields
 * until Dispose. Personen- and Sachkonten are fetched in pages of up to 8000 and merged, while
 * reports and document contents arrive asynchronously and are handed to a caller callback as a
 * stream. Instances are built through Create, since the constructor is private, and Dispose
 * releases the repositories and, unless IgnoreLogout is set, logs the session out through a fresh
 * client before dropping Client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Kanzlei;
using Vallalia.Lizenzen;
using Vallalia.ServiceModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Service-Client für Fibu.
    /// </summary>
    sealed class FibuClientService : IDisposable,
        BuchungDokumenteWindowManager.IBuchungDokumente
    {
        /// <summary>
        /// Backing field for Kam; stays null until Kam is first read and then holds the one
        /// instance created with this service.
        /// </summary>
        FibuClinetServiceKam _fibuClinetServiceKam;

        /// <summary>
        /// Page size for LoadMandantPersonenkontenSimple: a page that comes back with at least this
        /// many entries makes the loop request another page.
        /// </summary>
        const int persktoNrBezListCount = 8000;

        /// <summary>
        /// Page size for LoadMandantSachkontenSimple, used the same way: a full page triggers the
        /// next request, a shorter one ends the loop.
        /// </summary>
        const int sachKtoListCount = 8000;

        /// <summary>
        /// Private, so callers go through Create, which obtains the service client for the
        /// environment before calling here.
        /// </summary>
        private FibuClientService(Web.AspEnvironment environment,
            Vallalia.Data.Online.WebFibu.FibuServiceClient client)
        {
            // Both arguments are required: every remote call goes through Client, and Logout
            // builds a replacement client from Environment.
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }
            else if (client == null)
            {
                throw new ArgumentNullException("client");
            }
            Environment = environment;
            Client = client;
        }

        /// <summary>
        /// Kept for the lifetime of the service so Logout can create a new client for the same
        /// environment after closing the current one.
        /// </summary>
        public Web.AspEnvironment Environment { get; }

        /// <summary>
        /// Liefert True bei Aufruf der Logout-Methode.
        /// </summary>
        public bool IsLogout { get; private set; }

        /// <summary>
        /// When true, Logout only closes Client and returns before the server-side logout, so
        /// IsLogout stays false.
        /// </summary>
        internal bool IgnoreLogout { get; set; }

        /// <summary>
        /// Replaced inside Logout and set to null by Dispose; a service method called after Dispose
        /// dereferences a null Client.
        /// </summary>
        public Vallalia.Data.Online.WebFibu.FibuServiceClient Client { get; private set; }

        #region Abstrahierte Repository Klassen für alte Hydra Rest Access

        /// <summary>
        /// Each backing field in this region is marked obsolete with a message naming its property;
        /// it stays null until the property is first read, and Dispose disposes it and resets it to
        /// null.
        /// </summary>
        [Obsolete("Eigenschaft FibuDatenRepository verwenden")]
        IFibuDatenRepository _fibuDatenRepository;
        /// <summary>
        /// Resolves the repository on first read and returns the cached instance afterwards;
        /// CalculateBuchung, ValidateBuchung and LoadLastSondermeldungOSS use it.
        /// </summary>
        private IFibuDatenRepository FibuDatenRepository =>
            _fibuDatenRepository ?? (_fibuDatenRepository = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>());

        [Obsolete("Eigenschaft SteuerschluesselRepository verwenden")]
        ISteuerschluesselRepository _steuerschluesselRepository;
        /// <summary>
        /// Resolved on first read and cached; GetSteuerschluessels is its only caller here.
        /// </summary>
        private ISteuerschluesselRepository SteuerschluesselRepository =>
            _steuerschluesselRepository ?? (_steuerschluesselRepository = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>());

        [Obsolete("Eigenschaft UStVARepository verwenden")]
        IUStVARepository _uStVARepository;
        /// <summary>
        /// Resolved on first read and cached; used by UStVASecond_ResetMeldungMitStornoBuchung and
        /// UStVASecond_LoadUStVABuchungen.
        /// </summary>
        private IUStVARepository UStVARepository =>
            _uStVARepository ?? (_uStVARepository = DataFactoryRegistrar.ResolveRepository<IUStVARepository>());

        [Obsolete("Eigenschaft OposBelegRepository verwenden")]
        IOposBelegRepository _oposBelegRepository;
        /// <summary>
        /// Resolved on first read and cached; used by FindPossibleOposBalances.
        /// </summary>
        private IOposBelegRepository OposBelegRepository =>
            _oposBelegRepository ?? (_oposBelegRepository = DataFactoryRegistrar.ResolveRepository<IOposBelegRepository>());

        [Obsolete("Eigenschaft StammdatenBankRepository verwenden")]
        IBankRepository _stammdatenBankRepository;
        /// <summary>
        /// Resolved on first read and cached; used by SearchBanken.
        /// </summary>
        private IBankRepository StammdatenBankRepository =>
            _stammdatenBankRepository ?? (_stammdatenBankRepository = DataFactoryRegistrar.ResolveRepository<IBankRepository>());

        #endregion

        public bool IstTHLizenz()
        {
            // Passed straight through; nothing is cached here, so each call is a round trip to the
            // service.
            return Client.IstTHLizenz();
        }

        public List<Firma> LoadAllowedFirmen()
        {
            // The reply arrives boxed; UnBox restores the list of Firma objects the session may
            // access.
            return TransportCompressor.UnBox<List<Firma>>(Client.LoadAllowedFirmen());
        }

        public Dictionary<long, Mandant> LoadAllowedMandanten()
        {
            // Unboxes the Mandanten the session may access, keyed by their id.
            return TransportCompressor.UnBox<Dictionary<long, Mandant>>(Client.LoadAllowedMandanten());
        }

        public Vallalia.Data.Online.WebFibu.FibuPrivilege LoadMandantPrivileges(long mandantId)
        {
            // Ids of zero or below are rejected before any server call; HasDokumentFibuPrivileg
            // and HasDokumentAbschlussPrivileg inherit this check because they call this method.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine gültige Mandanten-Id angegeben.", "mandantId");
            }
            else
            {
                return Client.LoadMandantPrivileges(mandantId);
            }
        }

        public bool IsFibuMaskeAktiv(long wirtschaftsjahrid)
        {
            // Asks by Wirtschaftsjahr id; IsFibuMaskeAktiv2 asks by Mandant and Stichtag instead.
            return Client.IsFibuMaskeAktiv(wirtschaftsjahrid);
        }

        /// <summary>
        /// Liefert True, wenn die Fibu aktiv ist.
        /// Zu beachten ist hierbei, dass Wirtschaftsjahre, die in 2 Geschäftsjahren enthalten sind, einem übergeben werden müssen.
        /// Beispiel, Geschäftsjahre 1.1.2017 bis 31.12.2017 sowie 1.1.2018 bis 31.12.2018.
        /// Wirtschaftsjahr: 1.1.2018 bis 31.3.2018.
        /// Sachverhalt: Mandant ist für 2018 auf Fibu gestellt, wird FALSE ohne den Stichtag geliefert, da die WjId weg fällt. Mit dem StaDatum für den der Jahreswechsel das erste mal stattfand kein Problem ist.
        /// </summary>
        public bool IsFibuMaskeAktiv2(long mandantId, DateTime stichtag)
        {
            return Client.IsFibuMaskeAktiv2(mandantId, stichtag);
        }

        public void SetStatusAktuell(long mandantId, long wjIdForFibu, long wjIdForBilanz)
        {
            // Both Wirtschaftsjahr ids are forwarded unchanged; no argument is checked here.
            Client.SetStatusAktuell(mandantId, wjIdForFibu, wjIdForBilanz);
        }

        public bool LoadFibuJahreswechselInfos(long wirtschaftsjahrId, out Wirtschaftsjahr currentWj, out Wirtschaftsjahr nextWj,
            out Dictionary<SachkontoSimple, bool> bilanzkonten, out List<SachkontoSimple> sachkontenVortragskonten,
            out List<SachkontoSimple> debitorenVortragskonten, out List<SachkontoSimple> kreditorenVortragskonten,
            out bool kontenImported, out string errorText)
        {
            TransportBox data;
            // The service returns its flag directly and the payload through an out box; the flag
            // is returned unchanged even when the box is null.
            var result = Client.LoadFibuJahreswechselInfos(out data, wirtschaftsjahrId);

            // The payload is a positional object array: 0 current Wirtschaftsjahr, 1 next
            // Wirtschaftsjahr, 2 Bilanzkonten with their flags, 3 to 5 the Vortragskonten for
            // Sachkonten, Debitoren and Kreditoren, 6 the import flag and 7 the error text; this
            // order must match the service side.
            object[] o = data == null ? null : TransportCompressor.UnBox<object[]>(data);
            // The as casts turn an element of an unexpected type into null instead of throwing;
            // with no payload each output is null.
            currentWj = o == null ? null : o[0] as Wirtschaftsjahr;
            nextWj = o == null ? null : o[1] as Wirtschaftsjahr;
            bilanzkonten = o == null ? null : o[2] as Dictionary<SachkontoSimple, bool>;
            sachkontenVortragskonten = o == null ? null : o[3] as List<SachkontoSimple>;
            debitorenVortragskonten = o == null ? null : o[4] as List<SachkontoSimple>;
            kreditorenVortragskonten = o == null ? null : o[5] as List<SachkontoSimple>;
            // A missing payload or a non-bool element both yield false.
            kontenImported = o == null ? false : (o[6] as bool?) ?? false;
            errorText = o == null ? null : o[7] as string;
            return result;
        }

        public bool DoFibuJahreswechsel(FibuJahreswechselSettings settings, out string errorText)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            // The settings travel boxed; the error text comes back through the out parameter and
            // the service decides the returned flag.
            return Client.DoFibuJahreswechsel(out errorText, TransportCompressor.Box(settings));
        }

        public void SaveFibuJahreswechselKontenSelection(long mandantId, DateTime stichtag, Dictionary<long, bool> kontenIdSelection)
        {
            // Only the dictionary is checked; mandantId and stichtag are forwarded unchecked.
            if (kontenIdSelection == null)
            {
                throw new ArgumentNullException("kontenIdSelection");
            }
            // The id-to-flag selection is boxed as a whole dictionary.
            Client.SaveFibuJahreswechselKontenSelection(mandantId, stichtag, TransportCompressor.Box(kontenIdSelection));
        }

        public Dictionary<long, ReweVorlagen> LoadVorlagenMandant(long mandantId, ReweVorlagenTypen typ, bool loadDokBase)
        {
            // loadDokBase is forwarded unchanged; the reply unboxes to templates keyed by id.
            var data = Client.LoadVorlagenMandant(mandantId, typ, loadDokBase);
            return TransportCompressor.UnBox<Dictionary<long, ReweVorlagen>>(data);
        }

        public Dictionary<long, ReweVorlagen> LoadVorlagenArchiv(ArchivKennzeichnen archiv, ReweVorlagenTypen typ, bool loadDokBase)
        {
            // Same as LoadVorlagenMandant but selects the templates by archive instead of by
            // Mandant.
            var data = Client.LoadVorlagenArchiv(archiv, typ, loadDokBase);
            return TransportCompressor.UnBox<Dictionary<long, ReweVorlagen>>(data);
        }

        public BuchungMaskeSettings LoadMaskeSettings(long mandantId)
        {
            // Ids of zero or below are rejected locally before the service is contacted.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            return TransportCompressor.UnBox<BuchungMaskeSettings>(Client.LoadMaskeSettings(mandantId));
        }

        public void SaveMaskeSettings(BuchungMaskeSettings settings)
        {
            // A null settings object is rejected before boxing.
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            Client.SaveMaskeSettings(TransportCompressor.Box(settings));
        }

        public Dictionary<long, Land> LoadLaender(IEnumerable<long> landIds)
        {
            if (landIds == null)
            {
                throw new ArgumentNullException("landIds");
            }
            // The sequence is copied once into the long array the service expects; an empty
            // sequence is sent as an empty array.
            long[] ids = new List<long>(landIds).ToArray();
            return TransportCompressor.UnBox<Dictionary<long, Land>>(Client.LoadLaender(ids));
        }

        public Dictionary<long, Steuerschluessel> LoadSteuerschluessel(IEnumerable<long> stsIds)
        {
            if (stsIds == null)
            {
                throw new ArgumentNullException("stsIds");
            }
            // Copied into an array the same way as in LoadLaender; empty input is forwarded, not
            // rejected.
            long[] ids = new List<long>(stsIds).ToArray();
            return TransportCompressor.UnBox<Dictionary<long, Steuerschluessel>>(Client.LoadSteuerschluessel(ids));
        }

        public Dictionary<long, Mandant> LoadMandantenDict(IEnumerable<long> mandantIds)
        {
            // A null sequence is forwarded as a null array rather than rejected, unlike
            // LoadLaender and LoadSteuerschluessel.
            long[] ids = null;
            if (mandantIds != null)
            {
                ids = new List<long>(mandantIds).ToArray();
            }
            return TransportCompressor.UnBox<Dictionary<long, Mandant>>(Client.LoadMandantenDict(ids));
        }

        public List<Wirtschaftsjahr> LoadMandantWirtschaftsjahre(long mandantId)
        {
            // No id check here; the service decides what a zero or negative id returns.
            return TransportCompressor.UnBox<List<Wirtschaftsjahr>>(Client.LoadMandantWirtschaftsjahre(mandantId));
        }

        public bool LoadMandantAndWirtschaftsjahre(long mandantId, out Mandant mandant, out List<Wirtschaftsjahr> wirtschaftsjahre)
        {
            // This call answers with a raw stream instead of a TransportBox; Read restores the
            // object array from it.
            Stream result = Client.LoadMandantAndWirtschaftsjahr(mandantId);
            if (result != null)
            {
                // Element 0 is the Mandant and element 1 the list of Wirtschaftsjahre; the direct
                // casts throw InvalidCastException if other types arrive.
                object[] o = result.Read<object[]>();
                mandant = (Mandant)o[0];
                wirtschaftsjahre = (List<Wirtschaftsjahr>)o[1];
                return true;
            }
            else
            {
                // A null stream yields null for both outputs and false.
                mandant = null;
                wirtschaftsjahre = null;
                return false;
            }
        }

        public IList<Steuerschluessel> GetSteuerschluessels(ArchivKennzeichnen archivKz)
        {
            // Served by the repository, not by Client.
            return SteuerschluesselRepository.GetSteuerschluessels(archivKz);
        }

        public IList<Kostenstelle> GetKostenstellenTraeger(long mandantId, bool forKostentraeger)
        {
            // The flag chooses which of two service calls runs; both replies unbox to the same
            // list type.
            var data = forKostentraeger
                ? Client.GetKostentraegers(mandantId)
                : Client.GetKostenstellen(mandantId);
            return TransportCompressor.UnBox<IList<Kostenstelle>>(data);
        }

        public void LoadMandantKostenstellenTraegerNrBez(long mandantId,
            out Dictionary<long, KeyValuePair<long, string>> kostenstellen, out Dictionary<long, KeyValuePair<long, string>> kostentraeger)
        {
            // Read returns an object array holding the Kostenstellen at index 0 and the
            // Kostentraeger at index 1, each a dictionary from id to a long and string pair.
            var result = Client.LoadMandantKostenstellenTraegerNrBez(mandantId).Read<object[]>();
            kostenstellen = (Dictionary<long, KeyValuePair<long, string>>)result[0];
            kostentraeger = (Dictionary<long, KeyValuePair<long, string>>)result[1];
        }

        public Dictionary<long, KeyValuePair<long, string>> LoadMandantWirtschaftsgueterNrBez(long mandantId)
        {
            // The reply stream is read directly into a dictionary from id to a long and string
            // pair.
            return Client.LoadMandantWirtschaftsgueterNrBez(mandantId).Read<Dictionary<long, KeyValuePair<long, string>>>();
        }

        public Dictionary<long, PersonenkontoSimple> LoadMandantPersonenkontenSimple(long mandantId, KontenTypen kontotyp, DateTime stichtag)
        {
            // Accumulates the pages; the first entry delivered for an id is the one kept.
            Dictionary<long, PersonenkontoSimple> daten = new Dictionary<long, PersonenkontoSimple>();

            // An empty account number as the start makes the first request begin at the start of
            // the list.
            string ktoNr = string.Empty;
            int count = persktoNrBezListCount;
            // Holds the greatest account number seen so far, ordered through TextNumberComparable
            // rather than plain string comparison; its text becomes the start of the next page.
            TextNumberComparable maxKtoNrInfo = new TextNumberComparable(ktoNr, true);

            Dictionary<long, PersonenkontoSimple> data;
            // Loops until a page holds fewer than count entries. Example: the first page returns
            // 8000 accounts, so the next request starts at the greatest number seen; it returns
            // 1234, which is below 8000, and the loop ends with up to 9234 distinct ids. A page of
            // exactly 8000 triggers one more request.
            do
            {
                // Requests up to count accounts from ktoNr on; the trailing true is forwarded
                // unchanged.
                data = Client.LoadMandantPersonenkontenSimple(mandantId, kontotyp, stichtag, ktoNr, count, true).Read<Dictionary<long, PersonenkontoSimple>>();

                foreach (long id in data.Keys)
                {
                    // Ids already collected are skipped, so an account that appears on two pages
                    // is kept once and Add never meets a duplicate key.
                    if (!daten.ContainsKey(id))
                    {
                        daten.Add(id, data[id]);
                    }
                    TextNumberComparable next = new TextNumberComparable(data[id].Nummer, true);
                    // Only a strictly greater number moves the cursor; an equal number leaves
                    // ktoNr as it is.
                    if (maxKtoNrInfo.CompareTo(next) < 0)
                    {
                        ktoNr = data[id].Nummer;
                        maxKtoNrInfo = new TextNumberComparable(ktoNr, true);
                    }
                }
            } while (data.Count >= count);

            // Empty when the first page is empty.
            return daten;
        }

        public Dictionary<long, SachkontoSimple> LoadMandantSachkontenSimple(long mandantId, long kontenplanNr, DateTime stichtag)
        {
            // Same paging scheme as LoadMandantPersonenkontenSimple, with sachKtoListCount as the
            // page size.
            Dictionary<long, SachkontoSimple> daten = new Dictionary<long, SachkontoSimple>();

            string ktoNr = string.Empty;
            int count = sachKtoListCount;
            TextNumberComparable maxKtoNrInfo = new TextNumberComparable(ktoNr, true);

            Dictionary<long, SachkontoSimple> data;
            do
            {
                // Requests up to count Sachkonten of the Kontenplan from ktoNr on.
                data = Client.LoadMandantSachkontenSimple(mandantId, kontenplanNr, stichtag, ktoNr, count, true).Read<Dictionary<long, SachkontoSimple>>();

                foreach (long id in data.Keys)
                {
                    // A duplicate id across pages keeps the first entry and does not throw.
                    if (!daten.ContainsKey(id))
                    {
                        daten.Add(id, data[id]);
                    }
                    // The cursor is taken from ComparableText here, not from Nummer as for
                    // Personenkonten; this text is what the next request starts from.
                    string compareableText = data[id].ComparableText;
                    TextNumberComparable next = new TextNumberComparable(compareableText, true);
                    if (maxKtoNrInfo.CompareTo(next) < 0)
                    {
                        ktoNr = compareableText;
                        maxKtoNrInfo = new TextNumberComparable(ktoNr, true);
                    }
                }
            } while (data.Count >= count);

            return daten;
        }

        /// <summary>
        /// Lädt die Konten eines Mandanten.
        /// </summary>
        public Dictionary<long, Konto> LoadKonten(long mandantId, IEnumerable<long> kontenIds, bool loadSachkontenKtoNrZuordnungen = false)
        {
            // Null is rejected first; the empty check below runs on the copied array.
            if (kontenIds == null)
            {
                throw new ArgumentNullException("kontenIds");
            }
            long[] ids = new List<long>(kontenIds).ToArray();
            // An empty list is rejected here, whereas LoadSachkonten forwards an empty array.
            if (ids.Length == 0)
            {
                throw new ArgumentException("Leere Auflistung übergeben.", "kontenIds");
            }

            // The reply stream is read straight into a dictionary keyed by Konto id.
            Dictionary<long, Konto> dict = Client.LoadKonten(mandantId, ids, loadSachkontenKtoNrZuordnungen).Read<Dictionary<long, Konto>>();
            return dict;
        }

        public Dictionary<long, Sachkonto> LoadSachkonten(IEnumerable<long> kontenIds,
            bool loadKtoNrZuordnungen = false, bool loadReferencedKonten = false, bool loadDavonPos = false, bool loadStS = false)
        {
            if (kontenIds == null)
            {
                throw new ArgumentNullException("kontenIds");
            }
            // Null is rejected, an empty sequence is sent as an empty array; the four flags are
            // forwarded in order.
            return Client.LoadSachkonten(kontenIds.ToArray(), loadKtoNrZuordnungen, loadReferencedKonten, loadDavonPos, loadStS).Read<Dictionary<long, Sachkonto>>();
        }

        public Dictionary<long, Kontowert> LoadKontenwerteKumuliert(IEnumerable<long> kontenIds,
            long mandantId, long wirtschaftsjahrId, KontenwertArt art)
        {
            // The checks run in order and the first failure throws, so a null list is reported
            // before a bad id.
            if (kontenIds == null)
            {
                throw new ArgumentNullException("kontenIds");
            }
            else if (mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (wirtschaftsjahrId <= 0)
            {
                throw new ArgumentException("Ungültige Wirtschaftsjahr-Id angegeben.", "wirtschaftsjahrId");
            }

            // Copied into an array; empty input is forwarded.
            long[] ids = new List<long>(kontenIds).ToArray();

            var daten = Client.LoadKontenwerteKumuliert(ids,
                mandantId, wirtschaftsjahrId, art);
            return TransportCompressor.UnBox<Dictionary<long, Kontowert>>(daten);
        }

        public Dictionary<long, Kontowert> LoadKontenwerteStichtag(IEnumerable<long> kontenIds, long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ)
        {
            #region Args-Check
            // DateTime.MinValue counts as a missing date. Example: beginn 1.1. and ende 31.12.
            // pass, ende equal to beginn passes because only ende < beginn is rejected, and ende
            // before beginn throws.
            if (kontenIds == null)
            {
                throw new ArgumentNullException("kontenIds");
            }
            else if (mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (beginn == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Beginndatum angegeben.", "beginn");
            }
            else if (ende == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Endedatum angegeben.", "ende");
            }
            else if (ende < beginn)
            {
                throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", "ende");
            }
            #endregion

            // The date checks passed, so the range forwarded is ordered; an empty list of Konten
            // is still sent.
            long[] ids = new List<long>(kontenIds).ToArray();

            var data = Client.LoadKontenwerteStichtag(ids, mandantId, beginn, ende, typ);
            return TransportCompressor.UnBox<Dictionary<long, Kontowert>>(data);
        }

        public Dictionary<long, Kontowert> LoadKontenwerteWirtschaftsjahr(IEnumerable<long> kontenIds, long wirtschaftsjahrId, BuchungBilanzTypen typ)
        {
            #region Args-Check
            // Only null lists and ids of zero or below are rejected; typ is forwarded unchecked.
            if (kontenIds == null)
            {
                throw new ArgumentNullException("kontenIds");
            }
            else if (wirtschaftsjahrId <= 0)
            {
                throw new ArgumentException("Ungültiges Wirtschaftsjahr angegeben.", "wirtschaftsjahrId");
            }
            #endregion

            long[] ids = new List<long>(kontenIds).ToArray();

            // Values are loaded for the whole Wirtschaftsjahr rather than a date range.
            var data = Client.LoadKontenwerteWirtschaftsjahr(ids, wirtschaftsjahrId, typ);
            return TransportCompressor.UnBox<Dictionary<long, Kontowert>>(data);
        }

        public bool HasVerrechnungskontenzuordnung(long mandantId)
        {
            // Passed through without a local id check.
            return Client.HasVerrechnungskontenzuordnung(mandantId);
        }

        public SortedDictionary<DateTime, decimal> LoadEuroUmrechnungskurse(string isoWaehrung)
        {
            // The ISO code is forwarded as given; the rates come back sorted by date in a
            // SortedDictionary.
            return TransportCompressor.UnBox<SortedDictionary<DateTime, decimal>>(Client.LoadEuroUmrechnungskurse(isoWaehrung));
        }

        /// <summary>
        /// Lädt die bebuchten Konten.
        /// </summary>
        public List<long> LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren)
        {
            #region Argument-Check
            // mandantId must be positive, but only a Wirtschaftsjahr id of exactly zero is
            // rejected; a negative one reaches the service.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (wirtschaftsjahrId == 0)
            {
                throw new ArgumentException("Keine Wirtschaftsjahr-Id angegeben.", "wirtschaftsjahrId");
            }
            #endregion
            // The three flags select which kinds of Konten the service includes; the reply unboxes
            // to a list of Konto ids.
            TransportBox data = Client.LoadBebuchteKonten(mandantId, wirtschaftsjahrId, sachkonten, debitoren, kreditoren);
            return TransportCompressor.UnBox<List<long>>(data);
        }

        public BuchungBilanz LoadBuchung(long buchungId)
        {
            TransportBox data = Client.LoadBuchung(buchungId);
            // A null box means no Buchung was delivered; null is returned instead of unboxing.
            if (data == null)
            {
                return null;
            }
            return TransportCompressor.UnBox<BuchungBilanz>(data);
        }

        public BuchungBilanz LoadBuchungByNr(long mandantId, long wirtschaftsjahrId, long nr,
            BuchungBilanzTypen typ, BuchungswertKennzeichen art)
        {
            TransportBox data = Client.LoadBuchungByNr(mandantId, wirtschaftsjahrId, nr, typ, art);
            // A missing Buchung yields null, as in LoadBuchung.
            if (data == null)
            {
                return null;
            }
            return TransportCompressor.UnBox<BuchungBilanz>(data);
        }

        public void LoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> typKzs,
            IEnumerable<long> kontenIds, DateTime beginn, DateTime ende, BuchungListFilter filter, out long min, out long max, out long count)
        {
            // Null collections and a null filter are forwarded as null; the filter is boxed only
            // when present. The reply unboxes to a long array.
            long[] data = TransportCompressor.UnBox<long[]>(
                Client.LoadMinMaxCountBuchungen(
                    mandantId, wirtschaftsjahrId, typ,
                    typKzs == null ? null : typKzs.ToArray(),
                    kontenIds == null ? null : kontenIds.ToArray(),
                    beginn, ende,
                    filter == null ? null : TransportCompressor.Box<BuchungListFilter>(filter)));
            // Positions 0, 1 and 2 carry minimum, maximum and count; a shorter array throws
            // IndexOutOfRangeException.
            min = data[0];
            max = data[1];
            count = data[2];
        }

        /// <param name="buchungsarten">Kann null sein, dann werden alle ausgegeben.</param>
        public Dictionary<long, BuchungBilanz> LoadBuchungenWithWj(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ,
            IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilBuchungen, IEnumerable<long> kontenIds, BuchungListFilter filter)
        {
            // Null Buchungsarten and null Konten are forwarded as null; the reply is read from a
            // stream instead of unboxed.
            return Client.LoadBuchungenWithWj(mandantId, wirtschaftsjahrId, typ,
                buchungsarten == null ? null : buchungsarten.ToArray(),
                loadTeilBuchungen,
                kontenIds == null ? null : kontenIds.ToArray(),
                filter == null ? null : TransportCompressor.Box<BuchungListFilter>(filter)).Read<Dictionary<long, BuchungBilanz>>();
        }

        /// <param name="buchungsarten">Kann null sein, dann werden alle ausgegeben.</param>
        public Dictionary<long, BuchungBilanz> LoadBuchungenWithDates(long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ,
            IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilBuchungen, IEnumerable<long> kontenIds, BuchungListFilter filter)
        {
            // Same as LoadBuchungenWithWj but bounded by dates; the dates are not checked here,
            // unlike in LoadBuchungenSeparat.
            return Client.LoadBuchungenWithDates(mandantId, beginn, ende, typ,
                buchungsarten == null ? null : buchungsarten.ToArray(),
                loadTeilBuchungen,
                kontenIds == null ? null : kontenIds.ToArray(),
                filter == null ? null : TransportCompressor.Box<BuchungListFilter>(filter)).Read<Dictionary<long, BuchungBilanz>>();
        }

        public Dictionary<long, BuchungGeloeschtSimple> LoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId,
            BuchungListFilter filter)
        {
            // Only the filter is optional; the reply stream is read into deleted Buchungen keyed
            // by id.
            return Client.LoadDeletedFibuBuchungenSimple(mandantId, wirtschaftsjahrId,
                filter == null ? null : TransportCompressor.Box<BuchungListFilter>(filter)).Read<Dictionary<long, BuchungGeloeschtSimple>>();
        }

        /// <summary>
        /// Gibt von <paramref name="searchString"/> die Konten-Ergebnisse zurück.
        /// </summary>
        /// <param name="wirtschaftsjahrId">Darüber wird Mandant und Kontenplan gesteuert.</param>
        /// <param name="searchString">Die Suchzeichenfolge.</param>
        /// <param name="maxResults">Die maximal zurückzuliefernden Ergebnisse.</param>
        /// <param name="kontoSearchParameters">Konto Suchoptionen</param>
        internal Dictionary<long, KontoSearchResult> Search(long wirtschaftsjahrId,
            string searchString, int maxResults, KontoSearchParameters kontoSearchParameters)
        {
            // The search options are boxed; the reply is a list of results.
            var daten = TransportCompressor
                .UnBox<List<KontoSearchResult>>(Client.SearchKonten(wirtschaftsjahrId, searchString, maxResults,
                    TransportCompressor.Box(kontoSearchParameters)));
            // A null list becomes an empty dictionary; ToDictionary throws ArgumentException when
            // two results share an Id.
            return daten?.ToDictionary(k => k.Id, k => k) ?? new Dictionary<long, KontoSearchResult>();
        }

        internal Dictionary<long, ISearchResult> SearchKonto(long wirtschaftsjahrId,
            string searchString, int maxResults, bool sachkonten, bool debitoren, bool kreditoren)
        {
            // The three flags choose which kinds of Konten are searched.
            var daten = TransportCompressor
                .UnBox<List<ISearchResult>>(Client.SearchKonto(wirtschaftsjahrId, searchString, maxResults,
                    sachkonten, debitoren, kreditoren));
            // Same conversion as Search: null gives an empty dictionary, a repeated Id throws.
            return daten?.ToDictionary(k => k.Id, k => k) ?? new Dictionary<long, ISearchResult>();
        }

        internal ISearchResult SearchKostenstelle(long wirtschaftsjahrId, DateTime stichtag, long kostenstellenId)
        {
            // Calls SearchKostenstelle2 on the service and unboxes a single result, which may be
            // whatever the service sends.
            return TransportCompressor
                .UnBox<ISearchResult>(Client.SearchKostenstelle2(wirtschaftsjahrId, stichtag, kostenstellenId));
        }

        /// <summary>
        /// Lädt die Buchungen für die angegebenen Konten innerhalb von Beginn bis Ende,
        /// aufgesplittet nach Erfassung, Abschluss Fibu -> Hb, Abschluss HB -> Sb.
        /// </summary>
        /// <param name="buchungsarten">Die auszugebenden Buchungsarten, wenn null werden alle Buchungsarten geliefert</param>
        /// <param name="kontenIds">Die auszugebenden Konten</param>
        /// <param name="loadWithFibuToHbOrHbToSb">Flag auf True um die Teilbuchungen, sowohl für Fibu zu Hb-Buchungen zu laden als auch für Hb zu Sb-Buchungen</param>
        public Dictionary<long, List<BuchungBilanzSeperated>> LoadBuchungenSeparat(
            long mandantId, DateTime beginn, DateTime ende, BuchungBilanzTypen typ,
            IEnumerable<BuchungswertKennzeichen> buchungsarten, IEnumerable<long> kontenIds,
            bool loadWithFibuToHbOrHbToSb,
            bool teilBuchungenMitHauptbuchungen)
        {
            #region Args-Check
            // The first failing check throws; the Konten list is checked after the dates.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (beginn == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Beginndatum angegeben.", "beginn");
            }
            else if (ende == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Endedatum angegeben.", "ende");
            }
            else if (ende < beginn)
            {
                throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", "ende");
            }
            // A null kontenIds is treated like an empty list and rejected with the same message.
            List<long> kontenIdsCheck = new List<long>(kontenIds ?? new long[0]);
            if (kontenIdsCheck.Count == 0)
            {
                throw new ArgumentException("Leere Auflistung übergeben.", "kontenIds");
            }
            #endregion
            // Stays null when no Buchungsarten are given, which per the documentation returns all
            // of them.
            BuchungswertKennzeichen[] buchungsartKzCheck = null;
            if (buchungsarten != null)
            {
                buchungsartKzCheck = new List<BuchungswertKennzeichen>(buchungsarten).ToArray();
            }
            // The Konten are sent from the checked copy, so the caller's sequence is enumerated
            // only once.
            TransportBox data = Client.LoadBuchungenSeparat(
                mandantId, beginn, ende, typ, buchungsartKzCheck, kontenIdsCheck.ToArray(),
                loadWithFibuToHbOrHbToSb,
                teilBuchungenMitHauptbuchungen);
            return TransportCompressor.UnBox<Dictionary<long, List<BuchungBilanzSeperated>>>(data);
        }

        public Dictionary<long, BuchungBilanzBase> LoadBuchungen(IEnumerable<long> buchungIds,
            bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen)
        {
            if (buchungIds == null)
            {
                throw new ArgumentNullException("buchungIds");
            }
            // Null is rejected, an empty sequence is forwarded; the two flags control which
            // related Buchungen are added to the result.
            return Client.LoadBuchungen(buchungIds.ToArray(), loadTeilbuchungenForHauptbuchung,
                loadHauptbuchungForTeilbuchungen).Read<Dictionary<long, BuchungBilanzBase>>();
        }

        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(IEnumerable<long> buchungsIds)
        {
            if (buchungsIds == null)
            {
                throw new ArgumentNullException("buchungsIds");
            }
            // An empty sequence is rejected before any call; ToArray then enumerates the sequence
            // a second time.
            if (!buchungsIds.Any())
            {
                throw new ArgumentException("Leere Auflistung von Buchung-Ids angegeben.", "buchungsIds");
            }

            var daten = Client.LoadBuchungenBilanz(buchungsIds.ToArray());
            return TransportCompressor.UnBox<Dictionary<long, BuchungBilanz>>(daten);
        }

        public Dictionary<long, Dokument> LoadBuchungDokumente(long buchungId)
        {
            // Ids of zero or below throw before the service is contacted.
            if (buchungId <= 0)
            {
                throw new ArgumentException("Ungültige Buchungs-Id übergeben.", "buchungId");
            }
            var data = Client.LoadBuchungDokumente(buchungId);
            return TransportCompressor.UnBox<Dictionary<long, Dokument>>(data);
        }

        /// <param name="belegDatum">Datum des Buchungsbelegs</param>
        /// <param name="typ">Typ der Buchung</param>
        /// <param name="kennzeichen">Kennzeichen für die Art der Kontenzuordnung</param>
        /// <param name="limit">Wieviele Buchungen</param>
        public List<KeyValuePair<DateTime, string>> LoadLastBuchungstexte(DateTime belegDatum, BuchungBilanzTypen typ,
            BuchungswertKennzeichen kennzeichen, long kontoId, uint limit)
        {
            // kontoId must be positive; limit is unsigned, so it cannot be negative.
            if (kontoId <= 0)
            {
                throw new ArgumentException("Ungültige Konto-Id übergeben.", "kontoId");
            }
            TransportBox data = Client.LoadLastBuchungstexte(belegDatum, typ, kennzeichen, kontoId, limit);
            return TransportCompressor.UnBox<List<KeyValuePair<DateTime, string>>>(data);
        }

        public Dictionary<long, KontenAbstimmung> LoadAbstimmungen(long wirtschaftsjahrId, IEnumerable<long> buchungIds)
        {
            // A null sequence is sent as an empty array, not as null.
            TransportBox data = Client.LoadAbstimmungen(wirtschaftsjahrId, (buchungIds ?? new long[0]).ToArray());
            return TransportCompressor.UnBox<Dictionary<long, KontenAbstimmung>>(data);
        }

        public Dictionary<long, KontenAbstimmung> LoadAbstimmungenFuerKonto(long wirtschaftsjahrId, long kontoId)
        {
            // The service takes kontoId first and wirtschaftsjahrId second, the reverse of this
            // method's parameter order.
            TransportBox data = Client.LoadAbstimmungenFuerKonto(kontoId, wirtschaftsjahrId);
            return TransportCompressor.UnBox<Dictionary<long, KontenAbstimmung>>(data);
        }

        public BuchungKontenzuweisungen GetKontenZuweisung(BuchungBilanzBase buchung, bool mitEb, bool trueOposFalseSkonto)
        {
            #region Args-Check
            // A null Buchung or one with WirtschaftsjahrId zero is rejected before boxing.
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            else if (buchung.WirtschaftsjahrId == 0)
            {
                throw new ArgumentException("Kein Wirtschaftsjahr gesetzt", "buchung");
            }
            #endregion
            // Box returns a value that is cast to TransportBox here, as in the other Buchung
            // calls.
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            // The service reply is cast directly; any other type throws InvalidCastException.
            return (BuchungKontenzuweisungen)Client.GetKontenZuweisung(buchungData, mitEb, trueOposFalseSkonto);
        }

        public decimal? BerechnungBrutto(decimal netto, BuchungBilanzBase buchung)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            // The nullable result of the service is returned unchanged.
            return Client.BerechnungBrutto(netto, buchungData);
        }

        public bool ParseBuchungTextbausteinTextBySuchname(BuchungBilanzBase buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, out string parsedText, out long textbausteinId)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            TransportBox data;
            // On true, data holds an object array with the parsed text at index 0 and the
            // Textbaustein id at index 1; on false data is not read.
            if (Client.ParseBuchungTextbausteinTextBySuchname(out data, buchungData, textbausteinSuchname, ifNoDataKeepKuerzel))
            {
                object[] objs = TransportCompressor.UnBox<object[]>(data);
                parsedText = (string)objs[0];
                // The unboxing cast needs a boxed long; another numeric type throws
                // InvalidCastException.
                textbausteinId = (long)objs[1];
                return true;
            }
            else
            {
                // Failure yields an empty string, not null, and id 0.
                parsedText = string.Empty;
                textbausteinId = 0;
                return false;
            }
        }

        public bool ParseBuchungTextbausteinTextByBausteinId(BuchungBilanzBase buchung, long textbausteinId, bool ifNoDataKeepKuerzel, out string parsedText)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            // The parsed text is returned through the out parameter straight from the service.
            return Client.ParseBuchungTextbausteinTextByBausteinId(
                out parsedText, buchungData, textbausteinId, ifNoDataKeepKuerzel);
        }

        public string ParseBuchungTextbausteinText(BuchungBilanzBase buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            // The text to parse is forwarded unchecked; only the Buchung is required.
            return Client.ParseBuchungTextbausteinText(buchungData, toParseTextbausteinText, ifNoDataKeepKuerzel);
        }

        public BuchungTextbaustein SaveTextbaustein(BuchungTextbaustein baustein)
        {
            #region Args-Check
            if (baustein == null)
            {
                throw new ArgumentNullException("baustein");
            }
            #endregion
            // The Textbaustein is boxed for the call and the saved version comes back boxed.
            TransportBox bausteinData = (TransportBox)TransportCompressor.Box(baustein);
            TransportBox data = Client.SaveTextbaustein(bausteinData);
            // A null reply maps to null rather than an unbox attempt.
            if (data == null)
            {
                return null;
            }
            return TransportCompressor.UnBox<BuchungTextbaustein>(data);
        }

        public List<BuchungTextbaustein> LoadTextbausteineMandant(long mandantId)
        {
            // Ids of zero or below are rejected before the call.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
            }
            var data = Client.LoadTextbausteineMandant(mandantId);
            return TransportCompressor.UnBox<List<BuchungTextbaustein>>(data);
        }

        public List<BuchungTextbaustein> LoadTextbausteineArchiv()
        {
            // Takes no arguments; returns the archive Textbausteine.
            var data = Client.LoadTextbausteineArchiv();
            return TransportCompressor.UnBox<List<BuchungTextbaustein>>(data);
        }

        public BuchungBilanz CheckMultiBuchungVerrechnungKonten(BuchungBilanz buchung)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            // The Buchung is sent boxed and the reply is unboxed as the resulting Buchung.
            var data = Client.CheckMultiBuchungVerrechnungKonten(TransportCompressor.Box(buchung));
            return TransportCompressor.UnBox<BuchungBilanz>(data);
        }

        public bool CalculateBuchung(ref BuchungBilanzBase buchung, out List<string> errors, out List<(bool, string)> infoTexte)
        {
            // Captured before the call because the repository may replace buchung through the ref
            // parameter.
            BuchungsaufteilungTeilbuchung oldTeil = buchung as BuchungsaufteilungTeilbuchung;

            // Runs locally in the repository, not through Client.
            var erg = FibuDatenRepository.CalculateBuchung(ref buchung, out errors, out infoTexte);

            // If the original Teilbuchung carried GetPayedOposForKonto and the instance now in
            // buchung is a Teilbuchung without it, the old value is copied across; a value already
            // on the new instance is kept.
            if (oldTeil?.GetPayedOposForKonto != null)
            {
                var newTeil = buchung as BuchungsaufteilungTeilbuchung;

                if (newTeil != null && newTeil.GetPayedOposForKonto == null)
                {
                    newTeil.GetPayedOposForKonto = oldTeil.GetPayedOposForKonto;
                }
            }

            return erg;
        }

        public List<string> ValidateBuchung(BuchungBilanz buchung, BuchungMaskeSettings maskeSettings, bool checkUStId, bool checkUStIdSts, out BuchungMaskeControlFields? faultyField)
        {
            // Delegated to the repository; faultyField names the input field the repository flags,
            // if any.
            return FibuDatenRepository.ValidateBuchung(buchung, maskeSettings, checkUStId, checkUStIdSts, out faultyField);
        }

        public Dictionary<long, BuchungSondermeldungOSS> LoadLastSondermeldungOSS(IEnumerable<long> buchungIds)
        {
            // Delegated to the repository; buchungIds is forwarded unchecked.
            return FibuDatenRepository.LoadLastSondermeldungOSS(buchungIds);
        }

        public BuchungBilanz SaveBuchung(long activeFirmaId, BuchungBilanz buchung)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            // The Buchung is boxed before the active Firma is set, so a boxing failure leaves the
            // Firma unchanged.
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);

            // Sets the active Firma on the same client directly before the save; keep this order
            // when changing the method.
            Client.SetActiveFirma(activeFirmaId);

            // The saved Buchung comes back boxed and replaces the local box.
            buchungData = Client.SaveBuchung(buchungData);
            return TransportCompressor.UnBox<BuchungBilanz>(buchungData);
        }

        public List<BuchungBilanz> SaveBuchungen(long activeFirmaId, IEnumerable<BuchungBilanz> buchungen)
        {
            #region Args-Check
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            #endregion
            // The whole sequence is boxed as one payload; the saved Buchungen come back as a list.
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchungen);

            // Sets the active Firma before saving, as in SaveBuchung.
            Client.SetActiveFirma(activeFirmaId);

            buchungData = Client.SaveBuchungen(buchungData);
            return TransportCompressor.UnBox<List<BuchungBilanz>>(buchungData);
        }

        public void RemoveBuchungen(IEnumerable<BuchungBilanz> buchungen, bool dekrementObjectCounterIfPossible)
        {
            #region Args-Check
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchungen);
            // The flag is forwarded unchanged; nothing comes back.
            Client.RemoveBuchungen(buchungData, dekrementObjectCounterIfPossible);
        }

        public void SaveBuchungBilanzDokument(BuchungBilanz umb, long dokId)
        {
            #region Args-Check
            if (umb == null)
            {
                throw new ArgumentNullException("umb");
            }
            #endregion
            // The Buchung is boxed and sent with the document id; the id itself is not checked.
            Client.SaveBuchungBilanzDokument(TransportCompressor.Box<BuchungBilanz>(umb), dokId);
        }

        /// <summary>
        /// Löscht das Dokument-Base aus Hydra und sichert die Löschung
        /// </summary>
        public void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment)
        {
            // All three values are forwarded unchecked.
            Client.RemoveBuchungBilanzDokument(buchungBilanzId, dokBaseId, deleteComment);
        }

        public bool UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(long mandantId, int zeitraum, UStVAFormularArt art, out List<string> stornoFehler)
        {
            string[] fehler;
            // The error texts come back as an array through the out parameter; a null array stays
            // null.
            bool result = Client.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out fehler, mandantId, zeitraum, art);
            stornoFehler = fehler == null ? null : fehler.ToList();
            return result;
        }

        public bool HasDokumentFibuPrivileg(long mandantId, bool checkDelete)
        {
            // Privileges are fetched from the service on each call; checkDelete false asks for the
            // attach right, true for the delete right.
            Vallalia.Data.Online.WebFibu.FibuPrivilege privilege = LoadMandantPrivileges(mandantId);
            if (!checkDelete)
            {
                return privilege.FibuBuchungDokumentAnhaengen;
            }
            else
            {
                return privilege.FibuBuchungDokumentLoeschen;
            }
        }

        public bool HasDokumentAbschlussPrivileg(long mandantId, bool checkDelete)
        {
            // Same as HasDokumentFibuPrivileg but reads the Abschluss rights.
            Vallalia.Data.Online.WebFibu.FibuPrivilege privilege = LoadMandantPrivileges(mandantId);
            if (!checkDelete)
            {
                return privilege.AbschlussBuchungDokumentAnhaengen;
            }
            else
            {
                return privilege.AbschlussBuchungDokumentLoeschen;
            }
        }

        public void UStVAFirst_WriteUSTVAKorrektur(BuchungBilanzBase buchungBilanzsavedOrRemoved,
            BuchungBilanzBase buchungBilanzOriginal, UStVAKorrektur korrekturstatus)
        {
            if (buchungBilanzsavedOrRemoved == null)
            {
                throw new ArgumentNullException("buchungBilanzsavedOrRemoved");
            }
            // The original Buchung is optional and boxed only when present; the saved or removed
            // Buchung is required.
            Client.UStVAFirst_WriteUSTVAKorrektur(TransportCompressor.Box(buchungBilanzsavedOrRemoved),
                buchungBilanzOriginal == null ? null : TransportCompressor.Box(buchungBilanzOriginal), korrekturstatus);
        }

        public int IstUStVAMinderungMoeglich(BuchungBilanzBase buchung, out UStVAMinderungKonten minderungFuer)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            // The service returns the int result and fills minderungFuer through the out
            // parameter.
            return Client.IstUStVAMinderungMoeglich(out minderungFuer, TransportCompressor.Box(buchung));
        }

        public int IstUStVAMinderungGesetzt(long buchungId)
        {
            // Id 0 returns 0 without a call; any other id, negative ones included, goes to the
            // service.
            if (buchungId == 0)
            {
                return 0;
            }
            else
            {
                return Client.IstUStVAMinderungGesetzt(buchungId);
            }
        }

        public void SpeichernUStVAMinderung(BuchungBilanzBase buchung, int kennziffer, UStVAMinderungKonten minderungFuer, long stornierteBuchungId)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            // The Buchung is boxed; kennziffer and the storno id are forwarded unchecked.
            Client.SpeichernUStVAMinderung(TransportCompressor.Box(buchung), kennziffer, minderungFuer, stornierteBuchungId);
        }

        public void LoeschenUStVAMinderung(long buchungId)
        {
            // Id 0 is a no-op.
            if (buchungId == 0)
            {
                return;
            }
            Client.LoeschenUStVAMinderung(buchungId);
        }

        public bool IsRapUrsprungsbuchung(long buchungId)
        {
            // Id 0 returns false without contacting the service.
            if (buchungId == 0)
            {
                return false;
            }
            return Client.IsRapUrsprungsbuchung(buchungId);
        }

        public bool IsActiveUStVASecond(long mandantId, short year)
        {
            // The year is a short and is forwarded unchanged.
            return Client.IsActiveUStVASecond(mandantId, year);
        }

        public bool IsUStVASecondActivationRunning(long mandantid, out string text)
        {
            // The service fills the text through the out parameter before the flag is returned.
            return Client.IsUStVASecondActivationRunning(out text, mandantid);
        }

        internal UStVA.UStVAFirst_ContainerCheck UStVAFirst_CheckUStVA(Dictionary<BuchungBilanz, (bool, BuchungBilanz)> buchungenMitOriginal)
        {
            #region Args-Check
            if (buchungenMitOriginal == null)
            {
                throw new ArgumentNullException("buchungenMitOriginal");
            }
            #endregion
            // The dictionary from Buchung to a flag and original Buchung is boxed as one payload.
            return TransportCompressor.UnBox<UStVA.UStVAFirst_ContainerCheck>(
                Client.UStVAFirst_CheckUStVA(TransportCompressor.Box(buchungenMitOriginal)));
        }

        /// <param name="buchungIds">Vom Client zu entfernende Ids.</param>
        internal bool UStVAFirst_CheckUStVAInPool(IEnumerable<long> buchungIds, bool isRemoving)
        {
            if (buchungIds == null)
            {
                throw new ArgumentNullException("buchungIds");
            }
            // An empty sequence returns false without a call.
            if (!buchungIds.Any())
            {
                return false;
            }
            return Client.UStVAFirst_CheckUStVAInPool(buchungIds.ToArray(), isRemoving);
        }

        /// <param name="buchungen">Die Buchungen die auf modifizierte UStVA-Details geprüft werden sollen.</param>
        internal Dictionary<Guid, UStVABuchungsZusatz> UStVASecond_CheckUStVADialoge(
            IEnumerable<(BuchungBilanz, bool)> buchungen)
        {
            #region Args-check
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            #endregion
            // The sequence is materialised into a List before boxing.
            var data = Client.UStVASecond_CheckUStVADialoge(TransportCompressor.Box(buchungen.ToList()));
            return TransportCompressor.UnBox<Dictionary<Guid, UStVABuchungsZusatz>>(data);
        }

        internal bool UStVASecond_IsUStVAInPool(long mandantId, IEnumerable<long> buchungIds)
        {
            if (buchungIds == null)
            {
                throw new ArgumentNullException("buchungIds");
            }
            // Empty input returns false without a service call.
            if (!buchungIds.Any())
            {
                return false;
            }
            return Client.UStVASecond_IsUStVAInPool(mandantId, buchungIds.ToArray());
        }

        internal bool UStVASecond_ResetMeldungMitStornoBuchung(IEnumerable<long> meldungIds, out List<string> fehler)
        {
            // Delegated to the repository, which also fills the error list.
            return UStVARepository.UStVASecond_ResetMeldungMitStornoBuchung(meldungIds, out fehler);
        }

        internal Dictionary<long, List<UStVASecondBuchung>> UStVASecond_LoadUStVABuchungen(IEnumerable<long> buchungIds)
        {
            // Delegated to the repository; the ids are forwarded unchecked.
            return UStVARepository.UStVASecond_LoadUStVABuchungen(buchungIds);
        }

        internal List<long> UStVASecond_IsMigrationAltePgUStVA(IEnumerable<long> buchungIds)
        {
            // ToArray throws ArgumentNullException on a null sequence; the service's array reply
            // is turned into a list.
            return Client.UStVASecond_IsMigrationAltePgUStVA(buchungIds.ToArray()).ToList();
        }

        public DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year)
        {
            // Forwarded unchanged; the service supplies the date.
            return Client.GetLetzteUStVAAbgabeDateTime(mandantId, year);
        }

        public bool PruefenUStIdNummerAuslaendisch(long mandantId, string idNummer, long idNummerPersonId,
            out string ergebnistext, out short ergebnis, out string pdfDatei, out byte[] pdfDateiInhalt)
        {
            bool success;
            TransportBox data;
            // The success flag is kept apart from the boxed payload.
            success = Client.PruefenUStIdNummerAuslaendisch(out data, mandantId, idNummer, idNummerPersonId);
            object[] o = data == null ? null : TransportCompressor.UnBox<object[]>(data);
            // The payload must hold exactly four elements: text, a short result, a file name and
            // file bytes. Any other shape fills fallback values and returns false whatever the
            // service flag was.
            if (o == null || o.Length != 4)
            {
                ergebnistext = "Ungültiger Client Box Aufbau.";
                ergebnis = 0;
                pdfDatei = string.Empty;
                pdfDateiInhalt = null;
                return false;
            }
            ergebnistext = o[0] as string;
            // The unboxing cast requires a boxed short; an int or other type throws
            // InvalidCastException.
            ergebnis = (short)o[1];
            pdfDatei = o[2] as string;
            pdfDateiInhalt = o[3] as byte[];
            return success;
        }

        public Sachkonto SaveSachkonto(Sachkonto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            // The saved Sachkonto comes back boxed and is returned as a new object; the argument
            // is not updated.
            return TransportCompressor.UnBox<Sachkonto>(Client.SaveSachkonto(TransportCompressor.Box(konto)));
        }

        public Personenkonto SavePersonenkonto(Personenkonto konto)
        {
            if (konto == null)
            {
                throw new ArgumentNullException("konto");
            }
            // The second argument to the service is always false here.
            return TransportCompressor.UnBox<Personenkonto>(Client.SavePersonenkonto(TransportCompressor.Box(konto), false));
        }

        public long CopyArchivKontoToMandant(long mandantId, long archivKontoId)
        {
            // Returns the long the service produces for the copied account; both ids are forwarded
            // unchecked.
            return Client.CopyArchivKontoToMandant(mandantId, archivKontoId);
        }

        /// <summary>
        /// Prüft ob die angegebene Buchung innerhalb einer Splitt-Hauptwährungs- Buchung vorkommt, liefert dann auch die Hauptbuchung zurück
        /// </summary>
        public bool IsSplittVerbund(BuchungBilanz buchung, out BuchungBilanz hauptbuchung, out List<BuchungBilanz> splittBuchungen)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            TransportBox data;
            // The flag comes directly from the service; the related Buchungen come through the out
            // box.
            bool result = Client.IsSplittVerbund(out data, buchungData);
            // The box holds an object array with the Hauptbuchung at index 0 and the Splitt
            // Buchungen at index 1.
            object[] container = TransportCompressor.UnBox<object[]>(data);
            hauptbuchung = container[0] as BuchungBilanz;
            splittBuchungen = container[1] as List<BuchungBilanz>;
            return result;
        }

        public Dictionary<long, KeyValuePair<long, List<long>>> IsSplittVerbundSimple(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ,
            BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds)
        {
            // A null or empty sequence returns an empty dictionary without a call; Count()
            // enumerates the whole sequence.
            if (buchungIds == null || buchungIds.Count() == 0)
            {
                return new Dictionary<long, KeyValuePair<long, List<long>>>();
            }
            // The sequence itself is boxed, not copied into an array first.
            return TransportCompressor.UnBox<Dictionary<long, KeyValuePair<long, List<long>>>>(
                Client.IsSplittVerbundSimple(mandantId, wirtschaftsjahrId,
                    typ, betragTyp, buchungIds == null ? null : TransportCompressor.Box(buchungIds)));
        }

        public Buchungdetail LoadBuchungDetail(long buchungId)
        {
            TransportBox data = Client.LoadBuchungDetail(buchungId);
            // A null box yields null.
            if (data == null)
            {
                return null;
            }
            return TransportCompressor.UnBox<Buchungdetail>(data);
        }

        public BuchungTKonten LoadBuchungTKonten(long buchungId)
        {
            TransportBox data = Client.LoadBuchungTKonten(buchungId);
            // A null box yields null, as in LoadBuchungDetail.
            if (data == null)
            {
                return null;
            }
            return TransportCompressor.UnBox<BuchungTKonten>(data);
        }

        /// <summary>
        /// Liefert die Summe der Ergebnis der Buchungen.
        /// </summary>
        public Dictionary<BuchungBilanzTypen, decimal> LoadSummeErgebnis(long mandantId, long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen)
        {
            #region Argument-Check
            // Both ids must be positive and typen must be given; the first failing check throws.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (wirtschaftsjahrId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", "wirtschaftsjahrId");
            }
            else if (typen == null)
            {
                throw new ArgumentNullException("typen");
            }
            #endregion

            // The types are copied into an array; an empty list is forwarded.
            BuchungBilanzTypen[] arrayTypen = new List<BuchungBilanzTypen>(typen).ToArray();

            TransportBox data = Client.LoadSummeErgebnis(mandantId, wirtschaftsjahrId, arrayTypen);
            return TransportCompressor.UnBox<Dictionary<BuchungBilanzTypen, decimal>>(data);
        }

        /// <summary>
        /// Liefert die Summe der Konten, welche den Buchungsarten entsprechen.
        /// Die Parameter können im Gegensatz zur Datenbank-Methode nicht null sein!
        /// </summary>
        public Dictionary<BuchungBilanzTypen, decimal> LoadSummeBuchungsart(long mandantId, long wirtschaftsjahrId,
            IEnumerable<BuchungBilanzTypen> typen, IEnumerable<BuchungswertKennzeichen> arten)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (wirtschaftsjahrId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", "wirtschaftsjahrId");
            }
            else if (typen == null)
            {
                throw new ArgumentNullException("typen");
            }
            else if (arten == null)
            {
                throw new ArgumentNullException("arten");
            }
            #endregion

            // Both sequences are copied into arrays; empty ones are forwarded.
            BuchungBilanzTypen[] typnen = new List<BuchungBilanzTypen>(typen).ToArray();
            BuchungswertKennzeichen [] kennzeichen = new List<BuchungswertKennzeichen>(arten).ToArray();

            TransportBox data = Client.LoadSummeBuchungsart(mandantId, wirtschaftsjahrId, typnen, kennzeichen);
            return TransportCompressor.UnBox<Dictionary<BuchungBilanzTypen, decimal>>(data);
        }

        public List<long[]> FindPossibleOposBalances(long mandantId, long kontenplanId, DateTime stichtag)
        {
            // Delegated to the repository; each long array in the result comes from it unchanged.
            return OposBelegRepository.FindPossibleBalances(mandantId, kontenplanId, stichtag);
        }

        public IList<BankSearchResult> SearchBanken(string searchText, int maxResult, BankSearchParameters parameters = null)
        {
            // Delegated to the repository; parameters may be null.
            return StammdatenBankRepository.SearchBanken(searchText, maxResult, parameters);
        }

        /// <summary>
        /// The reports of the given archive, all report types (AuswertungenForm lists them).
        /// </summary>
        public Dictionary<long, Vallalia.Rechnungswesen.Design.ReportBaseEx> LoadReports(ArchivKennzeichnen archiv)
        {
            // Both trailing filter arguments are null, which per the summary returns all report
            // types.
            TransportBox data = Client.LoadReports(archiv, null, null);
            return TransportCompressor.UnBox<Dictionary<long, Vallalia.Rechnungswesen.Design.ReportBaseEx>>(data);
        }

        public void AsyncCalculateReportC1(ReportViewSelectableBase viewReport,
            long mandantId, DateTime stichtag, DateTime druckdatum, float dpi,
            ReadFromStream readFromStream, object readFromStreamUserState)
        {
            #region Argument-Check
            // Only viewReport is checked; the numbers and dates are forwarded unchecked.
            if (viewReport == null)
            {
                throw new ArgumentNullException("viewReport");
            }
            #endregion
            TransportBox data = TransportCompressor.Box<ReportViewSelectableBase>(viewReport);
            // Starts the calculation and returns at once; the callback and its user state travel
            // as a two-element array in the async state and WorkerCalculateReportC1 delivers the
            // result.
            Client.BeginCalculateReportC1(data, mandantId, stichtag, druckdatum, dpi,
                WorkerCalculateReportC1, new object[] { readFromStream, readFromStreamUserState });
        }

        /// <summary>
        /// Runs when the async call completes, which may be on another thread than the one that
        /// started it.
        /// </summary>
        private void WorkerCalculateReportC1(IAsyncResult ar)
        {
            // Unpacks the callback at index 0 and its user state at index 1, matching the array
            // built when the call started.
            ReadFromStream readFromStream = (ReadFromStream)((object[])ar.AsyncState)[0];
            object readFromStreamUserState = ((object[])ar.AsyncState)[1];
            // End returns the result stream; it is disposed once readFromStream returns, so the
            // callback must finish reading before it returns.
            using (Stream dataStream = Client.EndCalculateReportC1(ar))
            {
                readFromStream(dataStream, readFromStreamUserState);
            }
        }

        public void AsyncCalculateReportXls(ReportViewSelectableBase viewReport,
            long mandantId, DateTime stichtag, DateTime druckdatum, float dpi,
            ReadFromStream readFromStream, object readFromStreamUserState)
        {
            #region Argument-Check
            if (viewReport == null)
            {
                throw new ArgumentNullException("viewReport");
            }
            #endregion
            TransportBox data = TransportCompressor.Box<ReportViewSelectableBase>(viewReport);
            // Same pattern as AsyncCalculateReportC1, completed by WorkerCalculateReportXls.
            Client.BeginCalculateReportXls(data, mandantId, stichtag, druckdatum, dpi,
                WorkerCalculateReportXls, new object[] { readFromStream, readFromStreamUserState });
        }

        private void WorkerCalculateReportXls(IAsyncResult ar)
        {
            ReadFromStream readFromStream = (ReadFromStream)((object[])ar.AsyncState)[0];
            object readFromStreamUserState = ((object[])ar.AsyncState)[1];
            // The stream is disposed after the callback, as for the C1 report.
            using (Stream dataStream = Client.EndCalculateReportXls(ar))
            {
                readFromStream(dataStream, readFromStreamUserState);
            }
        }

        public void AsyncLoadDokumentContent(long dokumentId, ReadFromStream readFromStream, object readFromStreamUserState)
        {
            // Ids of zero or below are rejected before the async call starts.
            if (dokumentId <= 0)
            {
                throw new ArgumentException("Ungültige Dokument-Id übergeben.", "dokumentId");
            }
            // Completion is handled by WorkerLoadDokumentContent with the same two-element state
            // array.
            Client.BeginLoadDokumentContent(dokumentId, WorkerLoadDokumentContent, new object[] { readFromStream, readFromStreamUserState });
        }

        private void WorkerLoadDokumentContent(IAsyncResult ar)
        {
            ReadFromStream readFromStream = (ReadFromStream)((object[])ar.AsyncState)[0];
            object readFromStreamUserState = ((object[])ar.AsyncState)[1];
            // The document content stream lives only while readFromStream runs.
            using (Stream dataStream = Client.EndLoadDokumentContent(ar))
            {
                readFromStream(dataStream, readFromStreamUserState);
            }
        }

        public void SaveAbstimmungen(long mandantId, List<KontenAbstimmung> abstimmungen)
        {
            // The service returns the saved list; its entries are matched to the caller's list by
            // position.
            var data = TransportCompressor.UnBox<List<KontenAbstimmung>>(Client.SaveAbstimmungen(
                mandantId, TransportCompressor.Box(abstimmungen)));
            #region Update der Ids und Zeitpunkte
            // Copies the server's Changed, Id, change time and user back onto the caller's
            // objects. Example: input [new A, existing B] returns [A with Id 17, B updated]; A
            // then carries Id 17. The loop follows the reply's count, so the caller's list must be
            // at least as long.
            for (int i = 0; i < data.Count; i++)
            {
                abstimmungen[i].Changed = data[i].Changed;
                abstimmungen[i].Id = data[i].Id;
                abstimmungen[i].GeaendertAm = data[i].GeaendertAm;
                abstimmungen[i].GeaendertVon = data[i].GeaendertVon;
            }
            #endregion
        }

        public void DeleteAbstimmungen(long mandantId, List<KontenAbstimmung> abstimmungen)
        {
            // Deletion sends the whole list boxed; nothing comes back.
            TransportBox data = TransportCompressor.Box(abstimmungen);
            Client.DeleteAbstimmungen(mandantId, data);
        }

        public byte[] LoadTemplate(long mandantId, string fileName)
        {
            // The template bytes arrive boxed and are unboxed into a byte array.
            return TransportCompressor.UnBox<byte[]>(Client.LoadTemplate(mandantId, fileName));
        }

        /// <summary>
        /// Liefert null falls kein Firmenuser bzw. den Firmennamen des Firmenusers.
        /// </summary>
        public string UserNameFrom(long mandantId, string kuerzel)
        {
            return Client.UserNameFrom(mandantId, kuerzel);
        }

        public Dictionary<long, KontenAbstimmStatus> LoadAbtimmStatusse(long wirtschaftsJahrId)
        {
            // The service method is LoadAbstimmStatusse; the reply maps ids to statuses.
            var data = Client.LoadAbstimmStatusse(wirtschaftsJahrId);
            return TransportCompressor.UnBox<Dictionary<long, KontenAbstimmStatus>>(data);
        }

        public void DeleteAbstimmStatus(long mandantId, long abstimmStatusId)
        {
            // Both ids are forwarded unchecked.
            Client.DeleteAbstimmStatus(mandantId, abstimmStatusId);
        }

        public void SaveAbstimmStatus(KontenAbstimmStatus abstimmStatus)
        {
            // The status is saved and the server's Changed, Id, change time and user are copied
            // back onto the caller's object.
            KontenAbstimmStatus stat = 
                TransportCompressor.UnBox<KontenAbstimmStatus>(Client.SaveAbstimmStatus(TransportCompressor.Box(abstimmStatus)));
            abstimmStatus.Changed = stat.Changed;
            abstimmStatus.Id = stat.Id;
            abstimmStatus.GeaendertAm = stat.GeaendertAm;
            abstimmStatus.GeaendertVon = stat.GeaendertVon;
        }

        public Dictionary<long, BuchungKorrektur> LoadBuchungKorrekturen(long mandantId,
            BuchungBilanzTypen typ, IEnumerable<long> buchIds, bool mitTeilbuchungen)
        {
            // Null Buchung ids are forwarded as null.
            var data = Client.LoadBuchungKorrekturen(mandantId, typ,
                buchIds != null ? buchIds.ToArray() : null, mitTeilbuchungen);
            return TransportCompressor.UnBox<Dictionary<long, BuchungKorrektur>>(data);
        }

        /// <summary>
        /// Durchsucht die Umbuchung/Abschluss Tabellen von Hydra nach bestimmten Merkmalen.
        /// </summary>
        public List<BuchungBilanzBase> Search(long mandantid, long wirtschaftsjahrId,
            string dateMode, DateTime startDate, DateTime endeDate,
            string betragMode, decimal startBetrag, decimal endeBetrag,
            string belegnummerMode, string belegnummer,
            string belegnummer2Mode, string belegnummer2,
            string erfassungstextMode, string erfassungstext)
        {
            // Each mode string and its values are forwarded in pairs unchanged; the reply is
            // unboxed as a list of Buchungen.
            TransportBox data = Client.Search(mandantid, wirtschaftsjahrId,
                dateMode, startDate, endeDate, betragMode, startBetrag, endeBetrag,
                belegnummerMode, belegnummer, belegnummer2Mode, belegnummer2,
                erfassungstextMode, erfassungstext);
            return TransportCompressor.UnBox<List<BuchungBilanzBase>>(data);
        }

        public AfaBuchungBilanzContainer GetAfaBuchungBilanzContainer(AfaBuchungBilanzContainer container)
        {
            #region Args-Check
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            #endregion

            // The container is written to a temp file that is registered with TempFileManager.
            string tmpFileName = Path.GetTempFileName();
            Vallalia.IO.TempFileManager.AddTempFile(tmpFileName, false);

            // BinaryFormatter writes the container into the temp file; the stream is flushed and
            // closed before the file is reopened.
            using (var f = File.Create(tmpFileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(f, container);
                f.Flush();
            }

            // The file is reopened and passed as the request stream; it stays open until the reply
            // is read.
            using (var f = File.Open(tmpFileName, FileMode.Open))
            {
                using (Stream writeStream = Client.GetAfaBuchungBilanzContainer(f))
                {
                    // The reply is read with TransportCompressor.TransportBinder set as Binder,
                    // which governs how type names in the stream are resolved.
                    BinaryFormatter bf = new BinaryFormatter { Binder = TransportCompressor.TransportBinder };
                    // Returning inside the usings disposes the reply stream and then the file
                    // stream after deserialization.
                    return (AfaBuchungBilanzContainer)bf.Deserialize(writeStream);
                }
            }
        }

        public bool NeedAnlagValidWizard(BuchungBilanz buchung, bool remove)
        {
            #region Args-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            #endregion
            TransportBox buchungData = (TransportBox)TransportCompressor.Box(buchung);
            // The remove flag is forwarded with the boxed Buchung.
            return Client.NeedAnlagValidWizard(buchungData, remove);
        }

        /// <summary>
        /// Liefert, falls gefunden eine gültige AKonto.ID, ansonsten 0.
        /// </summary>
        public long FindImportableArchivKontoForMandant(long mandantId, Kontenplan kontenplan, string ktoNr, out bool isHauptKonto)
        {
            #region Args-Check
            if (kontenplan == null)
            {
                throw new ArgumentNullException("kontenplan");
            }
            #endregion

            // The Kontenplan is boxed and isHauptKonto is filled by the service.
            return Client.FindImportableArchivKontoForMandant(out isHauptKonto,
                mandantId, TransportCompressor.Box(kontenplan), ktoNr);
        }

        /// <summary>
        /// Created on first access with this service and reused afterwards.
        /// </summary>
        public FibuClinetServiceKam Kam => _fibuClinetServiceKam ?? (_fibuClinetServiceKam = new FibuClinetServiceKam(this));

        public Kasse LoadKasseEinstellungen(long mandantId, long kontoId)
        {
            #region Argument-Check
            // Both ids must be positive; the Kasse settings are loaded per Konto.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            return TransportCompressor.UnBox<Kasse>(Client.LoadKasseEinstellungen(mandantId, kontoId));
        }

        public Kasse SaveKasseEinstellungen(Kasse einstellungen)
        {
            #region Argument-Check
            if (einstellungen == null)
            {
                throw new ArgumentNullException("einstellungen");
            }
            #endregion
            // The saved settings come back boxed and are returned as a new object.
            return TransportCompressor.UnBox<Kasse>(Client.SaveKasseEinstellungen(TransportCompressor.Box(einstellungen)));
        }

        public KassenZeitraumdaten LoadKasseZeitraumdaten(long mandantId, long kontoId, long wjId)
        {
            #region Argument-Check
            // All three ids must be positive.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            else if (wjId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", "wjId");
            }
            #endregion
            return TransportCompressor.UnBox<KassenZeitraumdaten>(Client.LoadKasseZeitraumdaten(mandantId, kontoId, wjId));
        }

        public KassenZeitraumdaten SaveKasseZeitraumdaten(KassenZeitraumdaten zrdata)
        {
            #region Argument-Check
            if (zrdata == null)
            {
                throw new ArgumentNullException("zrdata");
            }
            #endregion
            // The saved Zeitraumdaten come back as a new object.
            return TransportCompressor.UnBox<KassenZeitraumdaten>(Client.SaveKasseZeitraumdaten(TransportCompressor.Box(zrdata)));
        }

        public List<KassenBuchung> LoadKasseBuchungen(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            #region Argument-Check
            // Only the ids are checked; the date range is forwarded as given.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            return TransportCompressor.UnBox<List<KassenBuchung>>(Client.LoadKasseBuchungen(mandantId, kontoId, vonDatum, bisDatum));
        }

        public List<KassenBuchung> LoadKasseBuchungenEx(long mandantId, long kontoId, string fuerTage)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // fuerTage is forwarded as a string unchanged.
            return TransportCompressor.UnBox<List<KassenBuchung>>(Client.LoadKasseBuchungenEx(mandantId, kontoId, fuerTage));
        }

        public List<KassenBuchung> LoadKasseBuchungHistory(long mandantId, long buchungId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (buchungId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Buchung-Id angegeben.", "buchungId");
            }
            #endregion
            // Returns the history list the service stores for that Buchung.
            return TransportCompressor.UnBox<List<KassenBuchung>>(Client.LoadKasseBuchungHistory(mandantId, buchungId));
        }

        public List<KassenBericht> LoadKassenBerichtHistory(long mandantId, long kassenberichtId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kassenberichtId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Buchung-Id angegeben.", "kassenberichtId");
            }
            #endregion
            // The error message mentions a Buchung id although the value is a Kassenbericht id.
            return TransportCompressor.UnBox<List<KassenBericht>>(Client.LoadKassenBerichtHistory(mandantId, kassenberichtId));
        }

        /// <summary>
        /// Liefert Kassenbuchungstexte absteigend vom bisDatum.
        /// </summary>
        public List<KeyValuePair<DateTime, string>> LoadKasseBuchungstexte(long mandantId, long kontoId, DateTime bisDatum, int limit)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // limit is forwarded unchecked; ordering is done by the service, per the summary.
            return TransportCompressor.UnBox<List<KeyValuePair<DateTime, string>>>(Client.LoadKasseBuchungstexte(mandantId, kontoId, bisDatum, limit));
        }

        public List<KassenBuchung> SaveKasseBuchungen(IEnumerable<KassenBuchung> buchungen)
        {
            #region Argument-Check
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            #endregion
            // The sequence is boxed as one payload; the saved Buchungen come back as a list.
            return TransportCompressor.UnBox<List<KassenBuchung>>(Client.SaveKasseBuchungen(TransportCompressor.Box(buchungen)));
        }

        public void DeleteKasseBuchungen(IEnumerable<KassenBuchung> buchungen)
        {
            #region Argument-Check
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            #endregion
            // Boxed as one payload; nothing comes back.
            Client.DeleteKasseBuchungen(TransportCompressor.Box(buchungen));
        }

        public DateTime GetKasseEndgueltigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            else if (wjId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", "wjId");
            }
            #endregion
            // Calls GetKasseEndgültigFibuBis and unboxes a DateTime.
            return TransportCompressor.UnBox<DateTime>(Client.GetKasseEndgültigFibuBis(mandantId, kontoId, wjId, inFibu));
        }

        public decimal[] GetKasseEinnahmenAusgaben(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // The meaning and order of the decimals in the array are set by the service.
            return TransportCompressor.UnBox<decimal[]>(Client.GetKasseEinnahmenAusgaben(mandantId, kontoId, vonDatum, bisDatum));
        }

        public int GetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, DateTime datum)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (wirtschaftsjahrId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", "wirtschaftsjahrId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // The reply unboxes to an int.
            return TransportCompressor.UnBox<int>(Client.GetKasseLetzteBelegnummer(mandantId, wirtschaftsjahrId, kontoId, datum));
        }

        public DateTime GetKasseLetztesBuchungsdatum(long mandantId, long kontoId, DateTime datum, bool geloeschte)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // The geloeschte flag is forwarded unchanged; the reply unboxes to a DateTime.
            return TransportCompressor.UnBox<DateTime>(Client.GetKasseLetztesBuchungsdatum(mandantId, kontoId, datum, geloeschte));
        }

        public void UpdateBelegnummern(long mandantId, long kontoId, DateTime bisDatum, long belegNr, int wert)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // All values after the ids are forwarded unchecked.
            Client.UpdateBelegnummern(mandantId, kontoId, bisDatum, belegNr, wert);
        }

        public Dictionary<DateTime, int> GetKasseBebuchteTage(long mandantId, long kontoId, long wjId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            else if (wjId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", "wjId");
            }
            #endregion
            // The reply maps a date to an int.
            return TransportCompressor.UnBox<Dictionary<DateTime, int>>(Client.GetKasseBebuchteTage(mandantId, kontoId, wjId));
        }

        public Dictionary<DateTime, KassenBericht> LoadKassenBerichte(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // The reply maps a date to a Kassenbericht.
            return TransportCompressor.UnBox<Dictionary<DateTime, KassenBericht>>(Client.LoadKassenBerichte(mandantId, kontoId, vonDatum, bisDatum));
        }

        public List<KassenBericht> SaveKassenBerichte(IEnumerable<KassenBericht> kassenberichte)
        {
            // No null check here; whatever sequence is passed is boxed.
            return TransportCompressor.UnBox<List<KassenBericht>>(Client.SaveKassenBerichte(TransportCompressor.Box(kassenberichte)));
        }

        public void DeleteKassenberichte(List<KassenBericht> kassenberichte)
        {
            #region Argument-Check
            if (kassenberichte == null)
            {
                throw new ArgumentNullException("kassenberichte");
            }
            #endregion
            // The list is boxed and sent; nothing comes back.
            Client.DeleteKassenberichte(TransportCompressor.Box(kassenberichte));
        }

        public List<KassenBerichtBewegung> LoadKassenBerichtBewegungen(long mandantId, long kassenberichtId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kassenberichtId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Kassenbericht-Id angegeben.", "kassenberichtId");
            }
            #endregion
            // Both ids must be positive.
            return TransportCompressor.UnBox<List<KassenBerichtBewegung>>(Client.LoadKassenBerichtBewegungen(mandantId, kassenberichtId));
        }

        public List<KassenBerichtBewegung> SaveKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen)
        {
            // A null list throws ArgumentException rather than ArgumentNullException.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (bewegungen == null)
            {
                throw new ArgumentException("Kassenberichtbewegungen");
            }
            // The saved movements come back as a new list.
            return TransportCompressor.UnBox<List<KassenBerichtBewegung>>(Client.SaveKassenBerichtBewegungen(mandantId, TransportCompressor.Box(bewegungen)));
        }

        public void DeleteKassenBerichtBewegungen(long mandantId, List<KassenBerichtBewegung> bewegungen)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (bewegungen == null)
            {
                throw new ArgumentException("Kassenberichtbewegungen");
            }
            #endregion
            // The list is boxed and sent with the Mandant id.
            Client.DeleteKassenBerichtBewegungen(mandantId, TransportCompressor.Box(bewegungen));
        }

        public string GetLizenznehmer(long mandantId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            #endregion
            // The service returns the string directly, without unboxing.
            return Client.GetLizenznehmer(mandantId);
        }

        public UserLizenzCollection GetLizenzen()
        {
            // Returned directly from the service.
            return Client.GetLizenzen();
        }

        public LicenseCheckResult CheckLicenceNewErfassung(long mandantId, DateTime belegdatum)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            #endregion
            // The Belegdatum is forwarded unchecked.
            return Client.CheckLicenceNewErfassung(mandantId, belegdatum);
        }

        public LicenseCheckResult CheckLicenceNewKassenkonto(long mandantId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            #endregion
            return Client.CheckLicenceNewKassenkonto(mandantId);
        }

        public int GetKassePrivilege(long mandantId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            #endregion
            // The int privilege value comes directly from the service.
            return Client.GetKassePrivilege(mandantId);
        }

        public Dictionary<string, List<Dokument>> LoadKasseDokumente(long mandantId, long kontoId, DateTime vonDatum, DateTime bisDatum)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kontoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Konten-Id angegeben.", "kontoId");
            }
            #endregion
            // The reply maps a string key to a list of documents.
            TransportBox data = Client.LoadKasseDokumente(mandantId, kontoId, vonDatum, bisDatum);
            return TransportCompressor.UnBox<Dictionary<string, List<Dokument>>>(data);
        }

        public List<Dokument> LoadKasseBuchungDokumente(long mandantId, long buchungId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (buchungId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Buchung-Id angegeben.", "buchungId");
            }
            #endregion
            // Both ids must be positive.
            TransportBox data = Client.LoadKasseBuchungDokumente(mandantId, buchungId);
            return TransportCompressor.UnBox<List<Dokument>>(data);
        }

        public void SaveKasseBuchungDokument(KassenBuchung buchung, long dokumentId)
        {
            #region Argument-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            else if (dokumentId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Dokument-Id angegeben.", "dokumentId");
            }
            #endregion
            // The Buchung is boxed and sent with the positive document id.
            Client.SaveKasseBuchungDokument(TransportCompressor.Box(buchung), dokumentId);
        }

        public void DeleteKasseBuchungDokument(KassenBuchung buchung, long dokumentId)
        {
            #region Argument-Check
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            else if (dokumentId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Dokument-Id angegeben.", "dokumentId");
            }
            #endregion
            // Same checks as SaveKasseBuchungDokument before the delete call.
            Client.DeleteKasseBuchungDokument(TransportCompressor.Box(buchung), dokumentId);
        }

        public Stream ExportKasseBuchungen(long mandantId, IEnumerable<long> buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (buchungIds == null)
            {
                throw new ArgumentNullException("buchungIds");
            }
            #endregion
            // The service stream is returned directly; the caller owns and disposes it.
            return Client.ExportKasseBuchungen(mandantId, TransportCompressor.Box(buchungIds), torderelBerater, torderelMandant, copyToVbMandant);
        }

        public Web.Dxso SaveKasseDxsoExport(List<KassenBuchung> buchungen, Web.Dxso dxso)
        {
            #region Argument-Check
            if (buchungen == null)
            {
                throw new ArgumentNullException("buchungen");
            }
            else if (dxso == null)
            {
                throw new ArgumentNullException("dxso");
            }
            #endregion
            // Both objects are boxed separately and the saved Dxso comes back boxed.
            return TransportCompressor.UnBox<Web.Dxso>(Client.SaveKasseDxsoExport(TransportCompressor.Box(buchungen), TransportCompressor.Box(dxso)));
        }

        public Web.Dxso LoadKasseDxso(long mandantId, long dxsoId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (dxsoId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Dxso-Id angegeben.", "dxsoId");
            }
            #endregion
            // Both ids must be positive.
            return TransportCompressor.UnBox<Web.Dxso>(Client.LoadKasseDxso(mandantId, dxsoId));
        }

        public Person LoadPerson(long personId)
        {
            #region Argument-Check
            if (personId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Person-Id angegeben.", "personId");
            }
            #endregion
            // Ids of zero or below throw before the call.
            return TransportCompressor.UnBox<Person>(Client.LoadPerson(personId));
        }

        public Kontenplan GetKontenplan(long id)
        {
            // Id 0 returns null without a call; a null reply also yields null.
            if (id == 0)
            {
                return null;
            }
            TransportBox data = Client.GetKontenplan(id);
            if (data == null)
            {
                return null;
            }
            return TransportCompressor.UnBox<Kontenplan>(data);
        }

        public string GetCurrentWebUserName()
        {
            // Returned directly from the service.
            return Client.GetCurrentWebUserName();
        }

        public GliederungKontoKommentarCollection LoadKommentare(long mandantId, long wirtschaftsjahrId, BuchungSearchDates buchungSearchDate,
            GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, params long[] objektIds)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandant-Id angegeben.", "mandantId");
            }
            else if (objektIds == null)
            {
                throw new ArgumentNullException("objektIds");
            }
            #endregion
            // The params array is required but may be empty; it is boxed as one payload.
            return TransportCompressor.UnBox<GliederungKontoKommentarCollection>(Client.LoadKommentare(mandantId, wirtschaftsjahrId,
                buchungSearchDate, zuordnung, TransportCompressor.Box(objektIds)));
        }

        public List<GliederungKontoKommentar> LoadKommentarHistory(long mandantId, long kommentarId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kommentarId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Kommentar-Id angegeben.", "kommentarId");
            }
            #endregion
            // Both ids must be positive.
            return TransportCompressor.UnBox<List<GliederungKontoKommentar>>(Client.LoadKommentarHistory(mandantId, kommentarId));
        }

        public void SaveKommentare(long mandantId, GliederungKontoKommentarCollection collection, params GliederungKontoKommentar[] kommentare)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (kommentare == null)
            {
                throw new ArgumentNullException("kommentare");
            }
            #endregion
            // The service returns the saved comments as an array aligned by position with the
            // input.
            var data = TransportCompressor.UnBox<GliederungKontoKommentar[]>(
                Client.SaveKommentare(mandantId, TransportCompressor.Box(kommentare)));
            for (int i = 0; i < kommentare.Length; i++)
            {
                // Id is checked before Merge so a comment that was unsaved is still recognised as
                // new and added to the collection once.
                if (kommentare[i].Id == 0 && collection != null)
                {
                    collection.AddKommentar(kommentare[i]);
                }
                // Merges the server's version of each comment into the caller's object, passing
                // true.
                kommentare[i].Merge(data[i], true);
            }
        }

        public GliederungKontoKommentar SaveKommentar(GliederungKontoKommentar kommentar)
        {
            #region Argument-Check
            if (kommentar == null)
            {
                throw new ArgumentNullException("kommentar");
            }
            #endregion
            // Sends a one-element array with the comment's own MandantId, which is not checked,
            // and returns the first element of the reply.
            return TransportCompressor.UnBox<GliederungKontoKommentar[]>(
                Client.SaveKommentare(kommentar.MandantId, TransportCompressor.Box(new[] { kommentar })))[0];
        }

        public Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object> LoadKommentareSettings(long mandantId)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            #endregion
            // The reply maps config keys to untyped values.
            return TransportCompressor.UnBox<Dictionary<GliederungKontoKommentar.ReweKommentarConfigKey, object>>(
                Client.LoadKommentareSettings(mandantId));
        }

        public void SaveKommentareSettings(long mandantId, params KeyValuePair<GliederungKontoKommentar.ReweKommentarConfigKey, object>[] settings)
        {
            #region Argument-Check
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", "mandantId");
            }
            else if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            #endregion
            // The params array of key and value pairs is boxed as one payload.
            Client.SaveKommentareSettings(mandantId, TransportCompressor.Box(settings));
        }

        public object LoadKommentarObject(GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId)
        {
            // The reply is unboxed as a plain object; callers must cast it.
            return TransportCompressor.UnBox<object>(Client.LoadKommentarObject(zuordnung, zuordnungObjektId));
        }

        internal static FibuClientService Create(Web.AspEnvironment environment)
        {
            // Obtains a service client for the environment and passes it to the private
            // constructor.
            Vallalia.Data.Online.WebFibu.FibuServiceClient client = Vallalia.Data.Online.OnlineWebServiceCreator.GetFibuService(environment);

            return new FibuClientService(environment, client);
        }

        private void Logout()
        {
            // Nothing to do without a client.
            if (Client == null)
            {
                return;
            }
            try
            {
                // The current client is closed first in every path through this method.
                Client.Close();
                // With IgnoreLogout set, closing is the whole logout and IsLogout stays false.
                if (IgnoreLogout)
                {
                    return;
                }
                // A new client is needed because the old one is closed; its binding gets
                // five-second open, send and receive timeouts, limiting how long each step of the
                // logout may wait.
                Client = Vallalia.Data.Online.OnlineWebServiceCreator.GetFibuService(Environment);
                var binding = Client.Endpoint.Binding;
                binding.OpenTimeout = TimeSpan.FromSeconds(5);
                binding.SendTimeout = TimeSpan.FromSeconds(5);
                binding.ReceiveTimeout = TimeSpan.FromSeconds(5);
                // The logout call is made and the client closed; IsLogout is set only if both
                // succeed.
                Client.Logout();
                Client.Close();
                IsLogout = true;
            }
            catch
            {
                // A failure in closing, creating or logging out is swallowed and whichever client
                // Client refers to at that point is aborted, so Dispose goes on.
                Client?.Abort();
            }
        }

        public void Dispose()
        {
            // Passes true so the client is logged out as well as the repositories released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The repositories are disposed and cleared whatever the disposing value is; the client is
        /// handled only when disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            _fibuDatenRepository?.Dispose();
            _fibuDatenRepository = null;
            _steuerschluesselRepository?.Dispose();
            _steuerschluesselRepository = null;
            _uStVARepository?.Dispose();
            _uStVARepository = null;
            _oposBelegRepository?.Dispose();
            _oposBelegRepository = null;
            _stammdatenBankRepository?.Dispose();
            _stammdatenBankRepository = null;
            if (disposing)
            {
                if (Client != null)
                {
                    Logout();
                }
                // Cleared even when Logout failed, so later calls cannot reuse the closed or
                // aborted client.
                Client = null;
            }
        }
    }
}
