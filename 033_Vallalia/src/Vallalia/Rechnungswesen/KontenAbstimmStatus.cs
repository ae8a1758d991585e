using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using DrariRia;

namespace Vallalia.Rechnungswesen 
{	
	#region KontenAbstimmStatus
	/// <summary>
	/// Contains Konten Abstimm Status.
	/// </summary>
    [Serializable]
	public class KontenAbstimmStatus : BaseObject
	{
		private Mandant _mandant;
		private Konto _konto;
		private Wirtschaftsjahr _wirtschaftsjahr;
		private AbstimmStatus _status;
		private Buchungsquellen _quelle;
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _kontoLoaded;
		private long _kontoId;
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;

		#region default constructor
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="KontenAbstimmStatus"/>
		/// class.
		/// </summary>
		public KontenAbstimmStatus() : base()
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
				// Identity is tested by reference, so a different instance with the same Id still
				// sets Changed and raises the events.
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
		
		public virtual Konto Konto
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

		#region Status
		/// <summary>
		/// Gets or sets Status
		/// </summary>
		[RequiredAttribute(true)]
		public virtual AbstimmStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status != value)
				{
					_status = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}
		#endregion

		#region Quelle
		/// <summary>
		/// Gets or sets Quelle
		/// </summary>
		public virtual Buchungsquellen Quelle
		{
			get
			{
				return _quelle;
			}
			set
			{
				if (_quelle != value)
				{
					_quelle = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Quelle"));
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
				// A loaded Mandant takes precedence over the stored field.
				return (Mandant != null ? Mandant.Id : _mandantId);
			}
			set
			{
				if (_mandantId != value)
				{    
					_mandantId = value;	
					OnPropertyChanged("MandantId");
					Changed  = true;
					// A mismatching Id detaches the loaded Mandant. Its setter resets _mandantId
					// to 0, so the requested Id is written back and reported again.
					if ((_mandant != null) && (_mandant.Id != value))
					{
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
			// Neither sets Changed nor touches MandantLoaded, and it raises only "Mandant".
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
					// A mismatching Id detaches the loaded Konto. Its setter resets _kontoId to 0,
					// so the requested Id is written back and reported again.
					if ((_konto != null) && (_konto.Id != value))
					{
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
		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			// Neither sets Changed nor touches KontoLoaded, and it raises only "Konto".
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
					// A mismatching Id detaches the loaded Wirtschaftsjahr. Its setter resets the
					// field to 0, so the requested Id is written back and reported again.
					if ((_wirtschaftsjahr != null) && (_wirtschaftsjahr.Id != value))
					{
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
			// Neither sets Changed nor touches WirtschaftsjahrLoaded, and it raises only
			// "Wirtschaftsjahr".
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
		public static bool BaseObjectEquals(KontenAbstimmStatus x, KontenAbstimmStatus y)
		{
			return BaseObjectEquals(x, y, true);
		}
        
		/// <summary>
		/// Returns true, if both objects have the same values.
		/// </summary>
		public static bool BaseObjectEquals(KontenAbstimmStatus x, KontenAbstimmStatus y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two null arguments are equal here.
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// Every listed property must match or be ignored. Associations are compared by Id, so
			// objects that are not loaded still compare correctly.
			if ((ignoreProperty != null && ignoreProperty("MandantId")) || (x.MandantId==y.MandantId))
			if ((ignoreProperty != null && ignoreProperty("KontoId")) || (x.KontoId==y.KontoId))
			if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || (x.WirtschaftsjahrId==y.WirtschaftsjahrId))
			if ((ignoreProperty != null && ignoreProperty("Status")) || (x.Status==y.Status))
			if ((ignoreProperty != null && ignoreProperty("Quelle")) || (x.Quelle==y.Quelle))
				return true;

			return false;
		}
		#endregion
		#endregion
	}
	#endregion
}
