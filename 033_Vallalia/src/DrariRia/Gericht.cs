using System;
using System.ComponentModel;
using Vallalia.ComponentModel;


namespace DrariRia
{
	/// <summary>
	/// Gericht
	/// </summary>
	[Serializable()]
	[ArchivStammsatz()]
    [PropertyDisplayOrder("Gerichtsnummer|Name|StrAnschrift|Postfach|Bundesland|Bankverbindungen|Aussenstellen")]
    public class Gericht : OeffEinrichtung
	{
		/// <summary>
		/// Court number; compared as plain string, so null and "" differ.
		/// </summary>
		private string _gerichtsnummer;

        public Gericht()
        {

        }

        [DisplayName("Gerichtsnummer")]
        public virtual string Gerichtsnummer
        {
            get
            {
                return _gerichtsnummer;
            }
            set
            {
                if (_gerichtsnummer != value)
                {
                    _gerichtsnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gerichtsnummer"));
                }
            }
        }

		#region Member overriden

		/// <summary>
		/// Gibt den Namen des Gerichts zurück.
		/// </summary>
		/// <returns>Der Name des Gerichts.</returns>
		public override string ToString()
		{
			// Never returns null, so a court without a name displays as "".
			return this.Name ?? "";
		}

		#endregion

		#region IAggregatable Member

		/// <summary>
		/// Überprüft die Gleichheit zweier Gericht Objekte.
		/// </summary>
		/// <param name="x">Das erste Gericht Objekt.</param>
		/// <param name="y">Das zweite Gericht Objekt.</param>
		/// <returns>True wenn gleich, sonst false.</returns>
		public static bool BaseObjectEquals(Gericht x, Gericht y) 
        {
			// Uses treatNullAndEmptyArrayAsEqual = true and ignores no property.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft die Gleichheit zweier Gericht Objekte.
		/// </summary>
		/// <param name="x">Das erste Gericht Objekt.</param>
		/// <param name="y">Das zweite Gericht Objekt.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// True, wenn Arrays und Listen die null sind, als gleich und leere Arrays und Listen als ungleich gesehen werden sollen, sonst false.
		/// </param>
		/// <param name="ignoreProperty">
		/// Ausdruck zur entscheidung ob ein Attribut bei dem Vergleich ignoriert werden soll.
		/// </param>
		/// <returns>True wenn gleich, sonst false.</returns>
		public static bool BaseObjectEquals(Gericht x, Gericht y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) 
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

			// The base comparison receives ignoreProperty, so inherited properties can be
			// ignored as well.
			if (!OeffEinrichtung.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            {
				return false;
			}

			// Without an ignore predicate the court numbers must match exactly, case included.
			if (ignoreProperty != null && ignoreProperty("Gerichtsnummer") || x.Gerichtsnummer == y.Gerichtsnummer)
            {
				return true;
			}

			return false;
		}

		#endregion
	}
}
