/*
 * Holds one booking that refers to an asset-reference record and, optionally, to a balance-sheet
 * booking. It carries a booking kind, a reason, capture and period numbers, a date, a computed and
 * a manual amount, a percentage, a text and a UseManualValue flag. Plain fields raise a
 * notification and set Changed only when the value really differs. The two references are each
 * kept as object plus Id plus Loaded flag, and the object and Id setters keep those halves
 * consistent. The Set methods load a reference without marking the booking changed, and
 * BaseObjectEquals compares two bookings property by property, with references compared by Id.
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
	public class AfaIabBuchung : BaseObject
	{
		#region Fields

		private AfaIabBuchungsart _iabBuchungsart;
		private AfaIABGrundRGM _grundRGM;
		private long _vbErfassungsnummer;
		private int _vbZeitraumnummer;
		private Buchungsarten _vbBuchungsart;
		private BuchungBilanzBase _bilanzBuchung;
		private DateTime _buchungsdatum;
		/// <summary>
		/// BetragBerechnet and BetragManuell are stored independently; no member in this class
		/// combines them with UseManualValue or derives one from the other.
		/// </summary>
		private decimal _betragBerechnet;
		private decimal _betragManuell;
		private string _text;
		private decimal _prozentsatz;
		private bool _useManualValue;
		private AfaWirtschaftsgutAfaIab _wg_Iab;
		/// <summary>
		/// Only the BilanzBuchungId setter clears this flag, and it does so when the held booking
		/// is dropped; otherwise it changes only through its public setter.
		/// </summary>
		private bool _bilanzBuchungLoaded;
		/// <summary>
		/// Stored Id of the balance-sheet booking, used by the getter while no object is held; 0
		/// after the reference is cleared.
		/// </summary>
		private long _bilanzBuchungId;
		private bool _wg_IabLoaded;
		/// <summary>
		/// Stored Id of the asset-reference record, with the same fallback and clearing rules as
		/// _bilanzBuchungId.
		/// </summary>
		private long _wg_IabId;
		#endregion Fields

		#region Constructors
		
		public AfaIabBuchung()
		{
		}
		#endregion Constructors

		#region Properties

		public virtual AfaIabBuchungsart IabBuchungsart
		{
			get { return _iabBuchungsart; }
			set
			{
				if (_iabBuchungsart != value)
				{
					_iabBuchungsart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IabBuchungsart"));
				}
			}
		}

		public virtual AfaIABGrundRGM GrundRGM
		{
			get { return _grundRGM; }
			set
			{
				if (_grundRGM != value)
				{
					_grundRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GrundRGM"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual long VbErfassungsnummer
		{
			get { return _vbErfassungsnummer; }
			set
			{
				if (_vbErfassungsnummer != value)
				{
					_vbErfassungsnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VbErfassungsnummer"));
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

		public virtual Buchungsarten VbBuchungsart
		{
			get { return _vbBuchungsart; }
			set
			{
				if (_vbBuchungsart != value)
				{
					_vbBuchungsart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VbBuchungsart"));
				}
			}
		}

		[DefaultValue((string)null)]
		public virtual BuchungBilanzBase BilanzBuchung
		{
			get { return _bilanzBuchung; }
			set
			{
				// Compares by reference, so a new instance with the same Id still marks the
				// booking Changed and raises the event.
				if (!ReferenceEquals(_bilanzBuchung, value))
				{
					_bilanzBuchung = value;
					Changed = true;
					// Passes the new Id through the Id setter; because the held object now matches
					// that Id, it is kept. Passing null stores 0.
					BilanzBuchungId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("BilanzBuchung"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Buchungsdatum
		{
			get { return _buchungsdatum; }
			set
			{
				// DateTime inequality compares ticks only, so a value that differs only in Kind
				// counts as unchanged and raises nothing.
				if (_buchungsdatum != value)
				{
					_buchungsdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Buchungsdatum"));
				}
			}
		}

		[DisplayFormat("0.00")]
		public virtual decimal BetragBerechnet
		{
			get { return _betragBerechnet; }
			set
			{
				// Decimal comparison is numeric, so assigning 1.00m over 1.0m counts as no change
				// even though the stored scale differs.
				if (_betragBerechnet != value)
				{
					_betragBerechnet = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetragBerechnet"));
				}
			}
		}

		[DisplayFormat("0.00")]
		public virtual decimal BetragManuell
		{
			get { return _betragManuell; }
			set
			{
				if (_betragManuell != value)
				{
					_betragManuell = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BetragManuell"));
				}
			}
		}

		public virtual string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Text"));
				}
			}
		}

		[DisplayFormat("0.00")]
		public virtual decimal Prozentsatz
		{
			get { return _prozentsatz; }
			set
			{
				if (_prozentsatz != value)
				{
					_prozentsatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Prozentsatz"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool UseManualValue
		{
			get { return _useManualValue; }
			set
			{
				if (_useManualValue != value)
				{
					_useManualValue = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UseManualValue"));
				}
			}
		}

		/// <summary>
		/// Declared to cascade when the referenced record is deleted; the setter itself accepts
		/// null and then stores Id 0.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue((string)null)]
		public virtual AfaWirtschaftsgutAfaIab Wg_Iab
		{
			get { return _wg_Iab; }
			set
			{
				if (!ReferenceEquals(_wg_Iab, value))
				{
					_wg_Iab = value;
					Changed = true;
					Wg_IabId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Wg_Iab"));
				}
			}
		}

		[Browsable(false)]
		public bool BilanzBuchungLoaded
		{
			get { return _bilanzBuchungLoaded; }
			set { _bilanzBuchungLoaded = value; }
		}

		public virtual long BilanzBuchungId
		{
			// The Id of a held object wins over the stored Id, so the value stays current even if
			// the object's Id is set after it was attached.
			get { return BilanzBuchung?.Id ?? _bilanzBuchungId; }
			set
			{
				if (_bilanzBuchungId == value)
					return;

				_bilanzBuchungId = value;
				OnPropertyChanged("BilanzBuchungId");
				Changed = true;

				// Example: holding a booking with Id 8 and assigning 12 first stores 12. Setting
				// BilanzBuchung to null re-enters this setter with 0. The following lines put 12
				// back and mark the reference not loaded, leaving only the Id.
				if (_bilanzBuchung != null && _bilanzBuchung.Id != value)
				{
					BilanzBuchung = null;
					_bilanzBuchungLoaded = false;
					// Required because the null assignment above just reset the stored Id to 0.
					_bilanzBuchungId = value;
					OnPropertyChanged("BilanzBuchungId");
				}
			}
		}

		[Browsable(false)]
		public bool Wg_IabLoaded
		{
			get { return _wg_IabLoaded; }
			set { _wg_IabLoaded = value; }
		}

		public virtual long Wg_IabId
		{
			get { return Wg_Iab?.Id ?? _wg_IabId; }
			set
			{
				if (_wg_IabId == value)
					return;

				_wg_IabId = value;
				OnPropertyChanged("Wg_IabId");
				Changed = true;

				// Same drop-and-restore sequence as BilanzBuchungId: a held record whose Id
				// differs is cleared, and the new Id is written again after the clearing reset it
				// to 0.
				if (_wg_Iab != null && _wg_Iab.Id != value)
				{
					Wg_Iab = null;
					_wg_IabLoaded = false;
					_wg_IabId = value;
					OnPropertyChanged("Wg_IabId");
				}
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets object and Id together without the property setters, so Changed and
		/// BilanzBuchungLoaded are left alone. The notification is raised only on request.
		/// </summary>
		protected internal void SetBilanzBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_bilanzBuchung = value;
			_bilanzBuchungId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("BilanzBuchung");
		}

		protected internal void SetWg_Iab(AfaWirtschaftsgutAfaIab value, bool raisePropertyChanged)
		{
			_wg_Iab = value;
			_wg_IabId = value == null ? 0L : value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Wg_Iab");
		}

		public static bool BaseObjectEquals(AfaIabBuchung x, AfaIabBuchung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Identical instances give true and a single null gives false. Otherwise each property
		/// that is not ignored must match. Amounts compare numerically, the date by ticks, and
		/// references by Id rather than by instance.
		/// </summary>
		public static bool BaseObjectEquals(AfaIabBuchung x, AfaIabBuchung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;

			if (!IsIgnored(ignoreProperty, "IabBuchungsart") && x.IabBuchungsart != y.IabBuchungsart)
				return false;
			if (!IsIgnored(ignoreProperty, "GrundRGM") && x.GrundRGM != y.GrundRGM)
				return false;
			if (!IsIgnored(ignoreProperty, "VbErfassungsnummer") && x.VbErfassungsnummer != y.VbErfassungsnummer)
				return false;
			if (!IsIgnored(ignoreProperty, "VbZeitraumnummer") && x.VbZeitraumnummer != y.VbZeitraumnummer)
				return false;
			if (!IsIgnored(ignoreProperty, "VbBuchungsart") && x.VbBuchungsart != y.VbBuchungsart)
				return false;
			// Comparing Ids lets a booking whose reference is not loaded still match one whose
			// reference is loaded with the same Id.
			if (!IsIgnored(ignoreProperty, "BilanzBuchungId") && x.BilanzBuchungId != y.BilanzBuchungId)
				return false;
			if (!IsIgnored(ignoreProperty, "Buchungsdatum") && x.Buchungsdatum != y.Buchungsdatum)
				return false;
			if (!IsIgnored(ignoreProperty, "BetragBerechnet") && x.BetragBerechnet != y.BetragBerechnet)
				return false;
			if (!IsIgnored(ignoreProperty, "BetragManuell") && x.BetragManuell != y.BetragManuell)
				return false;
			if (!IsIgnored(ignoreProperty, "Text") && x.Text != y.Text)
				return false;
			if (!IsIgnored(ignoreProperty, "Prozentsatz") && x.Prozentsatz != y.Prozentsatz)
				return false;
			if (!IsIgnored(ignoreProperty, "UseManualValue") && x.UseManualValue != y.UseManualValue)
				return false;
			// Folded into the return value: if Wg_IabId is ignored, the result is true at this
			// point.
			return IsIgnored(ignoreProperty, "Wg_IabId") || x.Wg_IabId == y.Wg_IabId;
		}

		private static bool IsIgnored(Predicate<string> ignoreProperty, string propertyName)
		{
			return ignoreProperty != null && ignoreProperty(propertyName);
		}
		#endregion Methods
	}
}
