/*
 * Holds the data that links a Personenkonto and an optional FakturaInteressent, plus a flag and a
 * Rabatt value. Setters mark the object Changed and raise property-changed events. Each reference
 * is mirrored by a shadow id that the object setter, the Id setter and the SetX method keep
 * consistent. BaseObjectEquals compares instances by these ids and the two plain values.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Base class of FakturaKundendaten, that provides automatic data persistence and remote object
	/// functionality. Changes to this class are lost. Please change FakturaKundendaten.
	/// </summary>
	[Serializable]
	public class FakturaKundendatenBase : BaseObject
	{
		#region Fields

		/// <summary>
		/// Not Required, but its delete rule cascades to this record.
		/// </summary>
		private Vallalia.Rechnungswesen.Personenkonto _personenkonto;
		/// <summary>
		/// Optional reference; deleting the referred FakturaInteressent clears it instead of
		/// deleting this record.
		/// </summary>
		private FakturaInteressent _interessent;
		private bool _isDiverse;
		private decimal _rabatt;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FakturaKundendatenBase"/> class.
		/// </summary>
		public FakturaKundendatenBase()
		{ }

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets personenkonto.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Personenkonto Personenkonto
		{
			get { return _personenkonto; }
			set
			{
				// Reference identity decides whether this counts as a change, so a different
				// instance with an equal Id still raises Personenkonto.
				if (!object.ReferenceEquals(_personenkonto, value))
				{
					_personenkonto = value;
					this.Changed = true;
					// Updates the shadow id before the Personenkonto event, so listeners see both
					// in step. Passing null gives id 0.
					this.PersonenkontoId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Personenkonto"));
				}
			}
		}

		/// <summary>
		/// Gets or sets interessent.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual FakturaInteressent Interessent
		{
			get { return _interessent; }
			set
			{
				if (!object.ReferenceEquals(_interessent, value))
				{
					_interessent = value;
					this.Changed = true;
					this.InteressentId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Interessent"));
				}
			}
		}

		/// <summary>
		/// Gets or sets isDiverse.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsDiverse
		{
			get { return _isDiverse; }
			set
			{
				if (_isDiverse != value)
				{
					_isDiverse = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsDiverse"));
				}
			}
		}

		/// <summary>
		/// Gets or sets rabatt.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Rabatt
		{
			get { return _rabatt; }
			set
			{
				// Decimal equality is numeric, so 5.0 and 5.00 count as the same value and raise
				// nothing.
				if (_rabatt != value)
				{
					_rabatt = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rabatt"));
				}
			}
		}

		#endregion

		#region Auto Reference Properties

		/// <summary>
		/// Cleared by the PersonenkontoId setter when it drops a mismatched object; never set to
		/// true in this class.
		/// </summary>
		private bool _personenkontoLoaded = false;
		private long _personenkontoId = 0;

		[Browsable(false)]
		public bool PersonenkontoLoaded
		{
			get { return _personenkontoLoaded; }
			set { _personenkontoLoaded = value; }
		}

		public virtual long PersonenkontoId
		{
			get
			{
				// A held object's Id takes precedence over _personenkontoId.
				return (Personenkonto != null) ? Personenkonto.Id : _personenkontoId;
			}
			set
			{
				if (_personenkontoId == value) return;
				_personenkontoId = value;
				OnPropertyChanged("PersonenkontoId");
				this.Changed = true;

				// Trace with a held Personenkonto of Id 3 and value 9: the shadow id becomes 9,
				// then clearing the object calls this setter with 0, which zeroes it. The
				// following lines restore 9 and raise the id event again.
				if (_personenkonto != null && _personenkonto.Id != value)
				{
					Personenkonto = null;
					_personenkontoLoaded = false;
					_personenkontoId = value;
					OnPropertyChanged("PersonenkontoId");
				}
			}
		}

		/// <summary>
		/// Bypasses the setters, so it sets no Changed flag and raises no id event. The
		/// Personenkonto event is raised only on request.
		/// </summary>
		protected internal void SetPersonenkonto(Vallalia.Rechnungswesen.Personenkonto value, bool raisePropertyChanged)
		{
			_personenkonto = value;
			if (value == null)
			{
				_personenkontoId = 0;
			}
			else
			{
				_personenkontoId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Personenkonto");
		}

		private bool _interessentLoaded = false;
		private long _interessentId = 0;

		[Browsable(false)]
		public bool InteressentLoaded
		{
			get { return _interessentLoaded; }
			set { _interessentLoaded = value; }
		}

		public virtual long InteressentId
		{
			get
			{
				return (Interessent != null) ? Interessent.Id : _interessentId;
			}
			set
			{
				if (_interessentId == value) return;
				_interessentId = value;
				OnPropertyChanged("InteressentId");
				this.Changed = true;

				if (_interessent != null && _interessent.Id != value)
				{
					Interessent = null;
					_interessentLoaded = false;
					_interessentId = value;
					OnPropertyChanged("InteressentId");
				}
			}
		}

		/// <summary>
		/// Silent counterpart to the Interessent setter; null stores id 0.
		/// </summary>
		protected internal void SetInteressent(FakturaInteressent value, bool raisePropertyChanged)
		{
			_interessent = value;
			if (value == null)
			{
				_interessentId = 0;
			}
			else
			{
				_interessentId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Interessent");
		}


		#endregion

		#region Equals and HashCode Implementation

		/// <summary>
		/// Determines whether two FakturaKundendatenBase instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaKundendatenBase x, FakturaKundendatenBase y)
		{
			// Passes no predicate, so all four properties are compared.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines whether two FakturaKundendatenBase instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaKundendatenBase x, FakturaKundendatenBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls are equal, one null is not, and after that the ids and values decide.
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			return ((ignoreProperty != null && ignoreProperty("PersonenkontoId")) || x.PersonenkontoId == y.PersonenkontoId)
				&& ((ignoreProperty != null && ignoreProperty("InteressentId")) || x.InteressentId == y.InteressentId)
				&& ((ignoreProperty != null && ignoreProperty("IsDiverse")) || x.IsDiverse == y.IsDiverse)
				&& ((ignoreProperty != null && ignoreProperty("Rabatt")) || x.Rabatt == y.Rabatt)
;
		}

		#endregion
	}
}
