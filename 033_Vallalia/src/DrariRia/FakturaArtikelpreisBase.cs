using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Base class of FakturaArtikelpreis, that provides automatic data persistence and remote object
	/// functionality. Changes to this class are lost. Please change FakturaArtikelpreis.
	/// </summary>
	[Serializable]
	public class FakturaArtikelpreisBase : BaseObject
	{
		#region Fields

		/// <summary>
		/// Default(DateTime) until set; BaseObjectEquals compares this date exactly, time of day
		/// included.
		/// </summary>
		private DateTime _gueltigAb;
		private FakturaArtikelBase _artikel;
		private bool _standard;
		private decimal _betrag;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FakturaArtikelpreisBase"/> class.
		/// </summary>
		public FakturaArtikelpreisBase()
		{ }

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets gueltig ab.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime GueltigAb
		{
			get { return _gueltigAb; }
			set
			{
				// Assigning the current value is a no-op: Changed stays as it was and no
				// notification is raised.
				if (_gueltigAb != value)
				{
					_gueltigAb = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
				}
			}
		}

		/// <summary>
		/// Gets or sets artikel.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual FakturaArtikelBase Artikel
		{
			get { return _artikel; }
			set
			{
				// Compared by reference, so assigning a different instance with the same Id still
				// counts as a change and rewrites ArtikelId.
				if (!object.ReferenceEquals(_artikel, value))
				{
					_artikel = value;
					this.Changed = true;
					// Keeps the stored id in step with the reference; null maps to 0, which the
					// getter then reports while no object is attached.
					this.ArtikelId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));
				}
			}
		}

		/// <summary>
		/// Gets or sets standard.
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Standard
		{
			get { return _standard; }
			set
			{
				if (_standard != value)
				{
					_standard = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Standard"));
				}
			}
		}

		/// <summary>
		/// Gets or sets betrag.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get { return _betrag; }
			set
			{
				if (_betrag != value)
				{
					_betrag = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		#endregion

		#region Auto Reference Properties

		private bool _artikelLoaded = false;
		private long _artikelId = 0;

		[Browsable(false)]
		public bool ArtikelLoaded
		{
			get { return _artikelLoaded; }
			set { _artikelLoaded = value; }
		}

		public virtual long ArtikelId
		{
			get
			{
				// A loaded Artikel wins over the stored id, so the id reflects the object's
				// current Id even if it changed after assignment.
				return (this.Artikel != null) ? this.Artikel.Id : _artikelId;
			}
			set
			{
				// Guard also stops recursion: clearing Artikel below sets ArtikelId to 0, which
				// returns here only if the stored id is already 0.
				if (_artikelId == value) return;
				_artikelId = value;
				OnPropertyChanged("ArtikelId");
				this.Changed = true;

				// A new id that disagrees with the attached object drops the object. Clearing it
				// writes 0 through this setter, so the id is written again afterwards. Example:
				// Artikel.Id 5, set 7: stored id becomes 7, then 0, then 7.
				if (_artikel != null && _artikel.Id != value)
				{
					this.Artikel = null;
					_artikelLoaded = false;
					_artikelId = value;
					OnPropertyChanged("ArtikelId");
				}
			}
		}

		/// <summary>
		/// Sets the reference and id without touching Changed and without going through the
		/// property setters, so loading does not mark the object dirty.
		/// </summary>
		protected internal void SetArtikel(FakturaArtikelBase value, bool raisePropertyChanged)
		{
			_artikel = value;
			if (value == null)
			{
				_artikelId = 0;
			}
			else
			{
				_artikelId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Artikel");
		}


		#endregion

		#region Equals and HashCode Implementation

		/// <summary>
		/// Determines whether two FakturaArtikelpreisBase instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaArtikelpreisBase x, FakturaArtikelpreisBase y)
		{
			// Passes true for treatNullAndEmptyArrayAsEqual, which the comparison below does not
			// read.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines whether two FakturaArtikelpreisBase instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaArtikelpreisBase x, FakturaArtikelpreisBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			// References are compared by id, not by object, so two prices pointing at different
			// instances of the same Artikel are equal. Any property for which ignoreProperty
			// returns true is skipped.
			return ((ignoreProperty != null && ignoreProperty("GueltigAb")) || x.GueltigAb == y.GueltigAb)
				&& ((ignoreProperty != null && ignoreProperty("ArtikelId")) || x.ArtikelId == y.ArtikelId)
				&& ((ignoreProperty != null && ignoreProperty("Standard")) || x.Standard == y.Standard)
				&& ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag)
;
		}

		#endregion
	}
}
