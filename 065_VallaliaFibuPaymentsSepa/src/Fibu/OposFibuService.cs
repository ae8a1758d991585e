/*
 * Decides whether a ledger account counts as fixed-asset or discount-eligible, and fills in the
 * discount account and tax key on split items before they are booked. The answer for each account
 * id is kept in a static dictionary shared by all callers. The overloads without a unit of work
 * pass null on to the repository resolver. PrepareSkontoInformationen changes the items it is
 * given in place, using lookup tables that live only for one call, so each tax key or account is
 * fetched from the repository at most once per call.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.Sepa.Fibu
{
    public sealed class OposFibuService
    {
        /// <summary>
        /// Process-wide cache of account id to the fixed-asset-or-discount-eligible result. It is
        /// never cleared, so a changed account function is not seen until restart, and every
        /// access to the Dictionary is guarded by a lock on it.
        /// </summary>
        private static readonly Dictionary<long, bool> __dicAnlagSkontoKonto = new Dictionary<long, bool>();

        public static bool IsAnlagSkonto(long kontoId)
        {
            return IsAnlagSkonto(null, kontoId);
        }

        /// <summary>
        /// The cache is read under the lock, and the lock is released before the repository lookup
        /// so database access does not block other callers. Two threads may therefore query the
        /// same id, and the indexer assignments below, unlike Add, do not fail when the other
        /// thread has already stored it.
        /// </summary>
        public static bool IsAnlagSkonto(IUnitOfWork unitOfWork, long kontoId)
        {
            if (kontoId <= 0)
                throw new ArgumentNullException(nameof(kontoId));
            lock (__dicAnlagSkontoKonto)
            {
                bool cached;
                if (__dicAnlagSkontoKonto.TryGetValue(kontoId, out cached))
                    return cached;
            }
            using (var repoKonto = DataFactoryRegistrar.ResolveRepository<IKontoRepository>(unitOfWork))
            {
                var sachKnt = repoKonto.GetSachkonto(kontoId);
                // A missing account, or one without a function, falls through and is cached as
                // false like any other function.
                if (sachKnt?.Funktion != null)
                {
                    if (sachKnt.Funktion == Kontenfunktionen.Anlagevermoegen ||
                        sachKnt.Funktion == Kontenfunktionen.Skontoberechtigung)
                    {
                        lock (__dicAnlagSkontoKonto)
                            __dicAnlagSkontoKonto[kontoId] = true;
                        return true;
                    }
                }

                lock (__dicAnlagSkontoKonto)
                    __dicAnlagSkontoKonto[kontoId] = false;
                return false;
            }
        }

        public static void PrepareSkontoInformationen(long mandantId, IEnumerable<IOposAufteilung> items,
            bool isSkontoSteuer, DateTime stichtag, long kontenplanId)
        {
            PrepareSkontoInformationen(null, mandantId, items, isSkontoSteuer, stichtag, kontenplanId);
        }

        /// <summary>
        /// Each item goes through these steps in order: its tax key finds the discount account,
        /// that account finds its tax key at stichtag, and only then is the tax key dropped when
        /// isSkontoSteuer is false, so the key can still drive the account lookup. Example: two
        /// items with tax key 7 and account 0 cause one repository call for key 7, and both receive
        /// that account, or 0 if none was found.
        /// </summary>
        public static void PrepareSkontoInformationen(IUnitOfWork unitOfWork, long mandantId,
            IEnumerable<IOposAufteilung> items,
            bool isSkontoSteuer, DateTime stichtag, long kontenplanId)
        {
            Dictionary<long, long?> dicSkontoKonto = new Dictionary<long, long?>();
            Dictionary<long, long?> dicSteuerkategorie = new Dictionary<long, long?>();
            using (var repoKnt = DataFactoryRegistrar.ResolveRepository<IKontoRepository>(unitOfWork))
            {
                foreach (var oposAufteilung in items)
                {
                    if (oposAufteilung.SteuerschluesselId > 0)
                    {
                        if (!dicSkontoKonto.ContainsKey(oposAufteilung.SteuerschluesselId.Value))
                        {
                            dicSkontoKonto.Add(oposAufteilung.SteuerschluesselId.Value,
                                repoKnt.GetSkontoKontoIdByStsId(mandantId, oposAufteilung.SteuerschluesselId.Value,
                                    stichtag, kontenplanId));
                        }
                    }

                    // Only a stored 0 counts as unset here; a null account id fails the lifted
                    // comparison and stays null, and an existing positive account is never
                    // replaced.
                    if (oposAufteilung.SkontoKontoId == 0 && oposAufteilung.SteuerschluesselId > 0)
                    {
                        oposAufteilung.SkontoKontoId =
                            dicSkontoKonto[oposAufteilung.SteuerschluesselId.Value].GetValueOrDefault();
                    }

                    if (oposAufteilung.SkontoKontoId > 0)
                    {
                        if (!dicSteuerkategorie.ContainsKey(oposAufteilung.SkontoKontoId.Value))
                        {
                            var sachknt = repoKnt.GetSachkonto(oposAufteilung.SkontoKontoId.Value);
                            // Stores null when the account or its data valid at stichtag is
                            // missing, which leaves such an item's tax key null below.
                            dicSteuerkategorie.Add(oposAufteilung.SkontoKontoId.Value,
                                sachknt?.FindDaten(stichtag)?.SteuerschluesselId);
                        }
                    }

                    if (oposAufteilung.SkontoKontoId > 0 && !(oposAufteilung.SteuerschluesselId > 0))
                    {
                        oposAufteilung.SteuerschluesselId = dicSteuerkategorie[oposAufteilung.SkontoKontoId.Value];
                    }

                    if (!isSkontoSteuer)
                    {
                        oposAufteilung.SteuerschluesselId = null;
                    }
                }
            }
        }
    }
}
