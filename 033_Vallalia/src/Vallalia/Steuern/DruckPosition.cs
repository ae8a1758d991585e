/*
 * Stores the settings of one DruckPosition as plain properties: printer name, paper source, kind,
 * name and size, duplex, copies, a Steuerart, Key, SettingKind, RootName and a check flag, plus
 * links to a Mandant and a Sachbearbeiter. Each data setter writes only when the value differs,
 * marks the inherited Changed flag and raises PropertyChanged with the property's name. Both links
 * are held as an object and as an id. The object setter pushes its Id into the id setter, and the
 * id setter drops the object when the numbers disagree, so callers can work with ids alone while
 * the objects are null. BaseObjectEquals compares fifteen properties and matches the links by id.
 */
namespace Vallalia.Steuern
{
	#region Usings
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia.BusinessObjects;
	using Vallalia.ApplicationServices;
	#endregion
	
	[global::System.SerializableAttribute()]
	public class DruckPosition:BaseObject
	{
		
		private String _printerName;
		
		private Vallalia.Steuerarten _steuerart;
		
		/// <summary>
		/// Int16, like _paperKind, so assigning an int variable needs an explicit cast, while
		/// constants within range convert implicitly.
		/// </summary>
		private Int16 _duplex;
		
		private String _paperSource;
		
		private Int16 _paperKind;
		
		private int _width;
		
		private int _height;
		
		private int _copies;
		
		private String _paperName;
		
		private DrariRia.Mandant _mandant;
		
		private long _settingKind;
		
		private String _key;
		
		private DrariRia.SbBase _sachbearbeiter;
		
		private bool _checkState;
		
		private String _rootName;
		
		private bool _mandantLoaded;
		
		private long _mandantId;
		
		private bool _sachbearbeiterLoaded;
		
		private long _sachbearbeiterId;
		
		#region Public Properties
		
