namespace Vallalia.Data.Rechnungswesen.Online.Repositories
{
	using System.Collections.Generic;

	using Vallalia.Data.Online;
	using Vallalia.Data.Online.WebFibu;
	using Vallalia.Rechnungswesen;

	/// <summary>
	/// Repository für FibuDaten.
	/// </summary>
	public class FibuDatenRepository : OnlineRepositoryBase
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="FibuDatenRepository"/> Klasse.
		/// </summary>
		/// <param name="dataFactory">
		/// The online data factory.
		/// </param>
		public FibuDatenRepository(OnlineDataFactory dataFactory) : base(dataFactory) { }

		/// <summary>
		/// buchung speichern
		/// </summary>
		/// <param name="buchungen">
		/// The buchungen.
		/// </param>
		public void Buchen(IList<BuchungBilanz> buchungen)
		{
			// Every call gets its client from the base class, so this repository keeps no
			// connection state between calls.
			var client = ResolveWebservice<FibuServiceClient>();
			// All postings go over in one boxed request; nothing on this side splits the list or
			// reports which entries were stored.
			client.Buchen(buchungen.Box());
		}

		/// <summary>
		/// Berechnet die Buchung.
		/// </summary>
		/// <param name="buchung">
		/// Die Buchung.
		/// </param>
		/// <param name="stichtag">
		/// Der Stichtag.
		/// </param>
		/// <returns>
		/// The calc buchung.
		/// </returns>
		public bool CalcBuchung(BuchungBilanz buchung, System.DateTime stichtag)
		{
			// Only the boxed copy goes to the service, so the passed posting is not changed here
			// by the calculation.
			var client = ResolveWebservice<FibuServiceClient>();
			return client.CalcBuchung(buchung.Box(), stichtag);
		}
	}
}
