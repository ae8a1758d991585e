/*
 * Records a partial disposal of an Sb asset as a new AfaBuchungEStG and adds it to the asset
 * through wg.AddAfaBuchungSb. The method takes the latest relevant booking as its base and runs
 * one of two branches: one for the year of acquisition, one for later years. Each branch gets the
 * current depreciation from the strategy named in estg.Folgejahre, works out the book value that
 * leaves with the disposed part, applies the chosen reminder-value rule and splits cumulative
 * depreciation. It shares the fields wg, estg, afaMandant, sonderafa, artAbschreibung and
 * abgeschriebeneMonate with the rest of the partial class; the strategy calls write the last two
 * by ref, and the code reads them afterwards.
 */
using Vallalia.BusinessObjects;
using Vallalia.Connector;
using Vallalia.Rechnungswesen;
using System;
using System.Data.Make2Query;

using System.Windows.Forms;

namespace Vallalia.Anlag.Lib
{
  internal partial class Abschreibung
  {
    /// <summary>
    /// afaBuchung is the existing booking the disposal refers to. fibuBuchung supplies the posted
    /// amounts and texts. zr is the current period and anschaffungZr the acquisition period.
    /// afaBuchungAnschaffung, erstesJahr and erinnerung are used in the later-years branch, and
    /// erinnerung also picks the reminder-value rule.
    /// </summary>
    private void CreateTeilabgangSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
      // A null afaBuchung skips both branches and reaches the exception at the end.
      if (afaBuchung != null)
      {
        // abgangWert is the book value leaving with the disposed part; a reminder-value rule can
        // later set it to zero.
        decimal abgangWert = 0;
        // Stays zero unless a reduction of acquisition cost was booked earlier in the period; it
        // is subtracted from the book value in the acquisition-year branch.
        decimal minderungAHK = 0;
        decimal abzugsbetrag= 0;

        // When the triggering booking is not itself a Teilabgang, the last AHK-reduction booking
        // of the period becomes the base. Depreciation already booked from period start to the
        // booking date is then kept in minderungAHK.
        AfaBuchungEStG lastBuchung = null;
        //Prüfen auf Zugangsminderung AHK im Jahr bei Sammelposten
        if (afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Teilabgang)
        {
          //letzte Buchung vor Abgang prüfen
          lastBuchung = wg.GetLastZugangSbMinderungAHK(zr.Beginn, zr.Ende);
          if (lastBuchung != null)
            minderungAHK = wg.AbschreibungsBetragSbGebucht(zr.Beginn, afaBuchung.Buchungsdatum);
        }

        // Fallback, so lastBuchung is never null in the acquisition-year branch.
        if (lastBuchung == null)
          lastBuchung = afaBuchung;

        //--> Wg. im Anschaffungsjahr
        if (!zr.IsVeranlagungsjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn) ||
            zr.IsVeranlagungsjahr && zr.Veranlagungsjahr == anschaffungZr.Veranlagungsjahr)
        {
          // && binds tighter than ||, so this branch runs if the period start lies in the
          // acquisition period (fiscal mode) or the assessment year equals the acquisition year
          // (assessment mode).
          var newBuchung = new AfaBuchungEStG
          {
            //Buchungsinfos übergeben
            Abgang = fibuBuchung.KontoBetrag,
            AHKUrspruenglich = lastBuchung.AHKUrspruenglich,
            ZeitraumNummer = (int)fibuBuchung.ZrNr,
            ZeitraumEst = fibuBuchung.EstZrNr,
            TeilwertAktMonat = fibuBuchung.InclusiveAbgangsMonat,
            AfaBuchungsart = fibuBuchung.AfaWgBuchungsart,
            Buchungsdatum = fibuBuchung.Datum,
            BuchwertAktuell = lastBuchung.BuchwertAktuell,
            MonateRestnutzung = lastBuchung.MonateRestnutzung,
            Gesamtleistung = lastBuchung.Gesamtleistung,
            Restleistung = lastBuchung.Restleistung,
            Jahresleistung = lastBuchung.Jahresleistung
          };

          //--> Restbuchwert Beginn Wj berechnen
          if ((!zr.IsVeranlagungsjahr && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, newBuchung.Buchungsdatum, lastBuchung.Buchungsdatum)) ||
              (zr.IsVeranlagungsjahr && newBuchung.ZeitraumEst == lastBuchung.ZeitraumEst))
          {
            // In the same period as the base booking, the opening value comes from the acquisition
            // booking when the disposal date lies in the acquisition period, and otherwise from
            // afaBuchung. In a different period, the base's current book value becomes the opening
            // value.
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, newBuchung.Buchungsdatum))
              newBuchung.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
            else
              newBuchung.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
          }
          else
          {
            newBuchung.RestbuchwertBeginnWj = lastBuchung.BuchwertAktuell;
          }

          // Any other Folgejahre value leaves AfaLaufend at 0, and artAbschreibung and
          // abgeschriebeneMonate keep their earlier field values.
          if (estg.Folgejahre == ArtenAfa.Degressiv)
            newBuchung.AfaLaufend = Degressiv.GetAbschreibungSB(lastBuchung, newBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
          else if (estg.Folgejahre == ArtenAfa.Linear)
            newBuchung.AfaLaufend = Linear.GetAbschreibungSB(lastBuchung, newBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
          else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            newBuchung.AfaLaufend = DegressivLinear.GetAbschreibungSB(lastBuchung, newBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

          newBuchung.Abschreibungsart = artAbschreibung;
          // Subtracts the months that the strategy call reports as depreciated.
          newBuchung.MonateRestnutzung -= abgeschriebeneMonate;

          // Math.Abs makes a negative KontoBetrag still lower the acquisition cost.
          newBuchung.AHK = lastBuchung.AHK - Math.Abs(newBuchung.Abgang);
          newBuchung.BuchwertAktuell = lastBuchung.BuchwertAktuell - newBuchung.AfaLaufend - minderungAHK;

          //Prüfung auf Abzugsbetrag im ESt-Modus
          abzugsbetrag = wg.GetAbzugsbetrag(zr.Ende);
          var gesamtAhk = 0.0M;
          // A deduction amount is spread in proportion to the disposal. Example: deduction 1000,
          // Abgang 2000, gesamtAhk 10000 gives 200, stored as -200.
          if (abzugsbetrag != 0)
          {
            gesamtAhk = wg.IabXwgCollection.GetSummeIabGeminderteAhkImZeitraum(zr.Beginn, zr.Ende);

            if (gesamtAhk > 0)
            {
              var sbAbzugsbetrag = Math.Round(abzugsbetrag * (newBuchung.Abgang / gesamtAhk), 2);
              newBuchung.AHKAbzugsbetrag = (sbAbzugsbetrag * -1);
            }
          }

          // A zero AbgangRestbuchwert means the disposed book value is derived from the
          // written-down share. Example: Abgang 2000, gesamtAhk 10000, book value 6000: 2000 -
          // 4000 × 0.2 = 1200.
          if (fibuBuchung.AbgangRestbuchwert == 0)
          {
            if (gesamtAhk > 0)
              abgangWert = Math.Round((newBuchung.Abgang - ((gesamtAhk - newBuchung.BuchwertAktuell) * (newBuchung.Abgang / gesamtAhk))), 2);
            else
            {
              // The same formula using the base booking's AHK when no reduced total cost exists.
              // Dividing by lastBuchung.AHK needs it to be non-zero.
              var einsatz = (lastBuchung.AHK - newBuchung.BuchwertAktuell) * (newBuchung.Abgang / lastBuchung.AHK);
              abgangWert = Math.Round(newBuchung.Abgang - einsatz, 2);
            }
          }
          else
          {
            // A given residual value is converted back into a cost share. Example: AHK 8000,
            // abgangWert 1200, book value after depreciation 6000: Abgang = 1600, and AHK then
            // drops by that amount again.
            abgangWert = fibuBuchung.AbgangRestbuchwert;
            newBuchung.Abgang = Math.Round(newBuchung.AHK * (abgangWert / (lastBuchung.BuchwertAktuell - newBuchung.AfaLaufend)), 2);
            newBuchung.AHK -= newBuchung.Abgang;
          }

          decimal erinnerungswert = 0.0M;

          // The reminder-value rule can cancel the book-value reduction. With man1Eur or Manuell,
          // the amount moves to erinnerungswert and is later added to AfaAbgaengeWj. With man0Eur
          // it is dropped. Any other value leaves abgangWert unchanged.
          switch (erinnerung)
          {
            case AfaErinnerungswert.man1Eur:
              // Example: book value 1000.50 and abgangWert 1000 leave 0.50, below 1, so the 1000
              // becomes the reminder value.
              if (newBuchung.BuchwertAktuell - abgangWert < 1.0M)
              {
                erinnerungswert = abgangWert;
                abgangWert = 0;
              }
              break;
            case AfaErinnerungswert.man0Eur:
              if (newBuchung.BuchwertAktuell - abgangWert < 0)
                abgangWert = 0;
              break;
            case AfaErinnerungswert.Manuell:
              if (newBuchung.BuchwertAktuell - abgangWert < wg.ManuellerRestbuchwertSB)
              {
                erinnerungswert = abgangWert;
                abgangWert = 0;
              }
              break;
          }


          newBuchung.AbgangRestbuchwert = abgangWert;

          // The book value is lowered only after the reminder rule has run, so a zeroed abgangWert
          // leaves it unchanged.
          newBuchung.BuchwertAktuell = newBuchung.BuchwertAktuell - newBuchung.AbgangRestbuchwert;

          newBuchung.Buchungstext = fibuBuchung.ErfText;

          // After an AHK-reduction or special-depreciation base booking, cumulative depreciation
          // builds on afaBuchung instead of the base booking.
          if (lastBuchung.AfaBuchungsart == AfaWgBuchungsart.SbMinderungAHK ||
               lastBuchung.AfaBuchungsart == AfaWgBuchungsart.SonderAfA)
            newBuchung.AfaKum = afaBuchung.AfaKum + newBuchung.AfaLaufend;
          else
            newBuchung.AfaKum = lastBuchung.AfaKum + newBuchung.AfaLaufend;

          newBuchung.RestbuchwertEndeW = newBuchung.BuchwertAktuell;

          newBuchung.AufwandErtrag = fibuBuchung.NettoBetrag;
          newBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
          newBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
          newBuchung.IAB = 0;

          // Special-depreciation fields are filled only when a sonderafa setting exists.
          if (sonderafa != null)
          {
            newBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
            newBuchung.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

            var safaBMG = 0.00M;

            if (wg.NeedAbweichendeSAfaBmgSb)
              safaBMG = (wg.GetSafaBemessungsgrundlage(DateTime.MinValue, newBuchung.Buchungsdatum) + newBuchung.SonderAfaBMG);
            else
              safaBMG = newBuchung.AHK;

            // The int cast truncates toward zero and drops cents. Example: base 10000.50 × 20 /
            // 100 = 2000.10 becomes 2000.
            newBuchung.SonderafaGesamt = (int)(safaBMG * sonderafa.DegAfaMaxProzent / 100);

            newBuchung.SonderafaRest = newBuchung.SonderafaGesamt;
            newBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            newBuchung.SAfaKum = afaBuchung.SAfaKum - newBuchung.SAfaLfd;
          }

          if (gesamtAhk > 0)
          {
            // The share of cumulative depreciation leaving with the disposal, plus any reminder
            // value. Example: AfaKum 4000, KontoBetrag 2000, gesamtAhk 10000 gives 800.
            newBuchung.AfaAbgaengeWj = Math.Round(newBuchung.AfaKum * (fibuBuchung.KontoBetrag / gesamtAhk), 2) +
                                      (erinnerungswert > 0
                                      ? erinnerungswert
                                      : 0);
          }
          else
          {
            newBuchung.AfaAbgaengeWj = Math.Round(newBuchung.AfaKum * (fibuBuchung.KontoBetrag / lastBuchung.AHK), 2) +
                                       (erinnerungswert > 0
                                       ? erinnerungswert
                                       : 0);
          }



          // Booked special depreciation is split by the same cost ratio, and is added only when
          // positive.
          var sonderAfaAnteil = Math.Round(afaBuchung.SonderafaGebucht * (newBuchung.Abgang / lastBuchung.AHK), 2);

          if (sonderAfaAnteil > 0)
            newBuchung.AfaAbgaengeWj += sonderAfaAnteil;

          // Cumulative depreciation keeps only the part of the remaining asset.
          newBuchung.AfaKum -= newBuchung.AfaAbgaengeWj;

          newBuchung.Umbuchung = 0;
          newBuchung.Wirtschaftsgut = wg;
          newBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
          newBuchung.ZuschreibungenWj = 0.0M;
          newBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
          wg.AddAfaBuchungSb(newBuchung);
        }
        else //--> Wg. außerhalb des Anschaffungsjahres
        {
          // In later years, a missing Sb depreciation for the previous period is first created
          // through CheckCreateAbschreibungVorjahr, except under BesonderesVerfahren. That call
          // supplies the new base booking.
          var prevZt = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

          if (prevZt != null && estg.Folgejahre != ArtenAfa.BesonderesVerfahren && wg.AbschreibungSb(prevZt) == null)
          {
            lastBuchung = CheckCreateAbschreibungVorjahr(lastBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
          }

          // The result of CheckCreateAbschreibungVorjahr or the earlier value may be null, so
          // afaBuchung serves as the fallback base.
          if (lastBuchung == null)
            lastBuchung = afaBuchung;


          //Zum Beenden ist die vorher bestehe AHK vom anschaffungswert relevant.

          var newBuchung = new AfaBuchungEStG
          {
            AfaBuchungsart = fibuBuchung.AfaWgBuchungsart,
            Abgang = fibuBuchung.KontoBetrag,
            ZeitraumNummer = (int)fibuBuchung.ZrNr,
            ZeitraumEst = zr.Veranlagungsjahr,
            Buchungsdatum = fibuBuchung.Datum,
          };

          // If the disposal falls in another period (fiscal mode) or another assessment year
          // (assessment mode), the current AHK of afaBuchung becomes the new original cost.
          // Otherwise its original cost carries over.
          if (wg.StammMandant.IsEStModus == false && AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, newBuchung.Buchungsdatum, afaBuchung.Buchungsdatum) == false)
            newBuchung.AHKUrspruenglich = afaBuchung.AHK;
          else if (wg.StammMandant.IsEStModus == false && AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, newBuchung.Buchungsdatum, afaBuchung.Buchungsdatum) == true)
            newBuchung.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
          else if (wg.StammMandant.IsEStModus && newBuchung.ZeitraumEst != afaBuchung.ZeitraumEst)
            newBuchung.AHKUrspruenglich = afaBuchung.AHK;
          else if (wg.StammMandant.IsEStModus && newBuchung.ZeitraumEst == afaBuchung.ZeitraumEst)
            newBuchung.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;


          newBuchung.AHK = lastBuchung.AHK - Math.Abs(newBuchung.Abgang);
          newBuchung.TeilwertAktMonat = fibuBuchung.InclusiveAbgangsMonat;
          newBuchung.BuchwertAktuell = lastBuchung.BuchwertAktuell;
          newBuchung.Gesamtleistung = lastBuchung.Gesamtleistung;
          newBuchung.Restleistung = lastBuchung.Restleistung;
          newBuchung.Jahresleistung = lastBuchung.Jahresleistung;

          //--> Restbuchwert Beginn Wj berechnen
          if ((zr.IsVeranlagungsjahr == false && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, newBuchung.Buchungsdatum, lastBuchung.Buchungsdatum)) ||
              (zr.IsVeranlagungsjahr && newBuchung.ZeitraumEst == lastBuchung.ZeitraumEst))
            newBuchung.RestbuchwertBeginnWj = lastBuchung.RestbuchwertBeginnWj;
          else
            newBuchung.RestbuchwertBeginnWj = lastBuchung.BuchwertAktuell;

          // The remaining months are copied before the strategy call, and abgeschriebeneMonate is
          // subtracted from them further below.
          newBuchung.MonateRestnutzung = lastBuchung.MonateRestnutzung;

          if (estg.Folgejahre == ArtenAfa.Degressiv)
            newBuchung.AfaLaufend = Degressiv.GetAbschreibungSB(lastBuchung, newBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
          else if (estg.Folgejahre == ArtenAfa.Linear)
            newBuchung.AfaLaufend = Linear.GetAbschreibungSB(lastBuchung, newBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
          else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            newBuchung.AfaLaufend = DegressivLinear.GetAbschreibungSB(lastBuchung, newBuchung, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

          // The first book value excludes the disposal; the disposed part is taken off after the
          // reminder rule.
          newBuchung.BuchwertAktuell = lastBuchung.BuchwertAktuell - newBuchung.AfaLaufend;

          // The deduction at period start is taken off the base cost before the written-down share
          // is computed. Example: AHK 10000, deduction 0, book value 6000, Abgang 2000 gives 1200.
          if (fibuBuchung.AbgangRestbuchwert == 0)
            abgangWert = Math.Round((newBuchung.Abgang - ((lastBuchung.AHK - wg.GetAbzugsbetrag(zr.Beginn) - newBuchung.BuchwertAktuell) * (newBuchung.Abgang / lastBuchung.AHK))), 2);
          else
          {
            abgangWert = fibuBuchung.AbgangRestbuchwert;
            // The inverse of the formula above when a residual value is given, again net of the
            // deduction at period start.
            newBuchung.Abgang = Math.Round((newBuchung.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * (abgangWert / (lastBuchung.BuchwertAktuell - newBuchung.AfaLaufend)), 2);
            newBuchung.AHK -= newBuchung.Abgang;
          }

          decimal erinnerungswert = 0.0M;

          switch (erinnerung)
          {
            case AfaErinnerungswert.man1Eur:
              if ((newBuchung.BuchwertAktuell - abgangWert) < 1.0M)
              {
                erinnerungswert = abgangWert;
                abgangWert = 0;
              }
              break;
            case AfaErinnerungswert.man0Eur:
              if ((newBuchung.BuchwertAktuell - abgangWert) < 0)
                abgangWert = 0;
              break;
            case AfaErinnerungswert.Manuell:
              if (newBuchung.BuchwertAktuell - abgangWert < wg.ManuellerRestbuchwertSB)
              {
                erinnerungswert = abgangWert;
                abgangWert = 0;
              }
              break;
          }

          newBuchung.AbgangRestbuchwert = abgangWert;

          newBuchung.Buchungstext = fibuBuchung.ErfText;

          newBuchung.MonateRestnutzung -= abgeschriebeneMonate;

          newBuchung.BuchwertAktuell = newBuchung.BuchwertAktuell - newBuchung.AbgangRestbuchwert;
          newBuchung.AufwandErtrag = fibuBuchung.NettoBetrag;

          // SonderafaGebucht is always carried over, even without a sonderafa setting.
          newBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;

          if (sonderafa != null)
          {
            newBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
            newBuchung.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;

            var safaBMG = 0.00M;

            if (wg.NeedAbweichendeSAfaBmgSb)
              safaBMG = (wg.GetSafaBemessungsgrundlage(DateTime.MinValue, newBuchung.Buchungsdatum) + newBuchung.SonderAfaBMG);
            else
              safaBMG = newBuchung.AHK;

            newBuchung.SonderafaGesamt = (int)(safaBMG * sonderafa.DegAfaMaxProzent / 100);
            // Unlike the acquisition-year branch, the remainder here subtracts special
            // depreciation already booked.
            newBuchung.SonderafaRest = newBuchung.SonderafaGesamt - newBuchung.SonderafaGebucht;
            newBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            newBuchung.SAfaKum = afaBuchung.SAfaKum - newBuchung.SAfaLfd;
          }


          newBuchung.AfaKum -= (newBuchung.AfaAbgaengeWj);
          newBuchung.Umbuchung = 0;
          newBuchung.Wirtschaftsgut = wg;
          newBuchung.ZuschreibungenWj = 0.0M;
          newBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
          newBuchung.Abschreibungsart = artAbschreibung;
          newBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
          newBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
          newBuchung.IAB = 0;

          // Cumulative depreciation is recomputed from the base booking plus this period's
          // depreciation, and it replaces the value set above.
          newBuchung.AfaKum = lastBuchung.AfaKum + newBuchung.AfaLaufend;

          // The divisor depends on how abgangWert was found: the plain base cost when it was
          // derived, and the cost net of the deduction when it was given.
          if (fibuBuchung.AbgangRestbuchwert == 0)
            newBuchung.AfaAbgaengeWj = Math.Round(newBuchung.AfaKum * (newBuchung.Abgang / (lastBuchung.AHK)), 2) + (erinnerungswert > 0 ? erinnerungswert : 0);
          else
          {
            newBuchung.AfaAbgaengeWj = Math.Round((newBuchung.AfaKum) * (newBuchung.Abgang / (lastBuchung.AHK - wg.GetAbzugsbetrag(zr.Beginn))), 2) + (erinnerungswert > 0 ? erinnerungswert : 0);
          }

          var sonderAfaAnteil = Math.Round(afaBuchung.SonderafaGebucht * (newBuchung.Abgang / lastBuchung.AHK), 2);

          if (sonderAfaAnteil > 0)
            newBuchung.AfaAbgaengeWj += sonderAfaAnteil;


          // The final book value is rebuilt from the base booking, minus current, unplanned and
          // disposal amounts. It replaces the earlier intermediate values.
          newBuchung.BuchwertAktuell = lastBuchung.BuchwertAktuell - newBuchung.AfaLaufend - newBuchung.AusserPlanAfA - newBuchung.AbgangRestbuchwert;
          newBuchung.AfaKum -= newBuchung.AfaAbgaengeWj;
          newBuchung.RestbuchwertEndeW = newBuchung.BuchwertAktuell;
          newBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
          wg.AddAfaBuchungSb(newBuchung);
        }


        // Both branches return after adding exactly one booking.
        return;
      }
      // Reached only when afaBuchung is null.
      throw new Exception("Bisher keine Afa-Buchung vorhanden");
    }
  }
}
