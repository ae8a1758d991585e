/*
 * Holds the editable fields of a note and tracks edits to them. Each setter writes its backing
 * field only when the value really changes, then sets Changed and raises PropertyChanged. The
 * three references, Fachbereich, ZustSB and Aufgabe, are each kept twice: as an object and as a
 * long id. The object setter, the id setter and the Set… method keep these two in step, with 0
 * standing for no reference. BaseObjectEquals compares two notes field by field, using the ids
 * rather than the referenced objects.
 */
using System;
using System.ComponentModel;

using DrariRia;

namespace Vallalia.Kanzlei
{
  /// <summary>
  /// Bildet eine Notiz ab.
  /// </summary>
  [Serializable]
  public class NotizBase : BaseObject
  {
    /// <summary>
    /// Runs once before NotizBase is first used and adds the converter to TypeDescriptor's
    /// description of NotizStatus. After that, any TypeDescriptor lookup of a converter for
    /// NotizStatus finds it, also outside this class.
    /// </summary>
    static NotizBase()
    {
      TypeDescriptor.AddAttributes(typeof(NotizStatus), new TypeConverterAttribute(typeof(Vallalia.ComponentModel.NotizStatusConverter)));
    }

    #region Fields

    private NotizStatus _status;

    private string _betreff;

    private Fachbereiche _fachbereich;

    private NotizHerkunft _herkunft;

    private int _id1;

    private int _id2;

    private string _adresscode;

    private string _auftragscode;

    private SbBase _zustSB;

    private VorgangPrioritaet _prioritaet;

    private int _monatJahr;

    private ProzAufgabenList _aufgabe;

    #endregion

    #region Properties

    /// <summary>
    /// Bearbeitungsstatus der Notiz.
    /// </summary>
    public virtual NotizStatus Status
    {
      get { return _status; }
      set
      {
        // An equal value returns early, so assigning the same status neither marks the note
        // changed nor raises an event; every scalar setter below uses the same guard.
        if (_status != value)
        {
          _status = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Status"));
        }
      }
    }
    /// <summary>
    /// Betreff der Notiz.
    /// </summary>
    [Description("Betreff der Notiz."), Vallalia.ComponentModel.Required(true)]
    public virtual string Betreff
    {
      get { return _betreff; }
      set
      {
        // String == compares by value and is case-sensitive, and null and an empty string count as
        // different, so switching between them marks the note changed.
        if (_betreff != value)
        {
          _betreff = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Betreff"));
        }
      }
    }
    /// <summary>
    /// Optionaler Fachbereich der Notiz.
    /// </summary>
    [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull), Description("Optionaler Fachbereich der Notiz."), DefaultValue(null)]
    public virtual Fachbereiche Fachbereich
    {
      get { return _fachbereich; }
      set
      {
        // The check is by reference, so assigning a different instance with the same Id still
        // counts as a change and raises the event.
        if (!ReferenceEquals(_fachbereich, value))
        {
          _fachbereich = value;
          Changed = true;
          // Passing the new object's Id to the id setter lets that setter see the ids agree and
          // leave the object alone; null becomes 0. The FachbereichId event is raised before the
          // Fachbereich event.
          this.FachbereichId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Fachbereich"));
        }
      }
    }

