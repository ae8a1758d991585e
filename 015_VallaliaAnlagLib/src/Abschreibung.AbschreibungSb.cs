/*
 * Builds one depreciation booking for an asset's Sb booking history and adds it to the asset. It
 * takes a base booking, an accounting booking (which supplies the date, text and amounts) and the
 * period. First it makes sure the previous period has a depreciation, through
 * CheckCreateAbschreibungVorjahr. It then moves the base to a booking that later amounts can build
 * on, copies its values into a new record and gets the running amount from the calculator for
 * estg.Folgejahre. The members wg, estg, afaMandant, artAbschreibung and abgeschriebeneMonate are
 * shared with the rest of the class, and the calculators write to the last two by ref.
 */
using System;
using Vallalia.Connector;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
  internal partial class Abschreibung
  {
    private void CreateAbschreibungSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr,
      AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
      // A null base booking ends the call without adding anything.
      if (afaBuchung == null) return;
      // Holds a Zugang base across the previous-year step so the base can be put back afterwards.
      AfaBuchungEStG preAfaBuchung;
      // Assessment-year periods compare by ZeitraumEst, and other periods compare by date. The two
      // branches do the same checks in these two ways.
      if (zr.IsVeranlagungsjahr)
      {
        // If this is not the acquisition year and the previous period has no Sb depreciation, that
        // one is created first. The returned booking becomes the base, and null aborts.
        if (estg.Folgejahre != ArtenAfa.Keine
            && zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst
            && wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
        {
          afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr,
            erinnerung);
          if (afaBuchung == null) return;
        }
        // A Teilwertabschreibung in the same assessment year as the accounting booking is not used
        // as a base. The period's Abschreibung is used if there is one, otherwise the last booking
        // dated before the Teilwertabschreibung's day.
        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung && afaBuchung.ZeitraumEst == fibuBuchung.EstZrNr)
          if (wg.CheckHasBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung))
            afaBuchung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung);
          else
            afaBuchung = wg.LetzteBuchungSb(afaBuchung.Buchungsdatum.AddDays(-1));
      }
      else
      {
        var pre = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
        // The date-based form of the check at the assessment-year branch. Here it requires that a
        // previous period exists and that the acquisition date lies outside zr.
        if (pre != null && estg.Folgejahre != ArtenAfa.Keine
            && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
            && wg.AbschreibungSb(
              pre) == null)
        {
          preAfaBuchung = null;
          // A Zugang dated inside zr is remembered so it can replace the booking returned by
          // CheckCreateAbschreibungVorjahr.
          if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang
              && AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum))
            preAfaBuchung = afaBuchung;
          afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr,
            erinnerung);
          if (afaBuchung == null) return;
          if (preAfaBuchung != null) afaBuchung = preAfaBuchung;
        }
        // Teilwertabschreibung and Anschaffung bases in the same period as the accounting date are
        // swapped, just as in the assessment-year branch.
        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung &&
            AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.Datum))
          if (wg.CheckHasBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung))
            afaBuchung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung);
          else
            afaBuchung = wg.LetzteBuchungSb(afaBuchung.Buchungsdatum.AddDays(-1));

        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung &&
            AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchung.Buchungsdatum, fibuBuchung.Datum))
          if (wg.CheckHasBuchung(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung))
            afaBuchung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Abschreibung);
          else
            afaBuchung = wg.LetzteBuchungSb(afaBuchung.Buchungsdatum.AddDays(-1));
      }
      AfaBuchungEStG lastUmbuchung = null;
      // Set only when the base ends up as a Zugang, an Abgang or a negative Nachaktivierung dated
      // on or before the accounting date. The new booking then copies the base's amounts instead
      // of computing them.
      var powerSave = false;
      if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
          afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
        if (fibuBuchung.Datum < afaBuchung.Buchungsdatum)
        {
          // Steps back one booking at a time, each time searching up to the day before, past
          // movement bookings dated after the accounting date. The && on Nachaktivierungen binds
          // only to the negative-Umbuchung test.
          afaBuchung = wg.LetzteBuchungSb(afaBuchung.Buchungsdatum.AddDays(-1));
          while ((afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                  afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur ||
                  afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung ||
                  afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                  afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierungen &&
                  afaBuchung.Umbuchung < 0M) && fibuBuchung.Datum < afaBuchung.Buchungsdatum)
            afaBuchung = wg.LetzteBuchungSb(afaBuchung.Buchungsdatum.AddDays(-1));
        }
      if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang
          || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang
          || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierungen && afaBuchung.Umbuchung < 0M)
        if (afaBuchung.Buchungsdatum <= fibuBuchung.Datum)
          powerSave = true;
      // Also fires when the accounting date is the last day of zr's first month, for example 31
      // January for a period beginning 1 January.
      if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Korrektur
          || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.UmbuchungShow
          || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.RestAbgang
          || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AktivierungSofortabschreibung ||
          fibuBuchung.Datum.Date == new DateTime(zr.Beginn.Year, zr.Beginn.Month, DateTime.DaysInMonth(zr.Beginn.Year, zr.Beginn.Month)))
      {
        // A transfer with a negative amount is discarded. The fallback is the last Zugang that
        // reduces AHK with IAB reduction in zr.
        lastUmbuchung = wg.GetLastUmbuchungSb(zr.Beginn, zr.Ende);
        if (lastUmbuchung != null && lastUmbuchung.Umbuchung < 0)
          lastUmbuchung = null;
        if (lastUmbuchung == null)
          lastUmbuchung = wg.GetLastZugangSbMinderungAHKMitIABMinderung(zr.Beginn, zr.Ende);
      }
      var afaNew = new AfaBuchungEStG
                   {
                     Abgang = 0, AendBetriebsprueferAHK = 0, AendBetriebsprueferRN = 0, AfaAbgaengeWj = 0,
                     AfaBeginnWj = afaBuchung.AfaBeginnWj, AfaBuchungsart = AfaWgBuchungsart.Abschreibung,
                     AfaEndeWj = afaBuchung.AfaEndeWj, Jahresleistung = fibuBuchung.Jahresleistung
                   };
      // Values come from the base when there is no transfer, or when the base is itself a
      // Nachaktivierung or Abschreibung. Only on this path is Jahresleistung taken off
      // Restleistung.
      if (lastUmbuchung == null ||
          afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierungen ||
          afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
      {
        afaNew.AHK = afaBuchung.AHK + afaNew.Zugang;
        if (wg.HasAlternativeAhkSb) afaNew.AHKAlternativ = afaBuchung.AHKAlternativ + afaNew.Zugang;
        afaNew.Restleistung = afaBuchung.Restleistung - afaNew.Jahresleistung;
        afaNew.Gesamtleistung = afaBuchung.Gesamtleistung;
        afaNew.BuchwertAktuell = afaBuchung.BuchwertAktuell;
      }
      else
      {
        afaNew.AHK = lastUmbuchung.AHK + afaNew.Zugang;
        if (wg.HasAlternativeAhkSb) afaNew.AHKAlternativ = lastUmbuchung.AHKAlternativ + afaNew.Zugang;
        afaNew.Restleistung = lastUmbuchung.Restleistung;
        afaNew.Gesamtleistung = lastUmbuchung.Gesamtleistung;
        afaNew.BuchwertAktuell = lastUmbuchung.BuchwertAktuell;
      }
      afaNew.RestbuchwertBeginnWj = afaNew.BuchwertAktuell;
      // The period number comes from the accounting date, not from the booking date worked out
      // below.
      afaNew.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(fibuBuchung.Datum);
      afaNew.ZeitraumEst = zr.Veranlagungsjahr;
      // The booking date is zr.Ende for the last month of a period with the
      // IsRumpfWirtschaftsgjahr flag. Otherwise it is the end of the matching depreciation month,
      // or failing that the month's last day, for example 2024-02-10 gives 2024-02-29.
      if (zr.IsRumpfWirtschaftsgjahr && fibuBuchung.Datum.Month == zr.Ende.Month)
        afaNew.Buchungsdatum = zr.Ende;
      else
      {
        var afaMonat = zr.AfaMonate.Find(fibuBuchung.Datum);
        if (afaMonat == null)
          afaNew.Buchungsdatum =
            new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month));
        else
          afaNew.Buchungsdatum = afaMonat.Ende;
      }
      // The original AHK is carried over within the same period and assessment year. When either
      // changes, it restarts from the base's current AHK.
      if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaNew.Buchungsdatum,
            afaBuchung.Buchungsdatum) || afaNew.ZeitraumEst != afaBuchung.ZeitraumEst)
        afaNew.AHKUrspruenglich = afaBuchung.AHK;
      else
        afaNew.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
      afaNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
      afaNew.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
      afaNew.Buchungsherkunft = fibuBuchung.BuchungsArt;
      afaNew.Buchungstext = fibuBuchung.ErfText;
      afaNew.IAB = afaBuchung.IAB;

      // && binds before ||: the date test applies to non-assessment periods, the ZeitraumEst test
      // to assessment years.
      if (!zr.IsVeranlagungsjahr &&
          AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaNew.Buchungsdatum, afaBuchung.Buchungsdatum) ||
          zr.IsVeranlagungsjahr && afaNew.ZeitraumEst == afaBuchung.ZeitraumEst)
      {
        // Inside the acquisition period, the opening book value comes from the acquisition booking
        // itself.
        if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, afaNew.Buchungsdatum))
          afaNew.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
        else afaNew.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
      }
      else
      {
        // In a new period, the base's closing book value becomes the opening value.
        afaNew.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
      }
      afaNew.MonateRestnutzung = afaBuchung.MonateRestnutzung;
      if (powerSave)
      {
        afaNew.AfaGebucht = afaBuchung.AfaLaufend;
        afaNew.AfaLaufend = afaBuchung.AfaLaufend;
        afaNew.AfaKum = afaBuchung.AfaKum;
        afaNew.Abschreibungsart = afaBuchung.Abschreibungsart;
        afaNew.BuchwertAktuell = 0M;
      }
      else
      {
        // Folgejahre values other than the four listed leave AfaLaufend unset. Each calculator
        // also sets artAbschreibung and abgeschriebeneMonate.
        if (estg.Folgejahre == ArtenAfa.Degressiv)
          afaNew.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, afaNew, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
            ref artAbschreibung, ref abgeschriebeneMonate);
        else if (estg.Folgejahre == ArtenAfa.Linear)
        {
          if (!wg.AktuelleAfaArtSb.IsPoolGwg)
            afaNew.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, afaNew, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
              ref artAbschreibung, ref abgeschriebeneMonate);
          else
            afaNew.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(afaBuchung, afaNew, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
              ref artAbschreibung, ref abgeschriebeneMonate);
        }
        else if (estg.Folgejahre == ArtenAfa.Linear_Deg)
          afaNew.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, afaNew, wg, estg, zr.Beginn, zr.Ende,
            anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
        else if (estg.Folgejahre == ArtenAfa.Leistung)
          afaNew.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, afaNew, wg, estg, zr.Beginn, zr.Ende, anschaffungZr,
            ref artAbschreibung, ref abgeschriebeneMonate);
        // When a Korrektur base led to no depreciated months but has remaining life, the amount
        // becomes the sum of all Korrektur bookings in the base's calendar month. That sum is
        // added to both AfaLaufend and AfaGebucht.
        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur && abgeschriebeneMonate == 0 &&
            afaBuchung.MonateRestnutzung > 0)
        {
          afaNew.AfaLaufend = 0M;
          foreach (var f in wg.BuchungSbCollection.GetZeitraumsBuchungen(
            new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, 1),
            new DateTime(
              afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month,
              DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month))))
            if (f.AfaBuchungsart == AfaWgBuchungsart.Korrektur)
            {
              afaNew.AfaLaufend += f.AfaLaufend;
              afaNew.AfaGebucht += f.AfaLaufend;
            }
        }
        else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Wiederaufnahme
                 && fibuBuchung.IsKorrektur && fibuBuchung.AfaGebucht > 0)
          afaNew.AfaGebucht = fibuBuchung.AfaGebucht;
        else afaNew.AfaGebucht = afaNew.AfaLaufend;
        afaNew.Abschreibungsart = artAbschreibung;
      }
      // A catch-up booking also takes in the catch-up amount stored for zr.
      if (afaNew.Buchungsherkunft == Buchungsarten.Aufholung) afaNew.AfaGebucht += wg.GetBuchungSbAufholbetrag(zr.Beginn, zr.Ende);
      // Under powerSave no calculator runs, so this subtracts whatever abgeschriebeneMonate
      // already holds.
      afaNew.MonateRestnutzung = afaNew.MonateRestnutzung - abgeschriebeneMonate;
      // Except under the Leistung method, the accounting net amount is taken as unplanned
      // depreciation.
      if (estg.Folgejahre != ArtenAfa.Leistung) afaNew.AusserPlanAfA = fibuBuchung.NettoBetrag;
      if (!powerSave)
      {
        // A Korrektur base updates the totals only when the new booking falls on zr.Ende.
        // Otherwise its totals are copied unchanged in the else branch.
        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur && afaNew.Buchungsdatum == zr.Ende ||
            afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Korrektur)
        {
          // A Korrektur with TeilwertAktMonat in zr's last month already holds the running amount,
          // so only the unplanned amount lowers the book value.
          if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur && afaBuchung.TeilwertAktMonat &&
              afaBuchung.Buchungsdatum >= new DateTime(zr.Ende.Year, zr.Ende.Month, 1) &&
              afaBuchung.Buchungsdatum <= zr.Ende
              && afaNew.Buchungsdatum == zr.Ende)
          {
            afaNew.AfaKum = afaBuchung.AfaKum;
            afaNew.BuchwertAktuell = afaBuchung.BuchwertAktuell - afaNew.AusserPlanAfA;
          }
          else
          {
            // Example: AfaKum 1000, AfaLaufend 200 and unplanned 50 give 1250, and a base book
            // value of 5000 gives 4800.
            afaNew.AfaKum = afaBuchung.AfaKum + afaNew.AfaLaufend + afaNew.AusserPlanAfA;
            if (lastUmbuchung == null ||
                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierungen ||
                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
              afaNew.BuchwertAktuell = afaBuchung.BuchwertAktuell - afaNew.AfaLaufend - afaNew.AusserPlanAfA;
            else
              afaNew.BuchwertAktuell =
                lastUmbuchung.BuchwertAktuell - afaNew.AfaLaufend - afaNew.AusserPlanAfA + afaNew.Zugang;
            // A negative book value is lifted to 0, to 1, or to the manual Sb residual, depending
            // on estg.LetztesJahr. Any other value leaves it negative.
            if (afaNew.BuchwertAktuell < 0M)
              switch (estg.LetztesJahr)
              {
                case AfaErinnerungswert.man0Eur:
                case AfaErinnerungswert.AnschaffungsKosten:
                  afaNew.BuchwertAktuell = 0M;
                  break;
                case AfaErinnerungswert.man1Eur:
                  afaNew.BuchwertAktuell = 1M;
                  break;
                case AfaErinnerungswert.Manuell:
                  afaNew.BuchwertAktuell = wg.ManuellerRestbuchwertSB;
                  break;
              }
            afaNew.RestbuchwertEndeW = afaNew.BuchwertAktuell;
          }
        }
        else
        {
          afaNew.AfaKum = afaBuchung.AfaKum;
          afaNew.BuchwertAktuell = afaBuchung.BuchwertAktuell;
          afaNew.RestbuchwertEndeW = afaBuchung.RestbuchwertEndeW;
        }
      }
      // Special depreciation figures pass from the base unchanged.
      var sonderAfaRest = afaBuchung.SonderafaRest;
      var sonderAfaGesamt = afaBuchung.SonderafaGebucht;
      afaNew.SonderafaGebucht = sonderAfaGesamt;
      afaNew.SonderafaGesamt = afaBuchung.SonderafaGesamt;
      afaNew.SonderafaRest = sonderAfaRest;
      afaNew.SonderafaStichtag = afaBuchung.SonderafaStichtag;
      afaNew.Umbuchung = 0M;
      afaNew.Wirtschaftsgut = wg;
      afaNew.Zugang = afaBuchung.Zugang;
      afaNew.ZuschreibungenWj = 0M;
      // Remaining months are not allowed to drop below zero.
      if (afaNew.MonateRestnutzung < 0) afaNew.MonateRestnutzung = 0;
      // A running amount of -1 or lower is added only under powerSave.
      if (afaNew.AfaLaufend > -1M || powerSave) wg.AddAfaBuchungSb(afaNew);
    }
  }
}
