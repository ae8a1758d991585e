/*
 * Holds one BuchungTextbaustein record: a Mandant reference, a search name, a Beginn–Ende date
 * pair, the text, two integer counters, a gross amount and an optional ArchivBaustein link to
 * another instance of the same class. Every setter acts only on a real change, then sets the
 * inherited Changed flag and raises PropertyChanged. Each reference is kept both as an object and
 * as a long Id. The object setter pushes its Id into the Id setter, and the Id setter drops a
 * bound object whose Id no longer matches. BaseObjectEquals compares two instances value by value,
 * using Ids for references.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia;
using Vallalia.ComponentModel;
using DrariRia;
namespace Vallalia.Rechnungswesen
{
	// BaseObject BuchungTextbaustein
	[Serializable, PurgeHook("Vallalia.Rechnungswesen.BuchungTextbausteinPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class BuchungTextbaustein : BaseObject
	{
				
		// Fields for BuchungTextbaustein
		private Mandant _mandant;
		private string _suchname;
		private DateTime _beginn;
		private DateTime _ende;
		private string _bausteintext;
		private int _vbId;
		private int _anzahlAkt;
		private decimal _betragBrutto;
		private BuchungTextbaustein _archivBaustein;
						
		// Constructor for BuchungTextbaustein
		public BuchungTextbaustein() : base()
		{
		}
				
		// Properties for BuchungTextbaustein
		[DefaultValue(null), OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Mandant Mandant
		{
			get { return (_mandant); }
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed = true;
					// Because _mandant already holds value at this point, MandantId only records
					// the Id and never unbinds; a null Mandant gives Id 0. If the Id already
					// matched, for example after MandantId was set before the object was assigned,
					// MandantId raises nothing and only the Mandant event below fires.
					this.MandantId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
				
		public virtual string Suchname
		{
			get { return (_suchname); }
			set 
			{
				// Strings compare by value, so assigning an equal copy raises nothing, while null
				// and an empty string differ and count as a change.
				if (_suchname != value)
				{
					_suchname = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Suchname"));
				}
			}
		}
				
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter)), DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Beginn
		{
			get { return (_beginn); }
			set 
			{
				if (_beginn != value)
				{
					_beginn = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Beginn"));
				}
			}
		}
				
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter)), DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Ende
		{
			get { return (_ende); }
			set 
			{
				if (_ende != value)
				{
					_ende = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Ende"));
				}
			}
		}
				
		public virtual string Bausteintext
		{
			get { return (_bausteintext); }
			set 
			{
				if (_bausteintext != value)
				{
					_bausteintext = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bausteintext"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual int VbId
		{
			get { return (_vbId); }
			set 
			{
				if (_vbId != value)
				{
					_vbId = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("VbId"));
				}
			}
		}
				
		[DisplayFormat("0.")]
		public virtual int AnzahlAkt
		{
			get { return (_anzahlAkt); }
			set 
			{
				if (_anzahlAkt != value)
				{
					_anzahlAkt = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AnzahlAkt"));
				}
			}
		}
				
		[DisplayFormat("0.00")]
		public virtual decimal BetragBrutto
		{
			get { return (_betragBrutto); }
			set 
			{
				// Decimal equality ignores scale: with 1.0m stored, assigning 1.00m counts as
				// equal, so the old value and its scale stay and no event is raised.
				if (_betragBrutto != value)
				{
					_betragBrutto = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BetragBrutto"));
				}
			}
		}
				
		[DefaultValue(null), OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual BuchungTextbaustein ArchivBaustein
		{
			get { return (_archivBaustein); }
			set
			{
				if (_archivBaustein != value)
				{
					_archivBaustein = value;
					Changed = true;
					this.ArchivBausteinId = ((value != null) ? (value.Id) : (0));
					this.OnPropertyChanged(new PropertyChangedEventArgs("ArchivBaustein"));
				}
			}
		}
		
		// Helpers for BuchungTextbaustein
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
			// A bound Mandant wins, read through the virtual Mandant getter, so the stored number
			// is returned only while no object is bound.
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
				// The Mandant = null call above ran the Mandant setter, which set MandantId to 0
				// and overwrote this field, so the requested Id is put back here. Example: with a
				// bound Mandant of Id 5 and MandantId set to 7, the field goes 7, then 0, then 7
				// again, and MandantId is raised three times while Mandant is raised once.
				_mandantId = value;
				this.OnPropertyChanged("MandantId");
			}
		}
		
		// Helpers for Mandant
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			// Binds object and Id directly, bypassing the setters, so Changed and _mandantLoaded
			// stay untouched. MandantId is never raised, and Mandant is raised only when
			// raisePropertyChanged is true.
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
		
		// Helpers for BuchungTextbaustein
		private bool _archivBausteinLoaded;
		private long _archivBausteinId;
		[Browsable(false)]
		public bool ArchivBausteinLoaded
		{
			get { return _archivBausteinLoaded; }
			set { _archivBausteinLoaded = value; }
		}
		public virtual long ArchivBausteinId
		{
			get { return ((this.ArchivBaustein != null) ? this.ArchivBaustein.Id : _archivBausteinId); }
			set
			{
				if (_archivBausteinId == value)
					return; // Nothing to change!
				
				_archivBausteinId = value;
				this.OnPropertyChanged("ArchivBausteinId");
				this.Changed = true;
				
				// If related obj isn't "wrong" we're done here
				if ((_archivBaustein == null) || (_archivBaustein.Id == value))
					return;
				
				// Related object has a different Id
				// Unbind it: set ArchivBaustein to null
				this.ArchivBaustein = null;
				// Rebind: assign proper Id and raise property changed event again
				_archivBausteinLoaded = false;
				_archivBausteinId = value;
				this.OnPropertyChanged("ArchivBausteinId");
			}
		}
		
		// Helpers for BuchungTextbaustein
		protected internal void SetArchivBaustein(BuchungTextbaustein value, bool raisePropertyChanged)
		{
			_archivBaustein = value;
			if (value == null)
			{
				_archivBausteinId = 0;
			}
			else
			{
				_archivBausteinId = value.Id;
			}
			
			if (raisePropertyChanged)
				this.OnPropertyChanged("ArchivBaustein");
		}
		
		public static bool BaseObjectEquals(BuchungTextbaustein x, BuchungTextbaustein y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		
		public static bool BaseObjectEquals(BuchungTextbaustein x, BuchungTextbaustein y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if ((x == null) || (y == null))
				return false;
			// Each nested if passes when the predicate ignores the property or both sides are
			// equal, and only clearing all nine reaches return true. References compare by Id, so
			// different Mandant instances with the same Id count as equal. Example: ignoreProperty
			// = n => n == "Suchname" makes two records that differ only in Suchname equal.
			if (((ignoreProperty != null) && ignoreProperty("MandantId")) || (x.MandantId == y.MandantId))
			if (((ignoreProperty != null) && ignoreProperty("Suchname")) || (x.Suchname == y.Suchname))
			if (((ignoreProperty != null) && ignoreProperty("Beginn")) || (x.Beginn == y.Beginn))
			if (((ignoreProperty != null) && ignoreProperty("Ende")) || (x.Ende == y.Ende))
			if (((ignoreProperty != null) && ignoreProperty("Bausteintext")) || (x.Bausteintext == y.Bausteintext))
			if (((ignoreProperty != null) && ignoreProperty("VbId")) || (x.VbId == y.VbId))
			if (((ignoreProperty != null) && ignoreProperty("AnzahlAkt")) || (x.AnzahlAkt == y.AnzahlAkt))
			if (((ignoreProperty != null) && ignoreProperty("BetragBrutto")) || (x.BetragBrutto == y.BetragBrutto))
			if (((ignoreProperty != null) && ignoreProperty("ArchivBausteinId")) || (x.ArchivBausteinId == y.ArchivBausteinId)) return true;
			return false;
		}
	}
}
