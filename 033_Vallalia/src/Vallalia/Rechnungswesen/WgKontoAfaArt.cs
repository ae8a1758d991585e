#region Using Directives

using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

#endregion

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// An implementation of a serializable object overriding the BaseObject class.
	/// </summary>
	[Serializable]
	public class WgKontoAfaArt : BaseObject
	{
		// fields
		private Vallalia.Rechnungswesen.WgKonto _konto;
		/// <summary>
		/// Both references are marked Required, and deleting either referenced object cascades to
		/// this assignment.
		/// </summary>
		private Vallalia.Rechnungswesen.AfaArt _kontoAfaArt;
		private bool _kontoLoaded = false;
		// To store the identity of an object if the object is not loaded.
		private long _kontoId = 0;
		// To store the identity of an object if the object is not loaded.
		private bool _kontoAfaArtLoaded = false;
		private long _kontoAfaArtId = 0;


		// constructors
		/// <summary>
		/// Initializes a new instance of the WgKontoAfaArt class.
		/// </summary>
		public WgKontoAfaArt()
		{
		}

		// properties
		#region Properties
		/// <summary>
		/// Gets or sets the Konto of this WgKontoAfaArt.
		/// </summary>
		/// <value>The value of the Konto attribute is a user object holding the economic unit this particular allocation, utilization, or treatment is assigned uniquely to.</value>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.WgKonto Konto
		{
			get { return this._konto; }
			set 
			{
				// Identity comparison only; assigning another WgKonto instance with the same Id
				// still sets Changed.
				if ((object) this._konto != (object) value)
				{
					this._konto = value;
					this.Changed = true;
					// Set the id, too.
					this.KontoId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Konto"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the KontoAfaArt of this WgKontoAfaArt.
		/// </summary>
		/// <value>The value of the KontoAfaArt attribute is a user object holding the additional utilization, allocation, or treatment of a particular economic unit such as enhanced tax depreciation, insurance or other requirements which can be related on different targets such as public sector, customers, or other customers.</value>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.AfaArt KontoAfaArt
		{
			get { return this._kontoAfaArt; }
			set 
			{
				if ((object) this._kontoAfaArt != (object) value)
				{
					this._kontoAfaArt = value;
					this.Changed = true;
					// Set the id, too.
					this.KontoAfaArtId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("KontoAfaArt"));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Konto' property is loaded.
		/// </summary>
		/// <value>Set to <b>true</b> if the 'Konto' property is loaded, otherwise <b>false</b>.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to distinguish between an empty reference and an uninitialized reference.</remarks>
		[System.ComponentModel.Browsable(false)]
		public bool KontoLoaded
		{
			get { return this._kontoLoaded; }
			set { this._kontoLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'Konto' id of this WgKontoAfaArt.
		/// </summary>
		/// <value>The value of the 'Konto' property id as long.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to work with the 'Konto' object id as foreign key even if the 'Konto' object itself is not loaded, yet.
		/// </remarks>
		public virtual long KontoId
		{
			// A loaded Konto's Id overrides the stored field.
			get { return (this.Konto != null) ? this.Konto.Id : this._kontoId; }
			set { 
				if (this._kontoId != value)
				{
					this._kontoId = value;
					OnPropertyChanged("KontoId");
					this.Changed = true;
					// Only a loaded account with a different Id is discarded; a match keeps it.
					if (this._konto != null)
						if (this._konto.Id != value)
					{
						// The Konto setter resets KontoId to 0 as a side effect. The following
						// assignment restores the new id, so the order matters.
						this.Konto = null;
						this._kontoLoaded = false;
						this._kontoId = value;
						OnPropertyChanged("KontoId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the 'Konto' property without marking the WgKontoAfaArt as modified.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">Raise this object's property changed event.</param>
		/// <remarks>This methods provides internal access to the 'Konto'
		/// property,
		/// which typically will not being used by application developers.</remarks>
		protected internal void SetKonto(Vallalia.Rechnungswesen.WgKonto value, bool raisePropertyChanged)
		{
			// Leaves Changed and KontoLoaded untouched, for loading without marking the assignment
			// modified.
			this._konto = value;
			if (value == null)
				this._kontoId = 0;
			else
				this._kontoId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Konto");
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'KontoAfaArt' property is loaded.
		/// </summary>
		/// <value>Set to <b>true</b> if the 'KontoAfaArt' property is loaded, otherwise <b>false</b>.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to distinguish between an empty reference and an uninitialized reference.</remarks>
		[System.ComponentModel.Browsable(false)]
		public bool KontoAfaArtLoaded
		{
			get { return this._kontoAfaArtLoaded; }
			set { this._kontoAfaArtLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'KontoAfaArt' id of this WgKontoAfaArt.
		/// </summary>
		/// <value>The value of the 'KontoAfaArt' property id as long.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to work with the 'KontoAfaArt' object id as foreign key even if the 'KontoAfaArt' object itself is not loaded, yet.
		/// </remarks>
		public virtual long KontoAfaArtId
		{
			// A loaded AfaArt takes precedence over the stored id.
			get { return (this.KontoAfaArt != null) ? this.KontoAfaArt.Id : this._kontoAfaArtId; }
			set { 
				if (this._kontoAfaArtId != value)
				{
					this._kontoAfaArtId = value;
					OnPropertyChanged("KontoAfaArtId");
					this.Changed = true;
					if (this._kontoAfaArt != null)
						if (this._kontoAfaArt.Id != value)
					{
						// The KontoAfaArt setter zeroes KontoAfaArtId. The next lines put the
						// requested id back and mark the object as not loaded.
						this.KontoAfaArt = null;
						this._kontoAfaArtLoaded = false;
						this._kontoAfaArtId = value;
						OnPropertyChanged("KontoAfaArtId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the 'KontoAfaArt' property without marking the WgKontoAfaArt as modified.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">Raise this object's property changed event.</param>
		/// <remarks>This methods provides internal access to the 'KontoAfaArt'
		/// property,
		/// which typically will not being used by application developers.</remarks>
		protected internal void SetKontoAfaArt(Vallalia.Rechnungswesen.AfaArt value, bool raisePropertyChanged)
		{
			// Direct field write: no Changed flag and no change to the loaded flag.
			this._kontoAfaArt = value;
			if (value == null)
				this._kontoAfaArtId = 0;
			else
				this._kontoAfaArtId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("KontoAfaArt");
		}
		#endregion // Properties


		// methods
		/// <summary>
		/// Determines if two WgKontoAfaArt are equal by looking at all their public properties.
		/// </summary>
		/// <param name="x">WgKontoAfaArt to compare to y.</param>
		/// <param name="y">WgKontoAfaArt to compare to x.</param>
		/// <returns>True if all properties are equal, false otherwise.</returns>
		public static bool BaseObjectEquals(WgKontoAfaArt x, WgKontoAfaArt y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines if two WgKontoAfaArt are equal by looking at all their public properties.
		/// </summary>
		/// <param name="x">WgKontoAfaArt to compare to y.</param>
		/// <param name="y">WgKontoAfaArt to compare to x.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Specifies if a null reference is equal to an empty loaded array.</param>
		/// <param name="ignoreProperty">Specifies a predicate for each property not to be taken into account.</param>
		/// <returns>True if all properties are equal, false otherwise.</returns>
		public static bool BaseObjectEquals(WgKontoAfaArt x, WgKontoAfaArt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// reference equality, covers equal to null.
			if (x == y)
				return true;
			// check null reference.
			if (x == null || y == null)
				return false;
			// all immediate instance variables must be equal.
			if ((ignoreProperty != null && ignoreProperty("KontoId") || x.KontoId == y.KontoId) && 
				(ignoreProperty != null && ignoreProperty("KontoAfaArtId") || x.KontoAfaArtId == y.KontoAfaArtId))
				return true;
			// Equality rests solely on the two foreign keys, so an assignment matches another one
			// for the same account and depreciation type, regardless of whether the objects are
			// loaded.
			return false;
		}
	}
}
