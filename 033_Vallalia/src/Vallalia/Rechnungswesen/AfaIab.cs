/*
 * Holds one record with a name, a function text, a number, an old id, and two optional fiscal-year
 * references, each paired with a period number. Every real edit sets Changed and raises a change
 * notification. Each reference is kept twice, as the object and as its long Id, with a Loaded flag
 * beside them. The object setter pushes the new Id through the Id setter, and the Id setter drops
 * a held object whose Id no longer matches, so the two halves stay in step. The Set methods fill
 * both halves without touching Changed, and BaseObjectEquals compares two records field by field,
 * using the Ids rather than the objects.
 */
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.Security;
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.ComponentModel;


namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public class AfaIab : BaseObject
	{
		#region Fields

		private string _bezeichnung;
		private string _funktion;
		private long _nummer;
		/// <summary>
		/// Object half of the first reference. While it is null, GebildetInWirtschaftsjahrId reads
		/// the stored _gebildetInWirtschaftsjahrId instead.
		/// </summary>
		private Wirtschaftsjahr _gebildetInWirtschaftsjahr;
		private long _iabIdAlt;
		private int _gebildetInVbZeitraumNummer;
		private Wirtschaftsjahr _rgmInWirtschaftsjahr;
		private int _rgmInVbZeitraumNummer;
		/// <summary>
		/// The Loaded flags are written by their public setters and cleared by the Id setters when
		/// a held object is dropped; nothing in this class reads them.
		/// </summary>
		private bool _gebildetInWirtschaftsjahrLoaded;
		/// <summary>
		/// Id half of the first reference; it becomes 0 whenever the object is set to null through
		/// the property or through SetGebildetInWirtschaftsjahr.
		/// </summary>
		private long _gebildetInWirtschaftsjahrId;
		private bool _rgmInWirtschaftsjahrLoaded;
		private long _rgmInWirtschaftsjahrId;
		#endregion Fields

		#region Constructors
		
		public AfaIab()
		{
		}
		#endregion Constructors

		#region Properties

		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// String inequality is ordinal and treats null and "" as different, so switching
				// between them counts as a change and raises the event.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		public virtual string Funktion
		{
			get { return _funktion; }
			set
			{
				if (_funktion != value)
				{
					_funktion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Funktion"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long Nummer
		{
			get { return _nummer; }
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Wirtschaftsjahr GebildetInWirtschaftsjahr
		{
			get { return _gebildetInWirtschaftsjahr; }
			set
			{
				// A reference check, not Equals: assigning a different instance with the same Id
				// still counts as a change and marks the record Changed.
				if (!ReferenceEquals(_gebildetInWirtschaftsjahr, value))
				{
					_gebildetInWirtschaftsjahr = value;
					Changed = true;
					// Routed through the Id setter, which then sees matching Ids and keeps the new
					// object; assigning null drives the Id to 0.
					GebildetInWirtschaftsjahrId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("GebildetInWirtschaftsjahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long IabIdAlt
		{
			get { return _iabIdAlt; }
			set
			{
				if (_iabIdAlt != value)
				{
					_iabIdAlt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IabIdAlt"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int GebildetInVbZeitraumNummer
		{
			get { return _gebildetInVbZeitraumNummer; }
			set
			{
				if (_gebildetInVbZeitraumNummer != value)
				{
					_gebildetInVbZeitraumNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GebildetInVbZeitraumNummer"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Wirtschaftsjahr RgmInWirtschaftsjahr
		{
			get { return _rgmInWirtschaftsjahr; }
			set
			{
				if (!ReferenceEquals(_rgmInWirtschaftsjahr, value))
				{
					_rgmInWirtschaftsjahr = value;
					Changed = true;
					RgmInWirtschaftsjahrId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("RgmInWirtschaftsjahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int RgmInVbZeitraumNummer
		{
			get { return _rgmInVbZeitraumNummer; }
			set
			{
				if (_rgmInVbZeitraumNummer != value)
				{
					_rgmInVbZeitraumNummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("RgmInVbZeitraumNummer"));
				}
			}
		}

		[Browsable(false)]
		public bool GebildetInWirtschaftsjahrLoaded
		{
			get { return _gebildetInWirtschaftsjahrLoaded; }
			set { _gebildetInWirtschaftsjahrLoaded = value; }
		}

		public virtual long GebildetInWirtschaftsjahrId
		{
			// A held object's Id wins over the stored one, so this reads the object's current Id
			// even if that Id was assigned after the object was attached.
			get { return GebildetInWirtschaftsjahr?.Id ?? _gebildetInWirtschaftsjahrId; }
			set
			{
				// An unchanged Id returns early, so re-assigning the same value neither raises
				// events nor sets Changed.
				if (_gebildetInWirtschaftsjahrId == value)
					return;

				_gebildetInWirtschaftsjahrId = value;
				OnPropertyChanged("GebildetInWirtschaftsjahrId");
				Changed = true;

				// Example: holding a year with Id 3 and assigning 5 first stores 5. Clearing the
				// object then runs the property setter, which pushes 0 back through this setter.
				// The next lines restore 5 and mark the reference not loaded, leaving the new Id
				// without a stale object.
				if (_gebildetInWirtschaftsjahr != null && _gebildetInWirtschaftsjahr.Id != value)
				{
					GebildetInWirtschaftsjahr = null;
					_gebildetInWirtschaftsjahrLoaded = false;
					// Needed because the null assignment above has just overwritten the Id with 0.
					_gebildetInWirtschaftsjahrId = value;
					OnPropertyChanged("GebildetInWirtschaftsjahrId");
				}
			}
		}

		[Browsable(false)]
		public bool RgmInWirtschaftsjahrLoaded
		{
			get { return _rgmInWirtschaftsjahrLoaded; }
			set { _rgmInWirtschaftsjahrLoaded = value; }
		}

		public virtual long RgmInWirtschaftsjahrId
		{
			get { return RgmInWirtschaftsjahr?.Id ?? _rgmInWirtschaftsjahrId; }
			set
			{
				if (_rgmInWirtschaftsjahrId == value)
					return;

				_rgmInWirtschaftsjahrId = value;
				OnPropertyChanged("RgmInWirtschaftsjahrId");
				Changed = true;

				if (_rgmInWirtschaftsjahr != null && _rgmInWirtschaftsjahr.Id != value)
				{
					RgmInWirtschaftsjahr = null;
					_rgmInWirtschaftsjahrLoaded = false;
					_rgmInWirtschaftsjahrId = value;
					OnPropertyChanged("RgmInWirtschaftsjahrId");
				}
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Writes object and Id directly instead of going through the property setters. Changed and
		/// the Loaded flag stay as they were, and the notification fires only when
		/// raisePropertyChanged is true.
		/// </summary>
		protected internal void SetGebildetInWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_gebildetInWirtschaftsjahr = value;
			_gebildetInWirtschaftsjahrId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("GebildetInWirtschaftsjahr");
		}

		protected internal void SetRgmInWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_rgmInWirtschaftsjahr = value;
			_rgmInWirtschaftsjahrId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("RgmInWirtschaftsjahr");
		}

		public static bool BaseObjectEquals(AfaIab x, AfaIab y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same instance, false if exactly one argument is null, and otherwise
		/// true only if every property that is not ignored matches. References are compared by Id,
		/// so records pointing at different instances of the same fiscal year are equal.
		/// </summary>
		public static bool BaseObjectEquals(AfaIab x, AfaIab y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			if (!IsIgnored(ignoreProperty, "Bezeichnung") && x.Bezeichnung != y.Bezeichnung)
				return false;
			if (!IsIgnored(ignoreProperty, "Funktion") && x.Funktion != y.Funktion)
				return false;
			if (!IsIgnored(ignoreProperty, "Nummer") && x.Nummer != y.Nummer)
				return false;
			if (!IsIgnored(ignoreProperty, "GebildetInWirtschaftsjahrId") && x.GebildetInWirtschaftsjahrId != y.GebildetInWirtschaftsjahrId)
				return false;
			if (!IsIgnored(ignoreProperty, "IabIdAlt") && x.IabIdAlt != y.IabIdAlt)
				return false;
			if (!IsIgnored(ignoreProperty, "GebildetInVbZeitraumNummer") && x.GebildetInVbZeitraumNummer != y.GebildetInVbZeitraumNummer)
				return false;
			if (!IsIgnored(ignoreProperty, "RgmInWirtschaftsjahrId") && x.RgmInWirtschaftsjahrId != y.RgmInWirtschaftsjahrId)
				return false;
			// The last check is folded into the return value: an ignored property counts as a
			// match.
			return IsIgnored(ignoreProperty, "RgmInVbZeitraumNummer") || x.RgmInVbZeitraumNummer == y.RgmInVbZeitraumNummer;
		}

		/// <summary>
		/// With no predicate nothing is ignored, so every listed property is compared.
		/// </summary>
		private static bool IsIgnored(Predicate<string> ignoreProperty, string propertyName)
		{
			return ignoreProperty != null && ignoreProperty(propertyName);
		}
		#endregion Methods
	}
}
