/*
 * Account repository for the client side that forwards calls to the remote Fibu web service. Most
 * methods resolve a FibuServiceClient through ResolveWebservice on each call and keep no state in
 * between. Domain objects go out through TransportCompressor.Box, and replies are turned back into
 * typed results with UnBox. Save methods merge the service's reply into the caller's object.
 * Overloads without a reference date use the current local time, and the Wirtschaftsjahr overloads
 * reject null before any service call.
 */
using Vallalia.BusinessObjects.Reporting;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Data.Online;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Linq;
using Vallalia.Data.Online.WebFibu;
using System.Threading;
using Vallalia.Rechnungswesen.Check;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    public class KontoRepository : OnlineRepositoryBase, IKontoRepository
    {
        /// <summary>
        /// Only hands the factory to the base class; there are no fields here, so each method is
        /// independent of call order.
        /// </summary>
        public KontoRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        { }


        /// <summary>
        /// ToList copies the service's id sequence into a fresh list that belongs to the caller.
        /// </summary>
        public List<long> GetKontoIdByFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen kz)
        {
            return ResolveWebservice<FibuServiceClient>().GetKontoIdByFunction(mandantId, funktion, kontenplanNr, kz).ToList();
        }

        public long GetKontoIdByNumber(long mandantId, string number)
        {
            return ResolveWebservice<FibuServiceClient>().GetKontoIdByNumber(mandantId, number);
        }

        /// <summary>
        /// The service builds the debtor for the given client and this method only unboxes it;
        /// nothing here stores it.
        /// </summary>
        public Debitor CreateDebitor(long mandantId)
        {
            return TransportCompressor.UnBox<Debitor>(ResolveWebservice<FibuServiceClient>().CreateDebitor(mandantId));
        }

        public Kreditor CreateKreditor(long mandantId)
        {
            return TransportCompressor.UnBox<Kreditor>(ResolveWebservice<FibuServiceClient>().CreateKreditor(mandantId));
        }

        /// <summary>
        /// The creation model is sent as is, not through TransportCompressor.Box, unlike the domain
        /// objects passed elsewhere in this class.
        /// </summary>
        public Kreditor CreateKreditor(long mandantId, KreditorCreationModel model)
        {
            return TransportCompressor.UnBox<Kreditor>(ResolveWebservice<FibuServiceClient>().CreateKreditorByModel(mandantId, model));
        }

        /// <summary>
        /// Only the service's bool comes back, and this method copies nothing into debitor, so the
        /// caller's object is not updated here.
        /// </summary>
        public bool CreateDebitorNumber(Debitor debitor)
        {
            return ResolveWebservice<FibuServiceClient>().CreateDebitorNumber(TransportCompressor.Box(debitor));
        }

        public bool CreateKreditorNumber(Kreditor kreditor)
        {
            return ResolveWebservice<FibuServiceClient>().CreateKreditorNumber(TransportCompressor.Box(kreditor));
        }

        public Personenkonto GetPersonenkonto(long kontoId)
        {
            // An id of 0 counts as no account: the method returns null without contacting the
            // service.
            if (kontoId == 0) return null;
            return TransportCompressor.UnBox<Personenkonto>(ResolveWebservice<FibuServiceClient>().GetPersonenkonto(kontoId));
        }

        public bool SavePersonenkonto(Personenkonto konto, bool createNumberIfRequired)
        {
            // The caller's instance is updated in place from the service reply, so callers can
            // keep using the same object. A non-null reply is reported as success.
            var result = TransportCompressor.UnBox<Personenkonto>(ResolveWebservice<FibuServiceClient>().SavePersonenkonto(TransportCompressor.Box(konto), createNumberIfRequired));
            konto.Merge(result, false);
            return result != null;
        }

        public IList<Sachkonto> GetSachkonten(long mandantId)
        {
            return TransportCompressor.UnBox<IList<Sachkonto>>(ResolveWebservice<FibuServiceClient>().GetSachkonten(mandantId));
        }

        public Sachkonto GetSachkonto(long id)
        {
            return TransportCompressor.UnBox<Sachkonto>(ResolveWebservice<FibuServiceClient>().GetSachkonto(id));
        }

        /// <summary>
        /// Same result type as the overload above, but filtered on the service side through
        /// GetSachkontenByFunktion.
        /// </summary>
        public IList<Sachkonto> GetSachkonten(long mandantId, Kontenfunktionen funktion)
        {
            return TransportCompressor.UnBox<IList<Sachkonto>>(ResolveWebservice<FibuServiceClient>().GetSachkontenByFunktion(mandantId, funktion));
        }

        /// <summary>
        /// Uses DateTime.Now, the local time of the call, as the reference date, so results can
        /// differ from day to day. Use the stichtag overload to fix the date.
        /// </summary>
        public IList<SachkontoSimple> GetSachkontenSimple(long mandantId, long kontenplanNr)
        {
            return GetSachkontenSimple(mandantId, kontenplanNr, DateTime.Now);
        }

        public IList<SachkontoSimple> GetSachkontenSimple(long mandantId, long kontenplanNr, DateTime stichtag)
        {
            return TransportCompressor.UnBox<IList<SachkontoSimple>>(ResolveWebservice<FibuServiceClient>().GetSachkontenSimple(mandantId, kontenplanNr, stichtag));
        }

        /// <summary>
        /// Same rule as for Sachkonten: the reference date is DateTime.Now at the moment of the
        /// call.
        /// </summary>
        public IList<PersonenkontoSimple> GetPersonenkontenSimple(long mandantId, bool loadDebitoren)
        {
            return GetPersonenkontenSimple(mandantId, loadDebitoren, DateTime.Now);
        }

        public IList<PersonenkontoSimple> GetPersonenkontenSimple(long mandantId, bool loadDebitoren, DateTime stichtag)
        {
            return TransportCompressor.UnBox<IList<PersonenkontoSimple>>(ResolveWebservice<FibuServiceClient>().GetPersonenkontenSimple(mandantId, loadDebitoren, stichtag));
        }

        public IList<Personenkonto> GetPersonenkonten(long mandantId, bool loadDebitoren)
        {
            return TransportCompressor.UnBox<IList<Personenkonto>>(ResolveWebservice<FibuServiceClient>().GetPersonenkonten(mandantId, loadDebitoren));
        }

        public IList<KontoSelectionModel> GetSachkontenForSelection(long mandantId)
        {
            return TransportCompressor.UnBox<IList<KontoSelectionModel>>(ResolveWebservice<FibuServiceClient>().GetSachkontenForSelection(mandantId));
        }

        /// <summary>
        /// Narrows the selection to one chart of accounts through the ByKontenplanNummer service
        /// call.
        /// </summary>
        public IList<KontoSelectionModel> GetSachkontenForSelection(long mandantId, long kontenplanNummer)
        {
            return TransportCompressor.UnBox<IList<KontoSelectionModel>>(ResolveWebservice<FibuServiceClient>().GetSachkontenForSelectionByKontenplanNummer(mandantId, kontenplanNummer));
        }

        public IList<KontoSelectionModel> GetPersonenkontenForSelection(long mandantId, bool loadDebitoren)
        {
            return TransportCompressor.UnBox<IList<KontoSelectionModel>>(ResolveWebservice<FibuServiceClient>().GetPersonenkontenForSelection(mandantId, loadDebitoren));
        }

        public Konto GetKonto(long id)
        {
            return TransportCompressor.UnBox<Konto>(ResolveWebservice<FibuServiceClient>().GetKonto(id));
        }

        /// <summary>
        /// Finds the neighbouring account entirely on the service side. The onlyOpos and
        /// ignoreEmpty flags are passed through unchanged, and GetKontoAfter mirrors this in the
        /// other direction.
        /// </summary>
        public Konto GetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty)
        {
            return TransportCompressor.UnBox<Konto>(ResolveWebservice<FibuServiceClient>().GetKontoBefore(id, onlyOpos, ignoreEmpty));
        }

        public Konto GetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty)
        {
            return TransportCompressor.UnBox<Konto>(ResolveWebservice<FibuServiceClient>().GetKontoAfter(id, onlyOpos, ignoreEmpty));
        }

        public string GetKontoName(long kontoId, bool includeNumber)
        {
            return ResolveWebservice<FibuServiceClient>().GetKontoName(kontoId, includeNumber);
        }

        /// <summary>
        /// The nullable result is passed through as the service returns it, so callers must handle
        /// null.
        /// </summary>
        public long? GetSkontoKontoIdByStsId(long mandantId, long stsId, DateTime stichtag, long kontenplanId)
        {
            return ResolveWebservice<FibuServiceClient>().GetSkontoKontoIdByStsId(mandantId, stsId, stichtag, kontenplanId);
        }

        public bool SaveSachkonto(Sachkonto konto)
        {
            var result = TransportCompressor.UnBox<Sachkonto>(ResolveWebservice<FibuServiceClient>().SaveSachkonto(TransportCompressor.Box(konto)));
            // Same merge pattern as SavePersonenkonto: the reply updates the passed konto, and a
            // non-null reply counts as success.
            konto.Merge(result, false);
            return result != null;
        }

        public Dictionary<long, KontoSearchResult> SearchKonten(Wirtschaftsjahr wj, string searchText, int maxResults, KontoSearchParameters parameters = null)
        {
            // Checked before the service is resolved, because wj.Id is read to build the request.
            if (wj == null) throw new ArgumentNullException(nameof(wj));
            // Results come back as a list and are keyed by Id here. ToDictionary throws
            // ArgumentException if two results share an Id.
            return
                TransportCompressor.UnBox<List<KontoSearchResult>>(
                        ResolveWebservice<FibuServiceClient>().SearchKonten(wj.Id, searchText, maxResults, TransportCompressor.Box(parameters)))
                    .ToDictionary(x => x.Id);
        }

        public Dictionary<long, KontoSearchResult> SearchKonten(long mandantId, long kontenplanId, string searchText, int maxResults, KontoSearchParameters parameters = null)
        {
            // SearchKontenEx already returns a dictionary, so it is unboxed directly with no
            // re-keying step.
            return
                TransportCompressor.UnBox<Dictionary<long, KontoSearchResult>>(
                    ResolveWebservice<FibuServiceClient>().SearchKontenEx(mandantId, kontenplanId,
                        searchText, maxResults, TransportCompressor.Box(parameters)));
        }

        public Dictionary<long, KontoSearchResult> SearchKonten(long mandantId, long kontenplanId, string searchText, int maxResults, KontoSearchParameters parameters, CancellationToken token)
        {
            return
                TransportCompressor.UnBox<Dictionary<long, KontoSearchResult>>(
                    ResolveWebservice<FibuServiceClient>().SearchKontenEx(mandantId, kontenplanId,
                        searchText, maxResults, TransportCompressor.Box(parameters)));
        }

        public int GetSearchResultCount(Wirtschaftsjahr wj, string searchText, KontoSearchParameters parameters = null)
        {
            // Unlike SearchKonten on a Wirtschaftsjahr, which sends wj.Id, this sends wj.MandantId
            // and wj.KontenplanId by delegating to the id overload below.
            if (wj == null) throw new ArgumentNullException(nameof(wj));
            return GetSearchResultCount(wj.MandantId, wj.KontenplanId, searchText, parameters);
        }

        public int GetSearchResultCount(long mandantId, long kontenplanId, string searchText, KontoSearchParameters parameters = null)
        {
            // A null parameters object is still passed through Box and sent along.
            return ResolveWebservice<FibuServiceClient>().GetSearchResultCount(mandantId, kontenplanId, searchText, TransportCompressor.Box(parameters));
        }

        public bool DeleteSachkonto(long kontoId, out string message)
        {
            // The service signature puts the out message first. Its content is whatever the
            // service sets, and the bool reports whether deletion succeeded.
            return ResolveWebservice<FibuServiceClient>().DeleteSachkonto(out message, kontoId);
        }

        public bool DeleteSachkonten(IList<long> kontoIds, out string message)
        {
            // ToArray throws ArgumentNullException for a null list before any service call.
            return ResolveWebservice<FibuServiceClient>().DeleteSachkonten(out message, kontoIds.ToArray());
        }

        public Sachkonto CopySachkonto(Sachkonto konto, Kontenplan kontenplan, string newNumber, bool clearKontonummern, out string message)
        {
            // Both the account and the target chart are boxed. The copy comes back unboxed, and
            // message carries the service's text.
            return TransportCompressor.UnBox<Sachkonto>(ResolveWebservice<FibuServiceClient>().CopySachkonto(out message,
                                                                                    TransportCompressor.Box(konto),
                                                                                    TransportCompressor.Box(kontenplan),
                                                                                    newNumber,
                                                                                    clearKontonummern));
        }

        public string CreateKontoIndex(Sachkonto konto, long kontenplanId, string kontoNummer)
        {
            // The index string is computed by the service from the boxed account, the chart id and
            // the proposed number.
            return ResolveWebservice<FibuServiceClient>().CreateKontoIndex(TransportCompressor.Box(konto), kontenplanId, kontoNummer);
        }

        /// <summary>
        /// Same out-message convention as DeleteSachkonto.
        /// </summary>
        public bool DeletePersonenkonto(long kontoId, out string message)
        {
            return ResolveWebservice<FibuServiceClient>().DeletePersonenkonto(out message, kontoId);
        }

        public bool DeletePersonenkonten(IList<long> kontoIds, out string message)
        {
            // As with DeleteSachkonten, a null id list fails in ToArray before the call.
            return ResolveWebservice<FibuServiceClient>().DeletePersonenkonten(out message, kontoIds.ToArray());
        }

        public bool SynchronizePersonenkontoWithAccess(long mandantId, IEnumerable<long> kontenIds, out string message)
        {
            // kontenIds is enumerated once by ToArray, so a lazy sequence runs here, and a null
            // sequence throws ArgumentNullException.
            return ResolveWebservice<FibuServiceClient>().SynchronizePersonenkontoWithAccess(out message, mandantId, kontenIds.ToArray());
        }

        public bool SynchronizeMissingSachkontenWithAccess(long mandantId, out string message)
        {
            // Always throws NotSupportedException. This repository refuses Sachkonten
            // synchronization, so callers must handle the exception.
            throw new NotSupportedException("Die Synchronisation der Sachkonten im Client wird nicht unterstützt.");
        }

        public List<long> CopyArchivKontoToMandantWithFunction(long mandantId, Kontenfunktionen kontenfunktion, long ktoPlanNr)
        {
            // The service's id sequence is copied into a new List for the caller.
            return ResolveWebservice<FibuServiceClient>().CopyArchivKontoToMandantWithFunction(mandantId, kontenfunktion, ktoPlanNr).ToList();
        }

        public long CopyArchivKontoToMandant(long mandantId, long archivKontoId)
        {
            return ResolveWebservice<FibuServiceClient>().CopyArchivKontoToMandant(mandantId, archivKontoId);
        }

        public bool ExistsSachkontoKontonummer(Sachkonto konto, long kontenplanId, string nummer)
        {
            // The account is boxed and sent together with the chart id and the number being
            // checked, so the existence test runs on the service.
            return ResolveWebservice<FibuServiceClient>().ExistsSachkontoKontonummer(TransportCompressor.Box(konto), kontenplanId, nummer);
        }

        public bool IsKontoVerdichtbar(long kontoId)
        {
            return ResolveWebservice<FibuServiceClient>().IsKontoVerdichtbar(kontoId);
        }

        /// <summary>
        /// The reference date is passed through, so the answer depends on the stichtag the caller
        /// supplies.
        /// </summary>
        public bool IsKontoVerdichtet(long kontoId, DateTime stichtag)
        {
            return ResolveWebservice<FibuServiceClient>().IsKontoVerdichtet(kontoId, stichtag);
        }

        public int CountKamBuchungen(long kontoId)
        {
            return ResolveWebservice<FibuServiceClient>().CountKamBuchungen(kontoId);
        }

        public CheckedSachkonten CheckSachkontenMandantKanzlei(DateTime auswertungsdatum, Abschlussarten abschluss, long kontenplanId, long currentMandantId, IEnumerable<long> currentKontenIds, IEnumerable<CheckedSachkontoPropertyTypes> currentProperties, IEnumerable<CheckedSachkontenGlobalTypes> currentGlobals)
        {
            // Null sequences stay null, and non-null sequences become arrays, so each is
            // enumerated exactly once here. The service's check result is unboxed.
            return
                TransportCompressor.UnBox<CheckedSachkonten>(ResolveWebservice<FibuServiceClient>().CheckSachkontenMandantKanzlei(auswertungsdatum, abschluss, kontenplanId, currentMandantId,
                                                                 currentKontenIds != null ? currentKontenIds.ToArray() : null,
                                                                 currentProperties != null ? currentProperties.ToArray() : null,
                                                                 currentGlobals != null ? currentGlobals.ToArray() : null));
        }

        public CheckedSachkonten CheckSachkontenMandantMandant(DateTime auswertungsdatum, Abschlussarten abschluss, long kontenplanId, long currentMandantId, IEnumerable<long> currentKontenIds, IEnumerable<CheckedSachkontoPropertyTypes> currentProperties, IEnumerable<CheckedSachkontenGlobalTypes> currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate)
        {
            // Adds the comparison client and its digit-extension settings, passed unchanged, to
            // the same null-or-array handling as the client-vs-office check.
            return
                TransportCompressor.UnBox<CheckedSachkonten>(ResolveWebservice<FibuServiceClient>().CheckSachkontenMandantMandant(auswertungsdatum, abschluss, kontenplanId, currentMandantId,
                                                                    currentKontenIds != null ? currentKontenIds.ToArray() : null,
                                                                    currentProperties != null ? currentProperties.ToArray() : null,
                                                                    currentGlobals != null ? currentGlobals.ToArray() : null,
                                                                    compareMandantId, compareMandantKontoStellenerweiterung,
                                                                    compareMandantKontoStellenerweiterungTruncate));
        }

        public CheckedSachkonten CheckSachkontenArchivKanzleiVallalia(DateTime auswertungsdatum, Abschlussarten abschluss, long kontenplanId, IEnumerable<long> currentKontenIds, IEnumerable<CheckedSachkontoPropertyTypes> currentProperties, IEnumerable<CheckedSachkontenGlobalTypes> currentGlobals)
        {
            // Same null-or-array handling, but without a current client id.
            return
                TransportCompressor.UnBox<CheckedSachkonten>(ResolveWebservice<FibuServiceClient>().CheckSachkontenArchivKanzleiVallalia(auswertungsdatum, abschluss, kontenplanId,
                                                                 currentKontenIds != null ? currentKontenIds.ToArray() : null,
                                                                 currentProperties != null ? currentProperties.ToArray() : null,
                                                                 currentGlobals != null ? currentGlobals.ToArray() : null));
        }

        public Dictionary<string, long> ImportKanzleikontenToMandantIfNeeded(long mandantId, long kontenplanId, IEnumerable<string> kontenIndezies)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, long> LoadMandantenArchivKonten(long mandandId, bool mitGeloeschten)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, string> LoadMandantenDebitorenNummern(long mandantId)
        {
            throw new NotImplementedException();
        }

        public Dictionary<long, string> LoadMandantenKreditorenNummern(long mandantId)
        {
            throw new NotImplementedException();
        }

        public Personenkonten<Personenkonto> LoadPersonenkonten(IEnumerable<long> personenkontenIds)
        {
            throw new NotImplementedException();
        }
    }
}
