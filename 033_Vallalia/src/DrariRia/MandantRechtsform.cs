/*
 * Holds a dated legal-form record for a required Mandant: the Rechtsform reference, register kind,
 * number and court, entry date, an XBRL branch string and an income assignment. Mandant and
 * Rechtsform are each stored as object plus raw Id and kept in step the same way: the object
 * setter writes the Id, and an Id setter given a value that differs from the attached object's Id
 * detaches the object, clears its Loaded flag and keeps the requested Id. The value, reference and
 * Id setters mark the inherited Changed flag and raise a property-change event only on an actual
 * change. ToString shows the Rechtsform, and BaseObjectEquals compares records by Ids and plain
 * values.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Framework.Data;
using Vallalia;

namespace DrariRia
{
	#region MandantRechtsform

	[Serializable]
	public class MandantRechtsform : BaseObject
	{
		#region Constructors 
		public MandantRechtsform()
		{
		}
		#endregion

		#region Member Variables
		private DateTime _gueltigAb;
		private Mandant _mandant;
		private Rechtsform _rechtsform;
		private Registerart _registerart;
		private string _registernummer;
		private string _registergericht;
		private DateTime _datumDerEintragung;
		private string _xbrlBranche;
		private ZuordnungZurEinkunftsart _zuordnungZurEinkunftsart;
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _rechtsformLoaded;
		private long _rechtsformId;
		#endregion

		#region Public Properties

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
  			get { return _gueltigAb; }
			set
			{
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
  			get { return _mandant; }
			set
			{
				if (!object.ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Rechtsform Rechtsform
		{
  			get { return _rechtsform; }
			set
			{
				if (!object.ReferenceEquals(_rechtsform, value))
				{
					// Field first, then RechtsformId, so the Id setter sees the new object's Id as
					// matching and keeps it attached; a null Rechtsform stores 0.
					_rechtsform = value;
					Changed = true;
					RechtsformId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Rechtsform"));
				}
			}
		}

		public virtual Registerart Registerart
		{
  			get { return _registerart; }
			set
			{
				if (_registerart != value)
				{
					_registerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Registerart"));
				}
			}
		}

		public virtual string Registernummer
		{
  			get { return _registernummer; }
			set
			{
				// String != compares content, so assigning an equal string from another instance
				// does not set Changed, while null and an empty string count as different.
				if (_registernummer != value)
				{
					_registernummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Registernummer"));
				}
			}
		}

		public virtual string Registergericht
		{
  			get { return _registergericht; }
			set
			{
				if (_registergericht != value)
				{
					_registergericht = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Registergericht"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime DatumDerEintragung
		{
  			get { return _datumDerEintragung; }
			set
			{
				if (_datumDerEintragung != value)
				{
					_datumDerEintragung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("DatumDerEintragung"));
				}
			}
		}

		public virtual string XbrlBranche
		{
  			get { return _xbrlBranche; }
			set
			{
				if (_xbrlBranche != value)
				{
					_xbrlBranche = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("XbrlBranche"));
				}
			}
		}

		public virtual ZuordnungZurEinkunftsart ZuordnungZurEinkunftsart
		{
  			get { return _zuordnungZurEinkunftsart; }
			set
			{
				if (_zuordnungZurEinkunftsart != value)
				{
					_zuordnungZurEinkunftsart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZuordnungZurEinkunftsart"));
				}
			}
		}

		[Browsable(false)]
		public bool MandantLoaded { get { return _mandantLoaded; } set { _mandantLoaded = value; } }

		/// <summary> 
		/// 1:n relation MandantId to Mandant.Id
		/// </summary>
		public virtual long MandantId {
			// Returns the attached Mandant's Id when there is one, so the raw _mandantId only
			// matters while no object is attached.
			get { return (this.Mandant != null) ? this.Mandant.Id : _mandantId; }
			set
			{
				if (_mandantId==value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				// Trace: attached Mandant with Id 4, set MandantId to 9; _mandantId becomes 9,
				// then Mandant = null re-enters this setter with 0 and sets _mandantId to 0, so
				// the lines below restore 9 and clear MandantLoaded.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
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
			{
				OnPropertyChanged("Mandant");
			}
		}

		[Browsable(false)]
		public bool RechtsformLoaded { get { return _rechtsformLoaded; } set { _rechtsformLoaded = value; } }

		/// <summary> 
		/// 1:n relation RechtsformId to Rechtsform.Id
		/// </summary>
		public virtual long RechtsformId {
			get { return (this.Rechtsform != null) ? this.Rechtsform.Id : _rechtsformId; }
			set
			{
				if (_rechtsformId==value) return;
				_rechtsformId = value;
				OnPropertyChanged("RechtsformId");
				Changed = true;

				// Same detach rule as for MandantId; once the stale Rechtsform is dropped, the
				// getter falls back to the stored Id.
				if (_rechtsform != null && _rechtsform.Id != value)
				{
					this.Rechtsform = null;
					_rechtsformLoaded = false;
					_rechtsformId = value;
					OnPropertyChanged("RechtsformId");
				}
			}
		}

		/// <summary>
		/// Bypasses the Rechtsform setter: no Changed flag, no RechtsformId event and no Loaded
		/// change; only the Rechtsform event is optional.
		/// </summary>
		protected internal void SetRechtsform(DrariRia.Rechtsform value, bool raisePropertyChanged)
		{
			_rechtsform = value;
			if (value == null)
			{
				_rechtsformId = 0;
			}
			else
			{
				_rechtsformId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Rechtsform");
			}
		}
		#endregion

		#region BaseObject overrides 

		public override string ToString()
		{
			// Concatenation turns a null Rechtsform into an empty string instead of throwing;
			// otherwise the Rechtsform's own ToString is used.
			return "" + Rechtsform;
		}

		#endregion

		#region BaseObject members

		public static bool BaseObjectEquals(DrariRia.MandantRechtsform x, DrariRia.MandantRechtsform y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Same instance or both null gives true, exactly one null gives false; the rest is a
		/// short-circuiting &amp;&amp; chain in which ignoreProperty, called with each property
		/// name, can skip a comparison.
		/// </summary>
		public static bool BaseObjectEquals(DrariRia.MandantRechtsform x, DrariRia.MandantRechtsform y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			bool equal = true;
			equal = equal && ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb);
			equal = equal && ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId);
			equal = equal && ((ignoreProperty != null && ignoreProperty("RechtsformId")) || x.RechtsformId == y.RechtsformId);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Registerart")) || x.Registerart == y.Registerart);
			// String == compares content ordinally, so a null and an empty Registernummer make
			// records unequal.
			equal = equal && ((ignoreProperty != null && ignoreProperty("Registernummer")) || x.Registernummer == y.Registernummer);
			equal = equal && ((ignoreProperty != null && ignoreProperty("Registergericht")) || x.Registergericht == y.Registergericht);
			equal = equal && ((ignoreProperty != null && ignoreProperty("DatumDerEintragung")) || x.DatumDerEintragung == y.DatumDerEintragung);
			equal = equal && ((ignoreProperty != null && ignoreProperty("XbrlBranche")) || x.XbrlBranche == y.XbrlBranche);
			equal = equal && ((ignoreProperty != null && ignoreProperty("ZuordnungZurEinkunftsart")) || x.ZuordnungZurEinkunftsart == y.ZuordnungZurEinkunftsart);
			return equal;
		}

		#endregion
	}
	#endregion
}
