using System;
using System.Collections.Generic;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Stammdaten;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    /// <summary>
    /// Accounts, debtors and creditors are read and created through the accounting web service;
    /// number assignment and saving happen on the server side.
    /// </summary>
    public class KontoRepository : OnlineRepositoryBase, IKontoRepository
    {

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dataFactory"></param>
        public KontoRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region IKontoRepository Members

        /// <summary>
        /// Ermittelt Konto-ID per Kontonummer
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        public long GetKontoIdByNumber(long mandantId, string number)
        {
            // The account number is passed as a string exactly as given; any lookup rules are
            // applied by the service.
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKontoIdByNumber(mandantId, number);
        }

        /// <summary>
        /// Erstellt ein neues ungespeichertes Debitorkonto.
        /// </summary>
        /// <param name="mandantId"></param>
        public Debitor CreateDebitor(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // The returned debtor is not yet saved; it must be stored with SavePersonenkonto.
            return service.CreateDebitor(mandantId).UnBox<Debitor>();
        }

        /// <summary>
        /// Erstellt ein neues ungespeichertes Kreditorkonto.
        /// </summary>
        /// <param name="mandantId"></param>
        public Kreditor CreateKreditor(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.CreateKreditor(mandantId).UnBox<Kreditor>();
        }

        /// <summary>
        /// Erstellt ein neues Kreditorkonto anhand des CreationModel
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public Kreditor CreateKreditor(long mandantId, KreditorCreationModel model)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // This overload uses a separate service operation, CreateKreditorByModel, rather than
            // CreateKreditor.
            return service.CreateKreditorByModel(mandantId, model).UnBox<Kreditor>();
        }

        /// <summary>
        /// Erstellt eine Debitornummer und weist sie dem Debitor zu.
        /// </summary>
        /// <param name="debitor"></param>
        /// <returns></returns>
        public bool CreateDebitorNumber(Debitor debitor)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // The number is assigned to the passed debtor through the service call; the bool
            // result reports whether that succeeded.
            return service.CreateDebitorNumber(debitor);
        }

        /// <summary>
        /// Erstellt eine Kreditornummer und weist sie dem Kreditor zu.
        /// </summary>
        /// <param name="kreditor"></param>
        /// <returns></returns>
        public bool CreateKreditorNumber(Kreditor kreditor)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.CreateKreditorNumber(kreditor);
        }

        /// <summary>
        /// Ermittelt ein gesamtes Personenkonto (Debitor | Kreditor) incl. gesamtem Stamm
        /// </summary>
        /// <param name="kontoId"></param>
        /// <returns></returns>
        public Personenkonto GetPersonenkonto(long kontoId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetPersonenkonto(kontoId).UnBox<Personenkonto>();
        }

        /// <summary>
        /// Speichert ein Personenkonto
        /// </summary>
        /// <param name="konto"></param>
        /// <param name="createNumberIfRequired">Optional: Wenn die Personenkontonummer 0 ist, wird sie für newStamm* vorbelegt</param>
        /// <returns></returns>
        public bool SavePersonenkonto(Personenkonto konto, bool createNumberIfRequired)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // With createNumberIfRequired set, a personal account number of 0 is filled in before
            // saving.
            var ids = service.SavePersonenkonto(konto, createNumberIfRequired);

            // Success is judged only by the service returning a non-null id result; the ids
            // themselves are not used.
            return ids.NotNull();
        }

        /// <summary>
        /// Ermittelt Sachkonten
        /// </summary>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        public IList<Sachkonto> GetSachkonten(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetSachkonten(mandantId).UnBox<IList<Sachkonto>>();
        }

        /// <summary>
        /// Ermittelt ein einzelnes Sachkonto anhand seiner ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Sachkonto GetSachkonto(long id)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // A general ledger account is loaded through the GetSachkonto service operation
            // and unboxed as Sachkonto, so the id is resolved by that operation.
            return service.GetSachkonto(id).UnBox<Sachkonto>();
        }


        /// <summary>
        /// Ermittelt Sachkonten für die übergebene Kontenfunktion
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="funktion"></param>
        /// <returns></returns>
        public IList<Sachkonto> GetSachkonten(long mandantId, Kontenfunktionen funktion)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetSachkontenByFunktion(mandantId, funktion).UnBox<IList<Sachkonto>>();
        }

        /// <summary>
        /// Ermittelt einfach gehaltene Personenkonten
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="loadDebitoren"></param>
        /// <returns></returns>
        public IList<PersonenkontoSimple> GetPersonenkontenSimple(long mandantId, bool loadDebitoren)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // loadDebitoren selects debtors when true and creditors when false, going by the
            // parameter name.
            return service.GetPersonenkontenSimple(mandantId, loadDebitoren).UnBox<IList<PersonenkontoSimple>>();
        }

        /// <summary>
        /// Ermittelt Personenkonten
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="loadDebitoren"></param>
        public IList<Personenkonto> GetPersonenkonten(long mandantId, bool loadDebitoren)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetPersonenkonten(mandantId, loadDebitoren).UnBox<IList<Personenkonto>>();
        }

        /// <summary>
        /// Ermittelt leichtgewichtige Container für die Auswahl von Sachkonten.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        public IList<KontoSelectionModel> GetSachkontenForSelection(long mandantId)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetSachkontenForSelection(mandantId).UnBox<IList<KontoSelectionModel>>();
        }

        /// <summary>
        /// This overload restricts the selection to the chart of accounts with the given number,
        /// via a separate service operation.
        /// </summary>
        public IList<KontoSelectionModel> GetSachkontenForSelection(long mandantId, long kontenplanNummer)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetSachkontenForSelectionByKontenplanNummer(mandantId, kontenplanNummer).UnBox<IList<KontoSelectionModel>>();
        }

        /// <summary>
        /// Ermittelt leichtgewichtige Container für die Auswahl von Personenkonten.
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="loadDebitoren"></param>
        /// <returns></returns>
        public IList<KontoSelectionModel> GetPersonenkontenForSelection(long mandantId, bool loadDebitoren)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetPersonenkontenForSelection(mandantId, loadDebitoren).UnBox<IList<KontoSelectionModel>>();
        }

        /// <summary>
        /// Neue Methode, darf vom Mandanten nicht verwendet werden
        /// </summary>
        /// <param name="wirtschaftsjahr"></param>
        /// <param name="searchText"></param>
        /// <param name="maxResults"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public Dictionary<long, KontoSearchResult> SearchKonten(Wirtschaftsjahr wirtschaftsjahr, string searchText, int maxResults, KontoSearchParameters parameters = null)
        {
            // Searching accounts is not available in this online variant and always throws.
            throw new NotImplementedException();
        }

        public Konto GetKonto(long id)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKonto(id).UnBox<Konto>();
        }

        public Konto GetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // onlyOpos and ignoreEmpty are passed straight to the service, which decides which
            // account counts as the previous one.
            return service.GetKontoBefore(id, onlyOpos, ignoreEmpty).UnBox<Konto>();
        }

        public Konto GetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // This mirrors GetKontoBefore in the other direction, with the same filter flags.
            return service.GetKontoAfter(id, onlyOpos, ignoreEmpty).UnBox<Konto>();
        }

        /// <summary>
        /// Ermittelt Kontobezeichnung
        /// </summary>
        /// <param name="kontoId"></param>
        /// <param name="includeNumber"></param>
        /// <returns></returns>
        public string GetKontoName(long kontoId, bool includeNumber)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetKontoName(kontoId, includeNumber);
        }


        /// <summary>
        /// Saving general ledger accounts is not supported online; this always throws.
        /// </summary>
        public bool SaveSachkonto(Sachkonto konto)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Ermittelt das Skontokonto anhand des Steuerschlüssels
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="stsId"></param>
        /// <param name="stichtag">Gibt das Datum an auf welches das zuzuweißende Konto gesetzt werden soll.</param>
        /// <returns></returns>
        public long? GetSkontoKontoIdByStsId(long mandantId, long stsId, DateTime stichtag)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // Null means the service found no discount account for this tax key on the given key
            // date.
            return service.GetSkontoKontoIdByStsId(mandantId, stsId, stichtag);
        }

        #endregion
    }
}
