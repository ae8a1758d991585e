/*
 * Holds one cost adjustment record. It is tied to an Objekt and a Kostenposition and carries a
 * Stichtag, an AnpassungFuer value, six decimal amounts (Material and Lohn, each plain, Vermindert
 * and Steuerfrei) and a Kostenstelle number. Every value setter follows the same order: compare,
 * assign, set Changed, then raise PropertyChanged. Each reference is kept both as the object and
 * as a raw id, so the id can exist while the object is null. When an id setter is given a key that
 * differs from a loaded object's Id, it drops that object and clears its Loaded flag.
 * BaseObjectEquals compares values property by property, using the ids rather than the referenced
 * objects.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.ObjectModel;
using Vallalia.Utility;

namespace Vallalia.Hausverwaltung
{
  /// <summary>
  /// Marked serializable, so serializers that copy fields carry the loaded reference objects, the
  /// raw ids and the Loaded flags along with the amounts.
  /// </summary>
  [Serializable()]
  public class KostenpositionAnpassung : BaseObject
  {
    #region Variables
    /// <summary>
    /// Filled by the Objekt setter or SetObjekt; paired with _objektId below, which keeps the key
    /// while this field is null.
    /// </summary>
    private Vallalia.Hausverwaltung.Objekt _objekt;
    private System.DateTime _stichtag;
    private Vallalia.HvKostenanpassungFuer _anpassungFuer;
    private Vallalia.Hausverwaltung.Kostenposition _kostenposition;
    private decimal _anpassungMaterial;
    private decimal _anpassungMaterialVermindert;
    private decimal _anpassungMaterialSteuerfrei;
    private decimal _anpassungLohn;
    private decimal _anpassungLohnVermindert;
    private decimal _anpassungLohnSteuerfrei;
    private int _kostenstelle;
    /// <summary>
    /// Nothing in this class sets this true; it is only written through ObjektLoaded and reset to
    /// false by the ObjektId setter.
    /// </summary>
    private bool _objektLoaded = false;
    private long _objektId;
    private bool _kostenpositionLoaded = false;
    private long _kostenpositionId;
    #endregion

    /// <summary>
    /// Default constructor
    /// </summary>
    public KostenpositionAnpassung() { }
    #region Properties
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Hausverwaltung.Objekt Objekt
    {
      get
      {
        return this._objekt;
      }
      set
      {
        if (this._objekt != value)
        {
          this._objekt = value;
          this.Changed = true;
          // Goes through the ObjektId setter rather than the field. Because _objekt already equals
          // value, the drop branch there cannot fire. For example, assigning an Objekt with Id 7
          // while _objektId is 3 stores 7 and raises "ObjektId" before "Objekt". Null writes 0.
          this.ObjektId = (value != null ? ((Vallalia.Hausverwaltung.Objekt)value).Id : 0);
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Objekt"));
        }
      }
    }

    /// <summary>
    /// Only the date is displayed, but the setter and BaseObjectEquals compare the full DateTime,
    /// so a change in time of day alone still sets Changed and makes two records unequal.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
    [DisplayFormat("dd.MM.yyyy")]
    
    public virtual System.DateTime Stichtag
    {
      get
      {
        return this._stichtag;
      }
      set
      {
        if (this._stichtag != value)
        {
          this._stichtag = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Stichtag"));
        }
      }
    }

    public virtual Vallalia.HvKostenanpassungFuer AnpassungFuer
    {
      get
      {
        return this._anpassungFuer;
      }
      set
      {
        if (this._anpassungFuer != value)
        {
          this._anpassungFuer = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungFuer"));
        }
      }
    }

    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Vallalia.Hausverwaltung.Kostenposition Kostenposition
    {
      get
      {
        return this._kostenposition;
      }
      set
      {
        if (this._kostenposition != value)
        {
          this._kostenposition = value;
          this.Changed = true;
          // Same as Objekt: keeps _kostenpositionId in step through the KostenpositionId setter,
          // writing 0 for null, before the "Kostenposition" event.
          this.KostenpositionId = (value != null ? ((Vallalia.Hausverwaltung.Kostenposition)value).Id : 0);
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenposition"));
        }
      }
    }

    /// <summary>
    /// Decimal comparison is by value, so setting 1.00 over a stored 1.0 raises no event and leaves
    /// Changed as it was; this applies to all six amounts.
    /// </summary>
    [DisplayFormat("0.")]
    
    public virtual decimal AnpassungMaterial
    {
      get
      {
        return this._anpassungMaterial;
      }
      set
      {
        if (this._anpassungMaterial != value)
        {
          this._anpassungMaterial = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungMaterial"));
        }
      }
    }

    [DisplayFormat("0.")]
    
    public virtual decimal AnpassungMaterialVermindert
    {
      get
      {
        return this._anpassungMaterialVermindert;
      }
      set
      {
        if (this._anpassungMaterialVermindert != value)
        {
          this._anpassungMaterialVermindert = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungMaterialVermindert"));
        }
      }
    }

    [DisplayFormat("0.")]
    
    public virtual decimal AnpassungMaterialSteuerfrei
    {
      get
      {
        return this._anpassungMaterialSteuerfrei;
      }
      set
      {
        if (this._anpassungMaterialSteuerfrei != value)
        {
          this._anpassungMaterialSteuerfrei = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungMaterialSteuerfrei"));
        }
      }
    }

    [DisplayFormat("0.")]
    
    public virtual decimal AnpassungLohn
    {
      get
      {
        return this._anpassungLohn;
      }
      set
      {
        if (this._anpassungLohn != value)
        {
          this._anpassungLohn = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungLohn"));
        }
      }
    }

    [DisplayFormat("0.")]
    
    public virtual decimal AnpassungLohnVermindert
    {
      get
      {
        return this._anpassungLohnVermindert;
      }
      set
      {
        if (this._anpassungLohnVermindert != value)
        {
          this._anpassungLohnVermindert = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungLohnVermindert"));
        }
      }
    }

    [DisplayFormat("0.")]
    
    public virtual decimal AnpassungLohnSteuerfrei
    {
      get
      {
        return this._anpassungLohnSteuerfrei;
      }
      set
      {
        if (this._anpassungLohnSteuerfrei != value)
        {
          this._anpassungLohnSteuerfrei = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AnpassungLohnSteuerfrei"));
        }
      }
    }

    [DisplayFormat("0.")]
    
    public virtual int Kostenstelle
    {
      get
      {
        return this._kostenstelle;
      }
      set
      {
        if (this._kostenstelle != value)
        {
          this._kostenstelle = value;
          this.Changed = true;
          this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kostenstelle"));
        }
      }
    }

    /// <summary>
    /// Plain flag: setting it neither marks Changed nor raises an event.
    /// </summary>
    [Browsable(false)]
    public bool ObjektLoaded
    {
      get
      {
        return this._objektLoaded;
      }
      set
      {
        this._objektLoaded = value;
      }
    }

    public virtual long ObjektId
    {
      get
      {
        // LazyLoad support
        return ((Vallalia.Hausverwaltung.Objekt)this.Objekt)?.Id ?? this._objektId;
      }

      set
      {
        // Compares against the field, not the getter, so an id equal to the field does nothing
        // even when a loaded object carries a different Id.
        if (this._objektId != value)
        {
          this._objektId = value;
          this.OnPropertyChanged("ObjektId");
          this.Changed = true;

          // we need to load object for every id changed
          if (this._objekt != null)
            if (this._objekt.Id != value)
            {
              // Setting Objekt to null re-enters this setter with 0, which zeroes the field and
              // raises events. The next two lines therefore restore the requested key. For
              // example, with Id 5 loaded, setting 9 ends with _objekt null, _objektLoaded false
              // and _objektId 9, after "ObjektId" has been raised three times.
              this.Objekt = null;
              this._objektLoaded = false;
              this._objektId = value;
              this.OnPropertyChanged("ObjektId");
            }
        }
      }
    }

    /// <summary>
    /// Sets the value of Objekt using the internal field
    /// </summary>
    protected internal void SetObjekt(Vallalia.Hausverwaltung.Objekt value, bool raisePropertyChanged)
    {
      // Writes both fields directly, so Changed and _objektLoaded stay untouched and the id
      // setter's drop branch is skipped. Only an "Objekt" event is raised, never "ObjektId", and
      // only when raisePropertyChanged is true.
      this._objekt = value;
      if (value == null)
      {
        this._objektId = 0;
      }
      else
      {
        this._objektId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Objekt");
      }
    }

    [Browsable(false)]
    public bool KostenpositionLoaded
    {
      get
      {
        return this._kostenpositionLoaded;
      }
      set
      {
        this._kostenpositionLoaded = value;
      }
    }

    public virtual long KostenpositionId
    {
      get
      {
        // LazyLoad support
        return ((Vallalia.Hausverwaltung.Kostenposition)this.Kostenposition)?.Id ?? this._kostenpositionId;
      }

      set
      {
        if (this._kostenpositionId != value)
        {
          this._kostenpositionId = value;
          this.OnPropertyChanged("KostenpositionId");
          this.Changed = true;

          // we need to load object for every id changed
          if (this._kostenposition != null)
            if (this._kostenposition.Id != value)
            {
              // Same re-entry as in ObjektId: the null assignment writes 0 through this setter, so
              // the requested key is stored again and announced once more afterwards.
              this.Kostenposition = null;
              this._kostenpositionLoaded = false;
              this._kostenpositionId = value;
              this.OnPropertyChanged("KostenpositionId");
            }
        }
      }
    }

    /// <summary>
    /// Sets the value of Kostenposition using the internal field
    /// </summary>
    protected internal void SetKostenposition(Vallalia.Hausverwaltung.Kostenposition value, bool raisePropertyChanged)
    {
      // Direct write like SetObjekt: no Changed flag, no Loaded reset, and at most a
      // "Kostenposition" event.
      this._kostenposition = value;
      if (value == null)
      {
        this._kostenpositionId = 0;
      }
      else
      {
        this._kostenpositionId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Kostenposition");
      }
    }
    #endregion

    /// <summary>
    ///     Implements Equals method
    /// <remarks>
    ///     This could be used to implements equals in derived classes
    /// </remarks>
    ///
    /// </summary>
    public static bool BaseObjectEquals(KostenpositionAnpassung x, KostenpositionAnpassung y)
    {
      // Passes true and no predicate, so every one of the eleven compared properties takes part.
      return BaseObjectEquals(x, y, true);
    }

    /// <summary>
    ///     Implements Equals method
    /// <remarks>
    ///     This could be used to implements equals in derived classes
    /// </remarks>
    ///
    /// </summary>
    public static bool BaseObjectEquals(KostenpositionAnpassung x, KostenpositionAnpassung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // Covers the same instance and two nulls, which both give true; exactly one null gives
      // false.
      if (ReferenceEquals(x, y)) return true;
      if (x == null || y == null) return false;

      // Ids go through the getters, so a loaded object's Id is what counts. Records pointing at
      // different instances with the same key compare equal, and Changed and the Loaded flags are
      // not compared. ignoreProperty receives each property name and skips it when it returns
      // true; for example, n => n == "Stichtag" makes records differing only in date equal.
      if ((ignoreProperty == null || !ignoreProperty("ObjektId")) && x.ObjektId != y.ObjektId) return false;
      if ((ignoreProperty == null || !ignoreProperty("Stichtag")) && x.Stichtag != y.Stichtag) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungFuer")) && x.AnpassungFuer != y.AnpassungFuer) return false;
      if ((ignoreProperty == null || !ignoreProperty("KostenpositionId")) && x.KostenpositionId != y.KostenpositionId) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungMaterial")) && x.AnpassungMaterial != y.AnpassungMaterial) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungMaterialVermindert")) && x.AnpassungMaterialVermindert != y.AnpassungMaterialVermindert) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungMaterialSteuerfrei")) && x.AnpassungMaterialSteuerfrei != y.AnpassungMaterialSteuerfrei) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungLohn")) && x.AnpassungLohn != y.AnpassungLohn) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungLohnVermindert")) && x.AnpassungLohnVermindert != y.AnpassungLohnVermindert) return false;
      if ((ignoreProperty == null || !ignoreProperty("AnpassungLohnSteuerfrei")) && x.AnpassungLohnSteuerfrei != y.AnpassungLohnSteuerfrei) return false;
      if ((ignoreProperty == null || !ignoreProperty("Kostenstelle")) && x.Kostenstelle != y.Kostenstelle) return false;

      // Reached only after each non-ignored property has matched; with every property ignored, any
      // two non-null records are equal.
      return true;
    }
  }
}
