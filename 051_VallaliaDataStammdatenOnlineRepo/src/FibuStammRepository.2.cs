using System;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Stammdaten;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    /// <summary>
    /// Handling von FibuStammdaten
    /// </summary>
    public class FibuStammRepository : OnlineRepositoryBase, IFibuStammRepository
    {
        /// <summary>
        /// Konstruktor 
        /// </summary>
        /// <param name="dataFactory"></param>
        public FibuStammRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region IFibuStammRepository Members

        /// <summary>
        /// Ermittelt Wirtschaftsjahr für das aktuelle Datum
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="fallbackBilanz">Gibt an ob das letzte Bilanzwirtschaftsjahr gewählt werden soll falls das ermittelte Wirtschaftsjahr Außerbilanz ist.</param>
        /// <param name="loadKontenplan"></param>
        /// <returns></returns>
        public Wirtschaftsjahr GetCurrentFibuWirtschaftsjahr(long mandantId, bool fallbackBilanz, bool loadKontenplan)
        {
            // The choice of the current year, the fallback to the last balance year and whether
            // the chart of accounts is loaded are all decided by the service; this method only
            // forwards the flags.
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.GetCurrentFibuWirtschaftsjahr(mandantId, fallbackBilanz, loadKontenplan).UnBox<Wirtschaftsjahr>();
        }

        /// <summary>
        /// Ermittelt Wirtschaftsjahr nach ID
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <param name="loadKontenplan"></param>
        /// <returns></returns>
        public Wirtschaftsjahr GetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // The client id is passed along with the year id, so the service receives both and not
            // the year id alone.
            return service.GetWirtschaftsjahr(mandantId, id, loadKontenplan).UnBox<Wirtschaftsjahr>();
        }

        /// <summary>
        /// Ermittelt Wirtschaftsjahr nach Datum
        /// </summary>
        /// <param name="mandantId"></param>
        /// <param name="date"></param>
        /// <param name="loadKontenplan"></param>
        /// <returns></returns>
        public Wirtschaftsjahr GetWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // Which fiscal year a date falls into is determined by the service, not by this
            // repository.
            return service.GetWirtschaftsjahrByDate(mandantId, date, loadKontenplan).UnBox<Wirtschaftsjahr>();
        }

        /// <summary>
        /// Überprüft ob die Postgres-Fibu für das übergebenen Wirtschaftsjahr aktiv ist
        /// </summary>
        /// <param name="wirtschaftsjahrId"></param>
        /// <returns></returns>
        public bool IsActivePostgresFibu(long wirtschaftsjahrId)
        {
            // The interface method name and the service method name differ; the answer comes from
            // IsFibuMaskeAktiv on the service.
            var service = this.ResolveWebservice<FibuServiceClient>();
            return service.IsFibuMaskeAktiv(wirtschaftsjahrId);
        }

        /// <summary>
        /// Ermittelt Kontenplan anhand ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Kontenplan GetKontenplan(long id)
        {
            var service = this.ResolveWebservice<FibuServiceClient>();
            // The chart of accounts is fetched on its own by id, independent of any fiscal year.
            return service.GetKontenplan(id).UnBox<Kontenplan>();
        }

        #endregion
    }
}
