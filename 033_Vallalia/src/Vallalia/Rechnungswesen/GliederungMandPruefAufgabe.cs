/*
 * Records whether one check task was done for one Mandant, with a period number, a Geprueft flag
 * and a Stichtag. Mandant and PruefAufgabe are each kept as an object plus a long id. The object
 * setter stores the object's Id, a different id drops the object and clears its Loaded flag, and
 * the Set methods assign both without setting Changed. BaseObjectEquals compares two records
 * through the id getters and the three value properties.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// This object represents the properties and methods of a Gliederungpruefaufgabe.
	/// </summary>
	[Serializable]
	public class GliederungMandPruefAufgabe : BaseObject
	{
		/// <summary>
		/// Each reference field has a Loaded flag and an id field below; the id field is read only
		/// while the object field is null.
		/// </summary>
		private DrariRia.Mandant _mandant  ;
		private GliederungPruefAufgabeBase _pruefAufgabe  ;
		private int _zeitraumsNr  ; 
		private bool _geprueft ;
		private DateTime _stichtag  ; 
		
		private bool _mandantLoaded;
		private long _mandantId;
		
		private bool _pruefAufgabeLoaded;
		private long _pruefAufgabeId;
		
		#region Constructors

		public GliederungMandPruefAufgabe() : base()
		{
		}

		#endregion 

		#region Public Properties

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		virtual public DrariRia.Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// The object is stored first, so the MandantId setter sees a matching Id and keeps
				// the new Mandant; null stores id 0.
				if (_mandant != value)
				{
					_mandant = value;
					
					Changed = true;
					this.MandantId = (value != null ? value.Id : 0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		virtual public GliederungPruefAufgabeBase PruefAufgabe
		{
			get
			{
				return _pruefAufgabe;
			}
			set
			{
				if (_pruefAufgabe != value)
				{
					_pruefAufgabe = value;
					
					Changed = true;
					this.PruefAufgabeId = (value != null ? value.Id : 0);
					this.OnPropertyChanged(new PropertyChangedEventArgs("PruefAufgabe"));
				}
			}
		}

		[DisplayFormat("0.")]
		virtual public int ZeitraumsNr
		{
			get
			{
				return _zeitraumsNr;
			}
			set
			{
				if (_zeitraumsNr != value)
				{
					_zeitraumsNr = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumsNr"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		virtual public bool Geprueft
		{
			get
			{
				return _geprueft;
			}
			set
			{
				if (_geprueft != value)
				{
					_geprueft = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Geprueft"));
				}
			}
		}

		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		virtual public DateTime Stichtag
		{
			get
			{
				return _stichtag;
			}
			set
			{
				// DateTime != ignores Kind, so changing only the Kind of an equal Stichtag raises
				// nothing.
				if (_stichtag != value)
				{
					_stichtag = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
				}
			}
		}

		[Browsable(false)]
		public bool MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				_mandantLoaded = value;
			}
		}
		
        virtual public long MandantId
		{
			get
			{
				// The held Mandant's Id takes precedence over _mandantId.
				return (Mandant != null ? Mandant.Id : _mandantId);
			}
			set
			{
				if (_mandantId == value)
				{
					return;
				}

				_mandantId = value;

				this.OnPropertyChanged("MandantId");

				this.Changed = true;

				// With a held Mandant of Id 6 and value 1, Mandant is nulled, which resets the id
				// to 0 through a nested call; the next lines clear the Loaded flag and restore 1.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;

					_mandantLoaded = false;
					
					_mandantId = value;
					
					this.OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Assigns object and id without Changed or the Loaded flag; the Mandant event fires only
		/// on request, and MandantId is never raised.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("Mandant");
		}

		[Browsable(false)]
		public bool PruefAufgabeLoaded
		{
			get
			{
				return _pruefAufgabeLoaded;
			}
			set
			{
				_pruefAufgabeLoaded = value;
			}
		}
		
        virtual public long PruefAufgabeId
		{
			get
			{
				return (PruefAufgabe != null ? PruefAufgabe.Id : _pruefAufgabeId);
			}
			set
			{
				if (_pruefAufgabeId == value)
				{
					return;
				}

				_pruefAufgabeId = value;

				this.OnPropertyChanged("PruefAufgabeId");

				this.Changed = true;

				// Same handling as MandantId: a different id replaces the held PruefAufgabe with
				// null and keeps the new id.
				if (_pruefAufgabe != null && _pruefAufgabe.Id != value)
				{
					this.PruefAufgabe = null;

					_pruefAufgabeLoaded = false;
					
					_pruefAufgabeId = value;
					
					this.OnPropertyChanged("PruefAufgabeId");
				}
			}
		}

		/// <summary>
		/// Unlike the PruefAufgabe setter, this skips the equality check, so assigning the same
		/// object can still raise the event.
		/// </summary>
		protected internal void SetPruefAufgabe(GliederungPruefAufgabeBase value, bool raisePropertyChanged)
		{
			_pruefAufgabe = value;
			
			if (value == null)
				_pruefAufgabeId = 0;
			else
				_pruefAufgabeId = value.Id;
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("PruefAufgabe");
		}
		#endregion


		#region Public methods

		public static bool BaseObjectEquals(GliederungMandPruefAufgabe x, GliederungMandPruefAufgabe y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// ignoreProperty names a property to skip; with null all five terms are compared.
		/// </summary>
		public static bool BaseObjectEquals(GliederungMandPruefAufgabe x, GliederungMandPruefAufgabe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			
			if (x == null || y == null)
			{
				return false;
			}
			
			// Compares ids through the getters, so a loaded PruefAufgabe and a bare PruefAufgabeId
			// with the same number match.
			return 
				((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId) && 
				((ignoreProperty != null && ignoreProperty("PruefAufgabeId")) || x.PruefAufgabeId == y.PruefAufgabeId) && 
				((ignoreProperty != null && ignoreProperty("ZeitraumsNr")) || x.ZeitraumsNr == y.ZeitraumsNr) && 
				((ignoreProperty != null && ignoreProperty("Geprueft")) || x.Geprueft == y.Geprueft) && 
				((ignoreProperty != null && ignoreProperty("Stichtag")) || x.Stichtag == y.Stichtag) &&
			    true;
		}
		#endregion
	} // of class
} // of namespace
