using System;
using Vallalia.ComponentModel;


namespace DrariRia
{
	/// <summary>
	/// Grundbuchamt.
	/// </summary>
	[Serializable()]
	[ArchivStammsatz()]
	public class Grundbuchamt : OeffEinrichtung
	{
		public Grundbuchamt()
		{
		}
		#region IAggregatable Member

		/// <summary>
		/// Überprüft die Gleichheit zweier Grundbuchamt Objekte.
		/// </summary>
		/// <param name="x">Das erste Grundbuchamt Objekt.</param>
		/// <param name="y">Das zweite Grundbuchamt Objekt.</param>
		/// <returns>True wenn gleich, sonst false.</returns>
		public static bool BaseObjectEquals(Grundbuchamt x, Grundbuchamt y) 
        {
			// Uses treatNullAndEmptyArrayAsEqual = true and ignores no property.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft die Gleichheit zweier GRundbuchamt Objekte.
		/// </summary>
		/// <param name="x">Das erste Grundbuchamt Objekt.</param>
		/// <param name="y">Das zweite Grundbuchamt Objekt.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// True, wenn Arrays und Listen die null sind, als gleich und leere Arrays und Listen als ungleich gesehen werden sollen, sonst false.
		/// </param>
		/// <param name="ignoreProperty">
		/// Ausdruck zur entscheidung ob ein Attribut bei dem Vergleich ignoriert werden soll.
		/// </param>
		/// <returns>True wenn gleich, sonst false.</returns>
		public static bool BaseObjectEquals(Grundbuchamt x, Grundbuchamt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
        {
			if (ReferenceEquals(x, y))
            {
				return true;
			}

			// x.IsAnyNull ?? y.IsAnyNull
			if ((x == null) || (y == null))
            {
				return false;
			}

			// Adds no fields of its own; equality is that of OeffEinrichtung, with ignoreProperty
			// passed on.
			if (!OeffEinrichtung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            {
				return false;
			}

			return true;
		}

		#endregion
	}
}
