using System;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Data.Stammdaten;
using DrariRia;

namespace Vallalia.Data.Stammdaten.Online.Repositories
{
    /// <summary>
    /// Client data is read through the master data service; local file system access is not
    /// offered.
    /// </summary>
    public class MandantRepository : OnlineRepositoryBase, IMandantRepository
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="dataFactory"></param>
        public MandantRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region IMandantRepository Members

        /// <summary>
        /// Ermittelt Mandant-ID
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public long GetIdByNumber(long number)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            // The number is resolved to the internal id by the service.
            return service.GetIdByNumber(number);
        }

        /// <summary>
        /// Ermittelt ganzen Mandanten
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Mandant GetMandant(long id)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            return service.GetMandant(id).UnBox<Mandant>();
        }

        /// <summary>
        /// Ermittelt Bezeichnung des Mandanten
        /// </summary>
        /// <param name="id"></param>
        /// <param name="includeNumber"></param>
        /// <returns></returns>
        public string GetName(long id, bool includeNumber)
        {
            var service = this.ResolveWebservice<StammdatenServiceClient>();
            // includeNumber controls whether the client number is included in the name the service
            // returns.
            return service.GetMandantName(id,includeNumber);
        }

        /// <summary>
        /// Ermittelt das lokale Daten-Verzeichnis des Mandanten
        /// </summary>
        /// <param name="mandantId"></param>
        /// <returns></returns>
        public string GetDataFolder(long mandantId)
        {
            // There is no local data folder in the online variant, so this throws
            // NotSupportedException instead of returning a path.
            throw new NotSupportedException();
        }

        #endregion
    }
}
