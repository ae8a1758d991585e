namespace Vallalia.Interop.Kanzleiorganisation.Postbuch
{
	/// <summary>
	/// The dispatch kinds of the post-book program module. VersandartenExtensions casts between these and the local
	/// Vallalia.Kanzlei.Postbuch.Versandarten by number, so each member keeps the local enum's value.
	/// </summary>
	public enum Versandarten
	{
		None = -1,
		Bote = 0,
		Brief = 1,
		Einschreiben = 2,
		Fax = 3,
		EMailAtt = 4,
		UPS = 5,
		ZustUrkunde = 6,
		Paekchen = 7,
		Kurierdienst = 8,
		Persoenlich = 9,
		PersVertr = 10,
		EinschrRuecksch = 11,
		EMail = 12,
		JustizBote = 13,
		EmpfBekenntnis = 14,
		Portal = 15,
		REWEDok = 16,
		Elster = 17,
		Abholung = 18,
		Paket = 19,
		EDBilling = 20,
		EGVP = 21,
		NetArchiv = 22,
		DiFin = 23,
	}
}
