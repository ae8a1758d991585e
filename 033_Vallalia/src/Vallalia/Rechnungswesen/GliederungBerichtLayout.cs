/*
 * Stores a layout record: a Guid, required text and name, a byte-array form of the text, an
 * archive marker, two flags, and an optional Mandant reference paired with a long MandantId.
 * Setters do nothing on a repeated value; otherwise they set Changed and raise PropertyChanged.
 * Mandant and MandantId keep each other in step as the references in the report records do, and
 * SetMandant writes both without marking a change. BaseObjectEquals compares two layouts value by
 * value and can skip named properties.
 */
using System;
using System.Xml.Serialization;

using System.ComponentModel;

using Vallalia.Common;

using Vallalia.Utils;

#region Usings
using Vallalia.Common.Auth;
using DrariRia;
using Vallalia.InterfacesRechnungswesen;
using Vallalia.BusinessObjects;

using Vallalia.ComponentModel;
#endregion

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// The hook type is named by an assembly-qualified string, so the compiler does not check that
  /// the type or assembly exists.
  /// </summary>
  [Serializable]
  [PurgeHook("Vallalia.Rechnungswesen.GliederungBerichtLayoutPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
  public class GliederungBerichtLayout : BaseObject
  {
    #region Constructors

    public GliederungBerichtLayout():base()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// BaseObjectEquals compares this Guid rather than the inherited Id, so records with the same
    /// Guid and values are equal whatever their Ids.
    /// </summary>
    private System.Guid _layoutGuid;
    [Required(true)]
    public virtual System.Guid LayoutGuid
    {
      get { return _layoutGuid; }
      set
      {
        if (_layoutGuid != value)
        {
          this._layoutGuid = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("LayoutGuid"));
        }
      }
    }

    private string _inhalt;
    [Required(true)]
    public virtual string Inhalt
    {
      get { return _inhalt; }
      set
      {
        if (_inhalt != value)
        {
          this._inhalt = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Inhalt"));
        }
      }
    }

    /// <summary>
    /// The setter compares references, so only assigning a new array marks the layout changed.
    /// </summary>
    private byte[] _inhaltUnicode;
    public virtual byte[] InhaltUnicode
    {
      get { return _inhaltUnicode; }
      set
      {
        if (_inhaltUnicode != value)
        {
          this._inhaltUnicode = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("InhaltUnicode"));
        }
      }
    }

    private string _bezeichnung;
    [Required(true)]
    public virtual string Bezeichnung
    {
      get { return _bezeichnung; }
      set
      {
        if (_bezeichnung != value)
        {
          this._bezeichnung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
        }
      }
    }

    private ArchivKennzeichnen _archiv;
    public virtual ArchivKennzeichnen Archiv
    {
      get { return _archiv; }
      set
      {
        if (_archiv != value)
        {
          this._archiv = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Archiv"));
        }
      }
    }

    /// <summary>
    /// Optional and declared cascading. A null Mandant stores MandantId 0 through the setter below.
    /// </summary>
    private DrariRia.Mandant _mandant;
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual DrariRia.Mandant Mandant
    {
      get { return _mandant; }
      set
      {
        if (_mandant != value)
        {
          this._mandant = value;
          Changed = true;
          // Raises MandantId before the Mandant event. The detach branch there is skipped because
          // _mandant already holds value.
          MandantId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
        }
      }
    }

    private bool _hatStopps;
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool HatStopps
    {
      get { return _hatStopps; }
      set
      {
        if (_hatStopps != value)
        {
          this._hatStopps = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("HatStopps"));
        }
      }
    }

    /// <summary>
    /// Only stored and compared; nothing here compresses or expands Inhalt or InhaltUnicode.
    /// </summary>
    private bool _isCompressed;
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IsCompressed
    {
      get { return _isCompressed; }
      set
      {
        if (_isCompressed != value)
        {
          this._isCompressed = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("IsCompressed"));
        }
      }
    }
    #endregion

    #region For Performance
      /// <summary>
      /// Within this class, only the MandantId setter writes this flag, clearing it when it
      /// detaches a Mandant.
      /// </summary>
      private bool _mandantLoaded = false;
      [Browsable(false)]
      public bool MandantLoaded
      {
        get { return _mandantLoaded; }
        set { _mandantLoaded = value; }
      }

      private long _mandantId = 0;
      public virtual long MandantId
      {
        get
        {
          // _mandantId is reported only while no Mandant is attached.
          if (this.Mandant != null)
          {
            return this.Mandant.Id;
          }
          // Das ist die totale Ausnahme!
          // RefenzId anstelle des Facadeobjekts besteht! Nur wenn Objekt selbst neu erstellt wird,
          // oder wirklich in den Sonderrollen benutzt wird: CopyForUpdate, AcceptChanges
          return _mandantId;
        }
        set
        {
          // Checks the field, so repeating the current key does nothing even if an attached
          // Mandant reports another Id.
          if (_mandantId == value)
          {
            return;
          }
          this._mandantId = value;
          OnPropertyChanged("MandantId");
          this.Changed = true;

          // Sichtweise des Fremdschlüssel hat sich geändert
          // Zusätzlich zur Id wird auch das Objekt selbst gesetzt
          // -> Inkonsitenz!!!!
          // Folge: Löschen des Objekts nach dem Setzen der ID wird
          // andere KeyID in das zu löschende Obejekt setzen!
          if (_mandant != null)
          {
            // Example: Mandant with Id 3 attached, then MandantId = 8. The nested Mandant = null
            // sets _mandantId to 0 and raises MandantId and Mandant. The lines below then restore
            // 8 and raise MandantId again.
            if (_mandant.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _mandantId wird hier überschrieben
              this.Mandant = null;
              this._mandantLoaded = false;

              // Without this restore, the key would stay 0 after the nested setter call.
              this._mandantId = value;
              OnPropertyChanged("MandantId");
            }
          }
        }
      }


      /// <summary>
      /// Leaves Changed, MandantLoaded and the MandantId event alone, raising only a Mandant event
      /// when asked.
      /// </summary>
      protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
      {
        this._mandant = value;
        if (value == null)
        {
          this._mandantId = 0;
        }
        else
        {
          this._mandantId = value.Id;
        }
        if (raisePropertyChanged)
        {
          OnPropertyChanged("Mandant");
        }
      }
      #endregion
      #region Equals

      public static bool BaseObjectEquals(GliederungBerichtLayout x, GliederungBerichtLayout y)
      {
        return BaseObjectEquals(x, y, true, null);
      }

      /// <summary>
      /// Byte arrays go through ArrayHelper.Equals with the given flag, which the two-argument
      /// overload sets to true. A property whose name makes ignoreProperty return true is skipped.
      /// </summary>
      public static bool BaseObjectEquals(GliederungBerichtLayout x, GliederungBerichtLayout y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
      {
        if (x == y)
        {
          return true;
        }
        if (x == null || y == null)
        {
          return false;
        }
        if (
          (ignoreProperty?.Invoke("LayoutGuid") == true || x.LayoutGuid == y.LayoutGuid) &&
          (ignoreProperty?.Invoke("Inhalt") == true || x.Inhalt == y.Inhalt) &&
          (ignoreProperty?.Invoke("InhaltUnicode") == true || ArrayHelper.Equals(x.InhaltUnicode, y.InhaltUnicode, treatNullAndEmptyArrayAsEqual)) &&
          (ignoreProperty?.Invoke("Bezeichnung") == true || x.Bezeichnung == y.Bezeichnung) &&
          (ignoreProperty?.Invoke("Archiv") == true || x.Archiv == y.Archiv) &&
          (ignoreProperty?.Invoke("MandantId") == true || x.MandantId == y.MandantId) &&
          (ignoreProperty?.Invoke("HatStopps") == true || x.HatStopps == y.HatStopps) &&
          (ignoreProperty?.Invoke("IsCompressed") == true || x.IsCompressed == y.IsCompressed)
          )
        {
          return true;
        }
        return false;
      }
    #endregion
  }
}
