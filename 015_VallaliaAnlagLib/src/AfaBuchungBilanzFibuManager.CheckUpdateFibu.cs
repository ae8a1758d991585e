/*
 * Repairs the Fibu balance postings (BuchungBilanz) of an asset when a Fibu booking was changed or
 * deleted, or when NeedsFibuKorrekturHb reports a correction from the depreciation start.
 * CheckUpdateFibuHb is the entry point. It first drops postings of a disposal deleted in the Fibu
 * and finds an anchoring depreciation booking in an unlocked period. It then walks the asset's HB
 * bookings and passes each one to a helper chosen by booking type. The depreciation helpers post
 * the gap between AfaLaufend and AfaGebucht and then set AfaGebucht to AfaLaufend. Most helpers
 * come as an Hb variant and an Sb variant.
 */
using System;
using System.Collections.Generic;

using Vallalia.Framework;
using Vallalia.Anlag.Lib;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
  public partial class AfaBuchungBilanzFibuManager :  BuchungBilanzManager
  {
    /// <summary>
    /// Update erfolgt in der FibuHb falsch, wenn der Beginn der Abschreibung verlegt wurde und der Zeitpunkt der Fibubuchungen
    /// direkt modifiziert wurde.
    /// 
    ///   <h2>case 1: Modifikation der fibu-Buchung</h2>
    /// 
    /// <example>
    /// <para>Die Fibubuchung wurde nachkorrigiert, auf einen Zeitpunkt vor ihrer Erfassung</para>
    /// <list type="number">
    /// <item>
    /// <description>Anschaffungsbuchung 02.08.2021</description>
    /// </item>
    /// <item>
    /// <description>Afa 31.07.2021</description>
    /// </item>
    /// <item>
    /// <description>Afa 31.08.2021</description>
    /// </item>
    /// <item>
    /// <description>Afa 30.09.2021</description>
    /// </item>
    /// <item>
    /// <description>Afa 31.10.2021</description>
    /// </item>
    /// <item>
    /// <description>Korrektur 18.08.2021 die Fibu-Buchung 31.08.2021 wird als Abgangsbuchung nachkorrigiert</description>
    /// </item>
    /// <item>
    /// <description>Abgang 31.08.2021</description>
    /// </item>
    /// <item>
    /// <description>abschließende Änderungen</description>
    /// <list type="number">
    /// <item>
    /// <description>Afa 30.09.2021  korrekt</description>
    /// </item>
    /// <item>
    /// <description>Afa 31.07.2021 </description><term>*1.0*</term>
    /// </item>
    /// <item>
    /// <description>Afa 31.08.2021 </description><term> ist falsch, sollte verteilt sein.</term>
    /// </item>
    /// <item>
    /// <description>Afa 31.10.2021 </description><term> ist falsch, sollte verteilt sein.</term>
    /// </item>
    /// </list>
    /// </item>
    /// </list>
    /// </example>
    /// <example>
    /// <h3>1.0 <remarks>Die Abschreibung auf den 31.07  und  31.08 wurden noch nicht bzw. nicht korrekt in den Fibu (HB-BuchungBilanz) gebucht.</remarks></h3>
    /// </example>
    /// 
    ///   <h2>case 2: Die Buchungen fanden vor der Erfassung der Anschaffungsbuchung statt</h2>
    /// <example>
    /// abgebbildeter Ablauf
    /// <list type="number">
    /// <item>
    /// <description>Anschaffungsbuchung 02.08.2021</description>
    /// </item>
    /// <item>
    /// <description>Korrektur WG: Erfassung Afa 31.07.2021</description>
    /// </item>
    /// <item>
    /// <description>1. Afa 31.07.2021</description>
    /// </item>
    /// <item>
    /// <description>Korrektur WG: Erfassung Afa 31.08.2021</description>
    /// </item>
    /// <item>
    /// <description>2. Afa 31.08.2021</description>
    /// </item>
    /// <item>
    /// <description>Erfassung Afa 30.09.2021 </description><term> korrekt</term>
    /// </item>
    /// <item>
    /// <description>Erfassung Afa 31.10.2021 </description><term> korrekt</term>
    /// </item>
    /// <item>
    /// <description>Abgang 31.08.2021</description>
    /// </item>
    /// <item>
    /// <description>abschließende Änderungen</description>
    /// <list type="number">
    /// <item>
    /// <description>Afa 30.09.2021  korrekt</description>
    /// </item>
    /// <item>
    /// <description>Afa 31.07.2021 </description><term>*2.1*</term>
    /// <term>korrekt verteilt , durch eine Korrektur iom Zeitraum 08.2021</term>
    /// </item>
    /// <item>
    /// <description>Erfassungen Afa 31.08.2021 </description><term>*2.2*</term>
    /// <term>verteilt, der Aufwand 31.08.2021 wurde in zwei 'halbe' Beträge  zerlegt</term>
    /// </item>
    /// <item>
    /// <description>Afa 31.10.2021</description>
    /// <term>*2.3*</term>
    /// <term>
    /// korrekt verteilt , durch eine Korrektur iom Zeitraum 08.2021
    /// </term>
    /// </item>
    /// </list>
    /// </item>
    /// </list>
    /// </example>
    /// <example>
    /// <h3>2.1 <remarks>korrekt verteilt , durch eine Korrektur iom Zeitraum 08.2021</remarks></h3>
    /// <h3>2.2 <remarks>verteilt, der Aufwand 31.08.2021 wurde in zwei 'halbe' Beträge  zerlegt</remarks></h3>
    /// <h3>
    /// 2.3 <remarks>korrekt verteilt , durch eine Korrektur iom Zeitraum 08.2021</remarks>
    /// </h3>
    /// </example>
    internal bool CheckUpdateFibuHb(AfaMandant mandant, AfaWirtschaftsgut wg, AfaAccessFibuBuchung fibuBuchung, AfaWgPositionCollection positionen, AfaZeitraum zr, Steuerschluessel sts99)
    {
      // Without a period there is nothing to check, so no posting is touched and false is
      // returned.
      if (zr == null) return false;

      // check erfolgt für 2 Fälle.
      // Die FiBu-Buchung wurde direkt (rückwirkend) nachträglich verändert.
      // das soll ich korrigieren.
      //
      // oder
      // die Anschaffungsbuchung der WG wurde erst NACH der Abganbsbuchung erfasst.
      //
      if (wg.NeedsFibuKorrekturHb(wg.BeginnAbschreibung) || ((fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Verkauf) && fibuBuchung.InFibuGeloescht))
      {
        // Entered when the asset reports a needed HB correction from its depreciation start, or
        // when the Fibu booking is a disposal or sale deleted in the Fibu; work goes on only while
        // the period is not locked for the Fibu (SperrKzFibu false).
        if (zr != null && zr.SperrKzFibu == false)
        {
          // das ist der Fall, wenn eine Abgangsbuchung in der Fibu verändert wurde.
          // DAs ist nicht erfolgreich, damit sind die Buchungen falsch.
          // Re-Create
          bool wasUpdatedAbgangs = false;
          // Drops the balance postings of a disposal deleted in the Fibu; this flag starts the
          // running result, which the helper calls in the loop below overwrite.
          wasUpdatedAbgangs = RemoveAbgangRbwFibuHb(mandant, fibuBuchung);

          // Searches for a depreciation booking of type Buchungsarten.Ford to anchor the repair:
          // first the annual one ending at zr.Ende, then an intra-year one inside zr.
          AfaBuchung afaHbBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Ford);
          if (afaHbBuchung == null)
            afaHbBuchung = wg.UnterjaehreigeJahresAbschreibungHb(zr.Beginn, zr.Ende, Buchungsarten.Ford);

          // Last fallback is the depreciation at the end of the Fibu booking's month, built with
          // DaysInMonth: a booking on day 18 of a 30-day month looks at day 30, and one in
          // February of a leap year looks at day 29.
          if (afaHbBuchung == null)
            afaHbBuchung = wg.AbschreibungHb(new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month)), Buchungsarten.Ford);

          // Moves forward period by period from the day after the current end until a booking is
          // found or no period follows; zr is reassigned, so the code below sees the period where
          // the search stopped.
          while (afaHbBuchung == null)
          {
            zr = mandant.ZeitraumCollection.GetZeitraumByDate(zr.Ende.AddDays(1));

            if (zr == null) break;

            afaHbBuchung = wg.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Ford);
            if (afaHbBuchung == null)
              afaHbBuchung = wg.UnterjaehreigeJahresAbschreibungHb(zr.Beginn, zr.Ende, Buchungsarten.Ford);

            // A locked period ends the method at once, even when a booking was found in that
            // period, so the loop over bookings never runs for it.
            if (zr.SperrKzFibu)
              return wasUpdatedAbgangs;
          }


          // With no anchoring booking at all, control falls through to the final return false.
          if (afaHbBuchung != null)
          {
            AfaAfaBuchErfassungManager erfBuchMgr;

            // The managers come from GetManager; erfBuchMgr is only handed on to the disposal,
            // transfer and partial-disposal helpers.
            AfaPositionenManager posMgr = GetManager<AfaPositionenManager>();
            AfaBuchungManager buchMgr = GetManager<AfaBuchungManager>();
            erfBuchMgr = GetManager<AfaAfaBuchErfassungManager>();
            // The asset must have an account in the position collection; without one, only the
            // result of the disposal cleanup is returned.
            AfaWgKonto gevKto = positionen.FindWirtschaftsgutKonto(wg.Id);
            if (gevKto == null) return wasUpdatedAbgangs;
            AfaWgPosition gevPos = positionen.FindPosition(gevKto.Kontonummer);

            // Counter account for direct depreciation; without it no balance posting can be built,
            // so the method stops here as well.
            Sachkonto gKonto = GetGegenkontoDirekteAfa(mandant, gevKto, positionen);
            if (gKonto == null) return wasUpdatedAbgangs;

            // Each HB booking triggers at most one helper call, chosen by its own booking type and
            // by the type of the Fibu booking.
            foreach (AfaBuchung b in wg.BuchungHbCollection)
            {
              // Depreciation bookings are repaired here only when the Fibu booking is not itself a
              // depreciation; otherwise they drop through to the CheckIsGwgMonat branch at the end
              // of the loop.
              if (b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                b.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
              {
                if (! (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abschreibung) &&
                  !(fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung))
                {
                  // When the asset's SB acquisition booking is an opening balance
                  // (Anfangsbestand), every depreciation booking is brought up to date without the
                  // disposal checks below.
                  if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anfangsbestand)
                  {
                    wasUpdatedAbgangs = UpdateNachAbschreibungHb(mandant,
                      gKonto, buchMgr, gevKto, b, wg, sts99);
                    continue;
                  }
                  else
                  {
                    // If a full disposal or withdrawal lies before this booking's date, the
                    // booking is skipped unless an Abgang or Verkauf exists between the first of
                    // the anchor booking's month and the anchor's date; that range comes from
                    // afaHbBuchung, not from b.
                    if (wg.CheckIsVollabgangOderEntnahmeVorDatum(
                           b.Buchungsdatum, BetrachtungBilanz.HandelsSteueBilanz))
                    {
                      if (!wg.CheckHasBuchung(new DateTime(afaHbBuchung.Buchungsdatum.Year, afaHbBuchung.Buchungsdatum.Month, 1),
                                            afaHbBuchung.Buchungsdatum,      // hat es abgang vorher schon gegeben?
                                            AfaWgBuchungsart.Abgang))
                        if (!wg.CheckHasBuchung(new DateTime(afaHbBuchung.Buchungsdatum.Year, afaHbBuchung.Buchungsdatum.Month, 1),
                                              afaHbBuchung.Buchungsdatum,      // hat es abgang vorher schon gegeben?
                                              AfaWgBuchungsart.Verkauf))
                          continue;
                    }
                  }

                  if (gKonto == null) continue;
                  // Posts the gap between AfaLaufend and AfaGebucht of b; the returned flag
                  // replaces the running result.
                  wasUpdatedAbgangs = UpdateNachAbschreibungHb(mandant,
                           gKonto, buchMgr, gevKto, b, wg, sts99);
                  continue;
                }
              }

              // evtl Verkaufsbuchungen
              if (b.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                  b.AfaBuchungsart == AfaWgBuchungsart.Verkauf)
                  {
                // Disposals and sales are replayed only when dated on or before the Fibu booking;
                // later ones are left as they are but still end this iteration.
                if (fibuBuchung.Datum >= b.Buchungsdatum)
                {
                  wasUpdatedAbgangs = UpdateNachVollabgangHb(mandant,
                    positionen, buchMgr, erfBuchMgr, gevKto, b, wg, sts99);
                }
                continue;
              }

              // evtl  Umbuchungen
              if (b.AfaBuchungsart == AfaWgBuchungsart.InterneUmbuchungQuelle)
              {
                // Internal transfers need the same date rule and a Fibu booking that names this
                // asset as its transfer source; a missing source leaves the booking untouched.
                if (fibuBuchung.Datum >= b.Buchungsdatum)
                {
                  if (fibuBuchung.UmbuchungQuellWirtschaftsgut != null &&
                    fibuBuchung.UmbuchungQuellWirtschaftsgut.Id == wg.Id)
                  {
                    wasUpdatedAbgangs = UpdateNachUmbuchungHb(mandant,
                        positionen, buchMgr, erfBuchMgr, gevKto, b, wg, sts99);
                  }
                }
                continue;
              }


              // evtl. Teilabgang
              if (b.AfaBuchungsart == AfaWgBuchungsart.Teilabgang)
              {
                // Partial disposals follow the same date rule; the helper then rejects a Fibu
                // booking that was deleted in the Fibu.
                if (fibuBuchung.Datum >= b.Buchungsdatum)
                {
                  wasUpdatedAbgangs = UpdateNachTeilabgangHb(mandant,
                    positionen, buchMgr, erfBuchMgr, gevKto, b, fibuBuchung, sts99, wg);
                }
                continue;
              }

              //  teilweise lastig, weil, wenn gelöscht, dann kann 
              //  nicht mehr geprüft werden !!!
              //
              if (b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung &&
                    wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz))
              {
                // Reached for a depreciation booking only when the Fibu booking is itself a
                // depreciation and CheckIsGwgMonat holds in the Steuerbilanz view; only deleted
                // bookings are removed, and only when the Fibu booking has
                // BeginnAbschreibungVorverlegt set.
                if (b.Geloescht == true)
                {
                  if (fibuBuchung.BeginnAbschreibungVorverlegt)
                  {
                    wasUpdatedAbgangs = RemoveAbschreibungenGwg1MonatHb(mandant,
                      b);   //  wie Update
                  }
                }
              }

            }
            // Returns the result of the last helper call in the loop, or that of the disposal
            // cleanup when no helper ran.
            return wasUpdatedAbgangs;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Removes the Fibu balance postings of a disposal deleted in the Fibu and returns true when at
    /// least one was removed. Only Abgang is handled, so a deleted Verkauf passes the caller's
    /// check but yields false here. The chain runs from the Fibu booking id to the full AfaBuchung,
    /// then to its HB Erfassung records, then to each BuchungBilanz by BuchungBilanzBaseId.
    /// </summary>
    private bool RemoveAbgangRbwFibuHb(AfaMandant mand, AfaAccessFibuBuchung fibuBuchung)
    {
      bool wasUpdated = false;

      // An id of 0 means no AfA booking is linked, so there is nothing to load.
      if (fibuBuchung.BuchungsId == 0)
        return false;

      if (fibuBuchung.InFibuGeloescht &&
        fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
      {
        AfaBuchung buch = GetManager<AfaBuchungManager>().LoadFull<AfaBuchung>(fibuBuchung.BuchungsId);

        if (buch == null) return false;

        List<AfaAfaBuchErfassung> bilanzErfCollection =
          new List<AfaAfaBuchErfassung>(GetManager<AfaAfaBuchErfassungManager>().LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { buch.Id }, true));

        // Without Erfassung records, no balance postings exist for this booking to remove.
        if (bilanzErfCollection.Count == 0) return false;

        foreach (AfaAfaBuchErfassung erf in bilanzErfCollection)
        {
          BuchungBilanz buchungBilanz = LoadBuchungBilanz(erf.BuchungBilanzBaseId);

          // Records whose balance posting no longer loads are skipped and leave the flag
          // unchanged.
          if (buchungBilanz != null)
          {
            RemoveBuchungBilanz(buchungBilanz);
            wasUpdated = true;
          }
        }
      }
      return wasUpdated;
    }

    /// <summary>
    /// Steuerbilanz version of UpdateNachAbschreibungHb: posts the not yet booked part of one
    /// depreciation booking into the Fibu and marks it as booked. gKonto comes from the caller and
    /// the counter account is the account's PgSachkonto; for KalkAfaAbschreibung, GetKontenKalkAfa
    /// replaces both. Returns true only when a difference was posted.
    /// </summary>
    private bool UpdateNachAbschreibungSb(AfaMandant mandant,
                  Sachkonto gKonto,
                  AfaBuchungEStGManager buchMgr,
                  AfaWgKonto k,
                  AfaBuchungEStG b, AfaWirtschaftsgut wg, Steuerschluessel sts99)
    {
      // rekombinieren, die Update-Buchungen
      //
      string text = string.Empty;

      bool wasUpdated = false;

      Sachkonto gegenKonto = null;

      decimal akt = 0.0m;
      // Deleted bookings and bookings that are already fully booked are left alone and yield
      // false.
      if (b.Geloescht == false)
        if (b.AfaLaufend != b.AfaGebucht)
        {
          gegenKonto = k.PgSachkonto;

          if (b.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
          {
            GetKontenKalkAfa(mandant, out gKonto, out gegenKonto);
          }

          // Only the gap is posted: AfaLaufend 500 and AfaGebucht 300 post 200, and 250 against
          // 300 posts -50.
          akt = b.AfaLaufend - b.AfaGebucht;

          if (akt != 0)
          {
            // The posting goes into the first month FindFirstPgZeitraumMonat finds for the booking
            // date; without one, the method stops before changing anything.
            AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
            if (monat == null) return false;

            // Posting text holds the booking date as dd.MM.yyyy and the asset number.
            text = string.Format("AfA {0} WG: {1}", b.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
            BuchungBilanz bilBuch = CreateAfaFibuBuchungBilanz(null, akt, monat, gKonto, gegenKonto, wg.Kostenstelle,
              mandant, sts99, text);

            if (bilBuch != null)
            {
              // Saved only when Berechnung returns BerechnungResults.None and the posting is new
              // (Id 0) or changed.
              if (Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
              {
                if ((bilBuch.Id == 0) || bilBuch.Changed)
                {
                  // A reused posting marked as deleted is revived on the object and through the
                  // manager before it is saved.
                  if (bilBuch.Id != 0 && bilBuch.Geloescht)
                  {
                    bilBuch.Geloescht = false;
                    buchMgr.Undelete(bilBuch.Id);
                  }

                  SaveBuchungBilanz(bilBuch);
                }
              }
              // Links the posting to month and account for the Steuerbilanz even when Berechnung
              // did not return None.
              SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, bilBuch, monat, k);
            }

            // AfaGebucht is raised to AfaLaufend whether or not a balance posting was created, so
            // a later run finds no gap for this booking.
            b.AfaGebucht = b.AfaLaufend;
            buchMgr.UpdateExisting(b);
            wasUpdated = true;
          }
        }
      return wasUpdated;
    }

    /// <summary>
    /// Handles SB depreciation dated after a disposal or sale b. Depreciation in a month that
    /// itself holds an Abgang or Verkauf gets its open remainder posted, and other later
    /// depreciation that already has a balance posting gets its booked amount reversed. Afterwards
    /// BuchenMinderungRBWFibuSb is called for the month of b. Always returns true.
    /// </summary>
    private bool UpdateNachVollabgangSb(AfaMandant mandant, AfaWgPositionCollection positionen,
                                AfaBuchungEStGManager buchMgr, AfaBuchEStGErfassungManager erfBuchMgr,
                                AfaWgKonto k, AfaBuchungEStG b, AfaWirtschaftsgut wg, Steuerschluessel sts99)

    {
      bool result = false;
      string text = string.Empty;

      // Default accounts; a KalkAfaAbschreibung booking in the loop replaces them through
      // GetKontenKalkAfa.
      Sachkonto gegenKonto = k.PgSachkonto;
      Sachkonto gKonto = GetGegenkontoDirekteAfa(mandant, k, positionen);
      // monat is reassigned for each later depreciation, while lastMonat keeps the disposal's
      // month for the final call.
      AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
      AfaMonat lastMonat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
      decimal monatsAbs = 0.0m;

      foreach (AfaBuchungEStG bd in wg.BuchungSbCollection)
      {
        // Only bookings strictly after the disposal date are looked at; a booking on the same day
        // is not.
        if (bd.Buchungsdatum > b.Buchungsdatum)
        {

          //
          // Abschreibungen nach Abgangsbuchung
          //
          if (bd.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
              bd.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
          {
            // Each later depreciation is posted in its own month.
            monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(bd.Buchungsdatum);

            if (bd.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
            {
              GetKontenKalkAfa(mandant, out gKonto, out gegenKonto);
            }

            // erster Jahreswert der 
            //
            // AfA-Abschreibung liegt in einem Zeitraum, 
            // der durch diesen Abgang vom Anlagevermögen abgeschrieben wurde
            //
            if ((wg.CheckHasBuchung(new DateTime(bd.Buchungsdatum.Year, bd.Buchungsdatum.Month, 1),
                                  bd.Buchungsdatum,
                                  AfaWgBuchungsart.Abgang)) ||
                (wg.CheckHasBuchung(new DateTime(bd.Buchungsdatum.Year, bd.Buchungsdatum.Month, 1),
                                  bd.Buchungsdatum,
                                  AfaWgBuchungsart.Verkauf)))
            {
              // The month's depreciation leaves together with the asset, so its open remainder is
              // still posted: AfaLaufend 90 with AfaGebucht 60 posts 30.
              monatsAbs = bd.AfaLaufend - bd.AfaGebucht;

              if (monatsAbs != 0)
              {
                text = string.Format("AfA {0} WG: {1}",
                  bd.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);

                BuchungBilanz bilBuch =
                      CreateAfaFibuBuchungBilanz(null, monatsAbs, monat,
                                                gKonto, gegenKonto,
                                                wg.Kostenstelle,
                                                 mandant, sts99, text);

                if (bilBuch != null)
                {
                  if (Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
                  {
                    if ((bilBuch.Id == 0) || bilBuch.Changed)
                    {
                      if (bilBuch.Id != 0 && bilBuch.Geloescht)
                      {
                        bilBuch.Geloescht = false;
                        buchMgr.Undelete(bilBuch.Id);
                      }

                      SaveBuchungBilanz(bilBuch);
                    }
                  }
                  // Linked for the Steuerbilanz even when Berechnung did not return None.
                  SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, bilBuch, monat, k);
                }

                // The later depreciation counts as fully posted only when its date lies in the
                // month used for the posting.
                b.AfaGebucht = b.AfaLaufend;

                if (monat.ContainsDate(bd.Buchungsdatum))
                {
                  bd.AfaGebucht = bd.AfaLaufend;
                  buchMgr.UpdateExisting(bd);
                }

                // Persists b, whose AfaGebucht was raised to AfaLaufend above.
                buchMgr.UpdateExisting(b);
                result = true;
              }
              continue;
            }

            // nicht verbuchte AfA im abgebufchten Monat der Ausbuchung
            // Bilanzbuchnunggen sind entstanden sind zuzcurücksetzen
            //
            monatsAbs = bd.AfaGebucht;
            // The reversal amount is the negated booked value: AfaGebucht 80 gives -80 and -30
            // gives 30, so an amount already in the Fibu for a month after the disposal is
            // cancelled out.
            if (monatsAbs > 0)
              monatsAbs = 0 - monatsAbs;
            else monatsAbs = Math.Abs(monatsAbs);

            // A reversal is posted only if the booking has a balance posting (BilanzBuchungId > 0)
            // and a nonzero booked value.
            if (bd.BilanzBuchungId > 0 && monatsAbs != 0)
            {
              text = string.Format("AfA {0} WG: {1}",
                      bd.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);

              BuchungBilanz bilBuch =
                    CreateAfaFibuBuchungBilanz(null, monatsAbs, monat,
                                              gKonto, gegenKonto,
                                              wg.Kostenstelle,
                                               mandant, sts99, text);

              // Unlike the remainder branch, a reversal whose Berechnung fails is neither saved
              // nor counted, and no reversal is linked through SetBuchungBilanzFibu.
              if (bilBuch != null &&
                  Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
              {
                if ((bilBuch.Id == 0) || bilBuch.Changed)
                {
                  if (bilBuch.Id != 0 && bilBuch.Geloescht)
                  {
                    bilBuch.Geloescht = false;
                    buchMgr.Undelete(bilBuch.Id);
                  }

                  SaveBuchungBilanz(bilBuch);
                }
                result = true;
              }
            }
          }
          // result is shared across iterations, so the removal happens once any posting in this
          // loop has succeeded.
          if (result)
            buchMgr.RemoveExisting(bd);
        }
      }

      // Loads the Anlagespiegel postings with code Abgang of the current AfA period's base fiscal
      // year and hands them to BuchenMinderungRBWFibuSb for the disposal month.
      if (lastMonat != null)
      {
        List<Buchungscodes> bucod = new List<Buchungscodes>();
        bucod.Add(Buchungscodes.Abgang);
        Dictionary<long, BuchungBilanz> bmDict = LoadBuchungenWithBuchungscode(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id,
                                                                                          BuchungBilanzTypen.Anlagespiegel, bucod);
        BuchenMinderungRBWFibuSb(mandant, positionen, sts99, lastMonat, k, wg, bmDict, null, null);

      }

      // Returns true even when nothing was posted.
      return true;
    }

    /// <summary>
    /// Calls BuchenMinderungRBWFibuSb for a partial disposal when no SB Erfassung record exists for
    /// it yet. Bookings that are not Teilabgang, and Fibu bookings deleted in the Fibu, are
    /// rejected with false.
    /// </summary>
    private bool UpdateNachTeilabgangSb(AfaMandant mandant, AfaWgPositionCollection positionen,
                                  AfaBuchungEStGManager buchMgr, AfaAfaBuchEStgErfassungManager erfBuchMgr, AfaWgKonto k,
                                  AfaBuchungEStG b, AfaAccessFibuBuchung fibuBuchung,
                                  Steuerschluessel sts99, AfaWirtschaftsgut wg)
    {
      if (b.AfaBuchungsart != AfaWgBuchungsart.Teilabgang)
        return false;

      if (fibuBuchung.InFibuGeloescht)
      {
        return false;
      }

      bool result = false;
      string text = string.Empty; ;

      List<AfaAfaBuchEStgErfassung> bilErf =
        new List<AfaAfaBuchEStgErfassung>(erfBuchMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { b.Id }, false));

      // Existing Erfassung records mean the partial disposal has already reached the Fibu, so
      // false is returned.
      if (bilErf.Count == 0)
      {
        AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
        // Without a month for the booking date, nothing is posted.
        if (monat == null) return false;

        List<Buchungscodes> bucod = new List<Buchungscodes>();
        bucod.Add(Buchungscodes.Abgang);
        Dictionary<long, BuchungBilanz> bmDict = LoadBuchungenWithBuchungscode(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id,
                                                                                          BuchungBilanzTypen.Anlagespiegel, bucod);

        // Uses the Anlagespiegel postings with code Abgang of the current base fiscal year for the
        // partial disposal's month.
        BuchenMinderungRBWFibuSb(mandant, positionen, sts99, monat, k, wg, bmDict, null, null);
        result = true;
      }
      return result;
    }

    /// <summary>
    /// Transfer version of UpdateNachVollabgangSb for SB depreciation dated after the transfer b.
    /// Depreciation in a month that holds a transfer-source booking gets its open remainder posted,
    /// and other later depreciation with a balance posting is reversed. No BuchenMinderungRBWFibuSb
    /// call follows, and the method always returns true.
    /// </summary>
    private bool UpdateNachUmbuchungSb(AfaMandant mandant, AfaWgPositionCollection positionen,
                            AfaBuchungEStGManager buchMgr, AfaBuchEStGErfassungManager erfBuchMgr,
                            AfaWgKonto k, AfaBuchungEStG b, AfaWirtschaftsgut wg, Steuerschluessel sts99)
    {
      bool result = false;
      string text = string.Empty; ;

      Sachkonto gegenKonto = k.PgSachkonto;
      Sachkonto gKonto = GetGegenkontoDirekteAfa(mandant, k, positionen);

      // monat stays the transfer's month for every posting and for the ContainsDate check below,
      // so only depreciation in that same month is marked as booked.
      AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);

      decimal monatsAbs = 0;

      foreach (AfaBuchungEStG bd in wg.BuchungSbCollection)
      {
        if (bd.Buchungsdatum > b.Buchungsdatum)
        {

          //
          // Abschreibungen nach Abgangsbuchung
          //
          if (bd.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
            bd.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
          {
            if (bd.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
            {
              GetKontenKalkAfa(mandant, out gKonto, out gegenKonto);
            }

            // Looks for an InterneUmbuchungQuelle between the first of the depreciation's month
            // and its date.
            if (wg.CheckHasBuchung(new DateTime(bd.Buchungsdatum.Year, bd.Buchungsdatum.Month, 1),
                                  bd.Buchungsdatum,
                                  AfaWgBuchungsart.InterneUmbuchungQuelle))
            {

              // Remainder example: AfaLaufend 40 and AfaGebucht 10 post 30 into the transfer
              // month.
              monatsAbs = bd.AfaLaufend - bd.AfaGebucht;

              if (monatsAbs != 0)
              {
                text = string.Format("AfA {0} WG: {1}",
                  bd.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);

                BuchungBilanz bilBuch =
                      CreateAfaFibuBuchungBilanz(null, monatsAbs, monat,
                                                gKonto, gegenKonto, wg.Kostenstelle,
                                                mandant, sts99, text);

                if (bilBuch != null)
                {
                  if (Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
                  {
                    if ((bilBuch.Id == 0) || bilBuch.Changed)
                    {
                      if (bilBuch.Id != 0 && bilBuch.Geloescht)
                      {
                        bilBuch.Geloescht = false;
                        buchMgr.Undelete(bilBuch.Id);
                      }
                      SaveBuchungBilanz(bilBuch);
                    }
                  }
                  // Linked for the Steuerbilanz regardless of the Berechnung result.
                  SetBuchungBilanzFibu(BetrachtungBilanz.Steuerbilanz, bilBuch, monat, k);
                }

                b.AfaGebucht = b.AfaLaufend;

                if (monat.ContainsDate(bd.Buchungsdatum))
                {
                  bd.AfaGebucht = bd.AfaLaufend;

                  buchMgr.UpdateExisting(bd);
                }
                buchMgr.UpdateExisting(b);
                result = true;
              }
              continue;
            }

            // nicht verbuchte FiBhBuchung im abgebufchten Monat der Ausbuchung
            // Bilanzbuchnunggen sind zuzcurücksetzen
            //
            monatsAbs = bd.AfaGebucht;
            // Negates the booked value to reverse it: 25 becomes -25, -25 becomes 25, and 0 stays
            // 0 and is not posted.
            if (monatsAbs > 0)
              monatsAbs = 0 - monatsAbs;
            else monatsAbs = Math.Abs(monatsAbs);

            // Reversal needs an existing balance posting and a nonzero booked value.
            if (bd.BilanzBuchungId > 0 && monatsAbs != 0)
            {
              text = string.Format("AfA {0} WG: {1}",
                      bd.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);

              BuchungBilanz bilBuch =
                    CreateAfaFibuBuchungBilanz(null, monatsAbs, monat,
                                              gKonto, gegenKonto, wg.Kostenstelle,
                                              mandant, sts99, text);

              if (bilBuch != null &&
                  Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
              {
                if ((bilBuch.Id == 0) || bilBuch.Changed)
                {
                  if (bilBuch.Id != 0 && bilBuch.Geloescht)
                  {
                    bilBuch.Geloescht = false;
                    buchMgr.Undelete(bilBuch.Id);
                  }

                  SaveBuchungBilanz(bilBuch);
                }
                result = true;
              }
            }
          }

          // result carries over between bookings, as in the disposal version.
          if (result)
            buchMgr.RemoveExisting(bd);
        }
      }

      return true;
    }

    /// <summary>
    /// Removes the balance posting attached to a depreciation whose BilanzBuchung is cast to
    /// BuchungBilanz; always returns true.
    /// </summary>
    private bool RemoveAbschreibungenGwg1MonatSb(AfaMandant mandant, AfaBuchungEStG b)
    {
      BuchungBilanz bmBasis = (BuchungBilanz)b.BilanzBuchung;

      RemoveBuchungBilanz(bmBasis);
      return true;
    }



    ////////////////////
    ///  Hb

    private bool UpdateNachAbschreibungHb(AfaMandant mandant,
                 Sachkonto gKonto,
                 AfaBuchungManager buchMgr,
                 AfaWgKonto k,
                 AfaBuchung b, AfaWirtschaftsgut wg, Steuerschluessel sts99)
    {
      // rekombinieren, die Update-Buchungen
      //
      string text = string.Empty;

      // Handelsbilanz version of UpdateNachAbschreibungSb, called from CheckUpdateFibuHb for each
      // depreciation booking to repair: the gap between AfaLaufend and AfaGebucht is posted in the
      // first month found for the booking date, and AfaGebucht is raised to AfaLaufend.
      bool wasUpdated = false;

      Sachkonto gegenKonto = null;

      decimal akt = 0.0m;
      // Deleted or fully booked bookings return false without any posting.
      if (b.Geloescht == false)
        if (b.AfaLaufend != b.AfaGebucht)
        {
          gegenKonto = k.PgSachkonto;

          if (b.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
          {
            GetKontenKalkAfa(mandant, out gKonto, out gegenKonto);
          }

          // AfaLaufend 1200 and AfaGebucht 1000 post 200.
          akt = b.AfaLaufend - b.AfaGebucht;

          if (akt != 0)
          {
            AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
            // A missing month aborts before AfaGebucht changes, so the gap stays open for a later
            // run.
            if (monat == null) return false;

            text = string.Format("AfA {0} WG: {1}", b.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
            BuchungBilanz bilBuch = CreateAfaFibuBuchungBilanz(null, akt, monat, gKonto, gegenKonto, wg.Kostenstelle,
              mandant, sts99, text);

            if (bilBuch != null)
            {
              // Saving needs BerechnungResults.None and a new or changed posting.
              if (Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
              {
                if ((bilBuch.Id == 0) || bilBuch.Changed)
                {
                  if (bilBuch.Id != 0 && bilBuch.Geloescht)
                  {
                    bilBuch.Geloescht = false;
                    buchMgr.Undelete(bilBuch.Id);
                  }

                  SaveBuchungBilanz(bilBuch);
                }
              }
              // Month and account are linked for the Handelsbilanz view.
              SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, bilBuch, monat, k);
            }

            // Set even if CreateAfaFibuBuchungBilanz returned no posting.
            b.AfaGebucht = b.AfaLaufend;
            buchMgr.UpdateExisting(b);
            wasUpdated = true;
          }
        }
      return wasUpdated;
    }

    /// <summary>
    /// Handelsbilanz version of UpdateNachVollabgangSb, called for each disposal or sale dated on
    /// or before the Fibu booking. Later HB depreciation in the month the asset leaves gets its
    /// open remainder posted, and other later depreciation with a balance posting is reversed.
    /// BuchenMinderungRBWFibuHb then runs for the disposal month. Always returns true.
    /// </summary>
    private bool UpdateNachVollabgangHb(AfaMandant mandant, AfaWgPositionCollection positionen,
                                AfaBuchungManager buchMgr, AfaBuchErfassungManager erfBuchMgr,
                                AfaWgKonto k, AfaBuchung b, AfaWirtschaftsgut wg, Steuerschluessel sts99)

    {
      bool result = false;
      string text = string.Empty;

      Sachkonto gegenKonto = k.PgSachkonto;
      Sachkonto gKonto = GetGegenkontoDirekteAfa(mandant, k, positionen);
      AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
      // lastMonat keeps the disposal month, while monat moves to each later depreciation's month.
      AfaMonat lastMonat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
      decimal monatsAbs = 0.0m;

      foreach (AfaBuchung bd in wg.BuchungHbCollection)
      {
        // Only bookings strictly later than the disposal are handled.
        if (bd.Buchungsdatum > b.Buchungsdatum)
        {

          //
          // Abschreibungen nach Abgangsbuchung
          //
          if (bd.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
              bd.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
          {
            monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(bd.Buchungsdatum);

            if (bd.AfaBuchungsart == AfaWgBuchungsart.KalkAfaAbschreibung)
            {
              GetKontenKalkAfa(mandant, out gKonto, out gegenKonto);
            }

            // erster Jahreswert der 
            //
            // AfA-Abschreibung liegt in einem Zeitraum, 
            // der durch diesen Abgang vom Anlagevermögen abgeschrieben wurde
            //
            if ((wg.CheckHasBuchung(new DateTime(bd.Buchungsdatum.Year, bd.Buchungsdatum.Month, 1),
                                  bd.Buchungsdatum,
                                  AfaWgBuchungsart.Abgang)) ||
                (wg.CheckHasBuchung(new DateTime(bd.Buchungsdatum.Year, bd.Buchungsdatum.Month, 1),
                                  bd.Buchungsdatum,
                                  AfaWgBuchungsart.Verkauf)))
            {
              // Remainder of a depreciation in the month the asset leaves: 75 running against 50
              // booked posts 25.
              monatsAbs = bd.AfaLaufend - bd.AfaGebucht;

              if (monatsAbs != 0)
              {
                text = string.Format("AfA {0} WG: {1}",
                  bd.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);

                BuchungBilanz bilBuch =
                      CreateAfaFibuBuchungBilanz(null, monatsAbs, monat,
                                                gKonto, gegenKonto,
                                                wg.Kostenstelle,
                                                mandant, sts99, text);
                if (bilBuch != null)
                {
                  if (Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
                  {
                    if ((bilBuch.Id == 0) || bilBuch.Changed)
                    {
                      if (bilBuch.Id != 0 && bilBuch.Geloescht)
                      {
                        bilBuch.Geloescht = false;
                        buchMgr.Undelete(bilBuch.Id);
                      }

                      SaveBuchungBilanz(bilBuch);
                    }
                  }
                  SetBuchungBilanzFibu(BetrachtungBilanz.Handelsbilanz, bilBuch, monat, k);
                }

                // Marks the disposal b as fully booked and persists it.
                b.AfaGebucht = b.AfaLaufend;
                buchMgr.UpdateExisting(b);

                if (monat.ContainsDate(bd.Buchungsdatum))
                {
                  bd.AfaGebucht = bd.AfaLaufend;
                  buchMgr.UpdateExisting(bd);
                }

                result = true;
              }
              continue;
            }

            // nicht verbuchte AfA im abgebufchten Monat der Ausbuchung
            // Bilanzbuchnunggen sind entstanden sind zuzcurücksetzen
            //
            monatsAbs = bd.AfaGebucht;
            // Reverses what was booked: 60 becomes -60 and -60 becomes 60.
            if (monatsAbs > 0)
              monatsAbs = 0 - monatsAbs;
            else monatsAbs = Math.Abs(monatsAbs);

            // Only depreciation with an existing balance posting and a nonzero booked value is
            // reversed.
            if (bd.BilanzBuchungId > 0 && monatsAbs != 0)
            {
              text = string.Format("AfA {0} WG: {1}",
                      bd.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);

              BuchungBilanz bilBuch =
                    CreateAfaFibuBuchungBilanz(null, monatsAbs, monat,
                                              gKonto, gegenKonto,
                                              wg.Kostenstelle,
                                              mandant, sts99, text);

              // When Berechnung fails, the reversal is neither saved nor counted.
              if (bilBuch != null &&
                  Berechnung(bilBuch, monat.Ende) == BerechnungResults.None)
              {
                if ((bilBuch.Id == 0) || bilBuch.Changed)
                {
                  if (bilBuch.Id != 0 && bilBuch.Geloescht)
                  {
                    bilBuch.Geloescht = false;
                    buchMgr.Undelete(bilBuch.Id);
                  }

                  SaveBuchungBilanz(bilBuch);
                }
                result = true;
              }
            }
          }
          // result persists across iterations, so after the first successful posting each later
          // booking that reaches this line is removed.
          if (result)
            buchMgr.RemoveExisting(bd);
        }
      }

      if (lastMonat != null)
      {
        List<Buchungscodes> bucod = new List<Buchungscodes>();
        bucod.Add(Buchungscodes.Abgang);
        // Anlagespiegel postings with code Abgang of the current base fiscal year, passed to
        // BuchenMinderungRBWFibuHb for the disposal month.
        Dictionary<long, BuchungBilanz> bmDict = LoadBuchungenWithBuchungscode(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id,
                                                                                          BuchungBilanzTypen.Anlagespiegel, bucod);
        BuchenMinderungRBWFibuHb(mandant, positionen, sts99, lastMonat, k, wg, bmDict, null, null);

      }

      return true;
    }

    /// <summary>
    /// Called by CheckUpdateFibuHb for partial disposals dated on or before the Fibu booking. It
    /// calls BuchenMinderungRBWFibuHb only when no HB Erfassung record exists for b yet, and
    /// returns true only then.
    /// </summary>
    private bool UpdateNachTeilabgangHb(AfaMandant mandant, AfaWgPositionCollection positionen,
                                  AfaBuchungManager buchMgr, AfaAfaBuchErfassungManager erfBuchMgr, AfaWgKonto k,
                                  AfaBuchung b, AfaAccessFibuBuchung fibuBuchung,
                                  Steuerschluessel sts99, AfaWirtschaftsgut wg)
    {
      if (b.AfaBuchungsart != AfaWgBuchungsart.Teilabgang)
        return false;

      // A Fibu booking deleted in the Fibu is not replayed here.
      if (fibuBuchung.InFibuGeloescht)
      {
        return false;
      }

      bool result = false;
      string text = string.Empty; ;

      List<AfaAfaBuchErfassung> bilErf =
        new List<AfaAfaBuchErfassung>(erfBuchMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { b.Id }, false));

      // Existing Erfassung records mean the partial disposal has already been posted.
      if (bilErf.Count == 0)
      {
        AfaMonat monat = mandant.ZeitraumCollection.FindFirstPgZeitraumMonat(b.Buchungsdatum);
        if (monat == null) return false;

        List<Buchungscodes> bucod = new List<Buchungscodes>();
        bucod.Add(Buchungscodes.Abgang);
        Dictionary<long, BuchungBilanz> bmDict = LoadBuchungenWithBuchungscode(mandant.Id, mandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id,
                                                                                          BuchungBilanzTypen.Anlagespiegel, bucod);


        // Runs in the partial disposal's month with the loaded Abgang postings.
        BuchenMinderungRBWFibuHb(mandant, positionen, sts99, monat, k, wg, bmDict, null, null);
        result = true;
      }
      return result;
    }
  }
}
