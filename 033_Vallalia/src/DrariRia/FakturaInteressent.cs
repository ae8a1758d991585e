/*
 * Holds one record of payment and tax settings that belongs to a Mandant and a Person, with an
 * optional Bankverbindung. Every effective edit sets Changed and raises a property-changed event
 * for the BaseObject machinery. Each reference is kept twice, as an object field and as a numeric
 * shadow id, and three members keep the two in step: the object setter, the Id setter and the SetX
 * method. Plain setters ignore assignments of an equal value, so they raise no events.
 * BaseObjectEquals compares two instances property by property and compares references only by id.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// FakturaInteressent, that provides automatic data persistence and remote object
	/// functionality.
	/// </summary>
	[Serializable]
	public class FakturaInteressent : BaseObject
	{
		#region Fields

		/// <summary>
		/// Required reference whose delete rule cascades to this record; its id is mirrored in
		/// _mandantId further down.
		/// </summary>
		private Mandant _mandant;
		private Person _person;
		private short _nettotage;
		/// <summary>
		/// The five Skontotage/Skontosatz pairs are independent fields, and the setters accept any
		/// value. The tage fields are short, so values outside -32768..32767 cannot be stored.
		/// </summary>
		private short _skontotage1;
		private decimal _skontosatz1;
		private short _skontotage2;
		private decimal _skontosatz2;
		private short _skontotage3;
		private decimal _skontosatz3;
		private short _skontotage4;
		private decimal _skontosatz4;
		private short _skontotage5;
		private decimal _skontosatz5;
		private string _iDNummer;
		private bool _steuerbefreit;
		/// <summary>
		/// Optional reference: it is not Required, and its delete rule clears the reference instead
		/// of deleting this record.
		/// </summary>
		private Bankverbindung _bankverbindung;
		private LastschriftArten _lastschriftenart;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FakturaInteressent"/> class.
		/// </summary>
		public FakturaInteressent()
		{ }

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets mandant.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				// Reference identity, not Equals, decides whether anything changed. A different
				// instance with the same Id still sets Changed and raises Mandant, but the
				// MandantId setter then returns early and raises no MandantId event.
				if (!object.ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					this.Changed = true;
					// Runs before the Mandant event, so listeners already see the new id. Because
					// _mandant already holds the new object, the MandantId setter never takes its
					// mismatch branch from here. Example: replacing a Mandant of Id 5 with one of
					// Id 7 raises MandantId, then Mandant. Passing null drives the id to 0.
					this.MandantId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Gets or sets person.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Person Person
		{
			get { return _person; }
			set
			{
				if (!object.ReferenceEquals(_person, value))
				{
					_person = value;
					this.Changed = true;
					this.PersonId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Person"));
				}
			}
		}

		/// <summary>
		/// Gets or sets nettotage.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Nettotage
		{
			get { return _nettotage; }
			set
			{
				// Every plain setter follows this pattern: an equal value is ignored, otherwise
				// the field is stored, Changed is set and the event is raised. The name in the
				// event is a string literal and must match the property name exactly.
				if (_nettotage != value)
				{
					_nettotage = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nettotage"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontotage1.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Skontotage1
		{
			get { return _skontotage1; }
			set
			{
				if (_skontotage1 != value)
				{
					_skontotage1 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontotage1"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontosatz1.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Skontosatz1
		{
			get { return _skontosatz1; }
			set
			{
				// Decimal equality is by numeric value, so assigning 2.00 after 2.0 counts as no
				// change. The stored 2.0 keeps its scale, and nothing is raised.
				if (_skontosatz1 != value)
				{
					_skontosatz1 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontosatz1"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontotage2.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Skontotage2
		{
			get { return _skontotage2; }
			set
			{
				if (_skontotage2 != value)
				{
					_skontotage2 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontotage2"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontosatz2.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Skontosatz2
		{
			get { return _skontosatz2; }
			set
			{
				if (_skontosatz2 != value)
				{
					_skontosatz2 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontosatz2"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontotage3.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Skontotage3
		{
			get { return _skontotage3; }
			set
			{
				if (_skontotage3 != value)
				{
					_skontotage3 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontotage3"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontosatz3.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Skontosatz3
		{
			get { return _skontosatz3; }
			set
			{
				if (_skontosatz3 != value)
				{
					_skontosatz3 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontosatz3"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontotage4.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Skontotage4
		{
			get { return _skontotage4; }
			set
			{
				if (_skontotage4 != value)
				{
					_skontotage4 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontotage4"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontosatz4.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Skontosatz4
		{
			get { return _skontosatz4; }
			set
			{
				if (_skontosatz4 != value)
				{
					_skontosatz4 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontosatz4"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontotage5.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short Skontotage5
		{
			get { return _skontotage5; }
			set
			{
				if (_skontotage5 != value)
				{
					_skontotage5 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontotage5"));
				}
			}
		}

		/// <summary>
		/// Gets or sets skontosatz5.
		/// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal Skontosatz5
		{
			get { return _skontosatz5; }
			set
			{
				if (_skontosatz5 != value)
				{
					_skontosatz5 = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontosatz5"));
				}
			}
		}

		/// <summary>
		/// Gets or sets iDNummer.
		/// </summary>
		public virtual string IDNummer
		{
			get { return _iDNummer; }
			set
			{
				// Strings compare by content, but null and the empty string differ, so switching
				// between them marks the record changed.
				if (_iDNummer != value)
				{
					_iDNummer = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IDNummer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets steuerbefreit.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Steuerbefreit
		{
			get { return _steuerbefreit; }
			set
			{
				if (_steuerbefreit != value)
				{
					_steuerbefreit = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerbefreit"));
				}
			}
		}

		/// <summary>
		/// Gets or sets bankverbindung.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Bankverbindung Bankverbindung
		{
			get { return _bankverbindung; }
			set
			{
				if (!object.ReferenceEquals(_bankverbindung, value))
				{
					_bankverbindung = value;
					this.Changed = true;
					this.BankverbindungId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Bankverbindung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets lastschriftenart.
		/// </summary>
		public virtual LastschriftArten Lastschriftenart
		{
			get { return _lastschriftenart; }
			set
			{
				if (_lastschriftenart != value)
				{
					_lastschriftenart = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lastschriftenart"));
				}
			}
		}

		#endregion

		#region Auto Reference Properties

		/// <summary>
		/// Read and written only through BankverbindungLoaded-style accessors and reset by the
		/// MandantId setter; nothing in this class sets it to true.
		/// </summary>
		private bool _mandantLoaded = false;
		/// <summary>
		/// Shadow id used when no Mandant object is held; 0 means none.
		/// </summary>
		private long _mandantId = 0;

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			get
			{
				// A held object wins over the shadow id. If that object's Id changes after
				// assignment, the getter reports the new Id while _mandantId keeps the old one.
				return (this.Mandant != null) ? this.Mandant.Id : _mandantId;
			}
			set
			{
				// Compares against the shadow field, not the getter, so the early return depends
				// on _mandantId alone.
				if (_mandantId == value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				this.Changed = true;

				// A held object whose Id differs from the new id is dropped, so the id wins. Trace
				// with a held Mandant of Id 5 and value 7: _mandantId becomes 7, then Mandant =
				// null calls MandantId = 0, which zeroes _mandantId and raises MandantId. The next
				// lines restore 7 and raise MandantId again. Without the restore the id would end
				// as 0.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;
					// Only the id is held now, so the reference is marked as not loaded.
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Sets the object and the shadow id directly and bypasses both setters. Changed is not
		/// set, no MandantId event is raised and the Loaded flag is untouched. The Mandant event is
		/// raised only when requested. Unlike the setter, it also runs when the same instance is
		/// passed.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}

		private bool _personLoaded = false;
		private long _personId = 0;

		[Browsable(false)]
		public bool PersonLoaded
		{
			get { return _personLoaded; }
			set { _personLoaded = value; }
		}

		public virtual long PersonId
		{
			get
			{
				return (this.Person != null) ? this.Person.Id : _personId;
			}
			set
			{
				if (_personId == value) return;
				_personId = value;
				OnPropertyChanged("PersonId");
				this.Changed = true;

				// Same drop-and-restore sequence as MandantId. Clearing Person zeroes _personId
				// through this setter, so the next lines must put value back.
				if (_person != null && _person.Id != value)
				{
					this.Person = null;
					_personLoaded = false;
					_personId = value;
					OnPropertyChanged("PersonId");
				}
			}
		}

		/// <summary>
		/// Silent counterpart to the Person setter, working exactly like SetMandant.
		/// </summary>
		protected internal void SetPerson(Person value, bool raisePropertyChanged)
		{
			_person = value;
			if (value == null)
			{
				_personId = 0;
			}
			else
			{
				_personId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Person");
		}

		private bool _bankverbindungLoaded = false;
		private long _bankverbindungId = 0;

		[Browsable(false)]
		public bool BankverbindungLoaded
		{
			get { return _bankverbindungLoaded; }
			set { _bankverbindungLoaded = value; }
		}

		public virtual long BankverbindungId
		{
			get
			{
				return (this.Bankverbindung != null) ? this.Bankverbindung.Id : _bankverbindungId;
			}
			set
			{
				if (_bankverbindungId == value) return;
				_bankverbindungId = value;
				OnPropertyChanged("BankverbindungId");
				this.Changed = true;

				// Same sequence again: a held Bankverbindung with another Id is cleared, then the
				// requested id is restored.
				if (_bankverbindung != null && _bankverbindung.Id != value)
				{
					this.Bankverbindung = null;
					_bankverbindungLoaded = false;
					_bankverbindungId = value;
					OnPropertyChanged("BankverbindungId");
				}
			}
		}

		/// <summary>
		/// Silent counterpart to the Bankverbindung setter; null leaves the shadow id at 0.
		/// </summary>
		protected internal void SetBankverbindung(Bankverbindung value, bool raisePropertyChanged)
		{
			_bankverbindung = value;
			if (value == null)
			{
				_bankverbindungId = 0;
			}
			else
			{
				_bankverbindungId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Bankverbindung");
		}


		#endregion

		#region Equals and HashCode Implementation

		/// <summary>
		/// Determines whether two FakturaInteressent instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaInteressent x, FakturaInteressent y)
		{
			// Passes no predicate, so every listed property is compared.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines whether two FakturaInteressent instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaInteressent x, FakturaInteressent y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Identical references are equal, including two nulls; if exactly one side is null,
			// the result is unequal.
			if (object.ReferenceEquals(x, y)) return true;
			// The && chain stops at the first mismatch, so ignoreProperty is never asked about
			// later names. Example: with differing Nettotage, the Skontotage1 check and everything
			// after it never run. Two records holding different Mandant objects with the same Id
			// compare equal.
			if (x == null || y == null) return false;

			// References compare by id.
			return ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
				&& ((ignoreProperty != null && ignoreProperty("PersonId")) || x.PersonId == y.PersonId)
				&& ((ignoreProperty != null && ignoreProperty("Nettotage")) || x.Nettotage == y.Nettotage)
				&& ((ignoreProperty != null && ignoreProperty("Skontotage1")) || x.Skontotage1 == y.Skontotage1)
				&& ((ignoreProperty != null && ignoreProperty("Skontosatz1")) || x.Skontosatz1 == y.Skontosatz1)
				&& ((ignoreProperty != null && ignoreProperty("Skontotage2")) || x.Skontotage2 == y.Skontotage2)
				&& ((ignoreProperty != null && ignoreProperty("Skontosatz2")) || x.Skontosatz2 == y.Skontosatz2)
				&& ((ignoreProperty != null && ignoreProperty("Skontotage3")) || x.Skontotage3 == y.Skontotage3)
				&& ((ignoreProperty != null && ignoreProperty("Skontosatz3")) || x.Skontosatz3 == y.Skontosatz3)
				&& ((ignoreProperty != null && ignoreProperty("Skontotage4")) || x.Skontotage4 == y.Skontotage4)
				&& ((ignoreProperty != null && ignoreProperty("Skontosatz4")) || x.Skontosatz4 == y.Skontosatz4)
				&& ((ignoreProperty != null && ignoreProperty("Skontotage5")) || x.Skontotage5 == y.Skontotage5)
				&& ((ignoreProperty != null && ignoreProperty("Skontosatz5")) || x.Skontosatz5 == y.Skontosatz5)
				&& ((ignoreProperty != null && ignoreProperty("IDNummer")) || x.IDNummer == y.IDNummer)
				&& ((ignoreProperty != null && ignoreProperty("Steuerbefreit")) || x.Steuerbefreit == y.Steuerbefreit)
				&& ((ignoreProperty != null && ignoreProperty("BankverbindungId")) || x.BankverbindungId == y.BankverbindungId)
				&& ((ignoreProperty != null && ignoreProperty("Lastschriftenart")) || x.Lastschriftenart == y.Lastschriftenart)
;
		}

		#endregion
	}
}
