/*
 * Holds one invoice line: an ordinal, the owning invoice and the article, unit and description
 * texts, quantity, unit price, amount, discount and a service period. The invoice and article are
 * each kept as a loaded object plus a long Id; the object setter pushes its Id into the Id
 * property, and the Id setter discards a loaded object whose Id no longer matches. Setters set
 * Changed and raise PropertyChanged only on an actual change. BaseObjectEquals compares two lines
 * property by property, using Ids for both references.
 */
namespace Vallalia.Warenwirtschaft
{
	using System;
	using System.ComponentModel;
	
	using Vallalia;
	using Vallalia.ComponentModel;
	using Vallalia.Data;
	using Vallalia.AddIn;
	using Vallalia.Security;
	using Vallalia.Security.AddIn;

	[Serializable]
	[DisplayName("Rechnungsposition")]
	public class FakturaRechnungspositionBase : Vallalia.BaseObject
	{
		private int _position;
		/// <summary>
		/// Owning invoice; nothing in this class adds the line to that invoice or renumbers
		/// Position.
		/// </summary>
		private FakturaRechnungsBase _rechnungsBase;
		private DrariRia.FakturaArtikelBase _artikel;
		private string _mengenbezeichnung;
		private string _bezeichnung;
		private decimal _menge;
		private decimal _einzelpreis;
		/// <summary>
		/// Stored as set; no setter here derives it from _menge, _einzelpreis or _rabatt, so
		/// changing those leaves _betrag untouched.
		/// </summary>
		private decimal _betrag;
		private decimal _rabatt;
		private System.DateTime _leistungsdatumVon;
		private System.DateTime _leistungsdatumBis;
		/// <summary>
		/// Numbers start at 0, strings and references at null, and both service dates at
		/// default(DateTime).
		/// </summary>
		public FakturaRechnungspositionBase()
		{
		}

		#region Properties

