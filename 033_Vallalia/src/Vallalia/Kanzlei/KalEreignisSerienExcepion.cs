/*
 * Records one deviation from a series: the KalEreignisSerie it belongs to, the ExceptionDate it
 * concerns, and an ErsetzenderTermin of type KalEreignisBase. Both references are stored as object
 * plus Int64 key. Setting an object writes its key through the Id property, and setting a key that
 * disagrees with the held object drops that object. Changed and PropertyChanged follow every real
 * change made through the public setters. BaseObjectEquals compares the two keys and the date.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.VallaliaObject;
using Vallalia;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Abweichung von einer regulären Serie wegen Verlegung des Tags
	/// </summary>
	[System.Serializable]
	public class KalEreignisSerienExcepion : Vallalia.BaseObject
	{
		#region members

		/// <summary>
		/// Each reference has a held object, a Loaded flag and a key. The key survives when the
		/// object is dropped or not yet loaded.
		/// </summary>
		private KalEreignisSerie _serie;
		private System.DateTime _exceptionDate;
		private KalEreignisBase _ersetzenderTermin;
		private bool _serieLoaded;
		private System.Int64 _serieId;
		private bool _ersetzenderTerminLoaded;
		private System.Int64 _ersetzenderTerminId;


		#endregion members

		/// <summary>
		/// Initializes a new instance of class <see cref="KalEreignisSerienExcepion"/>.
		/// </summary>
		public KalEreignisSerienExcepion()
		{
		}

		#region Serie
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.KalEreignisSerie Serie
		{
			get
			{
				return _serie;
			}
			set
			{
				// Reference comparison, field first and then SerieId. This order lets the Id
				// setter find a matching object and keep it; a null value gives key 0.
				if (object.ReferenceEquals(_serie, value) == false)
				{
					_serie = value;

					Changed = true;
					SerieId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("Serie"));
				}
			}
		}
		#endregion Serie

		#region ExceptionDate
		[Vallalia.ComponentModel.Required(true)]
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime ExceptionDate
		{
			get
			{
				return _exceptionDate;
			}
			set
			{
				// Compares the full DateTime, including the time of day, even though the display
				// format shows only the date.
				if (_exceptionDate != value)
				{
					_exceptionDate = value;

					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExceptionDate"));
				}
			}
		}
		#endregion ExceptionDate

		#region ErsetzenderTermin
		/// <summary>
		/// Unlike Serie, this reference carries both an OnReferredDeleted and an OnReferrerDeleted
		/// attribute, each with Cascade.
		/// </summary>
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.KalEreignisBase ErsetzenderTermin
		{
			get
			{
				return _ersetzenderTermin;
			}
			set
			{
				if (object.ReferenceEquals(_ersetzenderTermin, value) == false)
				{
					_ersetzenderTermin = value;

					Changed = true;
					ErsetzenderTerminId = (value != null ? value.Id : 0);
					OnPropertyChanged(new PropertyChangedEventArgs("ErsetzenderTermin"));
				}
			}
		}
		#endregion ErsetzenderTermin

		#region SerieLoaded
		[System.ComponentModel.Browsable(false)]
		public bool SerieLoaded
		{
			get
			{
				return _serieLoaded;
			}
			set
			{
				_serieLoaded = value;
			}
		}
		#endregion SerieLoaded

		#region SerieId

		public virtual System.Int64 SerieId
		{
			get
			{
				// The held object's current Id wins over the stored key; without an object the
				// stored key is returned.
				return (Serie != null ? Serie.Id : _serieId);
			}
			set
			{
				// When the new key disagrees with the held object, Serie = null re-enters here
				// with 0. The stored key is then written back to the requested value, so the key
				// survives while the object and the Loaded flag are cleared.
				if (_serieId != value)
				{
					_serieId = value;
					OnPropertyChanged("SerieId");

					Changed = true;
					if (_serie != null && _serie.Id != value)
					{
						Serie = null;
						_serieLoaded = false;
						_serieId = value;
						OnPropertyChanged("SerieId");
					}
				}
			}
		}

		/// <summary>
		/// Stores object and key without setting Changed and without the drop logic. A null value
		/// gives key 0, and "Serie" is raised only on request.
		/// </summary>
		protected internal void SetSerie(Vallalia.Kanzlei.KalEreignisSerie value, bool raisePropertyChanged)
		{
			_serie = value;
			if (value == null)
				_serieId = 0;
			else
				_serieId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Serie");
		}
		#endregion SerieId

		#region ErsetzenderTerminLoaded
		[System.ComponentModel.Browsable(false)]
		public bool ErsetzenderTerminLoaded
		{
			get
			{
				return _ersetzenderTerminLoaded;
			}
			set
			{
				_ersetzenderTerminLoaded = value;
			}
		}
		#endregion ErsetzenderTerminLoaded

		#region ErsetzenderTerminId

		public virtual System.Int64 ErsetzenderTerminId
		{
			get
			{
				return (ErsetzenderTermin != null ? ErsetzenderTermin.Id : _ersetzenderTerminId);
			}
			set
			{
				if (_ersetzenderTerminId != value)
				{
					_ersetzenderTerminId = value;
					OnPropertyChanged("ErsetzenderTerminId");

					Changed = true;
					// Same drop-and-restore sequence as SerieId. The nested ErsetzenderTermin =
					// null resets the key to 0 before it is rewritten.
					if (_ersetzenderTermin != null && _ersetzenderTermin.Id != value)
					{
						ErsetzenderTermin = null;
						_ersetzenderTerminLoaded = false;
						_ersetzenderTerminId = value;
						OnPropertyChanged("ErsetzenderTerminId");
					}
				}
			}
		}

		/// <summary>
		/// Like SetSerie for ErsetzenderTermin; Changed is left untouched.
		/// </summary>
		protected internal void SetErsetzenderTermin(Vallalia.Kanzlei.KalEreignisBase value, bool raisePropertyChanged)
		{
			_ersetzenderTermin = value;
			if (value == null)
				_ersetzenderTerminId = 0;
			else
				_ersetzenderTerminId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("ErsetzenderTermin");
		}
		#endregion ErsetzenderTerminId

		new public static bool BaseObjectEquals(Vallalia.Kanzlei.KalEreignisSerienExcepion x, Vallalia.Kanzlei.KalEreignisSerienExcepion y)
		{
			return KalEreignisSerienExcepion.BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Identical or both-null arguments give true, a single null gives false. After that,
		/// SerieId, ExceptionDate and ErsetzenderTerminId must each match or be ignored by name.
		/// </summary>
		new public static bool BaseObjectEquals(Vallalia.Kanzlei.KalEreignisSerienExcepion x, Vallalia.Kanzlei.KalEreignisSerienExcepion y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if(object.ReferenceEquals(x, y))
				return true;
			if(object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
				return false;
			if((ignoreProperty != null && ignoreProperty("SerieId")) || x.SerieId == y.SerieId)
			if((ignoreProperty != null && ignoreProperty("ExceptionDate")) || x.ExceptionDate == y.ExceptionDate)
			if((ignoreProperty != null && ignoreProperty("ErsetzenderTerminId")) || x.ErsetzenderTerminId == y.ErsetzenderTerminId)
				return true;
			return false;
		}
	}

}
