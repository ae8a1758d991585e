/*
 * Describes a named quantity unit for one Mandant and one ArtikelArt, with a long and a short
 * designation. Setters set Changed and raise property-changed events only when a value actually
 * differs. The Mandant reference is mirrored by a shadow id that the object setter, the MandantId
 * setter and SetMandant keep in step. BaseObjectEquals compares Mandant by id and the other three
 * properties by value.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// FakturaMengenbezeichnung, that provides automatic data persistence and remote object
	/// functionality.
	/// </summary>
	[Serializable]
	public class FakturaMengenbezeichnung : BaseObject
	{
		#region Fields

		/// <summary>
		/// Required reference whose delete rule cascades to this record.
		/// </summary>
		private Mandant _mandant;
		private ArtikelArt _artikelart;
		private string _bezeichnung;
		private string _kurzbezeichnung;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FakturaMengenbezeichnung"/> class.
		/// </summary>
		public FakturaMengenbezeichnung()
		{ }

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets mandant.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if (!object.ReferenceEquals(_mandant, value))
				{
					_mandant = value;
					this.Changed = true;
					// Updates the shadow id before the Mandant event; null stores 0.
					this.MandantId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		/// <summary>
		/// Gets or sets artikelart.
		/// </summary>
		public virtual ArtikelArt Artikelart
		{
			get { return _artikelart; }
			set
			{
				if (_artikelart != value)
				{
					_artikelart = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Artikelart"));
				}
			}
		}

		/// <summary>
		/// Gets or sets bezeichnung.
		/// </summary>
		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				// Strings compare by content, but null and the empty string are different values
				// here.
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// Gets or sets kurzbezeichnung.
		/// </summary>
		public virtual string Kurzbezeichnung
		{
			get { return _kurzbezeichnung; }
			set
			{
				if (_kurzbezeichnung != value)
				{
					_kurzbezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Kurzbezeichnung"));
				}
			}
		}

		#endregion

		#region Auto Reference Properties

		/// <summary>
		/// Reset to false only by the MandantId setter; this class never sets it to true.
		/// </summary>
		private bool _mandantLoaded = false;
		private long _mandantId = 0;

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}

		public virtual long MandantId
		{
			get
			{
				return (this.Mandant != null) ? this.Mandant.Id : _mandantId;
			}
			set
			{
				if (_mandantId == value) return;
				_mandantId = value;
				OnPropertyChanged("MandantId");
				this.Changed = true;

				// Trace with a held Mandant of Id 2 and value 4: _mandantId becomes 4, then
				// clearing Mandant zeroes it through this setter. The next lines restore 4 and
				// raise MandantId a second time.
				if (_mandant != null && _mandant.Id != value)
				{
					this.Mandant = null;
					_mandantLoaded = false;
					_mandantId = value;
					OnPropertyChanged("MandantId");
				}
			}
		}

		/// <summary>
		/// Sets both fields without Changed or a MandantId event; the Mandant event fires only when
		/// requested.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;
			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}
			if (raisePropertyChanged) OnPropertyChanged("Mandant");
		}


		#endregion

		#region Equals and HashCode Implementation

		/// <summary>
		/// Determines whether two FakturaMengenbezeichnung instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaMengenbezeichnung x, FakturaMengenbezeichnung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Determines whether two FakturaMengenbezeichnung instances are equal by comparing the properties.
		/// </summary>
		public static bool BaseObjectEquals(FakturaMengenbezeichnung x, FakturaMengenbezeichnung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			// Strings compare by content, and null differs from empty. The predicate, when given,
			// skips properties by name, and evaluation stops at the first mismatch.
			return ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
				&& ((ignoreProperty != null && ignoreProperty("Artikelart")) || x.Artikelart == y.Artikelart)
				&& ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
				&& ((ignoreProperty != null && ignoreProperty("Kurzbezeichnung")) || x.Kurzbezeichnung == y.Kurzbezeichnung)
;
		}

		#endregion
	}
}