    private bool _fachbereichLoaded;
    private long _fachbereichId;
    /// <summary>
    /// Writes object and id directly, without setting Changed and without a FachbereichId event,
    /// and leaves FachbereichLoaded as it is; the caller decides whether Fachbereich listeners hear
    /// of it.
    /// </summary>
    protected internal void SetFachbereich(Fachbereiche value, bool raisePropertyChanged)
    {
      this._fachbereich = value;
      if (value == null)
        this._fachbereichId = 0;
      else
        this._fachbereichId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("Fachbereich");

    }
    /// <summary>
    /// Only stored and read here; the id setter clears it when it drops a mismatching object, and
    /// nothing in this class sets it to true.
    /// </summary>
    [Browsable(false)]
    public bool FachbereichLoaded
    {
      get { return _fachbereichLoaded; }
      set { _fachbereichLoaded = value; }
    }
    public virtual long FachbereichId
    {
      // A set object wins over the stored id, so this follows Fachbereich.Id even if that changed
      // after assignment; without an object it returns the stored id, 0 meaning none.
      get { return Fachbereich?.Id ?? _fachbereichId; }
      set
      {
        if (_fachbereichId == value)
          return;

        _fachbereichId = value;
        OnPropertyChanged("FachbereichId");
        this.Changed = true;
        // An id that disagrees with the set object drops the object. Example: Fachbereich with Id
        // 5 is set and FachbereichId = 7 is assigned. The field becomes 7 and the event fires.
        // Then Fachbereich = null re-enters this setter with 0, which overwrites the field with 0.
        // The next lines therefore mark the reference as not loaded, write 7 back and raise
        // FachbereichId once more, so the getter then returns 7.
        if (_fachbereich != null && _fachbereich.Id != value)
        {
          this.Fachbereich = null;
          _fachbereichLoaded = false;
          _fachbereichId = value;
          OnPropertyChanged("FachbereichId");
        }
      }
    }

