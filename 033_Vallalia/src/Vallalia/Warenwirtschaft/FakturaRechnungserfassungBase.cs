/*
 * Links one invoice record (Rechnung) to a booking record (Erfassung) and an optional protocol
 * document (Protokoll). Each reference is kept as an object plus a long id, synced the same way as
 * in FakturaRechnungsBase: assigning an object writes its Id, and assigning a differing id drops
 * the held object and resets its Loaded flag. Real changes set Changed and raise PropertyChanged,
 * while the SetX methods fill a pair without Changed. BaseObjectEquals compares the three ids.
 */
namespace Vallalia.Warenwirtschaft
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;


	/// <summary>
	/// Faktura Rechnungserfassung
	/// </summary>
	[Serializable]
	[DisplayName("Rechnungserfassung")]
	public class FakturaRechnungserfassungBase : BaseObject
	{
		/// <summary>
		/// Holds the FakturaRechnungsBase record itself, so RechnungId follows that record's Id
		/// once assigned.
		/// </summary>
		private FakturaRechnungsBase _rechnung;
		private Vallalia.Rechnungswesen.BuchungBilanzBase _erfassung;
		private Vallalia.Kanzlei.DokBase _protokoll;

		public FakturaRechnungserfassungBase()
		{ }

		#region Attributes

		/// <summary>
		/// Rechnung and Erfassung are both marked RequiredAttribute(true); Protokoll is not, so its
		/// id stays 0 while unset.
		/// </summary>
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual FakturaRechnungsBase Rechnung
		{
            get { return _rechnung; }
            set
            {
                if (_rechnung != value)
                {
                    _rechnung = value; Changed = true;
                    // The field is written before RechnungId because RechnungId drops a held
                    // object whose Id differs; assigning null writes 0.
                    RechnungId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnung"));
                }
            }
        }

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.BuchungBilanzBase Erfassung
		{
            get { return _erfassung; }
            set
            {
                if (_erfassung != value)
                {
                    _erfassung = value; Changed = true;
                    ErfassungId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Erfassung"));
                }
            }
        }

		[FullDisplayName("Faktura Buchungsprotokoll")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Protokoll
		{
            get { return _protokoll; }
            set
            {
                if (_protokoll != value)
                {
                    _protokoll = value; Changed = true;
                    ProtokollId= value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Protokoll"));
                }
            }
        }


		private bool _rechnungLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool RechnungLoaded
		{
			get { return _rechnungLoaded;  }
			set { _rechnungLoaded = value; }
		}

		private long _rechnungId;
		public virtual long RechnungId
		{
			// While an object is held, its Id is returned instead of _rechnungId.
			get { return (this.Rechnung == null) ? _rechnungId : this.Rechnung.Id; }

			set
			{
				if (_rechnungId != value)
				{
					_rechnungId = value;
					OnPropertyChanged("RechnungId");
					this.Changed = true;

					// Clearing through Rechnung = null resets _rechnungId to 0 via the Rechnung
					// setter, so the id is written and raised again afterwards. Example: holding
					// Id 3 and assigning 5 leaves Rechnung null, RechnungId 5, RechnungLoaded
					// false.
					if (_rechnung != null && _rechnung.Id != value)
					{
						Rechnung = null;
						_rechnungLoaded = false;
						_rechnungId = value;
						OnPropertyChanged("RechnungId");
					}
				}
			}
		}

		/// <summary>
		/// Sets object and id together without Changed or a RechnungId notification; null gives id
		/// 0.
		/// </summary>
		protected internal void SetRechnung(FakturaRechnungsBase value, bool raisePropertyChanged)
		{
			_rechnung = value;
			if (value == null) _rechnungId = 0; else _rechnungId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Rechnung");
		}

		private bool _erfassungLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool ErfassungLoaded
		{
			get { return _erfassungLoaded;  }
			set { _erfassungLoaded = value; }
		}

		private long _erfassungId;
		public virtual long ErfassungId
		{
			get { return (this.Erfassung == null) ? _erfassungId : this.Erfassung.Id; }

			set
			{
				if (_erfassungId != value)
				{
					_erfassungId = value;
					OnPropertyChanged("ErfassungId");
					this.Changed = true;

					// Same drop-and-restore as RechnungId, for the held Erfassung.
					if (_erfassung != null && _erfassung.Id != value)
					{
						Erfassung = null;
						_erfassungLoaded = false;
						_erfassungId = value;
						OnPropertyChanged("ErfassungId");
					}
				}
			}
		}

		protected internal void SetErfassung(Vallalia.Rechnungswesen.BuchungBilanzBase value, bool raisePropertyChanged)
		{
			_erfassung = value;
			if (value == null) _erfassungId = 0; else _erfassungId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Erfassung");
		}

		private bool _protokollLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool ProtokollLoaded
		{
			get { return _protokollLoaded;  }
			set { _protokollLoaded = value; }
		}

		private long _protokollId;
		public virtual long ProtokollId
		{
			get { return (this.Protokoll == null) ? _protokollId : this.Protokoll.Id; }

			set
			{
				if (_protokollId != value)
				{
					_protokollId = value;
					OnPropertyChanged("ProtokollId");
					this.Changed = true;

					if (_protokoll != null && _protokoll.Id != value)
					{
						Protokoll = null;
						_protokollLoaded = false;
						_protokollId = value;
						OnPropertyChanged("ProtokollId");
					}
				}
			}
		}

		/// <summary>
		/// Direct fill of Protokoll without Changed; only the Protokoll notification is optional.
		/// </summary>
		protected internal void SetProtokoll(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			_protokoll = value;
			if (value == null) _protokollId = 0; else _protokollId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Protokoll");
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Compares all three ids with no property ignored.
		/// </summary>
		public static bool BaseObjectEquals(FakturaRechnungserfassungBase x, FakturaRechnungserfassungBase y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(FakturaRechnungserfassungBase x, FakturaRechnungserfassungBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
					// Only ids are compared, so records pointing at the same objects by id are
					// equal even if only one has the objects loaded; ignoreProperty can skip any
					// of the three names.
					if ((ignoreProperty != null && ignoreProperty("RechnungId")) || x.RechnungId == y.RechnungId)
					{
					if ((ignoreProperty != null && ignoreProperty("ErfassungId")) || x.ErfassungId == y.ErfassungId)
					{
					if ((ignoreProperty != null && ignoreProperty("ProtokollId")) || x.ProtokollId == y.ProtokollId)
					{
					return true;
					}
					}
					}
			// Reached as soon as any non-ignored id differs.
			return false;
		}

		#endregion
		}
		}
