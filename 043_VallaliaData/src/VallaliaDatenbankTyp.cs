namespace Vallalia.Data
{
	/// <summary>
	/// Where a database stands in the installation: the central database, a client's database or
	/// the database of a working area (Vorgangsbereich).
	/// </summary>
	public enum VallaliaDatenbankTyp
	{
		UnbekannteDatenbank = 0,
		ZentraleDatenbank = 1,
		MandantenDatenbank = 2,
		Vorgangsdatenbank = 3,
	}
}
