/*
 * Links a Person to a Beziehungsart, and both links are Required. Each link is held as a loaded
 * object and as a long Id. The object setter pushes its Id into the Id setter, the Id getter
 * prefers the loaded object's Id, and setting a different Id drops the loaded object and clears
 * its Loaded flag. The Set methods assign object and Id together without marking Changed, and
 * equality and ToString build on the two links.
 */
#region Using directives

using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.DataClasses;
using Vallalia;

#endregion

namespace DrariRia
{
  [Serializable]
  [DisplayName("Beziehung")]
  public class Beziehung : BaseObject
  {
    #region Fields

    private Beziehungsart _art;
    private Person _person;
    private bool _artLoaded;
    private long _artId;
    private bool _personLoaded;
    private long _personId;

    #endregion

    #region Public Constructors

    public Beziehung()
    {
    }

    #endregion

    #region Public Methods and Operators

    [DisplayName("Art")]
    [Description("Art der Beziehung.")]
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Beziehungsart Art
    {
      get
      {
        return this._art;
      }
      set
      {
        // The object is stored before ArtId is set so the Id setter keeps it; null sets ArtId to
        // 0.
        if (this._art != value)
        {
          this._art = value;
          this.Changed = true;
          this.ArtId = value != null ? value.Id : 0L;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Art"));
        }
      }
    }

    [DisplayName("Person")]
    [Description("Die Person/Unternehmen.")]
    [Required(true)]
    [OnReferredDeleted(DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Person Person
    {
      get
      {
        return this._person;
      }
      set
      {
        if (this._person != value)
        {
          this._person = value;
          this.Changed = true;
          this.PersonId = value != null ? value.Id : 0L;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Person"));
        }
      }
    }

    [Browsable(false)]
    public bool ArtLoaded
    {
      get
      {
        // Plain flag with no event; the ArtId setter clears it when it drops a stale Art.
        return this._artLoaded;
      }
      set
      {
        // LazyLoaded
        this._artLoaded = value;
      }
    }

    public virtual long ArtId
    {
      // A loaded Art's Id wins; the stored Id serves while Art is not loaded.
      get
      {
        // ReferenzIdNullable für Lazy Loading
        return this.Art?.Id ?? this._artId;
      }
      set
      {
        if (this._artId == value)
        {
          return;
        }
        this._artId = value;
        this.OnPropertyChanged("ArtId");
        this.Changed = true;
        // Manuelles Update für den Fall, dass die Reference auch schon gesetzt ist:
        if (this._art != null && this._art.Id != value)
        {
          // Example: an Art with Id 2 is loaded and ArtId is set to 5. Clearing Art re-enters this
          // setter with 0, and the next lines reset ArtLoaded and restore 5, raising ArtId again.
          this.Art = null;
          this._artLoaded = false;
          this._artId = value;
          this.OnPropertyChanged("ArtId");
        }
      }
    }

    /// <summary>
    /// Assigns object and Id together without Changed or an ArtId event. The Art event is raised
    /// only when requested.
    /// </summary>
    protected internal void SetArt(Beziehungsart value, bool raisePropertyChanged)
    {
      this._art = value;
      if (value == null)
      {
        this._artId = 0;
      }
      else
      {
        this._artId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Art");
      }
    }

    [Browsable(false)]
    public bool PersonLoaded
    {
      get
      {
        return this._personLoaded;
      }
      set
      {
        // LazyLoaded
        this._personLoaded = value;
      }
    }

    public virtual long PersonId
    {
      // Mirrors ArtId for the Person link, including dropping a loaded Person whose Id no longer
      // matches.
      get
      {
        // ReferenzIdNullable für Lazy Loading
        return this.Person?.Id ?? this._personId;
      }
      set
      {
        if (this._personId == value)
        {
          return;
        }
        this._personId = value;
        this.OnPropertyChanged("PersonId");
        this.Changed = true;
        // Manuelles Update für den Fall, dass die Reference auch schon gesetzt ist:
        if (this._person != null && this._person.Id != value)
        {
          this.Person = null;
          this._personLoaded = false;
          this._personId = value;
          this.OnPropertyChanged("PersonId");
        }
      }
    }

    /// <summary>
    /// Counterpart of SetArt for Person.
    /// </summary>
    protected internal void SetPerson(Person value, bool raisePropertyChanged)
    {
      this._person = value;
      if (value == null)
      {
        this._personId = 0;
      }
      else
      {
        this._personId = value.Id;
      }
      if (raisePropertyChanged)
      {
        this.OnPropertyChanged("Person");
      }
    }

    public override string ToString()
    {
      // Uses each object's ToString, which for Art is its Bezeichnung. A null link prints as empty
      // text, so with no Art loaded the result starts with a space.
      return $"{this.Art} {this.Person}";
    }

    public static bool BaseObjectEquals(Beziehung x, Beziehung y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    /// <summary>
    /// Compares only ArtId and PersonId, so copies with and without loaded objects can be equal. An
    /// ignoreProperty that returns true for a name skips that Id.
    /// </summary>
    public static bool BaseObjectEquals(Beziehung x, Beziehung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      if (ReferenceEquals(x, y))
      {
        return true;
      }
      if (x == null || y == null)
      {
        return false;
      }
      return (((ignoreProperty?.Invoke(nameof(x.ArtId)) == true) || (x.ArtId == y.ArtId)) && (((ignoreProperty?.Invoke(nameof(x.PersonId)) == true) || (x.PersonId == y.PersonId))));
    }

    #endregion
  }
}
