/*
 * Offers two fixed page orientations, each pairing a German label with a flag that is true only
 * for Querformat. The constructor is private, so no code outside the class can add further
 * choices.
 */
namespace Vallalia.Rechnungswesen
{
	public sealed class DisplayableLandscape
	{
		public static readonly DisplayableLandscape Hochformat = new DisplayableLandscape("Hochformat", false);
		public static readonly DisplayableLandscape Querformat = new DisplayableLandscape("Querformat", true);

		private readonly string bezeichnung;
		private readonly bool landscape;

		private DisplayableLandscape(string bezeichnung, bool landscape)
		{
			this.bezeichnung = bezeichnung;
			this.landscape = landscape;
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
		}

		public bool Landscape
		{
			get { return landscape; }
		}

		/// <summary>
		/// Builds a new array on each call with Hochformat first, so a caller may change it freely.
		/// </summary>
		public static DisplayableLandscape[] GetItems()
		{
			return new DisplayableLandscape[] { Hochformat, Querformat };
		}
	}
}
