/*
 * Pairs each printer duplex mode with a German display label and offers four fixed instances
 * through static fields. The constructor is private, so no code outside the class can add further
 * choices. GetItems hands the same four instances to a selection list, so a chosen item can be
 * matched against these fields by reference.
 */
using System.Drawing.Printing;


namespace Vallalia.Rechnungswesen
{
	internal sealed class DisplayableDuplex
	{
		internal static readonly DisplayableDuplex Default = new DisplayableDuplex("Druckerstandard", Duplex.Default);
		internal static readonly DisplayableDuplex Simplex = new DisplayableDuplex("Einzel Seitendruck", Duplex.Simplex);
		internal static readonly DisplayableDuplex Vertical = new DisplayableDuplex("Doppelseitig vertikaler Druck", Duplex.Vertical);
		internal static readonly DisplayableDuplex Horizontal = new DisplayableDuplex("Doppelseitig horizontaler Druck", Duplex.Horizontal);

		private readonly string bezeichnung;
		private readonly Duplex duplex;

		private DisplayableDuplex(string bezeichnung, Duplex duplex)
		{
			this.bezeichnung = bezeichnung;
			this.duplex = duplex;
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
		}

		public Duplex Duplex
		{
			get { return duplex; }
		}

		/// <summary>
		/// Builds a new array on each call, in the order Default, Simplex, Vertical, Horizontal, so
		/// a caller may reorder or change it without affecting other callers.
		/// </summary>
		internal static DisplayableDuplex[] GetItems()
		{
			return new DisplayableDuplex[] { Default, Simplex, Vertical, Horizontal };
		}
	}
}
