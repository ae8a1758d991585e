/*
 * Holds the rule set of a recurring series tied to one KalEreignisBase: DayMask and Wochentag flag
 * values, Intervall, Monatsregel, Monatstag, Monat, SerienWoche, SerienTyp, SerienEndeTyp, a start
 * and end date, and AnzahlElemente. The class only stores these values; it does not expand them
 * into dates. Each changing setter marks Changed and raises PropertyChanged. The KalEreignisBase
 * reference is mirrored by KalEreignisBaseId, and the two setters keep object and key consistent.
 * BaseObjectEquals compares all rule fields plus that key.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.VallaliaObject;
using Vallalia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Serializable, so all fields are written out, including the cached KalEreignisBase object and
	/// its Loaded flag.
	/// </summary>
	[System.Serializable]
	public class KalEreignisSerie : Vallalia.BaseObject
	{
		#region members

		private KalEreignisBase _kalEreignisBase;
		/// <summary>
		/// DayMask and Wochentag share the WochentagFlags type but are separate fields, set,
		/// announced and compared independently.
		/// </summary>
		private Vallalia.WochentagFlags _dayMask;
		private int _anzahlElemente;
		private System.DateTime _serienBeginn;
		private System.DateTime _serienEnde;
		private short _intervall;
		private Vallalia.KalSerieMonatsRegel _monatsregel;
		private short _monatstag;
		private Vallalia.KalSerienTyp _serienTyp;
		private Vallalia.WochentagFlags _wochentag;
		private Vallalia.Monate _monat;
		private Vallalia.KalSerienEndeTyp _serienEndeTyp;
		private Vallalia.KalSerienWoche _serienWoche;
		private bool _kalEreignisBaseLoaded;
		/// <summary>
		/// Holds the key when no object is held, and after an Id change has dropped a mismatching
		/// object.
		/// </summary>
		private System.Int64 _kalEreignisBaseId;


		#endregion members

		/// <summary>
		/// Initializes a new instance of class <see cref="KalEreignisSerie"/>.
		/// </summary>
		public KalEreignisSerie()
		{
		}

		#region KalEreignisBase
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.KalEreignisBase KalEreignisBase
		{
			get
			{
				return _kalEreignisBase;
			}
			set
			{
				// Reference comparison: a different instance with the same Id still counts as a
				// change. The field is set before KalEreignisBaseId, so the Id setter sees a
				// matching object and keeps it. A null value gives key 0.
				if (object.ReferenceEquals(_kalEreignisBase, value) == false)
				{
					_kalEreignisBase = value;

					Changed = true;
					KalEreignisBaseId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("KalEreignisBase"));
				}
			}
		}
		#endregion KalEreignisBase

		#region DayMask
		[Vallalia.ComponentModel.Required(true)]
		public virtual Vallalia.WochentagFlags DayMask
		{
			get
			{
				return _dayMask;
			}
			set
			{
				// As with every plain property below, an equal value changes nothing. A real
				// change sets Changed and raises the event named after the property.
				if (_dayMask != value)
				{
					_dayMask = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DayMask"));
				}
			}
		}
		#endregion DayMask

		#region AnzahlElemente
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int AnzahlElemente
		{
			get
			{
				return _anzahlElemente;
			}
			set
			{
				if (_anzahlElemente != value)
				{
					_anzahlElemente = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnzahlElemente"));
				}
			}
		}
		#endregion AnzahlElemente

		#region SerienBeginn
		/// <summary>
		/// The converter and the dd.MM.yyyy format affect only how the value is shown and
		/// converted. The setter still stores and compares the full DateTime, so a different time
		/// of day on the same date counts as a change.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime SerienBeginn
		{
			get
			{
				return _serienBeginn;
			}
			set
			{
				if (_serienBeginn != value)
				{
					_serienBeginn = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SerienBeginn"));
				}
			}
		}
		#endregion SerienBeginn

		#region SerienEnde
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime SerienEnde
		{
			get
			{
				return _serienEnde;
			}
			set
			{
				if (_serienEnde != value)
				{
					_serienEnde = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SerienEnde"));
				}
			}
		}
		#endregion SerienEnde

		#region Intervall
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Intervall
		{
			get
			{
				return _intervall;
			}
			set
			{
				if (_intervall != value)
				{
					_intervall = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Intervall"));
				}
			}
		}
		#endregion Intervall

		#region Monatsregel
		[Vallalia.ComponentModel.Required(true)]
		public virtual Vallalia.KalSerieMonatsRegel Monatsregel
		{
			get
			{
				return _monatsregel;
			}
			set
			{
				if (_monatsregel != value)
				{
					_monatsregel = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Monatsregel"));
				}
			}
		}
		#endregion Monatsregel

		#region Monatstag
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Monatstag
		{
			get
			{
				return _monatstag;
			}
			set
			{
				if (_monatstag != value)
				{
					_monatstag = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Monatstag"));
				}
			}
		}
		#endregion Monatstag

		#region SerienTyp
		[Vallalia.ComponentModel.Required(true)]
		public virtual Vallalia.KalSerienTyp SerienTyp
		{
			get
			{
				return _serienTyp;
			}
			set
			{
				if (_serienTyp != value)
				{
					_serienTyp = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SerienTyp"));
				}
			}
		}
		#endregion SerienTyp

		#region Wochentag
		public virtual Vallalia.WochentagFlags Wochentag
		{
			get
			{
				return _wochentag;
			}
			set
			{
				if (_wochentag != value)
				{
					_wochentag = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Wochentag"));
				}
			}
		}
		#endregion Wochentag

		#region Monat
		public virtual Vallalia.Monate Monat
		{
			get
			{
				return _monat;
			}
			set
			{
				if (_monat != value)
				{
					_monat = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Monat"));
				}
			}
		}
		#endregion Monat

		#region SerienEndeTyp
		public virtual Vallalia.KalSerienEndeTyp SerienEndeTyp
		{
			get
			{
				return _serienEndeTyp;
			}
			set
			{
				if (_serienEndeTyp != value)
				{
					_serienEndeTyp = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SerienEndeTyp"));
				}
			}
		}
		#endregion SerienEndeTyp

		#region SerienWoche
		public virtual Vallalia.KalSerienWoche SerienWoche
		{
			get
			{
				return _serienWoche;
			}
			set
			{
				if (_serienWoche != value)
				{
					_serienWoche = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SerienWoche"));
				}
			}
		}
		#endregion SerienWoche

		#region KalEreignisBaseLoaded
		/// <summary>
		/// Plain flag with no Changed and no event. The KalEreignisBaseId setter clears it when it
		/// drops the held object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KalEreignisBaseLoaded
		{
			get
			{
				return _kalEreignisBaseLoaded;
			}
			set
			{
				_kalEreignisBaseLoaded = value;
			}
		}
		#endregion KalEreignisBaseLoaded

		#region KalEreignisBaseId

		public virtual System.Int64 KalEreignisBaseId
		{
			get
			{
				// Returns the held object's current Id when one is present, otherwise the stored
				// key, which can be 0 for no reference.
				return (this.KalEreignisBase != null ? this.KalEreignisBase.Id : _kalEreignisBaseId);
			}
			set
			{
				// Example: the stored key is 7 and the held object has Id 7, then the key is set
				// to 9. The key becomes 9 and is announced. Setting KalEreignisBase = null
				// re-enters here with 0 and resets the key to 0. The outer call then clears the
				// flag, writes 9 back and announces it again.
				if (_kalEreignisBaseId != value)
				{
					_kalEreignisBaseId = value;
					OnPropertyChanged("KalEreignisBaseId");

					Changed = true;
					if (_kalEreignisBase != null && _kalEreignisBase.Id != value)
					{
						this.KalEreignisBase = null;
						_kalEreignisBaseLoaded = false;
						_kalEreignisBaseId = value;
						OnPropertyChanged("KalEreignisBaseId");
					}
				}
			}
		}

		/// <summary>
		/// Assigns object and key together without setting Changed and without the Id setter's drop
		/// logic. A null value gives key 0, and the "KalEreignisBase" event is raised only on
		/// request.
		/// </summary>
		protected internal void SetKalEreignisBase(Vallalia.Kanzlei.KalEreignisBase value, bool raisePropertyChanged)
		{
			_kalEreignisBase = value;
			if (value == null)
				_kalEreignisBaseId = 0;
			else
				_kalEreignisBaseId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("KalEreignisBase");
		}
		#endregion KalEreignisBaseId

		/// <summary>
		/// Two-argument form: passes true and no ignore predicate to the full overload. `new` hides
		/// the BaseObject version for arguments typed as this class.
		/// </summary>
		new public static bool BaseObjectEquals(Vallalia.Kanzlei.KalEreignisSerie x, Vallalia.Kanzlei.KalEreignisSerie y)
		{
			return KalEreignisSerie.BaseObjectEquals(x, y, true, null);
		}

		new public static bool BaseObjectEquals(Vallalia.Kanzlei.KalEreignisSerie x, Vallalia.Kanzlei.KalEreignisSerie y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// The same instance or two nulls give true; exactly one null gives false.
			if(object.ReferenceEquals(x, y))
				return true;
			if(object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
				return false;
			// All 13 checks must pass or be skipped by ignoreProperty to reach return true. The
			// reference is compared by KalEreignisBaseId, so two series pointing at different
			// objects with the same Id are equal on that field.
			if((ignoreProperty != null && ignoreProperty("KalEreignisBaseId")) || x.KalEreignisBaseId == y.KalEreignisBaseId)
			if((ignoreProperty != null && ignoreProperty("DayMask")) || x.DayMask == y.DayMask)
			if((ignoreProperty != null && ignoreProperty("AnzahlElemente")) || x.AnzahlElemente == y.AnzahlElemente)
			if((ignoreProperty != null && ignoreProperty("SerienBeginn")) || x.SerienBeginn == y.SerienBeginn)
			if((ignoreProperty != null && ignoreProperty("SerienEnde")) || x.SerienEnde == y.SerienEnde)
			if((ignoreProperty != null && ignoreProperty("Intervall")) || x.Intervall == y.Intervall)
			if((ignoreProperty != null && ignoreProperty("Monatsregel")) || x.Monatsregel == y.Monatsregel)
			if((ignoreProperty != null && ignoreProperty("Monatstag")) || x.Monatstag == y.Monatstag)
			if((ignoreProperty != null && ignoreProperty("SerienTyp")) || x.SerienTyp == y.SerienTyp)
			if((ignoreProperty != null && ignoreProperty("Wochentag")) || x.Wochentag == y.Wochentag)
			if((ignoreProperty != null && ignoreProperty("Monat")) || x.Monat == y.Monat)
			if((ignoreProperty != null && ignoreProperty("SerienEndeTyp")) || x.SerienEndeTyp == y.SerienEndeTyp)
			if((ignoreProperty != null && ignoreProperty("SerienWoche")) || x.SerienWoche == y.SerienWoche)
				return true;
			// Reached once any compared field differs and is not ignored.
			return false;
		}
	}

}