		[DisplayFormat("0.")]
		public virtual int Position
		{
			get { return _position; }
			set
			{
				// Any int is accepted, including 0 and negative values, and duplicates across
				// lines are not checked here.
				if (_position != value)
				{
					_position = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Position"));
				}
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual FakturaRechnungsBase RechnungsBase
		{
			get { return _rechnungsBase; }
			set
			{
				if (_rechnungsBase != value)
				{
					_rechnungsBase = value;
					Changed = true;
					// Routes through RechnungsBaseId so that Id raises its own event; since
					// _rechnungsBase already holds the new object, no mismatch reset follows
					// there.
					this.RechnungsBaseId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RechnungsBase"));	
				}
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual DrariRia.FakturaArtikelBase Artikel
		{
			get { return _artikel; }
			set
			{
				if (_artikel != value)
				{
					_artikel = value;
					Changed = true;
					// Null maps to Id 0; an article whose Id equals the stored key leaves
					// ArtikelId silent because its setter returns early.
					this.ArtikelId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Artikel"));	
				}
			}
		}

		public virtual string Mengenbezeichnung
		{
			get { return _mengenbezeichnung; }
			set
			{
				// String inequality compares contents, so assigning an equal string from another
				// instance raises nothing; null and the empty string count as different.
				if (_mengenbezeichnung != value)
				{
					_mengenbezeichnung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mengenbezeichnung"));
				}
			}
		}

		public virtual string Bezeichnung
		{
			get { return _bezeichnung; }
			set
			{
				if (_bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Menge
		{
			get { return _menge; }
			set
			{
				// Decimal comparison ignores scale: changing Menge from 1.0m to 1.00m is no
				// change, so the field keeps 1.0m and no event fires.
				if (_menge != value)
				{
					_menge = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Menge"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Einzelpreis
		{
			get { return _einzelpreis; }
			set
			{
				if (_einzelpreis != value)
				{
					_einzelpreis = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Einzelpreis"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Betrag
		{
			get { return _betrag; }
			set
			{
				if (_betrag != value)
				{
					_betrag = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual decimal Rabatt
		{
			get { return _rabatt; }
			set
			{
				// Accepted without a range check, including negative values.
				if (_rabatt != value)
				{
					_rabatt = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Rabatt"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime LeistungsdatumVon
		{
			get { return _leistungsdatumVon; }
			set
			{
				// Accepted independently of LeistungsdatumBis; DateTime comparison uses ticks
				// only, so a change of Kind alone is not stored.
				if (_leistungsdatumVon != value)
				{
					_leistungsdatumVon = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LeistungsdatumVon"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime LeistungsdatumBis
		{
			get { return _leistungsdatumBis; }
			set
			{
				if (_leistungsdatumBis != value)
				{
					_leistungsdatumBis = value;
					Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LeistungsdatumBis"));
				}
			}
		}
        #region RechnungsBase

		/// <summary>
		/// Only the RechnungsBaseId setter clears this flag, when it drops a loaded invoice with a
		/// different Id.
		/// </summary>
		private bool _rechnungsBaseLoaded;

		[Browsable(false)]
		public bool RechnungsBaseLoaded
		{
			get { return _rechnungsBaseLoaded; }
			set { _rechnungsBaseLoaded = value; }
		}

		private long _rechnungsBaseId;

		public virtual long RechnungsBaseId
		{
			// An attached invoice's own Id takes precedence over the stored key.
			get { return RechnungsBase != null ? RechnungsBase.Id : _rechnungsBaseId; }
			set
			{
					if (_rechnungsBaseId == value)
					{
						return;
					}
					_rechnungsBaseId = value;
					this.OnPropertyChanged("RechnungsBaseId");
					Changed = true;
					
					// Example: invoice Id 4 loaded, RechnungsBaseId set to 8. The nested
					// RechnungsBase = null sets the Id to 0 and raises RechnungsBase; the flag is
					// then cleared and 8 restored. Listeners read RechnungsBaseId as 8, 0, 8.
					if (_rechnungsBase != null && _rechnungsBase.Id != value)
					{
						this.RechnungsBase = null;
						this.RechnungsBaseLoaded = false;
						// Required because the nested setter has just written 0 into the field.
						_rechnungsBaseId = value;
						this.OnPropertyChanged("RechnungsBaseId");
					}
			}
		}

		/// <summary>
		/// Set the referred FakturaRechnungsBase.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetRechnungsBase(FakturaRechnungsBase value, bool raisePropertyChanged)
		{
			// Does not set Changed, raises no RechnungsBaseId event and leaves RechnungsBaseLoaded
			// unchanged.
			_rechnungsBase = value;
			if (value == null)
			{
				_rechnungsBaseId = 0;
			}
			else
			{
				_rechnungsBaseId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("RechnungsBase");
			}
		}
		#endregion
        #region Artikel

		private bool _artikelLoaded;

		[Browsable(false)]
		public bool ArtikelLoaded
		{
			get { return _artikelLoaded; }
			set { _artikelLoaded = value; }
		}

		private long _artikelId;

		public virtual long ArtikelId
		{
			// With no article loaded this is the stored key; null articles are stored as 0.
			get { return Artikel != null ? Artikel.Id : _artikelId; }
			set
			{
					if (_artikelId == value)
					{
						return;
					}
					_artikelId = value;
					this.OnPropertyChanged("ArtikelId");
					Changed = true;
					
					// Example: article Id 12 loaded, ArtikelId set to 12 again returns early above
					// and keeps the article; set to 13, the article is dropped and 13 kept.
					if (_artikel != null && _artikel.Id != value)
					{
						this.Artikel = null;
						this.ArtikelLoaded = false;
						_artikelId = value;
						this.OnPropertyChanged("ArtikelId");
					}
			}
		}

		/// <summary>
		/// Set the referred DrariRia.FakturaArtikelBase.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="raisePropertyChanged">if set to <c>true</c>, raises PropertyChanged event for the referred property.</param>
		protected internal void SetArtikel(DrariRia.FakturaArtikelBase value, bool raisePropertyChanged)
		{
			// Writes both fields directly, so passing false produces no event at all.
			_artikel = value;
			if (value == null)
			{
				_artikelId = 0;
			}
			else
			{
				_artikelId = value.Id;
			}
			
			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Artikel");
			}
		}
		#endregion

		#endregion

		#region BaseObjectEquals
		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="FakturaRechnungspositionBase"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(FakturaRechnungspositionBase x, FakturaRechnungspositionBase y)
		{
			// Passes true and null, so every property is compared.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Checks the equality of all properties of the provided <see cref="FakturaRechnungspositionBase"/> values.
		/// </summary>
		/// <param name="x">Comparee.</param>
		/// <param name="y">Other.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">If <c>true</c>, <c>null</c> and empty arrays are treated as equal.</param>
		/// <param name="ignoreProperty">Selects the properties to ignore; <c>null</c>, to check all properties.</param>
		/// <returns><c>true</c> if all properties are the same; <c>false</c>, otherwise.</returns>
		public static bool BaseObjectEquals(FakturaRechnungspositionBase x, FakturaRechnungspositionBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Also makes two null arguments equal.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				// Exactly one null argument makes the lines unequal.
				return false;
			}
			// A term is skipped when ignoreProperty returns true for its name, and && stops at the
			// first mismatch. Strings compare by content with null unequal to empty; decimals
			// compare by value, so Menge 2.0m and 2.00m match. References are compared by Id
			// through the getters.
			return ((ignoreProperty != null && ignoreProperty("Position")) || x.Position == y.Position) && ((ignoreProperty != null && ignoreProperty("RechnungsBaseId")) || x.RechnungsBaseId == y.RechnungsBaseId) && ((ignoreProperty != null && ignoreProperty("ArtikelId")) || x.ArtikelId == y.ArtikelId) && ((ignoreProperty != null && ignoreProperty("Mengenbezeichnung")) || x.Mengenbezeichnung == y.Mengenbezeichnung) && ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung) && ((ignoreProperty != null && ignoreProperty("Menge")) || x.Menge == y.Menge) && ((ignoreProperty != null && ignoreProperty("Einzelpreis")) || x.Einzelpreis == y.Einzelpreis) && ((ignoreProperty != null && ignoreProperty("Betrag")) || x.Betrag == y.Betrag) && ((ignoreProperty != null && ignoreProperty("Rabatt")) || x.Rabatt == y.Rabatt) && ((ignoreProperty != null && ignoreProperty("LeistungsdatumVon")) || x.LeistungsdatumVon == y.LeistungsdatumVon) && ((ignoreProperty != null && ignoreProperty("LeistungsdatumBis")) || x.LeistungsdatumBis == y.LeistungsdatumBis);
		
		}
		#endregion
	}
}
