/*
 * Holds the add-back amounts of one calculation as change-tracked decimal properties on
 * BaseObject, plus a reference to a GstBerechnungBase object mirrored by a numeric BerechnungId. A
 * setter ignores an unchanged value; otherwise it stores the value, sets Changed and raises
 * PropertyChanged with the property's name. Assigning Berechnung writes its Id, or 0 for null,
 * into BerechnungId, and assigning an id that differs from a held object's Id drops that object
 * and marks it unloaded while keeping the new id. SetBerechnung sets reference and id without
 * setting Changed, and BaseObjectEquals compares two records by id and every amount.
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
  public class GstHinzurechnungenBase : BaseObject
  {
    #region Declarations
    /// <summary>
    /// Id of the referenced calculation; it is what remains when the object itself is not held, and
    /// it reads as 0 after a null reference is assigned.
    /// </summary>
    private long _berechnungId;
    /// <summary>
    /// Only the BerechnungId setter and this flag's own setter write it; a mismatching id resets it
    /// to false.
    /// </summary>
    private bool _berechnungLoaded;
    private GstBerechnungBase _berechnung;
    private decimal _hinzuGewinnAnteilKompl;
    private decimal _hinzuDividende;
    private decimal _hinzuVerlustPersG;
    private decimal _hinzuGewinnMindBeteil;
    private decimal _hinzuAuslSteuer;
    private decimal _hinzuAuslBetrieb;
    private decimal _hinzuSpende;
    private decimal _aufwendungZeitlichUeberlassung;
    

    #endregion

    #region Constructor
    public GstHinzurechnungenBase()
    {

    }
    #endregion

    #region Properties
    #region Behavior properties
    [Vallalia.ComponentModel.Required(true)]
    [DefaultValue(null)]
    public virtual GstBerechnungBase Berechnung
    {
      get 
      { 
        return _berechnung; 
      }
      set
      {
        if (_berechnung != value)
        {
          // Storing the object first means the BerechnungId assignment below finds an object whose
          // Id equals the new id, so it does not clear the reference it was just given.
          _berechnung = value;
          Changed = true;
          // A null calculation maps to id 0, which the Id setter treats as an ordinary new value.
          BerechnungId = value == null ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
        }
      }
    }
    #endregion

    #region Data properties
    [DisplayFormat("0.")]
    public virtual decimal HinzuGewinnAnteilKompl
    {
      get 
      { 
        return _hinzuGewinnAnteilKompl; 
      }
      set
      {
        // Only a different amount counts as a change; the same early return guards each decimal
        // property below, so redundant assignments raise no event.
        if (_hinzuGewinnAnteilKompl != value)
        {
          _hinzuGewinnAnteilKompl = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuGewinnAnteilKompl"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuDividende
    {
      get 
      { 
        return _hinzuDividende; 
      }
      set
      {
        if (_hinzuDividende != value)
        {
          _hinzuDividende = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuDividende"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuVerlustPersG
    {
      get 
      { 
        return _hinzuVerlustPersG; 
      }
      set
      {
        if (_hinzuVerlustPersG != value)
        {
          _hinzuVerlustPersG = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuVerlustPersG"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuGewinnMindBeteil
    {
      get 
      { 
        return _hinzuGewinnMindBeteil; 
      }
      set
      {
        if (_hinzuGewinnMindBeteil != value)
        {
          _hinzuGewinnMindBeteil = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuGewinnMindBeteil"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuAuslSteuer
    {
      get 
      { 
        return _hinzuAuslSteuer; 
      }
      set
      {
        if (_hinzuAuslSteuer != value)
        {
          _hinzuAuslSteuer = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuAuslSteuer"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuAuslBetrieb
    {
      get 
      { 
        return _hinzuAuslBetrieb; 
      }
      set
      {
        if (_hinzuAuslBetrieb != value)
        {
          _hinzuAuslBetrieb = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuAuslBetrieb"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal HinzuSpende
    {
      get 
      { 
        return _hinzuSpende; 
      }
      set
      {
        if (_hinzuSpende != value)
        {
          _hinzuSpende = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("HinzuSpende"));
        }
      }
    }
            
    [DisplayFormat("0.")]
    public virtual decimal AufwendungZeitlichUeberlassung
    {
      get 
      { 
        return _aufwendungZeitlichUeberlassung; 
      }
      set
      {
        if (_aufwendungZeitlichUeberlassung != value)
        {
          _aufwendungZeitlichUeberlassung = value;
          Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("AufwendungZeitlichUeberlassung"));
        }
      }
    }
            

    #endregion

    #region Store properties
      
    [Browsable(false)]
    public bool BerechnungLoaded
    {
      get { return _berechnungLoaded; }
      protected internal set { _berechnungLoaded = value; }
    }

    
    
    /// <summary>
    /// Represents the Id of the referenced GstBerechnung object.
    /// </summary>
    public long BerechnungId
    {
      // Goes through the virtual Berechnung property, so an override of it also changes which id
      // is reported here.
      get
      {
        if (Berechnung == null)
        {
          return _berechnungId;
        }
        else
        {
          return Berechnung.Id;
        }
      }
      set
      {
        // Comparing against the stored field rather than the getter means an id equal to the
        // stored one is ignored even if a held object reports a different Id.
        if (_berechnungId != value)
        {
          _berechnungId = value;
          Changed = true;
          // Example: held object Id 3, stored id 3, assigning 9: the field becomes 9, then the
          // reference is dropped because 3 differs from 9.
          if (_berechnung != null && _berechnung.Id != value)
          {
            // Dropping the reference goes through the Berechnung setter, which assigns
            // BerechnungId 0 and so overwrites the stored id; the following lines mark the
            // calculation unloaded and restore the requested id, leaving 9 in the example.
            Berechnung = null;
            _berechnungLoaded = false;
            _berechnungId = value;
          }
        }
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// Unlike the Berechnung setter, this neither compares with the old reference nor sets Changed,
    /// and it raises PropertyChanged only when raisePropertyChanged is true; BerechnungLoaded is
    /// not touched.
    /// </summary>
    protected internal void SetBerechnung(GstBerechnungBase value, bool raisePropertyChanged)
    {
      _berechnung = value;

      if (value == null)
      {
        _berechnungId = 0;
      }
      else
      {
        _berechnungId = value.Id;
      }

      if(raisePropertyChanged)
      {
        OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
      }
    }
    /// <summary>
    /// Throws ArgumentNullException for a null argument instead of treating two nulls as equal.
    /// </summary>
    public static bool BaseObjectEquals(GstHinzurechnungenBase x, GstHinzurechnungenBase y)
    {
      if (x == null)
        throw new ArgumentNullException("x");

      if (y == null)
        throw new ArgumentNullException("y");

      // The reference is compared through BerechnungId, so one record holding the loaded
      // calculation and another holding only its id are equal; decimal amounts compare
      // numerically, so trailing zeros do not matter.
      return
        x.BerechnungId == y.BerechnungId 
         && x.HinzuGewinnAnteilKompl == y.HinzuGewinnAnteilKompl 
         && x.HinzuDividende == y.HinzuDividende 
         && x.HinzuVerlustPersG == y.HinzuVerlustPersG 
         && x.HinzuGewinnMindBeteil == y.HinzuGewinnMindBeteil 
         && x.HinzuAuslSteuer == y.HinzuAuslSteuer 
         && x.HinzuAuslBetrieb == y.HinzuAuslBetrieb 
         && x.HinzuSpende == y.HinzuSpende 
         && x.AufwendungZeitlichUeberlassung == y.AufwendungZeitlichUeberlassung;
    }
  }
}
