using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace  Vallalia.Rechnungswesen
{
	/// <summary>
	/// Link between one VAT return and one VAT posting. Both references are required; each one is
	/// held as object plus key, kept in step the same way as in the return itself.
	/// </summary>
	[Serializable]
	public class UStVASecondMeldungBuchung: BaseObject
	{
		public UStVASecondMeldungBuchung()
		{
		}

		#region Meldung

		/// <summary>
		/// Meldung
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.UStVASecondMeldung Meldung
		{
			get
			{
				return _meldung;
			}
			set
			{
				if ((_meldung != value))
				{
					_meldung = value;
					Changed = true;
					// Key before notification; null gives key 0.
					MeldungId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("Meldung"));
				}
			}
		}
		private Vallalia.Rechnungswesen.UStVASecondMeldung _meldung;

		#region MeldungId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool MeldungLoaded
		{
			get { return _meldungLoaded; }
			set { _meldungLoaded = value; }
		}

		public virtual System.Int64 MeldungId
		{
			// A loaded Meldung's Id takes precedence over the stored key.
			get { return Meldung != null ? Meldung.Id : _meldungId; }
			set
			{
				if (_meldungId == value)
					return;
				_meldungId = value;
                OnPropertyChanged("MeldungId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_meldung != null && _meldung.Id != value)
				{
					Meldung = null;
					_meldungLoaded = false;
					_meldungId = value;
                    OnPropertyChanged("MeldungId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetMeldung(Vallalia.Rechnungswesen.UStVASecondMeldung value, bool raisePropertyChanged)
		{
			// No Changed flag and no change to the loaded flag; only the object name is announced.
			_meldung = value;
			if (value == null)
			{
				_meldungId = 0;
			}
			else
			{
				_meldungId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("Meldung");
		}

		private bool _meldungLoaded;
		private long _meldungId;
		#endregion

		#endregion
		#region UStVABuchung

		/// <summary>
		/// Ust-Buchung
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.UStVASecondBuchung UStVABuchung
		{
			get
			{
				return _uStVABuchung;
			}
			set
			{
				if ((_uStVABuchung != value))
				{
					_uStVABuchung = value;
					Changed = true;
					UStVABuchungId = (value != null ? value.Id : (long) 0);
  					OnPropertyChanged(new PropertyChangedEventArgs("UStVABuchung"));
				}
			}
		}
		private Vallalia.Rechnungswesen.UStVASecondBuchung _uStVABuchung;

		#region UStVABuchungId

		/// <summary>
		/// Used to load the related object from database when it is not loaded yet. Only used internally.
		/// </summary>
		[Browsable(false)]
		public bool UStVABuchungLoaded
		{
			get { return _uStVABuchungLoaded; }
			set { _uStVABuchungLoaded = value; }
		}

		public virtual System.Int64 UStVABuchungId
		{
			get { return UStVABuchung != null ? UStVABuchung.Id : _uStVABuchungId; }
			set
			{
				if (_uStVABuchungId == value)
					return;
				_uStVABuchungId = value;
                OnPropertyChanged("UStVABuchungId");
				Changed = true;

				// auf jeden Fall das alte Objekt invalidieren
				if (_uStVABuchung != null && _uStVABuchung.Id != value)
				{
					UStVABuchung = null;
					_uStVABuchungLoaded = false;
					_uStVABuchungId = value;
                    OnPropertyChanged("UStVABuchungId");
				}
			}
		}
		/// <summary>
		/// Method to set related objects and foreign keys. Only used internally.
		/// This method sets the local field and foreign key property but does not care for any deletion of related objects.
		/// </summary>
		protected internal void SetUStVABuchung(Vallalia.Rechnungswesen.UStVASecondBuchung value, bool raisePropertyChanged)
		{
			_uStVABuchung = value;
			if (value == null)
			{
				_uStVABuchungId = 0;
			}
			else
			{
				_uStVABuchungId = value.Id;
			}
			if (raisePropertyChanged)
				OnPropertyChanged("UStVABuchung");
		}

		private bool _uStVABuchungLoaded;
		private long _uStVABuchungId;
		#endregion

		#endregion
	
		#region Comparison Functions
		/// <summary>
		/// Determines whether the specified BaseObjectsInstance instances are considered equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns>true if the objects are considered equal; false otherwise. If both
		/// objsX and objsY are null, true is returned.</returns>
		public static bool BaseObjectEquals(UStVASecondMeldungBuchung x, UStVASecondMeldungBuchung y)
		{
		    return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Determines whether the specified UStVASecondMeldungBuchung instances are considered equal.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
/// <param name="treatNullAndEmptyArrayAsEqual">if set to <c>true</c> a null value for an IList or IBaseObject property is treated the same as an empty array (no items).</param>
		/// <param name="ignoreProperty">Optionally a predicate to decide whether a specific property should be compared. Return true from this function if the specified property should be ignored.</param>
		/// <returns>
		/// true if the objects are considered equal; false otherwise. If both
		/// objsX and objsY are null, true is returned.
		/// </returns>
		public static bool BaseObjectEquals(UStVASecondMeldungBuchung x, UStVASecondMeldungBuchung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// Same instance or both null is equal; one null is unequal.
			if (Object.ReferenceEquals(x, y))
				return true;
			else if ((x == null) || (y == null))
				return false;
			// Two links are equal when they join the same return key and posting key, independent
			// of which objects are loaded.
			if ((ignoreProperty == null || !ignoreProperty("MeldungId")) && x.MeldungId != y.MeldungId) return false;
			if ((ignoreProperty == null || !ignoreProperty("UStVABuchungId")) && x.UStVABuchungId != y.UStVABuchungId) return false;
			return true;
		}

		#endregion	
	}
}
