/*
 * Declares lookups and refreshes for OPOS accounts, plus saving and loading of OPOS export
 * protocol records; it extends IRepository and IDisposable, so callers should dispose instances
 * when done.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Data.Rechnungswesen.Repositories
{
    public interface IOposRepository : IRepository, IDisposable
    {
        IList<OposBankAccountModel> GetOposBankAccounts(long mandantId, long oposKontoId, long? oposBelegId = null);
        string GetName(long mandantId, long oposId, bool includeNumber = false);
        /// <summary>
        /// Refresh has two overloads: this one returns nothing, while the next one also takes a
        /// Personenkonto and returns a PreviewOposKonto.
        /// </summary>
        void Refresh(PreviewOposKonto konto);
        PreviewOposKonto Refresh(PreviewOposKonto konto, Personenkonto oposKonto);
        long GetOposIdByBuchung(BuchungBilanzBase buchung);
        void SaveOposExportProtokoll(OposExportProkokoll oposExportProkokoll);
        Dictionary<long, OposExportProkokoll> LoadOposExportProtokolle(long mandantId, bool includeDeleted);
    }
}
