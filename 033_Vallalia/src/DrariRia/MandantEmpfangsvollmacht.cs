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
	/// Klasse für Empfangsvollmacht, welche dem Mandantenstammdatum zugeordnet ist.
	/// </summary>
	[Serializable]
	public class MandantEmpfangsvollmacht : BaseObject  {
		private Mandant _mandant;
		private EmpfangsvollmachtSteuerart _steuerart;
		private NatuerlichePerson _person;

		public MandantEmpfangsvollmacht() {
		}
		/// <summary>
		/// Beziehung zu Mandant
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant {
			get { return _mandant; }
			set {
				if (_mandant != value) {
					_mandant = value;
					Changed = true;
					// Assigning _mandant before MandantId keeps the id setter from discarding the
					// new object. A null Mandant leaves MandantId at 0.
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Mandant)));
				}
			}
		}

		[Required(true)]
		public virtual EmpfangsvollmachtSteuerart Steuerart {
			get { return _steuerart; }
			set {
				if (_steuerart != value) {
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Steuerart)));
				}
			}
		}

		/// <summary>
		/// Carries two delete rules: one applies when the person is deleted, the other
		/// (CascadeOrphaned) when this record is deleted.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual NatuerlichePerson Person {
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

		private bool _mandantLoaded;
		/// <summary>
		/// Die Eigenschaft gibt an, ob die Beziehungen zu "Mandant" geladen ist oder nicht.
		/// <para>true: Beziehung "Mandant" ist schon geladen oder ist NULL</para>
		/// <para>false: Beziehung "Mandant" kann nachgeladen werden, falls noch nicht geschehen.</para>
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded {
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		private long _mandantId;
		/// <summary>
		/// ID des mit ihr in Beziehung stehenden Objektes
		/// <para>Achtung: Hat nur dann einen Wert, wenn das entsprechende referenzierte Objekt nicht geladen wurde.</para>
		/// </summary>
		public virtual long MandantId {
			get { return (null != Mandant) ? Mandant.Id : _mandantId; }
			set {
				if (_mandantId != value) {
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;

					// A loaded Mandant with another Id is cleared. That clearing sets _mandantId
					// to 0 through the Mandant setter, hence the second assignment. Example:
					// Mandant 8 loaded, MandantId set to 9: _mandantId ends at 9, Mandant is null,
					// MandantLoaded is false.
					bool loadbar = (null != _mandant) && (_mandant.Id != value);
					if (loadbar) {
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
		/// <summary>
		/// Setzt die Beziehung auf das übergebene Objekt ohne die Beziehung als geändert anzusehen
		/// </summary>
		/// <param name="value">das neue Objekt</param>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged) {
			// Sets the relation for loading without marking the record changed. MandantLoaded is
			// not touched, and MandantId raises no event.
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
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

					// Same sequence as MandantId: the nested clear resets the id, which is then
					// restored.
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
		protected internal void SetPerson(NatuerlichePerson value, bool raisePropertyChanged) {
			// Like SetMandant: Changed and PersonLoaded stay as they are.
			_person = value;
			if (value == null)
				_personId = 0;
			else
				_personId = value.Id;

			if (raisePropertyChanged)
				OnPropertyChanged("Person");
		}


		public static bool BaseObjectEquals(MandantEmpfangsvollmacht x, MandantEmpfangsvollmacht y) {
			return MandantEmpfangsvollmacht.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Überprüft, ob die Eigenschaften von 2 Objekten den gleichen Inhalt haben
		/// </summary>
		/// <param name="x">Erstes Objekt</param>
		/// <param name="y">Zweites Objekt</param>
		/// <param name="ignoreProperty">Eigenschaften dieser Methode werden zum Vergleich nicht herangezogen</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(MandantEmpfangsvollmacht x, MandantEmpfangsvollmacht y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			// Mandant and Person compare by id only. Steuerart uses its == operator.
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("Steuerart")) || (x.Steuerart == y.Steuerart)))
				return false;

			if (!((ignoreProperty != null && ignoreProperty("PersonId")) || (x.PersonId == y.PersonId)))
				return false;


			return true;
		}

	}

}
