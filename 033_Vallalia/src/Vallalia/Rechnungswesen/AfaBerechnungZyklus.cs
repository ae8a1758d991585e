/*
 * Holds one AfaBerechnungZyklus cycle entry made of a Guid, a short index, a ZyklusMonate string,
 * a decimal ZyklusProzent and an int month, with nothing beyond change tracking and comparison.
 * The AfaBerechnungEStG and AfaBerechnungHGB records keep such entries in their Zyklen collections
 * through AddZyklen, each wrapped with a validity range. Each setter writes only a different
 * value, then sets Changed and raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  [global::System.Serializable]
  [ArchivStammsatz]
  public class AfaBerechnungZyklus : BaseObject
  {
    #region Fields

    private System.Guid _zyklusGuid;
    private short _zyklusIndex;
    private string _zyklusMonate;
    private decimal _zyklusProzent;
    private int _zyklusMonat;

    #endregion

    #region Constructors
    public AfaBerechnungZyklus()
    {

    }
    #endregion
    #region Properties
    public virtual System.Guid ZyklusGuid
    {
      get { return this._zyklusGuid; }
      set
      {
        // Skips equal values so repeated assignment leaves Changed untouched; the other setters
        // here behave the same way.
        if (this._zyklusGuid != value)
        {
          this._zyklusGuid = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ZyklusGuid"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual short ZyklusIndex
    {
      get { return this._zyklusIndex; }
      set
      {
        if (this._zyklusIndex != value)
        {
          this._zyklusIndex = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ZyklusIndex"));
        }
      }
    }
    public virtual string ZyklusMonate
    {
      get { return this._zyklusMonate; }
      set
      {
        // Strings are compared by content; null versus empty counts as a change.
        if (this._zyklusMonate != value)
        {
          this._zyklusMonate = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ZyklusMonate"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual decimal ZyklusProzent
    {
      get { return this._zyklusProzent; }
      set
      {
        if (this._zyklusProzent != value)
        {
          this._zyklusProzent = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ZyklusProzent"));
        }
      }
    }
    [DisplayFormat("0.")]
    public virtual int ZyklusMonat
    {
      get { return this._zyklusMonat; }
      set
      {
        if (this._zyklusMonat != value)
        {
          this._zyklusMonat = value;
          this.Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ZyklusMonat"));
        }
      }
    }
    #endregion

    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBerechnungZyklus x,global::Vallalia.Rechnungswesen.AfaBerechnungZyklus y)
    {
      // Null predicate means all five properties are compared.
      return BaseObjectEquals(x,y,true,null);
    }
    
    /// <summary>
    /// Same reference or two nulls give true, one null gives false; then ZyklusGuid, ZyklusIndex,
    /// ZyklusMonate, ZyklusProzent and ZyklusMonat are checked in that order. Two entries that
    /// differ only in ZyklusGuid are unequal unless the predicate returns true for "ZyklusGuid".
    /// </summary>
    public static bool BaseObjectEquals(global::Vallalia.Rechnungswesen.AfaBerechnungZyklus x,global::Vallalia.Rechnungswesen.AfaBerechnungZyklus y,bool treatNullAndEmptyArrayAsEqual,global::System.Predicate<string> ignoreProperty = null)
    {
      if (object.ReferenceEquals(x,y))
      {
        return true;
      }
      if (object.ReferenceEquals(x,null) || object.ReferenceEquals(y,null))
      {
        return false;
      }
      if (((ignoreProperty==null) ? false : ignoreProperty("ZyklusGuid")) || (x.@ZyklusGuid==y.@ZyklusGuid))
      {
        if (((ignoreProperty==null) ? false : ignoreProperty("ZyklusIndex")) || (x.@ZyklusIndex==y.@ZyklusIndex))
        {
          if (((ignoreProperty==null) ? false : ignoreProperty("ZyklusMonate")) || (x.@ZyklusMonate==y.@ZyklusMonate))
          {
            if (((ignoreProperty==null) ? false : ignoreProperty("ZyklusProzent")) || (x.@ZyklusProzent==y.@ZyklusProzent))
            {
              return ((ignoreProperty==null) ? false : ignoreProperty("ZyklusMonat")) || (x.@ZyklusMonat==y.@ZyklusMonat);
            }
          }
        }
      }
      // Any failed, non-ignored check ends here.
      return false;
    }


  } // class AfaBerechnungZyklus

} // namespace Vallalia.Rechnungswesen

// end of file
