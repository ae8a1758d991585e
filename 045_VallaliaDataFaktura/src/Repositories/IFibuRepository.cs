/*
 * Declares read access to ledger accounts and tax keys by id, plus a per-mandant debtor sync.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Data.Faktura.Repositories
{
    public interface IFibuRepository : IRepository, IDisposable
    {
        /// <summary>
        /// Takes a start number, a count and a direction, as of stichtag.
        /// </summary>
        Dictionary<long, SachkontoSimple> LoadArchivSachkontenSimple(long kontenplanNr, DateTime stichtag,
            string searchFromNumber, int count, bool forward);

        Sachkonto LoadSachkonto(long sachkontoId);

        Dictionary<long, Steuerschluessel> LoadSteuerschluessel(long[] stsIds);

        Steuerschluessel LoadSteuerschluessel(long steuerschluesselId);

        bool SyncDebitorenAccessToPsql(long mandantid);
    }
}
