/*
 * Kostenstelle is a change-tracked entity for a cost center or, with IstKtr set, a Kostenträger,
 * belonging to a Mandant and optionally to a Kostenstellengruppe. Each property setter ignores an
 * equal value; otherwise it stores the value, sets Changed and raises PropertyChanged. Each
 * reference comes as an object property paired with an Id property and a Loaded flag: assigning
 * the object copies its Id, and assigning a different Id drops a loaded object, so object and Id
 * stay consistent. SetMandant and SetKostenstellengruppe fill a reference without touching
 * Changed, and BaseObjectEquals compares two instances property by property.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.ComponentModel;

	using Vallalia.ComponentModel;
	using Stammdaten;

	/// <summary>
	/// PropertyDisplayOrder lists property names separated by |; Jahresuebergreifend,
	/// Kostenstellengruppe and Selektion are not in it.
	/// </summary>
	[Serializable]
	[PropertyDisplayOrder("Mandant|Nummer|BeginnSolmerex|Bezeichnung|EndeSolmerex|BezeichnungFremd|Buchungssperre|IstKtr")]
	[UseCategories(true)]
	public class Kostenstelle : BaseObject, Vallalia.Data.ISearchResult
	{
		/// <summary>
		/// Explicit ISearchResult members let the entity itself appear in search lists; Number is
		/// Nummer as text, e.g. 4711 gives "4711".
		/// </summary>
		long Vallalia.Data.ISearchResult.Id { get { return this.Id; } }
		string Vallalia.Data.ISearchResult.Number { get { return this.Nummer.ToString(); } }
		string Vallalia.Data.ISearchResult.Name { get { return this.Bezeichnung; } }

		public Kostenstelle()
		{
		}

		#region Schlüsseleigenschaften

		/// <summary>
		/// Backing field of the loaded Mandant; whenever it is set, MandantId reads its Id.
		/// </summary>
		Mandant _mandant;
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[Category("Art")]
		[Description("Mandant zu dem diese Kostenstelle gehört")]
		[ListBrowsable(false)]
		public virtual Mandant Mandant
		{
			get { return this._mandant; }

			set
			{
				if (this._mandant != value)
				{
					// Assigned before MandantId, so the Id setter finds the new object with a
					// matching Id and leaves it in place; a null Mandant sets the Id to 0.
					this._mandant = value;
					this.Changed = true;
					this.MandantId = value == null ? 0L : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		long _nummer;
		[Category("Art")]
		[DisplayFormat("0.")]
		public virtual long Nummer
		{
			get { return this._nummer; }

			set
			{
				if (this._nummer != value)
				{
					this._nummer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		private DateTime _beginnSolmerex;
		[Category("Buchungsbeschränkung")]
		[DisplayName("Beginn Kostenstelle")]
		[Description("Datum ab dem diese Kostenstelle bebucht werden darf")]
		[TypeConverter(typeof(DateConverter))]
		[ListBrowsable(false)]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime BeginnSolmerex
		{
			get { return this._beginnSolmerex; }
			set
			{
				if (this._beginnSolmerex != value)
				{
					this._beginnSolmerex = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BeginnSolmerex"));
				}
			}
		}

		private DateTime _endeSolmerex;
		[Category("Buchungsbeschränkung")]
		[DisplayName("Ende Kostenstelle")]
		[Description("Datum bis zu dem diese Kostenstelle bebucht werden darf")]
		[TypeConverter(typeof(DateConverter))]
		[ListBrowsable(false)]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime EndeSolmerex
		{
			get { return this._endeSolmerex; }
			set
			{
				if (this._endeSolmerex != value)
				{
					this._endeSolmerex = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("EndeSolmerex"));
				}
			}
		}

		private bool _buchungssperre;
		[Category("Buchungsbeschränkung")]
		[Description("Temporäre Buchungssperre für diese Kostenstelle")]
		[TypeConverter(typeof(JaNeinConverter))]
		[ListBrowsable(false)]
		public virtual bool Buchungssperre
		{
			get { return this._buchungssperre; }
			set
			{
				if (this._buchungssperre != value)
				{
					this._buchungssperre = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Buchungssperre"));
				}
			}
		}

		private bool _istKtr;
		[Category("Art")]
		[DisplayName("Kostenstelle ist Kostenträger")]
		[Description("Ob diese Kostenstelle ein Kostenträger ist")]
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IstKtr
		{
			get { return this._istKtr; }
			set
			{
				if (this._istKtr != value)
				{
					this._istKtr = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IstKtr"));
				}
			}
		}

		//------------------------------------------------------------------------------------
		#endregion Schlüsseleigenschaften
		//------------------------------------------------------------------------------------

		private bool _jahresuebergreifend;
		[Description("Ob diese Kostenstelle/Kostenträger Jahresübergreifend dargestellt wird")]
		[TypeConverter(typeof(JaNeinConverter))]
		[ListBrowsable(false)]
		public virtual bool Jahresuebergreifend
		{
			get { return this._jahresuebergreifend; }
			set
			{
				if (this._jahresuebergreifend != value)
				{
					this._jahresuebergreifend = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Jahresuebergreifend"));
				}
			}
		}

		private string _bezeichnung;
		[Category("Art")]
		[Description("Bezeichnung dieser Kostenstelle")]
		public virtual string Bezeichnung
		{
			get { return this._bezeichnung; }
			set
			{
				if (this._bezeichnung != value)
				{
					this._bezeichnung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		private string _bezeichnungFremd;
		[Category("Art")]
		[DisplayName("Fremdbezeichnung")]
		[Description("Bezeichnung dieser Kostenstelle für Auswertungen in Fermdsprache")]
		[ListBrowsable(false)]
		public virtual string BezeichnungFremd
		{
			get { return this._bezeichnungFremd; }
			set
			{
				if (this._bezeichnungFremd != value)
				{
					this._bezeichnungFremd = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("BezeichnungFremd"));
				}
			}
		}

		Kostenstellengruppe _kostenstellengruppe;
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[Description("Gruppe zu der diese Kostenstelle/Kostenträger zugeordnet ist")]
		[ListBrowsable(false)]
		public virtual Kostenstellengruppe Kostenstellengruppe
		{
			get { return this._kostenstellengruppe; }

			set
			{
				if (this._kostenstellengruppe != value)
				{
					this._kostenstellengruppe = value;
					this.Changed = true;
					this.KostenstellengruppeId = value == null ? 0L : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Kostenstellengruppe"));
				}
			}
		}

		private string _selektion;
		public virtual string Selektion
		{
			get { return this._selektion; }
			set
			{
				if (this._selektion != value)
				{
					this._selektion = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Selektion"));
				}
			}
		}

		//-------------------------------------------------------------
		#region Foreign Key Properties
		//-------------------------------------------------------------

		//--------------------Mandant----------------------
		private bool _mandantLoaded;
		/// <summary>
		/// Plain flag without change tracking; MandantId resets it to false when it drops a loaded
		/// Mandant.
		/// </summary>
		[Browsable(false)]
		public bool MandantLoaded { get { return this._mandantLoaded; } set { this._mandantLoaded = value; } }

		private long _mandantId;
		public virtual long MandantId
		{
			get
			{
				// Prefers the loaded Mandant's Id and falls back to the stored Id when none is
				// loaded.
				return this.Mandant == null ? this._mandantId : this.Mandant.Id;
			}

			set
			{
				if (this._mandantId != value)
				{
					this._mandantId = value;
					this.OnPropertyChanged("MandantId");
					this.Changed = true;

					if (this._mandant == null) return;
					if (this._mandant.Id != value)
					{
						// Clearing Mandant runs its setter, which sets MandantId to 0 through this
						// property; e.g. with Mandant 5 loaded and a new Id of 7, Mandant becomes
						// null and the Id briefly 0, so the next lines restore 7 and raise the
						// event again.
						this.Mandant = null;
						this._mandantLoaded = false;
						this._mandantId = value;
						this.OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Sets the reference and Id fields directly, bypassing the Mandant and MandantId setters,
		/// so Changed stays as it was and the event is optional.
		/// </summary>
		protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
		{
			this._mandant = value;
			if (value == null) this._mandantId = 0;
			else this._mandantId = value.Id;

			if (raisePropertyChanged) this.OnPropertyChanged("Mandant");
		}

		//---------------------Kostenstellengruppe--------------------
		private bool _kostenstellengruppeLoaded;
		[Browsable(false)]
		public bool KostenstellengruppeLoaded { get { return this._kostenstellengruppeLoaded; } set { this._kostenstellengruppeLoaded = value; } }

		private long _kostenstellengruppeId;
		public virtual long KostenstellengruppeId
		{
			get
			{
				return this.Kostenstellengruppe == null ? this._kostenstellengruppeId : this.Kostenstellengruppe.Id;
			}

			set
			{
				if (this._kostenstellengruppeId != value)
				{
					this._kostenstellengruppeId = value;
					this.OnPropertyChanged("KostenstellengruppeId");
					this.Changed = true;

					if (this._kostenstellengruppe == null) return;
					if (this._kostenstellengruppe.Id != value)
					{
						// Same scheme as MandantId: a differing Id drops the loaded
						// Kostenstellengruppe, and the nested setter's reset to 0 is undone on the
						// following lines.
						this.Kostenstellengruppe = null;
						this._kostenstellengruppeLoaded = false;
						this._kostenstellengruppeId = value;
						this.OnPropertyChanged("KostenstellengruppeId");
					}
				}
			}
		}

		/// <summary>
		/// Like SetMandant, for the group reference.
		/// </summary>
		protected internal void SetKostenstellengruppe(Kostenstellengruppe value, bool raisePropertyChanged)
		{
			this._kostenstellengruppe = value;
			if (value == null) this._kostenstellengruppeId = 0;
			else this._kostenstellengruppeId = value.Id;

			if (raisePropertyChanged) this.OnPropertyChanged("Kostenstellengruppe");
		}

		//-------------------------------------------------------------
		#endregion Foreign Key Properties
		//-------------------------------------------------------------

		public override string ToString()
		{
			// A Kostenstelle without Bezeichnung shows as an empty string, not null.
			return this.Bezeichnung ?? string.Empty;
		}

		/// <summary>
		/// Compares every listed property, with none ignored.
		/// </summary>
		static public bool BaseObjectEquals(Kostenstelle x, Kostenstelle y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares ids rather than referenced objects, so equal MandantId values match even if
		/// only one side has its Mandant loaded; the entity's own Id is not compared. The predicate
		/// receives property names such as "Nummer", and returning true skips that check. Strings
		/// compare by value.
		/// </summary>
		static public bool BaseObjectEquals(Kostenstelle x, Kostenstelle y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both null, is equal; exactly one null is not.
			if (object.ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			if (ignoreProperty == null || !ignoreProperty("MandantId"))
			{
				if (x.MandantId != y.MandantId) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("Nummer"))
			{
				if (x.Nummer != y.Nummer) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("BeginnSolmerex"))
			{
				if (x.BeginnSolmerex != y.BeginnSolmerex) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("EndeSolmerex"))
			{
				if (x.EndeSolmerex != y.EndeSolmerex) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("Buchungssperre"))
			{
				if (x.Buchungssperre != y.Buchungssperre) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("IstKtr"))
			{
				if (x.IstKtr != y.IstKtr) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("Jahresuebergreifend"))
			{
				if (x.Jahresuebergreifend != y.Jahresuebergreifend) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("Bezeichnung"))
			{
				if (x.Bezeichnung != y.Bezeichnung) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("BezeichnungFremd"))
			{
				if (x.BezeichnungFremd != y.BezeichnungFremd) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("KostenstellengruppeId"))
			{
				if (x.KostenstellengruppeId != y.KostenstellengruppeId) return false;
			}
			if (ignoreProperty == null || !ignoreProperty("Selektion"))
			{
				if (x.Selektion != y.Selektion) return false;
			}

			return true;
		}
	}
}
