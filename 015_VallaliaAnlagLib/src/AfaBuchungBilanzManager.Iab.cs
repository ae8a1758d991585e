/*
 * Builds and stores balance bookings (BuchungBilanz) for one AfaZeitraum: per-cost-center
 * Jahres-AfA and Sonder-AfA on an asset account, one IAB Abzug booking for the period, and one IAB
 * Hinzurechnung booking per Folgejahr group. Each booking is filled field by field and passed to
 * BuchungBilanzManager.Berechnung. It is saved only if that returns None and the booking is new or
 * changed, and a stored booking flagged as deleted is undeleted first. The cost-center methods
 * reuse bookings found in a caller-supplied dictionary keyed by account and cost center, while the
 * IAB methods first remove matching bookings of the period and then create fresh ones. Accounts
 * the Mandant lacks are imported from the archive by account function before use, and one still
 * missing after that raises an exception.
 */
using Vallalia.BusinessObjects;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzManager: Vallalia.Rechnungswesen.BuchungBilanzManager
    {

        /// <summary>
        /// Berechnung der Sonder-AfA je Kostenstelle
        /// </summary>
        private void KostenstellenSAfa(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, BetrachtungBilanz betrachtung, Sachkonto gkontoSafa, Dictionary<Kostenstelle, decimal> kostenstellenBetraegeSafa, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase,
            Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz> dictKontoBuchungen, AfaWgKonto k,
            out decimal betragSafa)
        {
            // Each nonzero cost-center amount becomes one Haben booking on k.PgSachkonto against
            // gkontoSafa, and betragSafa returns the sum of those amounts.
            var mgrBuchungenBilanz = this.Pool.GetManager<BuchungBilanzManager>();
            BuchungBilanz buchung = null;
            // Starts at 0, so an empty dictionary or a dictionary of zero amounts returns 0.
            betragSafa = 0;
            foreach (var ksBetrag in kostenstellenBetraegeSafa)
            {
                // A zero amount is skipped entirely: no booking is created or updated, nothing is
                // passed to SetSolmerexBuchungBilanz, and nothing is added to the sum.
                if (ksBetrag.Value != 0)
                {
                    AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto ksAfaKonto = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto(k, ksBetrag.Key);
                    // TryGetValue sets buchung to null when no booking is stored for this account
                    // and cost center, so the variable reused from the previous iteration never
                    // carries over; a found booking is updated in place.
                    dictKontoBuchungen.TryGetValue(ksAfaKonto, out buchung);

                    if (buchung == null)
                    {
                        // Quelle is set only on a new booking; a found booking keeps its own
                        // source.
                        buchung = new BuchungBilanz();
                        buchung.Quelle = Buchungsquellen.Anlag;
                    }

                    buchung.Belegdatum = zr.Ende;
                    buchung.Betrag = ksBetrag.Value;
                    buchung.BetragTyp = BuchungswertKennzeichen.Wert;
                    buchung.Buchungscode = Buchungscodes.BilanzAfANormal;
                    buchung.GKonto = gkontoSafa;
                    buchung.Konto = k.PgSachkonto;
                    buchung.Mandant = mandant;
                    // SbExport is false only when AbschlussBilanz holds exactly two entries; with
                    // zero, one, or three or more entries it is true.
                    buchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
                    buchung.SollHaben = SollHabenKennzeichen.Haben;
                    buchung.Kostenstelle = ksBetrag.Key;
                    
                    buchung.Steuerschluessel = sts99;
                    
                    // With exactly one entry in AbschlussBilanz that entry becomes the type; with
                    // none or several it falls back to Steuerbilanz. Index 0 is read only after
                    // the length check, so an empty array cannot fail here.
                    buchung.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ?
                        zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                    
                    // Sonder-AfA is always booked with the Bilanz transfer type regardless of
                    // betrachtung, which only reaches SetSolmerexBuchungBilanz in this method.
                    buchung.Ueberleitungsart = BuchungUeberleitungsarten.Bilanz;
                    buchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                    buchung.Zusatztext = "Sonder-AfA " + zr.Ende.ToString("dd.MM.yyyy");

                    // Only a None result from Berechnung lets the booking be stored. With any
                    // other result it stays unsaved, yet its amount is still summed and it is
                    // still handed to SetSolmerexBuchungBilanz.
                    if (mgrBuchungenBilanz.Berechnung(buchung, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                    {
                        // Id 0 marks a booking that was never stored; a stored booking is saved
                        // again only when Changed is set.
                        if (buchung.Id == 0 || buchung.Changed)
                        {
                            // A stored booking flagged Geloescht is reactivated through Undelete
                            // before the save, so the save writes to a live record.
                            if (0 != buchung.Id && buchung.Geloescht)
                            {
                                buchung.Geloescht = false;
                                mgrBuchungenBilanz.Undelete(buchung.Id);
                            }

                            mgrBuchungenBilanz.SaveBuchungBilanz(buchung);
                            afaBuchungenBilanzBase.Remove(buchung.Id); //Buchung ist bereits verarbeitet, Base Objekt ist nicht mehr korrekt
                        }
                    }

                    // The sum includes every nonzero amount, whether or not the booking was saved.
                    betragSafa += ksBetrag.Value;

                    // The trailing flags true, false are the only difference from the matching
                    // call in KostenstellenAfa.
                    SetSolmerexBuchungBilanz(Pool, betrachtung, buchung, zr, ksAfaKonto, true, false);
                }
            }
        }

        /// <summary>
        /// Same flow as KostenstellenSAfa, but for the regular Jahres-AfA: Buchungscode Normal,
        /// counter account gkonto, and afabetrag returns the sum of the nonzero cost-center
        /// amounts.
        /// </summary>
        private void KostenstellenAfa(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, BetrachtungBilanz betrachtung, Sachkonto gkonto, Dictionary<Kostenstelle, decimal> kostenstellenBetraege, Dictionary<long, BuchungBilanz> afaBuchungenBilanzBase,
            Dictionary<AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto, BuchungBilanz> dictSolmerexKontoBuchungen, AfaWgKonto k,
            out decimal afabetrag)
        {
            var mgrBuchungenBilanz = this.Pool.GetManager<BuchungBilanzManager>();
            BuchungBilanz buchung = null;
            afabetrag = 0;
            foreach (var ksBetrag in kostenstellenBetraege)
            {
                // Zero amounts are skipped here too and leave afabetrag unchanged.
                if (ksBetrag.Value != 0)
                {
                    AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto ksAfaKonto = new AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto(k, ksBetrag.Key);
                    // A booking already stored for this account and cost center is updated;
                    // otherwise TryGetValue leaves buchung null and a new one is created.
                    dictSolmerexKontoBuchungen.TryGetValue(ksAfaKonto, out buchung);

                    if (buchung == null)
                    {
                        buchung = new BuchungBilanz();
                        buchung.Quelle = Buchungsquellen.Anlag;
                    }

                    buchung.Belegdatum = zr.Ende;
                    buchung.Betrag = ksBetrag.Value;
                    buchung.BetragTyp = BuchungswertKennzeichen.Wert;
                    buchung.Buchungscode = Buchungscodes.Normal;
                    buchung.GKonto = gkonto;
                    buchung.Konto = k.PgSachkonto;
                    buchung.Mandant = mandant;
                    // Same SbExport rule as above: false only for exactly two AbschlussBilanz
                    // entries.
                    buchung.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
                    buchung.SollHaben = SollHabenKennzeichen.Haben;
                    buchung.Kostenstelle = ksBetrag.Key;
                    buchung.Steuerschluessel = sts99;

                    // Unlike Sonder-AfA, betrachtung decides the booking type here. Steuerbilanz
                    // uses the AbschlussBilanz rule with the Bilanz transfer type; any other view
                    // books Handelsbilanz with the Logisch transfer type.
                    if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                    {
                        buchung.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ?
                            zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                        buchung.Ueberleitungsart = BuchungUeberleitungsarten.Bilanz;
                    }
                    else
                    {
                        buchung.Typ = BuchungBilanzTypen.Handelsbilanz;
                        buchung.Ueberleitungsart = BuchungUeberleitungsarten.Logisch;
                    }

                    buchung.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                    // The text carries the period end as day.month.year, e.g. "Jahres-AfA
                    // 31.12.2020" for a period ending on that day.
                    buchung.Zusatztext = "Jahres-AfA " + zr.Ende.ToString("dd.MM.yyyy");

                    // Storage follows the same rule as in KostenstellenSAfa: a None result, then
                    // only new or changed bookings, undeleting first where needed.
                    if (mgrBuchungenBilanz.Berechnung(buchung, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                    {
                        if (buchung.Id == 0 || buchung.Changed)
                        {
                            if (0 != buchung.Id && buchung.Geloescht)
                            {
                                buchung.Geloescht = false;
                                mgrBuchungenBilanz.Undelete(buchung.Id);
                            }

                            mgrBuchungenBilanz.SaveBuchungBilanz(buchung);
                            // As in KostenstellenSAfa, a saved booking is removed from
                            // afaBuchungenBilanzBase by its Id.
                            afaBuchungenBilanzBase.Remove(buchung.Id);
                        }
                    }

                    // Every nonzero amount is counted, saved or not.
                    afabetrag += ksBetrag.Value;

                    SetSolmerexBuchungBilanz(Pool, betrachtung, buchung, zr, ksAfaKonto, false, false);
                }
            }
        }

        /// <summary>
        /// Books the IAB Abzug of the period as one Haben booking on the AfaIabKontoHaben account
        /// against AfaIabKontoSoll. It replaces earlier Abzug bookings of the period, adds a saved
        /// booking to lstSavedBuchungen, and returns the booked total or 0.
        /// </summary>
        private decimal SaveIAB(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, List<AfaWirtschaftsgut> iabs, AfaAfaWirtschaftsgutIabCollection iabCollection, List<BuchungBilanz> lstSavedBuchungen)
        {
            decimal aUmlageBetrag = 0;

            // Each asset adds its manual amount when IsIabAbzugsbetragManuell is set, otherwise
            // its computed IabAbzugsbetrag. Example: one asset with manual 1000 and one with
            // computed 500 give 1500.
            foreach (var aIab in iabs)
            {
                aUmlageBetrag += aIab.IsIabAbzugsbetragManuell ? aIab.IABAbzugsBetragManuell : aIab.IabAbzugsbetrag;
            }

            AfaAfaIabBuchungCollection zuordnungen = null;

            // With a collection, its Abzug entries in the period are kept for linking at the end
            // and its manual Abzug amounts in the period are added. Example: 200 more turns 1500
            // into 1700.
            if (iabCollection != null)
            {
                zuordnungen = iabCollection.GetAllBuchungenPerBuchungsartImZeitraum(AfaIabBuchungsart.Abzug, zr.Beginn, zr.Ende);
                aUmlageBetrag += iabCollection.GetAbzugsbetragManuellImZeitraum(zr.Beginn, zr.Ende);
            }

            // A total of zero or less returns 0 before any account is resolved and before any
            // booking is loaded, removed or written, so existing Abzug bookings of the period stay
            // as they are.
            if (aUmlageBetrag <= 0)
            {
                return (0);
            }

            //Sachkonten holen/erzeugen
            Sachkonto iabKontoSoll = null;
            Sachkonto iabKontoHaben = null;

            // Functions without a matching account are collected in a list and imported in one
            // call. The list stays null when both accounts exist, and importiert is then never
            // read.
            var mgrKontenplan = GetManager<AfaMandantManager>();
            List<Kontenfunktionen> zuImportierenderArchivkonten = null;
            Dictionary<Kontenfunktionen, Sachkonto> importiert = null;

            // IAB Abzug
            var kontenIabSoll = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.AfaIabKontoSoll, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            if (kontenIabSoll != null && kontenIabSoll.Count > 0)
            {
                // The first account with the function in this year's Kontenplan is used; any
                // further matches are ignored.
                iabKontoSoll = kontenIabSoll[0];
                kontenIabSoll.Clear();
            }
            else
            {
                if (zuImportierenderArchivkonten == null)
                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                zuImportierenderArchivkonten.Add(Kontenfunktionen.AfaIabKontoSoll);
            }

            // The Haben account is resolved the same way, adding its function to the same import
            // list when it is absent.
            var kontenIabHaben = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.AfaIabKontoHaben, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
            if (kontenIabHaben != null && kontenIabHaben.Count > 0)
            {
                iabKontoHaben = kontenIabHaben[0];
                kontenIabHaben.Clear();
            }
            else
            {
                if (zuImportierenderArchivkonten == null)
                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                zuImportierenderArchivkonten.Add(Kontenfunktionen.AfaIabKontoHaben);
            }

            if (zuImportierenderArchivkonten != null && zuImportierenderArchivkonten.Count > 0)
            {
                // The result of the archive import is read by function just below to fill
                // whichever of the two accounts was missing.
                importiert = mgrKontenplan.ImportArchivkontenToMandanten(mandant, zr.BasisWirtschaftsjahr.Kontenplan, zuImportierenderArchivkonten);
            }

            if (iabKontoSoll == null)
            {
                importiert.TryGetValue(Kontenfunktionen.AfaIabKontoSoll, out iabKontoSoll);
            }

            if (iabKontoHaben == null)
            {
                importiert.TryGetValue(Kontenfunktionen.AfaIabKontoHaben, out iabKontoHaben);
            }

            // If either account is still missing after the import, the exception stops the run
            // before any booking is touched.
            if (iabKontoSoll == null || iabKontoHaben == null)
            {
                throw new Exception("IabKonto oder IabGegenkonto nicht gefunden");
            }

            //1. vorhandene Buchungen sammeln
            var mgrBuchungenBilanz = Pool.GetManager<BuchungBilanzManager>();
            // Loads the Mandant's Wert bookings of the period for the booking type chosen by the
            // AbschlussBilanz rule, limited to the two IAB account ids.
            Dictionary<long, BuchungBilanz> dictCurrentAbzugBuchungen = mgrBuchungenBilanz.LoadBuchungenBilanz(mandant.Id, zr.Beginn, zr.Ende, zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz,
                new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Wert }, false, false, new long[] { iabKontoSoll.Id, iabKontoHaben.Id });

            //2. ggf. vorhandene Abzugsbuchungen entfernen
            List<BuchungBilanz> lstRemove = null;

            foreach (BuchungBilanz b in dictCurrentAbzugBuchungen.Values)
            {
                // A booking is removed when it carries IabAbzugHaben and touches either IAB
                // account on either side. This way a rerun replaces the earlier Abzug instead of
                // adding a second one.
                if (b.Buchungscode == Buchungscodes.IabAbzugHaben
               && (
               b.KontoId == iabKontoHaben.Id || b.GKontoId == iabKontoSoll.Id
               ||
               b.GKontoId == iabKontoHaben.Id || b.KontoId == iabKontoSoll.Id))
                {
                    if (lstRemove == null)
                        lstRemove = new List<BuchungBilanz>();

                    lstRemove.Add(b);
                }
            }

            if (lstRemove != null && lstRemove.Count > 0)
            {
                // CalculationActions.None is passed both here and on the save below.
                mgrBuchungenBilanz.RemoveBuchungBilanz(lstRemove, Vallalia.Rechnungswesen.BuchungBilanzManager.CalculationActions.None);
            }

            // IAB-Abzug
            BuchungBilanz abzughaben = new BuchungBilanz();

            // A fresh object is built on each run instead of reusing a loaded booking; the old
            // ones were removed just above.
            abzughaben.Belegdatum = zr.Ende;
            // The booking carries the combined total of all assets and manual amounts, not one
            // amount per asset.
            abzughaben.Betrag = aUmlageBetrag;
            abzughaben.BetragTyp = BuchungswertKennzeichen.Wert;
            abzughaben.Buchungscode = Buchungscodes.IabAbzugHaben;
            abzughaben.Quelle = Buchungsquellen.Anlag;
            abzughaben.GKonto = iabKontoSoll;
            abzughaben.Konto = iabKontoHaben;
            abzughaben.Mandant = mandant;
            abzughaben.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
            abzughaben.SollHaben = SollHabenKennzeichen.Haben;
            abzughaben.Steuerschluessel = sts99;
            abzughaben.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
            abzughaben.Ueberleitungsart = BuchungUeberleitungsarten.Bilanz;
            abzughaben.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
            abzughaben.Zusatztext = "IAB Abzugsbetrag § 7g (1) EStG " + zr.Ende.ToString("dd.MM.yyyy");

            //Berechnung
            if (mgrBuchungenBilanz.Berechnung(abzughaben, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
            {
                if (abzughaben.Id == 0 || abzughaben.Changed)
                {
                    if (0 != abzughaben.Id && abzughaben.Geloescht)
                    {
                        abzughaben.Geloescht = false;
                        mgrBuchungenBilanz.Undelete(abzughaben.Id);
                    }

                    // The caller's list receives the booking before the save call, and only when
                    // the save branch is reached.
                    lstSavedBuchungen.Add(abzughaben);
                    mgrBuchungenBilanz.SaveBuchungBilanz(new BuchungBilanz[] { abzughaben }, Vallalia.Rechnungswesen.BuchungBilanzManager.CalculationActions.None);
                }
            }

            // Every Abzug entry of the period gets this booking's Id as BilanzBuchungId and is
            // saved. This step runs whatever Berechnung returned.
            if (zuordnungen != null)
            {
                foreach (AfaAfaIabBuchung aZu in zuordnungen)
                {
                    aZu.BilanzBuchungId = abzughaben.Id;
                }

                GetManager<AfaAfaIabBuchungManager>().SaveBuchungen(zuordnungen, null, null);
            }
            // The full computed total is returned whether or not the booking was saved.
            return (aUmlageBetrag);
        }

        /// <summary>
        /// Books IAB Hinzurechnung amounts as one booking per Folgejahr group. It adds each group's
        /// amount to betragHinzurechnungIAB and returns only the bookings it saved.
        /// </summary>
        private List<BuchungBilanz> SaveHinzurechnungsBetrag(AfaMandant mandant, Steuerschluessel sts99, AfaZeitraum zr, ref decimal betragHinzurechnungIAB, AfaAfaWirtschaftsgutIabCollection iabcollection, Dictionary<int, decimal> hinzurechnungAltIabFolgejahr)
        {
            AfaAfaIabBuchungCollection zuordnungen = null;
            decimal aUmlageBetrag = 0;
            List<BuchungBilanz> lstSavedBuchungen = new List<BuchungBilanz>();

            string stizus = string.Empty;

            // A null collection is replaced by an empty one, so that old amounts in
            // hinzurechnungAltIabFolgejahr can still be booked.
            if (iabcollection == null)
                iabcollection = new AfaAfaWirtschaftsgutIabCollection();

            // With an empty collection and no dictionary, the method returns an empty list and
            // leaves betragHinzurechnungIAB unchanged.
            if (iabcollection.Count > 0 || hinzurechnungAltIabFolgejahr != null)
            {
                // SplitIabProFolgejahrHinzurechnung groups the collection by an integer key. Keys
                // 1 to 5 select separate Haben accounts and texts below, and any other key is
                // treated like key 1.
                Dictionary<int, AfaAfaWirtschaftsgutIabCollection> kgruppen = iabcollection.SplitIabProFolgejahrHinzurechnung(zr);

                if (hinzurechnungAltIabFolgejahr != null)
                {
                    foreach (KeyValuePair<int, decimal> k in hinzurechnungAltIabFolgejahr)
                    {
                        // A key present only in hinzurechnungAltIabFolgejahr gets an empty group,
                        // so its old amount is still booked.
                        if (!kgruppen.ContainsKey(k.Key))
                        {
                            kgruppen.Add(k.Key, new AfaAfaWirtschaftsgutIabCollection());
                        }
                    }
                }

                foreach (var its in kgruppen)
                {
                    decimal altIab = 0;

                    if (hinzurechnungAltIabFolgejahr != null)
                    {
                        // For a group without an old amount, TryGetValue yields the default, so
                        // altIab stays 0.
                        hinzurechnungAltIabFolgejahr.TryGetValue(its.Key, out altIab);
                    }

                    // zuordnungen is overwritten for each group, so only the current group's
                    // Hinzurechnung entries are linked to its booking.
                    zuordnungen = its.Value.GetAllBuchungenPerBuchungsartImZeitraum(AfaIabBuchungsart.Hinzurechnung, zr.Beginn, zr.Ende);
                    // Example: a group with key 2, a Hinzurechnung sum of 3000 in the period and
                    // an old amount of 500 books 3500 on the JFj2 Haben account.
                    aUmlageBetrag = its.Value.GetSummeHinzurechnungsbetragImZeitraum(zr.Beginn, zr.Ende) + altIab;

                    // The amount joins the caller's running total before the sign check, so a
                    // negative group amount still lowers it although nothing is booked for that
                    // group.
                    betragHinzurechnungIAB += aUmlageBetrag;

                    // Only a positive group amount resolves accounts and replaces bookings; for
                    // any other amount the group's existing bookings are not touched.
                    if (aUmlageBetrag > 0)
                    {
                        //Sachkonten holen/erzeugen
                        Sachkonto iabhinzurechnungshabenkonto = null;
                        Sachkonto iabhinzurechnungssortokonto = null;

                        var mgrKontenplan = GetManager<AfaMandantManager>();
                        List<Kontenfunktionen> zuImportierenderArchivkonten = null;
                        Dictionary<Kontenfunktionen, Sachkonto> importiert = null;

                        // IAB-Hinzurechnung
                        if (its.Key == 1)
                        {
                            // Key 1 uses HinzurechnungIABHaben; keys 2 to 5 use the matching JFj
                            // functions below, each with its own text naming that many preceding
                            // years.
                            stizus = "Hinzurechnung IAB §7g (2) EStG aus dem vorangegangenen WJ";
                            var iabhinzurechnungHabenkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABHaben, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                            if (iabhinzurechnungHabenkontoBez != null && iabhinzurechnungHabenkontoBez.Count > 0)
                            {
                                iabhinzurechnungshabenkonto = iabhinzurechnungHabenkontoBez[0];
                                iabhinzurechnungHabenkontoBez.Clear();
                            }
                            else
                            {
                                if (zuImportierenderArchivkonten == null)
                                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                                zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABHaben);
                            }
                        }
                        else if (its.Key == 2)
                        {
                            stizus = "Hinzurechnung IAB §7g (2) EStG aus dem 2. vorangegangenen WJ";
                            var iabhinzurechnungHabenkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABHabenJFj2, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                            if (iabhinzurechnungHabenkontoBez != null && iabhinzurechnungHabenkontoBez.Count > 0)
                            {
                                iabhinzurechnungshabenkonto = iabhinzurechnungHabenkontoBez[0];
                                iabhinzurechnungHabenkontoBez.Clear();
                            }
                            else
                            {
                                if (zuImportierenderArchivkonten == null)
                                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                                zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABHabenJFj2);
                            }
                        }
                        else if (its.Key == 3)
                        {
                            stizus = "Hinzurechnung IAB §7g (2) EStG aus dem 3. vorangegangenen WJ";
                            var iabhinzurechnungHabenkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABHabenJFj3, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                            if (iabhinzurechnungHabenkontoBez != null && iabhinzurechnungHabenkontoBez.Count > 0)
                            {
                                iabhinzurechnungshabenkonto = iabhinzurechnungHabenkontoBez[0];
                                iabhinzurechnungHabenkontoBez.Clear();
                            }
                            else
                            {
                                if (zuImportierenderArchivkonten == null)
                                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                                zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABHabenJFj3);
                            }
                        }

                        else if (its.Key == 4)
                        {
                            stizus = "Hinzurechnung IAB §7g (2) EStG aus dem 4. vorangegangenen WJ";
                            var iabhinzurechnungHabenkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABHabenJFj4, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                            if (iabhinzurechnungHabenkontoBez != null && iabhinzurechnungHabenkontoBez.Count > 0)
                            {
                                iabhinzurechnungshabenkonto = iabhinzurechnungHabenkontoBez[0];
                                iabhinzurechnungHabenkontoBez.Clear();
                            }
                            else
                            {
                                if (zuImportierenderArchivkonten == null)
                                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                                zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABHabenJFj4);
                            }
                        }
                        else if (its.Key == 5)
                        {
                            stizus = "Hinzurechnung IAB §7g (2) EStG aus dem 5. vorangegangenen WJ";
                            var iabhinzurechnungHabenkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABHabenJFj5, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                            if (iabhinzurechnungHabenkontoBez != null && iabhinzurechnungHabenkontoBez.Count > 0)
                            {
                                iabhinzurechnungshabenkonto = iabhinzurechnungHabenkontoBez[0];
                                iabhinzurechnungHabenkontoBez.Clear();
                            }
                            else
                            {
                                if (zuImportierenderArchivkonten == null)
                                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                                zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABHabenJFj5);
                            }
                        }
                        else
                        {
                            // Any key outside 1 to 5, such as 0 or 6, falls back to the key-1
                            // account function and text.
                            stizus = "Hinzurechnung IAB §7g (2) EStG aus dem vorangegangenen WJ";
                            var iabhinzurechnungHabenkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABHaben, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                            if (iabhinzurechnungHabenkontoBez != null && iabhinzurechnungHabenkontoBez.Count > 0)
                            {
                                iabhinzurechnungshabenkonto = iabhinzurechnungHabenkontoBez[0];
                                iabhinzurechnungHabenkontoBez.Clear();
                            }
                            else
                            {
                                if (zuImportierenderArchivkonten == null)
                                    zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                                zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABHaben);
                            }
                        }

                        // The Soll account is the same HinzurechnungIABSoll for every group; only
                        // the Haben account varies with the key.
                        var iabhinzurechnungSollkontoBez = mandant.Sachkonten.FindKontenByFunktion(Kontenfunktionen.HinzurechnungIABSoll, zr.BasisWirtschaftsjahr.Kontenplan.Nummer);
                        if (iabhinzurechnungSollkontoBez != null && iabhinzurechnungSollkontoBez.Count > 0)
                        {
                            iabhinzurechnungssortokonto = iabhinzurechnungSollkontoBez[0];
                            iabhinzurechnungSollkontoBez.Clear();
                        }
                        else
                        {
                            if (zuImportierenderArchivkonten == null)
                                zuImportierenderArchivkonten = new List<Kontenfunktionen>();

                            zuImportierenderArchivkonten.Add(Kontenfunktionen.HinzurechnungIABSoll);
                        }

                        // One import call fetches whichever of the group's Haben function and the
                        // shared Soll function were missing.
                        if (zuImportierenderArchivkonten != null && zuImportierenderArchivkonten.Count > 0)
                        {
                            importiert = mgrKontenplan.ImportArchivkontenToMandanten(mandant, zr.BasisWirtschaftsjahr.Kontenplan, zuImportierenderArchivkonten);
                        }

                        // The key is checked again so the imported Haben account is read under the
                        // same function that was requested above.
                        if (iabhinzurechnungshabenkonto == null)
                        {
                            if (its.Key == 1)
                            {
                                importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABHaben, out iabhinzurechnungshabenkonto);
                            }
                            else if (its.Key == 2)
                            {
                                importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABHabenJFj2, out iabhinzurechnungshabenkonto);
                            }
                            else if (its.Key == 3)
                            {
                                importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABHabenJFj3, out iabhinzurechnungshabenkonto);
                            }
                            else if (its.Key == 4)
                            {
                                importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABHabenJFj4, out iabhinzurechnungshabenkonto);
                            }
                            else if (its.Key == 5)
                            {
                                importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABHabenJFj5, out iabhinzurechnungshabenkonto);
                            }
                            else
                            {
                                importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABHaben, out iabhinzurechnungshabenkonto);
                            }
                        }

                        if (iabhinzurechnungssortokonto == null)
                        {
                            importiert.TryGetValue(Kontenfunktionen.HinzurechnungIABSoll, out iabhinzurechnungssortokonto);
                        }

                        // A missing account stops the run with an exception before this group's
                        // bookings are loaded or changed; groups handled earlier in the loop are
                        // already written.
                        if (iabhinzurechnungshabenkonto == null || iabhinzurechnungssortokonto == null)
                        {
                            throw new Exception("Konto HinzurechnungIABHaben oder Konto HinzurechnungIABSoll nicht gefunden");
                        }


                        //1. vorhandene Buchungen sammeln
                        var mgrBuchungenBilanz = Pool.GetManager<BuchungBilanzManager>();
                        // Loads the period's Wert bookings of the booking type chosen by the
                        // AbschlussBilanz rule, restricted to this group's Haben account and the
                        // shared Soll account.
                        Dictionary<long, BuchungBilanz> dictCurrentHinzurechnungBuchungen = mgrBuchungenBilanz.LoadBuchungenBilanz(mandant.Id, zr.Beginn, zr.Ende, zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz,
                            new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Wert }, false, false, new long[] {
                         iabhinzurechnungshabenkonto.Id, iabhinzurechnungssortokonto.Id });

                        //2. ggf. vorhandene Hinzurechnungsbuchungen entfernen
                        List<BuchungBilanz> lstRemove = null;

                        foreach (BuchungBilanz b in dictCurrentHinzurechnungBuchungen.Values)
                        {
                            // Resolving Konto lets the filter compare account functions. A booking
                            // whose Konto is not found in the Mandant's accounts is never removed.
                            Sachkonto currentKonto = mandant.Sachkonten.FindKontoById(b.KontoId);

                            // Besides the code and account match, the Konto's function must equal
                            // this group's Haben function. Because the Soll account is shared,
                            // another group's booking would otherwise match through its Soll side
                            // and be deleted. The code is the same IabAbzugHaben that SaveIAB
                            // uses.
                            if (b.Buchungscode == Buchungscodes.IabAbzugHaben
                           && currentKonto != null && currentKonto.Funktion == iabhinzurechnungshabenkonto.Funktion
                                   && (
                                   b.KontoId == iabhinzurechnungshabenkonto.Id || b.GKontoId == iabhinzurechnungssortokonto.Id
                                   ||
                                   b.GKontoId == iabhinzurechnungshabenkonto.Id || b.KontoId == iabhinzurechnungssortokonto.Id))
                            {
                                if (lstRemove == null)
                                    lstRemove = new List<BuchungBilanz>();

                                lstRemove.Add(b);
                            }
                        }

                        if (lstRemove != null && lstRemove.Count > 0)
                        {
                            // Matching bookings are removed before the new one is built, so each
                            // rerun leaves one Hinzurechnung booking per group.
                            mgrBuchungenBilanz.RemoveBuchungBilanz(lstRemove, Vallalia.Rechnungswesen.BuchungBilanzManager.CalculationActions.None);
                        }

                        // IAB-Hinzurechnung
                        BuchungBilanz abzughaben = new BuchungBilanz();

                        // As in SaveIAB, a new object is built for each group with code
                        // IabAbzugHaben; the group's text from stizus tells the groups apart.
                        abzughaben.Quelle = Buchungsquellen.Anlag;
                        abzughaben.Belegdatum = zr.Ende;
                        abzughaben.Betrag = aUmlageBetrag;
                        abzughaben.BetragTyp = BuchungswertKennzeichen.Wert;
                        abzughaben.Buchungscode = Buchungscodes.IabAbzugHaben;
                        abzughaben.GKonto = iabhinzurechnungssortokonto;
                        abzughaben.Konto = iabhinzurechnungshabenkonto;
                        abzughaben.Mandant = mandant;
                        abzughaben.SbExport = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 2 ? false : true;
                        abzughaben.SollHaben = SollHabenKennzeichen.Haben;
                        abzughaben.Steuerschluessel = sts99;
                        abzughaben.Typ = zr.BasisWirtschaftsjahr.AbschlussBilanz.Length == 1 ? zr.BasisWirtschaftsjahr.AbschlussBilanz[0] : BuchungBilanzTypen.Steuerbilanz;
                        abzughaben.Ueberleitungsart = BuchungUeberleitungsarten.Bilanz;
                        abzughaben.Wirtschaftsjahr = zr.BasisWirtschaftsjahr;
                        abzughaben.Zusatztext = stizus;

                        //Berechnung
                        if (mgrBuchungenBilanz.Berechnung(abzughaben, zr.Ende) == BuchungBilanzManager.BerechnungResults.None)
                        {
                            // The store rule matches the other methods: a None result, then only
                            // new or changed bookings, undeleting first where needed.
                            if (abzughaben.Id == 0 || abzughaben.Changed)
                            {
                                if (0 != abzughaben.Id && abzughaben.Geloescht)
                                {
                                    abzughaben.Geloescht = false;
                                    mgrBuchungenBilanz.Undelete(abzughaben.Id);
                                }

                                mgrBuchungenBilanz.SaveBuchungBilanz(new BuchungBilanz[] { abzughaben }, Vallalia.Rechnungswesen.BuchungBilanzManager.CalculationActions.None);
                                // Here the booking joins the returned list after the save, not
                                // before it as in SaveIAB.
                                lstSavedBuchungen.Add(abzughaben);

                            }
                        }

                        // Each of the group's Hinzurechnung entries gets this booking's Id as
                        // BilanzBuchungId and is saved, whatever Berechnung returned.
                        if (zuordnungen != null)
                        {
                            foreach (AfaAfaIabBuchung aZu in zuordnungen)
                            {
                                aZu.BilanzBuchungId = abzughaben.Id;
                            }

                            GetManager<AfaAfaIabBuchungManager>().SaveBuchungen(zuordnungen, null, null);
                        }
                    }
                }
            }

            // The list holds only the bookings that reached the save; the amounts of all groups,
            // booked or not, are in betragHinzurechnungIAB.
            return (lstSavedBuchungen);
        }

    }
}
