using System;
using System.Collections.Generic;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;

namespace Vallalia.Fibu
{
  /// <summary>
  /// Provides information about a <see cref="Vallalia.Stamm.Gliederungen.AuswertungBWA"/>.
  /// </summary>
  [Serializable]
  public class BWAuswertung
  {
    private readonly string vallaliaLw;
    private readonly uint mandantNr;
    private readonly DateTime stichtag;
    private readonly AuswertungBWA auswertung;
    private readonly List<BWAZeitraum> zeitraeume;
    /// <summary>
    /// Position ID to period to value, as built by BWAManager.
    /// </summary>
    private readonly Dictionary<uint, Dictionary<BWAZeitraum, Decimal>> werte;
    private readonly DateTime letztesBuchungsdatum;

    /// <summary>
    /// Serialization ctor.
    /// </summary>
    public BWAuswertung()
    {
    }

    internal BWAuswertung(string vallaliaLw, uint mandantNr, DateTime stichtag, AuswertungBWA auswertung, List<BWAZeitraum> zeitraeume, Dictionary<uint, Dictionary<BWAZeitraum, Decimal>> werte, DateTime letztesBuchungsdatum)
    {
      this.vallaliaLw = vallaliaLw;
      this.mandantNr = mandantNr;
      this.stichtag = stichtag;
      this.auswertung = auswertung;
      this.zeitraeume = zeitraeume;
      this.werte = werte;
      this.letztesBuchungsdatum = letztesBuchungsdatum;
    }

    /// <summary>
    /// Gets the Laufwerk (e.g. U:\)
    /// </summary>
    public string VallaliaLw
    {
      get { return this.vallaliaLw; }
    }
    
    /// <summary>
    /// Gets the Mandant id.
    /// </summary>
    public UInt32 MandantNr
    {
      get { return this.mandantNr; }
    }

    /// <summary>
    /// Gets the Stichtag for which this BWA is processed.
    /// </summary>
    public DateTime Stichtag
    {
      get { return this.stichtag; }
    }
    
    /// <summary>
    /// Gets the <see cref="Vallalia.Stamm.Gliederungen.AuswertungBWA"/> which is calculated.
    /// </summary>
    public AuswertungBWA Auswertung
    {
      get { return this.auswertung; }
    }
    
    /// <summary>
    /// Gets all <see cref="Zeitraum"/>s based on the given Stichtag,
    /// whereas the first <see cref="Zeitraum">Zeitäume</see> covers the Stichtag date.
    /// </summary>
    public List<BWAZeitraum> Zeitraeume
    {
      get { return this.zeitraeume; }
    }

    /// <summary>
    /// Gets the date of the last posting for a Zeitraum
    /// </summary>
    public DateTime LetztesBuchungsdatum
    {
      get { return this.letztesBuchungsdatum; }
    }

    /// <summary>
    /// Gets the Wert for the given <see cref="PositionBase.ID"/> and <see cref="Zeitraum"/>.
    /// </summary>
    /// <param name="id">The <see cref="PositionBase.ID"/>.</param>
    /// <param name="zeitraum">The <see cref="Zeitraum"/>.</param>
    /// <param name="wert">Will contain the Wert if the function returns <see langword="true"/></param>
    /// <returns><see langword="true"/> if Wert was found.</returns>
    public bool TryGetWert(UInt32 id, BWAZeitraum zeitraum, out Decimal wert)
    {
      Dictionary<BWAZeitraum, Decimal> dic;
      if (this.werte.TryGetValue(id, out dic))
      {
        // A missing position or missing period both report false with a zero value.
        if (dic.TryGetValue(zeitraum, out wert))
          return true;
      }
      wert = default(decimal);
      return false;
    }

    /// <summary>
    /// Gets an Enumerator which contains all <see cref="PositionBWA"/>
    /// which determine to be printed by checking the Zeile* fields and the
    /// value against <see cref="decimal.Zero"/>.
    /// </summary>
    public IEnumerable<PositionBWA> GetValidPositionen()
    {
      foreach (PositionBWA position in this.auswertung.Positionen)
      {
        // if the zeile should not be printed, we will not return anything.
        if (position.ZeileNichtdrucken == true)
          continue;
        // if the zeile must be printed, we will return anything.
        if (position.ZeileZwingendDrucken == true)
        {
          yield return position;
          continue;
        }
        switch (position.ZeilenArt)
        {
          // Percentage lines are always listed, whatever their own values are.
          case BWAZeilenArt.Prozentualmonatsbasisvormonat:
          case BWAZeilenArt.Prozentualmonatsbasisvorjahr:
          case BWAZeilenArt.Prozentualbasisvorjahr:
            yield return position;
            break;
          default:
            Dictionary<BWAZeitraum, Decimal> dic;
            if (this.werte.TryGetValue(position.ID, out dic))
            {
              // A line is shown as soon as any one period has a non-zero value; all-zero or absent
              // lines are hidden.
              foreach (decimal wert in dic.Values)
              {
                if (wert != decimal.Zero)
                {
                  yield return position;
                  break;
                }
              }
            }
            break;
        }
      }
    }
  }
}
