/*
 * Holds one sales price of an article: the price, its price group and the flags Standard and
 * IsNetto. Article and price group are each kept as an object plus a key, with setters that keep
 * the two in step, so a key can be set while the object is not loaded. SetArtikel and
 * SetPreisgruppe fill both without setting Changed. Every setter acts only on a new value, then
 * sets Changed and raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	public class ArtikelVerkaufspreise : BaseObject
	{
		#region Fields
		private ArtikelBase _artikel;
		private ArtikelPreisgruppe _preisgruppe;
		private decimal _preis;
		private bool _standard;
		private bool _isNetto;
		/// <summary>
		/// Plain flags: inside this class only the id setters change them, setting them false when
		/// they drop a mismatching object.
		/// </summary>
		private bool _artikelLoaded;
		private long _artikelId;
		private bool _preisgruppeLoaded;
		private long _preisgruppeId;
		#endregion

		#region Constructors
		public ArtikelVerkaufspreise()
		{ }
		#endregion

		#region Public Properties

		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  ArtikelBase Artikel
		{
			get { return _artikel; }
			set
			{
				if (ReferenceEquals(_artikel, value) == false)
				{
					_artikel = value;
					Changed = true;
					// Null stores key 0; otherwise the id setter sees _artikel already holding
					// value with the same Id and keeps it.
					ArtikelId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Artikel"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual  ArtikelPreisgruppe Preisgruppe
		{
			get { return _preisgruppe; }
			set
			{
				if (ReferenceEquals(_preisgruppe, value) == false)
				{
					_preisgruppe = value;
					Changed = true;
					// Same sync as Artikel: null stores 0, else value.Id, which leaves value
					// attached.
					PreisgruppeId = (value == null ? 0 : value.Id);
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Preisgruppe"));
				}
			}
		}

		[Required(true)]
		[DisplayFormat("N2")]
		public virtual decimal Preis
		{
			get { return _preis; }
			set
			{
				// Decimal comparison ignores scale, so setting 1.00 over 1.0 changes nothing and
				// raises no event.
				if (_preis != value)
				{
					_preis = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Preis"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Standard
		{
			get { return _standard; }
			set
			{
				if (_standard != value)
				{
					_standard = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Standard"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsNetto
		{
			get { return _isNetto; }
			set
			{
				if (_isNetto != value)
				{
					_isNetto = value;
					Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsNetto"));
				}
			}
		}

		[Browsable(false)]
		public bool ArtikelLoaded
		{
			get { return _artikelLoaded; }
			set { _artikelLoaded = value; }
		}

		public virtual long ArtikelId
		{
			get { return Artikel == null ? _artikelId : Artikel.Id; }
			set
			{
				if (_artikelId != value)
				{
					_artikelId = value;
					OnPropertyChanged("ArtikelId");
					Changed = true;

					// Example: an article with Id 3 is loaded and ArtikelId is set to 8. Artikel =
					// null runs the Artikel setter, which sets the key to 0, so 8 is restored
					// below and ArtikelId is raised again.
					if ((_artikel != null) && (_artikel.Id != value))
					{
						Artikel = null;
						_artikelLoaded = false;

						_artikelId = value;

						OnPropertyChanged("ArtikelId");
					}
				}
			}
		}

		[Browsable(false)]
		public bool PreisgruppeLoaded
		{
			get { return _preisgruppeLoaded; }
			set { _preisgruppeLoaded = value; }
		}

		public virtual long PreisgruppeId
		{
			get { return Preisgruppe == null ? _preisgruppeId : Preisgruppe.Id; }
			set
			{
				if (_preisgruppeId != value)
				{
					_preisgruppeId = value;
					OnPropertyChanged("PreisgruppeId");
					Changed = true;

					// A key equal to the loaded group's Id keeps the object, which lets the
					// Preisgruppe setter call this without detaching what it just set.
					if ((_preisgruppe != null) && (_preisgruppe.Id != value))
					{
						Preisgruppe = null;
						_preisgruppeLoaded = false;

						_preisgruppeId = value;

						OnPropertyChanged("PreisgruppeId");
					}
				}
			}
		}
		#endregion

		#region Framework Methods
		/// <summary>
		/// Bypasses the setters: no Changed, no mismatch handling, and ArtikelLoaded is not
		/// touched.
		/// </summary>
		protected internal void SetArtikel(ArtikelBase value, bool raisePropertyChanged) {
			_artikel = value;
			if (value == null) {
				_artikelId = 0;
			} else {
				_artikelId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Artikel");
			}
		}	// end method

		protected internal void SetPreisgruppe(ArtikelPreisgruppe value, bool raisePropertyChanged) {
			_preisgruppe = value;
			if (value == null) {
				_preisgruppeId = 0;
			} else {
				_preisgruppeId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Preisgruppe");
			}
		}	// end method

		#endregion

		public static bool BaseObjectEquals(ArtikelVerkaufspreise x, ArtikelVerkaufspreise y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// The keys are compared instead of the objects, so prices pointing at different instances
		/// with equal Ids are equal. Prices of 1.0 and 1.00 are equal as well.
		/// </summary>
		public static bool BaseObjectEquals(ArtikelVerkaufspreise x, ArtikelVerkaufspreise y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (((x == null) || (y == null))) return false;
			return (
				((ignoreProperty != null && ignoreProperty("ArtikelId")) || (x.ArtikelId == y.ArtikelId)) &&
				((ignoreProperty != null && ignoreProperty("PreisgruppeId")) || (x.PreisgruppeId == y.PreisgruppeId)) &&
				((ignoreProperty != null && ignoreProperty("Preis")) || (x.Preis == y.Preis)) &&
				((ignoreProperty != null && ignoreProperty("Standard")) || (x.Standard == y.Standard)) &&
				((ignoreProperty != null && ignoreProperty("IsNetto")) || (x.IsNetto == y.IsNetto)) &&
				true);
		}
	}
}
