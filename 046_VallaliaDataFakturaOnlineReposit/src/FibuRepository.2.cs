using System;
using System.Collections.Generic;

using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Online.Repositories;
using Vallalia.Rechnungswesen;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebFaktura;
using Vallalia.Data.BaseObjects;

namespace Vallalia.Data.Faktura.Online.Repositories
{
    /// <summary>
    /// Repository für den Datenzugriff auf FibuDaten.
    /// </summary>
    public class FibuRepository : OnlineRepositoryBase, IDisposable
    {
        public FibuRepository(OnlineDataFactory dataFactory)
            : base(dataFactory)
        {
        }

        #region Archiv

        /// <summary>
        /// Liefert eine Collection des SachkontoSimple für die übergebenen Parameter.
        /// </summary>
        /// <param name="kontenplanNr"></param>
        /// <param name="stichtag"></param>
        /// <param name="searchFromNumber"></param>
        /// <param name="count"></param>
        /// <param name="forward"></param>
        public Dictionary<long, SachkontoSimple> LoadArchivSachkontenSimple(long kontenplanNr, DateTime stichtag,
            string searchFromNumber, int count, bool forward)
        {
            // Paged lookup: count entries starting at searchFromNumber, read forwards or backwards
            // depending on forward.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadArchivSachkontenSimple(kontenplanNr, stichtag, searchFromNumber, count, forward)
                .UnBox<Dictionary<long, SachkontoSimple>>();
        }
        #endregion

        #region Sachkonto

        /// <summary>
        /// Liefert das Sachkonto mit der übergebenen Id.
        /// </summary>
        /// <param name="sachkontoId"></param>
        public Sachkonto LoadSachkonto(long sachkontoId)
        {
            return ResolveWebservice<FakturaServiceClient>()
                .LoadSachkonto(sachkontoId)
                .UnBox<Sachkonto>();
        }

        #endregion

        #region Steuerschluessel

        /// <summary>
        /// Liefert die Steuerschlüssel, die in den angegebenen Ids vorhanden und gültig sind.
        /// Die SteuerschlüsselCollection->Key-Property enthält den ID, 
        /// SteuerschlüsselCollection->Value das Steuerschluessel-Objekt.
        /// </summary>
        /// <param name="stsIds"></param>
        public Dictionary<long, Steuerschluessel> LoadSteuerschluessel(long[] stsIds)
        {
            // Only ids that exist and are valid appear as keys, so the result may be smaller than
            // stsIds.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadSteuerschluessel(stsIds)
                .UnBox<Dictionary<long, Steuerschluessel>>();
        }

        /// <summary>
        /// Liefert den Steuerschluessel mit der übergebenen Id.
        /// </summary>
        /// <param name="steuerschluesselId"></param>
        public Steuerschluessel LoadSteuerschluessel(long steuerschluesselId)
        {
            // Overload by parameter type; it maps to a differently named service operation,
            // LoadSingleSteuerschluessel.
            return ResolveWebservice<FakturaServiceClient>()
                .LoadSingleSteuerschluessel(steuerschluesselId)
                .UnBox<Steuerschluessel>();
        }
        #endregion
    }
}
