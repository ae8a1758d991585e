/*
 * Holds one amount with a description and a period number, tied to an asset, a client and a fiscal
 * year. Each of the three references is declared Required and cascading, and each is kept as
 * object, Id and Loaded flag. Setting an object pushes its Id through the Id setter. Setting a
 * different Id drops a held object that no longer matches but keeps the new Id. Edits set Changed
 * and raise notifications only when the value really differs. The Set methods load references
 * silently, and BaseObjectEquals compares two records with references compared by Id.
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
	public class AfaWgFremdkapitalzinsen : BaseObject
	{
		#region Fields

		private Wirtschaftsgut _wirtschaftsgut;
		/// <summary>
		/// The client reference follows the same object/Id/flag pattern as the asset and
		/// fiscal-year references.
		/// </summary>
		private Mandant _mandant;
		private Wirtschaftsjahr _wirtschaftsjahr;
		private decimal _betrag;
		private string _beschreibung;
		private int _vbZeitraumnummer;
		private bool _wirtschaftsgutLoaded;
		/// <summary>
		/// Stored asset Id, read by the getter only while no asset object is held; reset to 0 when
		/// the asset is cleared.
		/// </summary>
		private long _wirtschaftsgutId;
		private bool _mandantLoaded;
		private long _mandantId;
		private bool _wirtschaftsjahrLoaded;
		private long _wirtschaftsjahrId;
		#endregion Fields

		#region Constructors
		
		public AfaWgFremdkapitalzinsen()
		{
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// The Required attribute is declarative only; this setter still accepts null, which stores
		/// WirtschaftsgutId 0.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Wirtschaftsgut Wirtschaftsgut
		{
			get { return _wirtschaftsgut; }
			set
			{
				// A reference check: a different instance with the same Id still sets Changed and
				// re-runs the Id setter, which then finds nothing to update.
				if (!ReferenceEquals(_wirtschaftsgut, value))
				{
					_wirtschaftsgut = value;
					Changed = true;
					WirtschaftsgutId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsgut"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if (!ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual Wirtschaftsjahr Wirtschaftsjahr
		{
			get { return _wirtschaftsjahr; }
			set
			{
				if (!ReferenceEquals(_wirtschaftsjahr, value))
				{
					_wirtschaftsjahr = value;
					Changed = true;
					WirtschaftsjahrId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
				}
			}
		}

		[DisplayFormat("0.00")]
		public virtual decimal Betrag
		{
			get { return _betrag; }
			set
			{
				// Numeric decimal comparison: 5.0m over 5.00m is treated as unchanged.
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		public virtual string Beschreibung
		{
			get { return _beschreibung; }
			set
			{
				if (_beschreibung != value)
				{
					_beschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beschreibung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int VbZeitraumnummer
		{
			get { return _vbZeitraumnummer; }
			set
			{
				if (_vbZeitraumnummer != value)
				{
					_vbZeitraumnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VbZeitraumnummer"));
				}
			}
		}

		[Browsable(false)]
		public bool WirtschaftsgutLoaded
		{
			get { return _wirtschaftsgutLoaded; }
			set { _wirtschaftsgutLoaded = value; }
		}

		public virtual long WirtschaftsgutId
		{
			// Prefers the held asset's Id, so an asset whose Id is assigned after attachment is
			// still reported correctly.
			get { return this.Wirtschaftsgut?.Id ?? _wirtschaftsgutId; }
			set
			{
				if (_wirtschaftsgutId == value)
					return;

				_wirtschaftsgutId = value;
				OnPropertyChanged("WirtschaftsgutId");
				Changed = true;

				// Example: with an asset of Id 4 held, assigning 9 stores 9. Clearing the asset
				// then calls this setter with 0 through the object setter. The lines below restore
				// 9 and mark the asset not loaded, so only the Id remains.
				if (_wirtschaftsgut != null && _wirtschaftsgut.Id != value)
				{
					this.Wirtschaftsgut = null;
					_wirtschaftsgutLoaded = false;
					// Restores the Id that the null assignment above had reset to 0.
					_wirtschaftsgutId = value;
					OnPropertyChanged("WirtschaftsgutId");
				}
			}
		}

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			get { return this.Mandant?.Id ?? _mandantId; }
			set
			{
				if (_mandantId == value)
					return;

				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				// Same drop-and-restore sequence as for the asset: a mismatching client is cleared
				// and the new Id is written back after the clearing reset it.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		[Browsable(false)]
		public bool WirtschaftsjahrLoaded
		{
			get { return _wirtschaftsjahrLoaded; }
			set { _wirtschaftsjahrLoaded = value; }
		}

		public virtual long WirtschaftsjahrId
		{
			get { return this.Wirtschaftsjahr?.Id ?? _wirtschaftsjahrId; }
			set
			{
				if (_wirtschaftsjahrId == value)
					return;

				_wirtschaftsjahrId = value;
				OnPropertyChanged("WirtschaftsjahrId");
				Changed = true;

				// Same drop-and-restore sequence for the fiscal year.
				if (_wirtschaftsjahr != null && _wirtschaftsjahr.Id != value)
				{
					this.Wirtschaftsjahr = null;
					_wirtschaftsjahrLoaded = false;
					_wirtschaftsjahrId = value;
					OnPropertyChanged("WirtschaftsjahrId");
				}
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets object and Id in one step without going through the property setters, so Changed
		/// and WirtschaftsgutLoaded stay as they were. The notification is raised only when asked.
		/// </summary>
		protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
		{
			_wirtschaftsgut = value;
			_wirtschaftsgutId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Wirtschaftsgut");
		}

		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			_mandantId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Mandant");
		}

		protected internal void SetWirtschaftsjahr(Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_wirtschaftsjahr = value;
			_wirtschaftsjahrId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Wirtschaftsjahr");
		}

		public static bool BaseObjectEquals(AfaWgFremdkapitalzinsen x, AfaWgFremdkapitalzinsen y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Same instance gives true and a single null gives false. Otherwise every property that is
		/// not ignored must match. Asset, client and fiscal year are compared by Id, so a record
		/// with only Ids set can equal one holding loaded objects with the same Ids.
		/// </summary>
		public static bool BaseObjectEquals(AfaWgFremdkapitalzinsen x, AfaWgFremdkapitalzinsen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			if (!IsIgnored(ignoreProperty, "WirtschaftsgutId") && x.WirtschaftsgutId != y.WirtschaftsgutId)
				return false;
			if (!IsIgnored(ignoreProperty, "MandantId") && x.MandantId != y.MandantId)
				return false;
			if (!IsIgnored(ignoreProperty, "WirtschaftsjahrId") && x.WirtschaftsjahrId != y.WirtschaftsjahrId)
				return false;
			if (!IsIgnored(ignoreProperty, "Betrag") && x.Betrag != y.Betrag)
				return false;
			if (!IsIgnored(ignoreProperty, "Beschreibung") && x.Beschreibung != y.Beschreibung)
				return false;
			// The last comparison is folded into the return value; ignoring VbZeitraumnummer makes
			// it count as a match.
			return IsIgnored(ignoreProperty, "VbZeitraumnummer") || x.VbZeitraumnummer == y.VbZeitraumnummer;
		}

		/// <summary>
		/// A null predicate ignores nothing, so every property is compared.
		/// </summary>
		private static bool IsIgnored(Predicate<string> ignoreProperty, string propertyName)
		{
			return ignoreProperty != null && ignoreProperty(propertyName);
		}
		#endregion Methods
	}
}
