using System;
using System.Collections.Generic;


namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Argumente für das Ereignis <see cref="EntscheidungslisteControl.RepopulatingCultures"/>.
	/// </summary>
	public sealed class DisplayableCulturesEventArgs : EventArgs
	{
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public DisplayableCulturesEventArgs()
		{
			// The list starts empty and its reference can never be replaced, so handlers add to or
			// remove from this one instance.
			Cultures = new List<DisplayableCulture>();
		}

		/// <summary>
		/// Markiert das Ereignis als behandelt. Wird das Ereignis so markiert,
		/// wird das Standardverhalten übergangen und die Sprachen werden nicht neu
		/// aufgebaut.
		/// </summary>
		public bool Handled { get; set; }

		/// <summary>
		/// Die angezeigten Sprachen.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Wird diese Liste in einem <see cref="EntscheidungslisteControl.RepopulatingCultures"/>-Ereignishandler geändert,
		/// wird der interne Status von <see cref="EntscheidungslisteControl"/> nicht aktualisiert.
		/// </para>
		/// <para>
		/// Wird diese Liste in eienm <see cref="EntscheidungslisteControl.RepopulatedCultures"/>-Ereignishandler geändert,
		/// wird der interne Status von <see cref="EntscheidungslisteControl"/> aktualisiert, undzwar basierend auf dem in
		/// <see cref="EntscheidungslisteControl.CurrentCultureName"/> angegebenen Wert.
		/// </para>
		/// </remarks>
		public List<DisplayableCulture> Cultures { get; }
	}
}
