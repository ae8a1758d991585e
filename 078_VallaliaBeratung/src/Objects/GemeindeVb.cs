namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// A municipality read from the VB address database with its main bank connection (derived
	/// from Baustein.GetGemeinden, which fills it).
	/// </summary>
	public sealed class GemeindeVb
	{
		public string Adresscode { get; set; }

		/// <summary>
		/// Official municipality number (amtlichenr).
		/// </summary>
		public int Nummer { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// 0 while no bank is assigned.
		/// </summary>
		public int Bankleitzahl { get; set; }

		public string Kontonummer { get; set; }

		public string Bankname { get; set; }
	}
}
