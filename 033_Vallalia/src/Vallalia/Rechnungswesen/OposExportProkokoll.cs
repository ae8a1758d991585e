/*
 * Holds a set of OPOS export values: an optional Mandant, a nullable Von date and a required Bis
 * date, an Exporttyp code, an optional Gegenkonto, Kreditoren and Debitoren switches, an
 * ExportPfad, a SaveToMandant switch and free-text Details. Every setter stores only a changed
 * value, sets Changed and raises PropertyChanged under its own name. Mandant and Gegenkonto are
 * kept as a reference plus a long Id, synchronised in both directions, with Set methods that
 * bypass Changed. BaseObjectEquals compares all ten properties and uses the Ids for the two links.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.ApplicationServices;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
	public class OposExportProkokoll
		: BaseObject
	{

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the OposExportProkokoll class.
		/// </summary>
		public OposExportProkokoll()
		{
		}
		#endregion
		#region Properties
		private DrariRia.Mandant _mandant;
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					this.Changed = true;
					this.MandantId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}
		/// <summary>
		/// Von can be null, while Bis is a non-nullable DateTime that starts out as
		/// DateTime.MinValue.
		/// </summary>
		private System.Nullable<DateTime> _von;
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual System.Nullable<DateTime> Von
		{
			get { return _von; }
			set
			{
				// Nullable.Equals treats two nulls as equal and a null against any date as
				// different, so clearing an already null Von raises nothing.
				if (!Nullable.Equals(_von, value))
				{
					_von = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Von"));
				}
			}
		}
		private DateTime _bis;
		[Required(true)]
		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Bis
		{
			get { return _bis; }
			set
			{
				if (!_bis.Equals(value))
				{
					_bis = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bis"));
				}
			}
		}
		/// <summary>
		/// A short code that is not range-checked here; the setter accepts any short.
		/// </summary>
		private short _exporttyp;
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual short Exporttyp
		{
			get { return _exporttyp; }
			set
			{
				if (!_exporttyp.Equals(value))
				{
					_exporttyp = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Exporttyp"));
				}
			}
		}
		private Konto _gegenkonto;
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual Konto Gegenkonto
		{
			get { return _gegenkonto; }
			set
			{
				if (_gegenkonto != value)
				{
					_gegenkonto = value;
					this.Changed = true;
					this.GegenkontoId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Gegenkonto"));
				}
			}
		}
		private bool _kreditoren;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Kreditoren
		{
			get { return _kreditoren; }
			set
			{
				if (!_kreditoren.Equals(value))
				{
					_kreditoren = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kreditoren"));
				}
			}
		}
		private bool _debitoren;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Debitoren
		{
			get { return _debitoren; }
			set
			{
				if (!_debitoren.Equals(value))
				{
					_debitoren = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Debitoren"));
				}
			}
		}
		private string _exportPfad;
		public virtual string ExportPfad
		{
			get { return _exportPfad; }
			set
			{
				// Strings compare by value, ordinally, so null and an empty path differ, and
				// switching between them marks the object changed.
				if (_exportPfad != value)
				{
					_exportPfad = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ExportPfad"));
				}
			}
		}
		private bool _saveToMandant;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool SaveToMandant
		{
			get { return _saveToMandant; }
			set
			{
				if (!_saveToMandant.Equals(value))
				{
					_saveToMandant = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SaveToMandant"));
				}
			}
		}
		private string _details;
		public virtual string Details
		{
			get { return _details; }
			set
			{
				if (_details != value)
				{
					_details = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Details"));
				}
			}
		}
		private bool _mandantLoaded;
		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		private long _mandantId;
		public virtual long MandantId
		{
			// Prefers the loaded Mandant's Id; _mandantId is only returned when no Mandant is set.
			get { return (Mandant == null) ? _mandantId : Mandant.Id; }
			set
			{
				if (_mandantId == value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;
				// Example: with a Mandant of Id 12 loaded, setting MandantId to 40 nulls Mandant,
				// which drives MandantId to 0 through the nested call. _mandantId is then put back
				// to 40 and MandantLoaded is cleared, so the getter returns 40 until a Mandant is
				// assigned again.
				if (_mandant != null)
					if (_mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
			}
		}
		/// <summary>
		/// Direct assignment for the link: no Changed flag, no MandantId event, and MandantLoaded
		/// is left untouched.
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}

		private bool _gegenkontoLoaded;
		[Browsable(false)]
		public bool GegenkontoLoaded
		{
			get { return _gegenkontoLoaded; }
			set { _gegenkontoLoaded = value; }
		}
		private long _gegenkontoId;
		public virtual long GegenkontoId
		{
			get { return (Gegenkonto == null) ? _gegenkontoId : Gegenkonto.Id; }
			set
			{
				if (_gegenkontoId == value) return;
				_gegenkontoId = value;
				OnPropertyChanged("GegenkontoId");
				Changed = true;
				// Same reconciliation as MandantId: a loaded Gegenkonto with a different Id is
				// dropped, and the 0 written by the nested call is overwritten with the requested
				// Id.
				if (_gegenkonto != null)
					if (_gegenkonto.Id != value)
					{
						Gegenkonto = null;
						_gegenkontoLoaded = false;
						_gegenkontoId = value;
						OnPropertyChanged("GegenkontoId");
					}
			}
		}
		protected internal void SetGegenkonto(Konto value, bool raisePropertyChanged)
		{
			_gegenkonto = value;
			if (value == null)
				_gegenkontoId = 0;
			else
				_gegenkontoId = value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Gegenkonto");
		}
		#endregion
		#region Equals

		public static bool BaseObjectEquals(OposExportProkokoll x, OposExportProkokoll y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(OposExportProkokoll x, OposExportProkokoll y,
			bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Short-circuits on reference identity and on a single null argument. After that, the
			// first differing property that is not ignored decides the result, in the order
			// listed.
			if (ReferenceEquals(x, y)) return true;

			if (x == null || y == null) return false;

			if ((ignoreProperty == null || !ignoreProperty.Invoke("MandantId")) && !(x.MandantId == y.MandantId)) return false;
			// Von goes through Nullable.Equals, so two null dates count as equal.
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Von")) && !(Nullable.Equals(x.Von,y.Von))) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Bis")) && !(x.Bis == y.Bis)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Exporttyp")) && !(x.Exporttyp == y.Exporttyp)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("GegenkontoId")) && !(x.GegenkontoId == y.GegenkontoId)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Kreditoren")) && !(x.Kreditoren == y.Kreditoren)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Debitoren")) && !(x.Debitoren == y.Debitoren)) return false;
			// String == compares contents ordinally, so case matters.
			if ((ignoreProperty == null || !ignoreProperty.Invoke("ExportPfad")) && !(x.ExportPfad == y.ExportPfad)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("SaveToMandant")) && !(x.SaveToMandant == y.SaveToMandant)) return false;
			if ((ignoreProperty == null || !ignoreProperty.Invoke("Details")) && !(x.Details == y.Details)) return false;
			return true;
		}
		#endregion
	}
}
