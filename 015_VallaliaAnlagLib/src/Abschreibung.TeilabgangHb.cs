/*
 * Builds AfaBuchung records for the HB side of one asset from a single AfaAccessFibuBuchung, and
 * hands each finished record to wg.AddAfaBuchungHb. CreateTeilabgangHB handles a partial disposal:
 * it picks a base booking, copies its running values, lets the calculator selected by
 * hgb.Folgejahre compute the current depreciation, then reduces AHK, book value and cumulative
 * depreciation by the disposed share. CreateNeuHB and CreateEinlageHb start a booking from the
 * fibu net amount and set its remaining months. They run the calculator only for what it writes
 * back, then set current depreciation to zero. All three methods share the instance fields
 * artAbschreibung and abgeschriebeneMonate, which the calculators fill through ref, so these
 * fields are read only after the calculator call.
 */
using System;
using Vallalia.BusinessObjects.Interfaces;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
  internal partial class Abschreibung
  {
    #region calculation

    /// <summary>
    /// Berechnet Teilabgang für HB
    /// </summary>
    private void CreateTeilabgangHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung,
      AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung,
      AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
      // A partial disposal needs an existing booking to reduce; with a null afaBuchung the method
      // throws instead of building one.
      if (afaBuchung != null)
      {
        // Disposed residual book value. It is either derived proportionally or taken from the fibu
        // booking, and it may later be zeroed by the reminder-value rule.
        decimal abgangRestbuchwert = 0;
        // Stays 0 unless a matching Zugang is found below. In that case it holds depreciation
        // already booked between period start and afaBuchung's date, and it is subtracted from the
        // book value in the first branch only.
        decimal abzugserstwert = 0;
        AfaBuchung afaBuchungAbgang = null;

        // For a base booking other than Anschaffung, the last Zugang with an AHK reduction inside
        // the current period becomes the base, if one exists.
        if (afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Anschaffung)
        {
          // Teilabgang von bereits zugegangenem ZWG in als sammelpool berücksichtigtem Jahr
          // im Abgangsjahr darf keine Abschreibung des Zugangs berücksichtigt werden
          // ==> AfaBuchung:Anschaffung, Zugang, AfaAbgang, AfaAbzug werden geändert
          afaBuchungAbgang = wg.GetLastZugangHbMinderungAHK(zr.Beginn, zr.Ende);
          if (afaBuchungAbgang != null)
          {
            abzugserstwert = wg.AbschreibungsBetragHbGebucht(zr.Beginn, afaBuchung.Buchungsdatum);
          }
        }

        // Without such a Zugang, the passed booking itself is the base for every value copied
        // below.
        if (afaBuchungAbgang == null)
        {
          afaBuchungAbgang = afaBuchung;
        }

        // The first branch runs when zr.Beginn falls inside anschaffungZr. Otherwise the else
        // branch may first create a previous-year booking before computing.
        if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
        {
          AfaBuchung newAfaBuchung = new AfaBuchung();
          // KontoBetrag may carry either sign. AHK is later reduced by its absolute value, so a
          // disposal of -2,000 and one of 2,000 both lower AHK by 2,000.
          newAfaBuchung.Abgang = fibuBuchung.KontoBetrag;
          newAfaBuchung.AHKUrspruenglich = afaBuchungAbgang.AHKUrspruenglich;
          newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
          newAfaBuchung.TeilwertAktMonat = fibuBuchung.InclusiveAbgangsMonat;
          newAfaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
          newAfaBuchung.Buchungsdatum = fibuBuchung.Datum;
          //Starting assignments
          newAfaBuchung.BuchwertAktuell = afaBuchungAbgang.BuchwertAktuell;
          // These running values are copied before the calculator call so that the calculator
          // starts from the base booking's state.
          newAfaBuchung.MonateRestnutzung = afaBuchungAbgang.MonateRestnutzung;
          newAfaBuchung.Gesamtleistung = afaBuchungAbgang.Gesamtleistung;
          newAfaBuchung.Restleistung = afaBuchungAbgang.Restleistung;
          newAfaBuchung.Jahresleistung = afaBuchungAbgang.Jahresleistung;

          // Within the same period as the base, the opening value carries over: from
          // wg.AnschaffungsbuchungHb if the booking date lies in the acquisition period, else from
          // afaBuchung. In a later period the base's current book value becomes the new opening
          // value.
          if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchungAbgang.Buchungsdatum))
          {
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, newAfaBuchung.Buchungsdatum))
            {
              newAfaBuchung.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
            }
            else
            {
              newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
            }
          }
          else
          {
            newAfaBuchung.RestbuchwertBeginnWj = afaBuchungAbgang.BuchwertAktuell;
          }

          // Only Degressiv, Linear and WechselDegLin are dispatched here. For any other
          // Folgejahre, AfaLaufend stays as the new object holds it, and the two ref fields keep
          // what earlier calls left.
          if (hgb.Folgejahre == ArtenAfa.Degressiv)
          {
            newAfaBuchung.AfaLaufend =
              Degressiv.GetAbschreibung(afaBuchungAbgang, newAfaBuchung, wg, hgb,
                                        zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
          }
          else if (hgb.Folgejahre == ArtenAfa.Linear)
          {
            newAfaBuchung.AfaLaufend =
              Linear.GetAbschreibung(afaBuchungAbgang, newAfaBuchung, wg, hgb,
                                     zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
          }
          else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
          {
            newAfaBuchung.AfaLaufend =
              DegressivLinear.GetAbschreibung(afaBuchungAbgang, newAfaBuchung, wg, hgb,
                                              zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
          }
          // Both fields were just set through ref by the calculator, so these two lines must stay
          // after it.
          newAfaBuchung.Abschreibungsart = this.artAbschreibung;
          newAfaBuchung.MonateRestnutzung -= this.abgeschriebeneMonate;
          // Example: base AHK 10,000 and Abgang -2,000 give a new AHK of 8,000.
          newAfaBuchung.AHK = afaBuchungAbgang.AHK - Math.Abs(newAfaBuchung.Abgang);
          // Book value after this period's depreciation and, when a Zugang was found, after the
          // depreciation already booked on it.
          newAfaBuchung.BuchwertAktuell = afaBuchungAbgang.BuchwertAktuell - newAfaBuchung.AfaLaufend - abzugserstwert;
          if (fibuBuchung.AbgangRestbuchwert == 0)
          {
            // Without a given residual value, the disposed share of the base's total reduction is
            // taken off the disposal amount. Example: Abgang 2,000, base AHK 10,000, new book
            // value 6,000 gives 2,000 - 4,000 × 0.2 = 1,200. A base AHK of 0 makes the decimal
            // division throw DivideByZeroException.
            abgangRestbuchwert = Math.Round(newAfaBuchung.Abgang - (afaBuchungAbgang.AHK - newAfaBuchung.BuchwertAktuell) * (newAfaBuchung.Abgang / afaBuchungAbgang.AHK), 2);
          }
          else
          {
            abgangRestbuchwert = fibuBuchung.AbgangRestbuchwert;
            // With a given residual value, Abgang is recomputed as the same fraction of AHK that
            // the residual is of the book value after depreciation. Example: AHK 8,000, residual
            // 1,200, base book value 7,000, AfaLaufend 1,000 gives 8,000 × 1,200 / 6,000 = 1,600,
            // and AHK then drops to 6,400.
            newAfaBuchung.Abgang = Math.Round(newAfaBuchung.AHK * (abgangRestbuchwert / (afaBuchungAbgang.BuchwertAktuell - newAfaBuchung.AfaLaufend)), 2);
            newAfaBuchung.AHK = newAfaBuchung.AHK - newAfaBuchung.Abgang;
          }

          decimal ausserPlanAfa = 0;

          // Keeps the remaining book value from falling below the chosen reminder value. When it
          // would, the residual is zeroed. For man1Eur and Manuell its amount moves to
          // ausserPlanAfa, which is later added to AfaAbgaengeWj. Example: book value 1,200.50 and
          // residual 1,200 leave 0.50 < 1, so ausserPlanAfa is 1,200 and the residual is 0.
          switch (erinnerung)
          {
            case AfaErinnerungswert.man1Eur:
              if ((newAfaBuchung.BuchwertAktuell - abgangRestbuchwert) < 1)
              {
                ausserPlanAfa = abgangRestbuchwert;
                abgangRestbuchwert = 0;
              }
              break;

            // Here the residual is only dropped when the rest would turn negative, with no
            // unplanned depreciation recorded.
            case AfaErinnerungswert.man0Eur:
              if ((newAfaBuchung.BuchwertAktuell - abgangRestbuchwert) < 0)
              {
                abgangRestbuchwert = 0;
              }
              break;
            case AfaErinnerungswert.Manuell:
              if ((newAfaBuchung.BuchwertAktuell - abgangRestbuchwert) < wg.ManuellerRestbuchwertHB)
              {
                ausserPlanAfa = abgangRestbuchwert;
                abgangRestbuchwert = 0;
              }
              break;

            // Without a reminder value the residual is kept as computed.
            default: //Ohne
              break;
          }

          newAfaBuchung.AbgangRestbuchwert = abgangRestbuchwert;
          // Book value is reduced by the residual only after the switch, so a zeroed residual
          // leaves the book value unchanged.
          newAfaBuchung.BuchwertAktuell = newAfaBuchung.BuchwertAktuell - newAfaBuchung.AbgangRestbuchwert;
          newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
          // For a Zugang or Inbetriebnahme base, cumulative depreciation continues from the passed
          // booking; otherwise it continues from the base.
          if (afaBuchungAbgang.AfaBuchungsart == AfaWgBuchungsart.Zugang || afaBuchungAbgang.AfaBuchungsart == AfaWgBuchungsart.Inbetriebnahme)
          {
            newAfaBuchung.AfaKum = afaBuchung.AfaKum + newAfaBuchung.AfaLaufend;
          }
          else
          {
            newAfaBuchung.AfaKum = afaBuchungAbgang.AfaKum + newAfaBuchung.AfaLaufend;
          }
          newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.BuchwertAktuell;
          newAfaBuchung.AufwandErtrag = fibuBuchung.NettoBetrag;
          newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
          newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
          newAfaBuchung.IAB = 0;

          // Special depreciation is carried over only when afaBuchung has some booked and wg has a
          // special depreciation type. The sonderafa field is shared, so when the inner check
          // fails it keeps the value from an earlier call.
          if (afaBuchung.SonderafaGebucht > 0 && wg.AktuelleAfaArtSonder != null)
          {
            //prüfe auf degressiven AfA-Satz bei Sonderafa
            if (wg.AktuelleAfaArtSonder.Gueltigkeiten[0] != null && wg.AktuelleAfaArtSonder.Gueltigkeiten[0].Eigenschaft != null)
            {
              sonderafa = wg.AktuelleAfaArtSonder.Gueltigkeiten[0].Eigenschaft.BerechnungEStG;
            }

            if (sonderafa != null)
            {
              newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
              // The total is cut to a whole number by the int cast. Example: AHK 8,000 at 20 %
              // gives 1,600.
              newAfaBuchung.SonderafaGesamt = (int)(newAfaBuchung.AHK * sonderafa.DegAfaMaxProzent / 100);
              newAfaBuchung.SonderafaRest = newAfaBuchung.SonderafaGesamt - newAfaBuchung.SonderafaGebucht;
              newAfaBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
              newAfaBuchung.SAfaKum = (afaBuchung.SAfaKum - newAfaBuchung.SAfaLfd);
            }
          }
          // Disposed share of cumulative depreciation, using the fibu amount over base AHK, plus
          // any unplanned amount from the switch. Example: AfaKum 4,000, KontoBetrag 2,000, AHK
          // 10,000 gives 800.
          newAfaBuchung.AfaAbgaengeWj =
            Math.Round(newAfaBuchung.AfaKum * (fibuBuchung.KontoBetrag / afaBuchungAbgang.AHK), 2) +
            (ausserPlanAfa > 0 ? ausserPlanAfa : 0);

          //nur den Spz-Afa-Betrg vom Abgang Betrag abziehen, der gleichzeitig zugegangen ist
          decimal sonderafaAbgangBetrag = newAfaBuchung.SonderafaGesamt - newAfaBuchung.SonderafaGebucht;
          // A negative difference means more special depreciation was booked than the new total
          // allows. Subtracting it adds the excess: total 1,600 and booked 2,000 raise
          // AfaAbgaengeWj by 400.
          if (sonderafaAbgangBetrag < 0)
          {
            newAfaBuchung.AfaAbgaengeWj -= sonderafaAbgangBetrag;
          }

          // Cumulative depreciation keeps only the part that stays with the remaining asset.
          newAfaBuchung.AfaKum -= newAfaBuchung.AfaAbgaengeWj;
          newAfaBuchung.Umbuchung = 0;
          newAfaBuchung.Wirtschaftsgut = wg;
          newAfaBuchung.ZuschreibungenWj = 0;
          newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
          newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

          // The booking is complete only here, so every field above must be set before this call.
          wg.AddAfaBuchungHb(newAfaBuchung);
        }
        else
        {
          // Sonderfall 25
          if (!(hgb.Folgejahre == ArtenAfa.Degressiv25))
          {
            // Except for Degressiv25, a missing booking for the previous period is created first,
            // and its result becomes the base. A null result falls back to afaBuchung below.
            if (wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
            {
              afaBuchungAbgang = CheckCreateAbschreibungVorjahr(afaBuchungAbgang, zr, anschaffungZr,
                                                                afaBuchungAnschaffung, erstesJahr, erinnerung);
            }
          }

          if (afaBuchungAbgang == null)
          {
            afaBuchungAbgang = afaBuchung;
          }

          AfaBuchung newAfaBuchung = new AfaBuchung();
          newAfaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
          newAfaBuchung.Abgang = fibuBuchung.KontoBetrag;
          newAfaBuchung.Buchungsdatum = fibuBuchung.Datum;

          // When the disposal lies in a different period than afaBuchung, afaBuchung's current AHK
          // becomes the new original value; within the same period the original value is carried
          // over.
          if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
          {
            newAfaBuchung.AHKUrspruenglich = afaBuchung.AHK;
          }
          else
          {
            newAfaBuchung.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
          }

          // AHK shrinks by the absolute disposal amount, as in the first branch.
          newAfaBuchung.AHK = afaBuchungAbgang.AHK - Math.Abs(newAfaBuchung.Abgang);
          newAfaBuchung.TeilwertAktMonat = fibuBuchung.InclusiveAbgangsMonat;
          newAfaBuchung.BuchwertAktuell = afaBuchungAbgang.BuchwertAktuell;
          newAfaBuchung.Gesamtleistung = afaBuchungAbgang.Gesamtleistung;
          newAfaBuchung.Restleistung = afaBuchungAbgang.Restleistung;
          newAfaBuchung.Jahresleistung = afaBuchungAbgang.Jahresleistung;
          newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;

          // Same opening-value rule as the first branch, but without the special handling for the
          // acquisition period.
          if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, newAfaBuchung.Buchungsdatum, afaBuchungAbgang.Buchungsdatum))
          {
            newAfaBuchung.RestbuchwertBeginnWj = afaBuchungAbgang.RestbuchwertBeginnWj;
          }
          else
          {
            newAfaBuchung.RestbuchwertBeginnWj = afaBuchungAbgang.BuchwertAktuell;
          }
          // Remaining months are set before the calculator call and reduced by its
          // abgeschriebeneMonate afterwards.
          newAfaBuchung.MonateRestnutzung = afaBuchungAbgang.MonateRestnutzung;
          if (hgb.Folgejahre == ArtenAfa.Degressiv)
          {
            newAfaBuchung.AfaLaufend =
              Degressiv.GetAbschreibung(afaBuchungAbgang, newAfaBuchung, wg, hgb,
                                        zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
          }
          else if (hgb.Folgejahre == ArtenAfa.Linear)
          {
            newAfaBuchung.AfaLaufend =
              Linear.GetAbschreibung(afaBuchungAbgang, newAfaBuchung, wg, hgb,
                                     zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
          }
          else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
          {
            newAfaBuchung.AfaLaufend =
              DegressivLinear.GetAbschreibung(afaBuchungAbgang, newAfaBuchung, wg, hgb,
                                              zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
          }
          // This branch does not subtract abzugserstwert from the book value.
          newAfaBuchung.BuchwertAktuell = afaBuchungAbgang.BuchwertAktuell - newAfaBuchung.AfaLaufend;
          if (fibuBuchung.AbgangRestbuchwert == 0)
          {
            // Same proportional residual as in the first branch; see the worked example there.
            abgangRestbuchwert = Math.Round(newAfaBuchung.Abgang - (afaBuchungAbgang.AHK - newAfaBuchung.BuchwertAktuell) * (newAfaBuchung.Abgang / afaBuchungAbgang.AHK), 2);
          }
          else
          {
            abgangRestbuchwert = fibuBuchung.AbgangRestbuchwert;
            // Same recomputation of Abgang from a given residual as in the first branch.
            newAfaBuchung.Abgang = Math.Round(newAfaBuchung.AHK * (abgangRestbuchwert / (afaBuchungAbgang.BuchwertAktuell - newAfaBuchung.AfaLaufend)), 2);
            newAfaBuchung.AHK = newAfaBuchung.AHK - newAfaBuchung.Abgang;
          }

          decimal ausserPlanAfa = 0;
          // Same reminder-value rules as in the first branch.
          switch (erinnerung)
          {
            case AfaErinnerungswert.man1Eur:
              if ((newAfaBuchung.BuchwertAktuell - abgangRestbuchwert) < 1)
              {
                ausserPlanAfa = abgangRestbuchwert;
                abgangRestbuchwert = 0;
              }
              break;
            case AfaErinnerungswert.man0Eur:
              if ((newAfaBuchung.BuchwertAktuell - abgangRestbuchwert) < 0)
              {
                abgangRestbuchwert = 0;
              }
              break;
            case AfaErinnerungswert.Manuell:
              if ((newAfaBuchung.BuchwertAktuell - abgangRestbuchwert) < wg.ManuellerRestbuchwertHB)
              {
                ausserPlanAfa = abgangRestbuchwert;
                abgangRestbuchwert = 0;
              }
              break;
            default: //Ohne
              break;
          }
          newAfaBuchung.AbgangRestbuchwert = abgangRestbuchwert;
          // abgeschriebeneMonate was set by the calculator call above.
          newAfaBuchung.MonateRestnutzung -= this.abgeschriebeneMonate;
          newAfaBuchung.BuchwertAktuell = newAfaBuchung.BuchwertAktuell - newAfaBuchung.AbgangRestbuchwert;
          newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
          newAfaBuchung.AufwandErtrag = fibuBuchung.NettoBetrag;
          newAfaBuchung.Umbuchung = 0;
          newAfaBuchung.Wirtschaftsgut = wg;
          newAfaBuchung.ZuschreibungenWj = 0;
          newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
          newAfaBuchung.Abschreibungsart = this.artAbschreibung; ;
          newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
          newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
          newAfaBuchung.IAB = 0;

          if (afaBuchung.SonderafaGebucht > 0 && wg.AktuelleAfaArtSonder != null)
          {
            //prüfe auf degressiven AfA-Satz bei Sonderafa
            if (wg.AktuelleAfaArtSonder.Gueltigkeiten[0] != null && wg.AktuelleAfaArtSonder.Gueltigkeiten[0].Eigenschaft != null)
            {
              sonderafa = wg.AktuelleAfaArtSonder.Gueltigkeiten[0].Eigenschaft.BerechnungEStG;
            }

            if (sonderafa != null)
            {
              newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
              newAfaBuchung.SonderafaGesamt = (int)(newAfaBuchung.AHK * sonderafa.DegAfaMaxProzent / 100);
              newAfaBuchung.SonderafaRest = newAfaBuchung.SonderafaGesamt - newAfaBuchung.SonderafaGebucht;
              newAfaBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
              newAfaBuchung.SAfaKum = (afaBuchung.SAfaKum - newAfaBuchung.SAfaLfd);
            }
          }
          // Here cumulative depreciation always continues from the base booking, whatever its
          // type.
          newAfaBuchung.AfaKum = afaBuchungAbgang.AfaKum + newAfaBuchung.AfaLaufend;

          if (fibuBuchung.AbgangRestbuchwert == 0)
          {
            // Uses the recomputed Abgang, not KontoBetrag, for the disposed share.
            newAfaBuchung.AfaAbgaengeWj = Math.Round(newAfaBuchung.AfaKum * (newAfaBuchung.Abgang / afaBuchungAbgang.AHK), 2) +
                                          (ausserPlanAfa > 0 ? ausserPlanAfa : 0);
          }
          else
          {
            // With a given residual, the denominator is base AHK less wg.GetAbzugsbetrag at period
            // start. Example: AfaKum 4,000, Abgang 1,600, AHK 10,000, deduction 2,000 gives 4,000
            // × 1,600 / 8,000 = 800.
            newAfaBuchung.AfaAbgaengeWj = Math.Round(newAfaBuchung.AfaKum * (newAfaBuchung.Abgang / (afaBuchungAbgang.AHK - wg.GetAbzugsbetrag(zr.Beginn))), 2) + (ausserPlanAfa > 0 ? ausserPlanAfa : 0);
          }

          // Special depreciation leaves in proportion to the disposal, and only a positive share
          // is added. Example: total 1,000, Abgang 2,000, AHK 10,000 gives 200.
          decimal sonderafaAbgang = Math.Round(afaBuchung.SonderafaGesamt * (newAfaBuchung.Abgang / afaBuchungAbgang.AHK), 2);
          if (sonderafaAbgang > 0)
          {
            newAfaBuchung.AfaAbgaengeWj += sonderafaAbgang;
          }

          // Book value is rebuilt from the base, using the AusserPlanAfA property. The local
          // ausserPlanAfa only enters through AfaAbgaengeWj.
          newAfaBuchung.BuchwertAktuell = afaBuchungAbgang.BuchwertAktuell - newAfaBuchung.AfaLaufend - newAfaBuchung.AusserPlanAfA - newAfaBuchung.AbgangRestbuchwert;
          newAfaBuchung.AfaKum -= newAfaBuchung.AfaAbgaengeWj;
          newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.BuchwertAktuell;
          newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

          wg.AddAfaBuchungHb(newAfaBuchung);
        }
      }

      else
      {
        // Reached only when no booking was passed in.
        throw new Exception("Bisher keine Afa-Buchung vorhanden");
      }
    }

    /// <summary>
    /// Berechnet Neuanschaffung für HB
    /// </summary>
    private void CreateNeuHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung,
      AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung,
      AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
      // An existing object passed in is reused and each listed field is overwritten; a null one is
      // replaced by a new booking.
      if (afaBuchung == null)
      {
        afaBuchung = new AfaBuchung();
      }
      afaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
      afaBuchung.Abgang = 0;
      afaBuchung.AendBetriebsprueferAHK = 0;
      afaBuchung.AendBetriebsprueferRN = 0;
      afaBuchung.AfaAbgaengeWj = 0;
      afaBuchung.AfaBeginnWj = 0;
      afaBuchung.AfaEndeWj = 0;
      // Acquisition cost and the original value both start at the fibu net amount. Zugang is set
      // to the same value further down.
      afaBuchung.AHK = fibuBuchung.NettoBetrag;
      afaBuchung.AHKUrspruenglich = fibuBuchung.NettoBetrag;
      afaBuchung.AHKAlternativ = fibuBuchung.AlternativeBemessungsgrundlage;
      afaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
      afaBuchung.Gesamtleistung = fibuBuchung.Gesamtleistung;
      // A new asset starts with all of its performance still unused.
      afaBuchung.Restleistung = afaBuchung.Gesamtleistung;
      afaBuchung.Buchungstext = fibuBuchung.ErfText;
      
      // A non-zero month count stored with wg takes precedence over the duration in hgb.
      afaBuchung.MonateRestnutzung = wg.AfaMonateHGB == 0 ? hgb.Abschreibungsdauer : wg.AfaMonateHGB;

      afaBuchung.Buchungsdatum = fibuBuchung.Datum;

      // GWG gleich im Anschaffungsjahr im Voll abschr.
      if (wg.AktuelleAfaArtHb.IsGWG && hgb.Abschreibungsdauer > 1 && !fibuBuchung.IsGwgPool && !wg.AktuelleAfaArtHb.IsPoolGwg)
      {
        // Per the existing comment on full write-off in the acquisition year, remaining months are
        // limited to the months of the acquisition period for a GWG outside any pool.
        afaBuchung.MonateRestnutzung = anschaffungZr.MonateImWirtschaftsjahr;
      }
      
      // Base and target are the same object here. The returned amount is overwritten with 0 right
      // after, so the call matters only for artAbschreibung and abgeschriebeneMonate. Leistung is
      // offered here, unlike in the partial disposal.
      if (hgb.Folgejahre == ArtenAfa.Degressiv)
      {
        afaBuchung.AfaLaufend =
          Degressiv.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                    zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
      }
      else if (hgb.Folgejahre == ArtenAfa.Linear)
      {
        afaBuchung.AfaLaufend =
          Linear.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                 zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
      }
      else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
      {
        afaBuchung.AfaLaufend =
          DegressivLinear.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                          zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);

        // A Degressiv25 result from the mixed method is stored as plain Degressiv.
        if (this.artAbschreibung == ArtenAfa.Degressiv25)
        {
          this.artAbschreibung = ArtenAfa.Degressiv;
        }
      }
      else if (hgb.Folgejahre == ArtenAfa.Leistung)
      {
        afaBuchung.AfaLaufend =
          Leistung.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                   zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
      }
      // The acquisition booking carries no current depreciation, so AfaLaufend is 0 from here on.
      afaBuchung.AfaLaufend = 0;
      afaBuchung.Abschreibungsart = this.artAbschreibung;

      afaBuchung.AfaLaufend = 0;
      afaBuchung.AfaGebucht = 0;
      afaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
      afaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
      afaBuchung.IAB = 0;
      // With AfaLaufend at 0, the end value equals AHK.
      afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - afaBuchung.AfaLaufend;
      afaBuchung.BuchwertAktuell = afaBuchung.AHK;
      afaBuchung.SonderafaGebucht = 0;
      afaBuchung.SonderafaGesamt = 0;
      afaBuchung.SonderafaRest = 0;
      afaBuchung.Umbuchung = 0;
      afaBuchung.Wirtschaftsgut = wg;
      afaBuchung.Zugang = afaBuchung.AHK;
      afaBuchung.ZuschreibungenWj = 0;
      afaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
      afaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
      // The booking is registered only after all its fields are set.
      wg.AddAfaBuchungHb(afaBuchung);
    }

    /// <summary>
    /// Berechnet Einlagen für HB
    /// </summary>
    private void CreateEinlageHb(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung,
      AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung,
      AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
      // Same reuse-or-create rule as in CreateNeuHB. Unlike there, AHKAlternativ is not set.
      if (afaBuchung == null)
      {
        afaBuchung = new AfaBuchung();
      }

      afaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
      afaBuchung.Abgang = 0;
      afaBuchung.AendBetriebsprueferAHK = 0;
      afaBuchung.AendBetriebsprueferRN = 0;
      afaBuchung.AfaAbgaengeWj = 0;
      afaBuchung.AfaBeginnWj = 0;
      afaBuchung.AfaEndeWj = 0;
      afaBuchung.AHK = fibuBuchung.NettoBetrag;
      afaBuchung.AHKUrspruenglich = fibuBuchung.NettoBetrag;
      afaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
      afaBuchung.Gesamtleistung = fibuBuchung.Gesamtleistung;
      afaBuchung.Restleistung = afaBuchung.Gesamtleistung;
      afaBuchung.Buchungstext = fibuBuchung.ErfText;
      
      afaBuchung.MonateRestnutzung = wg.AfaMonateHGB == 0 ? hgb.Abschreibungsdauer : wg.AfaMonateHGB;

      afaBuchung.Buchungsdatum = fibuBuchung.Datum;

      // GWG gleich im Anschaffungsjahr im Voll abschr.
      if (wg.AktuelleAfaArtHb.IsGWG && hgb.Abschreibungsdauer > 1 && !fibuBuchung.IsGwgPool && !wg.AktuelleAfaArtHb.IsPoolGwg)
      {

        // Every path below assigns this value, so MinValue never reaches the month calculation.
        DateTime beginnAfa = DateTime.MinValue;

        // Beginn der AfA für die Berechnug der Jahresnutzung
        if (hgb.ErstesJahr == AfaErstesJahr.VoellePeriode)
        {
          beginnAfa = zr.Beginn;
        }
        else
        {
          if (wg.UseBeginnAbschreibungHb)
          {
            beginnAfa = wg.BeginnAbschreibung;
          }
          else
          {
            beginnAfa = afaBuchung.Buchungsdatum;
          }
        }
        
        // Counts calendar months inclusively and ignores days. Example: start in month 3 and
        // period end in month 12 of the same year gives 0 × 12 + 9 + 1 = 10. Start in month 11 and
        // end in month 2 of the next year gives 12 + (2 - 11) + 1 = 4.
        int years = zr.Ende.Year - beginnAfa.Year;
        int months = (years * 12) + (zr.Ende.Month - beginnAfa.Month) + 1;
        afaBuchung.MonateRestnutzung = months;
      }

      // As in CreateNeuHB, the calculator result is discarded below, and only its ref outputs are
      // kept.
      if (hgb.Folgejahre == ArtenAfa.Degressiv)
      {
        afaBuchung.AfaLaufend =
          Degressiv.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                    zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
      }
      else if (hgb.Folgejahre == ArtenAfa.Linear)
      {
        afaBuchung.AfaLaufend =
          Linear.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                 zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
      }
      else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
      {
        afaBuchung.AfaLaufend =
          DegressivLinear.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                          zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
        // Same mapping of Degressiv25 to Degressiv as for a new acquisition.
        if (this.artAbschreibung == ArtenAfa.Degressiv25)
        {
          this.artAbschreibung = ArtenAfa.Degressiv;
        }
      }
      else if (hgb.Folgejahre == ArtenAfa.Leistung)
      {
        afaBuchung.AfaLaufend =
          Leistung.GetAbschreibung(afaBuchung, afaBuchung, wg, hgb,
                                   zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref abgeschriebeneMonate);
      }
      // A contribution starts without current depreciation, so book value and end value both equal
      // AHK.
      afaBuchung.AfaLaufend = 0;
      afaBuchung.Abschreibungsart = this.artAbschreibung;

      afaBuchung.AfaLaufend = 0;
      afaBuchung.AfaGebucht = 0;
      afaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
      afaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
      afaBuchung.IAB = 0;
      afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - afaBuchung.AfaLaufend;
      afaBuchung.BuchwertAktuell = afaBuchung.AHK;
      afaBuchung.SonderafaGebucht = 0;
      afaBuchung.SonderafaGesamt = 0;
      afaBuchung.SonderafaRest = 0;
      afaBuchung.Umbuchung = 0;
      afaBuchung.Wirtschaftsgut = wg;
      afaBuchung.Zugang = afaBuchung.AHK;
      afaBuchung.ZuschreibungenWj = 0;
      afaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
      afaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
      // Hands the finished contribution booking on, in the same way as a new acquisition.
      wg.AddAfaBuchungHb(afaBuchung);
    }
    #endregion
  }
}
