/*
 * Holds one AfaBerechnungHGB calculation record with the same scalar settings and cycle collection
 * as the EStG record, except that it has no SondAfaJahre. Data setters act only on a changed
 * value, then set Changed and raise PropertyChanged. AddZyklen puts dated AfaBerechnungZyklus
 * entries into Zyklen, and BeginInitialize and EndInitialize bracket the collection's
 * initialization mode around the base class. BaseObjectEquals checks the nine scalar properties in
 * order and ignores the cycles.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  [global::System.Serializable]
  [ArchivStammsatz]
  public class AfaBerechnungHGB : BaseObject
  {
    #region Fields

    private AfaErstesJahr _erstesJahr;
    private int _abschreibungsdauer;
    private AfaErinnerungswert _letztesJahr;
    private ArtenAfa _folgejahre;
    private string _gesetzestext;
    private decimal _satz;
    private decimal _degAfaMaxProzent;
    private System.Guid _berechnungGuid;
    private bool _isArchiv;
    /// <summary>
    /// Readonly and created in the constructor, so the same collection instance lives as long as
    /// the record.
    /// </summary>
    private readonly global::Vallalia.StichtagZuordnungCollection<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> _zyklen;
    private bool _zyklenLoaded;

    #endregion

    #region Constructors
    public AfaBerechnungHGB()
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
        // An unchanged value returns without touching Changed or raising an event; the other data
        // setters behave the same way.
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
        // Content comparison of strings: null to empty, or empty to null, counts as a change.
        if (this._gesetzestext != value)
        {
          this._gesetzestext = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Gesetzestext"));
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
    /// No setter exists; entries are changed in place or added via AddZyklen.
    /// </summary>
    public virtual global::Vallalia.StichtagZuordnungCollection<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> Zyklen
    {
      get { return this._zyklen; }
    }
    [Browsable(false)]
    public bool ZyklenLoaded
    {
      get { return this._zyklenLoaded; }
      // Plain flag, outside change tracking and without notification.
      set { this._zyklenLoaded = value; }
    }
    #endregion
    #region Methods

    /// <summary>
    /// Appends the entry as given, without setting Changed or raising an event.
    /// </summary>
    protected internal void AddZyklen(global::Vallalia.StichtagZuordnung<global::Vallalia.Rechnungswesen.AfaBerechnungZyklus> item)
    {
      this._zyklen.Add(item);
    }

    /// <summary>
    /// Builds a StichtagZuordnung from item and the range gueltigAb to gueltigBis, stores it, and
    /// returns it; the range is taken as passed, without checks.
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
      // The collection enters initialization mode first, then the base.
      base.BeginInitialize();
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void EndInitialize()
    {
      ((ISupportInitialize)this._zyklen).EndInit();
      // The collection leaves initialization mode first, then the base finishes.
      base.EndInitialize();
    }

    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBerechnungHGB x,global::Vallalia.Rechnungswesen.AfaBerechnungHGB y)
    {
      // Compares all properties, since no predicate is given.
      return BaseObjectEquals(x,y,true,null);
    }
    
    /// <summary>
    /// Identical references, including two nulls, are equal and a single null is unequal; then each
    /// property is compared in turn unless ignoreProperty returns true for its name, and the first
    /// mismatch ends in false. Zyklen and ZyklenLoaded are not part of the comparison.
    /// </summary>
    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBerechnungHGB x,global::Vallalia.Rechnungswesen.AfaBerechnungHGB y,bool treatNullAndEmptyArrayAsEqual,global::System.Predicate<string> ignoreProperty = null)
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
              if (((ignoreProperty==null) ? false : ignoreProperty("Gesetzestext")) || (x.@Gesetzestext==y.@Gesetzestext))
              {
                if (((ignoreProperty==null) ? false : ignoreProperty("Satz")) || (x.@Satz==y.@Satz))
                {
                  if (((ignoreProperty==null) ? false : ignoreProperty("DegAfaMaxProzent")) || (x.@DegAfaMaxProzent==y.@DegAfaMaxProzent))
                  {
                    if (((ignoreProperty==null) ? false : ignoreProperty("BerechnungGuid")) || (x.@BerechnungGuid==y.@BerechnungGuid))
                    {
                      // Last check; its result is the method's result when all earlier checks
                      // passed.
                      return ((ignoreProperty==null) ? false : ignoreProperty("IsArchiv")) || (x.@IsArchiv==y.@IsArchiv);
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }


    #endregion

  } // class AfaBerechnungHGB

} // namespace Vallalia.Rechnungswesen

// end of file
