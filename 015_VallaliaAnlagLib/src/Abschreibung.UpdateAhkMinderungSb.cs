using System;
using Vallalia.AppStatistics;
using Vallalia.Framework.DateAndTime;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
  /// <summary>
  /// repraesentiert die Abschreibung
  /// </summary>
  internal partial class Abschreibung
  {
    #region Update von Buchungen, welche in der Datenbank liegen

    /// <summary>
    /// Aktualisiert die Eigenschaft der Buchung
    /// </summary>
    /// <param name="buchungToChange">Buchung die neu berechnet werden soll</param>
    /// <param name="neueBuchung">Neu AfaBuchung</param>
    /// <param name="erinnerung">Den Erinnerungswert</param>
    /// <param name="erstesJahr">das erste Jahr</param>
    /// <param name="afaBuchungAnschaffung">Die AnschafBuchung</param>
    /// <param name="anschaffungZr">Anschaffung Zeitraum</param>
    /// <param name="zr">aktueller Zeitraum</param>
    private void UpdateKorrekturBilmogSB(AfaBuchungEStG buchungToChange,
      AfaBuchungEStG neueBuchung,
      AfaZeitraum zr,
      AfaZeitraum anschaffungZr,
      AfaBuchungEStG afaBuchungAnschaffung,
      AfaErstesJahr erstesJahr,
      AfaErinnerungswert erinnerung)
    {
      buchungToChange.AHK = neueBuchung.AHK;
      if (wg.HasAlternativeAhkSb)
        buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ;

      // Removing the alternative cost wins over copying it, because this check runs second.
      if (wg.AlternativeAhkRemovedSb)
        buchungToChange.AHKAlternativ = 0;

      buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;

      // Write-ups of the period are kept on top of the corrected book value, and the end residual
      // value follows it.
      buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell + buchungToChange.ZuschreibungenWj;
      buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
      buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
      if (buchungToChange.ZeitraumNummer == neueBuchung.ZeitraumNummer)
      {
        // A zero start value on the source entry counts as unset; its current book value is used
        // instead.
        if (neueBuchung.RestbuchwertBeginnWj == decimal.Zero)
          buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
        else
          buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
      }
      else
        buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;

      // Unlike the other update paths, the method is chosen from the commercial balance sheet
      // settings (hgb), while estg is still passed to the calculation.
      if (hgb.Folgejahre == ArtenAfa.Degressiv)
        buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung,
          buchungToChange,
          wg,
          estg,
          zr.Beginn,
          zr.Ende,
          anschaffungZr,
          ref artAbschreibung,
          ref abgeschriebeneMonate);
      else if (hgb.Folgejahre == ArtenAfa.Linear)
        buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
      else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
        buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

      buchungToChange.Abschreibungsart = artAbschreibung;

      // The GetAbschreibungSB call above is kept for its ref outputs (artAbschreibung,
      // abgeschriebeneMonate); its return value is discarded here so the current book value
      // carries no running depreciation, since separately booked entries are already contained in
      // it.
      buchungToChange.AfaLaufend = 0;
      buchungToChange.AfaKum = neueBuchung.AfaKum;
      buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
      buchungToChange.SonderafaGebucht = 0;
      buchungToChange.SonderafaGesamt = 0;
      buchungToChange.SonderafaRest = 0;
      buchungToChange.Umbuchung = 0;
      buchungToChange.Wirtschaftsgut = wg;
    }

    /// <summary>
    /// Aktualisiert die Eigenschaft der Buchung (AHK) (Zugang)
    /// </summary>
    /// <param name="buchungToChange">Buchung die neu berechnet werden soll</param>
    /// <param name="neueBuchung">Neu AfaBuchung</param>
    /// <param name="erinnerung">Den Erinnerungswert</param>
    /// <param name="erstesJahr">das erste Jahr</param>
    /// <param name="afaBuchungAnschaffung">Die AnschafBuchung</param>
    /// <param name="anschaffungZr">Anschaffung Zeitraum</param>
    /// <param name="zr">aktueller Zeitraum</param>
    private void UpdateAHKMinderungSB(AfaBuchungEStG buchungToChange,
      AfaBuchungEStG neueBuchung,
      AfaZeitraum zr,
      AfaZeitraum anschaffungZr,
      AfaBuchungEStG afaBuchungAnschaffung,
      AfaErstesJahr erstesJahr,
      AfaErinnerungswert erinnerung)
    {
      // wenn es in diesem Zeitraum noch keine Abschreibung gibt
      // und es gibt die im Vorjahr keine Abschreibung, dann pruefe ob es noch eine im Vorjahr gab 
      if (wg.AbschreibungSb(zr) == null)
      {
        AfaZeitraum zrVorjahr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

        // The previous year's depreciation is only backfilled when a previous period exists, the
        // method is not UeberprueftNachModernisierung, the acquisition is not in this period and
        // the previous year has no depreciation yet.
        if (zrVorjahr != null && estg.Folgejahre != ArtenAfa.UeberprueftNachModernisierung)
          if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
            if (wg.AbschreibungSb(zrVorjahr) == null)
            {
              // neueBuchung is replaced by the depreciation just created for the previous year, so
              // all values below derive from that year-end state.
              neueBuchung = this.CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr,
                afaBuchungAnschaffung, erstesJahr,
                erinnerung);

              // A null result aborts the update and leaves buchungToChange unchanged.
              if (neueBuchung == null)
                return;
            }
      }

      buchungToChange.AHK = neueBuchung.AHK + buchungToChange.Zugang;
      if (wg.HasAlternativeAhkSb)
        buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ + buchungToChange.Zugang;

      if (wg.AlternativeAhkRemovedSb)
        buchungToChange.AHKAlternativ = 0;

      // When the source entry lies before this period its AHK becomes the original cost for this
      // period, so earlier additions are included.
      if (neueBuchung.Buchungsdatum < zr.Beginn)
        buchungToChange.AHKUrspruenglich = neueBuchung.AHK;
      else
        buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
      buchungToChange.IAB = neueBuchung.IAB;

      if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection,
          buchungToChange.Buchungsdatum,
          neueBuchung.Buchungsdatum))
      {
        // Within the acquisition period the start value comes from the commercial balance sheet
        // acquisition entry, not from neueBuchung.
        if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
          buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
        else
          buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
      }
      else
        buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;

      buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
      // The period's addition is added on top of the carried book value, matching the AHK increase
      // above.
      buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell + buchungToChange.Zugang;

      if (estg.Folgejahre == ArtenAfa.Degressiv)
        buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung,
          buchungToChange,
          wg,
          estg,
          zr.Beginn,
          zr.Ende,
          anschaffungZr,
          ref artAbschreibung,
          ref abgeschriebeneMonate);
      else if (estg.Folgejahre == ArtenAfa.Linear)
        buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
      else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
        buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

      // The computed AfaLaufend is overwritten right away; only the ref outputs of the
      // depreciation call survive. Moving this reset above the call would let the call's result
      // stand.
      buchungToChange.AfaLaufend = 0; //Wert so setzen, damit der BuchwertAktuell richtig berechnet wird, es sind auch eigens gebuchte Buchungen darin enthalten
      buchungToChange.Abschreibungsart = artAbschreibung;
      // in der Berechnung beruecksichtigen.
      buchungToChange.AfaKum = neueBuchung.AfaKum;
      buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
      buchungToChange.Umbuchung = 0;
      buchungToChange.Wirtschaftsgut = wg;

      if (sonderafa != null)
      {
        buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
        decimal sonderafaBemessungsgrundlage;

        // ist eine abweichende AfA-Bemessungsgrundlage angegeben, dann diese fuer die Sonderafa verwenden
        if (wg.NeedAbweichendeSAfaBmgSb)
          sonderafaBemessungsgrundlage = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buchungToChange.Buchungsdatum);
        else
          sonderafaBemessungsgrundlage = buchungToChange.AHK;

        // The special depreciation total is truncated to whole units by the int cast, not rounded.
        // Example: basis 10,000, deduction 2,500, DegAfaMaxProzent 20 gives (7,500 * 20 / 100) =
        // 1,500; a basis of 10,003 gives 1,500.6, stored as 1,500.
        buchungToChange.SonderafaGesamt = (int) (((sonderafaBemessungsgrundlage)
                                                  -
                                                  wg.GetAbzugsbetrag(zr.Beginn))
                                                 * sonderafa.DegAfaMaxProzent / 100);
        buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
        buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
      }

      //neben dem Zugang, muessen auch die Minderunge des AHK durchChange werden
      AfaBuchungEStG minderung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.Minderung_AHK);
      // An AHK reduction in the same period has to be recalculated after the addition, since its
      // values build on this entry.
      if (minderung != null)
      {
        // Minderung des AHK wird mit UpdateMinderungAHKIAB geupdated, da es nich sich beim IAB auch um eine
        // Minderung des AHKs handelt
        UpdateAHKMinderungIAB(minderung, buchungToChange, zr, anschaffungZr,
          afaBuchungAnschaffung, erstesJahr,
          erinnerung, true);
      }
    }

    /// <summary>
    /// Aktualisiert die Eigenschaft der Buchung (AHK) bei Minderung des AHKs
    /// </summary>
    /// <param name="buchungToChange">Buchung die neu berechnet werden soll</param>
    /// <param name="neueBuchung">Neu AfaBuchung</param>
    /// <param name="erinnerung">Den Erinnerungswert</param>
    /// <param name="erstesJahr">das erste Jahr</param>
    /// <param name="afaBuchungAnschaffung">Die AnschafBuchung</param>
    /// <param name="anschaffungZr">Anschaffung Zeitraum</param>
    /// <param name="zr">aktueller Zeitraum</param>
    private void UpdateAHKMinderungWgXiABSB(AfaBuchungEStG buchungToChange,
                                          AfaBuchungEStG neueBuchung,
                                          AfaZeitraum zr,
                                          AfaZeitraum anschaffungZr,
                                          AfaBuchungEStG afaBuchungAnschaffung,
                                          AfaErstesJahr erstesJahr,
                                          AfaErinnerungswert erinnerung,
                                          bool modifyAbzugsbetrag)
    {
      buchungToChange.AHK = neueBuchung.AHK;
      buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;

      buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
      buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;

      //Abzugsbetrag nur bei Minderung des AHK (manuell) ändern
      if (modifyAbzugsbetrag)
      {
        // Bei IAB-WG's sollen auch die Berechnungen der IAB's im Zeitraum angepasst werden
        foreach (AfaAfaWirtschaftsgutAfaIab iab in wg.IabXwgCollection)
        {
          // A null WgIabToChange updates all linked deductions; otherwise only the one with the
          // matching Id.
          if (fibuBuchung.WgIabToChange == null ||
            fibuBuchung.WgIabToChange.Id == iab.Id)
            iab.UpdateNachAhkAenderung(zr, neueBuchung, fibuBuchung);
        }
        // The entry's deduction amount is the sum of reductions of all linked deductions inside
        // the period.
        buchungToChange.AHKAbzugsbetrag = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(zr.Beginn, zr.Ende);
      }

      if (estg.Folgejahre == ArtenAfa.Degressiv)
        buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung,
          buchungToChange,
          wg,
          estg,
          zr.Beginn,
          zr.Ende,
          anschaffungZr,
          ref artAbschreibung,
          ref abgeschriebeneMonate);
      else if (estg.Folgejahre == ArtenAfa.Linear)
        buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
      else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
        buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

      //Wert so setzen, damit der BuchwertAktuell richtig berechnet wird, es sind auch eigens gebuchte 
      //Buchungen darin enthalten
      buchungToChange.AfaLaufend = 0;
      buchungToChange.Abschreibungsart = artAbschreibung;
      buchungToChange.AfaKum = neueBuchung.AfaKum;

      // In the acquisition period the book value starts from the acquisition cost; in later
      // periods it continues from the previous entry's book value.
      if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, buchungToChange.Buchungsdatum))
        buchungToChange.BuchwertAktuell = (buchungToChange.AHK - buchungToChange.AHKAbzugsbetrag);
      else
        buchungToChange.BuchwertAktuell = (neueBuchung.BuchwertAktuell - buchungToChange.AHKAbzugsbetrag);

      buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;

      if (sonderafa != null)
      {
        buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
        // For investment-deduction assets the period's AHKAbzugsbetrag is subtracted in addition
        // to the deduction valid at period start, then the percentage is applied and truncated by
        // the int cast.
        buchungToChange.SonderafaGesamt = (int) (((buchungToChange.AHK - wg.GetAbzugsbetrag(zr.Beginn) -
          buchungToChange.AHKAbzugsbetrag)*
          sonderafa.DegAfaMaxProzent/100));
        buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
        buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
      }

      //Abschreibung im Vorjahr
      if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung_Anschaffungsjahr_Nachholung)
      {
        AfaBuchungEStG ersteBuchung = wg.BuchungSbCollection.FindLetztenZugangMinderungAHK(zr.Beginn, zr.Ende);

        if (ersteBuchung == null)
          if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
          {
            AfaBuchungEStG anschaffungBuchungSb = wg.AnschaffungsbuchungSb;
          }

        if (sonderafa != null)
          neueBuchung.SonderafaGesamt = (int) (neueBuchung.BuchwertAktuell*sonderafa.DegAfaMaxProzent/100);
      }

      buchungToChange.Umbuchung = 0;
      buchungToChange.Wirtschaftsgut = wg;
    }

    /// <summary>
    /// Aktualisiert die Eigenschaft der Buchung (AHK) bei Minderung des AHKs
    /// </summary>
    /// <param name="buchungToChange">Buchung die neu berechnet werden soll</param>
    /// <param name="neueBuchung">Neu AfaBuchung</param>
    /// <param name="erinnerung">Den Erinnerungswert</param>
    /// <param name="erstesJahr">das erste Jahr</param>
    /// <param name="afaBuchungAnschaffung">Die AnschafBuchung</param>
    /// <param name="anschaffungZr">Anschaffung Zeitraum</param>
    /// <param name="zr">aktueller Zeitraum</param>
    private void UpdateAHKMinderungIAB(AfaBuchungEStG buchungToChange,
                                       AfaBuchungEStG neueBuchung,
                                       AfaZeitraum zr,
                                       AfaZeitraum anschaffungZr,
                                       AfaBuchungEStG afaBuchungAnschaffung,
                                       AfaErstesJahr erstesJahr,
                                       AfaErinnerungswert erinnerung,
                                       bool modifyAbzugsbetrag)
    {
      // wenn es in diesem Zeitraum noch keine Abschreibung gibt
      // und es gibt die im Vorjahr keine Abschreibung, dann pruefe ob es noch eine im Vorjahr gab 
      if (wg.AbschreibungSb(zr) == null)
      {
        AfaZeitraum zrVorjahr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

        // Same backfill rule as for additions: only when there is a previous period, it lacks
        // depreciation and the acquisition lies before this period.
        if (zrVorjahr != null && estg.Folgejahre != ArtenAfa.UeberprueftNachModernisierung)
          if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum))
            if (wg.AbschreibungSb(zrVorjahr) == null)
            {
              neueBuchung = this.CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr,
                afaBuchungAnschaffung, erstesJahr,
                erinnerung);

              // Null means nothing could be derived; the entry stays as it is.
              if (neueBuchung == null)
                return;
            }
      }

      // Assets with linked investment deductions take their own path, which recalculates each
      // linked deduction instead of the single asset deduction.
      if (wg.IsWgXiab)
      {
        UpdateAHKMinderungWgXiABSB(buchungToChange, neueBuchung, zr, anschaffungZr,
          afaBuchungAnschaffung, erstesJahr,
          erinnerung, modifyAbzugsbetrag);
        return;
      }

      buchungToChange.AHK = neueBuchung.AHK;
      buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;

      buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
      buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;

      decimal bemessungsgrundlage = 0;
      decimal mindesgrundlageProzent = 0;

      // A manual deduction amount overrides the calculated one when the flag is set.
      decimal abzugsbetrag = wg.IabAbzugsbetrag;
      if (wg.IsIabAbzugsbetragManuell)
        abzugsbetrag = wg.IABAbzugsBetragManuell;

      // Deduction valid on the last day before the period, i.e. what earlier periods already took
      // off; the cap below subtracts it.
      decimal abzugsbetragVorjahr = wg.GetAbzugsbetrag(zr.Beginn.AddDays(-1));

      if (modifyAbzugsbetrag)
      {
        // Abzugbetrag nur bei Minderung des AHK (manuell) ändern..
        if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
        {
          bemessungsgrundlage = neueBuchung.AHK;

          // The percentage is applied only when a manual reduction amount is set; with
          // IABMinderungsbetragManuell at zero the minimum basis becomes zero. Example: AHK 20,000
          // and IAPProzent 40 give 8,000.00.
          mindesgrundlageProzent = Math.Round((bemessungsgrundlage/100)*(wg.IABMinderungsbetragManuell == 0
            ? 0
            : wg.IAPProzent), 2);
          // wenn weniger als der manuell eingegebene Abzugsbetrag ist, dann soll die rechnerische Minderung verwendet werden
          // ( auch bei dem Fall, wenn die Investition im letzten Jahr war und nichts abgezogen wird )
          // Dies ist in der Funktion SetIABAbzugsbetragManuell nachgewiesen
          if (wg.IABMinderungsbetragManuell < mindesgrundlageProzent &&
            wg.IabMinderungManualNull)
            mindesgrundlageProzent = wg.IABMinderungsbetragManuell;

          //ist die Mindestgrundlage größer als der vorhandene Abzugsbetrag, dann wird der Abzugsbetrag benutzt, 
          //ansonsten die Mindestgrundlage.
          //Der manuelle Abzug darf nicht beruecksichtigt werden.
          if (mindesgrundlageProzent > (wg.IsIabAbzugsbetragManuell
            ? wg.IABAbzugsBetragManuell
            : wg.IabAbzugsbetrag))
            mindesgrundlageProzent = wg.IsIabAbzugsbetragManuell
              ? wg.IABAbzugsBetragManuell
              : wg.IabAbzugsbetrag;
        }
        else
        {
          // Zugang im WJ des Zeitraumes suchen
          foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
            if (AfaZeitraum.IsDatuminZeitraum(zr, buchung.Buchungsdatum))
              if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                buchung.AfaBuchungsart == AfaWgBuchungsart.NachtraeglicheAHK)
                bemessungsgrundlage += buchung.Zugang;

          // Example: additions of 3,000 and 2,000 in the period with IAPProzent 40 give 2,000, not
          // rounded unlike the acquisition-period branch.
          mindesgrundlageProzent = bemessungsgrundlage/100*wg.IAPProzent;

          // alles im WJ für die Bemessungsgrundlage ermittelt, wenn es im gleichen Jahr mehrere Zugänge gab
          // dann muessen bei den folgenden Zugaengen erst die bereits ermittelten Abzugsbetraege
          // abgezogen werden und die Differenzen aufaddiert werden
          if (wg.BetragVorRgm >= mindesgrundlageProzent)
          {
            // nur wenn im ReinvJahr ist, dann hinzufügen
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
              mindesgrundlageProzent = buchungToChange.AHKAbzugsbetrag + mindesgrundlageProzent;
          }
          else
          {
            // Deduction as it would follow from the entry's current acquisition cost, used when
            // the asset's deduction amount differs from the one valid on the day before the
            // period.
            decimal alterAbzugsbetrag =
              buchungToChange.AHK/100*wg.IAPProzent;

            if (wg.IabAbzugsbetrag != abzugsbetragVorjahr)
            {
              if (wg.IsIabAbzugsbetragManuell)
                mindesgrundlageProzent = wg.IABAbzugsBetragManuell - abzugsbetragVorjahr;
              else
                mindesgrundlageProzent = alterAbzugsbetrag - abzugsbetragVorjahr;
            }
          }
        }

        // Caps the deduction so that together with the previous year's deduction it never exceeds
        // the asset's total (manual or calculated). Example: total 8,000, previous 6,000, computed
        // 3,000 gives 2,000.
        if ((mindesgrundlageProzent + abzugsbetragVorjahr) > (wg.IsIabAbzugsbetragManuell
          ? wg.IABAbzugsBetragManuell
          : wg.IabAbzugsbetrag))
          buchungToChange.AHKAbzugsbetrag =
            (wg.IsIabAbzugsbetragManuell
              ? wg.IABAbzugsBetragManuell - abzugsbetragVorjahr
              : wg.IabAbzugsbetrag - abzugsbetragVorjahr);
        else
          buchungToChange.AHKAbzugsbetrag = mindesgrundlageProzent;

        // wenn der manuelle Abzugsbetrag NICHT auf 0 steht, soll die Hinzurechungsbetrag 
        // auf den Minderungsbetrag gesetzt werden, wenn dieser nicht von hand bestimmt wird
        if (wg.IABMinderungsbetragManuell != wg.IabHinzurechnungsbetrag)
          if (!wg.IabMinderungManualNull)
            wg.IABMinderungsbetragManuell = wg.IabHinzurechnungsbetrag;
      }

      if (estg.Folgejahre == ArtenAfa.Degressiv)
        buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(neueBuchung,
          buchungToChange,
          wg,
          estg,
          zr.Beginn,
          zr.Ende,
          anschaffungZr,
          ref artAbschreibung,
          ref abgeschriebeneMonate);
      else if (estg.Folgejahre == ArtenAfa.Linear)
        buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
      else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
        buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(neueBuchung, buchungToChange,
          wg, estg, zr.Beginn, zr.Ende,
          anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

      // Reset after the depreciation call so only artAbschreibung and abgeschriebeneMonate from
      // that call take effect on this entry.
      buchungToChange.AfaLaufend = 0; //Wert so setzen, damit der BuchwertAktuell richtig berechnet wird, es sind auch eigens gebuchte Buchungen darin enthalten
      buchungToChange.Abschreibungsart = artAbschreibung;
      // in der Berechnung beruecksichtigen.

      buchungToChange.AfaKum = neueBuchung.AfaKum;

      if (sonderafa != null)
      {
        buchungToChange.SonderafaGebucht = neueBuchung.SonderafaGebucht;
        // Basis is acquisition cost minus the deduction at period start minus this entry's
        // deduction amount; the int cast drops any fraction.
        buchungToChange.SonderafaGesamt = (int) (((buchungToChange.AHK - wg.GetAbzugsbetrag(zr.Beginn) -
          buchungToChange.AHKAbzugsbetrag)*
          sonderafa.DegAfaMaxProzent/100));
        buchungToChange.SonderafaRest = buchungToChange.SonderafaGesamt - buchungToChange.SonderafaGebucht;
        buchungToChange.SonderafaStichtag = neueBuchung.SonderafaStichtag;
      }

      //Abschreibung im Vorjahr
      if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung_Anschaffungsjahr_Nachholung)
      {
        AfaBuchungEStG ersteBuchung = wg.BuchungSbCollection.FindLetztenZugangMinderungAHK(zr.Beginn, zr.Ende);

        if (ersteBuchung == null)
          if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
          {
            AfaBuchungEStG anschaffungBuchungSb = wg.AnschaffungsbuchungSb;
          }

        if (sonderafa != null)
          neueBuchung.SonderafaGesamt = (int) (neueBuchung.BuchwertAktuell*sonderafa.DegAfaMaxProzent/100);
      }

      // The end residual value is the book value after the deduction.
      buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - buchungToChange.AHKAbzugsbetrag;
      buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
      buchungToChange.Umbuchung = 0;
      buchungToChange.Wirtschaftsgut = wg;
    }

    #endregion
    /// <summary>
    /// Abschreibung im Vorjahr vornehmen
    /// </summary>
    /// <param name="afaBuchung">aktuelle Buchung; die zur Abschreibung hinzugefuegt wird</param>
    /// <param name="zr">aktueller Zeitraum, in dem die Abschreibung nachgeholt wird</param>
    /// <param name="anschaffungZr">anschaffung Zeitraum</param>
    /// <param name="afaBuchungAnschaffung">Anschaffungsbuchung</param>
    /// <param name="erstesJahr">das erste Jahr</param>
    /// <param name="erinnerung">der Erinnerungswert</param>
    /// <returns>Die Neu erzeugte Buchung des Vorjahres</returns>
    private AfaBuchungEStG CheckCreateAbschreibungVorjahr(AfaBuchungEStG afaBuchung,
      AfaZeitraum zr,
      AfaZeitraum anschaffungZr,
      AfaBuchungEStG afaBuchungAnschaffung,
      AfaErstesJahr erstesJahr,
      AfaErinnerungswert erinnerung)
    {
      AfaZeitraum zrVorjahr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

      if (zrVorjahr != null)
      {
        // If the asset is not to be depreciated at the end of the previous period, the passed
        // entry is returned unchanged and nothing is created.
        if (!wg.CheckIsAbzuschreibenSb(zrVorjahr.Ende))
          return afaBuchung;

        AfaAccessFibuBuchung newFibuBuchung = new AfaAccessFibuBuchung();
        newFibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Abschreibung;
        // Booked on the last day of the previous period, in its period number and assessment year,
        // on the tax balance sheet.
        newFibuBuchung.Datum = zrVorjahr.Ende.Date;
        newFibuBuchung.ZrNr = zrVorjahr.Nummer;
        newFibuBuchung.EstZrNr = zrVorjahr.Veranlagungsjahr;
        newFibuBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;

        // An entry dated after the previous period is replaced by the last tax balance sheet entry
        // up to its end, so the backfill starts from a state within that year.
        if (afaBuchung.Buchungsdatum > zrVorjahr.Ende)
          afaBuchung = wg.LetzteBuchungSb(zrVorjahr.Ende);

        // Reset before creating the depreciation so the creation does not see the entry as
        // changed.
        afaBuchung.Changed = false;
        this.CreateAbschreibungSB(afaBuchung,
          newFibuBuchung,
          zrVorjahr,
          anschaffungZr,
          afaBuchungAnschaffung,
          erstesJahr,
          erinnerung);

        // The freshly created previous-year depreciation is returned; it may be null if creation
        // produced none, which the callers treat as abort.
        afaBuchung = wg.AbschreibungSb(zrVorjahr);
      }

      return afaBuchung;
    }
  }
}
