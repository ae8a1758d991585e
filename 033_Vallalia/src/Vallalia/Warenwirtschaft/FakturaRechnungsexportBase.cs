/*
 * Holds one export record of an invoice: the invoice it belongs to, the export kind, a timestamp,
 * a protocol document, an optional export file and an optional Dxso reference. Each reference is
 * kept twice, as a loaded object and as a long Id. The object setter copies its Id into the Id
 * property, and assigning a different Id drops a loaded object whose Id no longer matches. Setters
 * set Changed and raise PropertyChanged only on a real change, and BaseObjectEquals compares
 * records by value, using Ids instead of referenced objects.
 */
namespace Vallalia.Warenwirtschaft
{
	using System;
	using System.ComponentModel;
	
	using Vallalia;
	using Vallalia.ComponentModel;
	using Vallalia.Data;
	using Vallalia.AddIn;
	using Vallalia.Security;
	using Vallalia.Security.AddIn;

	[Serializable]
	public class FakturaRechnungsexportBase : Vallalia.BaseObject
	{
		/// <summary>
		/// Loaded invoice; it may be null while _rechnungId still holds a key, in which case
		/// RechnungId reports that key.
		/// </summary>
		private FakturaRechnungsBase _rechnung;
		private FakturaExportart _art;
		private System.DateTime _datum;
		private Vallalia.Kanzlei.DokBase _protokoll;
		private Vallalia.Kanzlei.DokBase _datei;
		private Vallalia.Web.Dxso _dxso;
		/// <summary>
		/// References start null, Ids start at 0 and Datum at default(DateTime).
		/// </summary>
		public FakturaRechnungsexportBase()
		{
		}

		#region Properties

