/*
 * Holds one AfaBerechnungEStG calculation record: scalar settings (ErstesJahr, Abschreibungsdauer,
 * LetztesJahr, Folgejahre, Gesetzestext, SondAfaJahre, Satz, DegAfaMaxProzent, BerechnungGuid,
 * IsArchiv) plus a collection of AfaBerechnungZyklus entries, each paired with a validity date
 * range. Every data setter writes only when the value differs, then sets Changed and raises
 * PropertyChanged, so re-assigning the same value leaves the record unmodified. Cycle entries
 * enter through the AddZyklen overloads, and the collection is switched into and out of
 * initialization mode together with the object by BeginInitialize and EndInitialize.
 * BaseObjectEquals compares the scalar properties only and leaves the cycle collection out.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  [global::System.Serializable]
  [ArchivStammsatz]
  public class AfaBerechnungEStG : BaseObject
  {
    #region Fields

    private AfaErstesJahr _erstesJahr;
    private int _abschreibungsdauer;
    private AfaErinnerungswert _letztesJahr;
    private ArtenAfa _folgejahre;
    private string _gesetzestext;
    private int _sondAfaJahre;
    private decimal _satz;
    private decimal _degAfaMaxProzent;
    private System.Guid _berechnungGuid;
    private bool _isArchiv;
    /// <summary>
    /// Assigned once in the constructor and readonly, so Zyklen always hands out this same
    /// instance; callers add to it rather than replace it.
    /// </summary>
    private readonly global::Vallalia.StichtagZuordnungCollection<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> _zyklen;
    private bool _zyklenLoaded;

    #endregion

    #region Constructors
    public AfaBerechnungEStG()
    {

      this._zyklen = new global::Vallalia.StichtagZuordnungCollection<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus>();

    }
    #endregion
    #region Properties
    public virtual AfaErstesJahr ErstesJahr
    {
      get { return this._erstesJahr; }
      set
      {
        // Equal values are skipped so that Changed is set and PropertyChanged raised only on a
        // real change; every data setter below follows this pattern.
        if (this._erstesJahr != value)
        {
          this._erstesJahr = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ErstesJahr"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int Abschreibungsdauer
    {
      get { return this._abschreibungsdauer; }
      set
      {
        if (this._abschreibungsdauer != value)
        {
          this._abschreibungsdauer = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Abschreibungsdauer"));
        }
      }
    }
    public virtual AfaErinnerungswert LetztesJahr
    {
      get { return this._letztesJahr; }
      set
      {
        if (this._letztesJahr != value)
        {
          this._letztesJahr = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("LetztesJahr"));
        }
      }
    }
    public virtual ArtenAfa Folgejahre
    {
      get { return this._folgejahre; }
      set
      {
        if (this._folgejahre != value)
        {
          this._folgejahre = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Folgejahre"));
        }
      }
    }
    public virtual string Gesetzestext
    {
      get { return this._gesetzestext; }
      set
      {
        // String != compares contents, so an equal string from another source is no change, while
        // switching between null and an empty string is one.
        if (this._gesetzestext != value)
        {
          this._gesetzestext = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Gesetzestext"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int SondAfaJahre
    {
      get { return this._sondAfaJahre; }
      set
      {
        if (this._sondAfaJahre != value)
        {
          this._sondAfaJahre = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("SondAfaJahre"));
        }
      }
    }
    [DisplayFormat("0.00")]
    public virtual decimal Satz
    {
      get { return this._satz; }
      set
      {
        if (this._satz != value)
        {
          this._satz = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Satz"));
        }
      }
    }
    [DisplayFormat("0.00")]
    public virtual decimal DegAfaMaxProzent
    {
      get { return this._degAfaMaxProzent; }
      set
      {
        if (this._degAfaMaxProzent != value)
        {
          this._degAfaMaxProzent = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("DegAfaMaxProzent"));
        }
      }
    }
    public virtual System.Guid BerechnungGuid
    {
      get { return this._berechnungGuid; }
      set
      {
        if (this._berechnungGuid != value)
        {
          this._berechnungGuid = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("BerechnungGuid"));
        }
      }
    }
    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool IsArchiv
    {
      get { return this._isArchiv; }
      set
      {
        if (this._isArchiv != value)
        {
          this._isArchiv = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
        }
      }
    }
    /// <summary>
    /// Getter only, so the cycle set changes through the collection itself or through AddZyklen,
    /// never by swapping the instance.
    /// </summary>
    public virtual global::Vallalia.StichtagZuordnungCollection<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> Zyklen
    {
      get { return this._zyklen; }
    }
    [Browsable(false)]
    public bool ZyklenLoaded
    {
      get { return this._zyklenLoaded; }
      // Unlike the data properties, this setter does no equality check, does not set Changed and
      // raises no PropertyChanged.
      set { this._zyklenLoaded = value; }
    }
    #endregion
    #region Methods

    /// <summary>
    /// Adds a ready-built entry straight to the collection without setting Changed or raising
    /// PropertyChanged; code outside the assembly or subclasses goes through the public overload
    /// below.
    /// </summary>
    protected internal void AddZyklen(global::Vallalia.StichtagZuordnung<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> item)
    {
      this._zyklen.Add(item);
    }

    /// <summary>
    /// Wraps item with gueltigAb and gueltigBis in a new StichtagZuordnung, adds it via the other
    /// overload and returns the wrapper so the caller can keep it; neither the range nor duplicates
    /// are checked here.
    /// </summary>
    public global::Vallalia.StichtagZuordnung<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> AddZyklen(AfaBerechnungZyklus item,System.DateTime gueltigAb,System.DateTime gueltigBis)
    {
      global::Vallalia.StichtagZuordnung<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> result = new global::Vallalia.StichtagZuordnung<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus>(item,gueltigAb,gueltigBis);
      this.AddZyklen(result);
      return result;
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void BeginInitialize()
    {
      ((ISupportInitialize)this._zyklen).BeginInit();
      // Runs after the collection's BeginInit, so the collection is already in initialization mode
      // before the base begins; the two must stay paired with EndInitialize.
      base.BeginInitialize();
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void EndInitialize()
    {
      ((ISupportInitialize)this._zyklen).EndInit();
      // The collection's EndInit runs before the base finishes, the same order as in
      // BeginInitialize.
      base.EndInitialize();
    }

    /// <summary>
    /// Passes a null predicate, so every compared property is checked and none is skipped.
    /// </summary>
    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBerechnungEStG x,global::Vallalia.Rechnungswesen.AfaBerechnungEStG y)
    {
      return BaseObjectEquals(x,y,true,null);
    }
    
    /// <summary>
    /// Same reference or both null gives true, exactly one null gives false; otherwise the nested
    /// checks run in declaration order and the first differing property that the predicate does not
    /// ignore yields false. For example, with n =&gt; n == "BerechnungGuid", two records differing
    /// only in BerechnungGuid compare equal.
    /// </summary>
    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBerechnungEStG x,global::Vallalia.Rechnungswesen.AfaBerechnungEStG y,bool treatNullAndEmptyArrayAsEqual,global::System.Predicate<string> ignoreProperty = null)
    {
      if (object.ReferenceEquals(x,y))
      {
        return true;
      }
      if (object.ReferenceEquals(x,null) || object.ReferenceEquals(y,null))
      {
        return false;
      }
      if (((ignoreProperty==null) ? false : ignoreProperty("ErstesJahr")) || (x.@ErstesJahr==y.@ErstesJahr))
      {
        if (((ignoreProperty==null) ? false : ignoreProperty("Abschreibungsdauer")) || (x.@Abschreibungsdauer==y.@Abschreibungsdauer))
        {
          if (((ignoreProperty==null) ? false : ignoreProperty("LetztesJahr")) || (x.@LetztesJahr==y.@LetztesJahr))
          {
            if (((ignoreProperty==null) ? false : ignoreProperty("Folgejahre")) || (x.@Folgejahre==y.@Folgejahre))
            {
              // String == is an ordinal content comparison, so null and empty Gesetzestext do not
              // match.
              if (((ignoreProperty==null) ? false : ignoreProperty("Gesetzestext")) || (x.@Gesetzestext==y.@Gesetzestext))
              {
                if (((ignoreProperty==null) ? false : ignoreProperty("SondAfaJahre")) || (x.@SondAfaJahre==y.@SondAfaJahre))
                {
                  if (((ignoreProperty==null) ? false : ignoreProperty("Satz")) || (x.@Satz==y.@Satz))
                  {
                    if (((ignoreProperty==null) ? false : ignoreProperty("DegAfaMaxProzent")) || (x.@DegAfaMaxProzent==y.@DegAfaMaxProzent))
                    {
                      if (((ignoreProperty==null) ? false : ignoreProperty("BerechnungGuid")) || (x.@BerechnungGuid==y.@BerechnungGuid))
                      {
                        return ((ignoreProperty==null) ? false : ignoreProperty("IsArchiv")) || (x.@IsArchiv==y.@IsArchiv);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      // Reached as soon as any non-ignored check fails.
      return false;
    }


    #endregion

  } // class AfaBerechnungEStG

} // namespace Vallalia.Rechnungswesen

// end of file
