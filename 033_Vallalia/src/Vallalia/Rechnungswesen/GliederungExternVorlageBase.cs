using System;
using System.ComponentModel;

using Vallalia.Framework;
using Vallalia.Common;
using Vallalia.Common.Auth;

using Vallalia.Controls;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// External template text for a Gliederung and a position data record. Both references are
  /// required and cascade on delete, and the same object and id pairing rules apply as in the other
  /// classes.
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class GliederungExternVorlageBase : BaseObject
  {
    #region Constructors

    public GliederungExternVorlageBase()
      : base()
    {
    }

    #endregion

    #region Properties

    private GliederungBase _gliederung;
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual GliederungBase Gliederung
    {
      get { return _gliederung; }
      set
      {
        if (_gliederung != value)
        {
          this._gliederung = value;
          Changed = true;
          // Null maps to id 0, so a missing Gliederung still yields a defined id.
          GliederungId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
        }
      }
    }

    private GliederungPosDatenBase _posDaten;
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual GliederungPosDatenBase PosDaten
    {
      get { return _posDaten; }
      set
      {
        if (_posDaten != value)
        {
          this._posDaten = value;
          Changed = true;
          PosDatenId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("PosDaten"));
        }
      }
    }

    private string _vorlage;
    [Required(true)]
    public virtual string Vorlage
    {
      get { return _vorlage; }
      set
      {
        if (_vorlage != value)
        {
          this._vorlage = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Vorlage"));
        }
      }
    }

    private GliederungExternVorlageTyp _typ;
    [Required(true)]
    public virtual GliederungExternVorlageTyp Typ
    {
      get { return _typ; }
      set
      {
        // Enum comparison by value.
        if (_typ != value)
        {
          this._typ = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
        }
      }
    }
    #endregion

    #region For Performance
      private bool _gliederungLoaded = false;
      [Browsable(false)]
      public bool GliederungLoaded
      {
        get { return _gliederungLoaded; }
        set { _gliederungLoaded = value; }
      }

      private long _gliederungId = 0;
      public virtual long GliederungId
      {
        get
        {
          // Returns the attached object's Id first. The stored id only counts while no object is
          // present.
          if (this.Gliederung != null)
          {
            return this.Gliederung.Id;
          }
          // Das ist die totale Ausnahme!
          // RefenzId anstelle des Facadeobjekts besteht! Nur wenn Objekt selbst neu erstellt wird,
          // oder wirklich in den Sonderrollen benutzt wird: CopyForUpdate, AcceptChanges
          return _gliederungId;
        }
        set
        {
          // The equality return prevents endless recursion when the Gliederung setter calls back
          // with 0.
          if (_gliederungId == value)
          {
            return;
          }
          this._gliederungId = value;
          OnPropertyChanged("GliederungId");
          this.Changed = true;

          // Sichtweise des Fremdschlüssel hat sich geändert
          // Zusätzlich zur Id wird auch das Objekt selbst gesetzt
          // -> Inkonsitenz!!!!
          // Folge: Löschen des Objekts nach dem Setzen der ID wird
          // andere KeyID in das zu löschende Obejekt setzen!
          if (_gliederung != null)
          {
            // A mismatch drops the object. Example: attached Id 4, new value 6 leaves
            // _gliederungId 6 after a transient 0.
            if (_gliederung.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _gliederungId wird hier überschrieben
              this.Gliederung = null;
              this._gliederungLoaded = false;

              // Undoes the reset to 0 made by the nested Gliederung setter.
              this._gliederungId = value;
              OnPropertyChanged("GliederungId");
            }
          }
        }
      }


      /// <summary>
      /// Sets the reference without marking the object changed. The event is optional.
      /// </summary>
      protected internal void SetGliederung(GliederungBase value, bool raisePropertyChanged)
      {
        this._gliederung = value;
        if (value == null)
        {
          this._gliederungId = 0;
        }
        else
        {
          this._gliederungId = value.Id;
        }
        if (raisePropertyChanged)
        {
          OnPropertyChanged("Gliederung");
        }
      }

      private bool _posDatenLoaded = false;
      [Browsable(false)]
      public bool PosDatenLoaded
      {
        get { return _posDatenLoaded; }
        set { _posDatenLoaded = value; }
      }

      private long _posDatenId = 0;
      public virtual long PosDatenId
      {
        get
        {
          if (this.PosDaten != null)
          {
            return this.PosDaten.Id;
          }
          // Das ist die totale Ausnahme!
          // RefenzId anstelle des Facadeobjekts besteht! Nur wenn Objekt selbst neu erstellt wird,
          // oder wirklich in den Sonderrollen benutzt wird: CopyForUpdate, AcceptChanges
          return _posDatenId;
        }
        set
        {
          if (_posDatenId == value)
          {
            return;
          }
          this._posDatenId = value;
          OnPropertyChanged("PosDatenId");
          this.Changed = true;

          // Sichtweise des Fremdschlüssel hat sich geändert
          // Zusätzlich zur Id wird auch das Objekt selbst gesetzt
          // -> Inkonsitenz!!!!
          // Folge: Löschen des Objekts nach dem Setzen der ID wird
          // andere KeyID in das zu löschende Obejekt setzen!
          if (_posDaten != null)
          {
            // Same sequence as for Gliederung. Clearing PosDaten zeroes _posDatenId, which is then
            // restored.
            if (_posDaten.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _posDatenId wird hier überschrieben
              this.PosDaten = null;
              this._posDatenLoaded = false;

              this._posDatenId = value;
              OnPropertyChanged("PosDatenId");
            }
          }
        }
      }


      /// <summary>
      /// Direct assignment that skips Changed and the id event.
      /// </summary>
      protected internal void SetPosDaten(GliederungPosDatenBase value, bool raisePropertyChanged)
      {
        this._posDaten = value;
        if (value == null)
        {
          this._posDatenId = 0;
        }
        else
        {
          this._posDatenId = value.Id;
        }
        if (raisePropertyChanged)
        {
          OnPropertyChanged("PosDaten");
        }
      }
      #endregion
      #region Equals

      public static bool BaseObjectEquals(GliederungExternVorlageBase x, GliederungExternVorlageBase y)
      {
        return BaseObjectEquals(x, y, true, null);
      }

      /// <summary>
      /// Compares ids, Vorlage and Typ. Without array fields, treatNullAndEmptyArrayAsEqual is
      /// unused; a null Vorlage differs from an empty one.
      /// </summary>
      public static bool BaseObjectEquals(GliederungExternVorlageBase x, GliederungExternVorlageBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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
          (ignoreProperty?.Invoke("GliederungId") == true || x.GliederungId == y.GliederungId) &&
          (ignoreProperty?.Invoke("PosDatenId") == true || x.PosDatenId == y.PosDatenId) &&
          (ignoreProperty?.Invoke("Vorlage") == true || x.Vorlage == y.Vorlage) &&
          (ignoreProperty?.Invoke("Typ") == true || x.Typ == y.Typ)
          )
        {
          return true;
        }
        return false;
      }
    #endregion
  }
}
