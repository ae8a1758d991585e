/*
 * Holds one record's fields as change-tracked properties on top of BaseObject, plus a reference to
 * a GstKuerzungenBase object that is kept in step with a separate numeric id. A data setter does
 * nothing for an unchanged value; otherwise it stores the value, sets Changed and raises
 * PropertyChanged with the property's name. The object reference and KuerzungenId feed each other:
 * assigning the object rewrites the id, and assigning a different id drops a mismatching object
 * but keeps the new id. SetKuerzungen sets both without marking the record changed, and
 * BaseObjectEquals compares two records field by field, using the id rather than the object.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Vallalia.Steuern
{
  [Serializable]
  public class GstGrundbesitzBase : BaseObject
  {
    #region Declarations
    /// <summary>
    /// Id of the referenced object, which stays meaningful while _kuerzungen is null; whenever an
    /// object is held, the KuerzungenId getter reports that object's Id instead.
    /// </summary>
    private long _kuerzungenId;
    /// <summary>
    /// Besides its own property setter, only the KuerzungenId setter writes this flag, clearing it
    /// when it drops a referenced object whose Id no longer matches.
    /// </summary>
    private bool _kuerzungenLoaded;
    private GstKuerzungenBase _kuerzungen;
    private string _lageGrundstueck;
    private decimal _einheitswert;
    private decimal _anteilNutzungBetrieb;
    private GstGrundbesitzArt _grundbesitz;
    
    private int _orderKennung;

    private Guid _guid;


    #endregion

    #region Constructor
    public GstGrundbesitzBase()
    {

    }
    #endregion

    #region Properties
    #region Behavior properties
    [Vallalia.ComponentModel.Required(true)]
    [DefaultValue(null)]
    public virtual GstKuerzungenBase Kuerzungen
    {
      get 
      { 
        return _kuerzungen; 
      }
      set
      {
        if (_kuerzungen != value)
        {
          // The field is assigned before KuerzungenId so that the Id setter sees the new object,
          // whose Id matches, and leaves it in place; a null value yields id 0.
          _kuerzungen = value;
          Changed = true;
          KuerzungenId = value == null ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Kuerzungen"));
        }
      }
    }
    #endregion

    #region Data properties
    public virtual string LageGrundstueck
    {
      get 
      { 
        return _lageGrundstueck; 
      }
      set
      {
        // Equal values return early, so reassigning the current value neither sets Changed nor
        // raises PropertyChanged; every data property below follows the same rule.
        if (_lageGrundstueck != value)
        {
          _lageGrundstueck = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("LageGrundstueck"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal Einheitswert
    {
      get 
      { 
        return _einheitswert; 
      }
      set
      {
        if (_einheitswert != value)
        {
          _einheitswert = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("Einheitswert"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal AnteilNutzungBetrieb
    {
      get 
      { 
        return _anteilNutzungBetrieb; 
      }
      set
      {
        if (_anteilNutzungBetrieb != value)
        {
          _anteilNutzungBetrieb = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("AnteilNutzungBetrieb"));
        }
      }
    }
            
    public virtual GstGrundbesitzArt Grundbesitz
    {
      get 
      { 
        return _grundbesitz; 
      }
      set
      {
        if (_grundbesitz != value)
        {
          _grundbesitz = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("Grundbesitz"));
        }
      }
    }
            
    
    [DisplayFormat("0.")]
    public virtual int OrderKennung
    {
      get 
      { 
        return _orderKennung; 
      }
      set
      {
        if (_orderKennung != value)
        {
          _orderKennung = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("OrderKennung"));
        }
      }
    }
            
    
    public virtual Guid Guid
    {
      get 
      { 
        return _guid; 
      }
      set
      {
        if (_guid != value)
        {
          _guid = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("Guid"));
        }
      }
    }
            

    #endregion

    #region Store properties
      
    [Browsable(false)]
    public bool KuerzungenLoaded
    {
      get { return _kuerzungenLoaded; }
      protected internal set { _kuerzungenLoaded = value; }
    }

    
    
    /// <summary>
    /// Represents the Id of the referenced GstKuerzungen object.
    /// </summary>
    public long KuerzungenId
    {
      // Reads through the virtual Kuerzungen property, so a held object's Id wins over the stored
      // one, even if that Id changed after assignment.
      get
      {
        if (Kuerzungen == null)
        {
          return _kuerzungenId;
        }
        else
        {
          return Kuerzungen.Id;
        }
      }
      set
      {
        // Example: with a loaded object of Id 5, assigning 7 stores 7, the mismatch clears the
        // reference, and the id is then restored below.
        if (_kuerzungenId != value)
        {
          _kuerzungenId = value;
          Changed = true;
          if (_kuerzungen != null && _kuerzungen.Id != value)
          {
            // Clearing the reference runs the Kuerzungen setter, which assigns KuerzungenId 0 and
            // so resets _kuerzungenId; the next two lines mark the object unloaded and put the
            // requested id back.
            Kuerzungen = null;
            _kuerzungenLoaded = false;
            _kuerzungenId = value;
          }
        }
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// Assigns the reference and its id directly, without comparing to the old value or setting
    /// Changed, and raises PropertyChanged only when asked; KuerzungenLoaded is left as it was.
    /// </summary>
    protected internal void SetKuerzungen(GstKuerzungenBase value, bool raisePropertyChanged)
    {
      _kuerzungen = value;

      if (value == null)
      {
        _kuerzungenId = 0;
      }
      else
      {
        _kuerzungenId = value.Id;
      }

      if(raisePropertyChanged)
      {
        OnPropertyChanged(new PropertyChangedEventArgs("Kuerzungen"));
      }
    }
    /// <summary>
    /// A null argument throws ArgumentNullException naming that argument, so both records must
    /// exist.
    /// </summary>
    public static bool BaseObjectEquals(GstGrundbesitzBase x, GstGrundbesitzBase y)
    {
      if (x == null)
        throw new ArgumentNullException("x");

      if (y == null)
        throw new ArgumentNullException("y");

      // Records match when the ids are equal, not the referenced objects, so a record holding only
      // id 5 equals one holding a loaded object with Id 5; decimals compare by value, so 1.0
      // equals 1.00.
      return
        x.KuerzungenId == y.KuerzungenId 
         && x.LageGrundstueck == y.LageGrundstueck 
         && x.Einheitswert == y.Einheitswert 
         && x.AnteilNutzungBetrieb == y.AnteilNutzungBetrieb 
         && x.Grundbesitz == y.Grundbesitz 
         && x.OrderKennung == y.OrderKennung 
         && x.Guid == y.Guid;
    }
  }
}
