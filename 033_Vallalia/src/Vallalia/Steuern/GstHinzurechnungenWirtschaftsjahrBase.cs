/*
 * Holds one business year's add-back values as change-tracked properties on BaseObject: decimal
 * amounts, two yes/no flags, the year itself, an ordering value and a Guid. It also references a
 * GstHinzurechnungenBase object, mirrored by HinzurechnungenId so the link survives while that
 * object is not held. A setter returns early on an unchanged value; otherwise it stores the value,
 * sets Changed and raises PropertyChanged with the property's name. Assigning Hinzurechnungen
 * rewrites the id, assigning a mismatching id drops the object and marks it unloaded,
 * SetHinzurechnungen sets both without setting Changed, and BaseObjectEquals compares records
 * field by field.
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
  public class GstHinzurechnungenWirtschaftsjahrBase : BaseObject
  {
    #region Declarations
    /// <summary>
    /// Id of the referenced GstHinzurechnungenBase; assigning a null object leaves 0 here, and
    /// while an object is held the getter reports that object's Id instead of this field.
    /// </summary>
    private long _hinzurechnungenId;
    /// <summary>
    /// Reset to false by the HinzurechnungenId setter when it drops an object whose Id no longer
    /// matches; its own setter is the only other writer.
    /// </summary>
    private bool _hinzurechnungenLoaded;
    private GstHinzurechnungenBase _hinzurechnungen;
    private decimal _hinzuRente;
    private bool _hinzuEntgeltSchuldDetail;
    private decimal _hinzuEntgeltSchuldEinzel;
    private bool _hinzuGewinnanteilDetail;
    private decimal _hinzuGewinnanteilEinzel;
    private decimal _hinzuMietebewegl;
    private decimal _hinzuMieteunbewegl;
    private decimal _hinzuLizenz;
    private decimal _hinzuLizenz50a;
    /// <summary>
    /// Unlike Hinzurechnungen, the business year is stored only as a value with no companion id
    /// field or loaded flag.
    /// </summary>
    private GstWirtschaftsjahr _wirtschaftsjahr;
    
    private int _orderKennung;

    private Guid _guid;


    #endregion

    #region Constructor
    public GstHinzurechnungenWirtschaftsjahrBase()
    {

    }
    #endregion

    #region Properties
    #region Behavior properties
    [Vallalia.ComponentModel.Required(true)]
    [DefaultValue(null)]
    public virtual GstHinzurechnungenBase Hinzurechnungen
    {
      get 
      { 
        return _hinzurechnungen; 
      }
      set
      {
        if (_hinzurechnungen != value)
        {
          // The object is stored before HinzurechnungenId is set, so the id setter finds a
          // matching Id and keeps the reference; null maps to id 0.
          _hinzurechnungen = value;
          Changed = true;
          HinzurechnungenId = value == null ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Hinzurechnungen"));
        }
      }
    }
    #endregion

    #region Data properties
    [DisplayFormat("0.")]
    public virtual decimal HinzuRente
    {
      get 
      { 
        return _hinzuRente; 
      }
      set
      {
        // Equal values return early without setting Changed or raising PropertyChanged; every
        // property below uses this guard.
        if (_hinzuRente != value)
        {
          _hinzuRente = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuRente"));
        }
      }
    }
            
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool HinzuEntgeltSchuldDetail
    {
      get 
      { 
        return _hinzuEntgeltSchuldDetail; 
      }
      set
      {
        // Flipping the flag counts as a change; setting it to its current value raises nothing.
        if (_hinzuEntgeltSchuldDetail != value)
        {
          _hinzuEntgeltSchuldDetail = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuEntgeltSchuldDetail"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuEntgeltSchuldEinzel
    {
      get 
      { 
        return _hinzuEntgeltSchuldEinzel; 
      }
      set
      {
        if (_hinzuEntgeltSchuldEinzel != value)
        {
          _hinzuEntgeltSchuldEinzel = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuEntgeltSchuldEinzel"));
        }
      }
    }
            
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool HinzuGewinnanteilDetail
    {
      get 
      { 
        return _hinzuGewinnanteilDetail; 
      }
      set
      {
        if (_hinzuGewinnanteilDetail != value)
        {
          _hinzuGewinnanteilDetail = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuGewinnanteilDetail"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuGewinnanteilEinzel
    {
      get 
      { 
        return _hinzuGewinnanteilEinzel; 
      }
      set
      {
        if (_hinzuGewinnanteilEinzel != value)
        {
          _hinzuGewinnanteilEinzel = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuGewinnanteilEinzel"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuMietebewegl
    {
      get 
      { 
        return _hinzuMietebewegl; 
      }
      set
      {
        if (_hinzuMietebewegl != value)
        {
          _hinzuMietebewegl = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuMietebewegl"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuMieteunbewegl
    {
      get 
      { 
        return _hinzuMieteunbewegl; 
      }
      set
      {
        if (_hinzuMieteunbewegl != value)
        {
          _hinzuMieteunbewegl = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuMieteunbewegl"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuLizenz
    {
      get 
      { 
        return _hinzuLizenz; 
      }
      set
      {
        if (_hinzuLizenz != value)
        {
          _hinzuLizenz = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuLizenz"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuLizenz50a
    {
      get 
      { 
        return _hinzuLizenz50a; 
      }
      set
      {
        if (_hinzuLizenz50a != value)
        {
          _hinzuLizenz50a = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuLizenz50a"));
        }
      }
    }
            
    [Vallalia.ComponentModel.Required(true)]
    public virtual GstWirtschaftsjahr Wirtschaftsjahr
    {
      get 
      { 
        return _wirtschaftsjahr; 
      }
      set
      {
        if (_wirtschaftsjahr != value)
        {
          // This setter only stores the year and raises PropertyChanged; no other property changes
          // in response.
          _wirtschaftsjahr = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));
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
    public bool HinzurechnungenLoaded
    {
      get { return _hinzurechnungenLoaded; }
      protected internal set { _hinzurechnungenLoaded = value; }
    }

    
    
    /// <summary>
    /// Represents the Id of the referenced GstHinzurechnungen object.
    /// </summary>
    public long HinzurechnungenId
    {
      get
      {
        // Reads through the virtual Hinzurechnungen property, so a held object's current Id takes
        // priority over the stored field.
        if (Hinzurechnungen == null)
        {
          return _hinzurechnungenId;
        }
        else
        {
          return Hinzurechnungen.Id;
        }
      }
      set
      {
        // The check is against the stored field, not the getter, so assigning the value already
        // stored does nothing even if a held object reports another Id.
        if (_hinzurechnungenId != value)
        {
          _hinzurechnungenId = value;
          Changed = true;
          // Example: held object Id 4, stored 4, assigning 8: the field becomes 8, and because 4
          // differs from 8 the reference is dropped.
          if (_hinzurechnungen != null && _hinzurechnungen.Id != value)
          {
            // The Hinzurechnungen setter called here assigns HinzurechnungenId 0 and so overwrites
            // the field; the next lines mark the object unloaded and restore the requested id,
            // leaving 8 in the example.
            Hinzurechnungen = null;
            _hinzurechnungenLoaded = false;
            _hinzurechnungenId = value;
          }
        }
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// Sets the reference and its id together without comparing to the old value or setting
    /// Changed, raising PropertyChanged only when raisePropertyChanged is true;
    /// HinzurechnungenLoaded keeps its value.
    /// </summary>
    protected internal void SetHinzurechnungen(GstHinzurechnungenBase value, bool raisePropertyChanged)
    {
      _hinzurechnungen = value;

      if (value == null)
      {
        _hinzurechnungenId = 0;
      }
      else
      {
        _hinzurechnungenId = value.Id;
      }

      if(raisePropertyChanged)
      {
        OnPropertyChanged(new PropertyChangedEventArgs("Hinzurechnungen"));
      }
    }
    /// <summary>
    /// Either argument being null throws ArgumentNullException naming it, so two null records are
    /// not reported as equal.
    /// </summary>
    public static bool BaseObjectEquals(GstHinzurechnungenWirtschaftsjahrBase x, GstHinzurechnungenWirtschaftsjahrBase y)
    {
      if (x == null)
        throw new ArgumentNullException("x");

      if (y == null)
        throw new ArgumentNullException("y");

      // The parent is compared through HinzurechnungenId, so a record holding only the id equals
      // one holding the loaded object with that Id; the remaining fields, flags and the Guid must
      // match exactly, and decimals compare by numeric value.
      return
        x.HinzurechnungenId == y.HinzurechnungenId 
         && x.HinzuRente == y.HinzuRente 
         && x.HinzuEntgeltSchuldDetail == y.HinzuEntgeltSchuldDetail 
         && x.HinzuEntgeltSchuldEinzel == y.HinzuEntgeltSchuldEinzel 
         && x.HinzuGewinnanteilDetail == y.HinzuGewinnanteilDetail 
         && x.HinzuGewinnanteilEinzel == y.HinzuGewinnanteilEinzel 
         && x.HinzuMietebewegl == y.HinzuMietebewegl 
         && x.HinzuMieteunbewegl == y.HinzuMieteunbewegl 
         && x.HinzuLizenz == y.HinzuLizenz 
         && x.HinzuLizenz50a == y.HinzuLizenz50a 
         && x.Wirtschaftsjahr == y.Wirtschaftsjahr 
         && x.OrderKennung == y.OrderKennung 
         && x.Guid == y.Guid;
    }
  }
}
