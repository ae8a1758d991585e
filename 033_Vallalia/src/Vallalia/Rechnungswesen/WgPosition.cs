/*
 * Change-tracked business object for a position, holding display flags, sort order, tenant
 * references and two date-ranged collections of WgKonto and WgEstBereich assignments. Every scalar
 * setter follows the same sequence: compare with the stored value, store, set Changed and raise
 * PropertyChanged, so assigning an equal value does nothing. The Mandant object and MandantId are
 * kept in step: setting Mandant pushes its Id into MandantId, and setting a MandantId that differs
 * from the loaded Mandant drops the object. The Loaded flags, the initialization overrides and a
 * property-by-property equality helper support code that fills and compares these objects.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;
using Vallalia.ApplicationServices.Benutzerverwaltung;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class WgPosition : BaseObject
  {
    private Guid _posGuid;
    private string _bezeichnung;
    private bool _sichtbar;
    private short _sortierIndex;
    private int _mandantenNummer;
    /// <summary>
    /// This field is readonly and is created in the constructor, so the collection reference is
    /// never null and never replaced.
    /// </summary>
    private readonly StichtagZuordnungCollection<WgKonto> _wgKonten;
    private bool _gebaeudeDatenSichtbar;
    private bool _grundstueckDatenSichtbar;
    private bool _kfzDatenSichtbar;
    private bool _sonderAfaSichtbar;
    private bool _iabSichtbar;
    private bool _foerdermittelSichtbar;
    private bool _isEinkommensteuer;
    private readonly StichtagZuordnungCollection<WgEstBereich> _wgEstBereiche;
    /// <summary>
    /// _mandId backs MandId, which is independent of _mandantId and MandantId; neither setter
    /// touches the other.
    /// </summary>
    private long _mandId;
    private bool _isBeweglich;
    private Mandant _mandant;
    private bool _isArchiv;
    private AfaPositionsTyp _positionsTyp;
    private AfaErinnerungswert _positionErinnerungswert;
		/// <summary>
		/// The Loaded flags are plain markers: their setters neither set Changed nor raise
		/// PropertyChanged.
		/// </summary>
		private bool _wgKontenLoaded;
		private bool _wgEstBereicheLoaded;
		private bool _mandantLoaded;
		private long _mandantId;

		/// <summary>
		/// Both collections are created here, before any caller can reach WgKonten or
		/// WgEstBereiche.
		/// </summary>
		public WgPosition()
    {
      _wgKonten = new StichtagZuordnungCollection<WgKonto>();
      _wgEstBereiche = new StichtagZuordnungCollection<WgEstBereich>();
    }

    /// <summary>
    /// Gets or sets the pos guid value.
    /// </summary>
    [Required(true)]
    public virtual Guid PosGuid
    {
      get
      {
        return _posGuid;
      }

      set
      {
        // Every scalar setter below uses this pattern. An equal value returns without side
        // effects; otherwise Changed is set before PropertyChanged fires, so handlers already see
        // the object as modified.
        if (_posGuid != value)
        {
          _posGuid = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("PosGuid"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the bezeichnung value.
    /// </summary>
    [Required(true)]
    public virtual string Bezeichnung
    {
      get
      {
        return _bezeichnung;
      }

      set
      {
        // The string comparison is ordinal and case-sensitive, so changing only the letter case
        // marks the object as changed.
        if (_bezeichnung != value)
        {
          _bezeichnung = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool Sichtbar
    {
      get
      {
        return _sichtbar;
      }

      set
      {
        if (_sichtbar != value)
        {
          _sichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("Sichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the sortier index value.
    /// </summary>
    [DisplayFormat("0.")]
    public virtual short SortierIndex
    {
      get
      {
        return _sortierIndex;
      }

      set
      {
        if (_sortierIndex != value)
        {
          _sortierIndex = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("SortierIndex"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the mandanten nummer value.
    /// </summary>
    [Required(true)]
    [DisplayFormat("0.")]
    public virtual int MandantenNummer
    {
      get
      {
        return _mandantenNummer;
      }

      set
      {
        if (_mandantenNummer != value)
        {
          _mandantenNummer = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("MandantenNummer"));
        }
      }
    }

    /// <summary>
    /// Gets the wg konten value.
    /// </summary>
    [OnReferrerDeleted(DeleteReferredAction.Cascade)]
    public virtual StichtagZuordnungCollection<WgKonto> WgKonten
    {
      get
      {
        return _wgKonten;
      }
    }

    /// <summary>
    /// Gets or sets the gebaeude daten sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool GebaeudeDatenSichtbar
    {
      get
      {
        return _gebaeudeDatenSichtbar;
      }

      set
      {
        if (_gebaeudeDatenSichtbar != value)
        {
          _gebaeudeDatenSichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("GebaeudeDatenSichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the grundstueck daten sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool GrundstueckDatenSichtbar
    {
      get
      {
        return _grundstueckDatenSichtbar;
      }

      set
      {
        if (_grundstueckDatenSichtbar != value)
        {
          _grundstueckDatenSichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("GrundstueckDatenSichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the kfz daten sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool KfzDatenSichtbar
    {
      get
      {
        return _kfzDatenSichtbar;
      }

      set
      {
        if (_kfzDatenSichtbar != value)
        {
          _kfzDatenSichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("KfzDatenSichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the sonder afa sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool SonderAfaSichtbar
    {
      get
      {
        return _sonderAfaSichtbar;
      }

      set
      {
        if (_sonderAfaSichtbar != value)
        {
          _sonderAfaSichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaSichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the iab sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IabSichtbar
    {
      get
      {
        return _iabSichtbar;
      }

      set
      {
        if (_iabSichtbar != value)
        {
          _iabSichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("IabSichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the foerdermittel sichtbar value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool FoerdermittelSichtbar
    {
      get
      {
        return _foerdermittelSichtbar;
      }

      set
      {
        if (_foerdermittelSichtbar != value)
        {
          _foerdermittelSichtbar = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("FoerdermittelSichtbar"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the is einkommensteuer value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IsEinkommensteuer
    {
      get
      {
        return _isEinkommensteuer;
      }

      set
      {
        if (_isEinkommensteuer != value)
        {
          _isEinkommensteuer = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("IsEinkommensteuer"));
        }
      }
    }

    /// <summary>
    /// Gets the wg est bereiche value.
    /// </summary>
    [OnReferrerDeleted(DeleteReferredAction.Cascade)]
    public virtual StichtagZuordnungCollection<WgEstBereich> WgEstBereiche
    {
      get
      {
        return _wgEstBereiche;
      }
    }

    /// <summary>
    /// Gets or sets the mand id value.
    /// </summary>
    [DisplayFormat("0.")]
    public virtual long MandId
    {
      get
      {
        return _mandId;
      }

      set
      {
        if (_mandId != value)
        {
          _mandId = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("MandId"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the is beweglich value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IsBeweglich
    {
      get
      {
        return _isBeweglich;
      }

      set
      {
        if (_isBeweglich != value)
        {
          _isBeweglich = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("IsBeweglich"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the mandant value.
    /// </summary>
    [Required(true)]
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
        // This is a reference comparison: assigning a different instance with the same Id still
        // counts as a change and sets Changed.
        if (!ReferenceEquals(_mandant, value))
        {
          _mandant = value;

					// Changed is set, then MandantId is synced (0 for null), and only then is
					// Mandant announced, so MandantId's notification fires first.
					Changed = true;
					
					//Fk-Verweis Synchronisation
					MandantId = value == null ? 0 : value.Id;
          OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the is archiv value.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IsArchiv
    {
      get
      {
        return _isArchiv;
      }

      set
      {
        if (_isArchiv != value)
        {
          _isArchiv = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the positions typ value.
    /// </summary>
    public virtual AfaPositionsTyp PositionsTyp
    {
      get
      {
        return _positionsTyp;
      }

      set
      {
        if (_positionsTyp != value)
        {
          _positionsTyp = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("PositionsTyp"));
        }
      }
    }

    /// <summary>
    /// Gets or sets the position erinnerungswert value.
    /// </summary>
    public virtual AfaErinnerungswert PositionErinnerungswert
    {
      get
      {
        return _positionErinnerungswert;
      }

      set
      {
        if (_positionErinnerungswert != value)
        {
          _positionErinnerungswert = value;

          Changed = true;

          OnPropertyChanged(new PropertyChangedEventArgs("PositionErinnerungswert"));
        }
      }
    }

    /// <summary>
    /// Gibt an ob die WgKonten bereits geladen wurden.
    /// </summary>
    [Browsable(false)]
    public bool WgKontenLoaded
    {
      get { return _wgKontenLoaded; }
      set { _wgKontenLoaded = value; }
    }

    /// <summary>
    /// Gibt an ob die WgEstBereiche bereits geladen wurden.
    /// </summary>
    [Browsable(false)]
    public bool WgEstBereicheLoaded
    {
      get { return _wgEstBereicheLoaded; }
      set { _wgEstBereicheLoaded = value; }
    }
    [Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set { _mandantLoaded = value; }
		}
		#region reference Object SynchronisationProperty MandantId
		public virtual long MandantId
		{
			// The getter reads the loaded Mandant's Id when one is present, so the stored
			// _mandantId only matters while no Mandant object is loaded.
			get { return _mandant == null ? _mandantId : _mandant.Id; }
			set
			{
				// The early return also ends the nested call from the Mandant setter when the Id
				// already matches, so the two setters do not keep calling each other.
				if (_mandantId == value)
					return;
				_mandantId = value;
				// Here the notification fires before Changed is set, which is the reverse of the
				// scalar setters.
				OnPropertyChanged("MandantId");
				Changed = true;
				// Example: a Mandant with Id 5 is loaded and MandantId is set to 7. First
				// _mandantId becomes 7. Then Mandant = null runs the Mandant setter, which sets
				// MandantId to 0 and raises both notifications. Afterwards the loaded flag is
				// cleared and _mandantId is restored to 7, leaving Mandant null, MandantId 7 and
				// MandantLoaded false.
				if (_mandant != null)
				{
					if (_mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value;
						OnPropertyChanged("MandantId");
					}
				}
			}
		}
		#endregion
		#region internal methods
		/// <summary>
		/// Sets the Mandant and _mandantId together without comparing and without setting Changed,
		/// and raises PropertyChanged only when asked; MandantLoaded is left untouched.
		/// </summary>
		[CoverageExcludeAttribute]
		internal protected void SetMandant(Mandant value, bool raisePropertyChanged)
    {
			_mandant = value;
			if (value == null)
				_mandantId = 0;
			else
				_mandantId = value.Id;
      if (raisePropertyChanged)
        OnPropertyChanged("Mandant");
    }

    /// <summary>
    /// Adds an already built assignment straight to the collection; this method itself sets no
    /// Changed flag.
    /// </summary>
    internal protected void AddWgKonten(StichtagZuordnung<WgKonto> item)
    {
      _wgKonten.Add(item);
    }

    /// <param name="item">Das Element.</param>
    /// <param name="gueltigAb">Der Beginn der Gültigkeit.</param>
    /// <param name="gueltigBis">Das Ende der Gültigkeit.</param>
    public StichtagZuordnung<WgKonto> AddWgKonten(WgKonto item, DateTime gueltigAb, DateTime gueltigBis)
    {
      // Wraps the item with its validity range and returns the wrapper, so the caller keeps a
      // reference to the assignment it just added.
      var st = new StichtagZuordnung<WgKonto>(item, gueltigAb, gueltigBis);
      AddWgKonten(st);
      return st;
    }

    /// <param name="item">Das Element.</param>
    internal protected void AddWgEstBereiche(StichtagZuordnung<WgEstBereich> item)
    {
      _wgEstBereiche.Add(item);
    }

    /// <param name="item">Das Element.</param>
    /// <param name="gueltigAb">Der Beginn der Gültigkeit.</param>
    /// <param name="gueltigBis">Das Ende der Gültigkeit.</param>
    public StichtagZuordnung<WgEstBereich> AddWgEstBereiche(WgEstBereich item, DateTime gueltigAb, DateTime gueltigBis)
    {
      // Works the same way as AddWgKonten: builds the dated assignment, adds it and returns it.
      var st = new StichtagZuordnung<WgEstBereich>(item, gueltigAb, gueltigBis);
      AddWgEstBereiche(st);
      return st;
    }
    #endregion
    /// <summary>
    /// Erzeugt eine Textdarstellung für das BussinessObjekt.
    /// </summary>
    /// <returns>Die Text-Repräsentation für dieses Objekt.</returns>
    [CoverageExcludeAttribute]
    public override string ToString()
    {
      // string.Concat yields an empty string when Bezeichnung is null.
      return string.Concat(
        Bezeichnung);
    }
    #region overrides
    /// <summary>
    /// Puts both collections into initialization mode before the base class does; EndInitialize
    /// ends them in the same order before the base class, so the two overrides must stay paired.
    /// </summary>
    [CoverageExcludeAttribute]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void BeginInitialize()
    {
      ((System.ComponentModel.ISupportInitialize)(_wgKonten)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(_wgEstBereiche)).BeginInit();
      base.BeginInitialize();
    }
    [CoverageExcludeAttribute]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void EndInitialize()
    {
      ((System.ComponentModel.ISupportInitialize)(_wgKonten)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(_wgEstBereiche)).EndInit();
      base.EndInitialize();
    }
    #endregion
    #region BaseObject equals helper
    [CoverageExcludeAttribute]
    public static bool BaseObjectEquals(WgPosition x, WgPosition y)
    {
      // Compares without an ignore predicate, so every listed property takes part.
      return BaseObjectEquals(x, y, true, null);
    }
    [CoverageExcludeAttribute]
    public static bool BaseObjectEquals(WgPosition x, WgPosition y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // Two nulls or the same instance are equal; if exactly one is null, they are unequal.
      if (ReferenceEquals(x, y))
        return true;

      if (x == null || y == null)
        return false;

      // Each clause passes if the predicate ignores that property name or if the values match, and
      // evaluation stops at the first mismatch. The WgKonten and WgEstBereiche collections and the
      // Mandant object are not compared, only MandantId. Example: ignoreProperty n => n ==
      // "SortierIndex" makes two positions that differ only in sort order equal.
      return (((ignoreProperty != null && ignoreProperty("PosGuid")) ||
         x.PosGuid == y.PosGuid)
       && ((ignoreProperty != null && ignoreProperty("Bezeichnung")) ||
         x.Bezeichnung == y.Bezeichnung)
       && ((ignoreProperty != null && ignoreProperty("Sichtbar")) ||
         x.Sichtbar == y.Sichtbar)
       && ((ignoreProperty != null && ignoreProperty("SortierIndex")) ||
         x.SortierIndex == y.SortierIndex)
       && ((ignoreProperty != null && ignoreProperty("MandantenNummer")) ||
         x.MandantenNummer == y.MandantenNummer)
       && ((ignoreProperty != null && ignoreProperty("GebaeudeDatenSichtbar")) ||
         x.GebaeudeDatenSichtbar == y.GebaeudeDatenSichtbar)
       && ((ignoreProperty != null && ignoreProperty("GrundstueckDatenSichtbar")) ||
         x.GrundstueckDatenSichtbar == y.GrundstueckDatenSichtbar)
       && ((ignoreProperty != null && ignoreProperty("KfzDatenSichtbar")) ||
         x.KfzDatenSichtbar == y.KfzDatenSichtbar)
       && ((ignoreProperty != null && ignoreProperty("SonderAfaSichtbar")) ||
         x.SonderAfaSichtbar == y.SonderAfaSichtbar)
       && ((ignoreProperty != null && ignoreProperty("IabSichtbar")) ||
         x.IabSichtbar == y.IabSichtbar)
       && ((ignoreProperty != null && ignoreProperty("FoerdermittelSichtbar")) ||
         x.FoerdermittelSichtbar == y.FoerdermittelSichtbar)
       && ((ignoreProperty != null && ignoreProperty("IsEinkommensteuer")) ||
         x.IsEinkommensteuer == y.IsEinkommensteuer)
       && ((ignoreProperty != null && ignoreProperty("MandId")) ||
         x.MandId == y.MandId)
       && ((ignoreProperty != null && ignoreProperty("IsBeweglich")) ||
         x.IsBeweglich == y.IsBeweglich)
       && ((ignoreProperty != null && ignoreProperty("MandantId")) ||
         x.MandantId == y.MandantId)
       && ((ignoreProperty != null && ignoreProperty("IsArchiv")) ||
         x.IsArchiv == y.IsArchiv)
       && ((ignoreProperty != null && ignoreProperty("PositionsTyp")) ||
         x.PositionsTyp == y.PositionsTyp)
       && ((ignoreProperty != null && ignoreProperty("PositionErinnerungswert")) ||
         x.PositionErinnerungswert == y.PositionErinnerungswert)
      );
    }
    #endregion
  }
}