    /// <summary>
    /// Gibt an, mit welchem Programm diese Notiz erstellt wurde.
    /// </summary>
    [Description("Gibt an, mit welchem Programm diese Notiz erstellt wurde."), Vallalia.ComponentModel.ListBrowsable(false)]
    public virtual NotizHerkunft Herkunft
    {
      get { return _herkunft; }
      set
      {
        if (_herkunft != value)
        {
          _herkunft = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Herkunft"));
        }
      }
    }
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int Id1
    {
      get { return _id1; }
      set
      {
        if (_id1 != value)
        {
          _id1 = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Id1"));
        }
      }
    }
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int Id2
    {
      get { return _id2; }
      set
      {
        if (_id2 != value)
        {
          _id2 = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Id2"));
        }
      }
    }
    public virtual String Adresscode
    {
      get { return _adresscode; }
      set
      {
        if (_adresscode != value)
        {
          _adresscode = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Adresscode"));
        }
      }
    }
    public virtual string Auftragscode
    {
      get { return _auftragscode; }
      set
      {
        if (_auftragscode != value)
        {
          _auftragscode = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Auftragscode"));
        }
      }
    }
    [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull), DefaultValue(null)]
    public virtual SbBase ZustSB
    {
      get { return _zustSB; }
      set
      {
        // Same pairing as Fachbereich: a different instance counts as a change, and its Id, or 0
        // for null, goes through ZustSBId.
        if (!ReferenceEquals(_zustSB, value))
        {
          _zustSB = value;
          Changed = true;
          this.ZustSBId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("ZustSB"));
        }
      }
    }

    private bool _zustSBLoaded;
    private long _zustSBId;
    protected internal void SetZustSB(SbBase value, bool raisePropertyChanged)
    {
      this._zustSB = value;
      if (value == null)
        this._zustSBId = 0;
      else
        this._zustSBId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("ZustSB");

    }
    [Browsable(false)]
    public bool ZustSBLoaded
    {
      get { return _zustSBLoaded; }
      set { _zustSBLoaded = value; }
    }
    public virtual long ZustSBId
    {
      get { return ZustSB?.Id ?? _zustSBId; }
      set
      {
        if (_zustSBId == value)
          return;

        _zustSBId = value;
        OnPropertyChanged("ZustSBId");
        this.Changed = true;
        // Drops a set ZustSB whose Id differs, then restores the new id, because clearing the
        // object stored 0 in it.
        if (_zustSB != null && _zustSB.Id != value)
        {
          this.ZustSB = null;
          _zustSBLoaded = false;
          _zustSBId = value;
          OnPropertyChanged("ZustSBId");
        }
      }
    }

    public virtual VorgangPrioritaet Prioritaet
    {
      get { return _prioritaet; }
      set
      {
        if (_prioritaet != value)
        {
          _prioritaet = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Prioritaet"));
        }
      }
    }
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int MonatJahr
    {
      get { return _monatJahr; }
      set
      {
        if (_monatJahr != value)
        {
          _monatJahr = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("MonatJahr"));
        }
      }
    }
    [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull), DefaultValue(null)]
    public virtual ProzAufgabenList Aufgabe
    {
      get { return _aufgabe; }
      set
      {
        // Same pairing again for Aufgabe, with AufgabeId following the object's Id or 0.
        if (!ReferenceEquals(_aufgabe, value))
        {
          _aufgabe = value;
          Changed = true;
          this.AufgabeId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Aufgabe"));
        }
      }
    }

    private bool _aufgabeLoaded;
    private long _aufgabeId;
    protected internal void SetAufgabe(ProzAufgabenList value, bool raisePropertyChanged)
    {
      this._aufgabe = value;
      if (value == null)
        this._aufgabeId = 0;
      else
        this._aufgabeId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("Aufgabe");

    }
    [Browsable(false)]
    public bool AufgabeLoaded
    {
      get { return _aufgabeLoaded; }
      set { _aufgabeLoaded = value; }
    }
    public virtual long AufgabeId
    {
      get { return Aufgabe?.Id ?? _aufgabeId; }
      set
      {
        if (_aufgabeId == value)
          return;

        _aufgabeId = value;
        OnPropertyChanged("AufgabeId");
        this.Changed = true;
        // Drops a mismatching Aufgabe and keeps the assigned id, as in FachbereichId.
        if (_aufgabe != null && _aufgabe.Id != value)
        {
          this.Aufgabe = null;
          _aufgabeLoaded = false;
          _aufgabeId = value;
          OnPropertyChanged("AufgabeId");
        }
      }
    }


    #endregion

    /// <summary>
    /// Hides the base overloads with new; this one passes true and no filter, so every listed field
    /// takes part.
    /// </summary>
    public static new bool BaseObjectEquals(NotizBase x, NotizBase y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    /// <summary>
    /// Fields are checked in a fixed order, and the check stops at the first difference. References
    /// are compared through their Id getters, so two notes pointing at different instances with the
    /// same Id are equal, and so are two notes that both hold id 0.
    /// </summary>
    public static new bool BaseObjectEquals(NotizBase x, NotizBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // Catches the same instance and two nulls.
      if (ReferenceEquals(x, y))
        return true;

      if (x == null || y == null)
        return false;

      // Because && binds tighter than ||, a field for which ignoreProperty returns true is
      // skipped. The names passed are property names, so to skip a reference the caller must name
      // its id property, such as FachbereichId, not Fachbereich.
      if (ignoreProperty != null && ignoreProperty("Status") || x.Status == y.Status)
      {
        if (ignoreProperty != null && ignoreProperty("Betreff") || x.Betreff == y.Betreff)
        {
          if (ignoreProperty != null && ignoreProperty("FachbereichId") || x.FachbereichId == y.FachbereichId)
          {
            if (ignoreProperty != null && ignoreProperty("Herkunft") || x.Herkunft == y.Herkunft)
            {
              if (ignoreProperty != null && ignoreProperty("Id1") || x.Id1 == y.Id1)
              {
                if (ignoreProperty != null && ignoreProperty("Id2") || x.Id2 == y.Id2)
                {
                  if (ignoreProperty != null && ignoreProperty("Adresscode") || x.Adresscode == y.Adresscode)
                  {
                    if (ignoreProperty != null && ignoreProperty("Auftragscode") || x.Auftragscode == y.Auftragscode)
                    {
                      if (ignoreProperty != null && ignoreProperty("ZustSBId") || x.ZustSBId == y.ZustSBId)
                      {
                        if (ignoreProperty != null && ignoreProperty("Prioritaet") || x.Prioritaet == y.Prioritaet)
                        {
                          if (ignoreProperty != null && ignoreProperty("MonatJahr") || x.MonatJahr == y.MonatJahr)
                          {
                            if (ignoreProperty != null && ignoreProperty("AufgabeId") || x.AufgabeId == y.AufgabeId)
                            {
                              return true;
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Reached as soon as any compared field differs.
      return false;
    }
  }
}
