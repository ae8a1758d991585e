using System;
using System.ComponentModel;
using System.Linq;
using Vallalia.ComponentModel;

namespace Vallalia.WertePool
{
	/// <summary>
	/// Beschreibt die Zeilen der Berechnungsbögen.
	/// </summary>
	[Serializable]
	public class BerechnungsvorlagenZeilen : BaseObject
	{

		#region private-Felder
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Berechnungsvorlage.
		/// </summary>
		private Berechnungsvorlagen _berechnungsvorlage = default(Berechnungsvorlagen);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Bezeichnung.
		/// </summary>
		private string _bezeichnung = default(string);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Position.
		/// </summary>
		private short _position = default(short);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Art.
		/// </summary>
		private BerechnungsvorlagenZeilenArt _art = default(BerechnungsvorlagenZeilenArt);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Kontenart.
		/// </summary>
		private BerechnungsvorlagenZeilenArt _kontenart = default(BerechnungsvorlagenZeilenArt);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Konten.
		/// </summary>
		private string _konten = default(string);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft Formel.
		/// </summary>
		private string _formel = default(string);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft FormelId.
		/// </summary>
		private short _formelId = default(short);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft BerechnungsvorlageLoaded.
		/// </summary>
		private bool _berechnungsvorlageLoaded = default(bool);
		/// <summary>
		/// Die private Member-Variable für die Eigenschaft BerechnungsvorlageId.
		/// </summary>
		private long _berechnungsvorlageId;
		#endregion //private-Felder


		#region public-Konstruktoren:
		/// <summary>
		/// Erzeugt eine neue BerechnungsvorlagenZeilen-Instanz.
		/// </summary>
		public BerechnungsvorlagenZeilen()
			: base()
		{
		}
		#endregion //public-Konstruktoren

		#region properties

		#region Berechnungsvorlage Property
		/// <summary>
		/// Ruft den Wert der Eigenschaft Berechnungsvorlage ab oder legt diesen fest.
		/// </summary>
		[DefaultValue(default(Berechnungsvorlagen))]
		public virtual Berechnungsvorlagen Berechnungsvorlage
		{
			get
			{
				return _berechnungsvorlage;
			}
			set
			{
				// Reference equality: a different instance with the same content still counts as a
				// change and replaces the stored reference.
				if (!object.ReferenceEquals(_berechnungsvorlage, value))
				{
					_berechnungsvorlage = value;
					this.Changed = true;
					// Keeps the stored id in step with the reference; clearing the reference
					// resets the id to 0. This runs before the event, so handlers already see the
					// new id.
					this.BerechnungsvorlageId = (value != null) ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Berechnungsvorlage"));
				}
			}
		}
		#endregion Berechnungsvorlage Property

		#region Bezeichnung Property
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
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}
		#endregion Bezeichnung Property

		#region Position Property
		[DisplayFormat("0.")]
		public virtual short Position
		{
			get
			{
				return _position;
			}
			set
			{
				if (_position != value)
				{
					_position = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Position"));
				}
			}
		}
		#endregion //Position Property

		#region Art Property
		public virtual BerechnungsvorlagenZeilenArt Art
		{
			get
			{
				return _art;
			}
			set
			{
				if (_art != value)
				{
					_art = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}
		#endregion Art Property

		#region Kontenart Property
		public virtual BerechnungsvorlagenZeilenArt Kontenart
		{
			get
			{
				return _kontenart;
			}
			set
			{
				if (_kontenart != value)
				{
					_kontenart = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kontenart"));
				}
			}
		}
		#endregion Kontenart Property

		#region Konten Property
		public virtual string Konten
		{
			get
			{
				return _konten;
			}
			set
			{
				if (_konten != value)
				{
					_konten = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Konten"));
				}
			}
		}
		#endregion Konten Property

		#region Formel Property
		public virtual string Formel
		{
			get
			{
				return _formel;
			}
			set
			{
				if (_formel != value)
				{
					_formel = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Formel"));
				}
			}
		}
		#endregion //Formel Property

		#region FormelId Property
		[DisplayFormat("0.")]
		public virtual short FormelId
		{
			get
			{
				return _formelId;
			}
			set
			{
				if (_formelId != value)
				{
					_formelId = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("FormelId"));
				}
			}
		}
		#endregion //FormelId Property


		#region BerechnungsvorlageLoaded Property
		/// <summary>
		/// Ruft den Wert der Eigenschaft BerechnungsvorlageLoaded ab.
		/// </summary>
		[Browsable(false)]
		public bool BerechnungsvorlageLoaded
		{
			get
			{
				return _berechnungsvorlageLoaded;
			}
			protected internal set
			{
				_berechnungsvorlageLoaded = value;
			}
		}
		#endregion BerechnungsvorlageLoaded Property

		/// <summary>
		/// Gets or sets the id of the calculation template this row belongs to.
		/// </summary>
		public long BerechnungsvorlageId
		{
			get
			{
				// The id of a loaded template always wins over the stored field. The field is used
				// only while no template is attached.
				if (this.Berechnungsvorlage == null)
				{
					return _berechnungsvorlageId;
				}
				return this.Berechnungsvorlage.Id;
			}
			set
			{
				// Compared against the stored field, not the getter, so after the template's own
				// Id has changed the two can disagree.
				if (_berechnungsvorlageId != value)
				{
					_berechnungsvorlageId = value;
					this.Changed = true;

					// If the id differs from the loaded template, the reference is dropped.
					if (_berechnungsvorlage != null 
						&& _berechnungsvorlage.Id != value)
					{
						// Assigning null through the property resets the id to 0 via its own
						// setter, so the requested id has to be written again afterwards.
						Berechnungsvorlage = null;
						// The row now holds only an id, so the template has to be loaded again
						// before it is used.
						_berechnungsvorlageLoaded = false;
						_berechnungsvorlageId = value;
					}
				}
			}
		}

		/// <summary>
		/// Sets the reference and id directly without marking the row as changed, for example when
		/// attaching a loaded template. Raising the event is optional so that bulk loading can stay
		/// quiet.
		/// </summary>
		protected internal void SetBerechnungsvorlage(Berechnungsvorlagen value, bool raisePropertyChanged)
		{
			_berechnungsvorlage = value;
			if (value == null)
			{
				_berechnungsvorlageId = 0;
			}
			else
			{
				_berechnungsvorlageId = value.Id;
			}
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged(new PropertyChangedEventArgs("Berechnungsvorlage"));
			}
		}

		#endregion properties

		/// <summary>
		/// Rows are compared by BerechnungsvorlageId rather than the template reference, so a row
		/// whose template is not loaded equals a loaded one with the same id. Null arguments throw.
		/// </summary>
		public static bool BaseObjectEquals(BerechnungsvorlagenZeilen x, BerechnungsvorlagenZeilen y)
		{
			if (x == null)
			{
				throw new ArgumentNullException("x");
			}
			if (y == null)
			{
				throw new ArgumentNullException("y");
			}
			return 
				x.BerechnungsvorlageId == y.BerechnungsvorlageId
				&& x.Bezeichnung == y.Bezeichnung
				&& x.Position == y.Position
				&& x.Art == y.Art
				&& x.Kontenart == y.Kontenart
				&& x.Konten == y.Konten
				&& x.Formel == y.Formel
				&& x.FormelId == y.FormelId
			;
		}

	}
}
