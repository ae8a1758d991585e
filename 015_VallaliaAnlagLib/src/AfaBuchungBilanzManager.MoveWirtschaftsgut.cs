/*
 * Keeps fixed-asset bookings in step with the general ledger. SaveRueckgaengigBetrag groups IAB
 * reversal bookings by year key, adds any extra amount given for that key, and posts one tax-law
 * transfer booking per year between two accounts found by account function. When the client's
 * chart lacks those accounts, it imports them from the archive chart. MoveWirtschaftsgut reassigns
 * an asset to another asset account, but only while its acquisition booking lies in the client's
 * current AfA period, and then points the ledger bookings that touch stock accounts at the target
 * account. The commercial-law pass runs only for IsBilmog periods, while the tax-law pass in
 * MoveSteuerrecht runs on every move.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Vallalia.Anlag.Lib
{
  /// <summary>
  /// Manager Klasse für AfaBuchungBilanz
  /// </summary>
  public partial class AfaBuchungBilanzManager : Vallalia.Rechnungswesen.BuchungBilanzManager
  {
    #region SaveRueckgaeangigBetrag
    /// <summary>
    /// Returns the ledger bookings it saved, at most one per year key. betragRueckgaengig is reset
    /// for every year, so after the call it holds the total of the last year processed, or its
    /// input value if no year was processed. Example: year key 2 with IAB transfer bookings of 300
    /// and 200 in BetragManuell and 100 for key 2 in rgmFolgejahr gives 600, posted in Haben on the
    /// account for the 2nd preceding fiscal year.
    /// </summary>
    private List<BuchungBilanz> SaveRueckgaengigBetrag(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, ref decimal betragRueckgaengig, AfaAfaWirtschaftsgutIabCollection iabcollection, Dictionary<int, decimal> rgmFolgejahr)
    {
      // Reassigned for each year; after that year's ledger booking is built, these IAB bookings
      // receive its Id.
      AfaAfaIabBuchungCollection buchungen = null;
      List<BuchungBilanz> buchungBilanzListe = new List<BuchungBilanz>();
      // Booking text, chosen per year key below.
      string text = string.Empty;
      // A null collection is treated as empty, so amounts from rgmFolgejahr alone can still be
      // posted.
      if (iabcollection == null)
        iabcollection = new AfaAfaWirtschaftsgutIabCollection();
      // With no IAB bookings and no rgmFolgejahr, nothing is posted and the empty list is
      // returned.
      if (iabcollection.Count > 0 || rgmFolgejahr != null)
      {
        // Keys are matched below as 1 to 5, with texts naming the first to fifth preceding fiscal
        // year.
        Dictionary<int, AfaAfaWirtschaftsgutIabCollection> iabperfolgejahrRgm = iabcollection.SplitIabProFolgejahrRgm(zr);
        // A year that has only an extra amount gets an empty collection, so it still gets a loop
        // pass and can get a booking.
        if (rgmFolgejahr != null)
        {
          foreach (KeyValuePair<int, decimal> rgmPerFolgeWj in rgmFolgejahr)
          {
            if (!iabperfolgejahrRgm.ContainsKey(rgmPerFolgeWj.Key))
            {
              iabperfolgejahrRgm.Add(rgmPerFolgeWj.Key, new AfaAfaWirtschaftsgutIabCollection());
            }
          }
        }

        // Jahr fuer Jahr
        foreach (KeyValuePair<int, AfaAfaWirtschaftsgutIabCollection> kvp in iabperfolgejahrRgm)
        {
          // Reset so that each year's booking carries only that year's amount.
          betragRueckgaengig = 0;
          decimal rgm = 0;
          // A year missing from rgmFolgejahr keeps rgm at 0.
          if (rgmFolgejahr != null)
            rgmFolgejahr.TryGetValue(kvp.Key, out rgm);
          // Only the two transfer booking types count toward the amount; other IAB booking types
          // of that year are ignored.
          buchungen = kvp.Value.GetAllBuchungenPerBuchungsarten(new AfaIabBuchungsart[] { AfaIabBuchungsart.IABUmbucheGruBeantragt, AfaIabBuchungsart.IAbUmbucheGruGerechnet });
          foreach (AfaAfaIabBuchung buch in buchungen)
          {
            betragRueckgaengig = betragRueckgaengig + buch.BetragManuell;
          }
          betragRueckgaengig = betragRueckgaengig + rgm;
          // A zero or negative total posts nothing for this year and leaves its IAB bookings
          // unlinked.
          if (betragRueckgaengig > 0)
          {
            Sachkonto kontoErsatz = null;
            Sachkonto kontoGegenErsatz = null;

            AfaMandantManager mgrMandant = this.GetManager<AfaMandantManager>();
            // Collects the account functions the client's chart lacks; it stays null when both
            // accounts are found.
            List<Kontenfunktionen> erforderlicheKontenfunktionen = null;
            Dictionary<Kontenfunktionen, Sachkonto> importierteZielkonten = null;
            List<Sachkonto> konten = null;

            // Keys 1 to 5 each pick their own account function and text; any other key falls back
            // to the first-year function and text.
            if (kvp.Key == 1)
            {
              text = "Rückgängigmachung IAB § 7g (3) EStG im vorangegangenen WJ";
              konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            }
            else if (kvp.Key == 2)
            {
              text = "Rückgängigmachung IAB § 7g (3) EStG im 2. vorangegangenen WJ";
              konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg2WJ, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            }
            else if (kvp.Key == 3)
            {
              text = text = "Rückgängigmachung IAB § 7g (3) EStG im 3. vorangegangenen WJ";
              konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg3WJ, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            }
            else if (kvp.Key == 4)
            {
              text = text = "Rückgängigmachung IAB § 7g (3) EStG im 4. vorangegangenen WJ";
              konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg4WJ, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            }
            else if (kvp.Key == 5)
            {
              text = text = "Rückgängigmachung IAB § 7g (3) EStG im 5. vorangegangenen WJ";
              konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg5WJ, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            }
            else
            {
              text = "Rückgängigmachung IAB § 7g (3) EStG im vorangegangenen WJ";
              konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            }

            // The first account with the function is used.
            if (konten != null && konten.Count > 0)
            {
              kontoErsatz = konten[0];
              konten.Clear();
            }
            else
            {
              // Queues the missing function for import, using the same key-to-function mapping as
              // the lookup above.
              if (erforderlicheKontenfunktionen == null)
                erforderlicheKontenfunktionen = new List<Kontenfunktionen>();
              if (kvp.Key == 1)
              {
                erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg);
              }
              else if (kvp.Key == 2)
              {
                erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg2WJ);
              }
              else if (kvp.Key == 3)
              {
                erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg3WJ);
              }
              else if (kvp.Key == 4)
              {
                erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg4WJ);
              }
              else if (kvp.Key == 5)
              {
                erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg5WJ);
              }
              else
              {
                erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg);
              }
            }
            // The counter account function is the same for every year key.
            konten = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckgGKonto, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            if (konten != null && konten.Count > 0)
            {
              kontoGegenErsatz = konten[0];
              konten.Clear();
            }
            else
            {
              if (erforderlicheKontenfunktionen == null)
                erforderlicheKontenfunktionen = new List<Kontenfunktionen>();
              erforderlicheKontenfunktionen.Add(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckgGKonto);
            }
            // Import runs only when at least one account was missing. Otherwise
            // importierteZielkonten stays null, and the lookups below are not reached because both
            // accounts are already set.
            if (erforderlicheKontenfunktionen != null && erforderlicheKontenfunktionen.Count > 0)
            {
              importierteZielkonten = mgrMandant.ImportArchivkontenToMandanten(mandant, zr.BasisWirtschaftsjahr.Kontenplan, erforderlicheKontenfunktionen);
            }
            //Konten Nachschlagen falls noch nicht vorhanden
            if (kontoErsatz == null)
            {
              // Takes the main account from the imported set, again using the same key mapping.
              if (kvp.Key == 1)
              {
                importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg, out kontoErsatz);
              }
              else if (kvp.Key == 2)
              {
                importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg2WJ, out kontoErsatz);
              }
              else if (kvp.Key == 3)
              {
                importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg3WJ, out kontoErsatz);
              }
              else if (kvp.Key == 4)
              {
                importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg4WJ, out kontoErsatz);
              }
              else if (kvp.Key == 5)
              {
                importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg5WJ, out kontoErsatz);
              }
              else
              {
                importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckg, out kontoErsatz);
              }
            }
            if (kontoGegenErsatz == null)
              importierteZielkonten.TryGetValue(Kontenfunktionen.InvestitionsZulaGewinnErsFolgeRueckgGKonto, out kontoGegenErsatz);

            // Both accounts must exist after lookup and import; otherwise the call aborts and
            // later years are not posted.
            if (kontoErsatz == null || kontoGegenErsatz == null)
              throw new Exception("Konto RueckgaengigmachungIABGKonto oder Konto RueckgaengigmachungIABKonto nicht gefunden");

            BuchungBilanzManager mgrBilanz = this.Pool.GetManager<BuchungBilanzManager>();
            // Loads existing tax-law bookings of the period on the two accounts. The balance type
            // is the fiscal year's single closing balance type, or Steuerbilanz when it has none
            // or several.
            Dictionary<long, BuchungBilanz> buchungen2 = mgrBilanz.LoadBuchungenBilanz(mandant.Id, zr.Beginn, zr.Ende, zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Steuerrecht }, false, false, new long[] { kontoErsatz.Id, kontoGegenErsatz.Id });

            List<BuchungBilanz> l = null;
            // Picks earlier transfer bookings whose main account has the same function as this
            // year's account and that touch either account, so a repeated run replaces them
            // instead of adding another booking.
            foreach (BuchungBilanz b in buchungen2.Values)
            {
              Sachkonto konto = mandant.Sachkonten.FindKontoById(b.KontoId);
              if (b.Buchungscode == Buchungscodes.Umbuchung && konto != null && konto.Funktion == kontoErsatz.Funktion)
              {
                if (b.KontoId == kontoErsatz.Id || b.GKontoId == kontoGegenErsatz.Id || b.GKontoId == kontoErsatz.Id || b.KontoId == kontoGegenErsatz.Id)
                {
                  if (l == null)
                    l = new List<BuchungBilanz>();
                  l.Add(b);
                }
              }
            }
            // Earlier bookings are removed before the new booking is calculated and saved.
            if (l != null && l.Count > 0)
              mgrBilanz.RemoveBuchungBilanz(l);

            // A new booking is built each time, dated at period end, with the main account in
            // Haben and the counter account as GKonto.
            BuchungBilanz buch = new BuchungBilanz();
            buch.Quelle = Buchungsquellen.üAbschluss;
            buch.Belegdatum = zr.Ende;
            buch.Betrag = betragRueckgaengig;
            buch.BetragTyp = BuchungswertKennzeichen.Steuerrecht;
            buch.Buchungscode = Buchungscodes.Umbuchung;
            buch.GKonto = kontoGegenErsatz;
            buch.Konto = kontoErsatz;
            buch.Mandant = mandant;
            // SbExport is off only when the fiscal year has exactly two closing balance types.
            buch.SbExport = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length != 2);
            buch.SollHaben = SollHabenKennzeichen.Haben;
            buch.Steuerschluessel = sts99;
            // Same rule as the load above, so the new booking has the balance type of the bookings
            // it replaces.
            buch.Typ = (zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1) ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
            buch.Ueberleitungsart = BuchungUeberleitungsarten.EBilanz;
            buch.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
            buch.Zusatztext = text;

            // Buchung berechnen und Speichern
            if (mgrBilanz.Berechnung(buch, zr.Ende) == Rechnungswesen.BuchungBilanzManager.BerechnungResults.None)
            {
              // Reached only when Berechnung returns None; the booking is saved and added to the
              // result only if it is new (Id 0) or changed.
              if (buch.Id == 0 || buch.Changed)
              {
                // A previously deleted booking has its flag and record restored before it is saved
                // again.
                if (buch.Id != 0 && buch.Geloescht)
                {
                  buch.Geloescht = false;
                  mgrBilanz.Undelete(buch.Id);
                }
                mgrBilanz.SaveBuchungBilanz(new BuchungBilanz[] { buch });
                buchungBilanzListe.Add(buch);
              }
            }

            // Update afaIabBuchungen mit ID der gespeicherten Bilanzbuchung RGM IAB
            if (buchungen != null)
            {
              // Links every IAB booking counted for this year to the ledger booking and saves
              // them; this step runs whether or not the booking passed Berechnung.
              foreach (AfaAfaIabBuchung afaiabBuch in buchungen)
              {
                afaiabBuch.BilanzBuchungId = buch.Id;
              }
              this.GetManager<AfaAfaIabBuchungManager>().SaveBuchungen(buchungen);
            }
          }
        }
      }
      // Empty when no year had a positive total or none passed Berechnung.
      return buchungBilanzListe;
    }
    #endregion

    #region MoveWirtschaftsgut
    /// <summary>
    /// Verschiebt ein Wirtschaftsgut (AfA und Buchungen) auf ein Zielkonto
    /// </summary>
    /// <param name="wgToMove">das zu verschiebende Wirtschaftsgut</param>
    /// <param name="zielKonto">das Zielkonto</param>
    /// <param name="afaMandant">der aktuelle Mandant</param>
    /// <param name="positionen">die aktuelle Positionsliste</param>
    public void MoveWirtschaftsgut(AfaWirtschaftsgut wgToMove, AfaWgKonto zielKonto, AfaMandant afaMandant, AfaWgPositionCollection positionen)
    {
      // The asset, target account and client are required; a null one stops the call before
      // anything changes.
      if (wgToMove == null)
        throw new ArgumentNullException("wgToMove");

      if (zielKonto == null)
        throw new ArgumentNullException("zielKonto");

      if (afaMandant == null)
        throw new ArgumentNullException("afaMandant");

      // Prüfung, ob nur im Anschaffungszeitraum gewechselt werden darf
      if ((wgToMove.AnschaffungsbuchungHb != null && AfaZeitraum.IsDatuminZeitraum(afaMandant.AktuellerAfaZeitraum, wgToMove.AnschaffungsbuchungHb.Buchungsdatum)) || (wgToMove.AnschaffungsbuchungSb != null && AfaZeitraum.IsDatuminZeitraum(afaMandant.AktuellerAfaZeitraum, wgToMove.AnschaffungsbuchungSb.Buchungsdatum)))
      {
        // Reached only when the commercial or the tax acquisition booking is dated within the
        // client's current AfA period.
        try
        {
          WgKontoManager wgKontoManager = this.Pool.GetManager<WgKontoManager>();
          AfaBuchungManager mgrBilanzBuchung = this.Pool.GetManager<AfaBuchungManager>();
          AfaBuchungEStGManager mgrSteuerbilanzBuchung = this.Pool.GetManager<AfaBuchungEStGManager>();
          AfaAfaBuchErfassungManager erfMgrBilanzBuchung = this.Pool.GetManager<AfaAfaBuchErfassungManager>();
          AfaAfaBuchEStgErfassungManager erfMgrSteuerBilanzBuchung = this.Pool.GetManager<AfaAfaBuchEStgErfassungManager>();
          // The source account is looked up before the reassignment, so it still refers to the old
          // account.
          AfaWgKonto quellKonto = positionen.FindWirtschaftsgutKonto(wgToMove.Id);

          // The asset's account assignment changes first; the booking adjustments below then use
          // the target and the remembered source.
          wgKontoManager.MoveWirtschaftsgut(wgToMove.ZuordnungId, zielKonto.Id);

          // Anpassung Handelsrecht
          if (afaMandant.AktuellerAfaZeitraum.IsBilmog)
          {
            // Commercial-law bookings are adjusted only when the current period's IsBilmog flag is
            // set.
            this.MoveHandelsrecht(wgToMove, zielKonto, quellKonto, afaMandant, mgrBilanzBuchung, erfMgrBilanzBuchung);
          }
          //Anpassung Steuerrecht      
          this.MoveSteuerrecht(wgToMove, zielKonto, quellKonto, afaMandant, mgrSteuerbilanzBuchung, erfMgrSteuerBilanzBuchung);
          // The target account must have a position in positionen; this check runs after the
          // reassignment and booking changes have been made.
          var zielPosition = positionen.FindPosition(zielKonto.Kontonummer);
          if (zielPosition == null)
          {
            throw new Exception("Es konnte keine dem Zielkonto zugeordnete Position gefunden werden!");
          }
        }
        catch (Exception ex)
        {
          // Any failure is passed on to the caller.
          throw ex;
        }
      }
      else
      {
        // Reached when neither acquisition booking exists or neither is dated in the current AfA
        // period.
        throw new Exception("Konten dürfen nur im Anschaffungszeitraum gewechselt werden");
      }
    }

    /// <summary>
    /// Passt die Bilanzbuchungen des Wirtschaftsguts im Steuerrecht an das Zielkonto an
    /// </summary>
    private void MoveSteuerrecht(AfaWirtschaftsgut wgToMove, AfaWgKonto zielKonto, AfaWgKonto quellKonto,
      AfaMandant afaMandant, AfaBuchungEStGManager buchSbMgr, AfaAfaBuchEStgErfassungManager erfSbMgr)
    {
      // Walks the asset's tax-law bookings and redirects each related ledger booking on a stock
      // account (function Vorraete or FertigeErzeugnisse) to the target's PgSachkonto. The counter
      // account is tested first, so when both sides are stock accounts only the counter account
      // changes. A ledger booking is saved only when Berechnung returns None and it reports
      // Changed.
      BuchungBilanzManager mgrBuchBilanz = this.Pool.GetManager<BuchungBilanzManager>();

      // Booking types outside the three groups below are only passed to UpdateExisting.
      foreach (AfaBuchungEStG buchung in wgToMove.BuchungenSb)
      {
        // Aktuelle Buchung als Herstellung im Steuerrecht
        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Herstellung || buchung.AfaBuchungsart == AfaWgBuchungsart.ZusBilanzAbsetzung)
        {
          List<AfaAfaBuchEStgErfassung> buchungsErfassungSb = new List<AfaAfaBuchEStgErfassung>();
          // Loads the capture records of this booking; SetAbhaengigkeitenSb then links them before
          // they are walked.
          buchungsErfassungSb.AddRange(erfSbMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { buchung.Id }, false));
          this.SetAbhaengigkeitenSb(wgToMove, buchungsErfassungSb, erfSbMgr);

          foreach (AfaBuchEStGErfassung afaSb in buchungsErfassungSb)
          {
						// Capture records without a ledger booking Id are skipped.
						if (afaSb.AfaBuchungEStG.BilanzBuchungId != 0)
						{
							// The account functions are read from the capture record's in-memory
							// ledger booking, while the change is made on a freshly loaded copy.
							BuchungBilanz bilanzBuch = mgrBuchBilanz.LoadBuchungBilanz(afaSb.AfaBuchungEStG.BilanzBuchungId);
							Sachkonto konto = afaMandant.Sachkonten.FindKontoById(afaSb.AfaBuchungEStG.BilanzBuchung.KontoId);
							Sachkonto gKonto = afaMandant.Sachkonten.FindKontoById(afaSb.AfaBuchungEStG.BilanzBuchung.GKontoId);
							if (gKonto != null && (gKonto.Funktion == Kontenfunktionen.Vorraete || gKonto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
							{
								if (bilanzBuch.GKontoId != zielKonto.PgSachkonto.Id)
									bilanzBuch.GKonto = zielKonto.PgSachkonto;
							}
							else if (konto != null && (konto.Funktion == Kontenfunktionen.Vorraete || konto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
							{
								if (bilanzBuch.KontoId != zielKonto.PgSachkonto.Id)
									bilanzBuch.Konto = zielKonto.PgSachkonto;
							}
							else
							{
								// Skips only this capture record; the outer booking is still
								// updated at the end of the loop.
								continue; // nicht von Abhängigkeit reinschreiben
							}
							if (mgrBuchBilanz.Berechnung(bilanzBuch, afaMandant.AktuellesWirtschaftsjahr.Ende) == BuchungBilanzManager.BerechnungResults.None)
							{
								if (bilanzBuch.Changed)
								{
									mgrBuchBilanz.SaveBuchungBilanz(bilanzBuch);
									// The asset booking keeps a reference to the saved ledger
									// booking.
									buchung.BilanzBuchung = bilanzBuch;
								}
							}
						}
          }
        }
        // Weitere Fixwert Buchungen
        else if (buchung.AfaBuchungsart == AfaWgBuchungsart.AusserplanFix || buchung.AfaBuchungsart == AfaWgBuchungsart.AulossungVorbesitz || buchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur)
        {
          // Fixed-value bookings have no capture records walked here; their own ledger booking is
          // redirected directly.
          BuchungBilanz bilanzBuch = mgrBuchBilanz.LoadBuchungBilanz(buchung.BilanzBuchungId);
          Sachkonto konto = afaMandant.Sachkonten.FindKontoById(buchung.BilanzBuchung.KontoId);
          Sachkonto gKonto = afaMandant.Sachkonten.FindKontoById(buchung.BilanzBuchung.GKontoId);
          if (gKonto != null && (gKonto.Funktion == Kontenfunktionen.Vorraete || gKonto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
          {
            if (bilanzBuch.GKontoId != zielKonto.PgSachkonto.Id)
              bilanzBuch.GKonto = zielKonto.PgSachkonto;
          }
          else if (konto != null && (konto.Funktion == Kontenfunktionen.Vorraete || konto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
          {
            if (bilanzBuch.KontoId != zielKonto.PgSachkonto.Id)
              bilanzBuch.Konto = zielKonto.PgSachkonto;
          }
          else
          {
            // This continue ends the outer loop pass, so UpdateExisting is not called for this
            // booking.
            continue; // nicht von Abhängigkeit reinschreiben
          }
          if (mgrBuchBilanz.Berechnung(bilanzBuch, afaMandant.AktuellesWirtschaftsjahr.Ende) == BuchungBilanzManager.BerechnungResults.None)
          {
            if (bilanzBuch.Changed)
            {
              mgrBuchBilanz.SaveBuchungBilanz(bilanzBuch);
              buchung.BilanzBuchung = bilanzBuch;
            }
          }
        }
        else if (buchung.AfaBuchungsart == AfaWgBuchungsart.Normalafa || buchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.AuserplNormalAfa || buchung.AfaBuchungsart == AfaWgBuchungsart.Vorratsvermindeung ||
            buchung.AfaBuchungsart == AfaWgBuchungsart.Sammelposten || buchung.AfaBuchungsart == AfaWgBuchungsart.Beschleunigung_degressiv || buchung.AfaBuchungsart == AfaWgBuchungsart.AfaVorAnschaffung ||
            buchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung || buchung.AfaBuchungsart == AfaWgBuchungsart.LeistungsAfa)
        {
          // Depreciation-type bookings are handled only when CheckPgKontoArt accepts their ledger
          // booking; otherwise only UpdateExisting runs for them.
          if (this.CheckPgKontoArt(buchung.BilanzBuchung))
          {
            List<AfaAfaBuchEStgErfassung> buchungsErfassungSb = new List<AfaAfaBuchEStgErfassung>();
            // Unlike the Herstellung branch, there is no SetAbhaengigkeitenSb call here.
            buchungsErfassungSb.AddRange(erfSbMgr
                .LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(new long[] { buchung.Id }, false));
            // Sb-Erfassungen haben keine Abhängigkeiten zueinander
            foreach (AfaAfaBuchEStgErfassung afaSb in buchungsErfassungSb)
            {
							// Here the test is on the ledger booking object, not on its Id.
							if (afaSb.AfaBuchungEStG.BilanzBuchung != null)
							{
								BuchungBilanz bilanzBuch = mgrBuchBilanz.LoadBuchungBilanz(afaSb.AfaBuchungEStG.BilanzBuchungId);
								Sachkonto konto = afaMandant.Sachkonten.FindKontoById(afaSb.AfaBuchungEStG.BilanzBuchung.KontoId);
								Sachkonto gKonto = afaMandant.Sachkonten.FindKontoById(afaSb.AfaBuchungEStG.BilanzBuchung.GKontoId);
								if (gKonto != null && (gKonto.Funktion == Kontenfunktionen.Vorraete || gKonto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
								{
									if (bilanzBuch.GKontoId != zielKonto.PgSachkonto.Id)
										bilanzBuch.GKonto = zielKonto.PgSachkonto;
								}
								else if (konto != null && (konto.Funktion == Kontenfunktionen.Vorraete || konto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
								{
									if (bilanzBuch.KontoId != zielKonto.PgSachkonto.Id)
										bilanzBuch.Konto = zielKonto.PgSachkonto;
								}
								else
								{
									continue; // nicht von Abhängigkeit reinschreiben
								}
								if (mgrBuchBilanz.Berechnung(bilanzBuch, afaMandant.AktuellesWirtschaftsjahr.Ende) == BuchungBilanzManager.BerechnungResults.None)
								{
									if (bilanzBuch.Changed)
									{
										mgrBuchBilanz.SaveBuchungBilanz(bilanzBuch);
										buchung.BilanzBuchung = bilanzBuch;
									}
								}
							}
            }

            {
              // After the capture records, the booking's own ledger booking is redirected the same
              // way.
              BuchungBilanz bilanzBuch = mgrBuchBilanz.LoadBuchungBilanz(buchung.BilanzBuchungId);
              Sachkonto konto = afaMandant.Sachkonten.FindKontoById(buchung.BilanzBuchung.KontoId);
              Sachkonto gKonto = afaMandant.Sachkonten.FindKontoById(buchung.BilanzBuchung.GKontoId);
              if (gKonto != null && (gKonto.Funktion == Kontenfunktionen.Vorraete || gKonto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
              {
                if (bilanzBuch.GKontoId != zielKonto.PgSachkonto.Id)
                  bilanzBuch.GKonto = zielKonto.PgSachkonto;
              }
              else if (konto != null && (konto.Funktion == Kontenfunktionen.Vorraete || konto.Funktion == Kontenfunktionen.FertigeErzeugnisse))
              {
                if (bilanzBuch.KontoId != zielKonto.PgSachkonto.Id)
                  bilanzBuch.Konto = zielKonto.PgSachkonto;
              }
              else
              {
                // Called here because the continue below skips the UpdateExisting call at the end
                // of the loop.
                buchSbMgr.UpdateExisting(buchung);
                continue; // nicht von Abhängigkeit reinschreiben
              }
              if (mgrBuchBilanz.Berechnung(bilanzBuch, afaMandant.AktuellesWirtschaftsjahr.Ende) == BuchungBilanzManager.BerechnungResults.None)
              {
                if (bilanzBuch.Changed)
                {
                  mgrBuchBilanz.SaveBuchungBilanz(bilanzBuch);
                  buchung.BilanzBuchung = bilanzBuch;
                }
              }
            }

          }
        }
        // Saves the asset booking, including any ledger booking reference set above.
        buchSbMgr.UpdateExisting(buchung);
      }
    }
    #endregion

  }
}
