/*
 * Holds a record linked to a required GstHinzurechnungenWirtschaftsjahrBase, with Name, Vorname,
 * Betrag, Zinssatz, Zinsbetrag, an ordering key, a Guid, IdentNummer and Steuernummer, plus
 * optional StrassenAnschrift and Finanzamt links. Each scalar setter changes state only for a
 * differing value, then sets Changed and raises PropertyChanged. Each of the three links is held
 * as object and id: setting the object writes its Id into the id property, and setting an id that
 * no longer matches drops the loaded object and clears its Loaded flag while keeping the new id.
 * The Set methods attach a link without marking a change, and BaseObjectEquals compares all values
 * and link ids.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Steuern
{
	[Serializable()]
	public class GstEntgeltSchuldenBase : BaseObject
	{
		private GstHinzurechnungenWirtschaftsjahrBase _hinzurechnungen;
		private string _name;
		private string _vorname;
		private decimal _betrag;
		private decimal _zinssatz;
		private decimal _zinsbetrag;
		private int _orderKennung;
		private Guid _guid;
		private string _identNummer;
		private string _steuernummer;
		private StrassenAnschrift _strassenanschrift;
		private Finanzamt _finanzamt;
		
		/// <summary>
		/// Each link pairs a Loaded flag with a fallback id, which is used while the matching
		/// object field is null.
		/// </summary>
		private bool _hinzurechnungenLoaded;
		private long _hinzurechnungenId;
		private bool _strassenanschriftLoaded;
		private long _strassenanschriftId;
		private bool _finanzamtLoaded;
		private long _finanzamtId;

		public GstEntgeltSchuldenBase()
		{
		}

		[Required(true)]
		[DefaultValue(null)]
		public virtual GstHinzurechnungenWirtschaftsjahrBase Hinzurechnungen
		{
			get
			{
				return _hinzurechnungen;
			}
			set
			{
				// Identity comparison: assigning another instance that has the same Id still runs
				// the update and raises the event.
				if (!object.ReferenceEquals(_hinzurechnungen, value))
				{
					_hinzurechnungen = value;
					Changed = true;
					HinzurechnungenId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Hinzurechnungen"));
				}
			}
		}

		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		public virtual string Vorname
		{
			get
			{
				return _vorname;
			}
			set
			{
				if (_vorname != value)
				{
					_vorname = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorname"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get
			{
				return _betrag;
			}
			set
			{
				// Numeric decimal comparison: 0m and 0.00m are equal, so such an assignment
				// neither sets Changed nor raises the event.
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zinssatz
		{
			get
			{
				return _zinssatz;
			}
			set
			{
				if (_zinssatz != value)
				{
					_zinssatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinssatz"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Zinsbetrag
		{
			get
			{
				return _zinsbetrag;
			}
			set
			{
				// Zinsbetrag is stored as given; nothing in this class derives it from Betrag and
				// Zinssatz, so it keeps its value when either of those changes.
				if (_zinsbetrag != value)
				{
					_zinsbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zinsbetrag"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int OrderKennung
		{
			get
			{
				return _orderKennung;
			}
			set
			{
				if (_orderKennung != value)
				{
					_orderKennung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
				}
			}
		}

		public virtual Guid Guid
		{
			get
			{
				return _guid;
			}
			set
			{
				if (_guid != value)
				{
					_guid = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
				}
			}
		}

		public virtual string IdentNummer
		{
			get
			{
				return _identNummer;
			}
			set
			{
				if (_identNummer != value)
				{
					_identNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IdentNummer"));
				}
			}
		}

		public virtual string Steuernummer
		{
			get
			{
				return _steuernummer;
			}
			set
			{
				if (_steuernummer != value)
				{
					_steuernummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuernummer"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.StrassenAnschrift Strassenanschrift
		{
			get
			{
				return _strassenanschrift;
			}
			set
			{
				if (!object.ReferenceEquals(_strassenanschrift, value))
				{
					_strassenanschrift = value;
					Changed = true;
					StrassenanschriftId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Strassenanschrift"));
				}
			}
		}

		[DefaultValue(null)]
		public virtual DrariRia.Finanzamt Finanzamt
		{
			get
			{
				return _finanzamt;
			}
			set
			{
				if (!object.ReferenceEquals(_finanzamt, value))
				{
					_finanzamt = value;
					Changed = true;
					FinanzamtId = value == null ? 0L : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
				}
			}
		}

		[Browsable(false)]
		public bool HinzurechnungenLoaded
		{
			get { return _hinzurechnungenLoaded; }
			protected internal set { _hinzurechnungenLoaded = value; }
		}
		
		public long HinzurechnungenId
		{
			get
			{
				// Falls back to the stored id only while no object is attached.
				if (Hinzurechnungen == null)
				{
					return _hinzurechnungenId;
				}
				else
				{
					return Hinzurechnungen.Id;
				}
			}
			set
			{
				if (_hinzurechnungenId != value)
				{
					_hinzurechnungenId = value;
					Changed = true;
					// Example: Hinzurechnungen with Id 4 is attached and 6 is set; the field
					// becomes 6, the object is dropped, and dropping it routes 0 back into this
					// setter, so the field is written with 6 a second time after
					// HinzurechnungenLoaded is cleared.
					if (_hinzurechnungen != null && _hinzurechnungen.Id != value)
					{
						Hinzurechnungen = null;
						_hinzurechnungenLoaded = false;
						_hinzurechnungenId = value;
					}
				}
			}
		}

		/// <summary>
		/// Attaches without a change mark: reference and id are updated together, Changed is not
		/// set, the event is raised only on request, and HinzurechnungenLoaded stays as it was.
		/// </summary>
		protected internal void SetHinzurechnungen(Vallalia.Steuern.GstHinzurechnungenWirtschaftsjahrBase value, bool raisePropertyChanged)
		{
			_hinzurechnungen = value;
			if (value == null)
			{
				_hinzurechnungenId = 0L;
			}
			else
			{
				_hinzurechnungenId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Hinzurechnungen"));
			}
		}
		[Browsable(false)]
		public bool StrassenanschriftLoaded
		{
			get { return _strassenanschriftLoaded; }
			protected internal set { _strassenanschriftLoaded = value; }
		}
		
		public long StrassenanschriftId
		{
			get
			{
				if (Strassenanschrift == null)
				{
					return _strassenanschriftId;
				}
				else
				{
					return Strassenanschrift.Id;
				}
			}
			set
			{
				if (_strassenanschriftId != value)
				{
					_strassenanschriftId = value;
					Changed = true;
					// The early check compares against the stored field rather than the getter, so
					// the field value alone decides whether anything happens here.
					if (_strassenanschrift != null && _strassenanschrift.Id != value)
					{
						Strassenanschrift = null;
						_strassenanschriftLoaded = false;
						_strassenanschriftId = value;
					}
				}
			}
		}

		protected internal void SetStrassenanschrift(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
		{
			_strassenanschrift = value;
			if (value == null)
			{
				_strassenanschriftId = 0L;
			}
			else
			{
				_strassenanschriftId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Strassenanschrift"));
			}
		}
		[Browsable(false)]
		public bool FinanzamtLoaded
		{
			get { return _finanzamtLoaded; }
			protected internal set { _finanzamtLoaded = value; }
		}
		
		public long FinanzamtId
		{
			get
			{
				if (Finanzamt == null)
				{
					return _finanzamtId;
				}
				else
				{
					return Finanzamt.Id;
				}
			}
			set
			{
				if (_finanzamtId != value)
				{
					_finanzamtId = value;
					Changed = true;
					// When no Finanzamt object is attached, only the id field changes and Changed
					// is set; FinanzamtLoaded is not touched.
					if (_finanzamt != null && _finanzamt.Id != value)
					{
						Finanzamt = null;
						_finanzamtLoaded = false;
						_finanzamtId = value;
					}
				}
			}
		}

		protected internal void SetFinanzamt(DrariRia.Finanzamt value, bool raisePropertyChanged)
		{
			_finanzamt = value;
			if (value == null)
			{
				_finanzamtId = 0L;
			}
			else
			{
				_finanzamtId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Finanzamt"));
			}
		}

		public static bool BaseObjectEquals(GstEntgeltSchuldenBase x, GstEntgeltSchuldenBase y) 
		{ 
			if (x == null) { throw new ArgumentNullException("x"); }
			if (y == null) { throw new ArgumentNullException("y"); }
			// Strings use value equality and decimals numeric equality; the three links are
			// compared by id, so an attached object and a bare id with the same value match. Null
			// arguments throw rather than returning false.
			return x.HinzurechnungenId == y.HinzurechnungenId && x.Name == y.Name && x.Vorname == y.Vorname && x.Betrag == y.Betrag && x.Zinssatz == y.Zinssatz && x.Zinsbetrag == y.Zinsbetrag && x.OrderKennung == y.OrderKennung && x.Guid == y.Guid && x.IdentNummer == y.IdentNummer && x.Steuernummer == y.Steuernummer && x.StrassenanschriftId == y.StrassenanschriftId && x.FinanzamtId == y.FinanzamtId;
		}
	}
}
