#region Using Directives

using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

#endregion

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// An implementation of a serializable object overriding the BaseObject class.
	/// </summary>
	[Serializable]
	public class WgKonto : BaseObject
	{
		// fields
		private readonly StichtagZuordnungCollection<Vallalia.Rechnungswesen.Wirtschaftsgut> _wgListe;
		/// <summary>
		/// Kontonummer is also the text returned by ToString.
		/// </summary>
		private int _kontonummer;
		private bool _isBilmog;
		private Vallalia.Rechnungswesen.Sachkonto _sachkonto;
		private bool _wgListeLoaded = false;
		private bool _sachkontoLoaded = false;
		// To store the identity of an object if the object is not loaded.
		private long _sachkontoId = 0;


		// constructors
		/// <summary>
		/// Initializes a new instance of the WgKonto class.
		/// </summary>
		public WgKonto()
		{
			// The collection is created once here and is readonly, so WgListe is never null.
			// Callers mutate it rather than replace it.
			this._wgListe = new StichtagZuordnungCollection<Vallalia.Rechnungswesen.Wirtschaftsgut>();
		}

		// properties
		#region Properties
		/// <summary>
		/// Gets the WgListe of this WgKonto.
		/// </summary>
		/// <value>This property contains the stichdate objects of this economic unit. The bound primary entries are equal to the secondary entries over time.</value>
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		public virtual StichtagZuordnungCollection<Vallalia.Rechnungswesen.Wirtschaftsgut> WgListe
		{
			// There is no setter; entries are added through AddWgListe or directly on the returned
			// collection.
			get { return this._wgListe; }
		}

		/// <summary>
		/// Gets or sets the Kontonummer of this WgKonto.
		/// </summary>
		/// <value>The value of the Kontonummer attribute has the type int.</value>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual int Kontonummer
		{
			get { return this._kontonummer; }
			set 
			{
				if (this._kontonummer != value)
				{
					this._kontonummer = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kontonummer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the IsBilmog of this WgKonto.
		/// </summary>
		/// <value>The value of the IsBilmog attribute has the type bool.</value>
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsBilmog
		{
			get { return this._isBilmog; }
			set 
			{
				if (this._isBilmog != value)
				{
					this._isBilmog = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsBilmog"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the Sachkonto of this WgKonto.
		/// </summary>
		/// <value>The value of the Sachkonto attribute is a user object holding the further economic utilization of this particular economic unit.</value>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto Sachkonto
		{
			get { return this._sachkonto; }
			set 
			{
				// Reference comparison only; a different Sachkonto instance with the same Id still
				// marks the account as changed.
				if ((object) this._sachkonto != (object) value)
				{
					this._sachkonto = value;
					this.Changed = true;
					// Set the id, too.
					this.SachkontoId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sachkonto"));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'WgListe' property is loaded.
		/// </summary>
		/// <value>Set to <b>true</b> if the 'WgListe' property is loaded, otherwise <b>false</b>.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to distinguish between an empty array and an uninitialized one.</remarks>
		[System.ComponentModel.Browsable(false)]
		public bool WgListeLoaded
		{
			get { return this._wgListeLoaded; }
			set { this._wgListeLoaded = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the 'Sachkonto' property is loaded.
		/// </summary>
		/// <value>Set to <b>true</b> if the 'Sachkonto' property is loaded, otherwise <b>false</b>.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to distinguish between an empty reference and an uninitialized reference.</remarks>
		[System.ComponentModel.Browsable(false)]
		public bool SachkontoLoaded
		{
			get { return this._sachkontoLoaded; }
			set { this._sachkontoLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'Sachkonto' id of this WgKonto.
		/// </summary>
		/// <value>The value of the 'Sachkonto' property id as long.</value>
		/// <remarks>This property normally is only used internally by the framework. It enables the framework
		/// to work with the 'Sachkonto' object id as foreign key even if the 'Sachkonto' object itself is not loaded, yet.
		/// </remarks>
		public virtual long SachkontoId
		{
			// The loaded Sachkonto's Id takes precedence over the stored field.
			get { return (this.Sachkonto != null) ? this.Sachkonto.Id : this._sachkontoId; }
			set { 
				if (this._sachkontoId != value)
				{
					this._sachkontoId = value;
					OnPropertyChanged("SachkontoId");
					this.Changed = true;
					// A mismatching id invalidates the loaded Sachkonto, which is then dropped and
					// flagged as not loaded.
					if (this._sachkonto != null)
						if (this._sachkonto.Id != value)
					{
						// The Sachkonto setter zeroes SachkontoId as a side effect. The next two
						// lines restore the requested id and notify again, so they must follow
						// this call.
						this.Sachkonto = null;
						this._sachkontoLoaded = false;
						this._sachkontoId = value;
						OnPropertyChanged("SachkontoId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the 'Sachkonto' property without marking the WgKonto as modified.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged">Raise this object's property changed event.</param>
		/// <remarks>This methods provides internal access to the 'Sachkonto'
		/// property,
		/// which typically will not being used by application developers.</remarks>
		protected internal void SetSachkonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			// No Changed flag is set and the loaded flag is left alone, so the account stays
			// unmodified after loading.
			this._sachkonto = value;
			if (value == null)
				this._sachkontoId = 0;
			else
				this._sachkontoId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Sachkonto");
		}
		#endregion // Properties

		#region Methods
		/// <summary>
		/// Adds a new item to the corresbonding collection.
		/// </summary>
		/// <remarks>This method is designed for infrastructure usage only.</remarks>
		protected internal void AddWgListe(Vallalia.StichtagZuordnung<Wirtschaftsgut> item)
		{
			// Appends without checking for duplicates or overlapping periods within this method.
			_wgListe.Add(item);
		}

		/// <summary>
		/// Creates a new stichdate object and adds it to the corresbonding collection.
		/// </summary>
		/// <param name="item">The Wirtschaftsgut to be assigned.</param>
		/// <param name="gueltigAb">The start date of the strichdate period.</param>
		/// <param name="gueltigBis">The end date of the strichdate period.</param>
		/// <returns>An instance of the <i>Vallalia</i><i>.Rechnungswesen.StichtagZuordnung</i> which was created and added to this Rechnungswesen.WgKonto's strichdate object collection.</returns>
		/// <remarks>The stichdate framework programming pattern enables developers to bind certain objects permanently while the range of the valid period is changeable.</remarks>
		public StichtagZuordnung<Wirtschaftsgut> AddWgListe(Wirtschaftsgut item, DateTime gueltigAb, DateTime gueltigBis)
		{
			// The date range is passed through unchecked here, so gueltigAb later than gueltigBis
			// is not rejected by this method.
			StichtagZuordnung<Wirtschaftsgut> result = new StichtagZuordnung<Wirtschaftsgut>(item, gueltigAb, gueltigBis);
			this.AddWgListe(result);
			return result;
		}

		/// <summary>
		/// Returns a text representation of this WgKonto object.
		/// </summary>
		/// <returns>The account number as text.</returns>
		public override string ToString()
		{
			// int.ToString uses the current culture; for an account number this affects only the
			// sign of negative values.
			return Kontonummer.ToString();
		}

		/// <summary>
		/// Prepares this object for batch initializing of the attributes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			((ISupportInitialize)this._wgListe).BeginInit();

			// The collection enters initialization before the base object, and EndInitialize
			// releases it first, so the two calls nest the collection inside the base's
			// initialization.
			base.BeginInitialize();
		}

		/// <summary>
		/// Finish the initialization and leaves it in a defined final state.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			((ISupportInitialize)this._wgListe).EndInit();

			// Ends the collection's initialization before the base completes, so the base finishes
			// with the list already in its final state.
			base.EndInitialize();
		}
		#endregion // Methods


		// methods
		/// <summary>
		/// Determines if two WgKonto are equal by looking at all their public properties.
		/// </summary>
		/// <param name="x">WgKonto to compare to y.</param>
		/// <param name="y">WgKonto to compare to x.</param>
		/// <returns>True if all properties are equal, false otherwise.</returns>
		public static bool BaseObjectEquals(WgKonto x, WgKonto y)
		{
			// Defaults: null and empty arrays count as equal, and no property is ignored.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines if two WgKonto are equal by looking at all their public properties.
		/// </summary>
		/// <param name="x">WgKonto to compare to y.</param>
		/// <param name="y">WgKonto to compare to x.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">Specifies if a null reference is equal to an empty loaded array.</param>
		/// <param name="ignoreProperty">Specifies a predicate for each property not to be taken into account.</param>
		/// <returns>True if all properties are equal, false otherwise.</returns>
		public static bool BaseObjectEquals(WgKonto x, WgKonto y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// reference equality, covers equal to null.
			if (x == y)
				return true;
			// check null reference.
			if (x == null || y == null)
				return false;
			// all immediate instance variables must be equal.
			if ((ignoreProperty != null && ignoreProperty("Kontonummer") || x.Kontonummer == y.Kontonummer) && 
				(ignoreProperty != null && ignoreProperty("IsBilmog") || x.IsBilmog == y.IsBilmog) && 
				(ignoreProperty != null && ignoreProperty("SachkontoId") || x.SachkontoId == y.SachkontoId))
				return true;
			// WgListe is not part of this comparison, so accounts with different asset assignments
			// can still compare equal. Sachkonto is compared by id only.
			return false;
		}
	}
}
