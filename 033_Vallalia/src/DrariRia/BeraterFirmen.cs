/*
 * Links one BeraterdatenBase record to one Firma and adds an Aktiv flag for that pairing. Each of
 * the two links is held twice: as a loaded object and as a bare long Id, so the pair can be read
 * or compared before the objects are loaded. The object setters push their Id into the Id setters,
 * and the Id setters drop a loaded object whose Id no longer matches. FirmenNr, FirmenName and the
 * deletion flag are read through the loaded Firma, while equality looks only at the two Ids.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ComponentModel;
using Vallalia.DataClasses;
using Vallalia.Interfaces.DataBases;
using Vallalia;

#endregion

namespace DrariRia
{
  [Serializable]
  [DebuggerDisplay("{FirmenNr} {FirmenName} Aktiv: {Aktiv}")]
  public class BeraterFirmen : BaseObject, IFirmaDaten, IDeletableObject
  {
    #region Fields

    private BeraterdatenBase _berater;
    private Firma _firma;
    private bool _beraterLoaded;
    /// <summary>
    /// Id kept for when _berater is not loaded; the BeraterId getter prefers the loaded object's Id
    /// over this value.
    /// </summary>
    private long _beraterId;
    private bool _firmaLoaded;
    private long _firmaId;
    private bool aktiv;

    #endregion

    #region Public Constructors

    public BeraterFirmen()
    {
    }

    #endregion

    #region Public Methods and Operators

    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual BeraterdatenBase Berater
    {
      get
      {
        return this._berater;
      }
      set
      {
        // Order matters: _berater is stored before BeraterId is set, so the Id setter sees a
        // matching object and keeps it. A null value sets the Id to 0.
        if (this._berater != value)
        {
          this._berater = value;
          this.Changed = true;
          this.BeraterId = value != null ? value.Id : 0L;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Berater"));
        }
      }
    }

    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Firma Firma
    {
      get
      {
        return this._firma;
      }
      set
      {
        if (this._firma != value)
        {
          this._firma = value;
          this.Changed = true;
          this.FirmaId = value != null ? value.Id : 0L;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Firma"));
        }
      }
    }

    [Browsable(false)]
    public bool BeraterLoaded
    {
      get
      {
        // Plain flag with no event and no Changed; the BeraterId setter clears it when it drops a
        // stale Berater.
        return this._beraterLoaded;
      }
      set
      {
        // LazyLoaded
        this._beraterLoaded = value;
      }
    }

    public virtual long BeraterId
    {
      // Returns the loaded Berater's Id when one is present, else the stored Id, so reading the Id
      // never contradicts a loaded object.
      get
      {
        // ReferenzIdNullable für Lazy Loading
        return this.Berater?.Id ?? this._beraterId;
      }
      set
      {
        if (this._beraterId == value)
        {
          return;
        }
        this._beraterId = value;
        this.OnPropertyChanged("BeraterId");
        this.Changed = true;
        // Manuelles Update für den Fall, dass die Reference auch schon gesetzt ist:
        if (this._berater != null && this._berater.Id != value)
        {
          // Example: a Berater with Id 5 is loaded and BeraterId is set to 7. Clearing Berater
          // runs its setter, which sets BeraterId to 0 through this setter again. The next lines
          // clear the loaded flag and put 7 back, raising BeraterId once more.
          this.Berater = null;
          this._beraterLoaded = false;
          this._beraterId = value;
          this.OnPropertyChanged("BeraterId");
        }
      }
    }

    /// <summary>
    /// Assigns the object and its Id together without marking the record Changed and without a
    /// BeraterId event. The Berater event is raised only when requested.
    /// </summary>
    protected internal void SetBerater(BeraterdatenBase value, bool raisePropertyChanged)
    {
      this._berater = value;
      if (value == null)
      {
        this._beraterId = 0;
      }
      else
      {
        this._beraterId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Berater");
      }
    }

    [Browsable(false)]
    public bool FirmaLoaded
    {
      get
      {
        return this._firmaLoaded;
      }
      set
      {
        // LazyLoaded
        this._firmaLoaded = value;
      }
    }

    public virtual long FirmaId
    {
      // Mirrors BeraterId: a loaded Firma's Id wins, and setting an Id that differs from the
      // loaded Firma's drops that Firma and clears FirmaLoaded.
      get
      {
        // ReferenzIdNullable für Lazy Loading
        return this.Firma?.Id ?? this._firmaId;
      }
      set
      {
        if (this._firmaId == value)
        {
          return;
        }
        this._firmaId = value;
        this.OnPropertyChanged("FirmaId");
        this.Changed = true;
        // Manuelles Update für den Fall, dass die Reference auch schon gesetzt ist:
        if (this._firma != null && this._firma.Id != value)
        {
          this.Firma = null;
          this._firmaLoaded = false;
          this._firmaId = value;
          this.OnPropertyChanged("FirmaId");
        }
      }
    }

    /// <summary>
    /// Counterpart of SetBerater for the Firma link.
    /// </summary>
    protected internal void SetFirma(Firma value, bool raisePropertyChanged)
    {
      this._firma = value;
      if (value == null)
      {
        this._firmaId = 0;
      }
      else
      {
        this._firmaId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Firma");
      }
    }

    /// <summary>
    /// Shorthand with treatNullAndEmptyArrayAsEqual true and no ignored properties.
    /// </summary>
    public static bool BaseObjectEquals(BeraterFirmen x, BeraterFirmen y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    /// <summary>
    /// Compares only BeraterId and FirmaId, so two records pointing at the same pair are equal even
    /// if one has the objects loaded and the other only the Ids. An ignoreProperty that returns
    /// true for a property name skips that check, and with a null predicate every check runs. Two
    /// nulls are equal; a single null is not.
    /// </summary>
    public static bool BaseObjectEquals(BeraterFirmen x, BeraterFirmen y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      if (ReferenceEquals(x, y))
      {
        return true;
      }
      if (x == null || y == null)
      {
        return false;
      }
      return (((ignoreProperty?.Invoke(nameof(x.BeraterId)) == true) || (x.BeraterId == y.BeraterId)) && (((ignoreProperty?.Invoke(nameof(x.FirmaId)) == true) || (x.FirmaId == y.FirmaId))));
    }

    #endregion

    #region Properties

    [Description("Nummer der Firma")]
    public short FirmenNr
    {
      get
      {
        // 0 when no Firma is loaded; FirmenName likewise gives null then.
        return this.Firma?.Nummer ?? 0;
      }
    }

    [Description("Die Bezeichnung der Firma")]
    public string FirmenName
    {
      get
      {
        return this.Firma?.Bezeichnung;
      }
    }

    [Browsable(false)]
    int IFirmaDaten.Nummer
    {
      // Through the interface Nummer always reads 0 and writes are dropped; FirmenNr gives the
      // number of the loaded Firma.
      get
      {
        return 0;
      }
      set
      {
      }
    }

    [Description("Gibt an, ob die Beraterdaten Zugriff auf die Daten der Firma haben")]
    [TypeConverter(typeof(JaNeinConverter))]
    public bool Aktiv
    {
      get
      {
        return this.aktiv;
      }
      set
      {
        if (this.aktiv != value)
        {
          this.aktiv = value;
          // While Initializing, the new value is stored silently: neither the event nor Changed is
          // raised.
          if (!this.Initializing)
          {
            this.OnPropertyChanged("Aktiv");
            this.Changed = true;
          }
        }
      }
    }

    bool IDeletableObject.Geloescht
    {
      get
      {
        // Only a loaded Firma that is itself marked deleted makes this link count as deleted; with
        // no Firma loaded this reads false.
        return this.Firma != null && this.Firma.Geloescht;
      }
    }

    #endregion
  }
}
