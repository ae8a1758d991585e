namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	using Vallalia.Data.Online;
	using Vallalia.Data.Online.WebOpos;
	using Vallalia.Data.Rechnungswesen.Models;
	using Vallalia.Data.Rechnungswesen.Models.Payments;
	using Vallalia.Rechnungswesen;

	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Oposbeleg Repository für OPOS Belege und Zahlungspläne.
	/// </summary>
	public class OposBelegRepository : OnlineRepositoryBase
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="OposBelegRepository"/> Klasse.
		/// </summary>
		/// <param name="dataFactory">
		/// The online data factory.
		/// </param>
		public OposBelegRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

		/// <summary>
		/// Gibt OPOS-Belege abhängig von einem mandantId, OposListType und Zahlungstyp zurück.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant Id.
		/// </param>
		/// <param name="type">
		/// The type.
		/// </param>
		/// <param name="paymentState">
		/// The payment state.
		/// </param>
		/// <returns>
		/// List with opos-belege.
		/// </returns>
		public IList<PreviewOposKonto> GetOpos(long mandantId, OposListType type, OposPaymentState paymentState)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOpos(mandantId, type, paymentState).UnBox<IList<PreviewOposKonto>>();
		}

		/// <summary>
		/// Gibt OPOS-Belege abhängig von einem mandantId, kontoId, buchungId und Zahlungstyp zurück.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant Id.
		/// </param>
		/// <param name="kontoId">
		/// The konto Id.
		/// </param>
		/// <param name="buchungId">
		/// The buchung Id.
		/// </param>
		/// <param name="paymentState">
		/// The payment State.
		/// </param>
		/// <returns>
		/// The opos-set.
		/// </returns>
		public PreviewOposKonto GetOposByKonto(long mandantId, long kontoId, long buchungId, OposPaymentState paymentState)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposByKonto(mandantId, kontoId, buchungId, paymentState).UnBox<PreviewOposKonto>();
		}

		/// <summary>
		/// Gibt OPOS-Belege abhängig von einem mandantId, Zahlungsart und Stichtag zurück.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant Id.
		/// </param>
		/// <param name="paymentType">
		/// The payment type.
		/// </param>
		/// <param name="stichtag">
		/// The stichtag.
		/// </param>
		/// <returns>
		/// List of Opos-Belege.
		/// </returns>
		public IList<PreviewOposKonto> GetOposForPayment(long mandantId, SepaPaymentType paymentType, DateTime stichtag)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposForPayment(mandantId, paymentType, stichtag).UnBox<IList<PreviewOposKonto>>();
		}

		/// <summary>
		/// The result is keyed by payment plan id, and each entry holds the tax info for that plan.
		/// </summary>
		public IDictionary<long, IList<OposZahlungsplanSteuerInfo>> GetOposBelegSteuerInfo(IEnumerable<long> zahlungsplanIds)
		{
			var client = ResolveWebservice<OposServiceClient>();
			// ToArray runs the sequence once before the call, so a lazy or one-time enumerable is
			// safe to pass; a null sequence throws here before any request is sent.
			return client.GetOposBelegSteuerInfo(zahlungsplanIds.ToArray()).UnBox<IDictionary<long, IList<OposZahlungsplanSteuerInfo>>>();
		}

		/// <summary>
		/// Gibt alle Bankkonten eines bestimmten Mandanten zurück.
		/// </summary>
		/// <param name="mandantId">
		/// Die Mandant Id.
		/// </param>
		/// <returns>
		/// Alle Bankkonten abhängig von einer MandantId.
		/// </returns>
		public IList<BankAccountKontoModel> GetBankAccounts(long mandantId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetBankAccounts(mandantId).UnBox<IList<BankAccountKontoModel>>();
		}

		/// <summary>
		/// Gibt alle Steuerschlüssel eines bestimmten Mandanten zurück.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant id.
		/// </param>
		/// <returns>
		/// Alle Steuerschlüssel abhängig von einer Mandant-Id
		/// </returns>
		public IList<SteuerschluesselModel> GetSteuerschluessel(long mandantId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetSteuerschluessel(mandantId).UnBox<IList<SteuerschluesselModel>>();
		}

		/// <summary>
		/// Gets detailed OPOS bookings for the selected Opos set.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant id.
		/// </param>
		/// <param name="kontoId">
		/// The konto id.
		/// </param>
		/// <param name="oposBelegNumber">
		/// The rechnungsnummer.
		/// </param>
		/// <returns>
		/// The Buchungen for the selected Opos set.
		/// </returns>
		public IList<OposErfassungDetail> GetDetailedOposBookings(long mandantId, long kontoId, string oposBelegNumber)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetDetailedOposBookings(mandantId, kontoId, oposBelegNumber).UnBox<IList<OposErfassungDetail>>();
		}

		/// <summary>
		/// The refresh bank account.
		/// </summary>
		/// <param name="account">
		/// The account.
		/// </param>
		public void RefreshBankAccount(BankAccountModel account)
		{
			var client = ResolveWebservice<OposServiceClient>();
			// The service returns a separate refreshed copy; the caller's instance is updated by
			// hand below.
			var acc = client.RefreshBankAccount(account.Box()).UnBox<BankAccountModel>();
			// Values are taken over only when a result comes back and it has the same Id, so a
			// null or unrelated reply leaves the account as it was.
			if (acc != null && acc.Id == account.Id)
			{
				// Only owner, BIC, bank name, Bankleitzahl and IBAN are copied; every other
				// property of the account keeps its local value.
				account.AccountOwner = acc.AccountOwner;
				account.BIC = acc.BIC;
				account.BankName = acc.BankName;
				account.Bankleitzahl = acc.Bankleitzahl;
				account.IBAN = acc.IBAN;
			}
		}

		/// <summary>
		/// The save clearing.
		/// </summary>
		/// <param name="clearings">
		/// The clearings.
		/// </param>
		public void SaveClearing(IList<ClearingBuchung> clearings)
		{
			// Saving works on a boxed copy, so the service's changes reach the caller only through
			// the Merge below.
			var client = ResolveWebservice<OposServiceClient>();
			var box = client.SaveClearing(clearings.Box());
			var saved = box.UnBox<IList<ClearingBuchung>>();
			// The saved result is merged back into the caller's list so that the existing
			// instances stay the ones the caller holds.
			clearings.Merge(saved, false);
		}

		/// <summary>
		/// Same pattern as SaveClearing: send a boxed copy, then merge the saved bookings back into
		/// the passed list.
		/// </summary>
		public void SaveOposBookings(IList<OposBuchung> bookings)
		{
			var client = ResolveWebservice<OposServiceClient>();
			var box = client.SaveOposBookings(bookings.Box());
			var saved = box.UnBox<IList<OposBuchung>>();
			bookings.Merge(saved, false);
		}

		/// <summary>
		/// The result is keyed by OPOS document id; the id sequence is enumerated once by ToArray
		/// before the call.
		/// </summary>
		public IDictionary<long, IList<OposBelegBuchungSummaryModel>> GetOposBelegBookingSummary(long mandantId, IEnumerable<long> oposBelegIds)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposBelegBookingSummary(mandantId, oposBelegIds.ToArray()).UnBox<IDictionary<long, IList<OposBelegBuchungSummaryModel>>>();
		}

		/// <summary>
		/// This overload returns payment documents; the overload with loadBelege and loadBuchungen
		/// calls the reporting service method and returns accounts instead.
		/// </summary>
		public IList<OposZahlungsbeleg> GetZahlungsbelege(long mandantId, long kontoplanId, ZahlungsbelegSearchParameters parameters)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetZahlungsbelege(mandantId, kontoplanId, parameters).UnBox<IList<OposZahlungsbeleg>>();
		}

		public OposBeleg GetBeleg(long id)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetBeleg(id).UnBox<OposBeleg>();
		}

		public OposZahlungsplan GetZahlungsplan(long id)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetZahlungsplan(id).UnBox<OposZahlungsplan>();
		}

		/// <summary>
		/// The saved document is merged into the passed instance, so callers keep their own
		/// reference after saving.
		/// </summary>
		public void SaveBeleg(OposBeleg beleg)
		{
			var client = ResolveWebservice<OposServiceClient>();
			OposBeleg saved = client.SaveBeleg(beleg.Box()).UnBox<OposBeleg>();
			beleg.Merge(saved, false);
		}

		/// <summary>
		/// Like SaveBeleg, the saved plan is merged back into the caller's instance rather than
		/// returned.
		/// </summary>
		public void SaveZahlungsplan(OposZahlungsplan plan)
		{
			var client = ResolveWebservice<OposServiceClient>();
			OposZahlungsplan saved = client.SaveZahlungsplan(plan.Box()).UnBox<OposZahlungsplan>();
			plan.Merge(saved, false);
		}

		/// <summary>
		/// ignoreBelegId lets an existing document be checked against its own number without
		/// reporting itself as a duplicate.
		/// </summary>
		public bool ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.ExistsOposBelegnummer(oposId, ignoreBelegId, belegNummer);
		}

		public IList<OposKontoPaymentPlan> GetOposPaymentPlanForMandant(long mandantId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposPaymentPlanForMandant(mandantId).UnBox<IList<OposKontoPaymentPlan>>();
		}

		public IList<OposBelegPaymentPlan> GetOposPaymentPlan(long mandantId, long kontoId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposPaymentPlan(mandantId, kontoId).UnBox<IList<OposBelegPaymentPlan>>();
		}

		/// <summary>
		/// Same name as the search above but a different service call, so changing one overload
		/// does not affect the other.
		/// </summary>
		public IList<OposKonto> GetZahlungsbelege(long mandantId, long kontenplanId, ZahlungsbelegSearchParameters parameters, bool loadBelege, bool loadBuchungen)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetZahlungsbelegeForReporting(mandantId, kontenplanId, parameters, loadBelege, loadBuchungen).UnBox<IList<OposKonto>>();
		}

		/// <summary>
		/// Gets information about the leftovers of the Opos set for the payment plan.
		/// </summary>
		/// <param name="mandantId"></param>
		/// <param name="planId"></param>
		/// <returns>Opos leftover information for the payment plan.</returns>
		public OposBelegErfassungsInfo GetOposBelegErfassungsInfo(long mandantId, long planId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposBelegErfassungsInfo(mandantId, planId).UnBox<OposBelegErfassungsInfo>();
		}
	}
}
