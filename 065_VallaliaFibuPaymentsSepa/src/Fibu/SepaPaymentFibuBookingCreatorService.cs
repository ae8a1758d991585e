/*
 * Turns the transactions of SEPA payment files into clearing bookings for the financial ledger,
 * with one main booking per transaction. CreateBookings groups each transaction's detailed payment
 * items through GetTransactionBookingItems and resolves their discount accounts with
 * PrepareSkontoInformationen. For each group it then decides whether to post into the main
 * booking, into a split booking per interim account, or additionally into separate discount
 * splits. Open-item postings are recorded on the transaction through AddOposBuchung.
 * SetSollHabenKennzeichen chooses debit or credit from the payment type and the amount's sign,
 * since the booking amounts are set as absolute values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.BusinessObjects;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Stammdaten;
using Vallalia.Fibu.Payments.Fibu;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Fibu.Payments.Sepa.Fibu
{
    /// <summary>
    /// Holds the settings and fiscal year of one clearing run; both fields are readonly and are
    /// read by every booking step.
    /// </summary>
    internal sealed class SepaPaymentFibuBookingCreatorService
    {
        private readonly SepaPaymentSettings _settings;
        private readonly Wirtschaftsjahr _wj;

        public SepaPaymentFibuBookingCreatorService(SepaPaymentSettings settings, Wirtschaftsjahr wj)
        {
            _settings = settings;
            _wj = wj;
        }

        /// <summary>
        /// Returns one main booking per transaction item across all files; any grouping or
        /// discount-account error aborts the whole run with a SepaPaymentException.
        /// </summary>
        public IList<BuchungBilanz> CreateBookings(List<ISepaPaymentTransactionFile> files)
        {
            var bookings = new List<BuchungBilanz>();

            // False only for SCT Instant, and that alone turns off attaching tax keys to bookings.
            var calculateGrossBookingAmount =
                _settings.PaymentType != SepaPaymentType.CreditTransferEbicsSctInstant;

            var versteuerungsart = _wj.Versteuerungsart;
            // True for every taxation mode except tax-exempt, so discount postings then carry tax
            // keys and may need per-key separation.
            var baseNetEntrySettings = versteuerungsart != Versteuerungsart.frei;

            // Den Steuerschluessel nur bei Bruttoversteuerung (bzw. vor dem Umstellungsdatum) an die Buchung haengen
            var bookTaxKey = calculateGrossBookingAmount
                             && (versteuerungsart == Versteuerungsart.Ist
                                 || versteuerungsart == Versteuerungsart.SollIst
                                 && _wj.VersteuerungAb > _settings.ClearingBookingDate);

            // Flattened so that transactions from several files are processed as one sequence, in
            // file order.
            var sepaPaymentBookingItems =
                files.SelectMany(x => x.TransactionItems);

            // Chart of accounts used when resolving the discount accounts below.
            var kp = this._wj.KontenplanId;

            foreach (var item in sepaPaymentBookingItems)
            {
                var transactionBookings = GetTransactionBookingItems(item);

                // One clearing booking can close only one open-item account, so a transaction
                // whose groups span several OposIds is rejected; this also makes First().OposId
                // below valid for every group. A transaction with no groups passes this check, but
                // First() then throws.
                var transactionDistinctOpos =
                    transactionBookings.Select(x => x.OposId).Distinct().Count();
                if (transactionDistinctOpos > 1)
                {
                    throw new SepaPaymentException(
                        "Eine Transaktion darf nicht mehr als ein Oposkonto enthalten :: " + item.NoteToPayee);
                }

                // Must run before the discount grouping further down, which uses SkontoKontoId as
                // part of its key.
                PrepareSkontoInformationen(transactionBookings, baseNetEntrySettings, kp);

                // Create Buchungssatz mit leeren Daten.
                var fibuBooking = CreateBuchung(null);

                // The amount comes from the net payment, while the direction at the next step
                // comes from the sign of the gross payment.
                fibuBooking.Betrag = Math.Abs(item.NettoPaymentAmount);
                fibuBooking.KontoId = transactionBookings.First().OposId;
                fibuBooking.GKontoId = transactionBookings.First().InterimKontoId;
                // Lists each document number once, e.g. two items for 1001 and one for 1002 give
                // "Clearing, RE: 1001,1002".
                fibuBooking.Zusatztext = "Clearing, RE: " +
                                         string.Join(",", transactionBookings.SelectMany(x => x.GetBookings()).Select(x => x.BelegNumber).Distinct());

                this.SetSollHabenKennzeichen(item.BruttoPaymentAmount, fibuBooking, true);

                foreach (var transactionBooking in transactionBookings)
                {
                    // Skontobetraege je Steuerschluessel und Skontokonto gruppieren
                    var skontoGroups = transactionBooking.GetBookings()
                        .Where(x => x.DiscountAmount != 0)
                        .GroupBy(x => new { x.SteuerschluesselId, x.SkontoKontoId },
                            (x, y) => new { Key = x, Values = y.ToList() })
                        .ToList();

                    // Total discount of this group; its sign is compared with the net payment
                    // below.
                    var skontoBetrag = skontoGroups.SelectMany(x => x.Values).Sum(x => x.DiscountAmount);

                    // A separate discount posting is needed when several tax-key/account groups
                    // exist under tax-relevant settings, when any discount account passes
                    // IsAnlagSkonto, or when discount and net payment have opposite signs
                    // (discount 5 against net -100 gives -0.05 < 0).
                    var separateSkontoBooking =
                        (baseNetEntrySettings && skontoGroups.Count > 1)
                        || skontoGroups.Any(x => OposFibuService.IsAnlagSkonto(x.Key.SkontoKontoId))
                        || (skontoBetrag != decimal.Zero
                            && transactionBooking.NettoPaymentAmount != decimal.Zero
                            && skontoBetrag / transactionBooking.NettoPaymentAmount < decimal.Zero);

                    // Defaults to the main booking; the split branch below replaces it, so later
                    // tax-key and discount handling target whichever booking carries this group.
                    IBuchung booking = fibuBooking;

                    // Several groups in one transaction always force splits, one per group with
                    // its own interim counter account.
                    if (transactionBookings.Count > 1 || separateSkontoBooking)
                    {
                        var subtractAmount = transactionBooking.NettoPaymentAmount;

                        var splitBooking = fibuBooking.CreateTeilbuchung();
                        // Reuses the main booking's loaded counter-account object only when the
                        // interim account matches; otherwise it is cleared so that GKontoId alone
                        // decides.
                        splitBooking.GKonto = transactionBooking.InterimKontoId == fibuBooking.GKontoId ? fibuBooking.GKonto : null;
                        splitBooking.GKontoId = transactionBooking.InterimKontoId;
                        splitBooking.Betrag = Math.Abs(subtractAmount);
                        splitBooking.Zusatztext = fibuBooking.Zusatztext;
                        splitBooking.ZusatzInfo.IgnoreOpos = true;
                        booking = splitBooking;

                        this.SetSollHabenKennzeichen(subtractAmount,
                            booking, false);

                        // One open-item posting per payment plan; the discount is left at 0 when
                        // separate discount splits will carry it, so it is not counted twice.
                        foreach (var zahlung in transactionBooking.GetBookings().GroupBy(x => x.OposZahlungsplanId, y => y,
                            (x, y) => new { ZahlungsplanId = x, GroupedItems = y }))
                        {
                            var opos = new OposBuchung()
                                           {
                                               Belegdatum = _settings.ClearingBookingDate,
                                               Buchung = splitBooking,
                                               OposZahlungsplanId = zahlung.ZahlungsplanId,
                                               Zahlungsbetrag = zahlung.GroupedItems.Sum(x => x.NettoPaymentAmount),
                                               Skontobetrag = separateSkontoBooking ? 0 : zahlung.GroupedItems.Sum(x => x.DiscountAmount),
                                               Quelle = Buchungsquellen.Clearing
                                           };

                            item.AddOposBuchung(opos);
                        }
                    }

                    // With several groups this hits the split, so the main booking receives a tax
                    // key only when the transaction has exactly one group.
                    if (bookTaxKey)
                    {
                        booking.SteuerschluesselId = transactionBooking.SteuerschluesselId;
                    }

                    // Here booking is always a split, because separateSkontoBooking also forces
                    // the split branch, so the cast at HauptbuchungSplitt below holds.
                    if (separateSkontoBooking)
                    {
                        // One discount split per tax-key/discount-account pair, each posted
                        // against that group's discount account.
                        foreach (var skontoGroup in skontoGroups)
                        {
                            var skontoBetraege = skontoGroup.Values.Sum(x => x.DiscountAmount);

                            var skontoBooking = fibuBooking.CreateTeilbuchung();

                            skontoBooking.HauptbuchungSplitt = (BuchungBilanzBase)booking;
                            skontoBooking.KostenstelleId = transactionBooking.KostenstelleId;
                            skontoBooking.KostentraegerId = transactionBooking.KostentraegerId;
                            skontoBooking.Betrag = Math.Abs(skontoBetraege);
                            skontoBooking.KontoId = booking.KontoId;
                            skontoBooking.GKontoId = skontoGroup.Key.SkontoKontoId;
                            // The bracketed token is written literally into the text.
                            skontoBooking.Zusatztext = "Skontobuchung zur Erfassung [HbSplittNr]";

                            skontoBooking.ZusatzInfo.Kommentare.Clear();
                            skontoBooking.SteuerschluesselId = skontoGroup.Key.SteuerschluesselId;
                            skontoBooking.ZusatzInfo.IgnoreOpos = true;

                            skontoBooking.UStVA13B = transactionBooking.UstVa13B;

                            this.SetSollHabenKennzeichen(skontoBetraege, skontoBooking,
                                false);

                            // Open-item postings for the discount side carry only a discount
                            // amount, grouped per payment plan.
                            foreach (var zahlung in skontoGroup.Values.GroupBy(x => x.OposZahlungsplanId, y => y,
                                (x, y) => new { ZahlungsplanId = x, GroupedItems = y }))
                            {
                                var opos = new OposBuchung()
                                               {
                                                   Belegdatum = _settings.ClearingBookingDate,
                                                   Buchung = skontoBooking,
                                                   OposZahlungsplanId = zahlung.ZahlungsplanId,
                                                   Skontobetrag = zahlung.GroupedItems.Sum(x => x.DiscountAmount),
                                                   Quelle = Buchungsquellen.Clearing
                                               };

                                item.AddOposBuchung(opos);
                            }
                        }

                        // Re-derived after each group's splits are added, so after the last group
                        // it reflects every split created for the transaction.
                        fibuBooking.Betrag = fibuBooking.BetragTeilbuchungen;
                    }
                    else if (skontoGroups.Count == 1)
                    {
                        // Exactly one discount group without a separate posting: the discount
                        // rides on the booking as a SkontoRichtig additional amount; with no
                        // discount groups, nothing is done.
                        var skontoGroup = skontoGroups.Single();

                        var skontoZusatz = booking.ZusatzBetraege.GetOrCreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);

                        decimal skontoBetraege = skontoGroup.Values.Sum(x => x.DiscountAmount);

                        skontoZusatz.KontoId = skontoGroup.Key.SkontoKontoId;
                        skontoZusatz.Betrag = skontoBetraege;

                        booking.KostenstelleId = transactionBooking.KostenstelleId;
                        booking.KostentraegerId = transactionBooking.KostentraegerId;

                        // The discount's tax key and the 13b flag are only set when the taxation
                        // mode is not tax-exempt.
                        if (baseNetEntrySettings)
                        {
                            skontoZusatz.SteuerschluesselId = skontoGroup.Key.SteuerschluesselId;
                            booking.UStVA13B = transactionBooking.UstVa13B;
                        }
                    }
                }

                // Once splits exist, they hold the counter accounts and open-item postings, so the
                // main booking's counter account is cleared to 0.
                if (fibuBooking.Teilbuchungen.Count > 0)
                {
                    fibuBooking.GKontoId = 0;
                }
                else
                {
                    // Without splits, the open-item postings attach to the main booking itself,
                    // grouped per payment plan across all of the transaction's items.
                    var grpBookings = transactionBookings.SelectMany(x => x.GetBookings()).GroupBy(x => x.OposZahlungsplanId, y => y,
                        (x, y) => new { ZahlungsplanId = x, GroupedItems = y });

                    foreach (var zahlung in grpBookings)
                    {
                        var opos = new OposBuchung()
                                       {
                                           Belegdatum = _settings.ClearingBookingDate,
                                           Buchung = fibuBooking,
                                           OposZahlungsplanId = zahlung.ZahlungsplanId,
                                           Zahlungsbetrag = zahlung.GroupedItems.Sum(x => x.NettoPaymentAmount),
                                           Skontobetrag = zahlung.GroupedItems.Sum(x => x.DiscountAmount),
                                           Quelle = Buchungsquellen.Clearing
                                       };

                        item.AddOposBuchung(opos);
                    }
                }

                bookings.Add(fibuBooking);
            }

            return bookings;
        }

        /// <summary>
        /// Gathers only items with a nonzero discount, hands them to OposFibuService, and
        /// afterwards requires each to carry a nonzero discount account; isSkontoSteuer receives
        /// the tax-relevance flag from CreateBookings.
        /// </summary>
        private void PrepareSkontoInformationen(IEnumerable<SepaPaymentTransactionBookingItem> items,
            bool isSkontoSteuer, long kontenplanId)
        {
            var list = items
                .SelectMany(x => x.GetBookings())
                .Where(x => x.DiscountAmount != 0).ToList();

            OposFibuService.PrepareSkontoInformationen(_settings.MandantId, list,
                isSkontoSteuer, _settings.ClearingBookingDate, kontenplanId);

            foreach (var item in list)
            {
                if (item.SkontoKontoId == 0)
                {
                    throw new SepaPaymentException(
                        string.Format("Es konnte kein gültiges Skontokonto anhand des Steuerschlüssels ermittelt werden (OposId: {0})",
                        item.OposId));
                }
            }
        }

        /// <summary>
        /// Groups a transaction's detailed payment items: each item joins the first existing group
        /// whose TryAddBooking accepts it, otherwise it starts a new group. Data items of other
        /// types than PaymentPreviewDataItem are skipped.
        /// </summary>
        public IList<SepaPaymentTransactionBookingItem> GetTransactionBookingItems(ISepaPaymentTransactionItem transaction)
        {
            var bookings = new List<SepaPaymentTransactionBookingItem>();

            foreach (var dataItem in transaction.GetDataItems().OfType<PaymentPreviewDataItem>())
            {
                foreach (var booking in
                    dataItem.DetailedPaymentItems.Select(
                        x => new SepaPaymentBookingItem(_settings.PaymentType, dataItem, x)))
                {
                    // Any stops at the first group that accepts, so an item is added to at most
                    // one group.
                    if (!bookings.Any(item => item.TryAddBooking(booking)))
                    {
                        bookings.Add(new SepaPaymentTransactionBookingItem(transaction, booking));
                    }
                }
            }

            return bookings;
        }

        /// <summary>
        /// The main booking (isPaymentAmount) is booked opposite to its splits for SCT transfers,
        /// but the same way for direct debits and SCT Instant. Zero counts as not positive, e.g. a
        /// zero direct-debit payment amount becomes Soll. Unknown payment types throw.
        /// </summary>
        private void SetSollHabenKennzeichen(decimal betrag, IBuchung booking, bool isPaymentAmount)
        {
            if (isPaymentAmount)
            {
                switch (_settings.PaymentType)
                {
                    case SepaPaymentType.DirectDebitEbicsCore:
                    case SepaPaymentType.DirectDebitEbicsB2b:
                        booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                        break;
                    case SepaPaymentType.CreditTransferEbicsSct:
                    case SepaPaymentType.CreditTransferEbicsSctInstant:
                        booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
                        break;
                    default:
                        throw new InvalidOperationException("Ungültiger Zahlungstyp: " + _settings.PaymentTypeName);
                }
            }
            else
            {
                switch (_settings.PaymentType)
                {
                    case SepaPaymentType.DirectDebitEbicsCore:
                    case SepaPaymentType.DirectDebitEbicsB2b:
                    case SepaPaymentType.CreditTransferEbicsSct:
                        booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                        break;
                    case SepaPaymentType.CreditTransferEbicsSctInstant:
                        booking.SollHaben = betrag > 0 ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
                        break;
                    default:
                        throw new InvalidOperationException("Ungültiger Zahlungstyp: " + _settings.PaymentTypeName);
                }
            }
        }

        /// <summary>
        /// Every booking of a run shares the clearing date as document date, and its yyyyMMdd text
        /// as document number; referenz is null for main bookings.
        /// </summary>
        private BuchungBilanz CreateBuchung(BuchungBilanzBase referenz)
        {
            var fibuBooking = new BuchungBilanz
                                  {
                                      HauptbuchungSplitt = referenz,
                                      MandantId = _settings.MandantId,
                                      WirtschaftsjahrId = this._wj.Id,
                                      Belegdatum = _settings.ClearingBookingDate,
                                      Belegnummer = _settings.ClearingBookingDate.ToString("yyyyMMdd"),
                                      SbExport = true,
                                      Typ = BuchungBilanzTypen.Finanzbuchhaltung,
                                      BetragTyp = BuchungswertKennzeichen.JVZ,
                                      Quelle = Buchungsquellen.Clearing,
                                      Ueberleitungsart = BuchungUeberleitungsarten.Undefiniert,
                                      Buchungscode = Buchungscodes.Sonstiges,
                                  };

            // Main bookings skip automatic open-item handling; the explicit OposBuchung entries
            // created in CreateBookings carry that link.
            fibuBooking.ZusatzInfo.IgnoreOpos = true;
            fibuBooking.ZusatzInfo.Kommentare.Clear();

            return fibuBooking;
        }
    }
}
