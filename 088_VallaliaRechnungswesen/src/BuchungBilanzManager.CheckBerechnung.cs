/*
 * Validates the accounts and tax keys of a balance posting before its amounts are calculated,
 * returning a BerechnungResults code where None means the check passed. CheckBerechnungKonten
 * resolves the Konto and GKonto and the accounts of the discount and VAT additional amounts, loads
 * their detail data and sets their evaluation date. It then rejects missing or identical accounts
 * and lets CheckBerechnungKontenEbJvz adjust the amount type for EB carry-forward accounts.
 * CheckBerechnungSteuerschluessel then decides which tax key the posting keeps, whether it is
 * replaced by an automatic or tax-block key, and whether tax is computed from the Konto or the
 * GKonto, reporting that through its out parameter. Replaced keys are announced through
 * OnBerechnungInfo, and the static CheckBerechnungSammelkonto loads the business year's chart of
 * accounts before handing off to an instance overload.
 */
using System;
using System.ComponentModel;
using Vallalia.Fibu;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	public partial class BuchungBilanzManager
	{
        /// <summary>
        /// Returns the first failing check, or None. The try/finally sets the Auswertungsdatum of
        /// both main accounts to stichtag on every exit, including the early returns for missing or
        /// identical accounts and any exception thrown by the lookups or loads.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private BerechnungResults CheckBerechnungKonten(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, DateTime stichtag)
        {
            try
            {
                // The ids are saved before the lookup so that an id cleared to 0 for an unresolved
                // account can be detected afterwards when Changed is recomputed.
                long kontoid = bilZusatz.Buchung.KontoId;
                long gkontoid = bilZusatz.Buchung.GKontoId;

                // Changed is captured first and rewritten after both assignments. It ends up true
                // only if it was already true or an id changed; e.g. a KontoId 4711 that
                // CheckBerechnungKonto returns null for becomes 0 and sets Changed.
                bool changed = bilZusatz.Buchung.Changed;
                bilZusatz.Buchung.Konto = CheckBerechnungKonto(kontenplan, bilZusatz.Buchung.MandantId, bilZusatz.Buchung.Konto, bilZusatz.Buchung.KontoId);
                // When CheckBerechnungKonto returns null, the id is cleared so the later checks
                // see 0 rather than an id without an account object.
                if (bilZusatz.Buchung.Konto == null)
                    bilZusatz.Buchung.KontoId = 0;
                bilZusatz.Buchung.GKonto = CheckBerechnungKonto(kontenplan, bilZusatz.Buchung.MandantId, bilZusatz.Buchung.GKonto, bilZusatz.Buchung.GKontoId);
                if (bilZusatz.Buchung.GKonto == null)
                    bilZusatz.Buchung.GKontoId = 0;
                bilZusatz.Buchung.Changed = changed || (kontoid != bilZusatz.Buchung.KontoId || gkontoid != bilZusatz.Buchung.GKontoId);

                // Only postings implementing IBuchung carry ZusatzInfo flags; any other posting
                // skips the missing-account test and goes straight on to the same-account check.
                if (bilZusatz.Buchung is IBuchung buchung)
                {
                    // DontCheckOnSteuerberechnung is a flags value; the bitwise AND tests only the
                    // DontCheckBuchungKonten bit, so other set bits do not suppress this check.
                    if ((buchung.ZusatzInfo.DontCheckOnSteuerberechnung & BuchungDontCheckOnSteuerberechnungTypes.DontCheckBuchungKonten) == 0)
                    {
                        if (bilZusatz.Buchung.KontoId == 0 || bilZusatz.Buchung.GKontoId == 0)
                        {
                            return BerechnungResults.MissingKonten;
                        }
                    }
                }

                // Runs after the missing-account test. When that test is suppressed by the flag
                // and both ids are 0, the ids compare equal here and KontoSameGKonto is returned
                // instead.
                BerechnungResults result = CheckBerechnungKontenSameKonten(bilZusatz);
                if (result != BerechnungResults.None)
                    return result;

                // Loads detail data for each main account that lacks it, picking the Sachkonto or
                // Personenkonto manager by runtime type. A null account matches neither cast and
                // is skipped.
                foreach (Konto konto in new Konto[] { bilZusatz.Buchung.Konto, bilZusatz.Buchung.GKonto })
                {
                    Sachkonto skonto = konto as Sachkonto;
                    if (skonto != null && !skonto.DatenLoaded)
                    {
                        GetManager<SachkontenManager>().LoadSachkontodaten(new Sachkonto[] { skonto });
                        // The date is set right after loading; the finally block sets it again for
                        // both main accounts whatever path the method takes.
                        skonto.Auswertungsdatum = stichtag;
                    }
                    else
                    {
                        Personenkonto pkonto = konto as Personenkonto;
                        if (pkonto != null && !pkonto.DatenLoaded)
                        {
                            GetManager<PersonenkontenManager>().LoadPersonenkontodaten(new Personenkonto[] { pkonto });
                            pkonto.Auswertungsdatum = stichtag;
                        }
                    }
                }

                // Only the SkontoRichtig and ZBetragUst additional amounts get their accounts
                // resolved; entries that are absent or have a KontoId of 0 or less are skipped.
                foreach (BuchungBilZusatzBetraege skontoTyp in new BuchungBilZusatzBetraege[] { BuchungBilZusatzBetraege.SkontoRichtig, BuchungBilZusatzBetraege.ZBetragUst })
                {
                    BuchungBilanzZusatzBetr zb;
                    if ((zb = bilZusatz[skontoTyp]) != null && zb.KontoId > 0)
                    {
                        long kid = zb.KontoId;
                        // The outer changed variable is reused to hold this entry's own flag
                        // across the reassignment of its Konto.
                        changed = zb.Changed;
                        zb.Konto = CheckBerechnungKonto(kontenplan, bilZusatz.Buchung.MandantId, zb.Konto, zb.KontoId);
                        // Unlike the main accounts, an additional-amount account that cannot be
                        // resolved is an error rather than a cleared id, and the remaining amount
                        // type is not examined.
                        if (zb.Konto == null)
                            return BerechnungResults.NoMandSkontoKonto;

                        Sachkonto skonto = zb.Konto as Sachkonto;
                        if (skonto != null)
                        {
                            // Only a Sachkonto is loaded and dated here; a Personenkonto on an
                            // additional amount gets neither.
                            if (!skonto.DatenLoaded)
                                GetManager<SachkontenManager>().LoadSachkontodaten(new Sachkonto[] { skonto });
                            skonto.Auswertungsdatum = stichtag;
                        }
                        zb.Changed = changed || kid != zb.KontoId;
                    }
                }

                // Runs last because it reads the resolved Konto and GKonto objects and may rewrite
                // the posting's BetragTyp.
                result = CheckBerechnungKontenEbJvz(bilZusatz.Buchung);
                if (result != BerechnungResults.None)
                    return result;
                return BerechnungResults.None;
            }
            finally
            {
                { if (bilZusatz.Buchung.Konto is Sachkonto skonto) skonto.Auswertungsdatum = stichtag; else if (bilZusatz.Buchung.Konto is Personenkonto pkonto) pkonto.Auswertungsdatum = stichtag; }
                { if (bilZusatz.Buchung.GKonto is Sachkonto skonto) skonto.Auswertungsdatum = stichtag; else if (bilZusatz.Buchung.GKonto is Personenkonto pkonto) pkonto.Auswertungsdatum = stichtag; }
            }
        }

        /// <summary>
        /// Compares ids only, so two ids that are both 0 also count as the same account. Virtual,
        /// so a subclass can replace the rule.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual BerechnungResults CheckBerechnungKontenSameKonten(BuchungBilanzZusatzBetraege bilZusatz)
        {
            if (bilZusatz.Buchung.KontoId == bilZusatz.Buchung.GKontoId)
            {
                return BerechnungResults.KontoSameGKonto;
            }
            return BerechnungResults.None;
        }

        /// <summary>
        /// Normalizes or rejects the amount type when an EB carry-forward Sachkonto is involved.
        /// Partial postings (BuchungBilanzTeil) always pass unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual BerechnungResults CheckBerechnungKontenEbJvz(BuchungBilanzBase buchung)
        {
            if (buchung is BuchungBilanzTeil)
            {
                return BerechnungResults.None;
            }

            // Soll and UmbuchungJVZ are treated as one pair. Either becomes UmbuchungJVZ when
            // Konto or GKonto is an EB carry-forward account, and Soll otherwise, so an
            // UmbuchungJVZ posting between ordinary accounts is turned back into Soll.
            if (buchung.BetragTyp == BuchungswertKennzeichen.UmbuchungJVZ || buchung.BetragTyp == BuchungswertKennzeichen.Soll)
            {
                Sachkonto skonto = buchung.Konto as Sachkonto;
                Sachkonto sgkonto = buchung.GKonto as Sachkonto;

                if ((skonto != null && skonto.IsEbVortragKonto) || (sgkonto != null && sgkonto.IsEbVortragKonto))
                {
                    buchung.BetragTyp = BuchungswertKennzeichen.UmbuchungJVZ;
                }
                else
                {
                    buchung.BetragTyp = BuchungswertKennzeichen.Soll;
                }
            }
            else if (buchung.BetragTyp == BuchungswertKennzeichen.AbschreibungSozial || buchung.BetragTyp == BuchungswertKennzeichen.Haben)
            {
                // Haben and AbschreibungSozial are not converted; if either account is an EB
                // carry-forward account the posting is rejected with UmbEbJvzKonten.
                Sachkonto skonto = buchung.Konto as Sachkonto;
                Sachkonto sgkonto = buchung.GKonto as Sachkonto;
                if ((skonto != null && skonto.IsEbVortragKonto) || (sgkonto != null && sgkonto.IsEbVortragKonto))
                {
                    return BerechnungResults.UmbEbJvzKonten;
                }
            }

            // Any other amount type, or the Haben pair without EB accounts, passes unchanged.
            return BerechnungResults.None;
        }

        /// <summary>
        /// Decides which tax key the posting uses and from which side tax is computed. The rules
        /// run in a fixed order and the first that applies returns. Along the way the method may
        /// replace buchung.Steuerschluessel, clear SteuerschluesselId and raise OnBerechnungInfo.
        /// stsForType is set to Konto or GKonto here, or by IstSteuerFNF, IstSteuerOldMOSS or
        /// IstSteuerOSS.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual BerechnungResults CheckBerechnungSteuerschluessel(Kontenplan kontenplan, BuchungBilanzBase buchung, Versteuerungsart versteuerungsart, DateTime stichtag, out BerechnungSteuerFor stsForType)
        {
            // Set first so the out parameter has a value on every return path, including the early
            // error returns.
            stsForType = BerechnungSteuerFor.None;
            Konto skonto = buchung.Konto;
            Konto sgkonto = buchung.GKonto;

            // Both checks default to on; only IBuchung postings can switch them off through their
            // ZusatzInfo flags.
            bool checkSteuerschluessel = true;
            bool checkKontoangabe = true;
            if (buchung is IBuchung buch)
            {
                checkSteuerschluessel = (buch.ZusatzInfo.DontCheckOnSteuerberechnung & BuchungDontCheckOnSteuerberechnungTypes.DontCheckSteuerschluessel) == 0;
                checkKontoangabe = (buch.ZusatzInfo.DontCheckOnSteuerberechnung & BuchungDontCheckOnSteuerberechnungTypes.DontCheckBuchungKonten) == 0;
            }
            if (checkKontoangabe)
            {
                // Unlike CheckBerechnungKonten, this tests the account objects rather than the
                // ids.
                if (skonto == null || sgkonto == null)
                {
                    return BerechnungResults.MissingKonten;
                }
            }
            // Both posting types that carry additional amounts expose them here, so their tax keys
            // can be loaded before the main rules run.
            BuchungBilanzZusatzBetraege zb = null;
            if (buchung is BuchungBilanz bb)
                zb = bb.ZusatzBetraege;
            else if (buchung is BuchungBilanzTeil bbt)
                zb = bbt.ZusatzBetraege;
            foreach (BuchungBilZusatzBetraege zBetrag in new BuchungBilZusatzBetraege[] { BuchungBilZusatzBetraege.SkontoRichtig, BuchungBilZusatzBetraege.ZBetragUst })
            {
                var zbTyp = zb[zBetrag];
                if (zbTyp != null)
                {
                    // An id without an object is loaded from the cache. Changed is saved and
                    // restored so that loading alone does not mark the entry as changed.
                    if (zbTyp.SteuerschluesselId > 0 && zbTyp.Steuerschluessel == null)
                    {
                        bool changed = zbTyp.Changed;
                        zbTyp.Steuerschluessel = CacheLoadSteuerschluesselById(zbTyp.SteuerschluesselId);
                        zbTyp.Changed = changed;
                    }
                    if (zbTyp.Steuerschluessel != null && !zbTyp.Steuerschluessel.DatenLoaded)
                    {
                        Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new Steuerschluessel[] { zbTyp.Steuerschluessel });
                    }
                }
            }

            // The posting's own key is loaded the same way, keeping its Changed flag, and its data
            // is loaded so its tax area can be read for stichtag.
            if (buchung.SteuerschluesselId > 0)
            {
                if (buchung.Steuerschluessel == null)
                {
                    bool changed = buchung.Changed;
                    buchung.Steuerschluessel = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);
                    buchung.Changed = changed;
                }
                if (buchung.Steuerschluessel != null && !buchung.Steuerschluessel.DatenLoaded)
                {
                    Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new Steuerschluessel[] { buchung.Steuerschluessel });
                }
                // A posting key whose data for this date and plan is in Steuersperre acts as a tax
                // block and ends the check before any account rules run. When the plan is null, id
                // 0 is used for the lookup.
                ISteuerschluesseldaten steuer = buchung.Steuerschluessel?.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                if (steuer?.Steuerbereich == Steuerbereiche.Steuersperre)
                {
                    return BerechnungResults.None;
                }
            }

            // Only Sachkonto accounts take part in the automatic-key rules; a Personenkonto
            // becomes null in these variables.
            Sachkonto skSkonto = skonto as Sachkonto;
            Sachkonto skGSkonto = sgkonto as Sachkonto;

            // Called only after an automatic key has been chosen. Returns SteuerbereicheDifferent
            // when the key's tax area for this date is Vsteuer_OSS or either account is a
            // Sondermeldung account. It passes when there is no key, key checks are off, or, under
            // Ist taxation, either account is a money account.
            BerechnungResults _checkDiffOSS()
            {
                if (buchung.Steuerschluessel == null)
                    return BerechnungResults.None;
                if (!checkSteuerschluessel)
                    return BerechnungResults.None;
                if (versteuerungsart == Versteuerungsart.Ist)
                {
                    if ((skSkonto != null && skSkonto.Funktion.IsGeldkonto()) || (skGSkonto != null && skGSkonto.Funktion.IsGeldkonto()))
                        return BerechnungResults.None;
                }
                ISteuerschluesseldaten steuer = buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                if (steuer?.Steuerbereich == Steuerbereiche.Vsteuer_OSS || (skSkonto != null && skSkonto.IsSondermeldungKonto) || (skGSkonto != null && skGSkonto.IsSondermeldungKonto))
                {
                    return BerechnungResults.SteuerbereicheDifferent;
                }
                return BerechnungResults.None;
            }

            // With no Sachkonto on either side, no automatic key applies and the posting keeps
            // whatever key it has.
            if (skSkonto == null && skGSkonto == null)
            {
                return BerechnungResults.None;
            }

            if (checkSteuerschluessel)
            {
                // Under versteuerungsart frei, or when either account is an EB carry-forward or
                // Kreditoren-Sammelkonto, the tax-block key valid for this plan and date replaces
                // any other key and the check ends.
                if (versteuerungsart == Versteuerungsart.frei ||
                    ((skSkonto != null && (skSkonto.IsEbVortragKonto || skSkonto.Funktion == Kontenfunktionen.Kreditoren_Sammelkonto)) || (skGSkonto != null && (skGSkonto.IsEbVortragKonto || skGSkonto.Funktion == Kontenfunktionen.Kreditoren_Sammelkonto))))
                {
                    Steuerschluessel steuersperre = Steuerschluessel.FindSteuersperre(GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).Values, kontenplan?.Id ?? 0, stichtag);
                    // If no tax-block key is found, the posting keeps its key. The info message is
                    // raised only when a key had actually been entered.
                    if (steuersperre != null && buchung.SteuerschluesselId != steuersperre.Id)
                    {
                        if (buchung.SteuerschluesselId > 0)
                        {
                            OnBerechnungInfo(new BerechnungInfoEventArgs(buchung, true, "Der eingegebene Steuerschlüssel wird durch eine Steuersperre ersetzt."));
                        }
                        buchung.Steuerschluessel = steuersperre;
                    }
                    return BerechnungResults.None;
                }
            }

            // When both accounts are themselves in Steuersperre, no tax is computed and the
            // posting's key is left alone.
            if (skSkonto != null && skSkonto.CurrentDaten.Steuerbereich == Steuerbereiche.Steuersperre && skGSkonto != null && skGSkonto.CurrentDaten.Steuerbereich == Steuerbereiche.Steuersperre)
            {
                return BerechnungResults.None;
            }

            // FNF and old MOSS cases are decided before any account key; when either returns true
            // it has already set stsForType.
            if (IstSteuerFNF(kontenplan, buchung, versteuerungsart, stichtag, out stsForType))
            {
                return BerechnungResults.None;
            }

            if (IstSteuerOldMOSS(kontenplan, buchung, stichtag, out stsForType))
            {
                return BerechnungResults.None;
            }

            // From here both sides are Sachkonto accounts, and their automatic keys are compared.
            if (skSkonto != null && skGSkonto != null)
            {
                if (checkSteuerschluessel)
                {
                    // Two different automatic keys cannot be combined; e.g. Konto with key 5 and
                    // GKonto with key 9, neither in Steuersperre, gives SteuerschluesselDifferent.
                    // This applies only while key checks are on.
                    if (skSkonto.CurrentDaten.SteuerschluesselId > 0 && skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                    skGSkonto.CurrentDaten.SteuerschluesselId > 0 && skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                    skSkonto.CurrentDaten.SteuerschluesselId != skGSkonto.CurrentDaten.SteuerschluesselId)
                    {
                        return BerechnungResults.SteuerschluesselDifferent;
                    }
                }
                if (skSkonto.CurrentDaten.SteuerschluesselId > 0 && skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                    skGSkonto.CurrentDaten.SteuerschluesselId > 0 && skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                    skSkonto.CurrentDaten.SteuerschluesselId == skGSkonto.CurrentDaten.SteuerschluesselId)
                {
                    // Key 99 serves as the tax block only when its data for this date and plan is
                    // in Steuersperre. Otherwise the posting's key is cleared, because two accounts
                    // with the same automatic key need no entered key.
                    GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).TryGetValue(99, out Steuerschluessel steuerschluessel);
                    if (steuerschluessel == null || steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0)?.Steuerbereich != Steuerbereiche.Steuersperre)
                    {
                        // With the same automatic key on both sides and no block key under 99 for
                        // this date, the entered key is cleared.
                        buchung.SteuerschluesselId = 0;
                    }
                    else
                    {
                        if (checkSteuerschluessel)
                        {
                            if (buchung.SteuerschluesselId > 0 && buchung.SteuerschluesselId != steuerschluessel.Id)
                            {
                                OnBerechnungInfo(new BerechnungInfoEventArgs(buchung, true, "Der eingegebene Steuerschlüssel wird durch eine Steuersperre ersetzt."));
                            }
                            buchung.Steuerschluessel = steuerschluessel;
                        }
                    }
                    return BerechnungResults.None;
                }
            }

            // Collects the automatic key. The GKonto is read second, so if both sides supply one,
            // its key overwrites the Konto's. That can only happen here with key checks off and
            // different keys.
            Steuerschluessel skSteuerschl = null;

            if (skSkonto != null && skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                skSkonto.CurrentDaten.SteuerschluesselId > 0)
            {
                if (skSkonto.CurrentDaten.Steuerschluessel == null)
                {
                    // The key object of the account's current data is loaded on demand before it
                    // is read.
                    GetManager<SachkontenManager>().LoadSachkontodatenSteuerschluessel(new Sachkonto[] { skSkonto });
                }
                skSteuerschl = skSkonto.CurrentDaten.Steuerschluessel;
            }
            // Key data is loaded even when the account is in Steuersperre, so the block test
            // further down can read the key's tax area.
            if (skSkonto != null && skSkonto.CurrentDaten.Steuerschluessel != null && !skSkonto.CurrentDaten.Steuerschluessel.DatenLoaded)
            {
                Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new Steuerschluessel[] { skSkonto.CurrentDaten.Steuerschluessel });
            }

            if (skGSkonto != null && skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                skGSkonto.CurrentDaten.SteuerschluesselId > 0)
            {
                if (skGSkonto.CurrentDaten.Steuerschluessel == null)
                {
                    GetManager<SachkontenManager>().LoadSachkontodatenSteuerschluessel(new Sachkonto[] { skGSkonto });
                }

                skSteuerschl = skGSkonto.CurrentDaten.Steuerschluessel;
            }
            if (skGSkonto != null && skGSkonto.CurrentDaten.Steuerschluessel != null && !skGSkonto.CurrentDaten.Steuerschluessel.DatenLoaded)
            {
                Pool.GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new Steuerschluessel[] { skGSkonto.CurrentDaten.Steuerschluessel });
            }

            // No automatic key: the posting's own key is used instead, and its tax area must agree
            // with each account's area.
            if (skSteuerschl == null)
            {
                if (buchung.SteuerschluesselId > 0)
                {
                    if (buchung.Steuerschluessel == null)
                    {
                        skSteuerschl = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);
                    }
                    else
                    {
                        skSteuerschl = buchung.Steuerschluessel;
                    }
                }
                if (checkSteuerschluessel)
                {
                    ISteuerschluesseldaten steuer = skSteuerschl?.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                    if (steuer != null && steuer.Steuerbereich != Steuerbereiche.Steuersperre)
                    {
                        // A mismatch is tolerated only when the account is VST and the key's area
                        // counts as input tax. Accounts with Undefiniert or Steuersperre areas are
                        // not compared.
                        if (skSkonto != null && skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre && skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Undefiniert && steuer.Steuerbereich != skSkonto.CurrentDaten.Steuerbereich)
                        {
                            if (skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.VST || !(Steuerschluessel.IsSteuerbereichVorsteuer(steuer.Steuerbereich)))
                            {
                                return BerechnungResults.SteuerbereicheDifferent;
                            }
                        }
                        if (skGSkonto != null && skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre && skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Undefiniert && steuer.Steuerbereich != skGSkonto.CurrentDaten.Steuerbereich)
                        {
                            if (skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.VST || !(Steuerschluessel.IsSteuerbereichVorsteuer(steuer.Steuerbereich)))
                            {
                                return BerechnungResults.SteuerbereicheDifferent;
                            }
                        }
                    }
                }
            }
            // A key, automatic or entered, whose data for this date is a tax block is put on the
            // posting and ends the check with no tax side.
            if (skSteuerschl != null)
            {
                ISteuerschluesseldaten steuer = skSteuerschl.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                if (steuer?.Steuerbereich == Steuerbereiche.Steuersperre)
                {
                    // Changed is computed before the assignment so that a real change of key id is
                    // kept even if assigning alters the flag.
                    bool changed = buchung.Changed || skSteuerschl.Id != buchung.SteuerschluesselId;
                    buchung.Steuerschluessel = skSteuerschl;
                    buchung.Changed = changed;
                    stsForType = BerechnungSteuerFor.None;
                    return BerechnungResults.None;
                }
            }

            if (skSteuerschl != null)
            {
                // isSkonto is true when the Konto is a Sachkonto not in Steuersperre whose own
                // key, if it has one, is not a block for this date. isGSkonto is set the same way
                // for the GKonto.
                bool isSkonto = true;
                if (skSkonto == null)
                    isSkonto = false;
                else if (skSkonto.CurrentDaten.Steuerbereich == Steuerbereiche.Steuersperre)
                    isSkonto = false;
                else if (skSkonto.CurrentDaten.Steuerschluessel != null)
                {
                    ISteuerschluesseldaten steuer = skSkonto.CurrentDaten.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                    if (steuer?.Steuerbereich == Steuerbereiche.Steuersperre)
                        isSkonto = false;
                }

                bool isGSkonto = true;
                if (skGSkonto == null)
                    isGSkonto = false;
                else if (skGSkonto.CurrentDaten.Steuerbereich == Steuerbereiche.Steuersperre)
                    isGSkonto = false;
                else if (skGSkonto.CurrentDaten.Steuerschluessel != null)
                {
                    ISteuerschluesseldaten steuer = skGSkonto.CurrentDaten.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                    if (steuer?.Steuerbereich == Steuerbereiche.Steuersperre)
                        isGSkonto = false;
                }

                // When both sides qualify but only the Konto has its own key, tax is taken from
                // the Konto.
                if (isSkonto && isGSkonto && skSkonto.CurrentDaten.Steuerschluessel != null && skGSkonto.CurrentDaten.Steuerschluessel == null)
                {
                    isSkonto = true;
                    isGSkonto = false;
                }

                // The chosen key's data is loaded only when some side will use it.
                if ((isSkonto || isGSkonto) && !skSteuerschl.DatenLoaded)
                {
                    GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new Steuerschluessel[] { skSteuerschl });
                }

                // The condition holds exactly when isGSkonto is true, so whenever the GKonto
                // qualifies, the key is set on the posting and tax is computed from the GKonto.
                if ((isSkonto && isGSkonto) || isGSkonto)
                {
                    if (checkSteuerschluessel)
                    {
                        if (buchung.SteuerschluesselId > 0 && buchung.SteuerschluesselId != skSteuerschl.Id)
                        {
                            OnBerechnungInfo(new BerechnungInfoEventArgs(buchung, true, "Der eingegebene Steuerschlüssel wird durch einen Automatikschlüssel ersetzt."));
                        }
                        bool changed = buchung.Changed || buchung.SteuerschluesselId != skSteuerschl.Id;
                        buchung.Steuerschluessel = skSteuerschl;
                        buchung.Changed = changed;
                    }
                    // When neither account has its own key but the posting's key is not a block,
                    // the message names the GKonto by its number in this chart. If no number is
                    // mapped, its internal Nummer is shown in parentheses.
                    if (skSkonto != null && skSkonto.CurrentDaten.Steuerschluessel == null && skSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                        skGSkonto != null && skGSkonto.CurrentDaten.Steuerschluessel == null && skGSkonto.CurrentDaten.Steuerbereich != Steuerbereiche.Steuersperre &&
                        buchung.Steuerschluessel != null && buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0)?.Steuerbereich != Steuerbereiche.Steuersperre)
                    {
                        if (!skGSkonto.KontenzuordnungLoaded)
                        {
                            Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(new Sachkonto[] { skGSkonto });
                        }
                        string kstr = skGSkonto.GetKontonummer(kontenplan?.Nummer ?? 0);
                        if (string.IsNullOrEmpty(kstr))
                        {
                            kstr = $"({skGSkonto.Nummer})";
                        }
                        OnBerechnungInfo(new BerechnungInfoEventArgs(buchung, false, $"Die Steuer wird vom Kontenwert für das Gegenkonto '{kstr}' gerechnet."));
                    }
                    // An OSS case takes precedence and sets stsForType itself; otherwise the OSS
                    // and Sondermeldung mismatch test can still reject the posting.
                    if (IstSteuerOSS(kontenplan, buchung, stichtag, out stsForType))
                    {
                        return BerechnungResults.None;
                    }
                    BerechnungResults result = _checkDiffOSS();
                    if (result != BerechnungResults.None)
                    {
                        return result;
                    }
                    stsForType = BerechnungSteuerFor.GKonto;
                    return BerechnungResults.None;
                }
                // The Konto alone qualifies: same key handling as for the GKonto, but tax is
                // computed from the Konto.
                if (isSkonto)
                {
                    if (checkSteuerschluessel)
                    {
                        if (buchung.SteuerschluesselId > 0 && buchung.SteuerschluesselId != skSteuerschl.Id)
                        {
                            OnBerechnungInfo(new BerechnungInfoEventArgs(buchung, true, "Der eingegebene Steuerschlüssel wird durch einen Automatikschlüssel ersetzt."));
                        }
                        bool changed = buchung.Changed || skSteuerschl.Id != buchung.SteuerschluesselId;
                        buchung.Steuerschluessel = skSteuerschl;
                        buchung.Changed = changed;
                    }
                    if (IstSteuerOSS(kontenplan, buchung, stichtag, out stsForType))
                    {
                        return BerechnungResults.None;
                    }
                    BerechnungResults result = _checkDiffOSS();
                    if (result != BerechnungResults.None)
                    {
                        return result;
                    }
                    stsForType = BerechnungSteuerFor.Konto;
                    return BerechnungResults.None;
                }
            }

            // Reached without a usable automatic key. An entered key is replaced by the block key
            // under 99 when that key is a block for this date; otherwise the entered id is
            // cleared.
            if (buchung.SteuerschluesselId > 0)
            {
                GetManager<SachkontenManager>().CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).TryGetValue(99, out Steuerschluessel steuerschluessel);
                if (steuerschluessel != null && steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0)?.Steuerbereich == Steuerbereiche.Steuersperre)
                {
                    if (buchung.SteuerschluesselId != steuerschluessel.Id)
                    {
                        if (checkSteuerschluessel)
                        {
                            OnBerechnungInfo(new BerechnungInfoEventArgs(buchung, true, "Der eingegebene Steuerschlüssel wird durch eine Steuersperre ersetzt."));
                            buchung.Steuerschluessel = steuerschluessel;
                        }
                        else
                        {
                            // With key checks off, the entered key stays and tax is computed from
                            // the Konto.
                            stsForType = BerechnungSteuerFor.Konto;
                            return BerechnungResults.None;
                        }
                    }
                }
                else
                {
                    buchung.SteuerschluesselId = 0;
                }
            }
            // Every other path ends with no tax side.
            stsForType = BerechnungSteuerFor.None;
            return BerechnungResults.None;
        }


        /// <summary>
        /// Static entry point that needs only a manager and a posting. It resolves the business
        /// year and its chart of accounts, then delegates to the instance overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static BerechnungResults CheckBerechnungSammelkonto(BuchungBilanzManager manager, BuchungBilanzBase buchung)
        {
            if (manager == null)
                throw new ArgumentNullException(nameof(manager));
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            // Uses the posting's loaded Wirtschaftsjahr, or loads it by id through the manager's
            // cache.
            Wirtschaftsjahr wj = buchung.Wirtschaftsjahr ?? manager.CacheLoadWirtschaftsjahr(buchung.WirtschaftsjahrId);
            // The chart of accounts is loaded on demand when only its id is set. With KontenplanId
            // 0 nothing is loaded and a null chart may be passed on.
            if (wj.KontenplanId > 0 && wj.Kontenplan == null)
            {
                manager.Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(wj, true);
            }
            return manager.CheckBerechnungSammelkonto(wj.Kontenplan, buchung);
        }
    }
}
