/*
 * Adapts the booking calculation of the base balance manager to imported bookings
 * (BuchungBilanzImport), which bring their own tax, skonto and Umb amounts and account numbers.
 * Each override checks whether the booking is an import with its source record (VbBuchung). If so,
 * it builds the additional amount entries (BuchungBilanzZusatzBetr) straight from the imported
 * values and resolves account numbers through TryGetImportKonto. Otherwise it defers to the base
 * rule. Before any of this, CheckImportableWJSammelkontenAndPeriode copies client settings from
 * the import into the fiscal years it covers and flags the import when it changed something.
 */
using Vallalia.Stamm;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
    public sealed partial class AccessBuchungManager : BuchungBilanzManager
    {
        /// <summary>
        /// Takes client settings from import.Settings.VbMandant.Rechnungswesen into each fiscal
        /// year returned by GetWirtschaftsjahre: period bookkeeping, the debtor and creditor
        /// collective accounts, the OPOS flags and the start of Versteuerung. Each pass reloads the
        /// year through WirtschaftsjahrManager.LoadList and edits that copy (load). Only a copy
        /// whose Changed flag is set is written with UpdateExisting, and the Wirtschaftsjahr cache
        /// is cleared after each write. The enumerated instance (wjData.Key) gets the same values
        /// so later code in the run sees them. Settings are only ever switched on or filled in
        /// here, never reset.
        /// </summary>
        private void CheckImportableWJSammelkontenAndPeriode(ImportDatas import)
        {
            // Collects whether any fiscal year was modified in memory. It is set on assignment
            // even if the later save finds nothing changed, and it ends up in
            // import.IsPgMandantChanged.
            bool isPgChanged = false;

            if (import.Settings.VbMandant.Rechnungswesen.PeriodenBuchhaltung)
            {
                foreach (KeyValuePair<Wirtschaftsjahr, Zeitraum> wjData in GetWirtschaftsjahre(import.Settings, import.Settings.WirtschaftsjahrId, (int)import.Settings.Vorjahre))
                {
                    // Only years without period bookkeeping are touched; the year is reloaded by
                    // its Id, and a year missing from LoadList is skipped.
                    if (!wjData.Key.Periodenbuchhaltung)
                    {
                        Wirtschaftsjahr load;

                        if (GetManager<WirtschaftsjahrManager>().LoadList(new[] { wjData.Key.Id }).TryGetValue(wjData.Key.Id, out load))
                        {
                            load.Periodenbuchhaltung = import.Settings.VbMandant.Rechnungswesen.PeriodenBuchhaltung;
                            wjData.Key.Periodenbuchhaltung = import.Settings.VbMandant.Rechnungswesen.PeriodenBuchhaltung;

                            isPgChanged = true;

                            if (load.Changed)
                            {
                                GetManager<WirtschaftsjahrManager>().UpdateExisting(load);
                                CacheClearWirtschaftsjahr();
                            }
                        }
                    }
                }
            }

            // A configured collective account number is only placed into years whose matching
            // SammelDebitorenId or SammelKreditorenId is still 0, so an account that is already
            // set is never replaced.
            if (import.Settings.VbMandant.Rechnungswesen.SammelkontoDebitor > 0 || import.Settings.VbMandant.Rechnungswesen.SammelkontoKreditor > 0)
            {
                long importId;
                Konto konto;
                string value;

                foreach (KeyValuePair<Wirtschaftsjahr, Zeitraum> wjData in GetWirtschaftsjahre(import.Settings, import.Settings.WirtschaftsjahrId, (int)import.Settings.Vorjahre))
                {
                    if ((import.Settings.VbMandant.Rechnungswesen.SammelkontoDebitor > 0 && wjData.Key.SammelDebitorenId == 0) ||
                        (import.Settings.VbMandant.Rechnungswesen.SammelkontoKreditor > 0 && wjData.Key.SammelKreditorenId == 0))
                    {
                        Wirtschaftsjahr load;

                        if (GetManager<WirtschaftsjahrManager>().LoadList(new[] { wjData.Key.Id }).TryGetValue(wjData.Key.Id, out load))
                        {
                            // The imported account number must resolve without warning and be a
                            // Sachkonto; otherwise the year is left as it is and no warning is
                            // raised.
                            if (import.Settings.VbMandant.Rechnungswesen.SammelkontoDebitor > 0 && load.SammelDebitorenId == 0 && TryGetImportKonto(Pool, import.Settings, (long)import.Settings.VbMandant.Rechnungswesen.SammelkontoDebitor, out importId, out konto, out value) == ImportExportWarnings.KeinError && konto is Sachkonto sk)
                            {
                                load.SammelDebitoren = sk;
                                isPgChanged = true;

                                // The enumerated year is only mirrored, not saved, so its Changed
                                // flag is saved and restored around the assignment; only load is
                                // persisted.
                                bool isChanged = wjData.Key.Changed;

                                wjData.Key.SammelDebitoren = sk;

                                wjData.Key.Changed = isChanged;
                            }

                            if (import.Settings.VbMandant.Rechnungswesen.SammelkontoKreditor > 0 && load.SammelKreditorenId == 0 && TryGetImportKonto(Pool, import.Settings, (long)import.Settings.VbMandant.Rechnungswesen.SammelkontoKreditor, out importId, out konto, out value) == ImportExportWarnings.KeinError && konto is Sachkonto skKreditor)
                            {
                                load.SammelKreditoren = skKreditor;
                                isPgChanged = true;

                                bool isChanged = wjData.Key.Changed;

                                wjData.Key.SammelKreditoren = skKreditor;

                                wjData.Key.Changed = isChanged;
                            }

                            if (load.Changed)
                            {
                                GetManager<WirtschaftsjahrManager>().UpdateExisting(load);
                                CacheClearWirtschaftsjahr();
                            }
                        }
                    }
                }
            }

            // This pass runs for every year in range, whatever the settings, because it covers
            // both the OPOS flags and the start of Versteuerung.
            foreach (KeyValuePair<Wirtschaftsjahr, Zeitraum> wjData in GetWirtschaftsjahre(import.Settings, import.Settings.WirtschaftsjahrId, (int)import.Settings.Vorjahre))
            {
                Wirtschaftsjahr load;

                if (GetManager<WirtschaftsjahrManager>().LoadList(new[] { wjData.Key.Id }).TryGetValue(wjData.Key.Id, out load))
                {
                    // Snapshot of the enumerated year's Changed flag; it is restored after all
                    // mirrored assignments below.
                    bool isChanged = wjData.Key.Changed;

                    if (import.Settings.VbMandant.Rechnungswesen.OposDebitoren && !load.OposDebitoren)
                    {
                        load.OposDebitoren = true;

                        isPgChanged = true;

                        wjData.Key.OposDebitoren = true;
                    }

                    if (import.Settings.VbMandant.Rechnungswesen.OposKreditoren && !load.OposKreditoren)
                    {
                        load.OposKreditoren = true;

                        isPgChanged = true;

                        wjData.Key.OposKreditoren = true;
                    }

                    if (import.Settings.VbMandant.Rechnungswesen.OposSachkonten && !load.OposSachkonten)
                    {
                        load.OposSachkonten = true;

                        isPgChanged = true;

                        wjData.Key.OposSachkonten = true;
                    }

                    // The start of Versteuerung is only set when the period data has
                    // IstVersteuerungAb, reports VersteuerungsartEnum.KEINE, and the loaded year
                    // has no date yet (DateTime.MinValue).
                    if (wjData.Value.IstVersteuerungAb > 0 && wjData.Value.Versteuerung == VersteuerungsartEnum.KEINE && load.VersteuerungAb == DateTime.MinValue)
                    {
                        // IstVersteuerungAb holds the year as its integer part and the month as
                        // the first two decimal places; the int cast truncates the month.
                        int jahr = (int)Math.Floor(wjData.Value.IstVersteuerungAb);
                        int monat = (int)((wjData.Value.IstVersteuerungAb - jahr) * 100);

                        // Values with a year of 1900 or less, or a month outside 1 to 12, are
                        // ignored silently.
                        if (jahr > 1900 && monat >= 1 && monat <= 12)
                        {
                            // If the month matches the fiscal year's start, the exact Beginndatum
                            // is kept, so a year starting mid-month is not moved back to the 1st;
                            // otherwise the first of that month is used.
                            DateTime dt = jahr == load.Beginndatum.Year && monat == load.Beginndatum.Month ?
                                load.Beginndatum :
                                new DateTime(jahr, monat, 1);

                            load.VersteuerungAb = dt;
                            load.Versteuerungsart = Versteuerungsart.Mogeich;

                            isPgChanged = true;

                            wjData.Key.VersteuerungAb = dt;
                            wjData.Key.Versteuerungsart = Versteuerungsart.Mogeich;
                        }
                    }

                    wjData.Key.Changed = isChanged;

                    if (load.Changed)
                    {
                        GetManager<WirtschaftsjahrManager>().UpdateExisting(load);
                        CacheClearWirtschaftsjahr();
                    }
                }
            }

            // Set only to true here; a run that changes nothing leaves any earlier value of the
            // flag untouched.
            if (isPgChanged)
            {
                import.IsPgMandantChanged = true;
            }
        }

        /// <summary>
        /// For imported bookings the same-account check is skipped and KeinError is returned; every
        /// other booking goes through the base check. The attribute hides the member from editor
        /// completion lists.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected sealed override BerechnungResults CheckBerechnungKontenSameKonten(BuchungBilanzZusatzBetraege bilZusatz)
        {
            if (bilZusatz.Buchung is BuchungBilanzImport)
            {
                return BerechnungResults.KeinError;
            }

            return base.CheckBerechnungKontenSameKonten(bilZusatz);
        }

        /// <summary>
        /// For imported bookings it decides which side carries the tax (stsForType). The tax code
        /// of the BruttoSteuer entry and of the booking itself are first loaded if needed. After
        /// that the imported KzBrutto is checked, then IstSteuerFNF, then IstSteuerOldMOSS. Only
        /// when none of these decides does the base rule run.
        /// </summary>
        protected sealed override BerechnungResults CheckBerechnungSteuerschluessel(Kontenplan kontenplan, BuchungBilanzBase buchung, Versteuerungsart versteuerungsart, DateTime stichtag, out BerechnungSteuerFor stsForType)
        {
            if (buchung is BuchungBilanzImport b)
            {
                if (b.ZusatzBetraege[BuchungBilZusatzBetraege.BruttoSteuer] is BuchungBilanzZusatzBetr steuerZusatz)
                {
                    // The tax code is resolved from the cache by its Id only when the object is
                    // missing. The entry's Changed flag is restored, so this lazy load does not
                    // count as an edit.
                    if (steuerZusatz.SteuerschluesselId > 0 && steuerZusatz.Steuerschluessel == null)
                    {
                        bool isChanged = steuerZusatz.Changed;

                        steuerZusatz.Steuerschluessel = CacheLoadSteuerschluesselById(steuerZusatz.SteuerschluesselId);

                        steuerZusatz.Changed = isChanged;
                    }

                    // A tax code whose Steuerschluesseldaten are not loaded yet gets them loaded
                    // here, before any rule reads them.
                    if (steuerZusatz.Steuerschluessel != null && !steuerZusatz.Steuerschluessel.DatenLoaded)
                    {
                        GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { steuerZusatz.Steuerschluessel });
                    }
                }

                // An imported booking without a tax code never reaches the base rule; it has no
                // tax side.
                if (buchung.SteuerschluesselId == 0)
                {
                    stsForType = BerechnungSteuerFor.NeitherNorSteuer;

                    return BerechnungResults.KeinError;
                }

                if (buchung.Steuerschluessel == null)
                {
                    bool isChanged = buchung.Changed;

                    buchung.Steuerschluessel = CacheLoadSteuerschluesselById(buchung.SteuerschluesselId);

                    buchung.Changed = isChanged;
                }

                if (buchung.Steuerschluessel != null && !buchung.Steuerschluessel.DatenLoaded)
                {
                    GetManager<SteuerschluesselManager>().LoadSteuerschluesseldaten(new[] { buchung.Steuerschluessel });
                }

                // A positive KzBrutto decides the side directly: 1 gives the Konto side, any other
                // positive value gives the Gegenkonto side.
                if (b.VbBuchung.KzBrutto > 0)
                {
                    stsForType = b.VbBuchung.KzBrutto == 1 ? BerechnungSteuerFor.KontoSteuer : BerechnungSteuerFor.GegenkontoSteuer;

                    return BerechnungResults.KeinError;
                }

                // Calls this class's own IstSteuerFNF override below. A false result there with
                // both FNF numbers set still leaves the decision to the OldMOSS check and then the
                // base rule.
                if (IstSteuerFNF(kontenplan, buchung, versteuerungsart, stichtag, out stsForType))
                {
                    return BerechnungResults.KeinError;
                }

                if (IstSteuerOldMOSS(kontenplan, buchung, stichtag, out stsForType))
                {
                    return BerechnungResults.KeinError;
                }

            }

            return base.CheckBerechnungSteuerschluessel(kontenplan, buchung, versteuerungsart, stichtag, out stsForType);
        }

        /// <summary>
        /// For imported bookings with both SteuerkontoF and SteuerKontoNF set, the side with a
        /// Debitoren account carries the tax. The Gegenkonto is checked first, so when both sides
        /// are debtors, GegenkontoSteuer wins.
        /// </summary>
        protected sealed override bool IstSteuerFNF(Kontenplan kontenplan, BuchungBilanzBase buchung, Versteuerungsart versteuerungsart, DateTime stichtag, out BerechnungSteuerFor stsForType)
        {
            if (buchung is BuchungBilanzImport b && b.VbBuchung != null)
            {
                // When the two accounts are set but neither side is a debtor account, control
                // leaves this block and reaches the base rule.
                if (b.VbBuchung.SteuerkontoF > 0 && b.VbBuchung.SteuerKontoNF > 0)
                {
                    if (buchung.GKonto != null && buchung.GKonto.Typ == KontenTypen.Debitoren)
                    {
                        stsForType = BerechnungSteuerFor.GegenkontoSteuer;

                        return true;
                    }
                    else if (buchung.Konto != null && buchung.Konto.Typ == KontenTypen.Debitoren)
                    {
                        stsForType = BerechnungSteuerFor.KontoSteuer;

                        return true;
                    }
                }
                else
                {
                    // An import record lacking either account is reported as no FNF tax at all,
                    // without asking the base rule.
                    stsForType = BerechnungSteuerFor.NeitherNorSteuer;

                    return false;
                }
            }

            return base.IstSteuerFNF(kontenplan, buchung, versteuerungsart, stichtag, out stsForType);
        }

        protected sealed override bool IstSteuerOldMOSS(Kontenplan kontenplan, BuchungBilanzBase buchung, DateTime stichtag, out BerechnungSteuerFor stsForType)
        {
            // Imported bookings use IstSteuerOldMOSSImportCheck in place of the base rule, even
            // when the import record is missing.
            if (buchung is BuchungBilanzImport)
            {
                return IstSteuerOldMOSSImportCheck(kontenplan, buchung, stichtag, out stsForType);
            }

            return base.IstSteuerOldMOSS(kontenplan, buchung, stichtag, out stsForType);
        }

        protected sealed override BerechnungResults CheckBerechnungSammelkonto(Kontenplan kontenplan, BuchungBilanzBase buchung)
        {
            // For imported bookings the collective account check is skipped, because the imported
            // records name their accounts directly.
            if (buchung is BuchungBilanzImport)
            {
                return BerechnungResults.KeinError;
            }

            return base.CheckBerechnungSammelkonto(kontenplan, buchung);
        }

        /// <summary>
        /// For imported bookings with UmbKonto, UmbGKonto and a nonzero UmbBetrag, the Umb setup is
        /// read from the import record. UmbKz selects the type in pairs: 0/1 TaxRates, 2/3 Budget,
        /// 4/5 Sales. The even code of each pair sets fromGKonto. The Umb percentage is measured
        /// against a base that depends on the type. The target account is the side of the
        /// UmbKonto/UmbGKonto pair that does not match the reference account.
        /// </summary>
        protected sealed override bool CheckBerechnungUmb(BuchungBilanzBase buchung, bool steuerForKonto, bool isSkontoSts, out SachkontoUmbKontotyp umbTyp, out decimal umbProzent, out long umbKontoId, out bool fromGKonto)
        {
            if (buchung is BuchungBilanzImport i && i.Import != null && i.VbBuchung != null)
            {
                // If any of the three Umb values is missing, all outputs are cleared and false is
                // returned without asking the base rule.
                if (i.VbBuchung.UmbKonto > 0 && i.VbBuchung.UmbGKonto > 0 && i.VbBuchung.UmbBetrag != 0)
                {
                    fromGKonto = false;

                    umbTyp = SachkontoUmbKontotyp.Unbekannt;

                    umbProzent = 0;

                    umbKontoId = 0;

                    long importId = 0;

                    switch (i.VbBuchung.UmbKz)
                    {
                        case 0:
                        case 1:
                            umbTyp = SachkontoUmbKontotyp.TaxRates;

                            fromGKonto = i.VbBuchung.UmbKz == 0;

                            // Percentage of the reallocation in the tax amount, e.g. UmbBetrag 19
                            // on SteuerBetrag 95 gives 20.00. A SteuerBetrag of 0 leaves the
                            // percentage at 0.
                            umbProzent = i.VbBuchung.SteuerBetrag != 0 ? Math.Round(Math.Abs(i.VbBuchung.UmbBetrag / i.VbBuchung.SteuerBetrag * 100), 2, MidpointRounding.ToEven) : 0;

                            // When UmbKonto is the tax account, the Umb target is UmbGKonto, and
                            // the other way round. If neither matches, importId stays 0 and
                            // umbKontoId stays 0.
                            if (i.VbBuchung.UmbKonto == i.VbBuchung.SteuerKonto)
                            {
                                importId = i.VbBuchung.UmbGKonto;
                            }
                            else if (i.VbBuchung.UmbGKonto == i.VbBuchung.SteuerKonto)
                            {
                                importId = i.VbBuchung.UmbKonto;
                            }

                            break;

                        case 2:
                        case 3:
                            umbTyp = SachkontoUmbKontotyp.Budget;

                            fromGKonto = i.VbBuchung.UmbKz == 2;

                            // The Budget percentage is measured against the net amount. Example:
                            // Betrag 119, SteuerBetrag 19, UmbBetrag 50 gives 50 / 100 * 100 =
                            // 50.00.
                            umbProzent = Math.Round(Math.Abs(i.VbBuchung.UmbBetrag / (i.VbBuchung.Betrag - i.VbBuchung.SteuerBetrag) * 100), 2, MidpointRounding.ToEven);

                            // Here the reference is either booking account (KontoNr or GKontoNr)
                            // rather than the tax account; the Umb side that matches one of them
                            // points to the other Umb side as target.
                            if (i.VbBuchung.UmbKonto == i.VbBuchung.KontoNr || i.VbBuchung.UmbKonto == i.VbBuchung.GKontoNr)
                            {
                                importId = i.VbBuchung.UmbGKonto;
                            }
                            else if (i.VbBuchung.UmbGKonto == i.VbBuchung.KontoNr || i.VbBuchung.UmbGKonto == i.VbBuchung.GKontoNr)
                            {
                                importId = i.VbBuchung.UmbKonto;
                            }

                            break;

                        case 4:
                        case 5:
                            umbTyp = SachkontoUmbKontotyp.Sales;

                            fromGKonto = i.VbBuchung.UmbKz == 4;

                            // The Sales percentage is measured against the gross amount. Example:
                            // UmbBetrag 50 on Betrag 119 gives 42.0168..., rounded to 42.02.
                            umbProzent = Math.Round(Math.Abs(i.VbBuchung.UmbBetrag / i.VbBuchung.Betrag * 100), 2, MidpointRounding.ToEven);

                            if (i.VbBuchung.UmbKonto == i.VbBuchung.KontoNr || i.VbBuchung.UmbKonto == i.VbBuchung.GKontoNr)
                            {
                                importId = i.VbBuchung.UmbGKonto;
                            }
                            else if (i.VbBuchung.UmbGKonto == i.VbBuchung.KontoNr || i.VbBuchung.UmbGKonto == i.VbBuchung.GKontoNr)
                            {
                                importId = i.VbBuchung.UmbKonto;
                            }

                            break;
                    }

                    // The target number is resolved through the import's account mapping. On
                    // failure a warning is added unless the record is deleted. umbKontoId then
                    // stays 0, but a known type still returns true.
                    if (importId > 0)
                    {
                        ImportExportWarnings convRetVal;
                        long importId2;
                        Konto konto;
                        string value;

                        if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, importId, out importId2, out konto, out value)) != ImportExportWarnings.KeinError)
                        {
                            if (!i.VbBuchung.Geloescht)
                            {
                                i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                            }
                        }
                        else
                        {
                            umbKontoId = konto.Id;
                        }
                    }

                    // An UmbKz outside 0 to 5 leaves the type Unbekannt and falls through to the base
                    // rule.
                    if (umbTyp != SachkontoUmbKontotyp.Unbekannt)
                    {
                        return true;
                    }
                }
                else
                {
                    umbTyp = SachkontoUmbKontotyp.Unbekannt;

                    umbProzent = 0;

                    umbKontoId = 0;

                    fromGKonto = false;

                    return false;
                }
            }

            return base.CheckBerechnungUmb(buchung, steuerForKonto, isSkontoSts, out umbTyp, out umbProzent, out umbKontoId, out fromGKonto);
        }

        /// <summary>
        /// For imported bookings the tax entries are built from the imported amounts instead of
        /// being calculated. Up to three independent groups are created: the plain tax, the F/NF
        /// pair and the EG pair. Each group needs its account numbers and a nonzero amount. If any
        /// needed account fails to resolve, a warning is added (skipped for deleted records) and
        /// BerechnungFehlgeschlagen is returned at that point. Imported bookings always end with
        /// KeinError otherwise, even if no group applied, and never reach the base calculation.
        /// </summary>
        protected sealed override BerechnungResults BerechnungSteuer(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, Steuerbereiche steuerbereich, ISteuerschluesseldaten stsDat, bool steuerForKonto, Versteuerungsart versteuerungsart, bool isSkontoSts, DateTime stichtag)
        {
            if (bilZusatz.Buchung is BuchungBilanzImport i && i.Import != null && i.VbBuchung != null)
            {
                if (i.VbBuchung.SteuerKonto > 0 && i.VbBuchung.SteuerBetrag != 0)
                {
                    ImportExportWarnings convRetVal;
                    long importId;
                    Konto konto;
                    string value;

                    if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, i.VbBuchung.SteuerKonto, out importId, out konto, out value)) != ImportExportWarnings.KeinError)
                    {
                        if (!i.VbBuchung.Geloescht)
                        {
                            i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                        }

                        return BerechnungResults.BerechnungFehlgeschlagen;
                    }

                    // The imported amount is taken with its sign as it stands, despite the
                    // variable name.
                    decimal abs = i.VbBuchung.SteuerBetrag;

                    BuchungBilanzZusatzBetr zusatz = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.BruttosteuerOhneSknBetraege);

                    zusatz.Betrag = abs;

                    zusatz.Prozentsatz = i.VbBuchung.SteuerProzent;

                    // steuerForKonto from the caller decides whether the tax amount is posted on
                    // the Konto or the Gegenkonto side.
                    if (steuerForKonto)
                    {
                        zusatz.BetragKonto = abs;
                    }
                    else
                    {
                        zusatz.BetragGegenkonto = abs;
                    }

                    zusatz.Konto = konto;
                }

                // The F/NF pair posts the same IST amount twice on opposite sides. BetragF goes to
                // the side chosen by KzBrutto == 1 and BetragF_Netto to the other side. With
                // KzBrutto 1, F is on Konto and NF on Gegenkonto.
                if (i.VbBuchung.SteuerkontoF > 0 && i.VbBuchung.SteuerKontoNF > 0 && i.VbBuchung.SteuerBetragIST != 0)
                {
                    ImportExportWarnings convRetVal;
                    long importId;
                    Konto contoF;
                    Konto contoNF;
                    string value;

                    // Both accounts of the pair must resolve before any entry is created, so a
                    // failure leaves neither half of the pair behind.
                    if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, i.VbBuchung.SteuerkontoF, out importId, out contoF, out value)) != ImportExportWarnings.KeinError)
                    {
                        if (!i.VbBuchung.Geloescht)
                        {
                            i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                        }

                        return BerechnungResults.BerechnungFehlgeschlagen;
                    }

                    if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, i.VbBuchung.SteuerKontoNF, out importId, out contoNF, out value)) != ImportExportWarnings.KeinError)
                    {
                        if (!i.VbBuchung.Geloescht)
                        {
                            i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                        }

                        return BerechnungResults.BerechnungFehlgeschlagen;
                    }

                    decimal abs = i.VbBuchung.SteuerBetragIST;

                    // The side comes from the imported KzBrutto, not from steuerForKonto, because
                    // this pair sets its sides independently.
                    bool steuerForKontoSt = i.VbBuchung.KzBrutto == 1;

                    BuchungBilanzZusatzBetr zusatzF = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.BetragF);

                    zusatzF.Betrag = abs;

                    zusatzF.Prozentsatz = i.VbBuchung.SteuerProzent;

                    if (steuerForKontoSt)
                    {
                        zusatzF.BetragKonto = abs;
                    }
                    else
                    {
                        zusatzF.BetragGegenkonto = abs;
                    }

                    zusatzF.Konto = contoF;

                    BuchungBilanzZusatzBetr zusatzNF = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.BetragF_Netto);

                    zusatzNF.Betrag = abs;

                    zusatzNF.Prozentsatz = i.VbBuchung.SteuerProzent;

                    if (!steuerForKontoSt)
                    {
                        zusatzNF.BetragKonto = abs;
                    }
                    else
                    {
                        zusatzNF.BetragGegenkonto = abs;
                    }

                    zusatzNF.Konto = contoNF;
                }

                // The EG pair works like the F/NF pair, using SteuerBetragEG and SteuerProzentEG.
                // Here KzBrutto == 2 puts the Vorsteuer entry on the Konto side and the
                // Umsatzsteuer entry on the Gegenkonto side; any other value swaps them.
                if (i.VbBuchung.SteuerKontoUSTEG > 0 && i.VbBuchung.SteuerkontoVSTEG > 0 && i.VbBuchung.SteuerBetragEG != 0)
                {
                    ImportExportWarnings convRetVal;
                    long importId;
                    Konto contoVSTEG;
                    Konto contoUSTEG;
                    string value;

                    if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, i.VbBuchung.SteuerkontoVSTEG, out importId, out contoVSTEG, out value)) != ImportExportWarnings.KeinError)
                    {
                        if (!i.VbBuchung.Geloescht)
                        {
                            i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                        }

                        return BerechnungResults.BerechnungFehlgeschlagen;
                    }

                    if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, i.VbBuchung.SteuerKontoUSTEG, out importId, out contoUSTEG, out value)) != ImportExportWarnings.KeinError)
                    {
                        if (!i.VbBuchung.Geloescht)
                        {
                            i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                        }

                        return BerechnungResults.BerechnungFehlgeschlagen;
                    }

                    decimal abs = i.VbBuchung.SteuerBetragEG;

                    bool steuerForKontoSt = i.VbBuchung.KzBrutto == 2;

                    BuchungBilanzZusatzBetr zusatzVSTEG = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.VorsteuerErwerb_Brutto);

                    zusatzVSTEG.Betrag = abs;

                    zusatzVSTEG.Prozentsatz = i.VbBuchung.SteuerProzentEG;

                    if (steuerForKontoSt)
                    {
                        zusatzVSTEG.BetragKonto = abs;
                    }
                    else
                    {
                        zusatzVSTEG.BetragGegenkonto = abs;
                    }

                    zusatzVSTEG.Konto = contoVSTEG;

                    BuchungBilanzZusatzBetr zusatzUSTEG = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmsatzsteuerErwerb_Netto);

                    zusatzUSTEG.Betrag = abs;

                    zusatzUSTEG.Prozentsatz = i.VbBuchung.SteuerProzentEG;

                    if (!steuerForKontoSt)
                    {
                        zusatzUSTEG.BetragKonto = abs;
                    }
                    else
                    {
                        zusatzUSTEG.BetragGegenkonto = abs;
                    }

                    zusatzUSTEG.Konto = contoUSTEG;
                }

                return BerechnungResults.KeinError;
            }

            return base.BerechnungSteuer(kontenplan, bilZusatz, steuerbereich, stsDat, steuerForKonto, versteuerungsart, isSkontoSts, stichtag);
        }

        /// <summary>
        /// For imported bookings with their import record the Gutschrift check on skonto is
        /// skipped; only other bookings run the base check.
        /// </summary>
        protected sealed override void BerechnungSkontoCheckGutschrift(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, BuchungBilanzZusatzBetr skonto, DateTime stichtag)
        {
            if (bilZusatz.Buchung is BuchungBilanzImport i && i.Import != null && i.VbBuchung != null)
            {
                return;
            }

            base.BerechnungSkontoCheckGutschrift(kontenplan, bilZusatz, skonto, stichtag);
        }

        /// <summary>
        /// Skonto tax for imported bookings is taken from the import record. The booking needs a
        /// skonto account, a nonzero skonto amount and an existing BruttoSteuer entry, or else the
        /// base rule runs. Without a skonto tax account or amount the method returns KeinError and
        /// a skonto tax of 0. If the skonto tax account fails to resolve, a warning is added unless
        /// the record is deleted, and the calculation fails.
        /// </summary>
        protected sealed override BerechnungResults BerechnungSkontoSteuer(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, Steuerbereiche steuerbereich, ISteuerschluesseldaten stsDat, Versteuerungsart versteuerungsart, bool skontoForKonto, DateTime stichtag, out decimal skontoSteuerBetrag)
        {
            if (bilZusatz.Buchung is BuchungBilanzImport i && i.Import != null && i.VbBuchung != null && i.VbBuchung.SkontoKonto > 0 && i.VbBuchung.Skontobetrag != 0 && bilZusatz[BuchungBilZusatzBetraege.BruttoSteuer] != null)
            {
                skontoSteuerBetrag = 0;

                if (i.VbBuchung.SkontoSteuerkonto > 0 && i.VbBuchung.SkontoSteuerbetrag != 0)
                {
                    ImportExportWarnings convRetVal;
                    long importId;
                    Konto konto;
                    string value;

                    if ((convRetVal = TryGetImportKonto(Pool, i.Import.Settings, i.VbBuchung.SkontoSteuerkonto, out importId, out konto, out value)) != ImportExportWarnings.KeinError)
                    {
                        if (!i.VbBuchung.Geloescht)
                        {
                            i.Import.AddWarning(convRetVal, i.VbBuchung, value);
                        }

                        return BerechnungResults.BerechnungFehlgeschlagen;
                    }

                    decimal abs = i.VbBuchung.SkontoSteuerbetrag;

                    BuchungBilanzZusatzBetr zusatz = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.SkontoSteuer);

                    zusatz.Betrag = abs;

                    zusatz.Prozentsatz = i.VbBuchung.SkontoSteuerProzent;

                    zusatz.Konto = konto;

                    // The posting side depends on the sign, the skonto side's account type and
                    // SollHaben. For a positive amount on a debtor, Haben posts on Konto and Soll
                    // on Gegenkonto; for a creditor this is reversed. A negative amount swaps both
                    // cases and stores the negated, positive value.
                    if (abs > 0)
                    {
                        if ((skontoForKonto && bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitoren) || (!skontoForKonto && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitoren))
                        {
                            if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                            {
                                zusatz.BetragKonto = abs;
                            }
                            else
                            {
                                zusatz.BetragGegenkonto = abs;
                            }
                        }
                        else if ((skontoForKonto && bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditoren) || (!skontoForKonto && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditoren))
                        {
                            if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                            {
                                zusatz.BetragKonto = abs;
                            }
                            else
                            {
                                zusatz.BetragGegenkonto = abs;
                            }
                        }
                        else if (!skontoForKonto && (bilZusatz.Buchung.Konto.Typ != KontenTypen.Sachkonten || bilZusatz.Buchung.GKonto.Typ != KontenTypen.Sachkonten || (bilZusatz.Buchung.Steuerschluessel != null && bilZusatz.Buchung.Steuerschluessel.FindDatenWithPlanId(bilZusatz.Buchung.Belegdatum, kontenplan.Id)?.Steuerbereich != Steuerbereiche.Skonto)))
                        {
                            zusatz.BetragGegenkonto = abs;
                        }
                        else
                        {
                            zusatz.BetragKonto = abs;
                        }
                    }
                    else
                    {
                        if ((skontoForKonto && bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitoren) || (!skontoForKonto && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitoren))
                        {
                            if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                            {
                                zusatz.BetragKonto = -abs;
                            }
                            else
                            {
                                zusatz.BetragGegenkonto = -abs;
                            }
                        }
                        else if ((skontoForKonto && bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditoren) || (!skontoForKonto && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditoren))
                        {
                            if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                            {
                                zusatz.BetragKonto = -abs;
                            }
                            else
                            {
                                zusatz.BetragGegenkonto = -abs;
                            }
                        }
                        else if (skontoForKonto)
                        {
                            zusatz.BetragKonto = -abs;
                        }
                        else
                        {
                            zusatz.BetragGegenkonto = -abs;
                        }
                    }

                    // When the plain tax entry uses the same account as the skonto tax, the skonto
                    // tax magnitude is taken out of whichever side of it is filled, Konto first.
                    // Example: BetragKonto 19 with skonto tax 0.38 becomes 18.62.
                    BuchungBilanzZusatzBetr steuerZusatz = bilZusatz[BuchungBilZusatzBetraege.BruttosteuerOhneSknBetraege];

                    if (steuerZusatz != null && zusatz != null && steuerZusatz.KontoId == zusatz.KontoId)
                    {
                        if (steuerZusatz.BetragKonto != 0)
                        {
                            steuerZusatz.BetragKonto -= Math.Abs(abs);
                        }
                        else if (steuerZusatz.BetragGegenkonto != 0)
                        {
                            steuerZusatz.BetragGegenkonto -= Math.Abs(abs);
                        }
                    }

                    // The caller receives the signed imported skonto tax, not the value posted on
                    // a side.
                    skontoSteuerBetrag = abs;
                }

                return BerechnungResults.KeinError;
            }

            return base.BerechnungSkontoSteuer(kontenplan, bilZusatz, steuerbereich, stsDat, versteuerungsart, skontoForKonto, stichtag, out skontoSteuerBetrag);
        }

        /// <summary>
        /// For imported bookings with a nonzero UmbBetrag, the base Umb calculation runs against
        /// the imported UmbBetrag and UmbBetragSteuer as comparison values. Any error from the base
        /// is returned as is, before the adjustment below.
        /// </summary>
        protected sealed override BerechnungResults BerechnungUmb(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, bool steuerForKonto, bool isSkontoSts, decimal? vergleichswert, decimal? vergleichswertUmbBruttoSteuer)
        {
            if (bilZusatz.Buchung is BuchungBilanzImport i && i.Import != null && i.VbBuchung != null && i.VbBuchung.UmbBetrag != 0)
            {
                vergleichswert = i.VbBuchung.UmbBetrag;

                vergleichswertUmbBruttoSteuer = i.VbBuchung.UmbBetragSteuer;
            }

            BerechnungResults convRetVal = base.BerechnungUmb(kontenplan, bilZusatz, steuerForKonto, isSkontoSts, vergleichswert, vergleichswertUmbBruttoSteuer);

            if (convRetVal != BerechnungResults.KeinError)
            {
                return convRetVal;
            }

            // After a successful base run, for an imported booking with a BruttoSteuer entry,
            // existing UmbBrutto and UmbSteuer entries are overwritten. Both get the imported
            // UmbBetrag with a percentage of 0: UmbBrutto on the Konto side and UmbSteuer on the
            // Gegenkonto side. If either entry is missing, neither is touched.
            if (bilZusatz.Buchung is BuchungBilanzImport i2 && i2.Import != null && i2.VbBuchung != null && bilZusatz[BuchungBilZusatzBetraege.BruttoSteuer] != null)
            {
                BuchungBilanzZusatzBetr zusatz1 = bilZusatz[BuchungBilZusatzBetraege.UmbBrutto];
                BuchungBilanzZusatzBetr zusatz2 = bilZusatz[BuchungBilZusatzBetraege.UmbSteuer];

                if (zusatz1 != null && zusatz2 != null)
                {
                    zusatz1.Prozentsatz = 0;
                    zusatz1.Betrag = i2.VbBuchung.UmbBetrag;
                    zusatz1.BetragKonto = i2.VbBuchung.UmbBetrag;

                    zusatz2.Prozentsatz = 0;
                    zusatz2.Betrag = i2.VbBuchung.UmbBetrag;
                    zusatz2.BetragGegenkonto = i2.VbBuchung.UmbBetrag;
                }
            }

            return convRetVal;
        }
    }
}
