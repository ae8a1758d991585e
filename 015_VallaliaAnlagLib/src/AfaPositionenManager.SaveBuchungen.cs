/*
 * Writes one asset (Wirtschaftsgut) and the data attached to it back through the pool's managers,
 * and reports whether a write counted as a booking change. SaveWirtschaftsgut drives the flow. It
 * inserts, updates or deletes the asset record and books IAB and takeover effects through
 * AfaCalculator. It then calls SaveBuchungenHb before SaveBuchungenSb, followed by the additional
 * AHK reductions, change records, subsidies, interest and documents. The Hb and Sb methods share
 * one pattern: each walks its booking list, starts the walk again when an
 * InvalidOperationException is caught, and chooses per booking between a plain manager write and a
 * booking through AfaCalculator. Changed flags on the asset, its bookings and its collections
 * steer these choices, and several are reset here once handled.
 */
namespace Vallalia.Anlag.Lib
{
    using Vallalia.Common;
    using Vallalia.Kanzlei;
    using Vallalia.Kanzlei.Lib;
    using Vallalia.Rechnungswesen;
    using System;

    public partial class AfaPositionenManager : WgPositionManager
    {
        /// <summary>
        /// The result turns true when a write here or in the Hb/Sb booking saves counts as a
        /// booking change: inserting a non-takeover asset, the initial bookings of an Altbestand
        /// asset, a depreciation booking, or a non-disposal write in the booking lists. The asset
        /// block runs only for a changed or new asset. The IAB entry loop, booking lists,
        /// reductions, change records, subsidies, interest and documents are visited on every call,
        /// each gated by its own flags. SetProgress is called directly only once, for takeover
        /// assets. Otherwise both callbacks are passed on to the called save methods.
        /// </summary>
        private bool SaveWirtschaftsgut(AfaWgPositionCollection positionen, AfaWgKonto k, AfaWirtschaftsgut wg, ProgressChangedDelegate SetProgress, CancelDelegate CancellationPending)
        {
            // Collects the result; once set to true it is never reset within the call.
            bool buchungGeaendert = false;
            // Used both in the asset block for whole IAB collections and in the later per-entry
            // IAB loop.
            AfaAfaWirtschaftsgutIabManager manager = this.GetManager<AfaAfaWirtschaftsgutIabManager>();
            // Id zero marks an asset that was never stored, so a new asset is saved even when its
            // Changed flag is off.
            if (wg.Changed || (wg.Id == 0L))
            {
                // A deleted asset goes to DeleteWirtschaftsgut, and none of the insert or update
                // steps below run for it; the IAB loop, booking lists and other saves further down
                // still run afterwards.
                if (wg.Geloescht)
                {
                    this.DeleteWirtschaftsgut(k, wg, SetProgress, CancellationPending);
                }
                else
                {
                    // Building, land and vehicle data are saved before the asset record itself is
                    // inserted or updated.
                    this.SaveGebaeudeDaten(wg, SetProgress, CancellationPending);
                    this.SaveGrundstuecksDaten(wg, SetProgress, CancellationPending);
                    this.SaveKfzDaten(wg, SetProgress, CancellationPending);
                    WgKontoManager manager2 = this.GetManager<WgKontoManager>();
                    WirtschaftsgutManager manager3 = this.GetManager<WirtschaftsgutManager>();
                    // New asset: insert it, link it to the account and create its first bookings.
                    // Existing asset: book IAB changes around the record update.
                    if (wg.Id == 0L)
                    {
                        // A takeover asset is stored only when it carries a commercial or tax
                        // takeover booking or an IAB. Otherwise it keeps Id zero, which keeps the
                        // outer check true, so a later call tries again. Inserting a takeover
                        // asset does not set buchungGeaendert.
                        if (wg is UebernahmeAfaWirtschaftsgut)
                        {
                            if (((wg.UebernahmeBuchungHb != null) || (wg.UebernahmeBuchungSb != null)) || wg.IAB)
                            {
                                manager3.InsertNew(wg);
                                SetProgress(wg.Nummer.ToString(), -3);
                            }
                        }
                        else
                        {
                            // Any other new asset is always inserted and always counts as a
                            // booking change.
                            manager3.InsertNew(wg);
                            buchungGeaendert = true;
                        }
                        // Id was zero when the branch was entered, so this holds only when the
                        // InsertNew call above assigned an Id. A takeover asset that was not
                        // inserted skips the whole block.
                        if (wg.Id > 0L)
                        {
                            // For an IAB added together with the new asset, a non-IsWgXiab asset
                            // removes the separate record at IABId, while an IsWgXiab asset saves
                            // its IabXwgCollection instead.
                            if (wg.IabAdded)
                            {
                                if (!wg.IsWgXiab)
                                {
                                    manager3.RemoveExisting(wg.IABId);
                                }
                                else
                                {
                                    manager.SaveWirtschaftsgutIab(wg.IabXwgCollection, SetProgress, CancellationPending);
                                }
                            }
                            // Links the asset to account k for the full DateTime range, from
                            // MinValue to MaxValue.
                            manager2.AddWgListe(DateTime.MinValue, DateTime.MaxValue, k.Id, wg.Id);
                            // Only one of three paths runs. An Altbestand asset writes its initial
                            // entries directly. Otherwise depreciation is booked from the current
                            // fibu booking, or, failing that, from the takeover bookings.
                            if (wg.Altbestand)
                            {
                                // Each initial entry is inserted only when it is of type
                                // Erstzugang and not yet stored (Id zero), so a repeated save does
                                // not insert it twice.
                                if (((wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang) && (wg.AnschaffungsbuchungHb.Id == 0L)))
                                {
                                    this.GetManager<AfaBuchungManager>().InsertNew(wg.AnschaffungsbuchungHb);
                                    buchungGeaendert = true;
                                }
                                if (((wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang) && (wg.AnschaffungsbuchungSb.Id == 0L)))
                                {
                                    this.GetManager<AfaBuchungEStGManager>().InsertNew(wg.AnschaffungsbuchungSb);
                                    buchungGeaendert = true;
                                }
                            }
                            else if (((wg.AktuelleFibuBuchung != null) && !wg.AktuelleFibuBuchung.IsIAB) && (!wg.AktuelleFibuBuchung.IsPoolParentWg && !wg.AktuelleFibuBuchung.IsTempAusUebernahme))
                            {
                                // The fibu booking is used only when it is not an IAB, pool parent
                                // or temporary takeover booking. This call uses the Connection and
                                // Laufwerk overload rather than the Pool overload used elsewhere
                                // in this method.
                                AfaCalculator.BuchenAbschreibung(this.Connection, this.Laufwerk, wg.StammMandant, positionen, wg, wg.AktuelleFibuBuchung);
                                buchungGeaendert = true;
                            }
                            else if (((wg.UebernahmeBuchungHb != null) && !wg.UebernahmeBuchungHb.IsIAB) || ((wg.UebernahmeBuchungSb != null) && !wg.UebernahmeBuchungSb.IsIAB))
                            {
                                // Reached only when no usable fibu booking exists and a takeover
                                // booking is not an IAB; unlike the other paths this does not set
                                // buchungGeaendert.
                                AfaCalculator.BuchenUebernahme(this.Pool, wg);
                            }
                        }
                    }
                    else
                    {
                        // For an existing asset, IAB removal is handled before UpdateExisting
                        // writes the record, and IAB addition after it.
                        if (wg.IabRemoved)
                        {
                            if (wg.IABId > 0L)
                            {
                                // The separate IAB record is undeleted and the link cleared, so
                                // IABId reads zero afterwards.
                                manager3.Undelete(wg.IABId);
                                wg.IABId = 0L;
                            }
                            // For an IsWgXiab asset, the removal is offset by a tax balance
                            // special depreciation correction. Its amount is the sum of reductions
                            // in the current AfA period. The IAB collection is saved after the
                            // booking.
                            if (wg.IsWgXiab)
                            {
                                AfaAccessFibuBuchung buchung = new AfaAccessFibuBuchung
                                {
                                    AfaWgBuchungsart = AfaWgBuchungsart.Sonderabschreibung,
                                    IsKorrektur = true,
                                    BuchungHbSb = BetrachtungBilanz.Steuerbilanz
                                };
                                // Checks both acquisition bookings, skipping a null one. If the HB
                                // or SB booking is an AHK increase or an initial entry, the
                                // correction is dated at the start of the current AfA period.
                                // Otherwise it is dated at the acquisition date.
                                if (((wg.AnschaffungsbuchungHb != null) && ((wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AHK_Erhoehung) || (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang))) || ((wg.AnschaffungsbuchungSb != null) && ((wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AHK_Erhoehung) || (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)))) // Sonderabschr. auf AHK-Erhöhung / Altbestand buchen
                                {
                                    buchung.Datum = wg.StammMandant.AktuellerAfaZeitraum.Beginn;
                                }
                                else
                                {
                                    buchung.Datum = wg.Anschaffungsdatum;
                                }
                                // The amount is set before BuchenAbschreibung is called, so
                                // that call sees the booking with this sum.
                                buchung.Betrag = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(wg.StammMandant.AktuellerAfaZeitraum.Beginn, wg.StammMandant.AktuellerAfaZeitraum.Ende);
                                // Booked through the Pool overload before SaveWirtschaftsgutIab
                                // stores the collection the amount was summed from.
                                AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung);
                                manager.SaveWirtschaftsgutIab(wg.IabXwgCollection, SetProgress, CancellationPending);
                            }
                        }
                        // When the asset number changed, the stored data of the AccessMandant
                        // under the pool's Laufwerk is renumbered from WgNummerOld to Nummer
                        // before the record update. Assets without an AccessMandant skip this.
                        if ((wg.AccessMandant != null) && wg.WgNummerChanged)
                        {
                            AccessDataManager.UpdateWgNummer(this.Pool.Laufwerk, wg.AccessMandant, wg.WgNummerOld, wg.Nummer, SetProgress, CancellationPending);
                        }
                        manager3.UpdateExisting(wg);
                        // An IAB added to an existing asset books a tax balance special
                        // depreciation that, unlike the removal case, is not marked IsKorrektur.
                        // Example: a non-IsWgXiab asset with IABBetrag 5,000 books 5,000 and
                        // removes its IAB record. An IsWgXiab asset books the sum of reductions in
                        // the current AfA period instead.
                        if (wg.IabAdded)
                        {
                            AfaAccessFibuBuchung buchung2 = new AfaAccessFibuBuchung
                            {
                                AfaWgBuchungsart = AfaWgBuchungsart.Sonderabschreibung
                            };
                            if (!wg.IsWgXiab)
                            {
                                manager3.RemoveExisting(wg.IABId);
                                buchung2.Betrag = wg.IABBetrag;
                            }
                            else
                            {
                                buchung2.Betrag = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(wg.StammMandant.AktuellerAfaZeitraum.Beginn, wg.StammMandant.AktuellerAfaZeitraum.Ende);
                            }
                            // Same date rule as for the removal: period start when either
                            // acquisition booking is an AHK increase or initial entry, otherwise
                            // the acquisition date.
                            if (((wg.AnschaffungsbuchungHb != null) && ((wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AHK_Erhoehung) || (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang))) || ((wg.AnschaffungsbuchungSb != null) && ((wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AHK_Erhoehung) || (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)))) // Sonderabschr. auf AHK-Erhöhung / Altbestand buchen
                            {
                                buchung2.Datum = wg.StammMandant.AktuellerAfaZeitraum.Beginn;
                            }
                            else
                            {
                                buchung2.Datum = wg.Anschaffungsdatum;
                            }
                            buchung2.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                            AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung2);
                        }
                        // BuchenUebernahme runs on every saved change of an existing asset whose
                        // takeover bookings are not IAB, and it does not set buchungGeaendert.
                        if (((wg.UebernahmeBuchungHb != null) && !wg.UebernahmeBuchungHb.IsIAB) || ((wg.UebernahmeBuchungSb != null) && !wg.UebernahmeBuchungSb.IsIAB))
                        {
                            AfaCalculator.BuchenUebernahme(this.Pool, wg);
                        }
                    }
                }
                // Cleared after the delete, insert or update path, so the next call skips this
                // block. The exceptions are an asset that changes again and a takeover asset still
                // at Id zero.
                wg.Changed = false;
            }
            // Per-entry IAB save for IsWgXiab assets; it runs on every call whether or not the
            // asset itself changed, and only entries flagged Changed are written.
            if (wg.IsWgXiab)
            {
                foreach (AfaAfaWirtschaftsgutAfaIab iab in wg.IabXwgCollection)
                {
                    if (iab.Changed)
                    {
                        // The correction check below runs only when SaveWirtschaftsgutIab reports
                        // true for this entry.
                        if (manager.SaveWirtschaftsgutIab(iab, SetProgress, CancellationPending))
                        {
                            // Looks for the tax balance special depreciation booking inside the
                            // current AfA period; without one, no correction is booked.
                            AfaBuchungEStG buchung = wg.FindBuchungSb(wg.StammMandant.AktuellerAfaZeitraum.Beginn, wg.StammMandant.AktuellerAfaZeitraum.Ende, AfaWgBuchungsart.Sonderabschreibung);
                            if (buchung != null)
                            {
                                decimal minderungssbetrag = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(wg.StammMandant.AktuellerAfaZeitraum.Beginn, wg.StammMandant.AktuellerAfaZeitraum.Ende);
                                // A correction is booked only when the stored booking's
                                // AHKAbzugsbetrag differs from the current sum of reductions.
                                // Example: the booking holds 1,000 and the entries now sum to
                                // 1,500, so a correction is booked. It reuses the booking's
                                // BilanzBuchungId and Buchungsdatum and sets no Betrag. Equal
                                // values book nothing.
                                if (buchung.AHKAbzugsbetrag != minderungssbetrag)
                                {
                                    AfaAccessFibuBuchung buchung2 = new AfaAccessFibuBuchung
                                    {
                                        AfaWgBuchungsart = AfaWgBuchungsart.Sonderabschreibung,
                                        IsKorrektur = true,
                                        BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                                        BuchungsId = buchung.BilanzBuchungId,
                                        Datum = buchung.Buchungsdatum
                                    };
                                    // Booked through the Pool overload; this correction leaves
                                    // buchungGeaendert as it is.
                                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung2);
                                }
                            }
                        }
                    }
                }
            }
            // A moved depreciation start reads the client's export method (direct or imputed) for a
            // month without AfA booking. A client without the stored values gets them unset, so the
            // direct method stays, as the readers start with it.
            foreach (var typ in new[] { AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt, AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk })
                if (wg.BeginnAbschreibungAfaChanged && wg.StammMandant.WerteSpeicherCollection.GetWertByType(typ) == null)
                    wg.StammMandant.WerteSpeicherCollection.AddAfaWerteSpeicher(new AfaWerteSpeicher { Mandant = wg.StammMandant, WertTyp = (short)typ });
            // HB bookings are saved before SB bookings. Both calls run even when the first reports
            // a change, and either one turns the result true.
            if (this.SaveBuchungenHb(positionen, k, wg))
            {
                buchungGeaendert = true;
            }
            if (this.SaveBuchungenSb(positionen, k, wg))
            {
                buchungGeaendert = true;
            }
            // Additional AHK reductions are saved per side only when that side's acquisition
            // booking exists and is an initial entry (Erstzugang).
            if (((wg.AnschaffungsbuchungHb != null) && (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)))
            {
                this.SaveZusaetzlicheAhkMinderungenHb(wg);
            }
            if (((wg.AnschaffungsbuchungSb != null) && (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)))
            {
                this.SaveZusaetzlicheAhkMinderungenSb(wg);
            }
            // Runs after both booking lists, so bookings it detaches from deleted change records
            // have already passed through SaveBuchungenHb and SaveBuchungenSb.
            this.SaveWgChanges(wg);
            this.SaveFoerdermittel(wg, SetProgress, CancellationPending);
            this.SaveWgFremdkapitalzinsen(wg, SetProgress, CancellationPending);
            // Documents are written only when the Dokumente collection is flagged as changed.
            // Every attachment that is an AfaWgDokument then goes to SaveDokument, and other
            // attachment types are skipped.
            if (wg.Dokumente.Changed)
            {
                foreach (IAttachment attachment in wg.Dokumente)
                {
                    AfaWgDokument document = attachment as AfaWgDokument;
                    if (document != null)
                    {
                        this.SaveDokument(wg, document, SetProgress, CancellationPending);
                    }
                }
            }
            return buchungGeaendert;
        }

        /// <summary>
        /// Writes the asset's change records: changed ones are inserted when new and updated
        /// otherwise. Deleted stored ones are removed after the HB and SB bookings pointing at them
        /// have been detached. A null ChangesCollection, or records without Changed, write nothing.
        /// </summary>
        private void SaveWgChanges(AfaWirtschaftsgut wg)
        {
            if (wg.ChangesCollection != null)
            {
                AfaWirtschaftsgutChangesManager manager = this.GetManager<AfaWirtschaftsgutChangesManager>();
                AfaBuchungManager manager2 = this.GetManager<AfaBuchungManager>();
                AfaBuchungEStGManager manager3 = this.GetManager<AfaBuchungEStGManager>();
                foreach (AfaWirtschaftsgutChanges changes in wg.ChangesCollection)
                {
                    if (changes.Changed)
                    {
                        if (!changes.Geloescht)
                        {
                            if (changes.Id == 0L)
                            {
                                manager.InsertNew(changes);
                            }
                            else
                            {
                                manager.UpdateExisting(changes);
                            }
                        }
                        else if (changes.Geloescht && (changes.Id > 0L))
                        {
                            // Both the object reference and WirtschaftsgutChangeId are cleared
                            // before RemoveExisting, so the bookings are updated while the record
                            // still exists. A booking is written only if it reports Changed after
                            // the reset.
                            foreach (AfaBuchung buchung in wg.BuchungHbCollection.GetBuchungenMitWgChangesId(changes.Id))
                            {
                                buchung.WirtschaftsgutChange = null;
                                buchung.WirtschaftsgutChangeId = 0L;
                                if (buchung.Changed)
                                {
                                    manager2.UpdateExisting(buchung);
                                }
                            }
                            foreach (AfaBuchungEStG estg in wg.BuchungSbCollection.GetBuchungenMitWgChangesId(changes.Id))
                            {
                                estg.WirtschaftsgutChange = null;
                                estg.WirtschaftsgutChangeId = 0L;
                                if (estg.Changed)
                                {
                                    manager3.UpdateExisting(estg);
                                }
                            }
                            // Only deleted records with an Id reach this; a deleted record with Id
                            // zero was never stored and is simply skipped.
                            manager.RemoveExisting(changes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the tax balance bookings of the asset and returns whether a non-disposal booking
        /// was removed, inserted or booked. It first handles a moved depreciation start and a
        /// changed Erinnerungswert. It then walks BuchungenSb and finally books reversals of IAB
        /// reductions when the asset's IAB was removed.
        /// </summary>
        private bool SaveBuchungenSb(AfaWgPositionCollection positionen, AfaWgKonto k, AfaWirtschaftsgut wg)
        {
            if (wg.BeginnAbschreibungAfaChanged)
            {
                // With the fibu mask active in the current fiscal year,
                // AfaBuchungBilanzFibuManager handles the moved start. Without a current fiscal
                // year, or with the mask off, HandleBeginnAfaChanged runs for the tax balance.
                if ((wg.StammMandant.AktuellesWirtschaftsjahr != null) && wg.StammMandant.AktuellesWirtschaftsjahr.FibuMaskeAktiv)
                {
                    this.Pool.GetManager<AfaBuchungBilanzFibuManager>().HandleAbgeschriebenesWgBeginnAfaChangedSb(positionen, wg, k);
                }
                else
                {
                    this.HandleBeginnAfaChanged(positionen, wg, k, BetrachtungBilanz.Steuerbilanz);
                }
            }
            // Holds the Id of the last updated Erstzugang booking. It is declared outside the
            // retry loop, so a restarted pass skips that booking. While it is still zero, bookings
            // with Id zero are skipped in the Erstzugang path.
            long buchungId = 0L;
            bool buchungGeaendert = false;
            if (wg.ErinnerungsWertHbChanged || wg.ErinnerungsWertSbChanged)
            {
                this.HandleErinnerungwertChanged(positionen, wg, k);
            }
            // Without a BuchungenSb list, neither the bookings nor the IAB reversals below are
            // processed, and the result stays false.
            if (wg.BuchungenSb != null)
            {
                bool durchlaufFertig = false;
                // Passes repeat until a foreach over BuchungenSb completes. An
                // InvalidOperationException, which standard .NET enumerators raise when their
                // collection changes during the loop, is swallowed and starts a new pass from the
                // first booking. The same applies to one raised by the calls inside.
                // buchungGeaendert and buchungId keep what earlier passes set.
                while (!durchlaufFertig)
                {
                    try
                    {
                        foreach (AfaBuchungEStG estg in wg.BuchungenSb)
                        {
                            AfaBuchungEStGManager manager = this.GetManager<AfaBuchungEStGManager>();
                            // A deleted booking is removed without checking its Id, unlike on the
                            // HB side. It counts as a change unless it is a disposal (Abgang) or
                            // an AHK reduction on sale.
                            if (estg.Geloescht)
                            {
                                manager.RemoveExisting(estg);
                                if ((estg.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (estg.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung))
                                {
                                    buchungGeaendert = true;
                                }
                            }
                            // A changed booking takes one of three paths. After a manual change of
                            // cumulated depreciation it is written as it is. When the SB
                            // acquisition booking is an Erstzugang, it is updated with an
                            // Altbestand correction. Otherwise it is written directly or booked
                            // from the current fibu booking.
                            if (estg.Changed && !estg.Geloescht)
                            {
                                // In manual mode each changed booking is updated and its Changed
                                // cleared, and none of them counts as a change.
                                if (wg.BuchungSbCollection.AfaKumManualChanged)
                                {
                                    manager.UpdateExisting(estg);
                                    estg.Changed = false;
                                }
                                else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)
                                {
                                    // This path has no insert. A booking that passes the Id check
                                    // is updated, its Changed flag is cleared, and
                                    // HandleAltbestandDatenSbChanged runs, which books at most one
                                    // correction per call.
                                    if (estg.Id != buchungId)
                                    {
                                        if (estg.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)
                                        {
                                            buchungId = estg.Id;
                                        }
                                        manager.UpdateExisting(estg);
                                        this.HandleAltbestandDatenSbChanged(positionen, k, wg);
                                        estg.Changed = false;
                                    }
                                }
                                else
                                {
                                    // Stored bookings (BilanzBuchungId set) without an
                                    // Erfassungsnummer, of type Abgang,
                                    // AhkMinderungBeiVeraeusserung, Aufloesung or DefGWG_SAfa, are
                                    // written directly and not counted. The next branch does the
                                    // same for a DefGWG_SAfa booking not yet linked to a balance
                                    // booking.
                                    if (((estg.BilanzBuchungId > 0L) && (estg.Erfassungsnummer == 0)) && (((estg.AfaBuchungsart == AfaWgBuchungsart.Abgang) || (estg.AfaBuchungsart == AfaWgBuchungsart.AhkMinderungBeiVeraeusserung)) || ((estg.AfaBuchungsart == AfaWgBuchungsart.Aufloesung) || (estg.AfaBuchungsart == AfaWgBuchungsart.DefGWG_SAfa))))
                                    {
                                        manager.UpdateExisting(estg);
                                    }
                                    else if (((estg.BilanzBuchungId == 0L) && (estg.Erfassungsnummer == 0)) && (estg.AfaBuchungsart == AfaWgBuchungsart.DefGWG_SAfa))
                                    {
                                        manager.UpdateExisting(estg);
                                    }
                                    else if (wg.AktuelleFibuBuchung != null)
                                    {
                                        // Only a current fibu booking for the HandelsSteueBilanz
                                        // or Steuerbilanz view is used here; a fibu booking for
                                        // the commercial balance alone leaves the SB booking
                                        // unwritten.
                                        if ((wg.AktuelleFibuBuchung.BuchungHbSb == BetrachtungBilanz.HandelsSteueBilanz) || (wg.AktuelleFibuBuchung.BuchungHbSb == BetrachtungBilanz.Steuerbilanz))
                                        {
                                            // For a pool parent asset the booking is inserted as
                                            // it is, and it counts as a change unless it is of a
                                            // disposal type.
                                            if (wg.AktuelleFibuBuchung.IsPoolParentWg)
                                            {
                                                manager.InsertNew(estg);
                                                if ((estg.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (estg.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung))
                                                {
                                                    buchungGeaendert = true;
                                                }
                                            }
                                            else if (((estg.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (estg.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung)) || (wg.AktuelleFibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.AfA))
                                            {
                                                // A disposal booking goes through AfaCalculator only
                                                // when the fibu booking is not a plain AfA booking.
                                                // Nothing is booked for a child whose pool parent
                                                // uses GwgPoolBerechnungsMethode.Methode2. Example:
                                                // an Abgang booking whose fibu booking is of type
                                                // AfA is left unwritten.
                                                if (!wg.HasParent || (wg.AfaParentWg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2))
                                                {
                                                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, wg.AktuelleFibuBuchung);
                                                    // A booking made from a correction fibu booking
                                                    // (IsKorrektur), or for a disposal, does not count
                                                    // as a change.
                                                    if (!wg.AktuelleFibuBuchung.IsKorrektur && ((estg.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (estg.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung)))
                                                    {
                                                        buchungGeaendert = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Reached only when the foreach finished without an exception, which ends
                        // the retry loop.
                        durchlaufFertig = true;
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                // The manual flag is reset only after a full pass, so every changed booking in
                // that pass took the manual path.
                if (wg.BuchungSbCollection.AfaKumManualChanged)
                {
                    wg.BuchungSbCollection.AfaKumManualChanged = false;
                }
                // Reversals of the reductions booked for the IAB; they are booked through
                // AfaCalculator and do not change the result.
                if (wg.IabRemoved)
                {
                    // After an IAB removal, each AHK reduction booked for the IAB is reversed by a
                    // tax balance special depreciation correction. With several IAB entries this
                    // is repeated for every deleted entry, and the list is cleared in between,
                    // so earlier reductions are not posted again for each further deleted entry.
                    if (wg.IsWgXiab && (wg.IabXwgCollection.Count > 1))
                    {
                        System.Collections.Generic.List<AfaBuchungEStG> list = new System.Collections.Generic.List<AfaBuchungEStG>();
                        AfaBuchungEStGManager manager2 = this.GetManager<AfaBuchungEStGManager>();
                        foreach (AfaAfaWirtschaftsgutAfaIab iab in wg.IabXwgCollection)
                        {
                            if (iab.Geloescht)
                            {
                                list.Clear();
                                // The reductions are copied before booking, so the loop below runs
                                // over a fixed list even if booking changes the asset's own
                                // collection.
                                foreach (AfaBuchungEStG estg2 in wg.AHKMinderungenIAB)
                                {
                                    list.Add(estg2);
                                }
                                for (int i = 0; i < list.Count; i++)
                                {
                                    AfaBuchungEStG estg3 = list[i];
                                    // Each reversal reuses the reduction's BilanzBuchungId, period
                                    // number, Erfassungsnummer, origin and date. It is marked
                                    // IsKorrektur for the tax balance and carries no amount.
                                    AfaAccessFibuBuchung buchung = new AfaAccessFibuBuchung
                                    {
                                        BuchungsId = estg3.BilanzBuchungId,
                                        AfaWgBuchungsart = AfaWgBuchungsart.Sonderabschreibung,
                                        ZrNr = (uint)estg3.ZeitraumNummer,
                                        IsKorrektur = true,
                                        IsEinkommensteuer = false,
                                        Erfassungsnummer = estg3.Erfassungsnummer,
                                        BuchungsArt = estg3.Buchungsherkunft,
                                        Datum = estg3.Buchungsdatum,
                                        BuchungHbSb = BetrachtungBilanz.Steuerbilanz
                                    };
                                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung);
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a non-IsWgXiab asset, or one with at most one IAB entry, each
                        // reduction is booked once from a copy of AHKMinderungenIAB. These
                        // bookings are flagged InFibuGeloescht instead of IsKorrektur.
                        System.Collections.Generic.List<AfaBuchungEStG> minderungen = new System.Collections.Generic.List<AfaBuchungEStG>();
                        AfaBuchungEStGManager manager3 = this.GetManager<AfaBuchungEStGManager>();
                        foreach (AfaBuchungEStG estg4 in wg.AHKMinderungenIAB)
                        {
                            minderungen.Add(estg4);
                        }
                        for (int j = 0; j < minderungen.Count; j++)
                        {
                            AfaBuchungEStG estg5 = minderungen[j];
                            AfaAccessFibuBuchung buchung2 = new AfaAccessFibuBuchung
                            {
                                BuchungsId = estg5.BilanzBuchungId,
                                AfaWgBuchungsart = AfaWgBuchungsart.Sonderabschreibung,
                                ZrNr = (uint)estg5.ZeitraumNummer,
                                InFibuGeloescht = true,
                                IsEinkommensteuer = false,
                                Erfassungsnummer = estg5.Erfassungsnummer,
                                BuchungsArt = estg5.Buchungsherkunft,
                                Datum = estg5.Buchungsdatum,
                                BuchungHbSb = BetrachtungBilanz.Steuerbilanz
                            };
                            AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung2);
                        }
                    }
                }
            }
            return buchungGeaendert;
        }

        /// <summary>
        /// Saves the commercial balance bookings of an asset. Returns the same kind of change flag
        /// as the tax balance save.
        /// </summary>
        private bool SaveBuchungenHb(AfaWgPositionCollection positionen, AfaWgKonto k, AfaWirtschaftsgut wg)
        {
            // Same handling of a moved depreciation start as on the SB side, but for the
            // commercial balance.
            if (wg.BeginnAbschreibungAfaChanged)
            {
                if ((wg.StammMandant.AktuellesWirtschaftsjahr != null) && wg.StammMandant.AktuellesWirtschaftsjahr.FibuMaskeAktiv)
                {
                    this.Pool.GetManager<AfaBuchungBilanzFibuManager>().HandleAbgeschriebenesWgBeginnAfaChangedHb(positionen, wg, k);
                }
                else
                {
                    this.HandleBeginnAfaChanged(positionen, wg, k, BetrachtungBilanz.Handelsbilanz);
                }
            }
            // Works as on the SB side and also gates inserts. A booking with Id zero passes the Id
            // check only after an existing Erstzugang booking has set buchungId to a nonzero
            // value.
            long buchungId = 0L;
            if (wg.ErinnerungsWertHbChanged || wg.ErinnerungsWertSbChanged)
            {
                this.HandleErinnerungwertChanged(positionen, wg, k);
            }
            bool durchlaufFertig = false;
            bool buchungGeaendert = false;
            // The HB side has no IAB reversal step; a null BuchungenHb list skips the loop and
            // returns false.
            if (wg.BuchungenHb != null)
            {
                // Same retry scheme as SaveBuchungenSb: the pass over BuchungenHb restarts after a
                // caught InvalidOperationException until one completes.
                while (!durchlaufFertig)
                {
                    try
                    {
                        foreach (AfaBuchung buchung in wg.BuchungenHb)
                        {
                            AfaBuchungManager manager = this.GetManager<AfaBuchungManager>();
                            // Only stored bookings (Id nonzero) are removed. A deleted booking
                            // that was never stored matches neither this nor the Changed branch,
                            // so nothing is written for it.
                            if (buchung.Geloescht && (buchung.Id != 0L))
                            {
                                manager.RemoveExisting(buchung);
                                if ((buchung.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (buchung.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung))
                                {
                                    buchungGeaendert = true;
                                }
                            }
                            if (buchung.Changed && !buchung.Geloescht)
                            {
                                if (wg.BuchungHbCollection.AfaKumManualChanged)
                                {
                                    manager.UpdateExisting(buchung);
                                    buchung.Changed = false;
                                }
                                else if (wg.AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)
                                {
                                    // New bookings are inserted and counted unless they are of a
                                    // disposal type. Existing ones are updated, trigger the HB
                                    // Altbestand correction and have Changed cleared.
                                    if (buchung.Id != buchungId)
                                    {
                                        if (buchung.Id == 0L)
                                        {
                                            manager.InsertNew(buchung);
                                            if ((buchung.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (buchung.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung))
                                            {
                                                buchungGeaendert = true;
                                            }
                                        }
                                        else
                                        {
                                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Erstzugang)
                                            {
                                                buchungId = buchung.Id;
                                            }
                                            manager.UpdateExisting(buchung);
                                            this.HandleAltbestandDatenHbChanged(positionen, k, wg);
                                            buchung.Changed = false;
                                        }
                                    }
                                }
                                else
                                {
                                    // Direct update for stored bookings without an
                                    // Erfassungsnummer, as on the SB side, but only for Abgang,
                                    // AhkMinderungBeiVeraeusserung and Aufloesung; DefGWG_SAfa is
                                    // not among them here.
                                    if (((buchung.BilanzBuchungId > 0L) && (buchung.Erfassungsnummer == 0)) && ((buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang) || (buchung.AfaBuchungsart == AfaWgBuchungsart.AhkMinderungBeiVeraeusserung) || (buchung.AfaBuchungsart == AfaWgBuchungsart.Aufloesung)))
                                    {
                                        manager.UpdateExisting(buchung);
                                    }
                                    else if (wg.AktuelleFibuBuchung != null)
                                    {
                                        // Unlike the SB side, the fibu booking's balance view is
                                        // not checked, and disposal bookings are not filtered by
                                        // the fibu booking's type.
                                        if (wg.AktuelleFibuBuchung.IsPoolParentWg)
                                        {
                                            manager.InsertNew(buchung);
                                            if ((buchung.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (buchung.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung))
                                            {
                                                buchungGeaendert = true;
                                            }
                                        }
                                        else if (!wg.HasParent || (wg.AfaParentWg.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode2))
                                        {
                                            // Skipped for a child whose pool parent uses Methode2;
                                            // a correction fibu booking or a disposal booking does
                                            // not count as a change.
                                            AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, wg.AktuelleFibuBuchung);
                                            if (!wg.AktuelleFibuBuchung.IsKorrektur && ((buchung.AfaBuchungsart != AfaWgBuchungsart.Abgang) && (buchung.AfaBuchungsart != AfaWgBuchungsart.AhkMinderungBeiVeraeusserung)))
                                            {
                                                buchungGeaendert = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        durchlaufFertig = true;
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                // Reset only after a completed pass, as on the SB side.
                if (wg.BuchungHbCollection.AfaKumManualChanged)
                {
                    wg.BuchungHbCollection.AfaKumManualChanged = false;
                }
            }
            return buchungGeaendert;
        }

        /// <summary>
        /// Writes additional AHK reductions tied to an HB booking (BuchungHbId nonzero) that are
        /// new or changed. Deleted stored ones are removed and deleted unsaved ones are dropped
        /// without a write. New ones are inserted and the others updated. Selection uses
        /// BuchungHbId alone, so a reduction carrying an SB booking id as well is also visited by
        /// SaveZusaetzlicheAhkMinderungenSb.
        /// </summary>
        private void SaveZusaetzlicheAhkMinderungenHb(AfaWirtschaftsgut wg)
        {
            if ((wg.ZusaetzlicheAhkMinderungen != null) && (wg.ZusaetzlicheAhkMinderungen.Count != 0))
            {
                AfaAfaBuchungAkhMinderungManager manager = this.GetManager<AfaAfaBuchungAkhMinderungManager>();
                foreach (AfaAfaBuchungAkhMinderung minderung in wg.ZusaetzlicheAhkMinderungen)
                {
                    if ((minderung.BuchungHbId != 0L) && (minderung.Changed || (minderung.Id == 0L)))
                    {
                        if (minderung.Geloescht)
                        {
                            if (minderung.Id != 0L)
                            {
                                manager.RemoveExisting(minderung);
                            }
                        }
                        else if (minderung.Id == 0L)
                        {
                            manager.InsertNew(minderung);
                        }
                        else
                        {
                            manager.UpdateExisting(minderung);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tax balance counterpart of SaveZusaetzlicheAhkMinderungenHb; reductions are selected by
        /// a nonzero BuchungSbId and written with the same delete, insert and update rules.
        /// </summary>
        private void SaveZusaetzlicheAhkMinderungenSb(AfaWirtschaftsgut wg)
        {
            if ((wg.ZusaetzlicheAhkMinderungen != null) && (wg.ZusaetzlicheAhkMinderungen.Count != 0))
            {
                AfaAfaBuchungAkhMinderungManager manager = this.GetManager<AfaAfaBuchungAkhMinderungManager>();
                foreach (AfaAfaBuchungAkhMinderung minderung in wg.ZusaetzlicheAhkMinderungen)
                {
                    if ((minderung.BuchungSbId != 0L) && (minderung.Changed || (minderung.Id == 0L)))
                    {
                        if (minderung.Geloescht)
                        {
                            if (minderung.Id != 0L)
                            {
                                manager.RemoveExisting(minderung);
                            }
                        }
                        else if (minderung.Id == 0L)
                        {
                            manager.InsertNew(minderung);
                        }
                        else
                        {
                            manager.UpdateExisting(minderung);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Books one tax balance correction after the bookings of an Erstzugang asset changed. It
        /// walks BuchungSbCollection in order and stops without booking at the first booking in a
        /// period locked for fibu, balance or AfA. Erstzugang bookings are skipped. The first other
        /// booking is rebuilt as an IsKorrektur booking and booked, then the method returns, so
        /// later bookings get no correction in the same call.
        /// </summary>
        private void HandleAltbestandDatenSbChanged(AfaWgPositionCollection positionen, AfaWgKonto k, AfaWirtschaftsgut wg)
        {
            foreach (AfaBuchungEStG estg in wg.BuchungSbCollection)
            {
                // A date with no matching period gives null and is not treated as locked.
                AfaZeitraum zeitraumByDate = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(estg.Buchungsdatum);
                if ((zeitraumByDate != null) && (zeitraumByDate.SperrKzFibu || zeitraumByDate.SperrKzBilanz || zeitraumByDate.SperrKzAfA))
                {
                    return;
                }
                if (estg.AfaBuchungsart != AfaWgBuchungsart.Erstzugang)
                {
                    AfaAccessFibuBuchung buchung = new AfaAccessFibuBuchung
                    {
                        AfaWgBuchungsart = estg.AfaBuchungsart,
                        Datum = estg.Buchungsdatum,
                        Erfassungsnummer = estg.Erfassungsnummer,
                        BuchungHbSb = BetrachtungBilanz.Steuerbilanz,
                        BuchungsArt = estg.Buchungsherkunft,
                        ErfText = estg.Buchungstext,
                        IsKorrektur = true,
                        AfaGebucht = estg.AfaGebucht,
                        ZrNr = (uint)estg.ZeitraumNummer,
                        Jahresleistung = estg.Jahresleistung
                    };
                    // KontoBetrag comes from the field matching the booking type. Example: a
                    // Vollzugang booking with Zugang 2,400 gives KontoBetrag 2,400. Types not
                    // listed here leave KontoBetrag unset.
                    if ((estg.AfaBuchungsart == AfaWgBuchungsart.Vollzugang) || (estg.AfaBuchungsart == AfaWgBuchungsart.Geldwerte_Mittelzuweisung))
                    {
                        buchung.KontoBetrag = estg.Zugang;
                    }
                    else if (estg.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungenWJ)
                    {
                        buchung.KontoBetrag = estg.ZuschreibungenWj;
                    }
                    else if (estg.AfaBuchungsart == AfaWgBuchungsart.Umbuchung_Sonderabschreibung)
                    {
                        buchung.KontoBetrag = estg.Umbuchung;
                    }
                    else if (estg.AfaBuchungsart == AfaWgBuchungsart.AfaAusserPlan)
                    {
                        buchung.KontoBetrag = estg.AusserPlanAfA;
                    }
                    else if (estg.AfaBuchungsart == AfaWgBuchungsart.DefGWG_SAfa)
                    {
                        buchung.KontoBetrag = estg.SAfaLfd;
                    }
                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung);
                    return;
                }
            }
        }

        /// <summary>
        /// Commercial balance counterpart of HandleAltbestandDatenSbChanged with the same lock
        /// check and single correction. It does not copy AfaGebucht and has no amount rule for
        /// DefGWG_SAfa.
        /// </summary>
        private void HandleAltbestandDatenHbChanged(AfaWgPositionCollection positionen, AfaWgKonto k, AfaWirtschaftsgut wg)
        {
            foreach (AfaBuchung buchung in wg.BuchungHbCollection)
            {
                AfaZeitraum zeitraumByDate = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(buchung.Buchungsdatum);
                if ((zeitraumByDate != null) && (zeitraumByDate.SperrKzFibu || zeitraumByDate.SperrKzBilanz || zeitraumByDate.SperrKzAfA))
                {
                    return;
                }
                if (buchung.AfaBuchungsart != AfaWgBuchungsart.Erstzugang)
                {
                    AfaAccessFibuBuchung buchung2 = new AfaAccessFibuBuchung
                    {
                        AfaWgBuchungsart = buchung.AfaBuchungsart,
                        Datum = buchung.Buchungsdatum,
                        Erfassungsnummer = buchung.Erfassungsnummer,
                        BuchungHbSb = BetrachtungBilanz.Handelsbilanz,
                        BuchungsArt = buchung.Buchungsherkunft,
                        ErfText = buchung.Buchungstext,
                        IsKorrektur = true,
                        ZrNr = (uint)buchung.ZeitraumNummer,
                        Jahresleistung = buchung.Jahresleistung
                    };
                    // Same amount mapping as on the SB side; a DefGWG_SAfa booking, or any type
                    // not listed, leaves KontoBetrag unset.
                    if ((buchung.AfaBuchungsart == AfaWgBuchungsart.Vollzugang) || (buchung.AfaBuchungsart == AfaWgBuchungsart.Geldwerte_Mittelzuweisung))
                    {
                        buchung2.KontoBetrag = buchung.Zugang;
                    }
                    else if (buchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungenWJ)
                    {
                        buchung2.KontoBetrag = buchung.ZuschreibungenWj;
                    }
                    else if (buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung_Sonderabschreibung)
                    {
                        buchung2.KontoBetrag = buchung.Umbuchung;
                    }
                    else if (buchung.AfaBuchungsart == AfaWgBuchungsart.AfaAusserPlan)
                    {
                        buchung2.KontoBetrag = buchung.AusserPlanAfA;
                    }
                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, buchung2);
                    return;
                }
            }
        }
    }
}
