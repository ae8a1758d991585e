/*
 * Links a note to a document and records dispatch data for that link: a direction flag, the last
 * dispatch date and three integer numbers. Five references are each kept as an object plus a long
 * id, the same way NotizBase keeps its references: Notiz, Dokument, Person, Adresse and VersandIn,
 * which points at another NotizDokument. The object setter writes the id, the id setter drops a
 * set object whose Id disagrees, and the Set… methods write both fields without marking a change.
 * Scalar setters act only on a real change, then set Changed and raise PropertyChanged.
 * BaseObjectEquals compares two links field by field using the ids.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
  [Serializable]
  [ Vallalia.ComponentModel.DokumentActivator("Vallalia.Kanzlei.VorgangDokumentActivator, Vallalia.KanzleiLib.UI, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
  public class NotizDokument : BaseObject
  {
    /// <summary>
    /// Leaves every field at its default: references null, ids 0, Ausgang false and VersandAm
    /// DateTime.MinValue.
    /// </summary>
    public NotizDokument()
    {
    }

    #region Fields

    private NotizBase _notiz;

    private DokBase _dokument;

    private bool _ausgang;

    private DateTime _versandAm;

    private int _postbuch;

    private int _belegId;

    private int _pbAttId;

    private NotizPerson _person;

    private NotizAdresse _adresse;

    private NotizDokument _versandIn;

    #endregion

    #region Properties

    [Vallalia.ComponentModel.Required(true), Vallalia.ComponentModel.ListBrowsable(false), Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), DefaultValue(null)]
    public virtual NotizBase Notiz
    {
      get { return _notiz; }
      set
      {
        // A new instance replaces the old one even when both carry the same Id. The id then stays
        // as it is, because the id setter returns early on an equal value.
        if (!ReferenceEquals(_notiz, value))
        {
          _notiz = value;
          Changed = true;
          // Null gives 0, so clearing the note also clears NotizId; the NotizId event comes before
          // the Notiz event.
          this.NotizId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Notiz"));
        }
      }
    }

    private bool _notizLoaded;
    private long _notizId;
    /// <summary>
    /// Writes object and id without setting Changed, without a NotizId event and without touching
    /// NotizLoaded.
    /// </summary>
    protected internal void SetNotiz(NotizBase value, bool raisePropertyChanged)
    {
      this._notiz = value;
      if (value == null)
        this._notizId = 0;
      else
        this._notizId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("Notiz");

    }
    [Browsable(false)]
    public bool NotizLoaded
    {
      get { return _notizLoaded; }
      set { _notizLoaded = value; }
    }
    public virtual long NotizId
    {
      // Prefers the set note's Id over the stored one, and returns the stored id only when no note
      // is set.
      get { return Notiz?.Id ?? _notizId; }
      set
      {
        if (_notizId == value)
          return;

        _notizId = value;
        OnPropertyChanged("NotizId");
        this.Changed = true;
        // A mismatch with the set note drops the object. The id is written again afterwards
        // because clearing the object stores 0 in it.
        if (_notiz != null && _notiz.Id != value)
        {
          this.Notiz = null;
          _notizLoaded = false;
          _notizId = value;
          OnPropertyChanged("NotizId");
        }
      }
    }

    [Vallalia.ComponentModel.FullDisplayName("VORGANG-Dokument"), Vallalia.ComponentModel.Required(true), Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), Vallalia.ComponentModel.OnReferrerDeleted(Vallalia.ComponentModel.DeleteReferredAction.CascadeOrphaned), DefaultValue(null)]
    public virtual DokBase Dokument
    {
      get { return _dokument; }
      set
      {
        if (!ReferenceEquals(_dokument, value))
        {
          _dokument = value;
          Changed = true;
          // Same pairing for the document: its Id, or 0 for null, goes through DokumentId before
          // the Dokument event fires.
          this.DokumentId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
        }
      }
    }

    private bool _dokumentLoaded;
    private long _dokumentId;
    protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
    {
      this._dokument = value;
      if (value == null)
        this._dokumentId = 0;
      else
        this._dokumentId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("Dokument");

    }
    [Browsable(false)]
    public bool DokumentLoaded
    {
      get { return _dokumentLoaded; }
      set { _dokumentLoaded = value; }
    }
    public virtual long DokumentId
    {
      get { return this.Dokument?.Id ?? _dokumentId; }
      set
      {
        if (_dokumentId == value)
          return;

        _dokumentId = value;
        OnPropertyChanged("DokumentId");
        this.Changed = true;
        // Example: Dokument with Id 12 is set and DokumentId = 20 is assigned. The field becomes
        // 20 and the id event fires. Clearing Dokument re-enters this setter with 0, which stores
        // 0 and fires the id event; then the Dokument event fires. The next lines mark the
        // reference not loaded, store 20 again and fire the id event a third time, so DokumentId
        // then returns 20.
        if (_dokument != null && _dokument.Id != value)
        {
          this.Dokument = null;
          _dokumentLoaded = false;
          _dokumentId = value;
          OnPropertyChanged("DokumentId");
        }
      }
    }

    [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
    public virtual bool Ausgang
    {
      get { return _ausgang; }
      set
      {
        if (_ausgang != value)
        {
          _ausgang = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Ausgang"));
        }
      }
    }
    [ DisplayName("Versand am"), Description("Letztes Versanddatum") ]
    public virtual DateTime VersandAm
    {
      get { return _versandAm; }
      set
      {
        // DateTime inequality compares ticks only, so a value that differs only in Kind is treated
        // as unchanged and raises nothing.
        if (_versandAm != value)
        {
          _versandAm = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("VersandAm"));
        }
      }
    }
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int Postbuch
    {
      get { return _postbuch; }
      set
      {
        if (_postbuch != value)
        {
          _postbuch = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Postbuch"));
        }
      }
    }
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int BelegId
    {
      get { return _belegId; }
      set
      {
        if (_belegId != value)
        {
          _belegId = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("BelegId"));
        }
      }
    }
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual int PbAttId
    {
      get { return _pbAttId; }
      set
      {
        if (_pbAttId != value)
        {
          _pbAttId = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("PbAttId"));
        }
      }
    }
    [Vallalia.ComponentModel.ListBrowsable(false), Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), DefaultValue(null)]
    public virtual NotizPerson Person
    {
      get { return _person; }
      set
      {
        if (!ReferenceEquals(_person, value))
        {
          _person = value;
          Changed = true;
          // Same pairing for the person, with PersonId following the object's Id or 0.
          this.PersonId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Person"));
        }
      }
    }

    private bool _personLoaded;
    private long _personId;
    protected internal void SetPerson(NotizPerson value, bool raisePropertyChanged)
    {
      this._person = value;
      if (value == null)
        this._personId = 0;
      else
        this._personId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("Person");

    }
    [Browsable(false)]
    public bool PersonLoaded
    {
      get { return _personLoaded; }
      set { _personLoaded = value; }
    }
    public virtual long PersonId
    {
      get { return Person?.Id ?? _personId; }
      set
      {
        if (_personId == value)
          return;

        _personId = value;
        OnPropertyChanged("PersonId");
        this.Changed = true;
        // Drops a set person whose Id no longer matches, marks it not loaded and keeps the
        // assigned id.
        if (_person != null && _person.Id != value)
        {
          this.Person = null;
          _personLoaded = false;
          _personId = value;
          OnPropertyChanged("PersonId");
        }
      }
    }

    [Vallalia.ComponentModel.ListBrowsable(false), Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), DefaultValue(null)]
    public virtual NotizAdresse Adresse
    {
      get { return _adresse; }
      set
      {
        if (!ReferenceEquals(_adresse, value))
        {
          _adresse = value;
          Changed = true;
          // Same pairing for the address, through AdresseId.
          this.AdresseId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("Adresse"));
        }
      }
    }

    private bool _adresseLoaded;
    private long _adresseId;
    protected internal void SetAdresse(NotizAdresse value, bool raisePropertyChanged)
    {
      this._adresse = value;
      if (value == null)
        this._adresseId = 0;
      else
        this._adresseId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("Adresse");

    }
    [Browsable(false)]
    public bool AdresseLoaded
    {
      get { return _adresseLoaded; }
      set { _adresseLoaded = value; }
    }
    public virtual long AdresseId
    {
      get { return Adresse?.Id ?? _adresseId; }
      set
      {
        if (_adresseId == value)
          return;

        _adresseId = value;
        OnPropertyChanged("AdresseId");
        this.Changed = true;
        // Drops a mismatching address and restores the assigned id after clearing the object wrote
        // 0.
        if (_adresse != null && _adresse.Id != value)
        {
          this.Adresse = null;
          _adresseLoaded = false;
          _adresseId = value;
          OnPropertyChanged("AdresseId");
        }
      }
    }

    [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull), DefaultValue(null)]
    public virtual NotizDokument VersandIn
    {
      get { return _versandIn; }
      set
      {
        // The referenced object is of this same type; it is held and synced through the same
        // object/id pair as the other references.
        if (!ReferenceEquals(_versandIn, value))
        {
          _versandIn = value;
          Changed = true;
          this.VersandInId = value != null ? value.Id : 0;
          OnPropertyChanged(new PropertyChangedEventArgs("VersandIn"));
        }
      }
    }

    private bool _versandInLoaded;
    private long _versandInId;
    protected internal void SetVersandIn(NotizDokument value, bool raisePropertyChanged)
    {
      this._versandIn = value;
      if (value == null)
        this._versandInId = 0;
      else
        this._versandInId = value.Id;
      if (raisePropertyChanged)
        this.OnPropertyChanged("VersandIn");

    }
    [Browsable(false)]
    public bool VersandInLoaded
    {
      get { return _versandInLoaded; }
      set { _versandInLoaded = value; }
    }
    public virtual long VersandInId
    {
      // Returns the referenced entry's Id while one is set, otherwise the stored id.
      get { return VersandIn?.Id ?? _versandInId; }
      set
      {
        if (_versandInId == value)
          return;

        _versandInId = value;
        OnPropertyChanged("VersandInId");
        this.Changed = true;
        // A mismatch clears VersandIn and its loaded flag, then keeps the assigned id.
        if (_versandIn != null && _versandIn.Id != value)
        {
          this.VersandIn = null;
          _versandInLoaded = false;
          _versandInId = value;
          OnPropertyChanged("VersandInId");
        }
      }
    }


    #endregion

    /// <summary>
    /// Hides the base overloads with new; it passes true and no filter, so every listed field is
    /// compared.
    /// </summary>
    public static new bool BaseObjectEquals(NotizDokument x, NotizDokument y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first difference. References count as equal when
    /// their ids match, whether or not the same instances are set.
    /// </summary>
    public static new bool BaseObjectEquals(NotizDokument x, NotizDokument y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      if (ReferenceEquals(x, y))
        return true;

      if (x == null || y == null)
        return false;

      // A field is skipped when ignoreProperty returns true for its property name; references must
      // be named by their id property, such as NotizId.
      if (ignoreProperty != null && ignoreProperty("NotizId") || x.NotizId == y.NotizId)
      {
        if (ignoreProperty != null && ignoreProperty("DokumentId") || x.DokumentId == y.DokumentId)
        {
          if (ignoreProperty != null && ignoreProperty("Ausgang") || x.Ausgang == y.Ausgang)
          {
            // DateTime == looks at ticks only, so two dates that differ only in Kind compare
            // equal.
            if (ignoreProperty != null && ignoreProperty("VersandAm") || x.VersandAm == y.VersandAm)
            {
              if (ignoreProperty != null && ignoreProperty("Postbuch") || x.Postbuch == y.Postbuch)
              {
                if (ignoreProperty != null && ignoreProperty("BelegId") || x.BelegId == y.BelegId)
                {
                  if (ignoreProperty != null && ignoreProperty("PbAttId") || x.PbAttId == y.PbAttId)
                  {
                    if (ignoreProperty != null && ignoreProperty("PersonId") || x.PersonId == y.PersonId)
                    {
                      if (ignoreProperty != null && ignoreProperty("AdresseId") || x.AdresseId == y.AdresseId)
                      {
                        if (ignoreProperty != null && ignoreProperty("VersandInId") || x.VersandInId == y.VersandInId)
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

      // Reached as soon as any compared field differs.
      return false;
    }
  }
}
