/*
 * Declares the data-access contract for open items (OPOS). It covers reading open-item accounts
 * for listing or for SEPA payment selection, saving clearings and bookings, loading and saving
 * single documents and payment plans, and balancing or deleting entries. Nearly every query is
 * scoped by a mandantId. Several members take collections of ids and answer with dictionaries
 * keyed by long, so callers can batch their lookups. The interface extends IRepository and
 * IDisposable, so callers should dispose each instance when they are finished with it.
 */
using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Payments;

namespace Vallalia.Data.Rechnungswesen.Repositories
{
    public interface IOposBelegRepository : IRepository, IDisposable
    {
        IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState);
        /// <summary>
        /// This overload of GetOpos adds a booking date range, and either bound may be null; the
        /// three-argument overload above takes no range at all.
        /// </summary>
        IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState, DateTime? buchungVon, DateTime? buchungBis);
        /// <summary>
        /// buchungIds is a dictionary from id to bool rather than a plain set, so each id carries a
        /// flag, and the result is a single account, not a list.
        /// </summary>
        PreviewOposKonto GetOposByKonto(long mandantId, long kontoId, Dictionary<long, bool> buchungIds, OposPaymentState paymentState);
        /// <summary>
        /// filter is optional and defaults to null, so callers may leave it out.
        /// </summary>
        IList<PreviewOposKonto> GetOposForPayment(long mandantId, SepaPaymentType paymentType, DateTime stichtag, OposFilterModel filter = null);
        void SaveClearing(IList<ClearingBuchung> clearings);
        void SaveOposBookings(IList<OposBuchung> bookings);
        /// <summary>
        /// Takes many OposBeleg ids in one call and returns booking summaries grouped in a
        /// dictionary keyed by long, with a list for each key.
        /// </summary>
        IDictionary<long, IList<Models.OposBelegBuchungSummaryModel>> GetOposBelegBookingSummary(long mandantId, IEnumerable<long> oposBelegIds);

        IList<OposZahlungsbeleg> GetZahlungsbelege(long mandantId, long kontenplanId, ZahlungsbelegSearchParameters parameters);
        /// <summary>
        /// This overload takes the same search parameters but returns OposKonto objects instead of
        /// payment documents; loadBelege and loadBuchungen are separate flags for the nested data.
        /// </summary>
        IList<OposKonto> GetZahlungsbelege(long mandantId, long kontenplanId, ZahlungsbelegSearchParameters parameters, bool loadBelege, bool loadBuchungen);

        OposBeleg GetBeleg(long id);
        OposZahlungsplan GetZahlungsplan(long id);
        void SaveBeleg(OposBeleg beleg);
        void SaveZahlungsplan(OposZahlungsplan plan);

        /// <summary>
        /// Returns an OposBeleg rather than a bool, and ignoreBelegId is passed alongside the opos
        /// id and the document number.
        /// </summary>
        OposBeleg ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer);
        IList<OposKontoPaymentPlan> GetOposPaymentPlanForMandant(long mandantId);
        IList<OposBelegPaymentPlan> GetOposPaymentPlan(long mandantId, long kontoId);

        OposBelegErfassungsInfo GetOposBelegErfassungsInfo(long mandantId, long planId);
        /// <summary>
        /// Takes a batch of buchungBilanzIds and maps each key to a list of pairs of longs; it
        /// accepts a CancellationToken, so a long lookup can be cancelled.
        /// </summary>
        Dictionary<long, List<Tuple<long, long>>> GetExistingOposIdsByBuchungBilanzIds(IEnumerable<long> buchungBilanzIds,
            System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Takes a single id and reports the outcome as a bool.
        /// </summary>
        bool DeleteOposBuchungWhenFibuBuchungNotExists(long id);

        /// <summary>
        /// Takes several payment-plan ids together; zahlungsplanRestId and belegdatum are nullable,
        /// and the result comes back as a bool.
        /// </summary>
        bool BalanceZahlungsplaene(long mandantId, IEnumerable<long> zahlungsplanIds,
            long? zahlungsplanRestId, DateTime? belegdatum, string bemerkung);
        /// <summary>
        /// Löscht eine manuelle Verrechnung, wenn sie noch nicht App in FIBU gespeichert wurde.
        /// </summary>
        void DeleteManuelleVerrechnung(long mandantId, long manuelleVerrechnungId);

        /// <summary>
        /// fuers AngefangenerZahlungsbeleg
        /// </summary>
        /// <param name="mandantId">Mandant</param>
        /// <param name="kontenplanId">notwendig</param>
        List<long[]> FindPossibleBalances(long mandantId, long kontenplanId, DateTime stichtag);
        /// <summary>
        /// fuers AngefangenerZahlungsbeleg-Bearbeiten
        /// </summary>
        List<OposZahlungsbeleg[]> LoadPossibleBalances(long mandantId, long kontenplanId, DateTime stichtag);
        /// <summary>
        /// loadDocuments is a flag passed along with the account id and the document number.
        /// </summary>
        IList<OposErfassungDetail> GetDetailedOposBookings(long mandantId, long kontoId,
            string oposBelegNumber, bool loadDocuments);
        /// <summary>
        /// This batch variant takes several payment-plan ids and returns a dictionary keyed by long
        /// whose values are lists of details.
        /// </summary>
        IDictionary<long, List<OposErfassungDetail>> GetDetailedExportOposBookings(long mandantId, IEnumerable<long> zahlungsplanIds);

        /// <summary>
        /// liefert Steuerinformationen zum Zahlungsplan (aus OPOSBUCHUNG)
        /// </summary>
        IDictionary<long, IList<OposZahlungsplanSteuerInfo>> GetOposBelegSteuerInfo(IEnumerable<long> zahlungsplanIds);

        /// <summary>
        /// Laedt alle Bankverbindungen vom Mandanten, Sepa-Base1 sortiert
        /// </summary>
        IList<IPaymentMandantTransferAccount> GetBankAccounts(long mandantId);
    }
}
