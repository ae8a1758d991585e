/*
 * Derives extra amounts for one booking and records each as an entry in its
 * BuchungBilanzZusatzBetraege collection. The entries are reclassification shares, cash-discount
 * (Skonto) amounts and the tax contained in them. BerechnungUmb splits a percentage of the
 * existing tax, net or gross amount onto a second account. BerechnungSkonto resolves the discount
 * account and normalises its sign through BerechnungSkontoCheckGutschrift. It then calls
 * BerechnungSkontoSteuer, which extracts the tax share and lowers any matching Steuer entry, and
 * distributes the remaining net discount between the booking's Konto and Gegenkonto sides.
 * Accounts are resolved through CacheLoadMandantKonto, which keeps a per-client dictionary in
 * cacheMandSteuerKonten, and every routine reports problems as BerechnungResults codes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


#pragma warning disable 1591
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0067
#pragma warning disable 0809
#pragma warning disable 0108

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Defines class <b>BuchungBilanzManager</b> for database-access. <br/>
    /// </summary>
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, Vallalia.ComponentModel.INotifyStatusChanged
    {
        #region routines only used in Unit-test-dll
        /// <summary>
        /// Returns None both when it adds nothing and when it adds entries, so only NoMandUmbKonto
        /// signals a failure. CheckBerechnungUmb supplies the reclassification type, percentage,
        /// account id and the umbKonto flag, which decides which of the two accounts is on the
        /// debit side. vergleichswert and vergleichswertUmbBruttoSteuer are caller values that
        /// replace a computed share when they agree with it to within one cent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual BerechnungResults BerechnungUmb(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, bool steuerForKonto, bool isSkontoSts, decimal? vergleichswert, decimal? vergleichswertUmbBruttoSteuer)
        {
            // Bookings with any of these seven codes never get reclassification entries.
            // BerechnungSkonto skips the same list.
            if (Buchungscodes.Saldovortrag == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Eroeffnungsbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Abschlussbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Umbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Ausbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Storno == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Anlagenzugang == bilZusatz.Buchung.Buchungscode
                )
                return BerechnungResults.None;
            SachkontoUmbKontotyp umbKontotyp;
            decimal umbProzent;
            long umbKontoId;
            bool umbKonto;
            // The out values are only read when CheckBerechnungUmb returns true. A false result
            // means no reclassification applies to this booking.
            if (false == this.CheckBerechnungUmb(bilZusatz.Buchung, steuerForKonto, isSkontoSts, out umbKontotyp, out umbProzent, out umbKontoId, out umbKonto))
                return BerechnungResults.None;

            // Holds the tax already computed for the booking and may be null. The Vorsteuer type
            // has nothing to split without it, while Netto and Brutto treat a missing entry as
            // zero.
            BuchungBilanzZusatzBetr zusBet = bilZusatz[BuchungBilZusatzBetraege.Steuer];
            if (zusBet == null && umbKontotyp == SachkontoUmbKontotyp.Vorsteuer)
                return BerechnungResults.None;

            // If the lookup does not yield a Sachkonto, the reclassification account counts as
            // missing for this client.
            Sachkonto konto = this.CheckBerechnungKonto(kontenplan, bilZusatz.Buchung.MandantId, null, umbKontoId) as Sachkonto;
            if (konto == null)
                return BerechnungResults.NoMandUmbKonto;

            // Only these three types add entries. Any other value falls through and returns None.
            switch (umbKontotyp)
            {
                case SachkontoUmbKontotyp.Vorsteuer:
                    // Uses the magnitude of the tax, so the share in this branch is never
                    // negative.
                    decimal sollBetrag = Math.Abs(zusBet != null ? zusBet.Betrag : 0.0m);
                    if (sollBetrag != 0)
                    {
                        // Two candidates are kept: one rounded half away from zero and one
                        // truncated toward zero. For example, a tax of 10.05 at 50 percent gives
                        // 5.025, so the rounded candidate is 5.03 and the truncated one is 5.02.
                        decimal betragNetto = Math.Round(sollBetrag * (umbProzent / 100), 2, MidpointRounding.AwayFromZero);
                        decimal betragNettoHigh = Math.Truncate(sollBetrag * (umbProzent / 100) * 100) / 100;
                        decimal betragNettoAny = betragNetto;
                        // Reconciliation with the caller's value. A value whose magnitude equals
                        // the truncated candidate selects that candidate. Otherwise a value with
                        // at most two decimals within 0.01 of either candidate is taken as it is.
                        // For 5.03/5.02, a vergleichswert of 5.02 picks 5.02, 5.04 is kept as
                        // 5.04, and 5.06 leaves 5.03.
                        if (vergleichswert != null)
                        {
                            // Compares magnitudes, so a caller value of -5.02 still selects the
                            // positive truncated candidate.
                            if (Math.Abs(vergleichswert.Value) == Math.Abs(betragNettoHigh))
                                betragNettoAny = betragNettoHigh;
                            else if (vergleichswert.Value == Math.Truncate(vergleichswert.Value * 100) / 100)
                            {
                                // The tolerance is inclusive, so a difference of exactly one cent
                                // is still accepted.
                                if (Math.Abs(vergleichswert.Value - betragNetto) <= 0.01m || 
                                    Math.Abs(vergleichswert.Value - betragNettoHigh) <= 0.01m)
                                    betragNettoAny = vergleichswert.Value;
                            }
                        }

                        // A zero share creates no entries at all.
                        if (betragNettoAny != 0)
                        {
                            // umbKonto swaps debit and credit between the reclassification account
                            // and the account of the net-to-gross amount. zusBet cannot be null
                            // here, because the Vorsteuer case returned earlier when it was
                            // missing.
                            Konto kontoSoll  = umbKonto == false ? konto : zusBet.Konto;
                            Konto kontoHaben = umbKonto == false ? zusBet.Konto : konto;

                            // Writes a pair with the same positive amount. UmbVSt carries it as
                            // BetragKonto on the debit account and UmbVStGKonto as
                            // BetragGegenkonto on the credit account.
                            BuchungBilanzZusatzBetr zusatzBetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbVSt);
                            zusatzBetr.Betrag = betragNettoAny;
                            zusatzBetr.Prozentsatz = umbProzent;
                            zusatzBetr.BetragKonto = betragNettoAny;
                            zusatzBetr.Konto = kontoSoll;
                            zusatzBetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbVStGKonto);
                            zusatzBetr.Betrag = betragNettoAny;
                            zusatzBetr.Prozentsatz = umbProzent;
                            zusatzBetr.BetragGegenkonto = betragNettoAny;
                            zusatzBetr.Konto = kontoHaben;
                        }
                    }
                    break;
                // Takes the share of the booking amount after subtracting the existing tax. For
                // example, a booking of 119.00 with tax 19.00 at 50 percent gives 50.00, which is
                // negated to -50.00 before the entries are written.
                case SachkontoUmbKontotyp.Netto:
                    decimal abzugSkonto = zusBet != null ? zusBet.Betrag : 0.0m; // falls schon vorhandenen Skonto-USt abzgl.

                    // Neither the booking amount nor the tax is made absolute here, unlike the
                    // Vorsteuer branch, so their signs carry into the share.
                    decimal betragNettoN = Math.Round((bilZusatz.Buchung.Betrag - abzugSkonto) * (umbProzent / 100), 2, MidpointRounding.AwayFromZero);
                    decimal betragNettoHighN = Math.Truncate((bilZusatz.Buchung.Betrag - abzugSkonto) * (umbProzent / 100) * 100) / 100;
                    decimal betragNettoAnyN = betragNettoN;
                    if (vergleichswert != null)
                    {
                        if (Math.Abs(vergleichswert.Value) == Math.Abs(betragNettoHighN))
                            betragNettoAnyN = betragNettoHighN;
                        else if (vergleichswert.Value == Math.Truncate(vergleichswert.Value * 100) / 100)
                        {
                            if (Math.Abs(vergleichswert.Value - betragNettoN) <= 0.01m ||
                                Math.Abs(vergleichswert.Value - betragNettoHighN) <= 0.01m)
                                betragNettoAnyN = vergleichswert.Value;
                        }
                    }

                    // Reconciliation above runs on the unnegated value. The sign flip happens only
                    // once a nonzero share is kept.
                    if (betragNettoAnyN != 0)
                    {
                        betragNettoAnyN *= -1;

                        // Without umbKonto, the booking's Konto stays on the debit side and the
                        // reclassification account takes the credit side. With umbKonto, the
                        // reclassification account is debited against the booking's GKonto.
                        Konto kontoSoll = umbKonto == false ? bilZusatz.Buchung.Konto : konto;
                        Konto kontoHaben = umbKonto == false ? konto : bilZusatz.Buchung.GKonto;

                        // Both entries of the UmbNetto pair carry the same negative amount, one as
                        // BetragKonto and one as BetragGegenkonto.
                        BuchungBilanzZusatzBetr zusatzBetr2 = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbNetto);
                        zusatzBetr2.Betrag = betragNettoAnyN;
                        zusatzBetr2.Prozentsatz = umbProzent;
                        zusatzBetr2.BetragKonto = betragNettoAnyN;
                        zusatzBetr2.Konto = kontoSoll;
                        zusatzBetr2 = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbNettoGKonto);
                        zusatzBetr2.Betrag = betragNettoAnyN;
                        zusatzBetr2.Prozentsatz = umbProzent;
                        zusatzBetr2.BetragGegenkonto = betragNettoAnyN;
                        zusatzBetr2.Konto = kontoHaben;
                    }
                    break;
                // Gross reclassification: the gross share is booked through the UmbBrutto pair
                // with the tax portion taken out of the side amounts. That tax portion is booked
                // separately through the UmbBruttoSteuer pair.
                case SachkontoUmbKontotyp.Brutto:
                    decimal abzugSkonto2 = zusBet != null ? zusBet.Betrag : 0.0m; // falls schon vorhandenen Skonto-USt abzgl.

                    // Unlike Netto, the share here is taken from the full booking amount. The
                    // cash-discount tax is handled separately below as betragUst.
                    decimal betragR = Math.Round(bilZusatz.Buchung.Betrag * (umbProzent / 100), 2, MidpointRounding.AwayFromZero);
                    // Truncated candidate for the reconciliation below, as in the other two
                    // branches.
                    decimal betragHighR = Math.Truncate(bilZusatz.Buchung.Betrag * (umbProzent / 100) * 100) / 100;
                    decimal betragAnyR=betragR;
                    if (vergleichswert != null)
                    {
                        if (Math.Abs(vergleichswert.Value) == Math.Abs(betragHighR))
                            betragAnyR = betragHighR;
                        else if (vergleichswert.Value == Math.Truncate(vergleichswert.Value * 100) / 100)
                        {
                            if (Math.Abs(vergleichswert.Value - betragR) <= 0.01m ||
                                Math.Abs(vergleichswert.Value - betragHighR) <= 0.01m)
                                betragAnyR = vergleichswert.Value;
                        }
                    }

                    // Worked case: a booking of 119.00 at 50 percent gives 59.50, which becomes
                    // -59.50 here.
                    if (betragAnyR != 0)
                    {
                        betragAnyR *= -1;

                        Konto kontoSoll = umbKonto == false ? bilZusatz.Buchung.Konto : konto;
                        Konto kontoHaben = umbKonto == false ? konto : bilZusatz.Buchung.GKonto;

                        // Share of the existing tax. It stays zero when there is no tax entry or
                        // the tax is zero.
                        decimal betragUst = 0.0m;

                        if (zusBet != null && abzugSkonto2!=0)
                        {
                            // Sign trace for a tax of 19.00 at 50 percent: 9.50, then -9.50. If
                            // umbKonto and steuerForKonto are equal, it flips back to 9.50. It
                            // flips once more when umbKonto is false and the booking is Haben, so
                            // false/false/Haben ends at -9.50.
                            betragUst = Math.Round(abzugSkonto2 * (umbProzent / 100), 2, MidpointRounding.AwayFromZero);

                            betragUst *= -1;

                            if ((umbKonto == true && steuerForKonto == true)
                                || (umbKonto == false && steuerForKonto == false))
                                betragUst *= -1;

                            if (umbKonto == false && bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                                betragUst *= -1;
                        }

                        // The caller's tax value is first given the sign of betragUst. It then
                        // goes through the same truncate-or-within-one-cent reconciliation as the
                        // main share.
                        if (vergleichswertUmbBruttoSteuer != null)
                        {
                            if(vergleichswertUmbBruttoSteuer < 0 && betragUst > 0)
                                vergleichswertUmbBruttoSteuer = -vergleichswertUmbBruttoSteuer.Value;
                            else if (vergleichswertUmbBruttoSteuer > 0 && betragUst < 0)
                                vergleichswertUmbBruttoSteuer = -vergleichswertUmbBruttoSteuer.Value;

                            // Truncated counterpart of betragUst, used only for the comparison
                            // with the caller's value.
                            decimal betragUstH = Math.Truncate(betragUst * 100) / 100;
                            if (Math.Abs(vergleichswertUmbBruttoSteuer.Value) == Math.Abs(betragUstH))
                                betragUst = betragUstH;
                            else if (vergleichswertUmbBruttoSteuer.Value == Math.Truncate(vergleichswertUmbBruttoSteuer.Value * 100) / 100)
                            {
                                if (Math.Abs(vergleichswertUmbBruttoSteuer.Value - betragUst) <= 0.01m ||
                                    Math.Abs(vergleichswertUmbBruttoSteuer.Value - betragUstH) <= 0.01m)
                                    betragUst = vergleichswertUmbBruttoSteuer.Value;
                            }
                        }

                        // Betrag holds the whole gross share, but the side amounts exclude the tax
                        // portion. With -59.50 and a tax share of -9.50, BetragKonto and
                        // BetragGegenkonto are -50.00.
                        BuchungBilanzZusatzBetr zusatzBetr3 = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbBrutto);
                        zusatzBetr3.Betrag = betragAnyR;
                        zusatzBetr3.Prozentsatz = umbProzent;
                        zusatzBetr3.BetragKonto = betragAnyR - betragUst;
                        zusatzBetr3.Konto = kontoSoll;
                        zusatzBetr3 = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbBruttoGKonto);
                        zusatzBetr3.Betrag = betragAnyR;
                        zusatzBetr3.Prozentsatz = umbProzent;
                        zusatzBetr3.BetragGegenkonto = betragAnyR - betragUst;
                        zusatzBetr3.Konto = kontoHaben;

                        // umKehrBuchung
                        //   Steuerkonto
                        if (betragUst != 0)
                        {
                            // The sides are the reverse of the Vorsteuer branch. Without umbKonto,
                            // the tax account is debited against the reclassification account.
                            kontoSoll = umbKonto == false ? zusBet.Konto : konto;
                            kontoHaben = umbKonto == false ? konto : zusBet.Konto;

                            // The UmbBruttoSteuer pair books the tax share with the same amount on
                            // both sides.
                            BuchungBilanzZusatzBetr zusatzBetr2 = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbBruttoSteuer);
                            zusatzBetr2.Betrag = betragUst;
                            zusatzBetr2.Prozentsatz = umbProzent;
                            zusatzBetr2.BetragKonto = betragUst;
                            zusatzBetr2.Konto = kontoSoll;
                            zusatzBetr2 = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.UmbBruttoSteuerGKonto);
                            zusatzBetr2.Betrag = betragUst;
                            zusatzBetr2.Prozentsatz = umbProzent;
                            zusatzBetr2.BetragGegenkonto = betragUst;
                            zusatzBetr2.Konto = kontoHaben;
                        }
                    }
                    break;
            }

            // All non-error paths end here, whether or not entries were added.
            return BerechnungResults.None;
        }

        /// <summary>
        /// Normalises the sign of the discount entry. Its Betrag first becomes absolute, then it is
        /// negated for the credit-note combinations listed below. Afterwards the sign depends only
        /// on those conditions, not on the incoming sign. It runs only when the booking has a tax
        /// key and a Gegenkonto, and GetKontenZuweisungSkonto reports a Konto or Gegenkonto
        /// assignment.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void BerechnungSkontoCheckGutschrift(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, BuchungBilanzZusatzBetr skonto, DateTime stichtag)
        {
            // Without a tax key or Gegenkonto, the entry keeps its incoming amount and sign.
            if(bilZusatz.Buchung.Steuerschluessel != null && bilZusatz.Buchung.GKonto != null)
            {
                BuchungKontenzuweisungen kontenzuweisung = GetKontenZuweisungSkonto(bilZusatz.Buchung, false);
                if ((kontenzuweisung & BuchungKontenzuweisungen.Gegenkonto) == BuchungKontenzuweisungen.Gegenkonto
                    || (kontenzuweisung & BuchungKontenzuweisungen.Konto) == BuchungKontenzuweisungen.Konto)
                {
                    skonto.Betrag = Math.Abs(skonto.Betrag);

                    // Negative cases: a debtor Gegenkonto with Haben, a creditor with Soll, or a
                    // ledger account with Soll and tax area UST. A ledger account with Haben also
                    // counts when the tax area is not UST. That last test is also true when no tax
                    // data exists for the date and plan, because the null result differs from UST.
                    if ((bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor
                       && bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                       || (bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor
                       && bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                       || (bilZusatz.Buchung.GKonto.Typ == KontenTypen.Sachkonto
                       && bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll
                       && bilZusatz.Buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0)?.Steuerbereich == Steuerbereiche.UST)
                       || (bilZusatz.Buchung.GKonto.Typ == KontenTypen.Sachkonto
                       && bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben
                       && bilZusatz.Buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0)?.Steuerbereich != Steuerbereiche.UST)
                       )
                    {
                        // Gutschrift: _btr_skonto_bet.

                        skonto.Betrag = skonto.Betrag * -1;
                    }
                }
            }
        }

        /// <summary>
        /// Order of work: validate the discount entry and its account, fix the sign, decide the
        /// side, compute the tax, then split the net amount. skontoForKonto is reassigned from the
        /// account types, so the parameter only matters for combinations not covered below. The
        /// SkontoGKontoRichtig entry is added before the final check. That entry stays in the
        /// collection even when SkontoSameBetraege is returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual BerechnungResults BerechnungSkonto(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, Steuerbereiche steuerbereich, ISteuerschluesseldaten stsDat, Versteuerungsart versteuerungsart, bool skontoForKonto, DateTime stichtag)
        {
            // A booking without a discount entry needs no calculation.
            BuchungBilanzZusatzBetr skonto = bilZusatz[BuchungBilZusatzBetraege.SkontoRichtig];
            if (skonto == null)
                return BerechnungResults.None;

            // Same excluded booking codes as BerechnungUmb.
            if (Buchungscodes.Saldovortrag == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Eroeffnungsbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Abschlussbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Umbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Ausbuchung == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Storno == bilZusatz.Buchung.Buchungscode
                || Buchungscodes.Anlagenzugang == bilZusatz.Buchung.Buchungscode
                )
                return BerechnungResults.None;

            // The discount account comes from the tax data only when none was set. Any account id
            // is then replaced by the client's own ledger account, or by 0 if none
            // exists.
            if (stsDat != null && skonto.KontoId == 0)
                skonto.KontoId = stsDat.KontoSkontiId;
            // Uses the entry's own account object first, then the id lookup. A missing or archived
            // account falls back to the client-specific account that CacheLoadMandantKonto maps
            // from that id.
            if (skonto.KontoId > 0)
            {
                Konto konto = skonto.Konto ?? this.CacheLoadKonto(skonto.KontoId);
                if (konto == null || konto.ArchivKz != ArchivKennzeichnen.None)
                    konto = this.CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, skonto.KontoId, true);
                // Only an active Sachkonto is accepted as a discount account. Anything else clears
                // the id.
                if (konto == null || konto.ArchivKz != ArchivKennzeichnen.None || konto.Typ != KontenTypen.Sachkonto)
                    skonto.KontoId = 0;
                else
                    skonto.KontoId = konto.Id;
            }
            // Stops before any entry is created when no usable discount account exists.
            if (skonto.KontoId == 0)
                return BerechnungResults.NoMandSkontoKonto;

            // Must run before the split below, because the positive and negative branches choose
            // their sides from this sign.
            this.BerechnungSkontoCheckGutschrift(kontenplan, bilZusatz, skonto, stichtag);

            // Wird das Skontokonto direkt im Konto geführt wird der neue _btr_skonto_bet. nur zur Information berechnet und nicht gebucht.
            Sachkonto bKonto = bilZusatz.Buchung.Konto as Sachkonto;
            // A ledger Konto with a ledger Gegenkonto puts the discount on the Konto side only
            // when the Gegenkonto is a money account. A ledger Konto with a debtor or creditor
            // Gegenkonto puts it on the Gegenkonto side. A debtor or creditor Konto with a ledger
            // Gegenkonto puts it on the Konto side. Other combinations keep the passed value.
            if (bKonto != null)
            {
                Sachkonto bGKonto = bilZusatz.Buchung.GKonto as Sachkonto;
                if (bGKonto != null)
                {
                    skontoForKonto = bGKonto.IsGeldkonto == true ? true : false;
                }
                else if (bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor || bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor)
                {
                    skontoForKonto = false;
                }
            }
            else if (bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitor || bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditor)
            {
                Sachkonto bGegenkonto = bilZusatz.Buchung.GKonto as Sachkonto;
                if (bGegenkonto != null)
                    skontoForKonto = true;
            }
            else if (bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor || bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor)
            {
                if (bKonto != null)
                    skontoForKonto = false;
            }

            // Without tax data the tax part stays zero, so the whole discount is treated as net.
            decimal skontoSteuerBetrag = 0;
            if (stsDat != null)
            {
                // Any non-None result from the tax step aborts before the SkontoGKontoRichtig
                // entry exists.
                BerechnungResults bilErgebnis = this.BerechnungSkontoSteuer(kontenplan, bilZusatz, steuerbereich, stsDat, versteuerungsart, skontoForKonto, stichtag, out skontoSteuerBetrag);
                if (bilErgebnis != BerechnungResults.None)
                    return bilErgebnis;
            }

            // aufwandskonto betrag skonto + steuer nt
            BuchungBilanzZusatzBetr zusatzBetr = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.SkontoGKontoRichtig);
            // The counter entry sits on the booking's own account or its Gegenkonto, following
            // skontoForKonto.
            zusatzBetr.KontoId = skontoForKonto == true ? bilZusatz.Buchung.KontoId : bilZusatz.Buchung.GKontoId;
            zusatzBetr.Betrag = skonto.Betrag;

            // The net discount, for example 11.90 minus 1.90 tax gives 10.00. It always goes into
            // the skonto entry.
            decimal skontoVorSteuerBetrag = skonto.Betrag - skontoSteuerBetrag;
            // The amount for the counter entry starts as the net value. It becomes the gross
            // discount when the side it is booked on is not a Sachkonto. It also becomes gross
            // when both accounts are ledger accounts and the booking has no tax key, or its tax
            // data is AnpassungMwstSatz.
            decimal skontoVorSteuerBetrag2 = skonto.Betrag - skontoSteuerBetrag;

            // Wird das Skontokonto direkt im Konto geführt wird der neue _btr_skonto_bet. nur zur Information berechnet und nicht gebucht.
            if (
                (skontoForKonto == true && bilZusatz.Buchung.Konto.Typ != KontenTypen.Sachkonto)
                || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ != KontenTypen.Sachkonto)
                )
                skontoVorSteuerBetrag2 = skonto.Betrag;
            else if (bilZusatz.Buchung.Konto.Typ == KontenTypen.Sachkonto && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Sachkonto)
            {
                // Without a tax key the discount carries no separate tax, so the counter entry
                // gets the full amount.
                if (bilZusatz.Buchung.Steuerschluessel == null)
                    skontoVorSteuerBetrag2 = skonto.Betrag;
                else
                {
                    // A missing tax key record leaves the net value in place.
                    ISteuerschluesseldaten stsDat2 = bilZusatz.Buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                    if (stsDat2 != null && stsDat2.Steuerbereich == Steuerbereiche.AnpassungMwstSatz)
                        skontoVorSteuerBetrag2 = skonto.Betrag;
                }
            }

            // Positive discount: a debtor with Soll or a creditor with Haben puts the net amount
            // on the skonto entry's Konto side. The opposite flag puts it on the Gegenkonto side.
            // Example: debtor Gegenkonto, Soll, 11.90 with 1.90 tax gives skonto.BetragKonto 10.00
            // and zusatzBetr.BetragGegenkonto 11.90.
            if (skonto.Betrag > 0)
            {
                if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor))
                {
                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                    {
                        skonto.BetragKonto = skontoVorSteuerBetrag;
                        // On the Konto side, the counter amount is negated when the booking amount
                        // itself is negative.
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = skontoVorSteuerBetrag2 * (bilZusatz.Buchung.Betrag < 0 && skontoForKonto == true ? -1 : 1);
                    }
                    else
                    {
                        // The mirrored case stores a negative Gegenkonto amount in the counter
                        // entry when it sits on the Gegenkonto.
                        skonto.BetragGegenkonto = skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = -skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = skontoVorSteuerBetrag2;
                    }
                }
                else if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor))
                {
                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                    {
                        skonto.BetragKonto = skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = skontoVorSteuerBetrag2 * (bilZusatz.Buchung.Betrag < 0 && skontoForKonto == true ? -1 : 1);
                    }
                    else
                    {
                        skonto.BetragGegenkonto = skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = -skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = skontoVorSteuerBetrag2;
                    }
                }
                else if (skontoForKonto == false)
                {
                    // Neither side is a debtor or creditor. The skonto entry then takes the side
                    // opposite the counter entry.
                    skonto.BetragKonto = skontoVorSteuerBetrag;
                    zusatzBetr.BetragGegenkonto = skontoVorSteuerBetrag2;
                }
                else
                {
                    skonto.BetragGegenkonto = skontoVorSteuerBetrag;
                    zusatzBetr.BetragKonto = skontoVorSteuerBetrag2;
                }
            }
            else
            {
                // Negative discount: every amount is negated, so the stored values come out
                // positive. For example, -11.90 with -1.90 tax gives a net of -10.00, stored as
                // 10.00. Debtors with Haben and creditors with Soll use the Konto side of the
                // skonto entry here.
                if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor))
                {
                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                    {
                        skonto.BetragKonto = -skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = -skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = -skontoVorSteuerBetrag2 * (bilZusatz.Buchung.Betrag < 0 && skontoForKonto == true ? -1 : 1);
                    }
                    else
                    {
                        skonto.BetragGegenkonto = -skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = -skontoVorSteuerBetrag2;
                    }
                }
                else if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor))
                {
                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                    {
                        skonto.BetragKonto = -skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = -skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = -skontoVorSteuerBetrag2 * (bilZusatz.Buchung.Betrag < 0 && skontoForKonto == true ? -1 : 1);
                    }
                    else
                    {
                        skonto.BetragGegenkonto = -skontoVorSteuerBetrag;
                        if (skontoForKonto == false)
                            zusatzBetr.BetragGegenkonto = skontoVorSteuerBetrag2;
                        else
                            zusatzBetr.BetragKonto = -skontoVorSteuerBetrag2;
                    }
                }
                else if (skontoForKonto == false)
                {
                    skonto.BetragKonto = -skontoVorSteuerBetrag;
                    zusatzBetr.BetragGegenkonto = -skontoVorSteuerBetrag2;
                }
                else
                {
                    // Unlike the positive branch, this case picks the sides from the booking's
                    // Soll/Haben flag.
                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                    {
                        skonto.BetragKonto = -skontoVorSteuerBetrag;
                        zusatzBetr.BetragGegenkonto = -skontoVorSteuerBetrag2;
                    }
                    else
                    {
                        skonto.BetragGegenkonto = -skontoVorSteuerBetrag;
                        zusatzBetr.BetragKonto = -skontoVorSteuerBetrag2;
                    }
                }
            }
            if (skonto != null && zusatzBetr != null)
            {
                IBuchung iBuchung = bilZusatz.Buchung as IBuchung;
                // Reports SkontoSameBetraege when the skonto entry and the counter entry both have
                // a nonzero amount on the same side. A booking whose ZusatzInfo sets
                // DontCheckSkontoSameBetraege skips this check.
                if (iBuchung == null || (iBuchung.ZusatzInfo.DontCheckOnSteuerberechnung & BuchungDontCheckOnSteuerberechnungTypes.DontCheckSkontoSameBetraege) == 0)
                {
                    if ((skonto.BetragKonto != 0 && zusatzBetr.BetragKonto != 0) || (skonto.BetragGegenkonto != 0 && zusatzBetr.BetragGegenkonto != 0))
                        return BerechnungResults.SkontoSameBetraege;
                }
            }
            // Reached also when entries were created, so None means success.
            return BerechnungResults.None;
        }

        /// <summary>
        /// Extracts the tax contained in the gross discount and books it as a SkontoSteuerRichtig
        /// entry. Example: 11.90 at 19 percent gives 11.90 / 1.19 * 0.19 = 1.90. A SteuersatzRed of
        /// 50 lowers this to 0.95. The computed amount is returned through skontoSteuerBetrag, so
        /// the caller can subtract it from the net discount.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual BerechnungResults BerechnungSkontoSteuer(Kontenplan kontenplan, BuchungBilanzZusatzBetraege bilZusatz, Steuerbereiche steuerbereich, ISteuerschluesseldaten stsDat, Versteuerungsart versteuerungsart, bool skontoForKonto, DateTime stichtag, out decimal skontoSteuerBetrag)
        {
            // Zero is the result for every early exit and for tax areas that are not handled.
            skontoSteuerBetrag = 0;

            BuchungBilanzZusatzBetr skonto = bilZusatz[BuchungBilZusatzBetraege.SkontoRichtig];
            if (skonto == null)
                return BerechnungResults.None;

            BuchungBilanzZusatzBetr skontoSteuer = null;
            // skonto steuernt skonto
            if (stsDat.Steuersatz != 0)
            {
                // Only these three tax areas yield a discount tax. Other areas leave the amount at
                // zero.
                if (steuerbereich == Steuerbereiche.UST || steuerbereich == Steuerbereiche.Grunderwerbsteuer || steuerbereich == Steuerbereiche.Unbewegt)
                {
                    decimal ratio = (decimal)stsDat.Steuersatz / 100;
                    decimal betr = skonto.Betrag / (1 + ratio) * ratio;
                    if (stsDat.SteuersatzRed > 0)
                        betr -= betr * ((decimal)stsDat.SteuersatzRed / 100);
                    // Rounding happens after the reduction, so the reduced rate works on the
                    // unrounded tax.
                    betr = Math.Round(betr, 2, MidpointRounding.AwayFromZero);
                    if (betr != 0)
                    {
                        long kontoId = stsDat.KontoFaelligId;
                        // With receipt-based taxation, the not-yet-due tax account replaces the
                        // due one. This applies to a money account booked against a debtor
                        // Gegenkonto, and to a debtor Konto booked against a debtor or
                        // money-account Gegenkonto. It also applies to a creditor Konto booked
                        // against a debtor Gegenkonto.
                        if (versteuerungsart == Versteuerungsart.Vereinnahmungsseitig)
                        {
                            Sachkonto bKonto = bilZusatz.Buchung.Konto as Sachkonto;
                            if (bKonto != null)
                            {
                                if (bKonto.IsGeldkonto == true && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor)
                                    kontoId = stsDat.KontoNichtFaelligId;
                            }
                            else if (bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitor)
                            {
                                Sachkonto bGKonto = bilZusatz.Buchung.GKonto as Sachkonto;
                                if (bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor
                                    || (bGKonto != null && bGKonto.IsGeldkonto == true)
                                    )
                                    kontoId = stsDat.KontoNichtFaelligId;
                            }
                            else if (bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditor && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor)
                                kontoId = stsDat.KontoNichtFaelligId;
                        }
                        // A non-positive account id creates no entry. The amount is still returned
                        // below, so the caller subtracts it anyway.
                        if (kontoId > 0)
                        {
                            // A missing client account aborts before the entry is created, and
                            // skontoSteuerBetrag stays zero.
                            Sachkonto konto = this.CacheLoadMandantKonto(kontenplan, bilZusatz.Buchung.MandantId, kontoId, true);
                            if (konto == null)
                                return BerechnungResults.NoMandSteuerKonto;

                            skontoSteuer = bilZusatz.CreateZusatz(BuchungBilZusatzBetraege.SkontoSteuerRichtig);
                            skontoSteuer.Betrag = betr;
                            skontoSteuer.Prozentsatz = stsDat.Steuersatz;
                            skontoSteuer.Konto = konto;

                            // Side choice mirrors the net split in BerechnungSkonto. For neither
                            // debtor nor creditor with skontoForKonto false, the Konto side is
                            // used under the same conditions that make the counter entry there
                            // gross.
                            if (betr > 0)
                            {
                                if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor))
                                {
                                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                                        skontoSteuer.BetragKonto = betr;
                                    else
                                        skontoSteuer.BetragGegenkonto = betr;
                                }
                                else if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor))
                                {
                                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                                        skontoSteuer.BetragKonto = betr;
                                    else
                                        skontoSteuer.BetragGegenkonto = betr;
                                }
                                else if (skontoForKonto == false)
                                {
                                    bool steuerInKonto = false;
                                    if (bilZusatz.Buchung.Konto.Typ == KontenTypen.Sachkonto && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Sachkonto)
                                    {
                                        if (bilZusatz.Buchung.Steuerschluessel == null)
                                            steuerInKonto = true;
                                        else
                                        {
                                            ISteuerschluesseldaten sDat = bilZusatz.Buchung.Steuerschluessel.FindDatenWithPlanId(stichtag, kontenplan?.Id ?? 0);
                                            steuerInKonto = sDat != null && sDat.Steuerbereich == Steuerbereiche.AnpassungMwstSatz;
                                        }
                                    }
                                    if (steuerInKonto)
                                        skontoSteuer.BetragKonto = betr;
                                    else
                                        skontoSteuer.BetragGegenkonto = betr;
                                }
                                else
                                    skontoSteuer.BetragKonto = betr;
                            }
                            else
                            {
                                // A negative tax is stored negated, so the side amount is
                                // positive.
                                if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Debitor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Debitor))
                                {
                                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Haben)
                                        skontoSteuer.BetragKonto = -betr;
                                    else
                                        skontoSteuer.BetragGegenkonto = -betr;
                                }
                                else if ((skontoForKonto == true && bilZusatz.Buchung.Konto.Typ == KontenTypen.Kreditor) || (skontoForKonto == false && bilZusatz.Buchung.GKonto.Typ == KontenTypen.Kreditor))
                                {
                                    if (bilZusatz.Buchung.SollHaben == SollHabenKennzeichen.Soll)
                                        skontoSteuer.BetragKonto = -betr;
                                    else
                                        skontoSteuer.BetragGegenkonto = -betr;
                                }
                                else if (skontoForKonto == true)
                                    skontoSteuer.BetragKonto = -betr;
                                else
                                    skontoSteuer.BetragGegenkonto = -betr;
                            }

                            // Skonto an (vorhandene) UST anpassen
                            BuchungBilanzZusatzBetr umb = bilZusatz[BuchungBilZusatzBetraege.Steuer];
                            // When the existing tax entry uses the same account, its Konto side is
                            // reduced by the discount tax, or its Gegenkonto side if Konto is
                            // zero. The magnitude is subtracted whatever its sign. For example, a
                            // BetragKonto of 19.00 with a discount tax of 1.90 becomes 17.10.
                            if (skontoSteuer != null && umb != null)
                            {
                                if (umb.KontoId == skontoSteuer.KontoId)
                                {
                                    if (umb.BetragKonto != 0)
                                        umb.BetragKonto -= Math.Abs(betr);
                                    else if (umb.BetragGegenkonto != 0)
                                        umb.BetragGegenkonto -= Math.Abs(betr);
                                }
                            }
                        }
                        // Set whenever the tax is nonzero, including when no account id was
                        // available.
                        skontoSteuerBetrag = betr;
                    }
                }
            }

            return BerechnungResults.None;
        }
        #endregion

        /// <summary>
        /// Returns the client's Sachkonto for an account id, caching each result per client, nulls
        /// included. A failed lookup is not repeated while cacheMandSteuerKonten holds it. A
        /// kontoId of zero returns null without touching the cache. With isArchivKontoId, the id is
        /// mapped to the client's own account before loading. Without it, the id is loaded
        /// directly.
        /// </summary>
        protected Sachkonto CacheLoadMandantKonto(Kontenplan kontenplan, long mandantId, long kontoId, bool isArchivKontoId)
        {
            if (kontoId == 0)
                return null;
            Dictionary<long, Sachkonto> mandSteuerKonten;
            // Creates the client's dictionary on first use, so later calls for the same client
            // share it.
            if (this.cacheMandSteuerKonten.TryGetValue(mandantId, out mandSteuerKonten) == false)
            {
                mandSteuerKonten = new Dictionary<long, Sachkonto>();
                this.cacheMandSteuerKonten.Add(mandantId, mandSteuerKonten);
            }
            Sachkonto konto;
            if (mandSteuerKonten.TryGetValue(kontoId, out konto))
                return konto;

            SachkontenManager sMgr = this.GetManager<SachkontenManager>();
            if (isArchivKontoId)
            {
                // A result of zero means no client account is mapped to this id yet, which starts
                // the fallbacks below.
                long id = sMgr.LoadMandantenArchivKonto(mandantId, kontoId);
                if (id == 0)
                {
                    if (kontenplan != null)
                    {
                        Sachkonto k;
                        // Looks up the account numbers assigned to the id. The first pair whose
                        // key equals the plan's Nummer supplies the number to search for in the
                        // client's accounts.
                        if (sMgr.LoadList(new long[] { kontoId }).TryGetValue(kontoId, out k)
                            && sMgr.LoadKontenzuordnungArchiv(k.ArchivKz).TryGetValue(kontoId, out List<KeyValuePair<long, string>> n)) // muss zuerst synchron bleiben
                        {
                            string num = "";
                            foreach (KeyValuePair<long, string> d in n)
                            {
                                if (d.Key == kontenplan.Nummer)
                                {
                                    num = d.Value;
                                    break;
                                }
                            }
                            // An empty number or zero counts as no assignment.
                            if (!string.IsNullOrEmpty(num) && num != "0")
                            {
                                // If the number is not found, TryGetValue leaves id at zero and
                                // the import below runs.
                                sMgr.FindKontoIdWithKontonummer(mandantId, kontenplan.Nummer, ArchivKennzeichnen.None, new List<string>(new string[] { num })).TryGetValue(num, out id);
                            }
                        }
                    }
                    if (id == 0)
                    {
                        // Imports the account into the client, then repeats the mapping lookup.
                        // KontoAdded is raised only when that second lookup succeeds.
                        sMgr.ImportSachkontenMandant(mandantId, new long[] { kontoId }); // muss zuerst synchron bleiben
                        id = sMgr.LoadMandantenArchivKonto(mandantId, kontoId);
                        if (id > 0)
                            this.OnKontoAdded(EventArgs.Empty);
                    }
                }
                if (id > 0)
                    konto = sMgr.LoadSachkonto(id);
            }
            else
                konto = sMgr.LoadSachkonto(kontoId);

            // Stores the result even when it is null.
            mandSteuerKonten.Add(kontoId, konto);
            return konto;
        }

        /// <summary>
        /// Raises BerechnungInfo if any handler is attached.
        /// </summary>
        protected virtual void OnBerechnungInfo(BerechnungInfoEventArgs e)
        {
            this.BerechnungInfo?.Invoke(this, e);
        }

        /// <summary>
        /// Raised by CacheLoadMandantKonto after an account was imported for a client.
        /// </summary>
        protected virtual void OnKontoAdded(EventArgs e)
        {
            this.KontoAdded?.Invoke(this, e);
        }

        /// <summary>
        /// Switches off loading of documents, comments, multi-booking offset ids and asset ids for
        /// a load that needs only the booking values.
        /// </summary>
        internal static void BeforeLoadBuchungswerteOhneZusatzdaten(object osender, BeforeLoadBuchungswerteEventArgs eargs)
        {
            eargs.LoadHasDokumente = false;
            eargs.LoadHasKommentare = false;
            eargs.LoadMultiBuchungVerrechnungIds = false;
            eargs.LoadWirtschaftsgutIds = false;
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 0168
#pragma warning restore 0219
#pragma warning restore 0067
#pragma warning restore 0809
#pragma warning restore 0108