		/// <summary>
		/// Name des Druckers
		/// </summary>
		[RequiredAttribute(true)]
		public virtual String PrinterName
		{
			get { return _printerName; }
			set
			{
				#region Property Changed Handling
				if((_printerName != value)) 
				{
					_printerName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PrinterName"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Steuerart der Anlage
		/// </summary>
		[RequiredAttribute(true)]
		public virtual Vallalia.Steuerarten Steuerart
		{
			get { return _steuerart; }
			set
			{
				#region Property Changed Handling
				if((_steuerart != value)) 
				{
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Druck auf beide Seiten des Papiers
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual Int16 Duplex
		{
			get { return _duplex; }
			set
			{
				#region Property Changed Handling
				if((_duplex != value)) 
				{
					_duplex = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Duplex"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Papierzuführung; Schacht
		/// </summary>
		public virtual String PaperSource
		{
			get { return _paperSource; }
			set
			{
				#region Property Changed Handling
				if((_paperSource != value)) 
				{
					_paperSource = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PaperSource"));
				}
				#endregion
			}
		}
		
		[DisplayFormatAttribute("0.")]
		public virtual Int16 PaperKind
		{
			get { return _paperKind; }
			set
			{
				#region Property Changed Handling
				if((_paperKind != value)) 
				{
					_paperKind = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PaperKind"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Breite
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual int Width
		{
			get { return _width; }
			set
			{
				#region Property Changed Handling
				// No range check here: 0 or negative widths are stored and flagged as a change
				// like any other value.
				if((_width != value)) 
				{
					_width = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Width"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Hoehe
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual int Height
		{
			get { return _height; }
			set
			{
				#region Property Changed Handling
				if((_height != value)) 
				{
					_height = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Height"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Kopien
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual int Copies
		{
			get { return _copies; }
			set
			{
				#region Property Changed Handling
				if((_copies != value)) 
				{
					_copies = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Copies"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Papierbezeichnung
		/// </summary>
		public virtual String PaperName
		{
			get { return _paperName; }
			set
			{
				#region Property Changed Handling
				if((_paperName != value)) 
				{
					_paperName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("PaperName"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Referenz zum Mandanten
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				#region Property Changed Handling
				// Casting to object makes this a reference check, so a different Mandant instance
				// with the same Id still counts as a change.
				if(((object)_mandant != (object)value)) 
				{
					_mandant = value;
					Changed = true;
					// This runs after _mandant holds the new object, so the MandantId setter sees
					// matching ids and keeps the link; for a Mandant with Id 9 it just stores 9
					// and raises MandantId.
					MandantId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
				#endregion
			}
		}
		
		[DisplayFormatAttribute("0.")]
		public virtual long SettingKind
		{
			get { return _settingKind; }
			set
			{
				#region Property Changed Handling
				if((_settingKind != value)) 
				{
					_settingKind = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SettingKind"));
				}
				#endregion
			}
		}
		
		[RequiredAttribute(true)]
		public virtual String Key
		{
			get { return _key; }
			set
			{
				#region Property Changed Handling
				// The setter does not test for null or empty. RequiredAttribute is metadata the
				// setter never reads, so a null Key is stored like any other string.
				if((_key != value)) 
				{
					_key = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Key"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Referenz zum Sachbearbeiter
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual DrariRia.SbBase Sachbearbeiter
		{
			get { return _sachbearbeiter; }
			set
			{
				#region Property Changed Handling
				if(((object)_sachbearbeiter != (object)value)) 
				{
					_sachbearbeiter = value;
					Changed = true;
					SachbearbeiterId = (value == null) ? 0 : value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Status des Check-Box
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool CheckState
		{
			get { return _checkState; }
			set
			{
				#region Property Changed Handling
				if((_checkState != value)) 
				{
					_checkState = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("CheckState"));
				}
				#endregion
			}
		}
		
		public virtual String RootName
		{
			get { return _rootName; }
			set
			{
				#region Property Changed Handling
				if((_rootName != value)) 
				{
					_rootName = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RootName"));
				}
				#endregion
			}
		}
		
		#region Lazy-Loading Support
		/// <summary>
		/// BrowsableAttribute(false) hides this flag from property grids; its setter writes
		/// straight to the field with no event and no Changed.
		/// </summary>
		[BrowsableAttribute(false)]
		public bool MandantLoaded 
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		
		public virtual long MandantId 
		{
			// Returns the linked Mandant's Id when one is set, otherwise the stored number; with
			// no Mandant and _mandantId 12 the result is 12.
			get { return Mandant?.Id ?? _mandantId; }
			set 
			{
				if(_mandantId != value) 
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;
					// A new id that disagrees with the linked Mandant clears the link. Mandant =
					// null calls back into this setter with 0, so _mandantId is written again: for
					// a new id of 7 the field goes 7, 0, 7, and MandantId is announced three
					// times.
					if(_mandant != null && _mandant.Id != value) 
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
		/// Writes object and id together without setting Changed, without any MandantId event and
		/// without changing MandantLoaded; only the Mandant event is optional.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged) 
		{
			_mandant = value;
			if(value == null) 
			{
				_mandantId = 0;
			}
			else 
			{
				_mandantId = value.Id;
			}
			if(raisePropertyChanged) 
			{
				OnPropertyChanged("Mandant");
			}
		}
		#endregion
		
		#region Lazy-Loading Support
		[BrowsableAttribute(false)]
		public bool SachbearbeiterLoaded 
		{
			get { return _sachbearbeiterLoaded; }
			set { _sachbearbeiterLoaded = value; }
		}
		
		public virtual long SachbearbeiterId 
		{
			// This works the same way as MandantId: the linked Sachbearbeiter's Id wins over
			// _sachbearbeiterId.
			get { return Sachbearbeiter?.Id ?? _sachbearbeiterId; }
			set 
			{
				if(_sachbearbeiterId != value) 
				{
					_sachbearbeiterId = value;
					OnPropertyChanged("SachbearbeiterId");
					Changed = true;
					// Clearing Sachbearbeiter re-enters this setter with 0, which is why
					// _sachbearbeiterId is set back to the new value right after.
					if(_sachbearbeiter != null && _sachbearbeiter.Id != value) 
					{
						Sachbearbeiter = null;
						_sachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						OnPropertyChanged("SachbearbeiterId");
					}
				}
			}
		}
		/// <summary>
		/// Counterpart of SetMandant for the Sachbearbeiter link; it likewise leaves Changed and
		/// SachbearbeiterLoaded as they were.
		/// </summary>
		protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged) 
		{
			_sachbearbeiter = value;
			if(value == null) 
			{
				_sachbearbeiterId = 0;
			}
			else 
			{
				_sachbearbeiterId = value.Id;
			}
			if(raisePropertyChanged) 
			{
				OnPropertyChanged("Sachbearbeiter");
			}
		}
		#endregion
		#endregion

		public static bool BaseObjectEquals(DruckPosition x, DruckPosition y)
		{
			// Passes true and no predicate, so every compared property must match.
			return BaseObjectEquals(x,y, true);
		}
		

		public static bool BaseObjectEquals(DruckPosition x, DruckPosition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference counts as equal, including two nulls; a single null does not.
			if((object)x == (object)y)
			{
				return true;
			}
			if(x == null || y == null)
			{
				return false;
			}

			// With && binding tighter than ||, each clause holds if the predicate names that
			// property or both values match. Strings compare by content and links by MandantId and
			// SachbearbeiterId, so an object holding only Mandant id 3 equals one with a loaded
			// Mandant of Id 3. The Loaded flags are not compared, and evaluation stops at the
			// first failing clause.
			if(     (ignoreProperty != null && ignoreProperty("PrinterName") || x.PrinterName == y.PrinterName)

					&&     (ignoreProperty != null && ignoreProperty("Steuerart") || x.Steuerart == y.Steuerart)

					&&     (ignoreProperty != null && ignoreProperty("Duplex") || x.Duplex == y.Duplex)

					&&     (ignoreProperty != null && ignoreProperty("PaperSource") || x.PaperSource == y.PaperSource)

					&&     (ignoreProperty != null && ignoreProperty("PaperKind") || x.PaperKind == y.PaperKind)

					&&     (ignoreProperty != null && ignoreProperty("Width") || x.Width == y.Width)

					&&     (ignoreProperty != null && ignoreProperty("Height") || x.Height == y.Height)

					&&     (ignoreProperty != null && ignoreProperty("Copies") || x.Copies == y.Copies)

					&&     (ignoreProperty != null && ignoreProperty("PaperName") || x.PaperName == y.PaperName)

					&&     (ignoreProperty != null && ignoreProperty("MandantId") || x.MandantId == y.MandantId)

					&&     (ignoreProperty != null && ignoreProperty("SettingKind") || x.SettingKind == y.SettingKind)

					&&     (ignoreProperty != null && ignoreProperty("Key") || x.Key == y.Key)

					&&     (ignoreProperty != null && ignoreProperty("SachbearbeiterId") || x.SachbearbeiterId == y.SachbearbeiterId)

					&&     (ignoreProperty != null && ignoreProperty("CheckState") || x.CheckState == y.CheckState)

					&&     (ignoreProperty != null && ignoreProperty("RootName") || x.RootName == y.RootName)
					)
				return true;
			return false;
		}
	} // END class
} // EndNamespace
