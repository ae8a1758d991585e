/*
 * Computes account-based values for the positions of a Gliederungswerte across a list of
 * CalcZeitraum periods. GetPositionskontenwerte builds one Positionkontenwert per position and
 * account from GetWertKonto and the cached kontenwerteByZeitraum sums. It then adds optional
 * per-asset values (through GetAfaBetrachtung), per-person values of Debitoren or Kreditoren
 * collective accounts (through GetPersonenSammelkonten) and condensed accounts. GetKontensaldo and
 * GetKontenwert read single account values, and only after the period has been loaded, since both
 * throw otherwise. GuVCheck folds the GuVSaldo1 and GuVSaldo3 positions into one, and
 * LoadPositionswerteKonsolidierungsMandanten expands periods per mandant before calculating.
 */
using Vallalia;
using Vallalia.Anlag.Lib;
using Vallalia.COM.Interop;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Vallalia.Rechnungswesen
{
  public partial class GliederungCalculator : IDisposable
  {
    /// <summary>
    /// Merges the GuVSaldo1 and GuVSaldo3 positions so that only one of them carries values, and
    /// changes nothing unless each type occurs exactly once and some Jahresabschluss or
    /// Monatsabschluss period contains the Stichtag. The target is chosen by the first closing
    /// period in list order where either saldo is nonzero. The other saldo is added into it for
    /// every period, not only closing ones, and the source is set to zero.
    /// </summary>
    private static void GuVCheck(Gliederungswerte gw)
    {
      Dictionary<GliederungPositionstyp, Positionwert> saldoPositionen = new Dictionary<GliederungPositionstyp, Positionwert>();
      foreach (Positionwert positionwert in gw.GetFlatPositions())
      {
        GliederungPositionstyp key = GliederungPositionstyp.GuVSaldo1;
        // Only the two saldo types are collected; every other position type reaches the continue
        // and is ignored.
        if (positionwert.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GuVSaldo1)
        {
          key = GliederungPositionstyp.GuVSaldo1;
        }
        else if (positionwert.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GuVSaldo3)
        {
          key = GliederungPositionstyp.GuVSaldo3;
        }
        else
          continue;
        // A second position of the same saldo type empties the collection, so the check below
        // returns without changing anything.
        if (saldoPositionen.ContainsKey(key))
        {
          saldoPositionen.Clear();
          break;
        }
        saldoPositionen.Add(key, positionwert);
      }
      if (!saldoPositionen.ContainsKey(GliederungPositionstyp.GuVSaldo1) || !saldoPositionen.ContainsKey(GliederungPositionstyp.GuVSaldo3))
        return;
      // Only used to test whether a matching period exists; if none matches it keeps its
      // default-constructed value, and IsValid decides whether the method continues.
      CalcZeitraum stichtagZeitraum = new CalcZeitraum();
      foreach (CalcZeitraum zeitraum in gw.ZeitraumList)
      {
        if (zeitraum.Beginn <= gw.Stichtag && zeitraum.Ende >= gw.Stichtag && (zeitraum.WertArt == KontenwertArt.Jahresabschluss || zeitraum.WertArt == KontenwertArt.Monatsabschluss))
        {
          stichtagZeitraum = zeitraum;
          break;
        }
      }
      if (!stichtagZeitraum.IsValid)
        return;
      // Defaults to Saldo3 when both saldos are zero in every closing period. Example: periods [A,
      // B], A has Saldo1 0 and Saldo3 5, so the target is Saldo3. If A has both at 0 and B has
      // Saldo1 3, the target is Saldo1.
      bool zuSaldo3 = true;
      foreach (CalcZeitraum zeitraum in gw.ZeitraumList)
      {
        if (zeitraum.WertArt == KontenwertArt.Jahresabschluss || zeitraum.WertArt == KontenwertArt.Monatsabschluss)
        {
          // Saldo1 is tested before Saldo3, so a period where both are nonzero picks Saldo1.
          if (saldoPositionen[GliederungPositionstyp.GuVSaldo1].GetWert(zeitraum) != Decimal.Zero)
          {
            zuSaldo3 = false;
            break;
          }
          if (saldoPositionen[GliederungPositionstyp.GuVSaldo3].GetWert(zeitraum) != Decimal.Zero)
          {
            zuSaldo3 = true;
            break;
          }
        }
      }
      // Tracks whether the merged target ends up zero in every period; once a nonzero value is
      // seen, the guarded re-check is skipped.
      bool alleNull = true;
      if (!zuSaldo3)
      {
        foreach (CalcZeitraum zeitraum in gw.ZeitraumList)
        {
          // Example: Saldo1 3 and Saldo3 -3 in one period give Saldo1 0 and Saldo3 0 for that
          // period.
          saldoPositionen[GliederungPositionstyp.GuVSaldo1].SetWert(zeitraum, saldoPositionen[GliederungPositionstyp.GuVSaldo1].GetWert(zeitraum) + saldoPositionen[GliederungPositionstyp.GuVSaldo3].GetWert(zeitraum));
          saldoPositionen[GliederungPositionstyp.GuVSaldo3].SetWert(zeitraum, Decimal.Zero);
          if (alleNull)
            alleNull = saldoPositionen[GliederungPositionstyp.GuVSaldo1].GetWert(zeitraum) == Decimal.Zero;
        }
      }
      else
      {
        foreach (CalcZeitraum zeitraum in gw.ZeitraumList)
        {
          // Mirror of the branch above, with Saldo3 as the receiving position.
          saldoPositionen[GliederungPositionstyp.GuVSaldo3].SetWert(zeitraum, saldoPositionen[GliederungPositionstyp.GuVSaldo3].GetWert(zeitraum) + saldoPositionen[GliederungPositionstyp.GuVSaldo1].GetWert(zeitraum));
          saldoPositionen[GliederungPositionstyp.GuVSaldo1].SetWert(zeitraum, Decimal.Zero);
          if (alleNull)
            alleNull = saldoPositionen[GliederungPositionstyp.GuVSaldo3].GetWert(zeitraum) == Decimal.Zero;
        }
      }
      if (!alleNull)
        return;
      // Reached only when the target is zero in all periods; the Saldo3 position is then flagged
      // to be shown although it holds no value.
      saldoPositionen[GliederungPositionstyp.GuVSaldo3].VisibleAlways = true;
    }

    /// <summary>
    /// Collects the distinct AfaWgKonto entries linked to an account, plus those of its condensed
    /// accounts when UseVerdichtungskonto is set. A non-Sachkonto yields an empty list. The
    /// dictionary serves only as a set of keys, so an AfA account reached from several Sachkonten
    /// appears once.
    /// </summary>
    private List<AfaWgKonto> FindAfaKonto(AfaWgPositionCollection afaPositionen, Konto kto, long kontenplan)
    {
      Dictionary<AfaWgKonto, object> afaKonten = new Dictionary<AfaWgKonto, object>();
      Sachkonto hauptSachkonto = kto as Sachkonto;
      if (hauptSachkonto == null)
        return afaKonten.Keys.ToList<AfaWgKonto>();
      List<Sachkonto> sachkonten = new List<Sachkonto>() { hauptSachkonto };
      List<Sachkonto> verdichteteKonten;
      if (this.UseVerdichtungskonto && GetKontenFromVerdichtungskonto(kto.MandantId, kto.Id, out verdichteteKonten))
        sachkonten.AddRange(verdichteteKonten);
      foreach (Sachkonto sachkonto in sachkonten)
      {
        // First match by Sachkonto id; the account-number search below runs only when this lookup
        // finds nothing.
        AfaWgKonto afaWgKonto = afaPositionen.FindKontoPerSachkontoId(sachkonto.Id);
        if (afaWgKonto != null)
        {
          if (!afaKonten.ContainsKey(afaWgKonto))
            afaKonten.Add(afaWgKonto, null);
        }
        else
        {
          string kontonummer = sachkonto.GetKontonummer(kontenplan);
          // Accounts with no number in the given Kontenplan are skipped rather than matched
          // against empty numbers.
          if (!string.IsNullOrEmpty(kontonummer))
          {
            foreach (AfaWgKonto afaKonto in afaPositionen.Konten)
            {
              // Number matching only considers AfA accounts with no PgSachkonto or with one from
              // another mandant, so an AfA account already bound to a Sachkonto of this mandant is
              // not matched by number.
              if (afaKonto.PgSachkonto == null || afaKonto.PgSachkonto.MandantId != kto.MandantId)
              {
                if (afaKonto.KontoNummer == kontonummer)
                {
                  // The first AfA account with the same number ends the search whether or not it
                  // was already collected, so at most one number match is added per Sachkonto.
                  if (afaKonten.ContainsKey(afaKonto))
                    break;
                  afaKonten.Add(afaKonto, null);
                  break;
                }
              }
            }
          }
        }
      }
      return afaKonten.Keys.ToList<AfaWgKonto>();
    }

    /// <summary>
    /// Builds the value object for one position and account. It first reads the account value for
    /// every period and the cached sums where present, then optionally adds per-asset AfA values,
    /// per-person values and condensed accounts to the same object. Throws if the calculator's
    /// cancellation token has been cancelled.
    /// </summary>
    private Positionkontenwert GetPositionskontenwerte(ManagerPool managerPool, Gliederungswerte gw, GliederungPosition gp, CalcKonto ck, bool fromVerbund, IEnumerable<(AfaWgKonto afaKonto, long kontoKonsolidierungsmandantId)> afaWgKonten)
    {
      CancellationToken.ThrowIfCancellationRequested();
      Dictionary<CalcZeitraum, Decimal> werte = new Dictionary<CalcZeitraum, Decimal>();
      Dictionary<CalcZeitraum, KontenwertSumme> summen = new Dictionary<CalcZeitraum, KontenwertSumme>();
      for (int index = 0; index < gw.ZeitraumList.Count; ++index)
      {
        werte.Add(gw.ZeitraumList[index], this.GetWertKonto(gw.Stichtag, gw.ZeitraumList[index], ck));
        Dictionary<long, KontenwertSumme> zeitraumWerte;
        KontenwertSumme kontenwertSumme;
        // Periods or accounts without a cached KontenwertSumme get no entry in summen, while werte
        // always gets one entry per period.
        if (this.kontenwerteByZeitraum.TryGetValue(gw.ZeitraumList[index], out zeitraumWerte) && zeitraumWerte.TryGetValue(ck.Konto.Id, out kontenwertSumme))
          summen.Add(gw.ZeitraumList[index], kontenwertSumme);
      }
      Positionkontenwert positionkontenwert = new Positionkontenwert(gw, gp, ck.Konto, werte, fromVerbund, Vorzeichenwechsel(ck), ck.WechselKonto == WechselkontoStatus.Wechselkonto, summen);
      // Asset values are added only for accounts without a consolidation mandant, or for any
      // account while AfA values load in Konsolidierung mode.
      if (ck.KonsMandantId == 0L || this.AfaLoadingState == AfaLoadingStates.Konsolidierung)
      {
        if (ck.Konto is Sachkonto && afaWgKonten != null && afaWgKonten.Any<(AfaWgKonto, long)>())
        {
          foreach ((AfaWgKonto afaWgKonto, long konsMandantId) in afaWgKonten)
          {
            List<AfaWirtschaftsgut> wirtschaftsgueter = new List<AfaWirtschaftsgut>();
            for (int index = 0; index < gw.ZeitraumList.Count; ++index)
            {
              // Collects each asset once, gathered over the end dates of all periods, so an asset
              // present at any period end is reported for every period.
              foreach (AfaWirtschaftsgut afaWirtschaftsgut in afaWgKonto.GetWirtschaftsgueter(gw.ZeitraumList[index].Ende, true))
              {
                if (!wirtschaftsgueter.Contains(afaWirtschaftsgut))
                  wirtschaftsgueter.Add(afaWirtschaftsgut);
              }
            }
            foreach (AfaWirtschaftsgut afaWirtschaftsgut in wirtschaftsgueter)
            {
              // Rebinds the local variable to a fresh dictionary; the dictionary already handed to
              // the Positionkontenwert constructor is not changed.
              werte = new Dictionary<CalcZeitraum, Decimal>();
              for (int index = 0; index < gw.ZeitraumList.Count; ++index)
              {
                // Stays zero for consolidation periods of another mandant, when no Betrachtung
                // applies, or when the asset has no condensed booking in the period.
                Decimal wert = new Decimal();
                if (!gw.ZeitraumList[index].IsKonsoZeitraum || gw.ZeitraumList[index].MandantId == konsMandantId)
                {
                  BetrachtungBilanz? afaBetrachtung = this.GetAfaBetrachtung(managerPool, gw.Stichtag, gw.ZeitraumList[index], konsMandantId);
                  if (afaBetrachtung.HasValue)
                  {
                    // The last argument is true only for the first period in the list.
                    AfaBerichtsBuchung verdichteteBuchung = afaWirtschaftsgut.GetVerdichteteBuchung(gw.ZeitraumList[index].Beginn, gw.ZeitraumList[index].Ende, afaBetrachtung.Value, true, false, index == 0);
                    if (verdichteteBuchung != null)
                      wert = gw.ZeitraumList[index].Kontenwert == Kontenwert.EB ? verdichteteBuchung.RestbuchwertBeginnWj : verdichteteBuchung.BuchwertAktuell;
                  }
                }
                werte.Add(gw.ZeitraumList[index], wert);
              }
              positionkontenwert.Wirtschaftsgueter.Add(new KontenWgWert(afaWgKonto, konsMandantId, gw, gp, afaWirtschaftsgut, werte, fromVerbund));
            }
          }
        }
      }
      HashSet<PersonenkontoSimple> personenkonten;
      Dictionary<CalcZeitraum, Dictionary<PersonenkontoSimple, Decimal>> personenkontenWerte;
      // The position's WertUebernahmeKonten setting becomes the Kontenwert used when a period does
      // not carry its own.
      if (this.GetPersonenSammelkonten(gw.Stichtag, gw.ZeitraumList, ck.Konto, gp.Bereich, GliederungCalculator.ConvertToKontenwert(gp.CurrentDaten.WertUebernahmeKonten), new bool?(ck.WechselKonto == WechselkontoStatus.Wechselkonto), out personenkonten, out personenkontenWerte))
      {
        bool vorzeichenWechsel = Vorzeichenwechsel(ck);
        // Sorted with KontenSimpleComparer so the order of the person entries does not depend on
        // HashSet order.
        foreach (PersonenkontoSimple personenkontoSimple in personenkonten.OrderBy<PersonenkontoSimple, PersonenkontoSimple>(x => x, new KontenSimpleComparer<PersonenkontoSimple>()))
        {
          werte = new Dictionary<CalcZeitraum, Decimal>();
          for (int index = 0; index < gw.ZeitraumList.Count; ++index)
          {
            Dictionary<PersonenkontoSimple, Decimal> zeitraumPersWerte;
            personenkontenWerte.TryGetValue(gw.ZeitraumList[index], out zeitraumPersWerte);
            Decimal persWert = new Decimal();
            // A period without person values, or a person without a value in that period, leaves
            // persWert at zero.
            zeitraumPersWerte?.TryGetValue(personenkontoSimple, out persWert);
            // The person values get the same sign change as the account itself.
            if (vorzeichenWechsel)
              persWert *= Decimal.MinusOne;
            werte.Add(gw.ZeitraumList[index], persWert);
          }
          positionkontenwert.Personenkonten.Add(new KontenPersKontoWert(gw, gp, ck.Konto, personenkontoSimple, werte, fromVerbund));
        }
      }
      List<Sachkonto> verdichteteKonten;
      // Any condensed accounts replace the existing KontenVerdichtet content rather than being
      // appended to it.
      if (this.UseVerdichtungskonto && GetKontenFromVerdichtungskonto(ck.Konto.MandantId, ck.Konto.Id, out verdichteteKonten))
      {
        positionkontenwert.KontenVerdichtet.Clear();
        positionkontenwert.KontenVerdichtet.AddRange(verdichteteKonten);
      }
      return positionkontenwert;
    }

    /// <summary>
    /// Chooses which balance view AfA values are read from. A null result means no AfA value for
    /// the period, and the caller then keeps zero. Fiscal years of the main mandant are loaded on
    /// first use.
    /// </summary>
    private BetrachtungBilanz? GetAfaBetrachtung(ManagerPool managerPool, DateTime stichtag, CalcZeitraum zr, long afaKonsMandId)
    {
      if (this.mandantPg != null && !this.mandantPg.WirtschaftsjahreLoaded)
        managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(this.mandantPg);
      Wirtschaftsjahr wirtschaftsjahr = this.mandantPg?.FindWirtschaftsjahr(stichtag);
      KontenwertArt wertArt = zr.WertArt;
      // Bilanz periods map to Jahresabschluss when there is no mandant or fiscal year, or the
      // fiscal year has two closing balance types, and otherwise to Monatsabschluss.
      if (zr.WertArt == KontenwertArt.Bilanz)
        wertArt = this.mandantPg == null || wirtschaftsjahr == null || wirtschaftsjahr.AbschlussBilanz.Length == 2 ? KontenwertArt.Jahresabschluss : KontenwertArt.Monatsabschluss;
      BetrachtungBilanz? betrachtung = new BetrachtungBilanz?();
      if (wertArt == KontenwertArt.Jahresabschluss)
      {
        // Jahresabschluss uses HandelsSteueBilanz unless the fiscal year's Gewinnermittlung is
        // Para4Abs3, which switches to Steuerbilanz.
        betrachtung = new BetrachtungBilanz?(BetrachtungBilanz.HandelsSteueBilanz);
        Wirtschaftsjahr konsWirtschaftsjahr;
        if (wirtschaftsjahr != null && wirtschaftsjahr.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
          betrachtung = new BetrachtungBilanz?(BetrachtungBilanz.Steuerbilanz);
        if (afaKonsMandId > 0L)
        {
          // For a consolidation mandant, HandelsSteueBilanz is dropped to null when that mandant's
          // fiscal year at the Stichtag has Handelsbilanz as its only closing balance type. A
          // mandant that cannot be loaded, or that has no such fiscal year, keeps
          // HandelsSteueBilanz.
          if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz && (konsWirtschaftsjahr = this.CheckLoadMandant(managerPool, afaKonsMandId)?.FindWirtschaftsjahr(stichtag)) != null && konsWirtschaftsjahr.AbschlussBilanz.Length == 1 && konsWirtschaftsjahr.AbschlussBilanz[0] == BuchungBilanzTypen.Handelsbilanz)
            betrachtung = new BetrachtungBilanz?();
        }
      }
      else if (wertArt == KontenwertArt.Monatsabschluss)
        betrachtung = new BetrachtungBilanz?(BetrachtungBilanz.Steuerbilanz);
      return betrachtung;
    }

    /// <summary>
    /// Expands the base periods of the main mandant into consolidation periods and calculates
    /// positions over them. Each base period is followed by one copy per mandant carrying that
    /// mandant's id and number. Example: two base periods and three mandants give eight periods in
    /// the order P1, P1-M1, P1-M2, P1-M3, P2, P2-M1 and so on.
    /// </summary>
    public Gliederungswerte LoadPositionswerteKonsolidierungsMandanten(
      ManagerPool managerPool,
      IEnumerable<Mandant> mandanten,
      DateTime stichtag,
      IEnumerable<KontenwertArt> wertArten,
      int anzahlVorjahre,
      bool monate,
      GliederungswerteListenTypen listenTyp,
      Kontenwert kontenwert)
    {
      if (managerPool == null)
        throw new ArgumentNullException(nameof (managerPool));
      if (mandanten == null)
        throw new ArgumentNullException(nameof (mandanten));
      if (wertArten == null)
        throw new ArgumentNullException(nameof (wertArten));
      // The time part is cut off so that period building and later Stichtag lookups work on whole
      // days.
      stichtag = stichtag.Date;
      long mandantId;
      List<CalcZeitraum> mandantenZeitraeume = this.GetMandantenZeitraeume(managerPool, stichtag, false, anzahlVorjahre, false, monate, wertArten, kontenwert, out mandantId);
      // The AfA consolidation flag is set only for Anlagespiegel lists while the calculator is in
      // Konsolidierung loading mode.
      bool afaKons = listenTyp == GliederungswerteListenTypen.Anlagespiegel && this.AfaLoadingState == GliederungCalculator.AfaLoadingStates.Konsolidierung;
      List<CalcZeitraum> zeitraeume = new List<CalcZeitraum>();
      foreach (CalcZeitraum mandantenZeitraum in mandantenZeitraeume)
      {
        zeitraeume.Add(mandantenZeitraum);
        foreach (Mandant mandant in mandanten)
        {
          zeitraeume.Add(new CalcZeitraum(mandantenZeitraum.Beginn, mandantenZeitraum.Ende, mandantenZeitraum.WertArt, mandant.Id, mandant.Nummer, kontenwert, afaKons));
        }
      }
      return this.GetPositionswerte(managerPool, stichtag, zeitraeume, mandantId, listenTyp);
    }

    /// <summary>
    /// Splits a Debitoren or Kreditoren collective account into per-person values for each period,
    /// keyed by the outer period. It returns false with null outputs when person accounts are
    /// ignored or the account is no such collective account. It returns true once any person list
    /// was found for a period, even if no nonzero value results.
    /// </summary>
    private bool GetPersonenSammelkonten(
      DateTime stichtag,
      IEnumerable<CalcZeitraum> zeitraeume,
      Konto konto,
      GliederungBereich bereich,
      Kontenwert wertTyp,
      bool? isWechselKonto,
      out HashSet<PersonenkontoSimple> personenkonten,
      out Dictionary<CalcZeitraum, Dictionary<PersonenkontoSimple, Decimal>> personenkontenWerte)
    {
      if (zeitraeume == null)
        throw new ArgumentNullException(nameof (zeitraeume));
      if (konto == null)
        throw new ArgumentNullException(nameof (konto));
      if (this.IgnorePersonenkonten)
      {
        personenkonten = null;
        personenkontenWerte = null;
        return false;
      }
      Sachkonto sachkonto = konto as Sachkonto;
      if (sachkonto == null || sachkonto.Funktion != Kontenfunktionen.Debitoren_Sammelkonto && sachkonto.Funktion != Kontenfunktionen.Kreditoren_Sammelkonto)
      {
        personenkonten = null;
        personenkontenWerte = null;
        return false;
      }
      bool found = false;
      personenkonten = new HashSet<PersonenkontoSimple>();
      personenkontenWerte = new Dictionary<CalcZeitraum, Dictionary<PersonenkontoSimple, Decimal>>();
      foreach (CalcZeitraum calcZeitraum in zeitraeume)
      {
        // Consolidation periods with KonsoOrgValues read values of their own mandant; all others
        // read the main mandant.
        long mandantId = calcZeitraum.KonsoOrgValues && calcZeitraum.IsKonsoZeitraum ? calcZeitraum.MandantId : this.mandantPgId;
        Mandant mandant;
        // Periods are skipped when the account belongs to another mandant or that mandant is not
        // loaded.
        if (konto.MandantId == mandantId && this.mandantenPg.TryGetValue(mandantId, out mandant) && mandant != null)
        {
          CalcZeitraum[] zeitraeumeMitUnter = new CalcZeitraum[1]
          {
            calcZeitraum
          };
          // For non-consolidation periods, PerskontenUnterZuHaupt adds periods of sub-mandants
          // with the same WertArt that fully cover this period, at most one per mandant (the first
          // in list order), so their person values are summed into this period.
          if ((!calcZeitraum.KonsoOrgValues || !calcZeitraum.IsKonsoZeitraum) && this.PerskontenUnterZuHaupt != null)
          {
            List<long> mandantIds = new List<long>();
            List<CalcZeitraum> unterZeitraeume = new List<CalcZeitraum>()
            {
              calcZeitraum
            };
            foreach (CalcZeitraum unterZeitraum in this.PerskontenUnterZuHaupt)
            {
              if (unterZeitraum.KonsoOrgValues && unterZeitraum.IsKonsoZeitraum && calcZeitraum.WertArt == unterZeitraum.WertArt && !mandantIds.Contains(unterZeitraum.MandantId) && unterZeitraum.Beginn <= calcZeitraum.Beginn && unterZeitraum.Ende >= calcZeitraum.Ende)
              {
                unterZeitraeume.Add(unterZeitraum);
                mandantIds.Add(unterZeitraum.MandantId);
              }
            }
            zeitraeumeMitUnter = unterZeitraeume.ToArray();
          }
          foreach (CalcZeitraum wertZeitraum in zeitraeumeMitUnter)
          {
            long wertMandantId = wertZeitraum.KonsoOrgValues && wertZeitraum.IsKonsoZeitraum ? wertZeitraum.MandantId : this.mandantPgId;
            Mandant wertMandant;
            if (this.mandantenPg.TryGetValue(wertMandantId, out wertMandant) && wertMandant != null)
            {
              // The fiscal year is looked up at the period end and falls back to the mandant's
              // current fiscal year.
              Wirtschaftsjahr wj = wertMandant.FindWirtschaftsjahr(calcZeitraum.Ende) ?? wertMandant.AktuellesWirtschaftsjahr;
              if (wj != null)
              {
                long sammelKontoId = 0;
                List<PersonenkontoSimple> kontenListe = null;
                if (sachkonto.Funktion == Kontenfunktionen.Debitoren_Sammelkonto)
                {
                  Dictionary<DateTime, PersonenkontoSimpleList> debitorenByStichtag;
                  PersonenkontoSimpleList debitoren;
                  // Person lists are cached per mandant and keyed by the Stichtag argument, not by
                  // the period dates.
                  if (this.debitorenPg.TryGetValue(wertMandantId, out debitorenByStichtag) && debitorenByStichtag.TryGetValue(stichtag, out debitoren) && debitoren != null)
                  {
                    kontenListe = new List<PersonenkontoSimple>();
                    kontenListe.AddRange(debitoren);
                  }
                  sammelKontoId = wj.SammelDebitorenId;
                }
                else if (sachkonto.Funktion == Kontenfunktionen.Kreditoren_Sammelkonto)
                {
                  Dictionary<DateTime, PersonenkontoSimpleList> kreditorenByStichtag;
                  PersonenkontoSimpleList kreditoren;
                  if (this.kreditorenPg.TryGetValue(wertMandantId, out kreditorenByStichtag) && kreditorenByStichtag.TryGetValue(stichtag, out kreditoren) && kreditoren != null)
                  {
                    kontenListe = new List<PersonenkontoSimple>();
                    kontenListe.AddRange(kreditoren);
                  }
                  sammelKontoId = wj.SammelKreditorenId;
                }
                if (kontenListe != null)
                {
                  found = true;
                  // Persons without their own SammelKontoId belong to the fiscal year's collective
                  // account. Persons with one belong only to the account whose id matches it.
                  bool istSammelkonto = sammelKontoId != 0L && sammelKontoId == konto.Id;
                  // A period's own Kontenwert takes precedence; the default value falls back to
                  // wertTyp.
                  Kontenwert kontenwert = calcZeitraum.Kontenwert == default(Kontenwert) ? wertTyp : calcZeitraum.Kontenwert;
                  foreach (PersonenkontoSimple personenkontoSimple in kontenListe)
                  {
                    if (personenkontoSimple.SammelKontoId == 0L && istSammelkonto || personenkontoSimple.SammelKontoId != 0L && personenkontoSimple.SammelKontoId == konto.Id)
                    {
                      Decimal? wert = new Decimal?();
                      KontenwertSumme kontenwertSumme;
                      if (this.kontenwerteByZeitraum[wertZeitraum].TryGetValue(personenkontoSimple.Id, out kontenwertSumme))
                      {
                        // Kontenwert kinds not handled here leave wert null, so the person is not
                        // counted.
                        switch (kontenwert)
                        {
                          case Kontenwert.SaldoMitEB:
                            wert = new Decimal?(kontenwertSumme.SaldoMitEB);
                            break;
                          case Kontenwert.SaldoOhneEB:
                            wert = new Decimal?(kontenwertSumme.SaldoOhneEB);
                            break;
                          case Kontenwert.UmbSoll:
                            wert = new Decimal?(kontenwertSumme.UmbSoll);
                            break;
                          case Kontenwert.UmbHaben:
                            wert = new Decimal?(kontenwertSumme.UmbHaben);
                            break;
                          case Kontenwert.JvzSoll:
                            wert = new Decimal?(kontenwertSumme.Soll);
                            break;
                          case Kontenwert.JvzHaben:
                            wert = new Decimal?(kontenwertSumme.Haben);
                            break;
                          case Kontenwert.EB:
                            wert = new Decimal?(kontenwertSumme.EB);
                            break;
                        }
                        if (wert.HasValue)
                        {
                          if (sachkonto.Funktion == Kontenfunktionen.Debitoren_Sammelkonto)
                          {
                            // Unless isWechselKonto is explicitly false, values whose sign
                            // contradicts the area are dropped. Example: a Debitoren person with
                            // -50 in an Aktiv position is dropped, and so is one with 20 in a
                            // Passiv position.
                            if ((!isWechselKonto.HasValue || isWechselKonto.Value) && (bereich == GliederungBereich.Aktiv && wert.Value < Decimal.Zero || bereich == GliederungBereich.Passiv && wert.Value > Decimal.Zero))
                              wert = new Decimal?();
                          }
                          else if (sachkonto.Funktion == Kontenfunktionen.Kreditoren_Sammelkonto)
                          {
                            if ((!isWechselKonto.HasValue || isWechselKonto.Value) && (bereich == GliederungBereich.Aktiv && wert.Value < Decimal.Zero || bereich == GliederungBereich.Passiv && wert.Value > Decimal.Zero))
                              wert = new Decimal?();
                          }
                          else
                            wert = new Decimal?();
                        }
                      }
                      // The period entry is created even when no value is added, so callers can
                      // find the period key.
                      if (!personenkontenWerte.ContainsKey(calcZeitraum))
                        personenkontenWerte.Add(calcZeitraum, new Dictionary<PersonenkontoSimple, Decimal>());
                      // Only nonzero values are stored, and values from several sub-mandant
                      // periods add up. Example: 100 for the main mandant plus 40 for a
                      // sub-mandant gives 140.
                      if (wert.GetValueOrDefault(Decimal.Zero) != Decimal.Zero)
                      {
                        personenkonten.Add(personenkontoSimple);
                        if (!personenkontenWerte[calcZeitraum].ContainsKey(personenkontoSimple))
                        {
                          personenkontenWerte[calcZeitraum].Add(personenkontoSimple, wert.Value);
                        }
                        else
                        {
                          personenkontenWerte[calcZeitraum][personenkontoSimple] = personenkontenWerte[calcZeitraum][personenkontoSimple] + wert.Value;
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
      // Iterates over a copy because persons are removed from the set inside the loop. Persons
      // whose summed values are zero in every period, such as 30 plus -30, are dropped.
      foreach (PersonenkontoSimple personenkontoSimple in personenkonten.ToList<PersonenkontoSimple>())
      {
        bool hatWert = false;
        foreach (CalcZeitraum zeitraum in zeitraeume)
        {
          Decimal wert;
          if (personenkontenWerte.TryGetValue(zeitraum, out Dictionary<PersonenkontoSimple, Decimal> zeitraumWerte) && zeitraumWerte.TryGetValue(personenkontoSimple, out wert) && wert != Decimal.Zero)
            hatWert = true;
        }
        if (!hatWert)
          personenkonten.Remove(personenkontoSimple);
      }
      return found;
    }

    /// <summary>
    /// Same as the overload below with isWechselKonto null, so the sign filter for person values
    /// applies.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Decimal? GetKontensaldo(
      DateTime stichtag,
      CalcZeitraum zeitraum,
      Konto konto,
      GliederungBereich bereich,
      Kontenwert wertTyp)
    {
      return this.GetKontensaldo(stichtag, zeitraum, konto, bereich, wertTyp, new bool?());
    }

    /// <summary>
    /// Returns one account value for an already loaded period. Collective accounts return the sum
    /// of their person values, or null when no person has a nonzero value. Other accounts read the
    /// cached KontenwertSumme for the requested kind. Throws InvalidOperationException if the
    /// period has not been calculated.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Decimal? GetKontensaldo(
      DateTime stichtag,
      CalcZeitraum zeitraum,
      Konto konto,
      GliederungBereich bereich,
      Kontenwert wertTyp,
      bool? isWechselKonto)
    {
      if (konto == null)
        throw new ArgumentNullException(nameof (konto));
      if (!this.IsLoaded(zeitraum))
        throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");
      Dictionary<CalcZeitraum, Dictionary<PersonenkontoSimple, Decimal>> personenkontenWerte;
      if (this.GetPersonenSammelkonten(stichtag, new CalcZeitraum[1]
      {
        zeitraum
      }, konto, bereich, wertTyp, isWechselKonto, out HashSet<PersonenkontoSimple> _, out personenkontenWerte))
      {
        Decimal? kontensaldo = new Decimal?();
        Dictionary<PersonenkontoSimple, Decimal> zeitraumWerte;
        if (personenkontenWerte.TryGetValue(zeitraum, out zeitraumWerte))
        {
          foreach (Decimal wert in zeitraumWerte.Values)
            kontensaldo = new Decimal?(kontensaldo.GetValueOrDefault(Decimal.Zero) + wert);
        }
        return kontensaldo;
      }
      // Reached for accounts that are not handled as collective accounts, including every account
      // while IgnorePersonenkonten is set.
      KontenwertSumme kontenwert = this.GetKontenwert(zeitraum, konto.Id);
      if (kontenwert != null)
      {
        switch (wertTyp)
        {
          case Kontenwert.SaldoMitEB:
            return new Decimal?(kontenwert.SaldoMitEB);
          case Kontenwert.SaldoOhneEB:
            return new Decimal?(kontenwert.SaldoOhneEB);
          case Kontenwert.UmbSoll:
            return new Decimal?(kontenwert.UmbSoll);
          case Kontenwert.UmbHaben:
            return new Decimal?(kontenwert.UmbHaben);
          case Kontenwert.JvzSoll:
            return new Decimal?(kontenwert.Soll);
          case Kontenwert.JvzHaben:
            return new Decimal?(kontenwert.Haben);
          case Kontenwert.EB:
            return new Decimal?(kontenwert.EB);
        }
      }
      // Null when the account has no cached sum in this period, or when wertTyp is a kind without
      // a case above.
      return new Decimal?();
    }

    /// <summary>
    /// Returns the cached sums of one account in a loaded period, or null when the account has
    /// none. Throws InvalidOperationException if the period has not been calculated yet.
    /// </summary>
    public KontenwertSumme GetKontenwert(CalcZeitraum zeitraum, long kontoId)
    {
      if (!this.IsLoaded(zeitraum))
        throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");
      KontenwertSumme kontenwertSumme;
      return this.kontenwerteByZeitraum[zeitraum].TryGetValue(kontoId, out kontenwertSumme) ? kontenwertSumme : null;
    }

    /// <summary>
    /// Maps the position's value-transfer setting onto the Kontenwert kinds used for account
    /// values; any setting without a case here becomes Kontenwert.None.
    /// </summary>
    private static Kontenwert ConvertToKontenwert(GliederungWertUebernahmeKonten uebnKto)
    {
      switch (uebnKto)
      {
        case GliederungWertUebernahmeKonten.SaldoMitEB:
          return Kontenwert.SaldoMitEB;
        case GliederungWertUebernahmeKonten.SaldoOhneEB:
          return Kontenwert.SaldoOhneEB;
        case GliederungWertUebernahmeKonten.JVZSoll:
          return Kontenwert.JvzSoll;
        case GliederungWertUebernahmeKonten.JVZHaben:
          return Kontenwert.JvzHaben;
        case GliederungWertUebernahmeKonten.EB:
          return Kontenwert.EB;
        default:
          return Kontenwert.None;
      }
    }
  }
}
