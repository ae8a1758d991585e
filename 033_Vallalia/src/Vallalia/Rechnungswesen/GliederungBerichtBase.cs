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
  /// Business object that ties a Gliederung and, optionally, a position data record to a report
  /// layout, with a report type. Each reference is held twice, as an object and as an id, and the
  /// setters keep the two in step.
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class GliederungBerichtBase : BaseObject
  {
    #region Constructors

    public GliederungBerichtBase()
      : base()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gliederung and Bericht are marked required, while PosDaten is not; all three cascade when
    /// the referred object is deleted.
    /// </summary>
    private GliederungBase _gliederung;
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual GliederungBase Gliederung
    {
      get { return _gliederung; }
      set
      {
        // This compares references. Assigning the same instance again raises no event and leaves
        // Changed untouched.
        if (_gliederung != value)
        {
          this._gliederung = value;
          // Changed is set before the id is synchronised. The id setter may also set Changed and
          // raise its own event, so listeners see GliederungId change before Gliederung.
          Changed = true;
          // A null object maps to id 0, so 0 stands for "no reference" in every id field.
          GliederungId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
        }
      }
    }

    private GliederungPosDatenBase _posDaten;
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

    private GliederungBerichtLayout _bericht;
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual GliederungBerichtLayout Bericht
    {
      get { return _bericht; }
      set
      {
        if (_bericht != value)
        {
          this._bericht = value;
          Changed = true;
          BerichtId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Bericht"));
        }
      }
    }

    private GliederungBerichtTypen _typ;
    public virtual GliederungBerichtTypen Typ
    {
      get { return _typ; }
      set
      {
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
      /// <summary>
      /// Only cleared here, by the id setter when it detaches a mismatching object; nothing in this
      /// class sets it to true.
      /// </summary>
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
        // The loaded object wins over the stored id. The stored id is only returned while no
        // object is attached.
        get
        {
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
          // Setting the id it already holds is a no-op, which also ends the recursion triggered
          // through the Gliederung setter.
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
            // If the new id does not match the attached object, the object is dropped so that the
            // object and the id cannot disagree. A matching object is kept.
            if (_gliederung.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _gliederungId wird hier überschrieben
              this.Gliederung = null;
              this._gliederungLoaded = false;

              // Restores the requested id after the nested setter reset it to 0. Without this line
              // the reference would be lost.
              this._gliederungId = value;
              OnPropertyChanged("GliederungId");
            }
          }
        }
      }


      /// <summary>
      /// Sets the object and id directly, bypassing Changed, the mismatch check and the id event.
      /// The caller decides whether a Gliederung event is raised.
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

      private bool _berichtLoaded = false;
      [Browsable(false)]
      public bool BerichtLoaded
      {
        get { return _berichtLoaded; }
        set { _berichtLoaded = value; }
      }

      private long _berichtId = 0;
      public virtual long BerichtId
      {
        get
        {
          if (this.Bericht != null)
          {
            return this.Bericht.Id;
          }
          // Das ist die totale Ausnahme!
          // RefenzId anstelle des Facadeobjekts besteht! Nur wenn Objekt selbst neu erstellt wird,
          // oder wirklich in den Sonderrollen benutzt wird: CopyForUpdate, AcceptChanges
          return _berichtId;
        }
        set
        {
          if (_berichtId == value)
          {
            return;
          }
          this._berichtId = value;
          OnPropertyChanged("BerichtId");
          this.Changed = true;

          // Sichtweise des Fremdschlüssel hat sich geändert
          // Zusätzlich zur Id wird auch das Objekt selbst gesetzt
          // -> Inkonsitenz!!!!
          // Folge: Löschen des Objekts nach dem Setzen der ID wird
          // andere KeyID in das zu löschende Obejekt setzen!
          if (_bericht != null)
          {
            if (_bericht.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _berichtId wird hier überschrieben
              this.Bericht = null;
              this._berichtLoaded = false;

              this._berichtId = value;
              OnPropertyChanged("BerichtId");
            }
          }
        }
      }


      protected internal void SetBericht(GliederungBerichtLayout value, bool raisePropertyChanged)
      {
        this._bericht = value;
        if (value == null)
        {
          this._berichtId = 0;
        }
        else
        {
          this._berichtId = value.Id;
        }
        if (raisePropertyChanged)
        {
          OnPropertyChanged("Bericht");
        }
      }
      #endregion

      #region Equals

      /// <summary>
      /// Compares with null and empty arrays treated as equal and no properties ignored.
      /// </summary>
      public static bool BaseObjectEquals(GliederungBerichtBase x, GliederungBerichtBase y)
      {
        return BaseObjectEquals(x, y, true, null);
      }

      /// <summary>
      /// Field-by-field value equality over the foreign-key ids and Typ, not over the referenced
      /// objects. There are no array fields here, so treatNullAndEmptyArrayAsEqual has no effect.
      /// ignoreProperty receives the property name; returning true skips that field.
      /// </summary>
      public static bool BaseObjectEquals(GliederungBerichtBase x, GliederungBerichtBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
      {
        // The same instance, or two nulls, count as equal.
        if (x == y)
        {
          return true;
        }
        if (x == null || y == null)
        {
          return false;
        }
        // All fields must match. A skipped field counts as matching.
        if (
          (ignoreProperty?.Invoke("GliederungId") == true || x.GliederungId == y.GliederungId) &&
          (ignoreProperty?.Invoke("PosDatenId") == true || x.PosDatenId == y.PosDatenId) &&
          (ignoreProperty?.Invoke("BerichtId") == true || x.BerichtId == y.BerichtId) &&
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
