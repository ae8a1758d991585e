/*
 * Loads a BWA evaluation for one mandant. It fetches the evaluation definition and picks the
 * period that contains the stichtag, plus up to two periods one and two years earlier. It computes
 * one value per position and valid period, and bundles the results with the latest booking date
 * into a BWAuswertung. The period list from GetZeitraeume feeds both the booking-date lookup and
 * Calc, which runs one calculation spanning the earliest start and latest end of those periods.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Interop.Auswertungen;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;
using Vallalia.Util;

namespace Vallalia.Fibu
{
  /// <summary>
  /// Provides the methods to load a <see cref="BWAuswertung"/>.
  /// </summary>
  public static class BWAManager
  {
    /// <summary>
    /// Loads the specified <see cref="BWAuswertung"/>.
    /// </summary>
    /// <param name="vallaliaLw">The harddisk drive (e.g. U:\)</param>
    /// <param name="mandant">The mandant id</param>
    /// <param name="stichtag">The stichtag for which this BWA should be processed.</param>
    /// <param name="bwa"></param>
    /// <returns>The loaded <see cref="BWAuswertung"/> or <see langword="null"/> if its not found.</returns>
    public static BWAuswertung LoadBWAuswertung(string vallaliaLw, uint mandant, DateTime stichtag, uint bwa)
    {
      // The connection is opened here and disposed once the load returns, so the returned object
      // holds no open connection.
      using (VallaliaDbConnection conMand = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Rew, mandant, true))
      {
        return LoadBWAuswertung(conMand, vallaliaLw, mandant, stichtag, bwa);
      }
    }

    /// <summary>
    /// Loads the specified <see cref="BWAuswertung"/>.
    /// </summary>
    /// <param name="conMand">The database connection.</param>
    /// <param name="vallaliaLw">The harddisk drive (e.g. U:\)</param>
    /// <param name="mandant">The mandant id</param>
    /// <param name="stichtag">The stichtag for which this BWA should be processed.</param>
    /// <param name="bwa"></param>
    /// <returns>The loaded <see cref="BWAuswertung"/> or <see langword="null"/> if its not found.</returns>
    public static BWAuswertung LoadBWAuswertung(VallaliaDbConnection conMand, string vallaliaLw, uint mandant, DateTime stichtag, uint bwa)
    {
      if (conMand == null)
        throw new ArgumentNullException("conMand", "Keine Datenbankverbindung übergeben.");
      if (string.IsNullOrEmpty(vallaliaLw))
        throw new ArgumentException("Kein Laufwerk übergeben.", "vallaliaLw");
      if (mandant == 0)
        throw new ArgumentException("Keinen Mandanten übergeben.", "mandant");
      if (bwa == 0)
        throw new ArgumentException("Keine Auswertung übergeben.", "bwa");

      // A missing evaluation definition yields null rather than an exception.
      AuswertungBWA auswertung = AuswertungManager.GetBWAAuswertung(vallaliaLw, conMand, bwa);
      if (auswertung == null)
        return null;

      List<BWAZeitraum> zeitraeume = GetZeitraeume(ZeitraumManager.GetZeitraeume(conMand), stichtag);
      DateTime letztesBuchungsdatum = LetztesBuchungsdatum(conMand, zeitraeume);

      Dictionary<UInt32, Dictionary<BWAZeitraum, Decimal>> werte = Calc(vallaliaLw, mandant, zeitraeume, auswertung);
      return new BWAuswertung(vallaliaLw, mandant, stichtag, auswertung, zeitraeume, werte, letztesBuchungsdatum);
    }

    /// <summary>
    /// Number of comparison years added after the current period; each one steps back 12 months.
    /// </summary>
    private const int vorjahre = 2;

    private static List<BWAZeitraum> GetZeitraeume(Zeitraeume zeitraeume, DateTime stichtag)
    {
      List<BWAZeitraum> list = new List<BWAZeitraum>();

      Zeitraum zeitraum = zeitraeume.GetZeitraumByDate(stichtag);
      if (zeitraum == null)
        zeitraum = zeitraeume.GetLetztenZeitraum();
      // With no period at the stichtag and none at all, the list holds one default BWAZeitraum
      // whose IsValid is false, so Calc produces no values.
      if (zeitraum == null)
      {
        list.Add(new BWAZeitraum());
        return list;
      }

      // aktueller Zeitraum des Auswertungsstichtags.
      DateTime beginn;
      // The current period ends at the stichtag when the stichtag lies inside it; otherwise, as
      // after falling back to the last period, it runs to the period's Ende. Despite its name,
      // beginn holds this end date.
      if (zeitraum.Beginn <= stichtag && zeitraum.Ende >= stichtag)
        beginn = stichtag;
      else
        beginn = zeitraum.Ende;
      list.Add(new BWAZeitraum(zeitraum.Nummer, zeitraum.Beginn, beginn));

      // Keeps comparison dates on the month's last day: a stichtag on 28 February of a non-leap
      // year becomes 29 February in a leap year one year back.
      bool isLetzterTageszuDesMonats = beginn.Day == DateTime.DaysInMonth(beginn.Year, beginn.Month);

      // die Vergleichszeiträume
      int count = 0;
      DateTime newStichtag = beginn;
      while (count++ < vorjahre)
      {
        newStichtag = newStichtag.AddMonths(-12);
        if (isLetzterTageszuDesMonats)
          newStichtag = new DateTime(newStichtag.Year, newStichtag.Month, DateTime.DaysInMonth(newStichtag.Year, newStichtag.Month));

        // Each comparison period runs from the start of the period containing the shifted date up
        // to that date. The loop stops at the first year without a matching period, so at most
        // vorjahre entries follow the current one.
        zeitraum = zeitraeume.GetZeitraumByDate(newStichtag);
        if (zeitraum == null)
          break;
        list.Add(new BWAZeitraum(zeitraum.Nummer, zeitraum.Beginn, newStichtag));
      }

      return list;
    }

    private static Dictionary<uint, Dictionary<BWAZeitraum, decimal>> Calc(string vallaliaLw, uint mandant, List<BWAZeitraum> zeitraeume, AuswertungBWA auswertung)
    {
      Dictionary<uint, Dictionary<BWAZeitraum, decimal>> werte = new Dictionary<uint, Dictionary<BWAZeitraum, decimal>>();

      DateTime beginn;
      DateTime ende;
      if (TryGetMinMaxZeitraum(zeitraeume, out beginn, out ende))
      {
        // One BWABerechnung covers the earliest start to the latest end of all valid periods and
        // is disposed after every value is read.
        using (BWABerechnung b = new BWABerechnung(vallaliaLw, mandant, auswertung.Nummer, beginn, ende))
        {
          foreach (PositionBWA position in auswertung.Positionen)
          {
            Dictionary<BWAZeitraum, decimal> periodens;
            if (!werte.TryGetValue(position.ID, out periodens))
            {
              periodens = new Dictionary<BWAZeitraum, decimal>();
              werte.Add(position.ID, periodens);
            }

            foreach (BWAZeitraum zeitraum in zeitraeume)
            {
              if (zeitraum.IsValid)
              {
                // A column is added for each position and valid period pair, and the value for the
                // position ID is read from it.
                int spalte = b.AddSpalte(zeitraum.Beginn, zeitraum.Ende, string.Empty);
                periodens.Add(zeitraum, b.GetWert(spalte, (int)position.ID));
              }
            }
          }
        }
      }
      return werte;
    }

    private static DateTime LetztesBuchungsdatum(VallaliaDbConnection conMand, IEnumerable<BWAZeitraum> zeitraeume)
    {
      // Periods are scanned in list order, current period first. The scan stops at the first
      // booking date after MinValue, and MinValue is returned when no period has a booking.
      DateTime res = DateTime.MinValue;
      foreach (BWAZeitraum zeitraum in zeitraeume)
      {
        DateTime letztesBuchungsdatum = ErfassungsManager.LoadLetzteBuchungsdatum(conMand, zeitraum.Nummer, VallaliaErfBereich.Fibu);
        if (letztesBuchungsdatum > res)
        {
          res = letztesBuchungsdatum;
          break;
        }
      }
      return res;
    }

    private static bool TryGetMinMaxZeitraum(IEnumerable<BWAZeitraum> zeitraeume, out DateTime beginn, out DateTime ende)
    {
      bool foundSomething = false;
      // Starting from the extreme values lets the first valid period set both bounds. For example,
      // a current period and one a year earlier give the earlier one's start and the current one's
      // end.
      beginn = DateTime.MaxValue;
      ende = DateTime.MinValue;
      foreach (BWAZeitraum z in zeitraeume)
      {
        if (z.IsValid)
        {
          foundSomething = true;
          if (beginn > z.Beginn)
            beginn = z.Beginn;
          if (ende < z.Ende)
            ende = z.Ende;
        }
      }
      return foundSomething;
    }
  }

}
