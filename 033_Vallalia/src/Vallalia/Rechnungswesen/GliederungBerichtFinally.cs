/*
 * Stores a record that points to one GliederungPosBase and, optionally, one
 * GliederungBerichtLayout, and holds text, byte-array, date, enum and yes/no values. Each setter
 * does nothing when given the current value; otherwise it stores the value, sets Changed and
 * raises PropertyChanged. Each reference is paired with a long Id field. Assigning an object
 * writes its Id through the Id property, and assigning an Id that differs from the attached object
 * detaches that object. SetPosition and SetLayout write both fields without setting Changed.
 * BaseObjectEquals compares two records property by property and can skip properties by name.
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
  [Serializable]
  public class GliederungBerichtFinally : BaseObject
  {
    #region Constructors

    public GliederungBerichtFinally():base()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// While this field is non-null, PositionId reports its Id instead of _positionId.
    /// </summary>
    private GliederungPosBase _position;
    /// <summary>
    /// Position is declared required and cascading, while Layout below is optional and declared
    /// SetNull; nothing in this class enforces either attribute.
    /// </summary>
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual GliederungPosBase Position
    {
      get { return _position; }
      set
      {
        if (_position != value)
        {
          this._position = value;
          Changed = true;
          // Going through the PositionId setter raises a PositionId event before the Position
          // event below, and a null value stores 0. Because _position already holds the new
          // object, the detach branch in that setter is skipped.
          PositionId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Position"));
        }
      }
    }

    /// <summary>
    /// Same pairing with _layoutId as Position, so LayoutId is 0 until either an object or an Id is
    /// set.
    /// </summary>
    private GliederungBerichtLayout _layout;
    [OnReferredDeleted(DeleteReferrerAction.SetNull)]
    [DefaultValue(null)]
    public virtual GliederungBerichtLayout Layout
    {
      get { return _layout; }
      set
      {
        if (_layout != value)
        {
          this._layout = value;
          Changed = true;
          LayoutId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Layout"));
        }
      }
    }

    /// <summary>
    /// Strings compare by value here, so assigning equal text from another instance leaves Changed
    /// false.
    /// </summary>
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
    /// For byte arrays, != compares references. A new array with the same bytes counts as a change,
    /// while editing the stored array in place sets neither Changed nor an event.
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

    /// <summary>
    /// DisplayFormat shows only the date, but the setter stores the full DateTime. A time of day is
    /// kept, and two values on the same day with different times count as different.
    /// </summary>
    private DateTime _stichtag;
    [TypeConverter(typeof(DateConverter))]
    [Required(true), DisplayFormat("dd.MM.yyyy")]
    public virtual DateTime Stichtag
    {
      get { return _stichtag; }
      set
      {
        if (_stichtag != value)
        {
          this._stichtag = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Stichtag"));
        }
      }
    }

    private KontenwertArt _kontenwerte;
    public virtual KontenwertArt Kontenwerte
    {
      get { return _kontenwerte; }
      set
      {
        if (_kontenwerte != value)
        {
          this._kontenwerte = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Kontenwerte"));
        }
      }
    }

    private bool _erstBerechnung;
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool ErstBerechnung
    {
      get { return _erstBerechnung; }
      set
      {
        if (_erstBerechnung != value)
        {
          this._erstBerechnung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ErstBerechnung"));
        }
      }
    }

    private string _erlaeuterungsbericht;
    public virtual string Erlaeuterungsbericht
    {
      get { return _erlaeuterungsbericht; }
      set
      {
        if (_erlaeuterungsbericht != value)
        {
          this._erlaeuterungsbericht = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Erlaeuterungsbericht"));
        }
      }
    }

    /// <summary>
    /// The same reference test as InhaltUnicode applies, so only replacing the array reaches
    /// Changed.
    /// </summary>
    private byte[] _erlaeuterungsberichtUnicode;
    public virtual byte[] ErlaeuterungsberichtUnicode
    {
      get { return _erlaeuterungsberichtUnicode; }
      set
      {
        if (_erlaeuterungsberichtUnicode != value)
        {
          this._erlaeuterungsberichtUnicode = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("ErlaeuterungsberichtUnicode"));
        }
      }
    }

    private byte[] _ktoErlaeuterungen;
    public virtual byte[] KtoErlaeuterungen
    {
      get { return _ktoErlaeuterungen; }
      set
      {
        if (_ktoErlaeuterungen != value)
        {
          this._ktoErlaeuterungen = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("KtoErlaeuterungen"));
        }
      }
    }

    private bool _userChangedContent;
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool UserChangedContent
    {
      get { return _userChangedContent; }
      set
      {
        if (_userChangedContent != value)
        {
          this._userChangedContent = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("UserChangedContent"));
        }
      }
    }

    /// <summary>
    /// This flag is only stored and compared; nothing in this class reads it to treat the byte
    /// arrays differently.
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

    private bool _nurErlaeuterung;
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool NurErlaeuterung
    {
      get { return _nurErlaeuterung; }
      set
      {
        if (_nurErlaeuterung != value)
        {
          this._nurErlaeuterung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("NurErlaeuterung"));
        }
      }
    }

    private bool _calculateKuerzel;
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool CalculateKuerzel
    {
      get { return _calculateKuerzel; }
      set
      {
        if (_calculateKuerzel != value)
        {
          this._calculateKuerzel = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("CalculateKuerzel"));
        }
      }
    }
    #endregion

    #region For Performance
      /// <summary>
      /// The accessors hold no logic. Within this class, only the PositionId setter writes this
      /// flag, clearing it when it detaches a mismatched Position.
      /// </summary>
      private bool _positionLoaded = false;
      [Browsable(false)]
      public bool PositionLoaded
      {
        get { return _positionLoaded; }
        set { _positionLoaded = value; }
      }

      /// <summary>
      /// 0 means no position; the Position setter and SetPosition both write 0 for null.
      /// </summary>
      private long _positionId = 0;
      public virtual long PositionId
      {
        get
        {
          // The attached object wins over the field. If Position.Id changes after assignment, the
          // getter follows it while _positionId keeps the old number.
          if (this.Position != null)
          {
            return this.Position.Id;
          }
          // Das ist die totale Ausnahme!
          // RefenzId anstelle des Facadeobjekts besteht! Nur wenn Objekt selbst neu erstellt wird,
          // oder wirklich in den Sonderrollen benutzt wird: CopyForUpdate, AcceptChanges
          return _positionId;
        }
        set
        {
          // The early return checks the field, not the getter, so repeating the current key does
          // nothing even if an attached object reports another Id.
          if (_positionId == value)
          {
            return;
          }
          this._positionId = value;
          OnPropertyChanged("PositionId");
          this.Changed = true;

          // Sichtweise des Fremdschlüssel hat sich geändert
          // Zusätzlich zur Id wird auch das Objekt selbst gesetzt
          // -> Inkonsitenz!!!!
          // Folge: Löschen des Objekts nach dem Setzen der ID wird
          // andere KeyID in das zu löschende Obejekt setzen!
          if (_position != null)
          {
            // Example: Position with Id 5 attached, then PositionId = 7. _positionId becomes 7,
            // and Position = null runs the Position setter, which writes PositionId = 0 and raises
            // PositionId and Position. The lines below restore 7, so the events are PositionId,
            // PositionId, Position, PositionId.
            if (_position.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _positionId wird hier überschrieben
              this.Position = null;
              this._positionLoaded = false;

              // The nested Position = null call reset _positionId to 0, so without this line the
              // new key would be lost.
              this._positionId = value;
              OnPropertyChanged("PositionId");
            }
          }
        }
      }


      /// <summary>
      /// Writes object and key directly: Changed, PositionLoaded and the PositionId event stay
      /// untouched. It raises only a Position event, and only when raisePropertyChanged is true.
      /// </summary>
      protected internal void SetPosition(GliederungPosBase value, bool raisePropertyChanged)
      {
        this._position = value;
        if (value == null)
        {
          this._positionId = 0;
        }
        else
        {
          this._positionId = value.Id;
        }
        if (raisePropertyChanged)
        {
          OnPropertyChanged("Position");
        }
      }

      private bool _layoutLoaded = false;
      [Browsable(false)]
      public bool LayoutLoaded
      {
        get { return _layoutLoaded; }
        set { _layoutLoaded = value; }
      }

      /// <summary>
      /// Same pattern as PositionId: the getter prefers Layout.Id, and the setter detaches a Layout
      /// whose Id differs.
      /// </summary>
      private long _layoutId = 0;
      public virtual long LayoutId
      {
        get
        {
          if (this.Layout != null)
          {
            return this.Layout.Id;
          }
          // Das ist die totale Ausnahme!
          // RefenzId anstelle des Facadeobjekts besteht! Nur wenn Objekt selbst neu erstellt wird,
          // oder wirklich in den Sonderrollen benutzt wird: CopyForUpdate, AcceptChanges
          return _layoutId;
        }
        set
        {
          if (_layoutId == value)
          {
            return;
          }
          this._layoutId = value;
          OnPropertyChanged("LayoutId");
          this.Changed = true;

          // Sichtweise des Fremdschlüssel hat sich geändert
          // Zusätzlich zur Id wird auch das Objekt selbst gesetzt
          // -> Inkonsitenz!!!!
          // Folge: Löschen des Objekts nach dem Setzen der ID wird
          // andere KeyID in das zu löschende Obejekt setzen!
          if (_layout != null)
          {
            // Setting LayoutId to 0 while a layout is attached also takes this branch. It ends
            // with Layout null, LayoutId 0 and LayoutLoaded false.
            if (_layout.Id != value)
            {
              // hier entstehen die Interdenpendazen
              // _layoutId wird hier überschrieben
              this.Layout = null;
              this._layoutLoaded = false;

              this._layoutId = value;
              OnPropertyChanged("LayoutId");
            }
          }
        }
      }


      /// <summary>
      /// Mirror of SetPosition for the layout pair.
      /// </summary>
      protected internal void SetLayout(GliederungBerichtLayout value, bool raisePropertyChanged)
      {
        this._layout = value;
        if (value == null)
        {
          this._layoutId = 0;
        }
        else
        {
          this._layoutId = value.Id;
        }
        if (raisePropertyChanged)
        {
          OnPropertyChanged("Layout");
        }
      }
      #endregion
      #region Equals

      /// <summary>
      /// Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate.
      /// </summary>
      public static bool BaseObjectEquals(GliederungBerichtFinally x, GliederungBerichtFinally y)
      {
        return BaseObjectEquals(x, y, true, null);
      }

      /// <summary>
      /// The inherited Id is not compared, so two distinct records with identical values are equal.
      /// References are compared through their Id properties, so an attached object and a bare key
      /// with the same number match.
      /// </summary>
      public static bool BaseObjectEquals(GliederungBerichtFinally x, GliederungBerichtFinally y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
      {
        if (x == y)
        {
          return true;
        }
        if (x == null || y == null)
        {
          return false;
        }
        // A property is skipped when ignoreProperty returns true for its name. With a null
        // predicate, ?. yields null, which is not == true, so every property is compared. The &&
        // chain stops at the first mismatch, so later names are never passed to the predicate.
        // Example: n => n == "Inhalt" makes records that differ only in Inhalt equal.
        if (
          (ignoreProperty?.Invoke("PositionId") == true || x.PositionId == y.PositionId) &&
          (ignoreProperty?.Invoke("LayoutId") == true || x.LayoutId == y.LayoutId) &&
          (ignoreProperty?.Invoke("Inhalt") == true || x.Inhalt == y.Inhalt) &&
          (ignoreProperty?.Invoke("InhaltUnicode") == true || ArrayHelper.Equals(x.InhaltUnicode, y.InhaltUnicode, treatNullAndEmptyArrayAsEqual)) &&
          (ignoreProperty?.Invoke("Stichtag") == true || x.Stichtag == y.Stichtag) &&
          (ignoreProperty?.Invoke("Kontenwerte") == true || x.Kontenwerte == y.Kontenwerte) &&
          (ignoreProperty?.Invoke("ErstBerechnung") == true || x.ErstBerechnung == y.ErstBerechnung) &&
          (ignoreProperty?.Invoke("Erlaeuterungsbericht") == true || x.Erlaeuterungsbericht == y.Erlaeuterungsbericht) &&
          (ignoreProperty?.Invoke("ErlaeuterungsberichtUnicode") == true || ArrayHelper.Equals(x.ErlaeuterungsberichtUnicode, y.ErlaeuterungsberichtUnicode, treatNullAndEmptyArrayAsEqual)) &&
          (ignoreProperty?.Invoke("KtoErlaeuterungen") == true || ArrayHelper.Equals(x.KtoErlaeuterungen, y.KtoErlaeuterungen, treatNullAndEmptyArrayAsEqual)) &&
          (ignoreProperty?.Invoke("UserChangedContent") == true || x.UserChangedContent == y.UserChangedContent) &&
          (ignoreProperty?.Invoke("IsCompressed") == true || x.IsCompressed == y.IsCompressed) &&
          (ignoreProperty?.Invoke("NurErlaeuterung") == true || x.NurErlaeuterung == y.NurErlaeuterung) &&
          (ignoreProperty?.Invoke("CalculateKuerzel") == true || x.CalculateKuerzel == y.CalculateKuerzel)
          )
        {
          return true;
        }
        return false;
      }
    #endregion
  }
}
