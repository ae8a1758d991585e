using System;

using Vallalia.ComponentModel;
using Vallalia.AuthLib;
using Vallalia.ApplicationServices.Benutzerverwaltung;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
	public class GliederungKonto : GliederungKonten
  {
    /// <summary>
    /// Gets or sets the gliederung value.
    /// </summary>
    public virtual Gliederung Gliederung
    {
      get
      {
        return (Gliederung)base.Gliederung;
      }

      set
      {
        base.Gliederung = value;
      }
    }

    /// <summary>
    /// Gets or sets the pos daten value.
    /// </summary>
    public virtual GliederungPositionDaten PosDaten
    {
      get
      {
        return (GliederungPositionDaten)base.PosDaten;
      }

      set
      {
        base.PosDaten = value;
      }
    }

    /// <summary>
    /// Gets or sets the wechselkonto pos value.
    /// </summary>
    public virtual GliederungPosition WechselkontoPos
    {
      get
      {
        return (GliederungPosition)base.WechselkontoPos;
      }

      set
      {
        // Only a change of reference tells the PosDaten wrapper to reload its accounts. Setting
        // the same position again triggers nothing.
        if (!ReferenceEquals(base.WechselkontoPos, value))
        {
          base.WechselkontoPos = value;

          //Konten im PosDaten-Konto-Wrapper invalidieren
          if (PosDaten != null)
            PosDaten.RaiseKontenChanged();
        }
      }
    }
    
    #region Wechselkonto

    /// <summary>
    /// Gets or sets the wechselkonto value.
    /// </summary>
    [CoverageExclude]
    public override bool Wechselkonto
    {
      get
      {
        return base.Wechselkonto;
      }

      set
      {
        if (base.Wechselkonto != value)
        {
          base.Wechselkonto = value;

          //Konten im PosDaten-Konto-Wrapper invalidieren
          if (PosDaten != null)
            PosDaten.RaiseKontenChanged();
        }
      }
    }
    #endregion

  }
}
