using Vallalia.BusinessObjects;
using Vallalia.Data.Online;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Rechnungswesen.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Fibu.Payments;
using Vallalia.Fibu.Payments.Sepa;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen;
using Vallalia.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
    /// <summary>
    /// Encapsulate data layer specific logic for data access
    /// </summary>
    public class OposBelegRepository : OnlineRepositoryBase, IOposBelegRepository
    {
        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="OposBelegRepository"/>
        /// </summary>
        /// <param name="dataFactory">Die <see cref="OnlineDataFactory"/>, mit der der Zugriff realisiert wird.</param>
        public OposBelegRepository(OnlineDataFactory dataFactory) : base(dataFactory)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Liefert Opoi-Postenliste, kann gefiltert werden nach Forderungen und Verbindlichkeiten und Bezahltheit
        /// </summary>
        /// <param name="mandantId">Mandant</param>
        /// <param name="type">Personen-Kontenart</param>
        /// <param name="paymentState">Bezahlstatus</param>
        public IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState)
        {
            // Each call resolves a fresh service client, so no client state is shared between
            // calls. Any failure, including local argument errors, leaves through
            // TranslateException, and callers only see the translated exception.
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The service returns a compressed TransportBox. The type argument to UnBox must
                // match what the service packed, or unpacking fails.
                return TransportCompressor.UnBox<IList<PreviewOposKonto>>(client.GetOpos(mandantId, type, paymentState));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Wie oben; ein Buchungszeitraum wird online nicht unterstützt (der Dienst filtert nicht nach Buchungsdatum).
        /// </summary>
        public IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState, DateTime? buchungVon, DateTime? buchungBis)
        {
            if (buchungVon.HasValue || buchungBis.HasValue)
                throw new NotSupportedException("Die Auswahl nach Buchungsdatum wird online nicht unterstützt.");
            return GetOpos(mandantId, type, paymentState);
        }

        /// <summary>
        /// Liefert ein Konto mit offenen Postions.
        /// </summary>
        /// <param name="mandantId">Mandant</param>
        /// <param name="kontoId">ID</param>
        /// <param name="buchungIds">Liste von ID, die gefiltert werden</param>
        /// <param name="paymentState">Die Opos-Positionen, die in einer bestimmten Bezahlungsform enthalten sind. Dies ist nur zum Laden von Belegen gültig, die bereits bezahlt wurden (laut Zahlungsplan).</param>
        public PreviewOposKonto GetOposByKonto(long mandantId, long kontoId, Dictionary<long, bool> buchungIds, OposPaymentState paymentState)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The filter dictionary is boxed before sending, while paymentState goes as a
                // plain parameter. Boxing a null dictionary is passed on to the compressor as it
                // is.
                return TransportCompressor.UnBox<PreviewOposKonto>(client.GetOposByKonto(mandantId, kontoId, TransportCompressor.Box<Dictionary<long, bool>>(buchungIds), paymentState));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert Opos-Belegliste nach Kriterien.
        /// </summary>
        /// <param name="mandantId">Mandant-Id.</param>
        /// <param name="paymentType">Art der Zahlungsform.</param>
        /// <param name="stichtag">Fälligkeits-Stichtag.</param>
        /// <param name="filter">Filterbedingungen.</param>
        /// <returns>Liste der Konten.</returns>
        public IList<PreviewOposKonto> GetOposForPayment(long mandantId, SepaPaymentType paymentType, DateTime stichtag, OposFilterModel filter)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The filter model goes to the service unboxed, so it has to be serializable as a
                // plain service parameter.
                return TransportCompressor.UnBox<IList<PreviewOposKonto>>(client.GetOposForPayment(mandantId, paymentType, stichtag, filter));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert Steuerinformationen für die angegebenen Zahlungspläne.
        /// </summary>
        /// <param name="zahlungsplanIds">ID der Zahlungspläne.</param>
        public IDictionary<long, IList<OposZahlungsplanSteuerInfo>> GetOposBelegSteuerInfo(IEnumerable<long> zahlungsplanIds)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // ToArray runs inside the try, so a null zahlungsplanIds surfaces as a translated
                // exception and never reaches the service. A lazy sequence is enumerated exactly
                // once here.
                return TransportCompressor.UnBox<IDictionary<long, IList<OposZahlungsplanSteuerInfo>>>(client.GetOposBelegSteuerInfo(zahlungsplanIds.ToArray()));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert Bankkonten eines Mandanten.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <returns>Die Bankkonten.</returns>
        public IList<IPaymentMandantTransferAccount> GetBankAccounts(long mandantId)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                return TransportCompressor.UnBox<IList<IPaymentMandantTransferAccount>>(client.GetBankAccounts(mandantId));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert detaillierte OP-Buchungen.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="kontoId">ID des Kontos.</param>
        /// <param name="oposBelegNumber">Nummer des OP-Beleges.</param>
        /// <param name="loadDocuments">Gibt an, ob Dokumente geladen werden soll.</param>
        /// <returns>Die OP-Buchungen</returns>
        public IList<OposErfassungDetail> GetDetailedOposBookings(long mandantId, long kontoId, string oposBelegNumber, bool loadDocuments)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // Whether documents are loaded is decided on the server. Asking for them can make
                // the returned box considerably larger.
                return TransportCompressor.UnBox<IList<OposErfassungDetail>>(client.GetDetailedOposBookings(mandantId, kontoId, oposBelegNumber, loadDocuments));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Speichert die angegebenen OP-Ausgleichsbuchungen.
        /// </summary>
        /// <param name="clearings">Die zu speichernden Buchungen.</param>
        public void SaveClearing(IList<ClearingBuchung> clearings)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The service returns the saved bookings, which can carry values assigned while
                // saving, such as IDs.
                var c = TransportCompressor.UnBox<IList<ClearingBuchung>>(client.SaveClearing(TransportCompressor.Box(clearings)));
                // Merging back into the caller's list lets the instances passed in reflect the
                // saved state. Callers keep using their own objects, not c.
                clearings.Merge(c, false);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Speichert die angegebenen OP-Buchungen.
        /// </summary>
        /// <param name="bookings">Die zu speichernden Buchungen.</param>
        public void SaveOposBookings(IList<OposBuchung> bookings)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The same round trip as SaveClearing: the saved bookings come back boxed and are
                // merged into the caller's list.
                var c = TransportCompressor.UnBox<IList<OposBuchung>>(client.SaveOposBookings(TransportCompressor.Box(bookings)));
                bookings.Merge(c, false);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert die Buchungen zu den angegebenen Belegen und Zahlungsplänen zusammengefasst pro Beleg.
        /// </summary>
        /// <param name="mandantId">Die ID des Mandanten.</param>
        /// <param name="oposBelegIds">Die Beleg-ID-Liste</param>
        public IDictionary<long, IList<OposBelegBuchungSummaryModel>> GetOposBelegBookingSummary(long mandantId, IEnumerable<long> oposBelegIds)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // ToArray without a null check: a null oposBelegIds fails locally inside the try
                // and is translated.
                return TransportCompressor.UnBox<IDictionary<long, IList<OposBelegBuchungSummaryModel>>>(client.GetOposBelegBookingSummary(mandantId, oposBelegIds.ToArray()));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert die Zahlungsbelege anhand des ausgewählten Suchfilters.
        /// </summary>
        public IList<OposZahlungsbeleg> GetZahlungsbelege(long mandantId, long kontoplanId, Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters parameters)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The search parameters go to the service unboxed. This overload returns payment
                // documents, while the reporting overload further below returns accounts.
                return TransportCompressor.UnBox<IList<OposZahlungsbeleg>>(client.GetZahlungsbelege(mandantId, kontoplanId, parameters));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Läd den OP-Beleg zur ID, inclusive Buchungen.
        /// </summary>
        /// <param name="id">ID</param>
        public OposBeleg GetBeleg(long id)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                return TransportCompressor.UnBox<OposBeleg>(client.GetBeleg(id));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert der Zahlungsplan zur angegebenen ID.
        /// </summary>
        /// <param name="id">ID</param>
        public OposZahlungsplan GetZahlungsplan(long id)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                return TransportCompressor.UnBox<OposZahlungsplan>(client.GetZahlungsplan(id));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Speichert den OP-Beleg.
        /// </summary>
        /// <param name="beleg">Der zu speichernde Beleg.</param>
        public void SaveBeleg(OposBeleg beleg)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The saved document comes back from the service and is merged into the caller's
                // instance, so references held elsewhere to beleg stay valid.
                var b = TransportCompressor.UnBox<OposBeleg>(client.SaveBeleg(TransportCompressor.Box(beleg)));
                beleg.Merge(b, false);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Speichert den Zahlungsplan.
        /// </summary>
        /// <param name="plan">Der Zahlungsplan.</param>
        public void SaveZahlungsplan(OposZahlungsplan plan)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The saved plan is merged into the caller's instance, the same way SaveBeleg does
                // it.
                var p = TransportCompressor.UnBox<OposZahlungsplan>(client.SaveZahlungsplan(TransportCompressor.Box(plan)));
                plan.Merge(p, false);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Prüft, ob der angegebene Belegnummer-String in einem anderen OP-Beleg im angegebenen Mandanten-OP-Konto schon vorhanden ist
        /// </summary>
        /// <param name="oposId">ID des OP-Kontos.</param>
        /// <param name="ignoreBelegId">Ignorierter Beleg-ID.</param>
        /// <param name="belegNummer">Belegnummer.</param>
        /// <returns>Der Beleg mit dieser Nummer oder null</returns>
        public OposBeleg ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The service answers with a null box when no other document uses the number.
                TransportBox t = client.ExistsOposBelegnummer(oposId, ignoreBelegId, belegNummer);
                // A null box is checked here because it means the number is free, and null is
                // returned without unpacking. Any non-null box is the conflicting document.
                return t == null ? null : TransportCompressor.UnBox<OposBeleg>(t);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert Information über die Zahlungsform sowie die letze Mahnstufe.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        public IList<OposKontoPaymentPlan> GetOposPaymentPlanForMandant(long mandantId)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                return TransportCompressor.UnBox<IList<OposKontoPaymentPlan>>(client.GetOposPaymentPlanForMandant(mandantId));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert Information über die Zahlungsform sowie die letze Mahnstufe.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="kontoId">ID des Kontos</param>
        public IList<OposBelegPaymentPlan> GetOposPaymentPlan(long mandantId, long kontoId)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                return TransportCompressor.UnBox<IList<OposBelegPaymentPlan>>(client.GetOposPaymentPlan(mandantId, kontoId));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert die Zahlungsbelege anhand des ausgewählten Suchfilters.
        /// </summary>
        public IList<OposKonto> GetZahlungsbelege(long mandantId, long kontenplanId, Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters parameters, bool loadBelege, bool loadBuchungen)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // This overload calls the reporting endpoint. loadBelege and loadBuchungen control
                // how deep the returned account tree is filled.
                return TransportCompressor.UnBox<IList<OposKonto>>(client.GetZahlungsbelegeForReporting(mandantId, kontenplanId, parameters, loadBelege, loadBuchungen));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert die Erfassungsinformationen zu einem Zahlungsplan eines Mandanten.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="planId">ID des Zahlungsplanes</param>
        public OposBelegErfassungsInfo GetOposBelegErfassungsInfo(long mandantId, long planId)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                return TransportCompressor.UnBox<OposBelegErfassungsInfo>(client.GetOposBelegErfassungsInfo(mandantId, planId));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Liefert detaillierte Opos-Buchungen zu einer Liste von Zahlungsplänen.
        /// </summary>
        public IDictionary<long, List<OposErfassungDetail>> GetDetailedExportOposBookings(long mandantId, IEnumerable<long> zahlungsplanIds)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // Unpacking uses the concrete Dictionary and List types the service packed, even
                // though the signature exposes IDictionary. Null IDs are passed through to the
                // service as null instead of failing locally.
                return TransportCompressor.UnBox<Dictionary<long, List<OposErfassungDetail>>>(client.GetDetailedExportOposBookings(mandantId, zahlungsplanIds?.ToArray()));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        #endregion

        #region Missing/Not supported

        /// <summary>
        /// Liefert alle OPOS-ID, die für die übergebnen BuchungIDs in Sachkontenbuchungen vorkommen in der Liste von BuchungIDs. 
        /// </summary>
        /// <param name="buchungBilanzIds">Liste der BilanzbuchungIDs in Sachkontenbuchungen</param>
        /// <param name="cancellationToken">Ein CancellationToken für das vorzeitige Stoppen der Methode.</param>
        public Dictionary<long, List<Tuple<long, long>>> GetExistingOposIdsByBuchungBilanzIds(IEnumerable<long> buchungBilanzIds, CancellationToken cancellationToken)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The cancellationToken is not forwarded to the service, so the remote call cannot
                // be stopped through it. Null IDs are passed through as null.
                return TransportCompressor.UnBox<Dictionary<long, List<Tuple<long, long>>>>(client.GetExistingOposIdsByBuchungBilanzIds(buchungBilanzIds?.ToArray()));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Löscht eine die OPOS-Buchung zur OPOS-ID, die die OPOS-Buchung mit dem SachkontenBuchungsSchlüssel OPOS zuordnet.
        /// </summary>
        /// <param name="id">OPOS-Buchung ID, die gelöscht werden soll.</param>
        public bool DeleteOposBuchungWhenFibuBuchungNotExists(long id)
        {
            // This throws outside any try, so callers get a plain NotSupportedException, not a
            // translated one.
            throw new NotSupportedException("Das Löschen von Opos-Buchungen wird online nicht unterstützt.");
        }

        /// <summary>
        /// Balanciert die angegeben Zahlungspläne. Die IDs dürfen nur von Zahlungsplänen aus der gleichen Belegnummer stammen.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="zahlungsplanIds">ID der zu verrechnenden Zahlungspläne.</param>
        /// <param name="zahlungsplanRestId">ID des zu verrechnenden Zahlungsplan-Rest.</param>
        /// <param name="belegdatum">Belegdatum der Buchungen.</param>
        /// <param name="bemerkung">Bemerkung der Buchungen.</param>
        public bool BalanceZahlungsplaene(long mandantId, IEnumerable<long> zahlungsplanIds, long? zahlungsplanRestId, DateTime? belegdatum, string bemerkung)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // The result comes back as a plain bool without a transport box. A null
                // zahlungsplanIds fails locally on ToArray and is translated. The service expects
                // all IDs to belong to the same document number.
                return client.BalanceZahlungsplaene(mandantId, zahlungsplanIds.ToArray(), zahlungsplanRestId, belegdatum, bemerkung);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Löscht die angegebene manuelle Verrechnung.
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="manuelleVerrechnungId">ID der Verrechnung.</param>
        public void DeleteManuelleVerrechnung(long mandantId, long manuelleVerrechnungId)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // There is no result to merge. Only a failure reported by the service tells the
                // caller that the deletion did not happen.
                client.DeleteManuelleVerrechnung(mandantId, manuelleVerrechnungId);
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Versucht alle Zahlungsplan-Kombinationen zu finden, deren manuelle Verrechnung zu 100% abdeckt und prüft das Nettobetragskennzeichen (kann zu Zusatzbelasten bei sehr großen Datenmengen führen!).
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="kontenplanId">ID des Kontenplanes.</param>
        /// <param name="stichtag">Stichtag der Verrechnung.</param>
        public List<long[]> FindPossibleBalances(long mandantId, long kontenplanId, DateTime stichtag)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // Each entry is an array of plan IDs that balance together. The search runs on the
                // server and can take a long time on large data.
                return TransportCompressor.UnBox<List<long[]>>(client.FindPossibleBalances(mandantId, kontenplanId, stichtag));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        /// <summary>
        /// Läd alle Zahlungsplan-Kombinationen zu finden, deren manuelle Verrechnung zu 100% abdeckt und prüft das Nettobetragskennzeichen (kann zu Zusatzbelasten bei sehr großen Datenmengen führen!).
        /// </summary>
        /// <param name="mandantId">ID des Mandanten.</param>
        /// <param name="kontenplanId">ID des Kontenplanes.</param>
        /// <param name="stichtag">Stichtag der Verrechnung.</param>
        public List<OposZahlungsbeleg[]> LoadPossibleBalances(long mandantId, long kontenplanId, DateTime stichtag)
        {
            try
            {
                var client = this.ResolveWebservice<OposServiceClient>();
                // Like FindPossibleBalances, but each combination comes back as loaded payment
                // documents instead of IDs, so the payload is larger.
                return TransportCompressor.UnBox<List<OposZahlungsbeleg[]>>(client.LoadPossibleBalances(mandantId, kontenplanId, stichtag));
            }
            catch (Exception ex)
            {
                throw this.TranslateException(ex);
            }
        }

        #endregion
    }
}
