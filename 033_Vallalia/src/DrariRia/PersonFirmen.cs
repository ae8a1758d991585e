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
	/// Klasse für Spezialisierung in Kontaktdaten
	/// </summary>
	[Serializable]
	public class PersonFirmen : BaseObject, IFirmaDaten, IDeletableObject  {
		private Person _person;
		private Firma _firma;

		public PersonFirmen() {
		}
		/// <summary>
		/// Beziehung zu Person
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Person Person {
			get { return _person; }
			set {
				if (_person != value) {
					_person = value;
					Changed = true;
					PersonId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Person)));
				}
			}
		}

		/// <summary>
		/// Beziehung zu Firma
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Firma Firma {
			get { return _firma; }
			set {
				if (_firma != value) {
					_firma = value;
					Changed = true;
					// The object is assigned before FirmaId, so the id setter sees matching ids
					// and keeps it. Clearing sets FirmaId to 0.
					FirmaId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Firma)));
				}
			}
		}


		private bool _personLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "Person" geladen ist oder nicht.
		/// <para>true: Beziehung "Person" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "Person" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool PersonLoaded {
			get { return _personLoaded; }
			set { _personLoaded = value; }
		}

		private long _personId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long PersonId {
			get { return (null != Person) ? Person.Id : _personId; }
			set {
				if (_personId != value) {
					_personId = value;
					OnPropertyChanged("PersonId");
					Changed = true;

					bool loadbar = (null != _person) && (_person.Id != value);
					if (loadbar) {
						Person = null;
						_personLoaded = false;
						_personId = value;
						OnPropertyChanged("PersonId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetPerson(Person value, bool raisePropertyChanged) {
			_person = value;
			if (value == null)
				_personId = 0;
			else
				_personId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Person");
		}
		private bool _firmaLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "Firma" geladen ist oder nicht.
		/// <para>true: Beziehung "Firma" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "Firma" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool FirmaLoaded {
			get { return _firmaLoaded; }
			set { _firmaLoaded = value; }
		}

		private long _firmaId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long FirmaId {
			get { return (null != Firma) ? Firma.Id : _firmaId; }
			set {
				if (_firmaId != value) {
					_firmaId = value;
					OnPropertyChanged("FirmaId");
					Changed = true;

					// A loaded Firma with another Id is cleared. Its setter writes 0 into
					// _firmaId, so the new id is put back. Example: Firma 3 loaded, FirmaId set to
					// 4: _firmaId ends at 4, Firma is null, FirmaLoaded is false.
					bool loadbar = (null != _firma) && (_firma.Id != value);
					if (loadbar) {
						Firma = null;
						_firmaLoaded = false;
						_firmaId = value;
						OnPropertyChanged("FirmaId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetFirma(Firma value, bool raisePropertyChanged) {
			// For loading: Changed stays as it is, and FirmaId raises no event.
			_firma = value;
			if (value == null)
				_firmaId = 0;
			else
				_firmaId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Firma");
		}


		#region Implementation of IFirmaDaten

		long IFirmaDaten.FirmaId
		{
			get {
				return FirmaId;
			}
		}
		/// <summary>
		/// Both read the loaded Firma only. With just FirmaId set, they give 0 and null.
		/// </summary>
		public short FirmenNr => Firma == null ? (short) 0 : Firma.Nummer;

		public string FirmenName => Firma?.Bezeichnung;

		private bool aktiv;
		public bool Aktiv {
			get {
				return aktiv;
			}
			set {
				if(aktiv != value) {
					aktiv = value;
					// While Initializing, a new value is stored silently, without an event and
					// without marking the record changed.
					if(!Initializing) {
						OnPropertyChanged("Aktiv");
						Changed = true;
					}
				}
			}
		}

		/// <summary>
		/// Reading through IFirmaDaten gives 0, and writing throws NotSupportedException.
		/// </summary>
		[Obsolete("Wird für Person nicht unterstützt", true)]
		int IFirmaDaten.Nummer {
			get => 0;
			set => throw new NotSupportedException();
		}

		#endregion


		#region IDeletableObject Member

		/// <summary>
		/// True only when a loaded Firma is flagged deleted. With only FirmaId set, this is false.
		/// </summary>
		bool IDeletableObject.Geloescht => Firma != null && Firma.Geloescht;

		#endregion

		public static bool BaseObjectEquals(PersonFirmen x, PersonFirmen y) {
			return PersonFirmen.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft, ob die Eigenschaften von 2 Objekten den gleichen Inhalt haben
		/// </summary>
		/// <param name="x">Erstes Objekt</param>
		/// <param name="y">Zweites Objekt</param>
		/// <param name="ignoreProperty">Eigenschaften dieser Methode werden zum Vergleich nicht herangezogen</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(PersonFirmen x, PersonFirmen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;

			// Compares only the two ids. Aktiv is not included, so links that differ only in Aktiv
			// are equal.
			if (!((ignoreProperty != null && ignoreProperty("PersonId")) || (x.PersonId == y.PersonId)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("FirmaId")) || (x.FirmaId == y.FirmaId)))
				return false;


			return true;
		}

	}

}
