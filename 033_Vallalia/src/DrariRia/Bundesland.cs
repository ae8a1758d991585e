/*
 * Describes a federal-state record with a number, a short code, a name and a KnownLand value, plus
 * a collection of Kirchensteuer entries, each tied to a validity range. The scalar setters write
 * only on a real change, then set Changed and raise PropertyChanged. The Kirchensteuer collection
 * is created once and exposed read-only. Entries are added through AddKirchensteuer, which wraps
 * each item together with its date range. BeginInitialize and EndInitialize pass the
 * initialization bracket on to that collection, and BaseObjectEquals compares only the four scalar
 * properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Principal;
using Vallalia.Interfaces;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using Vallalia.Common;
using Vallalia.BusinessObjects;

using Vallalia.Steuern;
using Vallalia;


namespace DrariRia
{
	/// <summary>
	///  Klasse für Bundesland (BR94).
	/// </summary>
	[Serializable]
	[ArchivStammsatz]
	public class Bundesland
		: BaseObject
	{

		#region Fields : base class properties

		private short _nummer;
		private string _kuerzel;
		private string _name;
		/// <summary>
		/// Readonly and created in the constructor, so the property never returns null. Callers
		/// change this one instance rather than replacing it.
		/// </summary>
		private readonly StichtagZuordnungCollection<Kirchensteuer> _kirchensteuer;
		private KnownLand _kennung;

		#endregion

		/// <summary>
		/// A plain flag outside change tracking: setting it neither marks the object Changed nor
		/// raises an event.
		/// </summary>
		private bool _kirchensteuerLoaded;

		#region Constructors / Destructors

		/// <summary>Initializes a new instance of Bundesland.</summary>
		public Bundesland()
		{
			_kirchensteuer = new StichtagZuordnungCollection<Kirchensteuer>();
		}

		#endregion

		#region Properties

		/// <summary>Zweistellige Nummer des Bundeslandes.</summary>
		[Description("Zweistellige Nummer des Bundeslandes.")]
		[DisplayFormat("0.")]
		public virtual short Nummer
		{
			get { return _nummer; }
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

		/// <summary>Zweistelliger Kürzel des Bundeslandes.</summary>
		[DisplayName("Kürzel")]
		[Description("Zweistelliger Kürzel des Bundeslandes.")]
		public virtual string Kuerzel
		{
			get { return _kuerzel; }
			set
			{
				if (_kuerzel != value)
				{
					_kuerzel = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Kuerzel"));
				}
			}
		}

		/// <summary>Name des Bundeslandes.</summary>
		[DisplayName("Name")]
		[Description("Name des Bundeslandes.")]
		[Required]
		public virtual string Name
		{
			get { return _name; }
			set
			{
				if (_name != value)
				{
					_name = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Name"));
				}
			}
		}

		/// <summary>Die standard Kirchensteuersätze des Bundeslandes.</summary>
		[DisplayName("Kirchensteuer")]
		[Description("Die standard Kirchensteuersätze des Bundeslandes.")]
		public virtual StichtagZuordnungCollection<Kirchensteuer> Kirchensteuer
		{
			get { return _kirchensteuer; }
		}

		public virtual KnownLand Kennung
		{
			get { return _kennung; }
			set
			{
				if (_kennung != value)
				{
					_kennung = value;
					Changed = true;

					OnPropertyChanged(new PropertyChangedEventArgs("Kennung"));
				}
			}
		}

		#endregion

		#region Navigation properties

		[Browsable(false)]
		public bool KirchensteuerLoaded
		{
			get { return _kirchensteuerLoaded; }
			set { _kirchensteuerLoaded = value; }
		}

		#endregion

		#region Methods

		/// <summary>Adds an item to the <see cref="Kirchensteuer"/> collection.</summary>
		protected internal void AddKirchensteuer(StichtagZuordnung<Kirchensteuer> item)
		{
			// Appends directly, without setting Changed or raising PropertyChanged on this object.
			// Adding tax entries therefore does not mark the state as modified.
			_kirchensteuer.Add(item);
		}

		/// <summary>Adds a new instance to the <see cref="Kirchensteuer"/> collection. The item is initialized with the specified arguments.</summary>
		/// <param name="item">The new item for the collection.</param>
		/// <param name="gueltigAb">The start date of the item (inclusive).</param>
		/// <param name="gueltigBis">The end date of the item (inclusive).</param>
		/// <returns>The added item.</returns>
		public StichtagZuordnung<Kirchensteuer> AddKirchensteuer(Kirchensteuer item, DateTime gueltigAb, DateTime gueltigBis)
		{
			// Wraps the item with both date bounds, then hands it to the internal overload, which
			// does the actual add. The same wrapper is returned to the caller.
			StichtagZuordnung<Kirchensteuer> newItem = new StichtagZuordnung<Kirchensteuer>(item, gueltigAb, gueltigBis);
			AddKirchensteuer(newItem);
			return newItem;
		}

		public override string ToString()
		{
			return Name ?? string.Empty;
		}

		#endregion

		#region BeginInit / EndInit methods

		/// <summary>
		/// The collection enters its initialization bracket before the base class does.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void BeginInitialize()
		{
			((ISupportInitialize) (this._kirchensteuer)).BeginInit();
			base.BeginInitialize();
		}

		/// <summary>
		/// Closes the collection's bracket before the base one, in the same order as
		/// BeginInitialize.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void EndInitialize()
		{
			((ISupportInitialize) (this._kirchensteuer)).EndInit();
			base.EndInitialize();
		}

		#endregion

		#region Equality

		/// <summary>
		/// Shorthand with the flag true and nothing ignored. The flag has no effect in this type
		/// because no arrays are compared.
		/// </summary>
		public static bool BaseObjectEquals(Bundesland x, Bundesland y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(Bundesland x, Bundesland y, bool treatNullAndEmptyArrayAsEqual,
			Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;

			if (x == null || y == null)
				return false;

			// Neither the Kirchensteuer collection nor the loaded flag is compared. Two states
			// with identical scalars but different tax entries therefore count as equal. As
			// elsewhere, && stops at the first mismatching property.
			return (ignoreProperty != null && ignoreProperty("Nummer") || x.Nummer == y.Nummer)
			       && (ignoreProperty != null && ignoreProperty("Kuerzel") || x.Kuerzel == y.Kuerzel)
			       && (ignoreProperty != null && ignoreProperty("Name") || x.Name == y.Name)
				   && (ignoreProperty != null && ignoreProperty("Kennung") || x.Kennung == y.Kennung);
		}

		#endregion
	}
}