		[System.ComponentModel.DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual FakturaRechnungsBase Rechnung
		{
			get { return _rechnung; }
			set
			{
				// Assigning the same reference again leaves Changed alone and raises no event.
				if (_rechnung != value)
				{
					_rechnung = value;
					Changed = true;
					// Goes through the RechnungId setter, not the field, so RechnungId raises its
					// own event; because _rechnung already holds the new object, the mismatch
					// branch there is skipped. Null becomes Id 0, and an object whose Id equals
					// the stored key makes that setter return early without a RechnungId event.
					this.RechnungId = value != null ? value.Id : 0;
					// Raised after the Id is updated, so a listener reacting to Rechnung already
					// reads the matching RechnungId.
					this.OnPropertyChanged(new PropertyChangedEventArgs("Rechnung"));	
				}
			}
		}

		[Required(true)]
		public virtual FakturaExportart Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		[Required(true)]
		public virtual System.DateTime Datum
		{
			get { return _datum; }
			set
			{
				// DateTime inequality compares ticks only, so a value differing just in Kind
				// counts as unchanged and is not stored.
				if (_datum != value)
				{
					_datum = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
				}
			}
		}

		/// <summary>
		/// Required, with Cascade on both delete attributes, whereas Datei and Dxso are optional
		/// and use SetNull when the referred object is deleted.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[FullDisplayName("Faktura Exportprotokoll")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual Vallalia.Kanzlei.DokBase Protokoll
		{
			get { return _protokoll; }
			set
			{
				if (_protokoll != value)
				{
					_protokoll = value;
					Changed = true;
					this.ProtokollId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Protokoll"));	
				}
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[FullDisplayName("Faktura Exportdatei")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual Vallalia.Kanzlei.DokBase Datei
		{
			get { return _datei; }
			set
			{
				if (_datei != value)
				{
					_datei = value;
					Changed = true;
					this.DateiId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Datei"));	
				}
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual Vallalia.Web.Dxso Dxso
		{
			get { return _dxso; }
			set
			{
				if (_dxso != value)
				{
					_dxso = value;
					Changed = true;
					this.DxsoId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Dxso"));	
				}
			}
		}
        #region Rechnung

		/// <summary>
		/// Neither the Rechnung setter nor SetRechnung touches this flag; only the RechnungId
		/// setter clears it, when it discards a loaded invoice whose Id no longer matches.
		/// </summary>
		private bool _rechnungLoaded;

		[Browsable(false)]
		public bool RechnungLoaded
		{
			get { return _rechnungLoaded; }
			set { _rechnungLoaded = value; }
		}

		private long _rechnungId;

		public virtual long RechnungId
		{
			// An attached invoice's own Id takes precedence over the stored key, so an Id the
			// invoice receives later is reported without changing _rechnungId.
			get { return Rechnung != null ? Rechnung.Id : _rechnungId; }
			set
			{
					// An equal Id means no event, no Changed and the loaded invoice is kept.
					if (_rechnungId == value)
					{
						return;
					}
					_rechnungId = value;
					this.OnPropertyChanged("RechnungId");
					Changed = true;
					
					// Example: an invoice with Id 5 is loaded and RechnungId is set to 7. The
					// field becomes 7, then Rechnung = null runs its setter, which sets RechnungId
					// to 0 and raises Rechnung; the lines below clear the flag and restore 7.
					// Listeners see RechnungId raised three times, reading 7, 0, 7.
					if (_rechnung != null && _rechnung.Id != value)
					{
						this.Rechnung = null;
						this.RechnungLoaded = false;
						// Needed because the nested Rechnung = null call has just reset the field
						// to 0.
						_rechnungId = value;
						this.OnPropertyChanged("RechnungId");
					}
			}
		}

		/// <summary>
		/// Set the referred FakturaRechnungsBase.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetRechnung(FakturaRechnungsBase value, bool raisePropertyChanged)
		{
			// Sets object and key together but does not set Changed, raises no RechnungId event
			// and leaves RechnungLoaded as it was; only the Rechnung event is optional.
			_rechnung = value;
			if (value == null)
			{
				_rechnungId = 0;
			}
			else
			{
				_rechnungId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Rechnung");
			}
		}
		#endregion
        #region Protokoll

		private bool _protokollLoaded;

		[Browsable(false)]
		public bool ProtokollLoaded
		{
			get { return _protokollLoaded; }
			set { _protokollLoaded = value; }
		}

		private long _protokollId;

		public virtual long ProtokollId
		{
			// As for Rechnung, the attached document's Id wins over the stored key.
			get { return Protokoll != null ? Protokoll.Id : _protokollId; }
			set
			{
					if (_protokollId == value)
					{
						return;
					}
					_protokollId = value;
					this.OnPropertyChanged("ProtokollId");
					Changed = true;
					
					if (_protokoll != null && _protokoll.Id != value)
					{
						// Unlike SetProtokoll(null, false), clearing through the property also
						// sets Changed and raises Protokoll.
						this.Protokoll = null;
						this.ProtokollLoaded = false;
						_protokollId = value;
						this.OnPropertyChanged("ProtokollId");
					}
			}
		}

		/// <summary>
		/// Set the referred Vallalia.Kanzlei.DokBase.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetProtokoll(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			// A null document stores key 0, the same value the Protokoll setter writes for null.
			_protokoll = value;
			if (value == null)
			{
				_protokollId = 0;
			}
			else
			{
				_protokollId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Protokoll");
			}
		}
		#endregion
        #region Datei

		private bool _dateiLoaded;

		[Browsable(false)]
		public bool DateiLoaded
		{
			get { return _dateiLoaded; }
			set { _dateiLoaded = value; }
		}

		private long _dateiId;

		public virtual long DateiId
		{
			// With no file attached this returns the stored key, which is 0 unless an Id was set
			// directly or by SetDatei.
			get { return Datei != null ? Datei.Id : _dateiId; }
			set
			{
					if (_dateiId == value)
					{
						return;
					}
					_dateiId = value;
					this.OnPropertyChanged("DateiId");
					Changed = true;
					
					if (_datei != null && _datei.Id != value)
					{
						this.Datei = null;
						this.DateiLoaded = false;
						_dateiId = value;
						this.OnPropertyChanged("DateiId");
					}
			}
		}

		/// <summary>
		/// Set the referred Vallalia.Kanzlei.DokBase.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetDatei(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			// Only the field pair changes here; DateiLoaded keeps its current value.
			_datei = value;
			if (value == null)
			{
				_dateiId = 0;
			}
			else
			{
				_dateiId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Datei");
			}
		}
		#endregion
        #region Dxso

		private bool _dxsoLoaded;

		[Browsable(false)]
		public bool DxsoLoaded
		{
			get { return _dxsoLoaded; }
			set { _dxsoLoaded = value; }
		}

		private long _dxsoId;

		public virtual long DxsoId
		{
			get { return Dxso != null ? Dxso.Id : _dxsoId; }
			set
			{
					if (_dxsoId == value)
					{
						return;
					}
					_dxsoId = value;
					this.OnPropertyChanged("DxsoId");
					Changed = true;
					
					// Only a loaded Dxso with a different Id is dropped; with none loaded the new
					// key is simply stored.
					if (_dxso != null && _dxso.Id != value)
					{
						this.Dxso = null;
						this.DxsoLoaded = false;
						_dxsoId = value;
						this.OnPropertyChanged("DxsoId");
					}
			}
		}

		/// <summary>
		/// Set the referred Vallalia.Web.Dxso.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetDxso(Vallalia.Web.Dxso value, bool raisePropertyChanged)
		{
			// Passing false raises no event at all, since the key field is written directly.
			_dxso = value;
			if (value == null)
			{
				_dxsoId = 0;
			}
			else
			{
				_dxsoId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Dxso");
			}
		}
		#endregion

		#endregion

		#region BaseObjectEquals
		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="FakturaRechnungsexportBase"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(FakturaRechnungsexportBase x, FakturaRechnungsexportBase y)
		{
			// Passes true and null, so every property is compared.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="FakturaRechnungsexportBase"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If <c>true</c>, <c>null</c> and empty arrays are treated as equal.</param>
		/// <param name="ignoreProperty">Selects the properties to ignore; <c>null</c>, to check all properties.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(FakturaRechnungsexportBase x, FakturaRechnungsexportBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Also covers both arguments being null, which count as equal.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			// Exactly one null argument makes the records unequal.
			if (x == null || y == null)
			{
				return false;
			}
			// A term is skipped when ignoreProperty returns true for its name; && stops at the
			// first mismatch, so later names are not passed to the predicate. Ids are read through
			// their getters, so attached objects are compared by Id. Example: two exports with
			// invoice Id 5 and different Datum are equal only if ignoreProperty("Datum") returns
			// true.
			return ((ignoreProperty != null && ignoreProperty("RechnungId")) || x.RechnungId == y.RechnungId) && ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art) && ((ignoreProperty != null && ignoreProperty("Datum")) || x.Datum == y.Datum) && ((ignoreProperty != null && ignoreProperty("ProtokollId")) || x.ProtokollId == y.ProtokollId) && ((ignoreProperty != null && ignoreProperty("DateiId")) || x.DateiId == y.DateiId) && ((ignoreProperty != null && ignoreProperty("DxsoId")) || x.DxsoId == y.DxsoId);
		
		}
		#endregion
	}
}
