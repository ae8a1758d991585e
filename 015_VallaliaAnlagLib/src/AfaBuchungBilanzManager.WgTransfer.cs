using System;
using System.Collections.Generic;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Steuerschluessel = Vallalia.Rechnungswesen.Steuerschluessel;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzManager : BuchungBilanzManager
    {
        /// <summary>
        /// Posts the asset transfer between two clients: depreciation and disposal entries in the
        /// source client, acquisition entries in the target client. Supplementary-balance transfers
        /// and transfers flagged KeineAbgangsbuchungen skip the source side; KeineZugangsbuchungen
        /// skips the target side. Returns false when tax key 99 cannot be loaded or when an
        /// external ledger posting reports an error; otherwise the result is true.
        /// </summary>
        public bool CreateWgTransferBuchungen(AfaWgTransfer transfer
            , AfaZeitraum quellZr, AfaZeitraum zielZr
            , ProgressChangedDelegate progressChanged, Common.CancelDelegate cancel
            , out string msg)
        {
            // Shared with CheckCancel below. Once it turns true it stays true, so every later loop
            // breaks on its first asset without asking the cancel delegate again. Cancelling does
            // not set ret to false: postings made before the cancel stay posted, and collected
            // balance entries are still recalculated at the end.
            var cancelled = false;
            // Null arguments throw before any tax key is loaded or anything is posted.
            if (transfer == null) throw new ArgumentNullException("transfer");
            if (quellZr == null) throw new ArgumentNullException("quellZr");
            if (zielZr == null) throw new ArgumentNullException("zielZeitraum");
            // Forwards progress only when a callback was supplied; with a null delegate, progress
            // reporting is skipped.
            void pg(string statusText, int percentComplete)
            { if (progressChanged != null) progressChanged(statusText, percentComplete); }
            // Asks the cancel delegate once per asset until it answers true; with no delegate the
            // run cannot be cancelled.
            bool CheckCancel()
            {
                if (cancelled) return true;
                if (cancel != null)
                {
                    cancelled = cancel();
                    return cancelled;
                }
                return false;
            }
            cancelled = false;
            // Every ledger error appends its text plus a trailing space, so with two failing
            // postings msg holds both texts in posting order. A run without errors leaves msg
            // empty.
            msg = String.Empty;
            Steuerschluessel sts;
            // Tax keys are loaded through the pool's SachkontenManager. Only key 99 is used, both
            // in every external posting text (sts=99) and on every BuchungBilanz entry built
            // below.
            var ssm = GetManager<SachkontenManager>();
            var dsts = ssm.CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia);
            dsts.TryGetValue(99, out sts);
            // Without key 99 nothing is posted at all, and the caller gets false with this
            // message.
            if (sts == null)
            {
                msg += "StS99 konnte nicht gefunden werden.";
                return false;
            }
            // ret is set to false after this point only when an external ledger posting reports
            // an error.
            var ret = true;
            var percent = 0;
            // The number of transferred assets is used only for the progress percentage. When it
            // is zero every loop is empty, so the division by count is never reached.
            var count = transfer.UebergebeneWirtschaftsgueter.Count;
            var idx = 0;
            // Reused for each balance entry built below. Every use assigns a fresh object first,
            // so entries already added to the list are not overwritten.
            BuchungBilanz buchung = null;
            // The managers come from the same pool: the EStG manager persists tax depreciation
            // records, the other persists commercial records, and bilanzManager calculates, saves
            // and restores balance entries.
            var afaManagerEst = GetManager<AfaAfaBuchungEstManager>();
            var afaManager = GetManager<AfaAfaBuchungManager>();
            var bilanzManager = GetManager<BuchungBilanzManager>();
            // Gathers new or changed balance entries from both the source and the target branches,
            // so a single CheckDoCalculation at the end covers all of them.
            List<BuchungBilanz> listBuchungBilanzPosten = new List<BuchungBilanz>();

            var buchungstext = String.Empty;
            // Filled by each Buchen call through ref. It is reset to null before every call, so an
            // error from a previous asset is not reported again.
            string[] errormessage = null;
            var erfassungsnummer = 0;

            // The two disposal branches are not exclusive. When both VbAbgangStammKonto and
            // PgAbgangSachkonto are set, each runs its own loop and calls BuchenAbschreibung again
            // for every asset.
            if (transfer.TransferTyp != AfaWgTransferTyp.Ergaenzungsbilanz && !transfer.KeineAbgangsbuchungen)
            {
                if (transfer.VbAbgangStammKonto != null)
                {
                    // StS nur 99
                    // Minderung HB und SB über Sachkonto Entnahme, Minderung Aktiwerte über Stammkonto Entnahme
                    AfaWgKonto k = null;
                    AfaBuchungEStG sValue = null;
                    AfaBuchung hValue = null;
                    AfaWirtschaftsgut w = null;
                    // wg is the transferred asset. Its UebergabeQuellWirtschaftsgutId leads to the
                    // matching asset w in the source client, and w is the asset that gets
                    // depreciated and posted.
                    foreach (AfaWirtschaftsgut wg in transfer.UebergebeneWirtschaftsgueter)
                    {
                        if (CheckCancel()) break;
                        w = transfer.QuellPosCollection.FindWirtschaftsgut(wg.UebergabeQuellWirtschaftsgutId);
                        // Describes a depreciation run on the source asset up to Stichtag in the
                        // source period, for both the commercial and the tax view, excluding the
                        // disposal month. The amount is the cumulative AfaKum of the transferred
                        // asset's acquisition record.
                        var anlnba = new AfaAccessFibuBuchung();
                        anlnba.AfaWgBuchungsart = AfaWgBuchungsart.Abschreibung;
                        anlnba.Betrag = wg.AnschaffungsbuchungSb.AfaKum;
                        anlnba.AfaWgNr = w.Nummer;
                        anlnba.Datum = transfer.Stichtag;
                        anlnba.ZrNr = quellZr.Nummer;
                        anlnba.BuchungsArt = Buchungsarten.Steuerbilanz;
                        anlnba.InclusiveAbgangsMonat = false;
                        anlnba.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
                        // Writes the depreciation in the source client. The asset's records are
                        // then reloaded from the managers before they are searched.
                        AfaCalculator.BuchenAbschreibung(Pool, transfer.QuellMandant, transfer.QuellPosCollection, w, anlnba);
                        // Reloading both collections lets the lookups below see the records
                        // persisted by BuchenAbschreibung rather than the asset's earlier state.
                        w.RefreshAfaBuchungenSb(afaManagerEst.LoadBuchungen<AfaBuchungEStG>(w.Id));
                        w.RefreshAfaBuchungenHb(afaManager.LoadBuchungen<AfaBuchung>(w.Id));
                        k = transfer.QuellPosCollection.FindWirtschaftsgutKonto(w.Id);
                        // Each lookup returns the Abschreibung record dated inside the source
                        // period, from Beginn to Ende. Either lookup may return null when the run
                        // produced no entry for that view.
                        sValue = w.FindBuchungSb(quellZr.Beginn, quellZr.Ende, AfaWgBuchungsart.Abschreibung);
                        hValue = w.FindBuchungHb(quellZr.Beginn, quellZr.Ende, AfaWgBuchungsart.Abschreibung);
                        // An asset lacking its account, the account's PgSachkonto or either record
                        // is skipped with no message and no progress step, and ret stays true for
                        // it.
                        if (k != null && k.PgSachkonto != null && sValue != null && hValue != null)
                        {
                            // Integer arithmetic: with 3 assets the step is 100 / 3 = 33, giving
                            // 33, 66 and 99 after the first, second and third posted asset.
                            idx++; percent = (100 / count) * idx;
                            pg(String.Format("Buche auf Konto {0} Entnahme für {1}-{2}",
                                transfer.VbAbgangStammKonto.Nummer, w.Nummer, w.Bezeichnung), percent);
                            #region Fibubuchung AfaAnlageSteuer
                            // The same credit posting text is sent twice, once to the Vallalia
                            // file type and once to the Anlagen file type. Each call returns its
                            // own entry number, stored on the tax entry and the commercial entry
                            // respectively.
                            using (
                                var expertSv = new Interop.Fibu.BuchenExtern(Pool.Laufwerk, transfer.QuellMandant.AfaAccessMandant.Mand.Nummer,
                                    (short)TypeFile.Vallalia, (int)transfer.QuellMandant.AktuellerAfaZeitraum.Nummer))
                            {
                                // Both sessions take the amount from the tax record's
                                // AbgangRestbuchwert. H credits konto, the asset's account number,
                                // against the Stamm account. ToString("0.00") and
                                // ToShortDateString follow the current culture, so 1234.5 becomes
                                // 1234.50 or 1234,50 depending on its decimal separator.
                                buchungstext = "betrag=" + sValue.AbgangRestbuchwert.ToString("0.00") +
                                               " sh=H" +
                                               " sts=99" +
                                               " konto=" + k.Kontonummer +
                                               " gegenkonto=" + transfer.VbAbgangStammKonto.Nummer +
                                               " datum=" + transfer.Stichtag.ToShortDateString() +
                                               " text='" + "AfA " + transfer.Stichtag.ToString("dd.MM.yyyy") + "'" +
                                               " KeinSteuerbilanzWert=1";
                                // The returned number links the depreciation record to the
                                // external ledger entry. The error text is filled by reference;
                                // when it is set, it is added to msg and the record is not linked.
                                errormessage = null;
                                erfassungsnummer = expertSv.Buchen(buchungstext, 0, ref errormessage);
                                if (errormessage != null && errormessage.Length > 0)
                                {
                                    msg += String.Join(" ", errormessage) + " ";
                                    ret = false;
                                }
                                else
                                {
                                    // The number is set before UpdateExisting so it is persisted
                                    // with the record. The record is also registered on the
                                    // transfer as a tax withdrawal entry.
                                    sValue.Erfassungsnummer = erfassungsnummer;
                                    transfer.AddAnlagEntnahmeBuchungSb(sValue);
                                    afaManagerEst.UpdateExisting(sValue);
                                }
                            }
                            // Second session for the commercial side, on the Anlagen file type of
                            // the same source client and period.
                            using (
                                var expertH = new Interop.Fibu.BuchenExtern(Pool.Laufwerk, transfer.QuellMandant.AfaAccessMandant.Mand.Nummer,
                                    (short)TypeFile.Anlagen, (int)transfer.QuellMandant.AktuellerAfaZeitraum.Nummer))
                            {
                                buchungstext = "betrag=" + sValue.AbgangRestbuchwert.ToString("0.00") +
                                               " sh=H" +
                                               " sts=99" +
                                               " konto=" + k.Kontonummer +
                                               " gegenkonto=" + transfer.VbAbgangStammKonto.Nummer +
                                               " datum=" + transfer.Stichtag.ToShortDateString() +
                                               " text='" + "AfA " + transfer.Stichtag.ToString("dd.MM.yyyy") + "'" +
                                               " KeinSteuerbilanzWert=1";
                                errormessage = null;
                                erfassungsnummer = expertH.Buchen(buchungstext, 0, ref errormessage);
                                if (errormessage != null && errormessage.Length > 0)
                                {
                                    msg += String.Join(" ", errormessage) + " ";
                                    ret = false;
                                }
                                else
                                {
                                    // Mirrors the tax case: the commercial record gets the number
                                    // returned by this second session and is registered as a
                                    // commercial withdrawal entry.
                                    hValue.Erfassungsnummer = erfassungsnummer;
                                    transfer.AddAnlagEntnahmeBuchungHb(hValue);
                                    afaManager.UpdateExisting(hValue);
                                }
                            }
                            #endregion
                        }
                    }
                }
                // Stammkonten sind definiert, Fibubuchung auf Finanzkonto
                if (transfer.PgAbgangSachkonto != null)
                {
                    // StS nur 99
                    // Minderung HB und SB über Sachkonto Entnahme, Minderung Aktiwerte über Stammkonto Entnahme
                    AfaWgKonto k = null;
                    AfaBuchungEStG sValue = null;
                    AfaBuchung hValue = null;
                    AfaWirtschaftsgut w = null;
                    // Runs the same depreciation and lookups as the first disposal branch, but
                    // records the disposal as two BuchungBilanz entries instead of external ledger
                    // postings.
                    foreach (AfaWirtschaftsgut wg in transfer.UebergebeneWirtschaftsgueter)
                    {
                        if (CheckCancel()) break;
                        w = transfer.QuellPosCollection.FindWirtschaftsgut(wg.UebergabeQuellWirtschaftsgutId);
                        var anlnba = new AfaAccessFibuBuchung();
                        anlnba.AfaWgBuchungsart = AfaWgBuchungsart.Abschreibung;
                        anlnba.Betrag = wg.AnschaffungsbuchungSb.AfaKum;
                        anlnba.AfaWgNr = w.Nummer;
                        anlnba.Datum = transfer.Stichtag;
                        anlnba.ZrNr = quellZr.Nummer;
                        anlnba.BuchungsArt = Buchungsarten.Steuerbilanz;
                        anlnba.InclusiveAbgangsMonat = false;
                        anlnba.BuchungHbSb = BetrachtungBilanz.HandelsSteueBilanz;
                        AfaCalculator.BuchenAbschreibung(Pool, transfer.QuellMandant, transfer.QuellPosCollection, w, anlnba);
                        // Both entry collections are reloaded before the period's entries are
                        // looked up.
                        w.RefreshAfaBuchungenSb(afaManagerEst.LoadBuchungen<AfaBuchungEStG>(w.Id));
                        w.RefreshAfaBuchungenHb(afaManager.LoadBuchungen<AfaBuchung>(w.Id));
                        k = transfer.QuellPosCollection.FindWirtschaftsgutKonto(w.Id);
                        sValue = w.FindBuchungSb(quellZr.Beginn, quellZr.Ende, AfaWgBuchungsart.Abschreibung);
                        hValue = w.FindBuchungHb(quellZr.Beginn, quellZr.Ende, AfaWgBuchungsart.Abschreibung);
                        if (k != null && k.PgSachkonto != null && sValue != null && hValue != null)
                        {
                            idx++; percent = (100 / count) * idx;
                            pg(String.Format("Buche auf Konto {0} Entnahme für {1}-{2}",
                                transfer.PgAbgangSachkonto.Nummer, w.Nummer, w.Bezeichnung), percent);

                            // Tax balance entry in the source client: Soll on the asset's
                            // PgSachkonto against PgAbgangSachkonto, for the tax record's
                            // AbgangRestbuchwert, with tax key 99 and the source period's fiscal
                            // year.
                            buchung = new BuchungBilanz();
                            buchung.Quelle = Buchungsquellen.Anlag;
                            buchung.Belegdatum = transfer.Stichtag;
                            buchung.Betrag = sValue.AbgangRestbuchwert;
                            buchung.BetragTyp = BuchungswertKennzeichen.AnlagenSteuerbilyBetrag;
                            buchung.Buchungscode = Buchungscodes.Anlageeinkauf;
                            buchung.GKonto = transfer.PgAbgangSachkonto;
                            buchung.Konto = k.PgSachkonto;
                            buchung.Mandant = transfer.QuellMandant.BasisMandant;
                            buchung.SollHaben = SollHabenKennzeichen.Soll;
                            buchung.Steuerschluessel = sts;
                            buchung.Typ = BuchungBilanzTypen.Steuerbilanz;
                            buchung.Ueberleitungsart = BuchungUeberleitungsarten.Unveraendert;
                            buchung.Wirtschaftsjahr = quellZr.BasisWirtschaftsjahr;
                            buchung.Zusatztext = "Entnahme Abgang Wirtschaftsgut";
                            BerechnungResults result;
                            // Berechnung runs against the end of the source period. Only a None
                            // result lets the entry join the list for the final recalculation.
                            result = bilanzManager.Berechnung(buchung, quellZr.Ende);
                            if (result == BerechnungResults.None)
                            {
                                // New entries (Id 0) and changed ones are collected. An existing
                                // entry flagged as deleted is undeleted first so that it takes
                                // part again.
                                if (buchung.Id == 0 || buchung.Changed)
                                {
                                    if (buchung.Id != 0 && buchung.Geloescht)
                                    {
                                        // aktuell gelöscht,
                                        // Datensatz wiederherstellen
                                        buchung.Geloescht = false;
                                        bilanzManager.Undelete(buchung.Id);
                                    }
                                    listBuchungBilanzPosten.Add(buchung);
                                }
                            }
                            // Saved whatever Berechnung returned. The entry is then linked to the
                            // tax record and registered on the transfer twice: in base form as a
                            // closing entry, and through the record as a tax withdrawal. Finally
                            // the record is persisted with its link.
                            bilanzManager.SaveBuchungBilanz(new[] { buchung });
                            sValue.BilanzBuchung = buchung;
                            transfer.AddAbschlussBuchung(AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buchung));
                            transfer.AddAnlagEntnahmeBuchungSb(sValue);
                            afaManagerEst.UpdateExisting(sValue);

                            // Commercial counterpart with the same fields except Typ
                            // Handelsbilanz. Its amount also comes from the tax record sValue, but
                            // it is linked to the commercial record hValue.
                            buchung = new BuchungBilanz();
                            buchung.Quelle = Buchungsquellen.Anlag;
                            buchung.Belegdatum = transfer.Stichtag;
                            buchung.Betrag = sValue.AbgangRestbuchwert;
                            buchung.BetragTyp = BuchungswertKennzeichen.AnlagenSteuerbilyBetrag;
                            buchung.Buchungscode = Buchungscodes.Anlageeinkauf;
                            buchung.GKonto = transfer.PgAbgangSachkonto;
                            buchung.Konto = k.PgSachkonto;
                            buchung.Mandant = transfer.QuellMandant.BasisMandant;
                            buchung.SollHaben = SollHabenKennzeichen.Soll;
                            buchung.Steuerschluessel = sts;
                            buchung.Typ = BuchungBilanzTypen.Handelsbilanz;
                            buchung.Ueberleitungsart = BuchungUeberleitungsarten.Unveraendert;
                            buchung.Wirtschaftsjahr = quellZr.BasisWirtschaftsjahr;
                            buchung.Zusatztext = "Entnahme Abgang Wirtschaftsgut";
                            result = bilanzManager.Berechnung(buchung, quellZr.Ende);
                            if (result == BerechnungResults.None)
                            {
                                if (buchung.Id == 0 || buchung.Changed)
                                {
                                    if (buchung.Id != 0 && buchung.Geloescht)
                                    {
                                        // aktuell gelöscht,
                                        // Datensatz wiederherstellen
                                        buchung.Geloescht = false;
                                        bilanzManager.Undelete(buchung.Id);
                                    }
                                    listBuchungBilanzPosten.Add(buchung);
                                }
                            }
                            // Same save, link and registration steps as for the tax entry, now
                            // applied to the commercial record.
                            bilanzManager.SaveBuchungBilanz(new[] { buchung });
                            hValue.BilanzBuchung = buchung;
                            transfer.AddAbschlussBuchung(AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buchung));
                            transfer.AddAnlagEntnahmeBuchungHb(hValue);
                            afaManager.UpdateExisting(hValue);
                        }
                    }
                }
            }
            // Zugang in Zielmandant
            #region Zugang in Zielmandant
            if (!transfer.KeineZugangsbuchungen)
            {
                // Target-side progress starts again from zero. count is unchanged, so the
                // percentages follow the same 100 / count step.
                idx = 0;
                percent = 0;
                // für die bessere Übersicht nach Mandant splitten
                // echte anlagenbuchung
                if (transfer.VbZugangStammKonto != null)
                {
                    // One external session serves every asset of this branch. Unlike the disposal
                    // branch, only the Vallalia file type is written.
                    using (
                        var expert = new Interop.Fibu.BuchenExtern(Pool.Laufwerk, transfer.ZielMandant.AfaAccessMandant.Mand.Nummer,
                            (short)TypeFile.Vallalia, (int)transfer.ZielMandant.AktuellerAfaZeitraum.Nummer))
                    {
                        AfaWgKonto k = null;
                        AfaBuchungEStG sValue = null;
                        // No depreciation is run on the target side. Each transferred asset's own
                        // AnschaffungsbuchungSb supplies the amount, and its account is looked up
                        // by the asset's own Id in ZielPosCollection.
                        foreach (AfaWirtschaftsgut wg in transfer.UebergebeneWirtschaftsgueter)
                        {
                            if (CheckCancel()) break;
                            k = transfer.ZielPosCollection.FindWirtschaftsgutKonto(wg.Id);
                            sValue = wg.AnschaffungsbuchungSb;
                            // Only the tax acquisition record is required here; assets lacking it,
                            // their account or the account's PgSachkonto are skipped without a
                            // message.
                            if (k != null && k.PgSachkonto != null && sValue != null)
                            {
                                idx++; percent = (100 / count) * idx;
                                pg(String.Format("Buche auf Konto {0} Entnahme für {1}-{2}",
                                   transfer.VbZugangStammKonto.Nummer, wg.Nummer, wg.Bezeichnung), percent);

                                // S posting of the acquisition record's AbgangRestbuchwert on the
                                // asset's account against VbZugangStammKonto, in the target
                                // client's session.
                                buchungstext = "betrag=" + sValue.AbgangRestbuchwert.ToString("0.00") +
                                               " sh=S" +
                                               " sts=99" +
                                               " konto=" + k.Kontonummer +
                                               " gegenkonto=" + transfer.VbZugangStammKonto.Nummer +
                                               " datum=" + transfer.Stichtag.ToShortDateString() +
                                               " text='" + "AfA " + transfer.Stichtag.ToString("dd.MM.yyyy") + "' KeinSteuerbilanzWert=1 ";
                                errormessage = null;
                                // On success the number is stored on the acquisition record and
                                // persisted. Unlike the disposal side, the record is not
                                // registered on the transfer.
                                erfassungsnummer = expert.Buchen(buchungstext, 90, ref errormessage);
                                if (errormessage != null && errormessage.Length > 0)
                                {
                                    msg += String.Join(" ", errormessage) + " ";
                                    ret = false;
                                }
                                else
                                {
                                    sValue.Erfassungsnummer = erfassungsnummer;
                                    afaManagerEst.UpdateExisting(sValue);
                                }
                            }
                        }
                    }
                }
                if (transfer.PgZugangSachkonto != null)
                {
                    // StS nur 99
                    // Minderung HB und SB über Sachkonto Entnahme, Minderung Aktiwerte über Stammkonto Entnahme
                    AfaWgKonto k = null;
                    AfaBuchungEStG sValue = null;
                    // Builds only a tax balance entry per asset; this branch has no commercial
                    // counterpart.
                    foreach (AfaWirtschaftsgut wg in transfer.UebergebeneWirtschaftsgueter)
                    {
                        if (CheckCancel()) break;
                        k = transfer.ZielPosCollection.FindWirtschaftsgutKonto(wg.Id);
                        sValue = wg.AnschaffungsbuchungSb;
                        if (k != null && k.PgSachkonto != null && sValue != null)
                        {
                            idx++; percent = (100 / count) * idx;
                            pg(String.Format("Buche auf Konto {0} Zugang für {1}-{2}",
                                transfer.PgZugangSachkonto.Nummer, wg.Nummer, wg.Bezeichnung), percent);

                            // Haben entry for the target client's BasisMandant. It books the
                            // acquisition record's BuchwertAktuell against PgZugangSachkonto, with
                            // tax key 99 and the target period's fiscal year.
                            buchung = new BuchungBilanz();
                            buchung.Quelle = Buchungsquellen.Anlag;
                            buchung.Belegdatum = transfer.Stichtag;
                            buchung.Betrag = sValue.BuchwertAktuell;
                            buchung.BetragTyp = BuchungswertKennzeichen.AnlagenSteuerbilyBetrag;
                            buchung.Buchungscode = Buchungscodes.Anlageeinkauf;
                            buchung.GKonto = transfer.PgZugangSachkonto;
                            buchung.Konto = k.PgSachkonto;
                            buchung.Mandant = transfer.ZielMandant.BasisMandant;
                            buchung.SollHaben = SollHabenKennzeichen.Haben;
                            buchung.Steuerschluessel = sts;
                            buchung.Typ = BuchungBilanzTypen.Steuerbilanz;
                            buchung.Ueberleitungsart = BuchungUeberleitungsarten.Unveraendert;
                            buchung.Wirtschaftsjahr = zielZr.BasisWirtschaftsjahr;
                            buchung.Zusatztext = "Einlage Zugang Wirtschaftsgut";
                            BerechnungResults result;
                            // The calculation date is the end of the target period, matching the
                            // target client and fiscal year.
                            result = bilanzManager.Berechnung(buchung, zielZr.Ende);
                            if (result == BerechnungResults.None)
                            {
                                if (buchung.Id == 0 || buchung.Changed)
                                {
                                    if (buchung.Id != 0 && buchung.Geloescht)
                                    {
                                        // aktuell gelöscht,
                                        // Datensatz wiederherstellen
                                        buchung.Geloescht = false;
                                        bilanzManager.Undelete(buchung.Id);
                                    }
                                    listBuchungBilanzPosten.Add(buchung);
                                }
                            }
                            // Saved whatever the calculation returned. afa is the same acquisition
                            // record as sValue; it is linked to the entry and persisted, and the
                            // entry is added to the transfer's closing entries.
                            bilanzManager.SaveBuchungBilanz(new[] { buchung });
                            var afa = wg.AnschaffungsbuchungSb;
                            afa.BilanzBuchung = buchung;
                            transfer.AddAbschlussBuchung(AfaBuchungBilanzBaseManager.ConvertToAfaBuchungBilanzBase(buchung));
                            afaManagerEst.UpdateExisting(afa);
                        }
                    }
                }
            }
            #endregion
            // One recalculation covers every entry collected from all branches. It is skipped when
            // no entry was new or changed, for instance when the run was cancelled before the
            // first balance entry.
            if (listBuchungBilanzPosten.Count > 0)
                bilanzManager.CheckDoCalculation(listBuchungBilanzPosten, BuchungBilanzManager.CalculationActions.None);
            // True unless key 99 was missing or an external posting reported an error. Skipped
            // assets and cancellation leave it unchanged.
            return ret;
        }
        /// <summary>
        /// Removes the asset's commercial depreciation of the given origin dated at the end of the
        /// client's current fiscal year, then any dummy year depreciation at the same date.
        /// Whatever was removed is not reported back.
        /// </summary>
        private static void RemoveAbscheibungHb(AfaMandant mandant, Buchungsarten herkunft, AfaWirtschaftsgut wg)
        {
            wg.RemoveAbschreibungHb(mandant.AktuellesWirtschaftsjahr.Ende, herkunft);
            wg.RemoveDummyJahresAbschreibungHb(mandant.AktuellesWirtschaftsjahr.Ende);
        }
        /// <summary>
        /// Same removals as the overload above, but the removed record's BilanzBuchungId is added
        /// to listBilanzBuchungenIds when it is positive and not yet present. Example: with list
        /// [5], a removed record with id 5 leaves [5], id 7 gives [5, 7], and id 0 or no removed
        /// record adds nothing.
        /// </summary>
        private static void RemoveAbscheibungHb(AfaMandant mandant, List<long> listBilanzBuchungenIds, Buchungsarten herkunft, 
            AfaWirtschaftsgut wg)
        {
            Vallalia.Rechnungswesen.AfaBuchung afab = null;
            afab = wg.RemoveAbschreibungHb(mandant.AktuellesWirtschaftsjahr.Ende, herkunft);
            if (afab != null && afab.BilanzBuchungId > 0 && !listBilanzBuchungenIds.Contains(afab.BilanzBuchungId))
                listBilanzBuchungenIds.Add(afab.BilanzBuchungId);
            wg.RemoveDummyJahresAbschreibungHb(mandant.AktuellesWirtschaftsjahr.Ende);
        }
        /// <summary>
        /// Tax-side counterpart of the collecting overload. It removes the Sb depreciation of the
        /// given origin at the current fiscal year end, records a positive new BilanzBuchungId,
        /// then removes the dummy year depreciation.
        /// </summary>
        private static void RemoveAbscheibungSb(AfaMandant mandant, List<long> listBilanzBuchungenIds, Buchungsarten herkunft, AfaWirtschaftsgut wg)
        {
            Vallalia.Rechnungswesen.AfaBuchungEStG afab = null;
            afab = wg.RemoveAbschreibungSb(mandant.AktuellesWirtschaftsjahr.Ende, herkunft);
            if (afab != null && afab.BilanzBuchungId > 0 && !listBilanzBuchungenIds.Contains(afab.BilanzBuchungId))
                listBilanzBuchungenIds.Add(afab.BilanzBuchungId);
            wg.RemoveDummyJahresAbschreibungSb(mandant.AktuellesWirtschaftsjahr.Ende);
        }
        /// <summary>
        /// Tax-side counterpart of the first overload; the removed record is ignored, so no balance
        /// entry ids are gathered.
        /// </summary>
        private static void RemoveAbscheibungSb(AfaMandant mandant, Buchungsarten herkunft, AfaWirtschaftsgut wg)
        {
            wg.RemoveAbschreibungSb(mandant.AktuellesWirtschaftsjahr.Ende, herkunft);
            wg.RemoveDummyJahresAbschreibungSb(mandant.AktuellesWirtschaftsjahr.Ende);
        }
        /// <summary>
        /// Points the depreciation records of kSolmeRex.Konto's assets whose KostenstelleId equals
        /// kSolmeRex.Solmerex.Id at the given balance entry, storing its Nummer as
        /// Erfassungsnummer. Only the Handelsbilanz and Steuerbilanz views act; any other
        /// BetrachtungBilanz value does nothing. Every matched record is persisted without a
        /// Changed check.
        /// </summary>
        private static void SetSolmerexBuchungBilanz(ManagerPool pool, BetrachtungBilanz betrachtung, BuchungBilanzBase buchungbilanz, 
            AfaZeitraum zr, AfaBuchungBilanzFibuHelper.AfaSolmeRexAfaKonto kSolmeRex, bool sonderAfa, bool ahkminderung)
        {
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                AfaAfaBuchungManager afaManager = pool.GetManager<AfaAfaBuchungManager>();
                Vallalia.Rechnungswesen.AfaBuchung abscheibungshb;
                foreach (AfaWirtschaftsgut wgBuchHb in kSolmeRex.Konto.Wirtschaftsgueter)
                {
                    if (wgBuchHb.KostenstelleId == kSolmeRex.Solmerex.Id)
                    {
                        // Looks for the commercial year depreciation dated at the period end, date
                        // part only. When none exists, a dummy year record at that date is taken
                        // and its origin set to Handelsbilanz.
                        abscheibungshb = wgBuchHb.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende.Date, Buchungsarten.Handelsbilanz);
                        if (abscheibungshb == null)
                        {
                            abscheibungshb = wgBuchHb.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende.Date);
                            if (abscheibungshb != null)
                                abscheibungshb.Buchungsherkunft = Buchungsarten.Handelsbilanz;
                        }
                        // Records with Abschreibungsart OhneAfa are left unlinked and unsaved.
                        if (abscheibungshb != null && abscheibungshb.Abschreibungsart != ArtenAfa.OhneAfa)
                        {
                            abscheibungshb.Erfassungsnummer = (int)buchungbilanz.Nummer;
                            abscheibungshb.BilanzBuchung = buchungbilanz;
                            afaManager.UpdateExisting(abscheibungshb);
                        }
                    }
                }
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                AfaAfaBuchungEstManager afaManagerEst = pool.GetManager<AfaAfaBuchungEstManager>();
                Vallalia.Rechnungswesen.AfaBuchungEStG afaSb;
                foreach (var wgBuchSb in kSolmeRex.Konto.Wirtschaftsgueter)
                {
                    if (wgBuchSb.KostenstelleId == kSolmeRex.Solmerex.Id)
                    {
                        // ahkminderung takes precedence over sonderAfa. Only Icl36Bestand
                        // reductions dated within the period, both ends inclusive, are linked, and
                        // continue skips the depreciation lookup for this asset.
                        if (ahkminderung)
                        {
                            foreach (var it in wgBuchSb.AHKMinderungenIAB)
                            {
                                if (it.Buchungsdatum >= zr.Beginn && it.Buchungsdatum <= zr.Ende
                                    && it.AfaBuchungsart == AfaWgBuchungsart.Icl36Bestand)
                                {
                                    it.Erfassungsnummer = (int)buchungbilanz.Nummer;
                                    it.Buchungsherkunft = Buchungsarten.Steuerbilanz;
                                    it.BilanzBuchung = buchungbilanz;
                                    afaManagerEst.UpdateExisting(it);
                                }
                            }
                            continue;
                        }
                        // Special depreciation at the period end is linked directly, with no dummy
                        // fallback and no OhneAfa check, and its origin is set to Steuerbilanz.
                        if (sonderAfa)
                        {
                            afaSb = wgBuchSb.BuchungSbCollection.FindSonderAbschreibung(zr.Ende.Date);
                            if (afaSb != null)
                            {
                                afaSb.Erfassungsnummer = (int)buchungbilanz.Nummer;
                                afaSb.Buchungsherkunft = Buchungsarten.Steuerbilanz;
                                afaSb.BilanzBuchung = buchungbilanz;
                                afaManagerEst.UpdateExisting(afaSb);
                            }
                        }
                        else
                        {
                            // Ordinary tax year depreciation, falling back to a dummy record whose
                            // origin becomes Steuerbilanz, as on the commercial side.
                            afaSb = wgBuchSb.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende.Date,
                                Buchungsarten.Steuerbilanz);
                            if (afaSb == null)
                            {
                                afaSb = wgBuchSb.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende.Date);
                                if (afaSb != null)
                                    afaSb.Buchungsherkunft = Buchungsarten.Steuerbilanz;
                            }
                            if (afaSb != null && afaSb.Abschreibungsart != ArtenAfa.OhneAfa)
                            {
                                afaSb.Erfassungsnummer = (int)buchungbilanz.Nummer;
                                afaSb.BilanzBuchung = buchungbilanz;
                                afaManagerEst.UpdateExisting(afaSb);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same linking as SetSolmerexBuchungBilanz, but for assets without a cost center (id zero or
        /// below). Here records are only written when they report Changed, which avoids needless
        /// updates when the link is already in place.
        /// </summary>
        private static void SetBuchungBilanz(ManagerPool pool, BetrachtungBilanz betrachtung, BuchungBilanzBase buchungbilanz, 
            AfaZeitraum zr, AfaWgKonto k, bool sonderAfa, bool ahkminderung = false)
        {
            // k is the account itself here. The Handelsbilanz branch uses the same lookup as
            // above: the year record at zr.Ende.Date first, then the dummy record.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                AfaAfaBuchungManager afaManager = pool.GetManager<AfaAfaBuchungManager>();
                Vallalia.Rechnungswesen.AfaBuchung abscheibungshb;
                foreach (var wgBuchHb in k.Wirtschaftsgueter)
                {
                    if (wgBuchHb.KostenstelleId <= 0)
                    {
                        abscheibungshb = wgBuchHb.BuchungHbCollection.FindJahresAbschreibungsbuchung(zr.Ende.Date, Buchungsarten.Handelsbilanz);
                        if (abscheibungshb == null)
                        {
                            abscheibungshb = wgBuchHb.BuchungHbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende.Date);
                            if (abscheibungshb != null)
                                abscheibungshb.Buchungsherkunft = Buchungsarten.Handelsbilanz;
                        }
                        if (abscheibungshb != null && abscheibungshb.Abschreibungsart != ArtenAfa.OhneAfa)
                        {
                            abscheibungshb.Erfassungsnummer = (int)buchungbilanz.Nummer;
                            abscheibungshb.BilanzBuchung = buchungbilanz;
                            if (abscheibungshb.Changed) afaManager.UpdateExisting(abscheibungshb);
                        }
                    }
                }
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                AfaAfaBuchungEstManager afaManagerEst = pool.GetManager<AfaAfaBuchungEstManager>();
                Vallalia.Rechnungswesen.AfaBuchungEStG afaSb;
                foreach (var wgBuchSb in k.Wirtschaftsgueter)
                {
                    if (wgBuchSb.KostenstelleId <= 0)
                    {
                        // The ahkminderung branch replaces the depreciation lookup for the asset.
                        // Because the parameter defaults to false, callers that omit it go
                        // straight to the sonderAfa choice.
                        if (ahkminderung)
                        {
                            foreach (var it in wgBuchSb.AHKMinderungenIAB)
                            {
                                if (it.Buchungsdatum >= zr.Beginn && it.Buchungsdatum <= zr.Ende
                                    && it.AfaBuchungsart == AfaWgBuchungsart.Icl36Bestand)
                                {
                                    it.Erfassungsnummer = (int)buchungbilanz.Nummer;
                                    it.Buchungsherkunft = Buchungsarten.Steuerbilanz;
                                    it.BilanzBuchung = buchungbilanz;
                                    if (it.Changed) afaManagerEst.UpdateExisting(it);
                                }
                            }
                            continue;
                        }
                        // The condition is inverted compared with SetSolmerexBuchungBilanz, but
                        // the outcome is the same: ordinary year depreciation with dummy fallback
                        // when sonderAfa is false, otherwise special depreciation at the period
                        // end.
                        if (!sonderAfa)
                        {
                            afaSb = wgBuchSb.BuchungSbCollection.FindJahresAbschreibungsbuchung(zr.Ende.Date,
                                    Buchungsarten.Steuerbilanz);
                            if (afaSb == null)
                            {
                                afaSb = wgBuchSb.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende.Date);
                                if (afaSb != null)
                                    afaSb.Buchungsherkunft = Buchungsarten.Steuerbilanz;
                            }
                            if (afaSb != null && afaSb.Abschreibungsart != ArtenAfa.OhneAfa)
                            {
                                afaSb.BilanzBuchung = buchungbilanz;
                                afaSb.Erfassungsnummer = (int)buchungbilanz.Nummer;
                                if (afaSb.Changed) afaManagerEst.UpdateExisting(afaSb);
                            }
                        }
                        else
                        {
                            // Special depreciation has no dummy fallback and no OhneAfa check; its
                            // origin is set to Steuerbilanz along with the link.
                            afaSb = wgBuchSb.BuchungSbCollection.FindSonderAbschreibung(zr.Ende.Date);
                            if (afaSb != null)
                            {
                                afaSb.Erfassungsnummer = (int)buchungbilanz.Nummer;
                                afaSb.Buchungsherkunft = Buchungsarten.Steuerbilanz;
                                afaSb.BilanzBuchung = buchungbilanz;
                                if (afaSb.Changed) afaManagerEst.UpdateExisting(afaSb);
                            }
                        }
                    }
                }
            }
        }
    }
}
