/*
 * Holds one OssMeldung record: a Mandant reference, a report date, a quarter, a year and an
 * optional DokBase document in Meldeprotokoll. Every setter acts only on a real change, then sets
 * Changed and raises PropertyChanged. Mandant and Meldeprotokoll are each kept as an object plus a
 * long Id. The object setter pushes its Id into the Id setter, and the Id setter drops a bound
 * object whose Id differs. SetMandant and SetMeldeprotokoll bind both without setting Changed.
 * BaseObjectEquals compares the five values, with references compared by Id.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using DrariRia;
namespace Vallalia.Rechnungswesen
{
	// BaseObject OssMeldung
	[Serializable]
	public class OssMeldung : BaseObject
	{
				
		// Fields for OssMeldung
		private Mandant _mandant;
		private DateTime _meldedatum;
		private short _quartal;
		private int _jahr;
		private DokBase _meldeprotokoll;
						
		// Constructor for OssMeldung
		public OssMeldung() : base()
		{
		}
				
		// Properties for OssMeldung
		[Required(true), DefaultValue(null), OnReferredDeleted(DeleteReferrerAction.Cascade), OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		public virtual Mandant Mandant
		{
			get { return (_mandant); }
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true;
					this.MandantId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
				
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter)), DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Meldedatum
		{
			get { return (_meldedatum); }
			set 
			{
				if (_meldedatum != value)
				{
					_meldedatum = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Meldedatum"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual short Quartal
		{
			get { return (_quartal); }
			set 
			{
				// Any short is stored as given; this setter checks no range.
				if (_quartal != value)
				{
					_quartal = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Quartal"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual int Jahr
		{
			get { return (_jahr); }
			set 
			{
				if (_jahr != value)
				{
					_jahr = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
				}
			}
		}
				
		[FullDisplayName("OSS Meldeprotokoll"), DefaultValue(null), OnReferredDeleted(DeleteReferrerAction.SetNull), OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual DokBase Meldeprotokoll
		{
			get { return (_meldeprotokoll); }
			set
			{
				if (_meldeprotokoll != value)
				{
					_meldeprotokoll = value;
					Changed = true;
					// A null document becomes MeldeprotokollId 0. For a non-null value, the Id
					// setter finds the bound object already matching and stops after recording the
					// Id.
					this.MeldeprotokollId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("Meldeprotokoll"));
				}
			}
		}
		
		// Helpers for OssMeldung
		private bool _mandantLoaded;
		private long _mandantId;
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		public virtual long MandantId
		{
			// Reads through the virtual Mandant getter; the stored number is returned only while
			// no object is bound.
			get { return ((this.Mandant != null) ? this.Mandant.Id : _mandantId); }
			set
			{
				if (_mandantId == value)
					return; // Nothing to change!
				
				_mandantId = value;
				this.OnPropertyChanged("MandantId");
				this.Changed = true;
				
				// If related obj isn't "wrong" we're done here
				if ((_mandant == null) || (_mandant.Id == value))
					return;
				
				// Related object has a different Id
				// Unbind it: set Mandant to null
				this.Mandant = null;
				// Rebind: assign proper Id and raise property changed event again
				_mandantLoaded = false;
				// Clearing Mandant above ran MandantId = 0 and zeroed this field, so the requested
				// Id is restored here. With a bound Id of 3 and a new value of 8, the field ends
				// at 8 and Mandant at null.
				_mandantId = value;
				this.OnPropertyChanged("MandantId");
			}
		}
		
		// Helpers for Mandant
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
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("Mandant");
		}
		
		// Helpers for OssMeldung
		private bool _meldeprotokollLoaded;
		private long _meldeprotokollId;
		[Browsable(false)]
		public bool MeldeprotokollLoaded
		{
			get { return _meldeprotokollLoaded; }
			set { _meldeprotokollLoaded = value; }
		}
		public virtual long MeldeprotokollId
		{
			get { return ((this.Meldeprotokoll != null) ? this.Meldeprotokoll.Id : _meldeprotokollId); }
			set
			{
				if (_meldeprotokollId == value)
					return; // Nothing to change!
				
				_meldeprotokollId = value;
				this.OnPropertyChanged("MeldeprotokollId");
				this.Changed = true;
				
				// If related obj isn't "wrong" we're done here
				if ((_meldeprotokoll == null) || (_meldeprotokoll.Id == value))
					return;
				
				// Related object has a different Id
				// Unbind it: set Meldeprotokoll to null
				this.Meldeprotokoll = null;
				// Rebind: assign proper Id and raise property changed event again
				_meldeprotokollLoaded = false;
				_meldeprotokollId = value;
				this.OnPropertyChanged("MeldeprotokollId");
			}
		}
		
		// Helpers for DokBase
		protected internal void SetMeldeprotokoll(DokBase value, bool raisePropertyChanged)
		{
			// Binds without the setters: Changed and _meldeprotokollLoaded stay as they are, and
			// MeldeprotokollId is never raised.
			_meldeprotokoll = value;
			if (value == null)
			{
				_meldeprotokollId = 0;
			}
			else
			{
				_meldeprotokollId = value.Id;
			}
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("Meldeprotokoll");
		}
		
		public static bool BaseObjectEquals(OssMeldung x, OssMeldung y)
		{
			// Short form that compares all five properties with none ignored.
			return BaseObjectEquals(x, y, true, null);
		}
		
		public static bool BaseObjectEquals(OssMeldung x, OssMeldung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if ((x == null) || (y == null))
				return false;
			// Each property must be ignored or equal for the chain to continue. Meldedatum
			// compares ticks only, so equal instants with a different DateTimeKind count as equal.
			// Meldeprotokoll compares by Id, not by document content.
			if (((ignoreProperty != null) && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
			if (((ignoreProperty != null) && ignoreProperty("Meldedatum")) || (x.Meldedatum == y.Meldedatum))
			if (((ignoreProperty != null) && ignoreProperty("Quartal")) || (x.Quartal == y.Quartal))
			if (((ignoreProperty != null) && ignoreProperty("Jahr")) || (x.Jahr == y.Jahr))
			if (((ignoreProperty != null) && ignoreProperty("MeldeprotokollId")) || (x.MeldeprotokollId == y.MeldeprotokollId)) return true;
			return false;
		}
	}
}
