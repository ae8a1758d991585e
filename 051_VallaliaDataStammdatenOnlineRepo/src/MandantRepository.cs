/*
 * Reads mandant master data through a StammdatenServiceClient resolved by the base class. Four
 * members reach the service: GetIdByNumber, FindMandantRechtsform, GetMandant and GetName. Each
 * resolves a client per call and either returns the service's plain value or unpacks a boxed reply
 * with TransportCompressor.UnBox. GetDataFolder throws NotSupportedException, and every member
 * from SearchMandanten down throws NotImplementedException, so callers in online mode can only use
 * the four service-backed reads.
 */
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class MandantRepository : OnlineRepositoryBase, IMandantRepository
    {
        public MandantRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {
        }

        /// <summary>
        /// Passes the number to the service, which maps it to a mandant id, and returns that long
        /// unchanged.
        /// </summary>
        public long GetIdByNumber(long number)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            return webservice.GetIdByNumber(number);
        }

        /// <summary>
        /// The answer depends on both the mandantId and the stichtag date; this method does no date
        /// handling of its own.
        /// </summary>
        public MandantRechtsform FindMandantRechtsform(long mandantId, DateTime stichtag)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            var mandantRs = webservice.FindMandantRechtsform(mandantId, stichtag);
            // When the service has no Rechtsform for the date, null is returned at once and UnBox
            // is never called; callers must therefore handle a null result.
            if (mandantRs == null)
                return null;
            return TransportCompressor.UnBox<MandantRechtsform>(mandantRs);
        }

        public Mandant GetMandant(long id)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // Unlike FindMandantRechtsform, the reply is passed straight to UnBox without a null
            // check first.
            var mandant = webservice.GetMandant(id);
            return TransportCompressor.UnBox<Mandant>(mandant);
        }

        public string GetName(long id, bool includeNumber)
        {
            var webservice = ResolveWebservice<StammdatenServiceClient>();
            // includeNumber is forwarded unchanged, so the service decides how the name is
            // formatted.
            return webservice.GetMandantName(id, includeNumber);
        }

        public string GetDataFolder(long mandantId)
        {
            // Throws NotSupportedException rather than NotImplementedException, which lets callers
            // tell this case apart from the members below.
            throw new NotSupportedException();
        }

        /// <summary>
        /// From here to the end of the class, every member throws NotImplementedException whatever
        /// its arguments, including the overloads and methods with optional parameters.
        /// </summary>
        public Dictionary<long, MandantSearchResult> SearchMandanten(string searchText, int maxResult, MandantSearchParameters parameters = null, CancellationToken token = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Mandant> GetMandanten(string searchText, int maxResult, MandantSearchParameters parameters = null, MandantTyp? typ = null, bool includeAusgetretene = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The constraint requires T to derive from Mandant and have a parameterless constructor,
        /// but the method throws for any T.
        /// </summary>
        public Dictionary<long, T> LoadMandantDict<T>(IEnumerable<long> mdIds) where T : Mandant, new()
        {
            throw new NotImplementedException();
        }

        public int GetSearchResultCount(string searchText, MandantSearchParameters parameters = null, MandantTyp? typ = null, bool includeAusgetretene = false)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, Mandant> LoadMandantenMitBanzKundennummer(IEnumerable<string> kundennummern, bool includeDeleted)
        {
            throw new NotImplementedException();
        }

        public void LoadWirtschaftsjahre(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public Mandant LoadMandant(long id, bool loadWirtschaftsjahre = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            throw new NotImplementedException();
        }

        public Mandant SaveMandant(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void LoadAufsichtsratsmitglieder(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void LoadAufsichtsratsmitgliederBase(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void LoadBetriebsstaetten(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void LoadAfaZuweisungen(Mandant mandant, bool reload)
        {
            throw new NotImplementedException();
        }

        public void LoadFusion(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public List<Mandant> LoadMandanten()
        {
            throw new NotImplementedException();
        }

        public List<Mandant> GetActiveFibuNotGesellschafterMandanten()
        {
            throw new NotImplementedException();
        }

        public void LoadPerson(Mandant mandant, bool reload)
        {
            throw new NotImplementedException();
        }

        public void LoadBerater(Mandant item, bool reload)
        {
            throw new NotImplementedException();
        }

        public void LoadRechtsform(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both GetEditableMandant overloads throw, whether they take a bool or a
        /// MandantPropertiesToLoad.
        /// </summary>
        public Mandant GetEditableMandant(long id, bool allRelevantNavigationProperties)
        {
            throw new NotImplementedException();
        }

        public void LoadGesellschafter(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void LoadFirmen(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public bool MandantennummerExists(long mandantId, int mdnr)
        {
            throw new NotImplementedException();
        }

        public List<Mandant> LoadKonsolidierungsmandanten(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void RemoveKonsolidierung(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public bool CheckMandantenFirmenfreigabe(List<Mandant> mandanten, Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void LoadHauptbetrieb(Mandant mandant, bool reload)
        {
            throw new NotImplementedException();
        }

        public bool HasLoggedInSbMandantAccess(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws even though it returns a Sachkonto rather than mandant data.
        /// </summary>
        public Sachkonto LoadSachkonto(long id)
        {
            throw new NotImplementedException();
        }

        public Mandant GetEditableMandant(long id, MandantPropertiesToLoad mandantPropertiesToLoad)
        {
            throw new NotImplementedException();
        }

        public void SaveEstPersonen(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public IList<int> ReadBetriebsnummern(bool includeDeletedItems = true)
        {
            throw new NotImplementedException();
        }

        public void LoadEstPerson(Mandant item, bool reload)
        {
            throw new NotImplementedException();
        }

        public DiFinTeilnahme LoadTeilnahme(long mandantId, long bankverbindungId)
        {
            throw new NotImplementedException();
        }

        public void SaveTeilnahme(DiFinTeilnahme diFinTeilnahme)
        {
            throw new NotImplementedException();
        }

        public void LoadMandantElster(Mandant mandant)
        {
            throw new NotImplementedException();
        }

        public void UpdateExistingMandantDokument(MandantDokument mandantDokument)
        {
            throw new NotImplementedException();
        }

        public void CreateMandantDokument(MandantDokument mandantDokument, string filename, DateTime dateiDatum, DokumentHerkunft herkunft, long personId, long mandantId, long wirtschaftsjahrId, long fachbereichId, string dateiBezeichnung, bool readOnly)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This method and the next two take the mandant as object, and all three throw before that
        /// argument is used.
        /// </summary>
        public string CheckAlsHauptmandantEx(object mandant, DateTime stichtag)
        {
            throw new NotImplementedException();
        }

        public bool AlsHauptmandantAktiv(object mandant)
        {
            throw new NotImplementedException();
        }

        public bool CheckKonten(object mandant)
        {
            throw new NotImplementedException();
        }
    }
}
