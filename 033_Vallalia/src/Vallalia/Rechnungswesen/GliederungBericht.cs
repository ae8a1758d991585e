/*
 * Typed wrapper over GliederungBerichtBase that ties a report entry of one GliederungBerichtTypen
 * value to a Gliederung and, optionally, to its GliederungPositionDaten. Both internal
 * constructors reject the None type and a null Gliederung, and the three-argument one also
 * requires position data. The Gliederung and PosDaten properties store into the base properties
 * and convert back to the concrete types when read.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.ApplicationServices.Benutzerverwaltung;
using Vallalia.ApplicationServices.Lizenzen;
using Vallalia.AuthLib;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class GliederungBericht : GliederungBerichtBase
  {
    /// <summary>
    /// The public parameterless constructor leaves Gliederung, PosDaten and Typ unset; the Obsolete
    /// attribute only makes callers get a compiler warning.
    /// </summary>
    [Obsolete("Nur für interne Verwendung")]
    public GliederungBericht()
      : base()
    {
    }

    /// <summary>
    /// The type is checked before anything is assigned, so a None type throws even when the other
    /// arguments are valid.
    /// </summary>
    internal GliederungBericht(Gliederung gliederung,
      GliederungPositionDaten posDaten,
      GliederungBerichtTypen typ)
      : base()
    {
      if (typ == GliederungBerichtTypen.None)
        throw new ArgumentException("Keinen Typen angegeben.", "typ");

      Gliederung = (gliederung != null)
        ? (Gliederung)gliederung
        : throw new ArgumentNullException("gliederung");

      PosDaten = (posDaten != null)
        ? (GliederungPositionDaten)posDaten
        : throw new ArgumentNullException("posDaten");

      Typ = typ;
    }

    /// <summary>
    /// This variant takes no position data, so PosDaten keeps whatever the base constructor leaves
    /// in it.
    /// </summary>
    internal GliederungBericht(Gliederung gliederung, GliederungBerichtTypen typ)
      : base()
    {
      if (typ == GliederungBerichtTypen.None)
        throw new ArgumentException("Keinen Typen angegeben.", "typ");

      Gliederung = (gliederung != null)
        ? (Gliederung)gliederung
        : throw new ArgumentNullException("gliederung");

      Typ = typ;
    }
   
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
        // This uses as rather than a cast, so a base value of another type reads as null here
        // instead of throwing; the Gliederung getter above throws InvalidCastException in that
        // case.
        return base.PosDaten as GliederungPositionDaten;
      }

      set
      {
        base.PosDaten = value;
      }
    }

  }
}
