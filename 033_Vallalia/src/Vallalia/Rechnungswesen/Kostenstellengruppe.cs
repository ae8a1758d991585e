using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Kostenstellengruppen
	/// </summary>
	[Serializable]
	[PropertyDisplayOrder("Mandant|Bezeichnung|istKtr")]
	[UseCategories(true)] 
	public class Kostenstellengruppe : BaseObject
	{
		#region Fields
		private long _nummer;
		private string _bezeichnung;
		private Mandant _mandant;
		private bool _istKtr = false;
		#endregion

		#region Constructors
		public Kostenstellengruppe()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Nummer der Gruppe
		/// </summary>
		[Category("Art")]
		[Description("Nummer der Kostenstellen-/Kostenträgergruppe")]
		[DisplayFormat("0.")]
		public virtual long Nummer
		{
			get
			{
				return _nummer;
			}
			set
			{
				if (_nummer != value)
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		/// <summary>
		/// Bezeichnung der Gruppe
		/// </summary>
		[Category("Art")]
		[Description("Bezeichnung der Kostenstellen-/Kostenträgergruppe")]
		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// Mandant der Gruppe
		/// </summary>
		[Category("Art")]
		[Description("Mandant zu der diese Kostenstellen-/Kostenträgergruppe gehört")]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get
			{
				return _mandant;
			}
			set
			{
				if (_mandant != value)
				{
					_mandant = value;
					Changed       =	true;
					// Keeps MandantId in step. The id setter sees the same id, so the reference
					// stays attached. Null gives 0.
					MandantId	  = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Flag zur Kennzeichnung einer Ktr-Gruppe (false=SOLMEREX)
		/// </summary>
		[DisplayName("Kostenstellengruppe ist Kostenträgergruppe")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IstKtr
		{
			get
			{
				return _istKtr;
			}
			set
			{
				if (_istKtr != value)
				{
					_istKtr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IstKtr"));
				}
			}
		}

		#endregion
		#region Lazy Load Properties
		#region Mandant

		private bool _mandantLoaded = false;

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		private Int64 _mandantId = 0;

		/// <summary>
		/// A ID of a Mandant
		/// </summary>
		public virtual Int64 MandantId
		{
			// Falls back to the stored id while no Mandant object is loaded.
			get { return Mandant?.Id ?? _mandantId; }
			set
			{
				if (_mandantId == value)
				{
					return;
				}
				_mandantId = value;
				OnPropertyChanged("MandantId");
				Changed = true;

				//if we have a reference AND the ids in the reference object and in the _MandantId is different ... unlink the reference object
				if (_mandant != null && _mandant.Id != value)
				{
					//unlink
					Mandant = null;
					MandantLoaded = false;

					//restore proper _MandantId
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}

			}
		}

		/// <summary>
		/// May be used to set the "Mandant" without triggering the Change Flag
		/// </summary>
		/// <param name="value" />
		/// <param name="raisePropertyChanged" />
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
			{
				// Does not set Changed. Raising "Mandant" is optional, and "MandantId" is never
				// raised.
				_mandant = value;

				if (value == null) {
					_mandantId = 0;
				} else {
					_mandantId = value.Id;
				}

				if (raisePropertyChanged)
					OnPropertyChanged("Mandant");

			}

			#endregion
		#endregion
        #region //<custom code="44397128-b885-4a36-a544-8033d56af2cf">
		#region Converter


		/// <summary>
		/// Überschreibt die toString-Methode. Ausgegeben wird hierbei <code>Bezeichnung</code>
		/// </summary>
		/// <returns>Die Bezeichnung der Kostenstellenklasse</returns>
		public override string ToString()
		{
			// Null Bezeichnung gives an empty string, never null.
			return(
				Bezeichnung ?? string.Empty
				);
		}

		#endregion

		/// <summary>
		/// Compares the Kostenstellengruppe to another Kostenstellengruppe.
		/// </summary> 
		/// <param name="x">Kostenstellengruppe X</param>
		/// <param name="y">Kostenstellengruppe Y</param>
		/// <returns>True of the objects are considered equal; otherwise false.</returns> 
		public static bool BaseObjectEquals(Kostenstellengruppe x, Kostenstellengruppe y)
		{
			// Passes true for the array flag and ignores no property.
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares the Kostenstellengruppe to another Kostenstellengruppe.
		/// </summary> 
		/// <param name="ignoreProperty">Method: bool IgnoreProperty(string propertyName) - Used to ignore a certain Property.</param> 
		/// <param name="x">Kostenstellengruppe X</param>
		/// <param name="y">Kostenstellengruppe Y</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If the object's Array Property is null or has a Count of 0, it might be treated as equal (true) or done an element by element (false) comparison.</param>
		/// <returns>True of the objects are considered equal; otherwise false.</returns> 
		public static bool BaseObjectEquals(Kostenstellengruppe x, Kostenstellengruppe y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			//Reference check..
			if (object.ReferenceEquals(x, y)) return true;
			//Nullable Checks..
			if ((x == null) || (y == null)) return false;
			//Value comparison...
			if ((ignoreProperty?.Invoke(nameof(x.Nummer)) ?? false) || x.Nummer == y.Nummer)
				if ((ignoreProperty?.Invoke(nameof(x.Bezeichnung)) ?? false) || x.Bezeichnung == y.Bezeichnung)
					if ((ignoreProperty?.Invoke(nameof(x.MandantId)) ?? false) || x.MandantId == y.MandantId)
						if ((ignoreProperty?.Invoke(nameof(x.IstKtr)) ?? false) || x.IstKtr == y.IstKtr)
							return true;

			return false;
		}
		#endregion //</custom>
	}
}
