/*
 * Holds one AfaBuchErfassung capture record linking an AfaBuchung and a BuchungBilanzBase to an
 * Erfassungsnummer, a Buchungsherkunft and a Zeitraumnummer. Each link is kept twice, as an object
 * and as an Id: assigning the object writes its Id, assigning a different Id drops a loaded object
 * whose Id no longer matches, and the Id getter prefers the loaded object's Id. SetAfaBuchung and
 * SetBuchungBilanzBase assign object and Id together without setting Changed. BaseObjectEquals
 * compares the Ids, not the objects.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  [global::System.Serializable]
  public class AfaBuchErfassung : BaseObject
  {
    #region Fields

    private AfaBuchung _afaBuchung;
    private long _erfassungsnummer;
    private Buchungsarten _buchungsherkunft;
    private int _zeitraumnummer;
    private BuchungBilanzBase _buchungBilanzBase;
    private bool _afaBuchungLoaded;
    private long _afaBuchungId;
    private bool _buchungBilanzBaseLoaded;
    private long _buchungBilanzBaseId;

    #endregion

    #region Constructors
    public AfaBuchErfassung()
    {

    }
    #endregion
    #region Properties
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual AfaBuchung AfaBuchung
    {
      get { return this._afaBuchung; }
      set
      {
        // Reference comparison, so a different instance with the same Id still counts as a change.
        if (object.ReferenceEquals(this._afaBuchung,value) == false)
        {
          this._afaBuchung = value;
          this.Changed = true;
          // The field is written before this call, so the Id setter's mismatch check sees the new
          // object and keeps it; null gives Id 0.
          this.AfaBuchungId = ((value != null) ? value.Id : 0);
          OnPropertyChanged(new PropertyChangedEventArgs("AfaBuchung"));
        }
      }
    }
    [Required(true)]
    [DisplayFormat("0.")]
    public virtual long Erfassungsnummer
    {
      get { return this._erfassungsnummer; }
      set
      {
        if (this._erfassungsnummer != value)
        {
          this._erfassungsnummer = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Erfassungsnummer"));
        }
      }
    }
    [Required(true)]
    public virtual Buchungsarten Buchungsherkunft
    {
      get { return this._buchungsherkunft; }
      set
      {
        if (this._buchungsherkunft != value)
        {
          this._buchungsherkunft = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Buchungsherkunft"));
        }
      }
    }
    [Required(true)]
    [DisplayFormat("0.")]
    public virtual int Zeitraumnummer
    {
      get { return this._zeitraumnummer; }
      set
      {
        if (this._zeitraumnummer != value)
        {
          this._zeitraumnummer = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Zeitraumnummer"));
        }
      }
    }
    [DefaultValue(null)]
    public virtual BuchungBilanzBase BuchungBilanzBase
    {
      get { return this._buchungBilanzBase; }
      set
      {
        if (object.ReferenceEquals(this._buchungBilanzBase,value) == false)
        {
          this._buchungBilanzBase = value;
          this.Changed = true;
          this.BuchungBilanzBaseId = ((value != null) ? value.Id : 0);
          OnPropertyChanged(new PropertyChangedEventArgs("BuchungBilanzBase"));
        }
      }
    }
    [Browsable(false)]
    public bool AfaBuchungLoaded
    {
      get { return this._afaBuchungLoaded; }
      set { this._afaBuchungLoaded = value; }
    }
    public virtual long AfaBuchungId
    {
      // A loaded object's Id wins over the stored field.
      get { return ((this.AfaBuchung) != null) ? this.AfaBuchung.Id : this._afaBuchungId; }
      set
      {
        if (_afaBuchungId == value) {
          return;
        }
        this._afaBuchungId = value;
        OnPropertyChanged("AfaBuchungId");
        this.Changed = true;
        // Example: the loaded AfaBuchung has Id 5 and AfaBuchungId is set to 7. The field becomes
        // 7, and since 5 differs from 7 the object is dropped. The nested AfaBuchung setter then
        // calls this setter with 0, which resets the field to 0.
        if ((this._afaBuchung != null) && (this._afaBuchung.Id != value))
        {
          this.AfaBuchung = null;
                  this._afaBuchungLoaded = false;
          // Puts back the requested Id after the nested reset to 0 described above, and announces
          // it again.
          _afaBuchungId = value;
          OnPropertyChanged("AfaBuchungId");
        }
      }
    }
    /// <summary>
    /// Bypasses the setters: no Changed, no AfaBuchungId event and AfaBuchungLoaded left as is;
    /// "AfaBuchung" is announced only if raisePropertyChanged is true.
    /// </summary>
    protected internal void SetAfaBuchung(AfaBuchung value,bool raisePropertyChanged)
    {
      this._afaBuchung = value;
      if (value == null)
      {
        this._afaBuchungId = 0;
      }
      else
      {
        this._afaBuchungId = value.Id;
      }
      if (raisePropertyChanged)
      {
        OnPropertyChanged("AfaBuchung");
      }
    }
    [Browsable(false)]
    public bool BuchungBilanzBaseLoaded
    {
      get { return this._buchungBilanzBaseLoaded; }
      set { this._buchungBilanzBaseLoaded = value; }
    }
    public virtual long BuchungBilanzBaseId
    {
      get { return ((this.BuchungBilanzBase) != null) ? this.BuchungBilanzBase.Id : this._buchungBilanzBaseId; }
      set
      {
        if (_buchungBilanzBaseId == value) {
          return;
        }
        this._buchungBilanzBaseId = value;
        OnPropertyChanged("BuchungBilanzBaseId");
        this.Changed = true;
        // Same handling as AfaBuchungId: a loaded object with another Id is cleared, which briefly
        // resets the field to 0 before the next line restores it.
        if ((this._buchungBilanzBase != null) && (this._buchungBilanzBase.Id != value))
        {
          this.BuchungBilanzBase = null;
                  this._buchungBilanzBaseLoaded = false;
          _buchungBilanzBaseId = value;
          OnPropertyChanged("BuchungBilanzBaseId");
        }
      }
    }
    /// <summary>
    /// Sets object and Id together without Changed or a loaded-flag update; the event is optional.
    /// </summary>
    protected internal void SetBuchungBilanzBase(BuchungBilanzBase value,bool raisePropertyChanged)
    {
      this._buchungBilanzBase = value;
      if (value == null)
      {
        this._buchungBilanzBaseId = 0;
      }
      else
      {
        this._buchungBilanzBaseId = value.Id;
      }
      if (raisePropertyChanged)
      {
        OnPropertyChanged("BuchungBilanzBase");
      }
    }
    #endregion

    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBuchErfassung x,global::Vallalia.Rechnungswesen.AfaBuchErfassung y)
    {
      return BaseObjectEquals(x,y,true,null);
    }
    
    /// <summary>
    /// Id getters are used, so records pointing at different instances with equal Ids compare
    /// equal; a predicate returning true for a name skips that check.
    /// </summary>
    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBuchErfassung x,global::Vallalia.Rechnungswesen.AfaBuchErfassung y,bool treatNullAndEmptyArrayAsEqual,global::System.Predicate<string> ignoreProperty = null)
    {
      if (object.ReferenceEquals(x,y))
      {
        return true;
      }
      if (object.ReferenceEquals(x,null) || object.ReferenceEquals(y,null))
      {
        return false;
      }
      if (((ignoreProperty==null) ? false : ignoreProperty("AfaBuchungId")) || (x.@AfaBuchungId==y.@AfaBuchungId))
      {
        if (((ignoreProperty==null) ? false : ignoreProperty("Erfassungsnummer")) || (x.@Erfassungsnummer==y.@Erfassungsnummer))
        {
          if (((ignoreProperty==null) ? false : ignoreProperty("Buchungsherkunft")) || (x.@Buchungsherkunft==y.@Buchungsherkunft))
          {
            if (((ignoreProperty==null) ? false : ignoreProperty("Zeitraumnummer")) || (x.@Zeitraumnummer==y.@Zeitraumnummer))
            {
              return ((ignoreProperty==null) ? false : ignoreProperty("BuchungBilanzBaseId")) || (x.@BuchungBilanzBaseId==y.@BuchungBilanzBaseId);
            }
          }
        }
      }
      return false;
    }


  } // class AfaBuchErfassung

} // namespace Vallalia.Rechnungswesen

// end of file
