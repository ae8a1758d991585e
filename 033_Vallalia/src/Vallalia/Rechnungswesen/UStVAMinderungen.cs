/*
 * Holds one entry tied to a BuchungBilanzBase booking, with a MinderungFuer value, a Kennziffer, a
 * Zeitraum, a Veranlagungsjahr and an optional StornoBuchung of the same booking type. Buchung and
 * StornoBuchung are each kept as a reference plus a long Id, which their setters keep in step, and
 * Set methods install a reference without marking the object changed. BaseObjectEquals compares
 * the six values and uses the Ids for the two booking links.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.ApplicationServices;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
	public class UStVAMinderungen
		: BaseObject
	{

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the UStVAMinderungen class.
		/// </summary>
		public UStVAMinderungen()
		{
		}
		#endregion
		#region Properties
		private BuchungBilanzBase _buchung;
		[Required(true)]
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual BuchungBilanzBase Buchung
		{
			get { return _buchung; }
			set
			{
				if (_buchung != value)
				{
					_buchung = value;
					this.Changed = true;
					this.BuchungId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Buchung"));
				}
			}
		}
		/// <summary>
		/// MinderungFuer has no Id field or Set method; its setter compares with != and stores the
		/// value as given.
		/// </summary>
		private UStVAMinderungKonten _minderungFuer;
		[Required(true)]
		public virtual UStVAMinderungKonten MinderungFuer
		{
			get { return _minderungFuer; }
			set
			{
				if (_minderungFuer != value)
				{
					_minderungFuer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("MinderungFuer"));
				}
			}
		}
		/// <summary>
		/// Kennziffer, Zeitraum and Veranlagungsjahr are plain ints with no range check here; 0 is
		/// their unset value.
		/// </summary>
		private int _kennziffer;
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Kennziffer
		{
			get { return _kennziffer; }
			set
			{
				if (!_kennziffer.Equals(value))
				{
					_kennziffer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kennziffer"));
				}
			}
		}
		private int _zeitraum;
		[DisplayFormat("0.")]
		public virtual int Zeitraum
		{
			get { return _zeitraum; }
			set
			{
				if (!_zeitraum.Equals(value))
				{
					_zeitraum = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Zeitraum"));
				}
			}
		}
		private int _veranlagungsjahr;
		[DisplayFormat("0.")]
		public virtual int Veranlagungsjahr
		{
			get { return _veranlagungsjahr; }
			set
			{
				if (!_veranlagungsjahr.Equals(value))
				{
					_veranlagungsjahr = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Veranlagungsjahr"));
				}
			}
		}
		/// <summary>
		/// Unlike Buchung, the storno link is not marked Required, and its deletion action is
		/// SetNull.
		/// </summary>
		private BuchungBilanzBase _stornoBuchung;
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		public virtual BuchungBilanzBase StornoBuchung
		{
			get { return _stornoBuchung; }
			set
			{
				if (_stornoBuchung != value)
				{
					_stornoBuchung = value;
					this.Changed = true;
					this.StornoBuchungId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("StornoBuchung"));
				}
			}
		}
		private bool _buchungLoaded;
		[Browsable(false)]
		public bool BuchungLoaded
		{
			get { return _buchungLoaded; }
			set { _buchungLoaded = value; }
		}
		private long _buchungId;
		public virtual long BuchungId
		{
			// Reads the Id from the loaded booking if there is one, so it tracks that object's
			// current Id.
			get { return (Buchung == null) ? _buchungId : Buchung.Id; }
			set
			{
				if (_buchungId == value) return;
				_buchungId = value;
				OnPropertyChanged("BuchungId");
				Changed = true;
				// Example: with a Buchung of Id 9 loaded, setting BuchungId to 9 again returns
				// early. Setting it to 11 nulls the booking, whose setter writes 0 into
				// _buchungId, and the code then stores 11 again and clears BuchungLoaded.
				if (_buchung != null)
					if (_buchung.Id != value)
					{
						Buchung = null;
						_buchungLoaded = false;
						_buchungId = value;
						OnPropertyChanged("BuchungId");
					}
			}
		}
		/// <summary>
		/// Assigns the booking and Id without setting Changed, without the BuchungId event and
		/// without changing BuchungLoaded.
		/// </summary>
		protected internal void SetBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_buchung = value;
			if (value == null)
				_buchungId = 0;
			else
				_buchungId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Buchung");
		}

		private bool _stornoBuchungLoaded;
		[Browsable(false)]
		public bool StornoBuchungLoaded
		{
			get { return _stornoBuchungLoaded; }
			set { _stornoBuchungLoaded = value; }
		}
		private long _stornoBuchungId;
		public virtual long StornoBuchungId
		{
			get { return (StornoBuchung == null) ? _stornoBuchungId : StornoBuchung.Id; }
			set
			{
				if (_stornoBuchungId == value) return;
				_stornoBuchungId = value;
				OnPropertyChanged("StornoBuchungId");
				Changed = true;
				// Same pattern for the storno link: only a loaded StornoBuchung whose Id differs
				// from the new value is discarded.
				if (_stornoBuchung != null)
					if (_stornoBuchung.Id != value)
					{
						StornoBuchung = null;
						_stornoBuchungLoaded = false;
						_stornoBuchungId = value;
						OnPropertyChanged("StornoBuchungId");
					}
			}
		}
		protected internal void SetStornoBuchung(BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_stornoBuchung = value;
			if (value == null)
				_stornoBuchungId = 0;
			else
				_stornoBuchungId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("StornoBuchung");
		}
		#endregion
		#region Equals

		public static bool BaseObjectEquals(UStVAMinderungen x, UStVAMinderungen y)
		{
			// Passes true and no predicate, so all six properties are compared.
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(UStVAMinderungen x, UStVAMinderungen y,
			bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Equal references give true and one null side gives false. Otherwise each property
			// not excluded by ignoreProperty must match, with the links compared by Id.
			if (ReferenceEquals(x, y)) return true;

			if (x == null || y == null) return false;

			if ((ignoreProperty == null || !ignoreProperty.Invoke("BuchungId")) && !(x.BuchungId == y.BuchungId)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("MinderungFuer")) && !(x.MinderungFuer == y.MinderungFuer)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Kennziffer")) && !(x.Kennziffer == y.Kennziffer)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Zeitraum")) && !(x.Zeitraum == y.Zeitraum)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Veranlagungsjahr")) && !(x.Veranlagungsjahr == y.Veranlagungsjahr)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("StornoBuchungId")) && !(x.StornoBuchungId == y.StornoBuchungId)) return false;
			return true;
		}
		#endregion
	}
}
