namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	using System;
	using Vallalia.Data.Online;
	using Vallalia.Data.Online.WebOpos;
	using Vallalia.Data.Rechnungswesen.Models;
	using Vallalia.Data.Rechnungswesen.Models.Payments;
	using Vallalia.Rechnungswesen;
    using System.Collections.Generic;

	/// <summary>
	/// The OPOS Repository.
	/// </summary>
	public class OposRepository : OnlineRepositoryBase
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="OposRepository"/> Klasse.
		/// </summary>
		/// <param name="dataFactory">
		/// The online data factory.
		/// </param>
		public OposRepository(OnlineDataFactory dataFactory) : base(dataFactory)
		{
		}

		/// <summary>
		/// The get opos bank accounts.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant id.
		/// </param>
		/// <param name="oposId">
		/// The opos id.
		/// </param>
		/// <returns>
		/// </returns>
		public IList<OposBankAccountModel> GetOposBankAccounts(long mandantId, long oposId)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposBankAccounts(mandantId, oposId).UnBox<IList<OposBankAccountModel>>();
		}

		/// <summary>
		/// The get opos name.
		/// </summary>
		/// <param name="mandantId">
		/// The mandant id.
		/// </param>
		/// <param name="oposId">
		/// The opos id.
		/// </param>
		/// <returns>
		/// </returns>
		public string GetName(long mandantId, long oposId, bool includeNumber = false)
		{
			// includeNumber defaults to false, so callers that leave it out get the name as the
			// service returns it without that flag.
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposName(mandantId, oposId, includeNumber);
		}

		/// <summary>
		/// The refresh.
		/// </summary>
		/// <param name="konto">
		/// The konto.
		/// </param>
		public void Refresh(PreviewOposKonto konto)
		{
			// The refreshed data arrives as a new object and is applied to the caller's account
			// through RefreshWith.
			var client = ResolveWebservice<OposServiceClient>();
			var refreshed = client.RefreshOposKonto(konto.Box()).UnBox<PreviewOposKonto>();
			konto.RefreshWith(refreshed);
		}

		/// <summary>
		/// This overload always throws in online mode; callers must use the single-argument Refresh
		/// here.
		/// </summary>
		public PreviewOposKonto Refresh(PreviewOposKonto konto, Personenkonto oposKonto)
		{
			throw new NotSupportedException("Methode wird online nicht unterstützt.");
		}
		
		/// <summary>
		/// The posting is sent as a boxed copy and only the resolved OPOS id comes back.
		/// </summary>
		public long GetOposIdByBuchung(BuchungBilanzBase buchung)
		{
			var client = ResolveWebservice<OposServiceClient>();
			return client.GetOposIdByBuchung(buchung.Box());
		}
	}
}
