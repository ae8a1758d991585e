/*
 * Computes figures from a Gliederung for a Stichtag and a CalcZeitraum: the capital shortfall
 * below the Passiva equity position, profit or loss as the Aufwand plus Ertrag sums, the result
 * read from precomputed Gliederungswerte, a Gewinnkorrektur built from Steuerbilanz versus
 * Handelsbilanz differences, the base for 100-percent shares, and single account values. Most
 * public entry points validate the period and require IsLoaded(zeitraum) before doing any work.
 * Area sums go through GetSummeBereich and ValidSumPosition and then per-position GetWert calls.
 * The private GetWertKonto is the account-level leaf: it reads saldi through GetKontensaldo,
 * applies the Gliederungswechsel, Wechselkonto and sign rules, and stores the result in
 * cachedWerte under a key of position, account id and ignoreFlags. GetGewinnkorrektur temporarily
 * switches the shared AfaLoadingState while it computes missing periods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DrariRia;

namespace Vallalia.Rechnungswesen
{
  public partial class GliederungCalculator : IDisposable
  {
        /// <summary>
        /// Returns zero unless the Rechtsform in force at the Stichtag is flagged for
        /// Kapitalfehlbetrag. Otherwise it sums the account-assigned Normal and Ergebnisverwendung
        /// subpositions below the first visible Passiva Kapital position, negates that sum and
        /// clamps it at zero.
        /// </summary>
        public decimal GetKapitalfehlbetrag(Gliederung gliederung, DateTime stichtag, CalcZeitraum zeitraum)
    {
      MandantRechtsform rechtsform = null;
      // When consolidating for another Mandant, the Rechtsform comes from that Mandant in
      // mandantenPg; otherwise it comes from mandantPg. A failed lookup leaves rechtsform null,
      // which yields zero below.
      if (zeitraum.KonsoOrgValues && zeitraum.MandantId > 0 && zeitraum.MandantId != mandantPgId)
      {
        var m = default(Mandant);
        if (mandantenPg.TryGetValue(zeitraum.MandantId, out m) && m != null)
        {
          rechtsform = m.FindRechtsform(stichtag);
        }
      }
      else if (mandantPg != null)
      {
        rechtsform = mandantPg.FindRechtsform(stichtag);
      }

      if (rechtsform == null || rechtsform.Rechtsform == null || rechtsform.Rechtsform.IsRechtsformForKapitalfehlbetrag == false)
      {
        return 0;
      }

      var list = gliederung.GetPositionen();
      var posEigenkapital = default(GliederungPosition);
      // Only the first Kapital position in Passiva is used whose visibility is unknown (null) or
      // true; any later Kapital positions are ignored.
      foreach (var item in list)
      {
        if (item.CurrentDaten.Positionstyp == GliederungPositionstyp.Kapital && item.Bereich == GliederungBereich.Passiva)
        {
          var vis = IsVisible(item, stichtag);
          if (!vis.HasValue || vis.Value == true)
          {
            posEigenkapital = item;
            break;
          }
        }
      }

      if (posEigenkapital == null)
      {
        return 0;
      }

      var summe = 0M;
      // Positions are stored flat in outline order, so the subtree of the equity position is every
      // following entry until the first one with an Ebene at or above its own.
      for (var i = list.IndexOf(posEigenkapital) + 1; i < list.Count; i++)
      {
        var pos = list[i];
        if (pos.Ebene <= posEigenkapital.Ebene)//flaches Ende Unterpositionen
          break;
        // Positions whose value comes from their subpositions are skipped, because this loop
        // already visits every deeper level and would otherwise count those amounts twice.
        if (pos.Ebene > posEigenkapital.Ebene && (pos.CurrentDaten.WertUebernahme != GliederungWertUebernahme.SummeAusunterpositionFormelBeruecksichtigen))
        {
          var positionstyp = pos.CurrentDaten.Positionstyp;
          if (positionstyp == GliederungPositionstyp.Normal || positionstyp == GliederungPositionstyp.Ergebnisverwendung)
          {
            if (pos.CurrentDaten.Kontenzuordnung)
            {
              summe += GetWert(stichtag, zeitraum, pos);
            }
          }
        }

      }
      // Negation turns a negative equity sum into a positive shortfall. For example, subpositions
      // of 100 and -250 sum to -150, which is returned as 150; a sum of +300 becomes -300 and is
      // clamped to 0.
      summe *= -1;
      if (summe < 0)
      {
        summe = 0;
      }
      return summe;
    }



    /// <summary>
    /// Profit or loss is the Aufwand area sum plus the Ertrag area sum, as GetSummeBereich returns
    /// them. For example, Aufwand -400 and Ertrag 600 give 200.
    /// </summary>
    public decimal GetGewinnVerlust(Gliederung gliederung, DateTime stichtag, CalcZeitraum zeitraum)
    {
      if (!zeitraum.IsValid)
        throw new ArgumentException("Ungültigen Zeitraum angegeben.", "zeitraum");
      if (gliederung == null)
        throw new ArgumentNullException("gliederung");

      if (!IsLoaded(zeitraum))
        throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");

      return GetSummeBereich(gliederung, stichtag, zeitraum, GliederungBereich.Aufwand) + GetSummeBereich(gliederung, stichtag, zeitraum, GliederungBereich.Ertrag);
    }

    /// <summary>
    /// Prefers a result already stored in the precomputed values and otherwise falls back to
    /// recomputing the Aufwand plus Ertrag sum from the base Gliederung at the values' Stichtag.
    /// </summary>
    public decimal GetErgebnis(Gliederungswerte werte, CalcZeitraum zeitraum)
    {
      if (!zeitraum.IsValid)
        throw new ArgumentException("Ungültigen Zeitraum angegeben.", "zeitraum");
      if (werte == null)
        throw new ArgumentNullException("werte");

      if (!IsLoaded(zeitraum))
        throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");
      // The period must be one of the periods the values were built for, otherwise GetWert on the
      // positions has nothing to return for it.
      if (!werte.ZeitraumList.Contains(zeitraum))
        throw new InvalidOperationException("Der angegebene Zeitraum wurde nicht in der Werte Auflistung gefunden.");

      var pPW = werte.GetFlatPositions();
      // Flat positions are checked in list order, so the first visible position of type
      // SummeGewinnVerlust, SummeJahresueberschuss or SummeJahresfehlbetrag supplies the result.
      foreach (var pW in pPW)
      {
        if (pW.IsVisibleBy(new[] { zeitraum }, null))
        {
          if (pW.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.SummeGewinnVerlust)
          {
            return pW.GetWert(zeitraum);
          }
          if (pW.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.SummeJahresueberschuss)
          {
            return pW.GetWert(zeitraum);
          }
          if (pW.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.SummeJahresfehlbetrag)
          {
            return pW.GetWert(zeitraum);
          }
        }
      }

      return GetGewinnVerlust(werte.BaseGliederung, werte.Stichtag, zeitraum);
    }

        /// <summary>
        /// Returns the change in the Steuerbilanz/Handelsbilanz differences from the previous
        /// fiscal year to the current one. The current year runs from its start to endeDatum, and
        /// the previous year covers its full range.
        /// </summary>
        public decimal GetGewinnkorrektur(ManagerPool managerPool, Gliederungswerte werte, DateTime endeDatum)
        {
            if (managerPool == null)
                throw new ArgumentNullException("managerPool");
            if (werte == null)
                throw new ArgumentNullException("werte");

            // Fiscal years are loaded on demand through the MandantManager, so FindWirtschaftsjahr
            // has data to search.
            if (!werte.Mandant.WirtschaftsjahreLoaded)
                managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(werte.Mandant);

            var wjCurr = werte.Mandant.FindWirtschaftsjahr(endeDatum);
            // Without a fiscal year containing endeDatum there is nothing to compare, so the
            // result is zero.
            if (wjCurr == null)
                return decimal.Zero;

            var zeitraumSBCurr = new CalcZeitraum(wjCurr.Beginndatum, endeDatum, KontenwertArt.BilanzST);
            var zeitraumHBCurr = new CalcZeitraum(wjCurr.Beginndatum, endeDatum, KontenwertArt.Bilanz);
            var werteWork = werte;
            // The passed values are reused when they already hold one of the two current periods.
            // Otherwise new values are computed for exactly the SB and HB periods.
            if (!werteWork.ZeitraumList.Contains(zeitraumSBCurr) && !werteWork.ZeitraumList.Contains(zeitraumHBCurr))
            {
                // AfaLoadingState is an instance field shared with other calculations, so it is
                // disabled only for this computation and restored in finally, even when
                // GetPositionswerte throws.
                var afaStateLocalSave = AfaLoadingState;
                AfaLoadingState = AfaLoadingStates.Disable;
                try
                {
                    werteWork = GetPositionswerte(managerPool, werte.Stichtag, new List<CalcZeitraum> { zeitraumSBCurr, zeitraumHBCurr }, 0, GliederungswerteListenTypen.Default);
                }
                finally
                {
                    AfaLoadingState = afaStateLocalSave;
                }
            }
            decimal aktivaCurr; decimal passivaCurr;
            GetGewinnkorrekturInternal(werteWork, zeitraumSBCurr, zeitraumHBCurr, out aktivaCurr, out passivaCurr);

            // The previous fiscal year is the one containing the day before the current year
            // begins.
            var wjBef = werte.Mandant.FindWirtschaftsjahr(wjCurr.Beginndatum.AddDays(-1));

            var aktivaBef = decimal.Zero; var passivaBef = decimal.Zero;
            // When there is no previous year, the previous amounts stay zero and the result equals
            // the current differences.
            if (wjBef != null)
            {
                var zeitraumSBBef = new CalcZeitraum(wjBef.Beginndatum, wjBef.Endedatum, KontenwertArt.BilanzST);
                var zeitraumHBBef = new CalcZeitraum(wjBef.Beginndatum, wjBef.Endedatum, KontenwertArt.Bilanz);
                // Starts again from the passed values, because werteWork may still hold the
                // recomputed current-year values.
                werteWork = werte;
                if (!werteWork.ZeitraumList.Contains(zeitraumSBBef) && !werteWork.ZeitraumList.Contains(zeitraumHBBef))
                {
                    var afaStateLocalSave = AfaLoadingState;
                    AfaLoadingState = AfaLoadingStates.Disable;
                    try
                    {
                        werteWork = GetPositionswerte(managerPool, werte.Stichtag, new List<CalcZeitraum> { zeitraumSBBef, zeitraumHBBef }, 0, GliederungswerteListenTypen.Default);
                    }
                    finally
                    {
                        AfaLoadingState = afaStateLocalSave;
                    }
                }
                GetGewinnkorrekturInternal(werteWork, zeitraumSBBef, zeitraumHBBef, out aktivaBef, out passivaBef);
            }
            // For example, aktivaCurr 50 and aktivaBef 20 give 30, passivaCurr -10 and passivaBef
            // 5 give -15, and the result is 15.
            return (passivaCurr - passivaBef) + (aktivaCurr - aktivaBef);
        }


    /// <summary>
    /// Both periods must be valid, must carry the wert types BilanzST and Bilanz respectively, and
    /// must both be contained in the values. The method then accumulates the per-account
    /// differences of the visible Gewinnkorrektur positions into aktiva and passiva.
    /// </summary>
    private static void GetGewinnkorrekturInternal(Gliederungswerte werte, CalcZeitraum zeitraumSteuerbilanz, CalcZeitraum zeitraumHandelsbilanz, out decimal aktiva, out decimal passiva)
    {
      if (werte == null)
        throw new ArgumentNullException("werte");
      if (!zeitraumSteuerbilanz.IsValid)
        throw new ArgumentException("Ungültigen SB Zeitraum angegeben.", "zeitraumSteuerbilanz");
      if (!zeitraumHandelsbilanz.IsValid)
        throw new ArgumentException("Ungültigen HB Zeitraum angegeben.", "zeitraumHandelsbilanz");

      if (zeitraumSteuerbilanz.WertArt != KontenwertArt.BilanzST)
        throw new ArgumentException("SB Zeitraum ist nicht als SB deklariert.", "zeitraumSteuerbilanz");
      if (zeitraumHandelsbilanz.WertArt != KontenwertArt.Bilanz)
        throw new ArgumentException("HB Zeitraum ist nicht als HB deklariert.", "zeitraumHandelsbilanz");
      if (!werte.ZeitraumList.Contains(zeitraumSteuerbilanz))
        throw new InvalidOperationException("Der angegebene SB Zeitraum wurde nicht in der Werte Auflistung gefunden.");
      if (!werte.ZeitraumList.Contains(zeitraumHandelsbilanz))
        throw new InvalidOperationException("Der angegebene HB Zeitraum wurde nicht in der Werte Auflistung gefunden.");

      aktiva = decimal.Zero;
      passiva = decimal.Zero;
      var positionen = werte.GetFlatPositions();
      foreach (var pW in positionen)
      {
        if (Gliederung.IsPositionGewinnkorrektur(pW.Position, onlyVisible: true))
        {
          // A position counts when it is visible in either of the two periods, not necessarily in
          // both.
          if (pW.IsVisibleBy(new[] { zeitraumSteuerbilanz }, null) || pW.IsVisibleBy(new[] { zeitraumHandelsbilanz }, null))
          {
            foreach (var pwK in pW.Konten)
            {
              // Entries without a Konto are skipped, and accounts whose position lies outside
              // Aktiva and Passiva add nothing.
              if (pwK.Konto != null)
              {
                if (pwK.Position.Bereich == GliederungBereich.Aktiva)
                {
                  // Aktiva accumulates SB minus HB and Passiva accumulates HB minus SB. For
                  // example, an Aktiva account with SB 1000 and HB 800 adds 200, and a Passiva
                  // account with HB 500 and SB 450 adds 50.
                  aktiva += pwK.GetWert(zeitraumSteuerbilanz) - pwK.GetWert(zeitraumHandelsbilanz);
                }
                else if (pwK.Position.Bereich == GliederungBereich.Passiva)
                {
                  passiva += pwK.GetWert(zeitraumHandelsbilanz) - pwK.GetWert(zeitraumSteuerbilanz);
                }
              }
            }
          }
        }
      }

    }

        /// <summary>
        /// Returns the reference value for percentage columns. This is the sum of the visible
        /// positions flagged Kz100Proz in the position's area group, or the area sum when no such
        /// position exists. It returns null when the base cannot be determined.
        /// </summary>
        public decimal? GetWert100Prozent(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position)
        {
            if (!zeitraum.IsValid)
                throw new ArgumentException("Ungültigen Zeitraum angegeben.", "zeitraum");
            if (position == null)
                throw new ArgumentNullException("position");

            if (!IsLoaded(zeitraum))
                throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");

            var bereich = position.Bereich;
            var count100Proz = 0;
            var all100ProzFound = false;
            var wert = 0M;

            foreach (var posLoop in position.Gliederung.GetPositionen())
            {
                var posMatched = false;
                // Aktiva and Passiva match only their own area, while Ertrag, Aufwand and Ergebnis
                // all pool Aufwand and Ertrag positions. Sonstige matches only in a
                // KostenUndLeistungsrechnung, and any other area matches nothing.
                switch (bereich)
                {
                    case GliederungBereich.Aktiva:
                    case GliederungBereich.Passiva:
                        posMatched = posLoop.Bereich == bereich;
                        break;
                    case GliederungBereich.Ertrag:
                    case GliederungBereich.Aufwand:
                    case GliederungBereich.Ergebnis:
                        posMatched = posLoop.Bereich == GliederungBereich.Aufwand || posLoop.Bereich == GliederungBereich.Ertrag;
                        break;
                    case GliederungBereich.Sonstige:
                        posMatched = posLoop.Bereich == bereich && position.Gliederung.Typ == Gliederungstyp.KostenUndLeistungsrechnung;
                        break;
                    // For unlisted areas no position ever matches, so all100ProzFound stays false
                    // and the fallback switch below returns null.
                    default:
                        continue;
                }
                if (!posMatched)
                {
                    continue;
                }
                if (posLoop.CurrentDaten.Kz100Proz)
                {
                    var vis = IsVisible(posLoop, stichtag);
                    if (!vis.HasValue || vis.Value == true)
                    {
                        // In a KostenUndLeistungsrechnung only one flagged position is accepted;
                        // as soon as a second visible one is found, the result is null.
                        if (position.Gliederung.Typ == Gliederungstyp.KostenUndLeistungsrechnung)
                        {
                            count100Proz += 1;
                            if (count100Proz > 1)
                            {
                                return null;
                            }
                        }
                        all100ProzFound = true;
                        wert += GetWert(stichtag, zeitraum, posLoop);
                    }
                }
            }

            // The flag is set by any visible flagged position, so a flagged position whose value
            // is zero still stops the fallback and 0 is returned.
            if (all100ProzFound)
            {
                return wert;
            }
            else
            {
                // Sonstige reaches the default branch here, so a Sonstige area without a flagged
                // position yields null.
                switch (bereich)
                {
                    case GliederungBereich.Aktiva:
                    case GliederungBereich.Passiva:
                        return GetSummeBereich(position.Gliederung, stichtag, zeitraum, bereich);
                    case GliederungBereich.Ertrag:
                    case GliederungBereich.Aufwand:
                    case GliederungBereich.Ergebnis:
                        return GetSummeBereich(position.Gliederung, stichtag, zeitraum, GliederungBereich.Aufwand) + GetSummeBereich(position.Gliederung, stichtag, zeitraum, GliederungBereich.Ertrag);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Maps the area to its summary position type and adds GetWert for every position that
        /// ValidSumPosition accepts for that area.
        /// </summary>
        private decimal GetSummeBereich(Gliederung gliederung, DateTime stichtag, CalcZeitraum zeitraum, GliederungBereich bereich)
        {
            var typToSet = GliederungPositionstyp.Normal;
            
            // For areas without a case, typToSet stays Normal, which ValidSumPosition does not
            // accept, so the sum is zero.
            switch (bereich)
            {
                case GliederungBereich.Aktiva: typToSet = GliederungPositionstyp.SummeAktiva; break;
                case GliederungBereich.Passiva: typToSet = GliederungPositionstyp.SummePassiva; break;
                case GliederungBereich.Aufwand: typToSet = GliederungPositionstyp.SummeAufwand; break;
                case GliederungBereich.Ertrag: typToSet = GliederungPositionstyp.SummeErtrag; break;
                case GliederungBereich.Ergebnis: typToSet = GliederungPositionstyp.SummeErgebnisrechnung; break;
                case GliederungBereich.Aktiva2: typToSet = GliederungPositionstyp.Summe2Aktiva; break;
                case GliederungBereich.Passiva2: typToSet = GliederungPositionstyp.Summe2Passiva; break;
            }

            var summe = 0M;
            var poszList = gliederung.GetPositionen();
            foreach (var pos in poszList)
            {
                var allowFormelWert = false;
                // Formula positions take part in the sum only when their FormelWertuebernahme
                // targets the requested area group. InSumAP targets Aktiva and Passiva, InSumGuV
                // targets Ertrag and Aufwand, and Aktiva2Passiva2 targets the second balance
                // areas.
                if (pos.CurrentDaten.FormelErlauben && !string.IsNullOrEmpty(pos.CurrentDaten.Formel))
                {
                    switch (pos.CurrentDaten.FormelWertuebernahme)
                    {
                        case GliederungWertuebernahmeFormel.InSumAP:
                            allowFormelWert = (bereich == GliederungBereich.Aktiva || bereich == GliederungBereich.Passiva);
                            break;
                        case GliederungWertuebernahmeFormel.InSumGuV:
                            allowFormelWert = (bereich == GliederungBereich.Ertrag || bereich == GliederungBereich.Aufwand);
                            break;
                        case GliederungWertuebernahmeFormel.Aktiva2Passiva2:
                            allowFormelWert = (bereich == GliederungBereich.Aktiva2 || bereich == GliederungBereich.Passiva2);
                            break;
                    }
                }
                if (ValidSumPosition(bereich, typToSet, pos, checkBereich: true, allowFormelWert: allowFormelWert))
                {
                    summe += GetWert(stichtag, zeitraum, pos);
                }
            }
            return summe;
        }

        /// <summary>
        /// A position qualifies when it is Normal, Ergebnisverwendung or Alpha, does not take its
        /// value from subpositions, and carries a value source. The value source can be an account
        /// assignment, the Alpha type, an allowed formula or a Gliederungswechsel entry. The
        /// summary type must also match the position's area.
        /// </summary>
        static bool ValidSumPosition(GliederungBereich bereich, GliederungPositionstyp typToSet, GliederungPosition posGet, bool checkBereich, bool allowFormelWert)
        {
            var posGetBereich = posGet.Bereich;
            if (checkBereich && posGetBereich != bereich)
                return false;
            if (posGet.CurrentDaten.Positionstyp != GliederungPositionstyp.Normal && posGet.CurrentDaten.Positionstyp != GliederungPositionstyp.Ergebnisverwendung && posGet.CurrentDaten.Positionstyp != GliederungPositionstyp.Alpha)
                return false;
            if (posGet.CurrentDaten.WertUebernahme == GliederungWertUebernahme.SummeAusunterpositionFormelBeruecksichtigen)
                return false;
            if (posGet.CurrentDaten.Kontenzuordnung || posGet.CurrentDaten.Positionstyp == GliederungPositionstyp.Alpha
              || (allowFormelWert && posGet.CurrentDaten.FormelErlauben && !string.IsNullOrEmpty(posGet.CurrentDaten.Formel)) || posGet.GliederungswechselList.Count > 0)
            {
                // Summe, Zwischensumme and SummeGewinnVerlust accept any area that passed the
                // checkBereich test, while each area-specific summary type requires the matching
                // area. Any other type falls through to false.
                switch (typToSet)
                {
                    case GliederungPositionstyp.Summe:
                    case GliederungPositionstyp.Zwischensumme:
                    case GliederungPositionstyp.SummeGewinnVerlust:
                        return true;
                    case GliederungPositionstyp.SummeAktiva:
                        if (posGetBereich != GliederungBereich.Aktiva)
                            return false;
                        return true;
                    case GliederungPositionstyp.SummePassiva:
                        if (posGetBereich != GliederungBereich.Passiva)
                            return false;
                        return true;
                    case GliederungPositionstyp.SummeErgebnisrechnung:
                        if (posGetBereich != GliederungBereich.Ergebnis)
                            return false;
                        return true;
                    case GliederungPositionstyp.SummeErtrag:
                        if (posGetBereich != GliederungBereich.Ertrag)
                            return false;
                        return true;
                    case GliederungPositionstyp.SummeAufwand:
                        if (posGetBereich != GliederungBereich.Aufwand)
                            return false;
                        return true;
                    case GliederungPositionstyp.Summe2Aktiva:
                        if (posGetBereich != GliederungBereich.Aktiva2)
                            return false;
                        return true;
                    case GliederungPositionstyp.Summe2Passiva:
                        if (posGetBereich != GliederungBereich.Passiva2)
                            return false;
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums the values of the subpositions that follow the given position in the flat list of
        /// the calculator's gliederung. It stops at the first position at the same or a higher
        /// level.
        /// </summary>
        private decimal GetWertOberposition(GliederungPosition position, DateTime stichtag, CalcZeitraum zeitraum)
        {
            var poszList = gliederung.GetPositionen();

            var posOberListIdx = poszList.IndexOf(position);//aktuelle Pos-Pos
            var wert = 0M;

            var posBereich = position.Bereich;
            for (var i = posOberListIdx + 1; i < poszList.Count; i++)
            {
                var posSuche = poszList[i];

                if (posSuche.Ebene <= position.Ebene)
                {
                    break;
                }

                var posSucheBereich = posSuche.Bereich;
                // A change of area ends the subtree, except for a switch between Ertrag and
                // Aufwand, which are treated as one GuV block.
                if (posSucheBereich != posBereich)
                {
                    if ((posBereich != GliederungBereich.Ertrag && posBereich != GliederungBereich.Aufwand) || (posSucheBereich != GliederungBereich.Ertrag && posSucheBereich != GliederungBereich.Aufwand))
                    {
                        break;
                    }

                }

                bool formelUebernehmen, formelKebab; BooleanDefaultable wertUebernahmeKonten;
                Gliederung.IsPositionFormelUebernahmeInSumme(posSuche, out formelUebernehmen, out formelKebab, out wertUebernahmeKonten);
                // A position whose formula value is taken into the sum counts only when
                // formelKebab is also set. A position that takes over no formula falls back to the
                // same type and WertUebernahme rules as ValidSumPosition.
                if (formelUebernehmen && formelKebab)
                {
                    wert += GetWert(stichtag, zeitraum, posSuche);
                }
                else if (!formelUebernehmen)
                {
                    var pType = posSuche.CurrentDaten.Positionstyp;
                    if (pType != GliederungPositionstyp.Normal && pType != GliederungPositionstyp.Ergebnisverwendung && pType != GliederungPositionstyp.Alpha)
                    {
                        continue;
                    }

                    if (posSuche.CurrentDaten.WertUebernahme != GliederungWertUebernahme.SummeAusunterpositionFormelBeruecksichtigen)
                    {
                        wert += GetWert(stichtag, zeitraum, posSuche);
                    }
                }
            }
            return wert;

        }

        /// <summary>
        /// Looks up kontoId among the accounts of the position, with no Mandant filter. An account
        /// not found there yields 0 rather than an error.
        /// </summary>
        public decimal GetWertKonto(DateTime stichtag, CalcZeitraum zeitraum, GliederungPosition position, long kontoId)
        {
            if (!zeitraum.IsValid)
                throw new ArgumentException("Ungültigen Zeitraum angegeben.", "zeitraum");
            if (position == null)
                throw new ArgumentNullException("position");
            if (kontoId <= 0)
                throw new ArgumentException("Ungültige Konto Id angegeben.", "kontoId");

            if (!IsLoaded(zeitraum))
                throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");

            CalcKonto calcKonto;
            if (GetKontenInternal(stichtag, position, null).TryGetValue(kontoId, out calcKonto))
            {
                return GetWertKonto(stichtag, zeitraum, calcKonto);
            }
            return 0;
        }

        /// <summary>
        /// Computes one account's value for one position and period. It returns the cached value
        /// when present; otherwise it derives the saldo, applies the area-dependent zeroing and
        /// sign rules, and caches the result.
        /// </summary>
        private decimal GetWertKonto(DateTime stichtag, CalcZeitraum zeitraum, CalcKonto calcKonto)
        {
            const int actorVorzeichen = -1;

            if (!zeitraum.IsValid)
                throw new ArgumentException("Ungültigen Zeitraum angegeben.", nameof(zeitraum));
            if (calcKonto == null)
                throw new ArgumentNullException(nameof(calcKonto));


            if (!IsLoaded(zeitraum))
                throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");

            decimal? wert = null;

            // The cache key includes ignoreFlags, so values computed under different flag settings
            // are kept apart. A cached null is returned as 0.
            var pKontoId = new CacheKey(calcKonto.Position, calcKonto.Konto.Id, this.ignoreFlags);
            if (!CacheInAktiv && cachedWerte[zeitraum].TryGetValue(pKontoId, out wert))
            {
                return wert ?? 0;
            }

            // A period Kontenwert of 0 means the wert type is taken from the original position's
            // WertUebernahmeKonten.
            var calcWertart = zeitraum.Kontenwert == 0 ? ConvertToKontenwert(calcKonto.PositionOriginal.CurrentDaten.WertUebernahmeKonten) : zeitraum.Kontenwert;

            List<Sachkonto> verdichtungskonten;
            // With a Verdichtungskonto, the value is the sum of the saldi of all linked accounts
            // plus the account itself. Accounts without a saldo are skipped, and if none has one
            // the value stays null and becomes 0 below.
            if (UseVerdichtungskonto && GetKontenFromVerdichtungskonto(calcKonto.Konto.MandantId, calcKonto.Konto.Id, out verdichtungskonten))
            {
                var verdichtungskontoListe = new List<Konto>(verdichtungskonten);
                verdichtungskontoListe.Add(calcKonto.Konto);
                foreach (var verdKonto in verdichtungskontoListe)
                {
                    var kontensaldo = GetKontensaldo(stichtag, zeitraum, verdKonto, calcKonto.PositionOriginal.Bereich, calcWertart, calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto);
                    if (kontensaldo.HasValue)
                        wert = (wert ?? 0) + kontensaldo.Value;
                }
            }
            else
            {
                wert = GetKontensaldo(stichtag, zeitraum, calcKonto.Konto, calcKonto.PositionOriginal.Bereich, calcWertart, calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto);
            }

            if (wert == null)
            {
                wert = 0;
            }
            // The Gliederungswechsel, Wechselkonto and sign rules apply only to non-zero values.
            if (wert != 0)
            {
                if (calcKonto.WechselKonto == WechselkontoStatus.Gliederungswechsel)
                {
                    var posBereich = calcKonto.Position.Bereich;
                    // The whole account group under the outermost visible Gliederungswechsel
                    // position decides whether this account is shown on this side.
                    var poszSum = FindGliederungswechselKontenGruppe(stichtag, calcKonto.PositionOriginal, zeitraum, true);
                    var posenSaldenGepr = new Dictionary<GliederungPosBase, bool>();
                    var wertSum = 0M;
                    var posKBuffer = new List<long>();
                    foreach (var posK in poszSum)
                    {
                        var pruefungPos = false;
                        // Each position's condition is evaluated once and remembered, so a
                        // position contributing several accounts is not re-evaluated.
                        if (!posenSaldenGepr.TryGetValue(posK.PositionOriginal, out pruefungPos))
                        {
                            pruefungPos = true;//ok
                            // Concatenating with an empty string turns a null condition into an
                            // empty one, and an empty condition counts as satisfied.
                            var wenn = (posK.PositionOriginal.CurrentDaten.GliederungswechselWenn + "").Trim();
                            if (!string.IsNullOrEmpty(wenn))
                            {
                                pruefungPos = GetFormelWertHgb(stichtag, zeitraum, posK.PositionOriginal, wenn) != decimal.Zero;
                            }
                            posenSaldenGepr.Add(posK.PositionOriginal, pruefungPos);
                        }
                        // Account ids are counted once, because the group list can contain the
                        // same account from several positions.
                        if (pruefungPos && !posKBuffer.Contains(posK.Konto.Id))
                        {
                            posKBuffer.Add(posK.Konto.Id);
                            var calcWertArt = zeitraum.Kontenwert == 0 ? ConvertToKontenwert(posK.PositionOriginal.CurrentDaten.WertUebernahmeKonten) : zeitraum.Kontenwert;

                            var saldo = GetKontensaldo(stichtag, zeitraum, posK.Konto, posK.PositionOriginal.Bereich, calcWertArt, posK.WechselKonto == WechselkontoStatus.Wechselkonto);
                            wertSum = wertSum + (saldo ?? 0);
                        }
                    }
                    // The account is kept only when the group balance fits its side. Passiva and
                    // Ertrag keep it for a group sum of zero or less, and Aktiva and Aufwand keep
                    // it for a group sum above zero. For example, an Aktiva account of 300 in a
                    // group summing to -50 becomes 0.
                    if (posBereich == GliederungBereich.Passiva && wertSum > 0)
                    {
                        wert = 0;
                    }
                    else if (posBereich == GliederungBereich.Aktiva && wertSum <= 0)
                    {
                        wert = 0;
                    }
                    else if (posBereich == GliederungBereich.Ertrag && wertSum > 0)
                    {
                        wert = 0;
                    }
                    else if (posBereich == GliederungBereich.Aufwand && wertSum <= 0)
                    {
                        wert = 0;
                    }
                }
                else if (calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto)
                {
                    // A direct Wechselkonto keeps its value only when ValidWechselkontoWert
                    // accepts it for the original position's area.
                    if (!ValidWechselkontoWert(null, calcKonto.PositionOriginal.Bereich, wert ?? 0))
                    {
                        wert = 0;
                    }
                }

                // Vorzeichenwechsel flips the sign of the value, for example 120 to -120.
                if (Vorzeichenwechsel(calcKonto))
                {
                    wert = wert * actorVorzeichen;
                }
            }
            if (wert != null && calcKonto.Position.CurrentDaten.WertUebernahme == GliederungWertUebernahme.Vorzeichenumkehrung)
            {
                wert = wert.Value * 0.4M;
            }
            // The value is non-null at this point, so a later lookup with the same key returns
            // exactly this value; an existing entry is overwritten.
            if (!CacheInAktiv)
            {
                var pKonto = new CacheKey(calcKonto.Position, calcKonto.Konto.Id, this.ignoreFlags);
                if (!cachedWerte[zeitraum].ContainsKey(pKonto))
                {
                    cachedWerte[zeitraum].Add(pKonto, wert);
                }
                else
                {
                    cachedWerte[zeitraum][pKonto] = wert;
                }
            }
            return wert ?? 0;
        }

        /// <summary>
        /// Returns the accounts of the Gliederungswechsel group for pos: those of the top position
        /// and of every position in its subtree, filtered to the consolidated Mandant when one is
        /// set. The list can contain the same account more than once.
        /// </summary>
        private List<CalcKonto> FindGliederungswechselKontenGruppe(DateTime stichtag, GliederungPosition pos, CalcZeitraum zeitraum, bool checkOberPosition)
        {
            var poszList = pos.Gliederung.GetPositionen();
            GliederungPosition posTop = null;
            var posIdx = poszList.IndexOf(pos);
            if (checkOberPosition)
            {
                var ebene = pos.Ebene;
                // Walking backwards while lowering the tracked Ebene visits each ancestor once.
                // Later matches overwrite posTop, so the outermost visible ancestor that has a
                // Gliederungswechsel and no directly assigned Wechselkonten wins.
                for (var i = posIdx; i >= 0; i--)
                {
                    var posLoop = poszList[i];
                    if (posLoop.Ebene < ebene)
                    {
                        ebene = posLoop.Ebene;
                        if (posLoop.CurrentDaten.Gliederungswechsel != null && !posLoop.CurrentDaten.HasWechselkonten)//kein direkt zugewiesener Wechselkonto
                        {
                            var vis = IsVisible(posLoop, stichtag);
                            if (!vis.HasValue || vis.Value == true)
                            {
                                posTop = posLoop;
                            }
                        }
                    }
                }
            }
            // Without a qualifying ancestor, or when checkOberPosition is false, the group is
            // formed from pos itself.
            if (posTop == null)
            {
                posTop = pos;
            }

            var konten = new List<CalcKonto>();
            // Positions whose value is summed from their subpositions contribute no accounts of
            // their own; their subpositions are still collected by the loop below.
            if (posTop.CurrentDaten.WertUebernahme != GliederungWertUebernahme.SummeAusunterpositionFormelBeruecksichtigen)
            {
                konten.AddRange(GetKontenInternal(stichtag, posTop, zeitraum.KonsoOrgValues && zeitraum.MandantId != 0 ? new[] { zeitraum.MandantId } : null).Values);
            }

            posIdx = poszList.IndexOf(posTop);
            // Collection ends at the first following position at the top position's level or
            // higher, which marks the end of its subtree.
            for (var i = posIdx + 1; i < poszList.Count; i++)
            {
                var posLoop = poszList[i];
                if (posLoop.Ebene > posTop.Ebene && posLoop.CurrentDaten.WertUebernahme != GliederungWertUebernahme.SummeAusunterpositionFormelBeruecksichtigen)
                {
                    konten.AddRange(GetKontenInternal(stichtag, posLoop, zeitraum.KonsoOrgValues && zeitraum.MandantId != 0 ? new[] { zeitraum.MandantId } : null).Values);
                }
                else if (posLoop.Ebene <= posTop.Ebene)
                {
                    break;
                }

            }

            return konten;
        }
    }
}
