using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	#region KassenZeitraumdaten
	/// <summary>
	/// Contains Kasse Zeitraumdaten.
	/// </summary>
	[Serializable]
	public class KassenZeitraumdaten : BaseObject
	{
		private Mandant _mandant;
		private Sachkonto _konto;
		private Wirtschaftsjahr _wirtschaftsjahr;
		private int _belegnummer;
		private short _seitenummer;
		private short _kassenbericht;
		private decimal _anfangsbestand;
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _kontoLoaded;
		private long _kontoId;
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;

		#region default constructor
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="KassenZeitraumdaten"/>
		/// class.
		/// </summary>
		public KassenZeitraumdaten() : base()
		{
		}
		#endregion

		#region properties
		#region Mandant
		/// <summary>
		/// Gets or sets Mandant
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				// Identity is tested by reference, so assigning a different instance with the same
				// Id still sets Changed and raises the events.
				if (!ReferenceEquals(_mandant, value))
				{
					// The field must be assigned before MandantId is set. Otherwise the Id setter
					// would see the old object with a different Id and set Mandant to null again.
					_mandant = value;
					Changed = true;
					// A null Mandant maps to Id 0. Because _mandant already holds value, the Id
					// setter does not call back into this setter.
					MandantId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		#endregion

		#region Konto
		/// <summary>
		/// Gets or sets Konto
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		
		public virtual Sachkonto Konto
		{
			get
			{
				return _konto;
			}
			set
			{
				// Identity is tested by reference, so a different instance with the same Id still
				// counts as a change.
				if (!ReferenceEquals(_konto, value))
				{
					// Assigned before KontoId so that the Id setter finds a matching Id and keeps
					// this object.
					_konto = value;
					Changed = true;
					KontoId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}
		#endregion

		#region Wirtschaftsjahr
		/// <summary>
		/// Gets or sets Wirtschaftsjahr
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get
			{
				return _wirtschaftsjahr;
			}
			set
			{
				// Identity is tested by reference, so a different instance with the same Id still
				// counts as a change.
				if (!ReferenceEquals(_wirtschaftsjahr, value))
				{
					// Assigned before WirtschaftsjahrId so that the Id setter finds a matching Id
					// and keeps this object.
					_wirtschaftsjahr = value;
					Changed = true;
					WirtschaftsjahrId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}
		#endregion

		#region Belegnummer
		/// <summary>
		/// Gets or sets Belegnummer
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual int Belegnummer
		{
			get
			{
				return _belegnummer;
			}
			set
			{
				if (_belegnummer != value)
				{
					_belegnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
				}
			}
		}
		#endregion

		#region Seitenummer
		/// <summary>
		/// Gets or sets Seitenummer
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual short Seitenummer
		{
			get
			{
				return _seitenummer;
			}
			set
			{
				if (_seitenummer != value)
				{
					_seitenummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Seitenummer"));
				}
			}
		}
		#endregion

		#region Kassenbericht
		/// <summary>
		/// Gets or sets Kassenbericht
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual short Kassenbericht
		{
			get
			{
				return _kassenbericht;
			}
			set
			{
				if (_kassenbericht != value)
				{
					_kassenbericht = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kassenbericht"));
				}
			}
		}
		#endregion

		#region Anfangsbestand
		/// <summary>
		/// Gets or sets Anfangsbestand
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual decimal Anfangsbestand
		{
			get
			{
				return _anfangsbestand;
			}
			set
			{
				if (_anfangsbestand != value)
				{
					_anfangsbestand = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anfangsbestand"));
				}
			}
		}
		#endregion

		#region Mandant
		/// <summary>
		/// Gets a value indicating if the object 1 is loaded
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded
		{
			get
			{
				return _mandantLoaded;
			}
			set
			{
				_mandantLoaded  = value;
			}
		}

		/// <summary>
		/// Gets or sets MandantId
		/// </summary>
		public virtual long MandantId
		{
			get
			{
				// A loaded Mandant takes precedence over the stored field, so the two can disagree
				// while the object is set.
				return (Mandant != null ? Mandant.Id : _mandantId);
			}
			set
			{
				// Compares against the raw field, not the getter. Setting the same Id as the
				// loaded object's Id is therefore still handled when the field is stale.
				if (_mandantId != value)
				{    
					_mandantId = value;	
					OnPropertyChanged("MandantId");
					Changed  = true;
					// An Id that no longer matches the loaded object detaches that object, so the
					// reference and the Id cannot point at different records.
					if ((_mandant != null) && (_mandant.Id != value))
					{
						// Assigning null runs the Mandant setter, which resets _mandantId to 0.
						// The next lines restore the requested Id and report it again.
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;	
                        OnPropertyChanged("MandantId");
					}   
				}    
			}
		}

		/// <summary>
		/// Internal method for setting the association field.
		/// </summary>
		/// <param name="value">The value to set the field with.</param>
		/// <param name="raisePropertyChanged">Whether to raise the PropertyChanged event or not.</param>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			// Unlike the property setter, this neither sets Changed nor touches MandantLoaded, and
			// it raises only "Mandant", never "MandantId". It suits filling the object without
			// marking it dirty.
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
		#endregion

		#region Konto
		/// <summary>
		/// Gets a value indicating if the object 2 is loaded
		/// </summary>
		[Browsable(false)]
		public bool KontoLoaded
		{
			get
			{
				return _kontoLoaded;
			}
			set
			{
				_kontoLoaded  = value;
			}
		}

		/// <summary>
		/// Gets or sets KontoId
		/// </summary>
		public virtual long KontoId
		{
			get
			{
				// A loaded Konto takes precedence over the stored field.
				return (Konto != null ? Konto.Id : _kontoId);
			}
			set
			{
				if (_kontoId != value)
				{    
					_kontoId = value;	
					OnPropertyChanged("KontoId");
					Changed  = true;
					// A mismatching Id drops the loaded Konto so that reference and Id stay
					// consistent.
					if ((_konto != null) && (_konto.Id != value))
					{
						// The Konto setter resets _kontoId to 0, so the requested Id is written
						// back afterwards.
						Konto = null;
						_kontoLoaded = false;
						_kontoId = value;	
                        OnPropertyChanged("KontoId");
					}   
				}    
			}
		}

		/// <summary>
		/// Internal method for setting the association field.
		/// </summary>
		/// <param name="value">The value to set the field with.</param>
		/// <param name="raisePropertyChanged">Whether to raise the PropertyChanged event or not.</param>
		protected internal void SetKonto(Sachkonto value, bool raisePropertyChanged)
		{
			// Does not set Changed or KontoLoaded and raises only "Konto".
			_konto = value;
			if (value == null) 
			{
				_kontoId = 0;
			}
			else 
			{
				_kontoId = value.Id;
			}
			if (raisePropertyChanged) 
			{
				OnPropertyChanged("Konto");
			}
		}
		#endregion

		#region Wirtschaftsjahr
		/// <summary>
		/// Gets a value indicating if the object 3 is loaded
		/// </summary>
		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get
			{
				return _wirtschaftsjahrLoaded;
			}
			set
			{
				_wirtschaftsjahrLoaded  = value;
			}
		}

		/// <summary>
		/// Gets or sets WirtschaftsjahrId
		/// </summary>
		public virtual long WirtschaftsjahrId
		{
			get
			{
				// A loaded Wirtschaftsjahr takes precedence over the stored field.
				return (Wirtschaftsjahr != null ? Wirtschaftsjahr.Id : _wirtschaftsjahrId);
			}
			set
			{
				if (_wirtschaftsjahrId != value)
				{    
					_wirtschaftsjahrId = value;	
					OnPropertyChanged("WirtschaftsjahrId");
					Changed  = true;
					// A mismatching Id drops the loaded Wirtschaftsjahr so that reference and Id
					// stay consistent.
					if ((_wirtschaftsjahr != null) && (_wirtschaftsjahr.Id != value))
					{
						// The Wirtschaftsjahr setter resets _wirtschaftsjahrId to 0, so the
						// requested Id is written back afterwards.
						Wirtschaftsjahr = null;
						_wirtschaftsjahrLoaded = false;
						_wirtschaftsjahrId = value;	
                        OnPropertyChanged("WirtschaftsjahrId");
					}   
				}    
			}
		}

		/// <summary>
		/// Internal method for setting the association field.
		/// </summary>
		/// <param name="value">The value to set the field with.</param>
		/// <param name="raisePropertyChanged">Whether to raise the PropertyChanged event or not.</param>
		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			// Does not set Changed or WirtschaftsjahrLoaded and raises only "Wirtschaftsjahr".
			_wirtschaftsjahr = value;
			if (value == null) 
			{
				_wirtschaftsjahrId = 0;
			}
			else 
			{
				_wirtschaftsjahrId = value.Id;
			}
			if (raisePropertyChanged) 
			{
				OnPropertyChanged("Wirtschaftsjahr");
			}
		}
		#endregion
		#endregion

		#region Equals Methoden
		#region BaseObjectEquals()
		/// <summary>
		/// Returns true, if both objects have the same values.
		/// </summary>
		public static bool BaseObjectEquals(KassenZeitraumdaten x, KassenZeitraumdaten y)
		{
			return BaseObjectEquals(x, y, true);
		}
        
		/// <summary>
		/// Returns true, if both objects have the same values.
		/// </summary>
		public static bool BaseObjectEquals(KassenZeitraumdaten x, KassenZeitraumdaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two null arguments are equal here.
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// The nested ifs require every listed property to match or be ignored. Associations
			// are compared by Id, so two unloaded objects with equal Ids are equal. Decimals
			// compare by value, so 1.0 equals 1.00.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId==y.MandantId))
			if ((ignoreProperty != null && ignoreProperty("KontoId")) || (x.KontoId==y.KontoId))
			if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId==y.WirtschaftsjahrId))
			if ((ignoreProperty != null && ignoreProperty("Belegnummer")) || (x.Belegnummer==y.Belegnummer))
			if ((ignoreProperty != null && ignoreProperty("Seitenummer")) || (x.Seitenummer==y.Seitenummer))
			if ((ignoreProperty != null && ignoreProperty("Kassenbericht")) || (x.Kassenbericht==y.Kassenbericht))
			if ((ignoreProperty != null && ignoreProperty("Anfangsbestand")) || (x.Anfangsbestand==y.Anfangsbestand))
				return true;

			return false;
		}
		#endregion
		#endregion
	}
	#endregion
}
