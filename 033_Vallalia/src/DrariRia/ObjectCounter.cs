namespace DrariRia {
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using Vallalia.Fachlich;
	using Vallalia.ComponentModel;
	using Vallalia.Utils;
	using Vallalia.Common.OsTools.Annotations;
	using Vallalia;

	/// <summary>
	/// Klasse für Entitätszähler. Damit können pro Modul und bis zu 2 Schlüsselwerten die eindeutigen Nummern
	/// der Datensätze ermittelt werden.
	/// </summary>
	[Serializable]
	public class ObjectCounter : BaseObject  {
		private ObjectCounterType _modul;
		private long _key1;
		/// <summary>
		/// Optional. A null Key2 is a different value from 0, both here and in the comparison
		/// below.
		/// </summary>
		private long? _key2;
		private long _nummer;

		public ObjectCounter() {
		}
		/// <summary>
		/// The only key part without Required.
		/// </summary>
		public virtual ObjectCounterType Modul {
			get { return _modul; }
			set {
				if (_modul != value) {
					_modul = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Modul)));
				}
			}
		}

		/// <summary>
		/// Wert 1 für Sortierschlüssel
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long Key1 {
			get { return _key1; }
			set {
				if (_key1 != value) {
					_key1 = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Key1)));
				}
			}
		}

		/// <summary>
		/// Wert 2 für Sortierschlüssel
		/// </summary>
		[DisplayFormat("0.")]
		public virtual long? Key2 {
			get { return _key2; }
			set {
				if (_key2 != value) {
					_key2 = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Key2)));
				}
			}
		}

		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long Nummer {
			get { return _nummer; }
			set {
				if (_nummer != value) {
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Nummer)));
				}
			}
		}


		public static bool BaseObjectEquals(ObjectCounter x, ObjectCounter y) {
			return ObjectCounter.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft, ob die Eigenschaften von 2 Objekten den gleichen Inhalt haben
		/// </summary>
		/// <param name="x">Erstes Objekt</param>
		/// <param name="y">Zweites Objekt</param>
		/// <param name="ignoreProperty">Eigenschaften dieser Methode werden zum Vergleich nicht herangezogen</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(ObjectCounter x, ObjectCounter y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;

			// All four values take part, including Nummer. A counter that has advanced is no
			// longer equal to an earlier copy of itself. A null Key2 matches only another null.
			if (!((ignoreProperty != null && ignoreProperty("Modul")) || (x.Modul == y.Modul)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("Key1")) || (x.Key1 == y.Key1)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("Key2")) || (x.Key2 == y.Key2)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("Nummer")) || (x.Nummer == y.Nummer)))
				return false;


			return true;
		}

	}

}
