/*
 * Performs the OPOS settlement (OposAusgleich) for a booking, or only validates it. The booking's
 * OPOS entries must match its amount. Referenced accounts, payment plans, documents and the fiscal
 * year are loaded, and each entry is split by tax and cost information. Tax keys and Skonto
 * accounts are then checked. On generation the booking is either updated in place or split into
 * generated part bookings, with extra Skonto part bookings where needed. Generate and Validate
 * share one path. Each call resets the collected main bookings and the generated flag, so
 * GetBuchungen works only after the latest call was a successful Generate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Math;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.Sepa.Fibu;
using Vallalia.Fibu.Payments.UI.Helpers;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Fibu.Payments.UI.Services
{
    /// <summary>
    /// Repositories come from ServiceBase.ResolveRepository, always with the unit of work held
    /// here. Each is opened in a using block only for the step that needs it.
    /// </summary>
    public class OposAusgleichService :
        ServiceBase
    {
        /// <summary>
        /// Handed to every repository resolved here and to OposFibuService. The parameterless
        /// constructor leaves it null.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Main bookings touched by the last generation run. It is cleared at the start of every
        /// GenerateOrValidate call and filled only when not validating.
        /// </summary>
        private readonly IList<BuchungBilanz> _fibuBuchungen = new List<BuchungBilanz>();
        /// <summary>
        /// True only after a non-validation run that succeeded. GetBuchungen checks it.
        /// </summary>
        private bool _isGenerated;


        /// <summary>
        /// Leaves the unit of work null, so every repository is resolved with a null unit of work.
        /// </summary>
        public OposAusgleichService()
        { }

        public OposAusgleichService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }


        /// <summary>
        /// Convenience wrapper that flattens the result. The message may be null on success, and a
        /// null result counts as failure.
        /// </summary>
        public bool Generate(IBuchung buchung, out string message)
        {
            GenerateResult result = Generate(buchung);
            message = result?.Message;
            return result?.HasSucceeded == true;
        }

        /// <summary>
        /// Runs all checks and then rewrites the booking and its part bookings.
        /// </summary>
        public GenerateResult Generate(IBuchung buchung)
        {
            return GenerateOrValidate(buchung, false);
        }

        /// <summary>
        /// Runs the same checks as Generate but returns before any booking amount, side, text or
        /// part booking is written. Navigation loading, creation of the split lists and clearing of
        /// cost IDs still happen.
        /// </summary>
        public GenerateResult Validate(IBuchung buchung)
        {
            return GenerateOrValidate(buchung, true);
        }

        /// <summary>
        /// Chooses between two paths. A top-level main booking with live part bookings has each
        /// eligible part settled on its own. Any other booking is settled directly.
        /// </summary>
        private GenerateResult GenerateOrValidate(IBuchung referenz, bool isValidation)
        {
            // Prepares a part booking for a rerun. Skonto on each OPOS entry is recomputed from
            // its splits, and parts generated earlier from this part are removed. The parts are
            // matched by object reference through HauptbuchungSplitt. Bookings that are not a
            // BuchungBilanzTeil, or that have no main booking, are left alone.
            void DeleteGeneratedTeilbuchungenFromTeilbuchung(IBuchung teilBuchung)
            {
                if (!(teilBuchung is BuchungBilanzTeil teil))
                {
                    return;
                }

                IHauptBuchung haupt = teil.HauptBuchung;

                if (haupt == null)
                {
                    return;
                }

                foreach (BuchungZusatzinfoOpos oposInfo in teil.ZusatzInfo.OposList)
                {
                    oposInfo.Skontobetrag = oposInfo.OposAufteilung.Sum(x => x.Skontobetrag);
                }

                // The snapshot from ToList keeps the removals from changing the sequence that is
                // being enumerated.
                foreach (BuchungBilanzTeil generiert in haupt
                                                          .Teilbuchungen
                                                          .Where(x =>
                                                                      !x.Geloescht &&
                                                                      x.ZusatzInfo.IsOposAusgleichGenerated &&
                                                                      x.HauptbuchungSplitt == teil)
                                                          .ToList())
                {
                    haupt.RemoveTeilbuchung(generiert);
                }
            }

            // State is reset first, so a failed or validation-only call leaves GetBuchungen
            // throwing.
            _fibuBuchungen.Clear();
            _isGenerated = false;

            // Only a main booking that is not itself attached to another main booking takes the
            // per-part path.
            if (referenz is IHauptBuchung hauptbuchung && hauptbuchung.HauptBuchung == null)
            {
                // If every part is deleted, the booking falls through to the direct path below.
                if (hauptbuchung.Teilbuchungen.Count(x => !x.Geloescht) > 0)
                {
                    // OPOS entries may sit either on the main booking or on its parts, never on
                    // both.
                    if (hauptbuchung.ZusatzInfo.OposListCount > 0)
                    {
                        if (hauptbuchung.Teilbuchungen.Any(x => !x.Geloescht &&
                                                                x.ZusatzInfo?.OposListCount > 0))
                        {
                            return GenerateResult.Create(false, "Es darf nur die Hauptbuchung oder die Teilbuchungen Oposausgleich-Informationen enthalten.");
                        }
                    }

                    // Keeps each entry's Skonto equal to the sum over its splits before any check
                    // reads it.
                    foreach (BuchungZusatzinfoOpos opos in hauptbuchung.ZusatzInfo.OposList)
                    {
                        opos.Skontobetrag = opos.OposAufteilung.Sum(x => x.Skontobetrag);
                    }

                    // Removes parts generated in an earlier run where the main booking itself was
                    // the reference; those have no HauptbuchungSplitt.
                    foreach (BuchungBilanzTeil teilBuchung in hauptbuchung
                                                                .Teilbuchungen
                                                                .Where(x =>
                                                                            !x.Geloescht &&
                                                                            x.ZusatzInfo.IsOposAusgleichGenerated &&
                                                                            x.HauptbuchungSplitt == null)
                                                                .ToList())
                    {
                        hauptbuchung
                            .RemoveTeilbuchung(teilBuchung);
                    }

                    // Selects the user-entered parts: not generated, not split from another part,
                    // and either unsaved (Id 0) or not named by any part as its split source
                    // through HauptbuchungSplittId.
                    foreach (BuchungBilanzTeil teilBuchung in hauptbuchung
                                                                .Teilbuchungen
                                                                .Where(x =>
                                                                            !x.Geloescht &&
                                                                            !x.ZusatzInfo.IsOposAusgleichGenerated &&
                                                                            x.HauptbuchungSplittId == 0 &&
                                                                            (x.Id == 0 || !hauptbuchung.Teilbuchungen.Any(t => t.HauptbuchungSplittId == x.Id))))
                    {
                        DeleteGeneratedTeilbuchungenFromTeilbuchung(teilBuchung);
                        // The first failing part ends the loop. Parts processed before it keep
                        // their changes.
                        GenerateResult res = GeneratingOrValidating(teilBuchung, isValidation);

                        if (!res.HasSucceeded)
                        {
                            return res;
                        }
                    }
                    // The main booking is recorded once here, after all of its parts succeeded.
                    if (!isValidation)
                    {
                        _fibuBuchungen.Add((BuchungBilanz)hauptbuchung);
                    }

                    // If no part matched the filter, this still reports success without checking
                    // anything.
                    _isGenerated = !isValidation;
                    return GenerateResult.Create(true);
                }
            }

            // Direct path: the reference is a part, or a main booking without live parts.
            DeleteGeneratedTeilbuchungenFromTeilbuchung(referenz);

            GenerateResult result = GeneratingOrValidating(referenz, isValidation);
            _isGenerated = !isValidation && result.HasSucceeded;
            return result;
        }


        /// <summary>
        /// Core of the settlement. Steps run in this order: load missing navigations, check amounts
        /// and signs, load plans and documents, build splits, verify splits and tax data, find
        /// Skonto accounts, then write bookings. Each check that fails returns at once with a
        /// message.
        /// </summary>
        private GenerateResult GeneratingOrValidating(IBuchung referenz, bool isValidation)
        {
            if (!isValidation)
            {
                // A reference that is an IHauptBuchung but not a BuchungBilanz makes this cast
                // throw.
                if (referenz is IHauptBuchung hauptbuchungReferenz)
                {
                    _fibuBuchungen.Add((BuchungBilanz)hauptbuchungReferenz);
                }
            }

            // The account repository is opened only when an ID is set but its navigation is
            // missing. IsGutschrift below needs these accounts.
            if ((referenz.GKonto == null && referenz.GKontoId > 0) ||
                (referenz.Konto == null && referenz.KontoId > 0))
            {
                using (IKontoRepository repo = ResolveRepository<IKontoRepository>(_unitOfWork))
                {
                    if (referenz.GKonto == null && referenz.GKontoId > 0)
                    {
                        referenz.GKonto = repo.GetKonto(referenz.GKontoId);
                    }

                    if (referenz.Konto == null && referenz.KontoId > 0)
                    {
                        referenz.Konto = repo.GetKonto(referenz.KontoId);
                    }
                }
            }


            // A booking without OPOS entries has nothing to settle, so the result depends on any
            // settlement already stored. Because && binds tighter than ||, it succeeds when the
            // booking is saved and unchanged, or when no stored OPOS ID exists. For example, Id 5
            // with changed data and a stored ID of 7 fails with the "redo" message. Id 0 with a
            // stored ID fails with "none done yet".
            if (!(referenz.ZusatzInfo?.OposListCount > 0))
            {
                using (IOposRepository repo = ResolveRepository<IOposRepository>(_unitOfWork))
                {
                    long existingId = repo.GetOposIdByBuchung((BuchungBilanzBase)referenz);

                    bool success = referenz.Id != 0 && !referenz.ChangedDatas || existingId == 0;

                    // Stored OPOS data is flagged to be ignored even when the result is a failure.
                    if (!isValidation && existingId > 0)
                    {
                        referenz.ZusatzInfo.IgnoreOpos = true;
                    }

                    return GenerateResult.Create(success, !success ? referenz.Id != 0
                                                 ? "Der OPOS-Ausgleich muss hier erneut durchgeführt werden, da relevante Angaben geändert wurden."
                                                 : "Es wurde kein OPOS-Ausgleich bisher durchgeführt." : null);
                }
            }

            // Credits are compared with a negated amount. For example, a Gutschrift of 100
            // requires the OPOS payments to sum to -100. IsGutschrift throws when neither account
            // is an OPOS-capable account.
            decimal betrag = IsGutschrift(referenz) ? -referenz.Betrag : referenz.Betrag;

            List<BuchungZusatzinfoOpos> items = referenz.ZusatzInfo?.OposList.ToList();

            // The comparison uses exact decimal equality, with no rounding tolerance.
            if (items == null || !items.Any() || items.Sum(x => x.Zahlungsbetrag) != betrag)
            {
                return GenerateResult.Create(false, "Der zugeordnete Betrag im OPOS-Ausgleich entspricht nicht dem Betrag der Erfassung.");
            }

            // Skonto must carry the payment's sign. Payment 100 with Skonto -2 is rejected, while
            // payment -100 with Skonto -2 passes. A zero payment passes this check for any Skonto.
            if (items.Any(x => x.Skontobetrag != decimal.Zero &&
                               (x.Skontobetrag > decimal.Zero && x.Zahlungsbetrag < decimal.Zero ||
                                x.Skontobetrag < decimal.Zero && x.Zahlungsbetrag > decimal.Zero)))
            {
                return GenerateResult.Create(false, "Der Skontobetrag darf nur zwischen 0 und dem Bruttobetrag liegen.");
            }
            // Negative Skonto on a zero payment is rejected. Positive Skonto on a zero payment
            // passes both checks.
            if (items.Any(x => x.Skontobetrag < decimal.Zero &&
                               x.Zahlungsbetrag == decimal.Zero))
            {
                return GenerateResult.Create(false, "Der Skontobetrag kann nur bei negativen Zahlungsbeträgen negativ sein.");
            }

            if (referenz.Wirtschaftsjahr == null)
            {
                using (IFibuStammRepository repo = ResolveRepository<IFibuStammRepository>(_unitOfWork))
                {
                    // The fiscal year supplies the tax mode, the cost flags, the chart of accounts
                    // and the VersteuerungAb date used below.
                    Wirtschaftsjahr wj = repo.GetWirtschaftsjahr(referenz.MandantId, referenz.WirtschaftsjahrId, true);

                    if (wj == null)
                    {
                        return GenerateResult.Create(false, "Die Buchungsreferenz benötigt eine geladene Instanz des Wirtschaftsjahres");
                    }

                    referenz.Wirtschaftsjahr = wj;
                }
            }

            using (IOposBelegRepository belRepo = ResolveRepository<IOposBelegRepository>(_unitOfWork))
            {
                // Plans that cannot be found stay null and are rejected after this block.
                // Documents are then loaded for each plan that was found.
                foreach (BuchungZusatzinfoOpos item in items.Where(x => x.Zahlungsplan == null))
                {
                    item.Zahlungsplan = belRepo.GetZahlungsplan(item.ZahlungsplanId);
                }

                foreach (OposZahlungsplan z in items.Where(x => x.Zahlungsplan != null)
                                                    .Select(x => x.Zahlungsplan))
                {
                    if (z.OposBeleg == null)
                    {
                        z.OposBeleg = belRepo.GetBeleg(z.OposBelegId);
                    }
                }
            }

            if (items.Any(x => x.Zahlungsplan == null))
            {
                return GenerateResult.Create(false, "Es müssen zwingend Zahlungspläne an den Zusatzinfos einer Buchung hinterlegt sein");
            }


            // All documents must belong to one OPOS account. The message lists the differing
            // account IDs, formatted without decimals.
            List<long> konten = items.Select(x => x.Zahlungsplan.OposBeleg.KontoId)
                                     .Distinct()
                                     .ToList();

            if (konten.Count > 1)
            {
                return GenerateResult.Create(false, "Der Oposausgleich darf nur für ein Oposkonto durchgeführt werden (" + string.Join(", ", konten.Select(x => x.ToString("F0"))) + ")");
            }

            Konto opos;
            using (IKontoRepository konRepo = ResolveRepository<IKontoRepository>(_unitOfWork))
            {
                OposBeleg beleg = items.Select(x => x.Zahlungsplan.OposBeleg).FirstOrDefault();
                // Takes the first document's loaded account, or fetches it by the document's
                // account ID.
                opos = beleg?.Konto
                       ?? konRepo.GetKonto(beleg.KontoId);
            }

            if (opos == null)
            {
                return GenerateResult.Create(false, "Das Oposkonto konnte nicht ermittelt werden");
            }

            // Empty by default, so items without a plan ID get a single split built from the item
            // itself.
            IDictionary<long, IList<OposZahlungsplanSteuerInfo>> steuerInfos = new Dictionary<long, IList<OposZahlungsplanSteuerInfo>>(0);

            if (items.Any(x => x.ZahlungsplanId > 0))
            {
                using (IOposBelegRepository belRepo = ResolveRepository<IOposBelegRepository>(_unitOfWork))
                {
                    steuerInfos = belRepo.GetOposBelegSteuerInfo(items.Where(x => x.ZahlungsplanId > 0).Select(x => x.ZahlungsplanId));
                }
            }

            // When the fiscal year does not track cost centres or cost objects, their IDs are
            // cleared on both the tax info and the existing splits. Later grouping then never
            // separates by them.
            if (!referenz.Wirtschaftsjahr.Kostenstellen)
            {
                steuerInfos.Values.ForEach(x => x.ForEach(y => y.KostenstelleId = null));
                items.ForEach(x => x.OposAufteilung.ForEach(y => y.KostenstelleId = null));
            }

            if (!referenz.Wirtschaftsjahr.Kostentraeger)
            {
                steuerInfos.Values.ForEach(x => x.ForEach(y => y.KostentraegerId = null));
                items.ForEach(x => x.OposAufteilung.ForEach(y => y.KostentraegerId = null));
            }


            // This local copy is the one the lambda below captures.
            IDictionary<long, IList<OposZahlungsplanSteuerInfo>> tmpSteuerInfos = steuerInfos;

            // Splits are built only for items whose split list exists but is empty. Items with
            // existing splits keep them, and items with a null list are skipped. Dictionary keys
            // are unique, so SingleOrDefault finds at most one list.
            items.Where(x => x.OposAufteilung?.Count == 0)
                 .ForEach(x =>
                          {
                              IList<OposZahlungsplanSteuerInfo> list = tmpSteuerInfos.Where(y => y.Key == x.ZahlungsplanId)
                                                                                     .Select(y => y.Value)
                                                                                     .SingleOrDefault();

                              CreateOposAufteilung(x, list);
                          });


            // The splits must reproduce the item totals exactly. Otherwise the failure names the
            // document number and plan ID.
            foreach (BuchungZusatzinfoOpos item in items)
            {
                if (item.Zahlungsbetrag != item.OposAufteilung.Sum(x => x.Zahlungsbetrag))
                {
                    return GenerateResult.Create(false, $"{item.Belegnummer}: Die Aufteilung des Zahlungsbetrages ergab eine Abweichung. ({item.ZahlungsplanId})");
                }

                if (item.Skontobetrag != item.OposAufteilung.Sum(x => x.Skontobetrag))
                {
                    return GenerateResult.Create(false, $"{item.Belegnummer}: Die Aufteilung des Skontobetrages ergab eine Abweichung. ({item.ZahlungsplanId})");
                }
            }

            Versteuerungsart versteuerung = referenz.Wirtschaftsjahr.Versteuerungsart;
            // True for every mode except Soll, which includes SollIst.
            bool isIstSteuer = versteuerung != Versteuerungsart.Soll;
            // Tax on cash discount applies only to debtor open-item accounts. It applies under
            // Ist, or under SollIst when VersteuerungAb is after the
            // document date. && binds tighter than ||, so the date condition only affects the
            // second type.
            bool isSkontoSteuer = opos.Typ == KontenTypen.Debitor
                                  && (versteuerung == Versteuerungsart.Ist
                                      || versteuerung == Versteuerungsart.SollIst
                                      && referenz.Wirtschaftsjahr.VersteuerungAb > referenz.Belegdatum);

            long kontenplanId = referenz.Wirtschaftsjahr.KontenplanId;

            // Tax info is rebuilt from the splits as they are now, keyed by payment plan.
            var tmpSteuerInfo = CreateSteuerInfos(items);
            var resCleanUp = CleanupSteuerInfos(items, tmpSteuerInfo, isSkontoSteuer, isIstSteuer);

            // Comparing with != true also treats a null result as failure.
            if (resCleanUp?.HasSucceeded != true)
            {
                return resCleanUp;
            }

            resCleanUp = PrepareSkontoInformation(referenz, items, isIstSteuer, kontenplanId);

            if (resCleanUp?.HasSucceeded != true)
            {
                return resCleanUp;
            }

            // Validation ends here, with every check passed.
            if (isValidation)
            {
                return resCleanUp;
            }

            // Splits that fit together are merged into one booking item. More than one item forces
            // part bookings.
            IList<OposAusgleichBookingItem> bookingItems = GetBookingItems(items);
            // Two-level grouping of the nonzero Skonto splits that have an account. Missing IDs
            // become 0. The first level sums Skonto per plan and dimension set. The second level
            // bundles those sums by account and dimensions into one Skonto part booking. Example:
            // plan A splits of 1.00 and 0.50 plus plan B 2.00, all on one key, give a single
            // booking with two infos totalling 3.50.
            var skontoBuchungen = items.SelectMany(x => x.OposAufteilung)
                                       .Where(x => x.Skontobetrag != 0 && x.SkontoKontoId > 0)
                                       .GroupBy(x => new
                                                     {
                                                         x.OposZahlungsplan,
                                                         KostenstelleId = x.KostenstelleId ?? 0,
                                                         KostentraegerId = x.KostentraegerId ?? 0,
                                                         SkontoKontoId = x.SkontoKontoId ?? 0,
                                                         SteuerschluesselId = x.SteuerschluesselId ?? 0,
                                                         x.UstVa13B
                                                     },
                                                x => x.Skontobetrag,
                                                (key, item) => new OposAusgleichSkontoInfo
                                                               {
                                                                   Zahlungsplan = key.OposZahlungsplan,
                                                                   KostenstelleId = key.KostenstelleId,
                                                                   KostentraegerId = key.KostentraegerId,
                                                                   SkontoKontoId = key.SkontoKontoId,
                                                                   SteuerschluesselId = key.SteuerschluesselId,
                                                                   UstVa13B = key.UstVa13B,
                                                                   Skontobetrag = item.Sum()
                                                               })
                                       .ToList()
                                       .GroupBy(x => new
                                                     {
                                                         x.SkontoKontoId,
                                                         x.KostenstelleId,
                                                         x.KostentraegerId,
                                                         x.SteuerschluesselId,
                                                         x.UstVa13B
                                                     },
                                                x => x,
                                                (key, value) => new OposAusgleichSkontoBuchung
                                                                {
                                                                    SkontoKontoId = key.SkontoKontoId,
                                                                    KostenstelleId = key.KostenstelleId,
                                                                    KostentraegerId = key.KostentraegerId,
                                                                    SteuerschluesselId = key.SteuerschluesselId,
                                                                    UstVa13B = key.UstVa13B,
                                                                    SkontoInfos = value.ToList()
                                                                })
                                       .ToList();

            var skontoSum = skontoBuchungen.SelectMany(x => x.SkontoInfos)
                                           .Sum(x => x.Skontobetrag);

            // Separate discount bookings are needed when a discount account calls for it, or when
            // the total discount and the total payment have opposite signs. For example, a
            // discount of 3 against a payment of -100; a payment total of 0 has no sign.
            bool isAnlagSkonto = skontoBuchungen.Count > 0 && skontoBuchungen.Any(x => OposFibuService.IsAnlagSkonto(_unitOfWork, x.SkontoKontoId))
                                 || skontoSum != 0 && Math.Sign(skontoSum) * Math.Sign(items.Sum(x => x.Zahlungsbetrag)) < 0;

            // For a zero-amount booking, the side is flipped when it does not fit the sign of
            // payment plus Skonto. The rule depends on whether the booking account is the OPOS
            // account. Example: a Debitor OPOS account, Konto equal to the OPOS account, Soll, and
            // a sum of 50 give a flip to Haben. Kreditor mirrors this. A zero sum or another
            // account type causes no flip.
            if (referenz.Betrag == decimal.Zero)
            {
                bool isOposKonto = referenz.KontoId == opos.Id;
                decimal summe = items.Sum(x => x.Zahlungsbetrag + x.Skontobetrag);
                bool isWechsel = false;

                switch (opos.Typ)
                {
                    case KontenTypen.Sachkonto:
                    case KontenTypen.Debitor:
                        isWechsel = referenz.SollHaben == SollHabenKennzeichen.Soll &&
                                    (isOposKonto && summe > 0 || !isOposKonto && summe < 0)
                                    ||
                                    referenz.SollHaben == SollHabenKennzeichen.Haben &&
                                    (!isOposKonto && summe > 0 || isOposKonto && summe < 0);
                        break;
                    case KontenTypen.Kreditor:
                        isWechsel = referenz.SollHaben == SollHabenKennzeichen.Haben &&
                                    (isOposKonto && summe > 0 || !isOposKonto && summe < 0)
                                    ||
                                    referenz.SollHaben == SollHabenKennzeichen.Soll &&
                                    (!isOposKonto && summe > 0 || isOposKonto && summe < 0);
                        break;
                }

                if (isWechsel)
                {
                    switch (referenz.SollHaben)
                    {
                        case SollHabenKennzeichen.Soll:
                            referenz.SollHaben = SollHabenKennzeichen.Haben;
                            break;
                        case SollHabenKennzeichen.Haben:
                            referenz.SollHaben = SollHabenKennzeichen.Soll;
                            break;
                    }
                }
            }
            

            // Any Skonto supplementary amount is removed before the bookings are rebuilt, so a
            // rerun does not keep a stale one.
            referenz.ZusatzBetraege.RemoveSkonto();
            CreateBuchungstext(referenz);

            // Separate Skonto bookings or several booking items require part bookings. The OPOS
            // account must then be the contra account. The main booking's data moves into a new
            // part, which becomes the reference.
            if (isAnlagSkonto ||
                bookingItems.Count > 1)
            {
                if (referenz.KontoId == opos.Id)
                {
                    return GenerateResult.Create(false, "Bei Teilbuchungen muss das Oposkonto zwingend im Gegenkonto gebucht werden.");
                }

                referenz = CreateTeilbuchungsReferenzFromHauptbuchung(referenz);
            }

            // Sets amounts, sides, contra accounts and OPOS entries on the reference or on new
            // generated parts.
            if (!CreateBuchungen(referenz, bookingItems, betrag, isAnlagSkonto, isSkontoSteuer, out string message))
            {
                return GenerateResult.Create(false, message);
            }

            // The Skonto now lives in its own part bookings, so it is zeroed on the reference's
            // OPOS entries.
            if (isAnlagSkonto)
            {
                if (!CreateSkontoSplitBuchung(referenz, betrag, skontoBuchungen, out message))
                {
                    return GenerateResult.Create(false, message);
                }

                referenz.ZusatzInfo.OposList.ForEach(x => x.Skontobetrag = decimal.Zero);
            }

            return GenerateResult.Create(true);
        }

        /// <summary>
        /// Moves amount, side, both accounts, dates and text from a main booking into a new part.
        /// The main booking's contra account and OPOS list are cleared, and it is marked to ignore
        /// OPOS. The part starts with an empty OPOS list, which CreateBuchungen refills. It is not
        /// flagged as generated. Any other booking is returned unchanged.
        /// </summary>
        private IBuchung CreateTeilbuchungsReferenzFromHauptbuchung(IBuchung reference)
        {
            if (!(reference is IHauptBuchung hauptReferenz))
            {
                return reference;
            }

            BuchungBilanzTeil teilbuchung = hauptReferenz.CreateTeilbuchung();

            teilbuchung.Betrag = hauptReferenz.Betrag;
            teilbuchung.SollHaben = hauptReferenz.SollHaben;
            teilbuchung.KontoId = hauptReferenz.KontoId;
            teilbuchung.Konto = hauptReferenz.Konto;
            teilbuchung.GKontoId = hauptReferenz.GKontoId;
            teilbuchung.GKonto = hauptReferenz.GKonto;

            teilbuchung.Leistungsdatum = hauptReferenz.Leistungsdatum;
            teilbuchung.Rechnungseingang = hauptReferenz.Rechnungseingang;

            teilbuchung.Zusatztext = hauptReferenz.Zusatztext;

            teilbuchung.ZusatzInfo.IgnoreOpos = false;
            teilbuchung.ZusatzInfo.OposListClear();

            hauptReferenz.GKonto = null;
            hauptReferenz.ZusatzInfo.IgnoreOpos = true;
            hauptReferenz.ZusatzInfo.OposListClear();

            return teilbuchung;
        }

        /// <summary>
        /// Fills an empty split list for one OPOS entry. Without tax info there is one split
        /// copying the entry. Otherwise there is one split per tax info, using the entry's tax key
        /// when it is set. The amounts are then fitted to the entry's totals, zero splits are
        /// dropped, and one split is re-created if none remain.
        /// </summary>
        private static void CreateOposAufteilung(BuchungZusatzinfoOpos opos, ICollection<OposZahlungsplanSteuerInfo> steuerInfos)
        {
            BuchungZusatzinfoOposAufteilung CreateFromOpos()
            {
                return new BuchungZusatzinfoOposAufteilung
                {
                    OposZahlungsplan = opos.Zahlungsplan,
                    SteuerschluesselId = opos.SteuerschluesselId,
                    SkontoKontoId = opos.SkontokontoId,
                    Zahlungsbetrag = opos.Zahlungsbetrag,
                    Skontobetrag = opos.Skontobetrag,
                };
            }

            // A null list or an existing split list is left untouched.
            if (opos?.OposAufteilung == null ||
                opos.OposAufteilung.Count > 0)
            {
                return;
            }

            if (steuerInfos == null || steuerInfos.Count == 0)
            {
                opos.OposAufteilung.Add(CreateFromOpos());
                return;
            }

            foreach (OposZahlungsplanSteuerInfo steuerInfo in steuerInfos)
            {
                opos.OposAufteilung.Add(new BuchungZusatzinfoOposAufteilung
                                        {
                                            OposZahlungsplan = opos.Zahlungsplan,
                                            SteuerschluesselId = opos.SteuerschluesselId > 0
                                                ? opos.SteuerschluesselId
                                                : steuerInfo.SteuerschluesselId,
                                            KostenstelleId = steuerInfo.KostenstelleId,
                                            KostentraegerId = steuerInfo.KostentraegerId,
                                            SkontoKontoId = opos.SkontokontoId,
                                            UstVa13B = steuerInfo.UstVa13B,
                                            Zahlungsbetrag = steuerInfo.Betrag,
                                        });
            }

            // A single split simply takes the entry's totals.
            if (opos.OposAufteilung.Count == 1)
            {
                opos.OposAufteilung[0].Zahlungsbetrag = opos.Zahlungsbetrag;
                opos.OposAufteilung[0].Skontobetrag = opos.Skontobetrag;
            }
            else if (opos.OposAufteilung.Count > 1)
            {
                // Each split is registered with its own payment amount, for both the payment and
                // the Skonto distribution. The loop in GeneratingOrValidating requires the
                // resulting parts to add up to the entry totals.
                var calcBetrag = new ValueSplitter();

                opos.OposAufteilung.ForEach(x => calcBetrag.AddPartialValue(x.Zahlungsbetrag, y => x.Zahlungsbetrag = y));

                calcBetrag.CalcAndSetValues(opos.Zahlungsbetrag, 2);

                var calcSkonto = new ValueSplitter();

                opos.OposAufteilung.ForEach(x => calcSkonto.AddPartialValue(x.Zahlungsbetrag, y => x.Skontobetrag = y));
                calcSkonto.CalcAndSetValues(opos.Skontobetrag, 2);
            }

            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = opos.OposAufteilung.Count - 1; i >= 0; i--)
            {
                if (opos.OposAufteilung[i].Zahlungsbetrag == decimal.Zero
                    &&
                    opos.OposAufteilung[i].Skontobetrag == decimal.Zero)
                {
                    opos.OposAufteilung.RemoveAt(i);
                }
            }

            // An entry whose splits were all zero keeps one split built from the entry.
            if (opos.OposAufteilung.Count == 0)
            {
                opos.OposAufteilung.Add(CreateFromOpos());
            }
        }

        /// <summary>
        /// Builds one tax info list per payment plan from the current splits, with each split's
        /// payment amount. A plan shared by two entries makes Dictionary.Add throw. Tax key 0 and
        /// the tax-exempt key both become null.
        /// </summary>
        private static Dictionary<OposZahlungsplan, IList<OposZahlungsplanSteuerInfo>> CreateSteuerInfos(IEnumerable<BuchungZusatzinfoOpos> items)
        {
            var result = new Dictionary<OposZahlungsplan, IList<OposZahlungsplanSteuerInfo>>();

            foreach (var item in items)
            {
                var steuerinfo = new List<OposZahlungsplanSteuerInfo>();

                item.OposAufteilung.ForEach(x =>
                                            {
                                                steuerinfo.Add(new OposZahlungsplanSteuerInfo
                                                               {
                                                                   OposZahlungsplanId = item.ZahlungsplanId,
                                                                   SteuerschluesselId = x.SteuerschluesselId,
                                                                   KostenstelleId = x.KostenstelleId,
                                                                   KostentraegerId = x.KostentraegerId,
                                                                   Betrag = x.Zahlungsbetrag,
                                                               });
                                            });

                steuerinfo.Where(x => x.SteuerschluesselId == 0 ||
                                      x.SteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId)
                          .ForEach(x => x.SteuerschluesselId = null);

                result.Add(item.Zahlungsplan,
                           steuerinfo);
            }

            return result;
        }

        // Steuerschlüssel entfernen wenn es kein Zahlbetrag ist und keine Skonto-Info dafür vorliegt.
        private static GenerateResult CleanupSteuerInfos(IEnumerable<BuchungZusatzinfoOpos> items, IDictionary<OposZahlungsplan, IList<OposZahlungsplanSteuerInfo>> steuerInfos, bool isIstSteuer, bool isSkontoSteuer)
        {
            // Collects every failing plan ID. The two flags make each message appear only once.
            // The OSS message and both tax key messages share one flag, so only the first of them
            // to occur is worded.
            var result = new GenerateResult();

            bool first = false;
            bool firstSachverhaltSteuer = false;

            foreach (var item in items)
            {
                // When no key matches, SingleOrDefault returns a default pair with a null key, so
                // the Equals check detects the missing entry.
                var steuerInfo = steuerInfos.SingleOrDefault(x => Equals(x.Key, item.Zahlungsplan));

                if (!Equals(steuerInfo.Key, item.Zahlungsplan))
                {
                    result.AddZahlungsplanId(item.ZahlungsplanId, first
                                                 ? null
                                                 : "Es konnten keine Steuerinformationen für mindestens einen Beleg ermittelt werden");
                    first = true;
                    continue;
                }

                CleanupSteuerInfos(item, steuerInfo.Value, isIstSteuer, isSkontoSteuer);

                // Skonto on a split whose tax key is one of the Sondermeldung keys cannot be
                // booked automatically.
                if (item.OposAufteilung.Any(x => x.Skontobetrag != decimal.Zero && SteuerschluesselHelper.SondermeldungIds.Contains(x.SteuerschluesselId ?? 0)))
                {
                    result.AddZahlungsplanId(item.ZahlungsplanId, firstSachverhaltSteuer
                                                                      ? null
                                                                      : "Der Skonto kann für den Sachverhalt Sondermeldung (OSS) nicht automatisch verbucht werden. Der Skonto ist manuell zu verbuchen.");
                    firstSachverhaltSteuer = true;
                }

                // Under this flag, every split must carry a nonzero tax key other than the
                // tax-exempt one.
                if (isIstSteuer)
                {
                    if (item.OposAufteilung.Any(x => (x.SteuerschluesselId ?? 0) == 0))
                    {
                        result.AddZahlungsplanId(item.ZahlungsplanId, firstSachverhaltSteuer
                                                                          ? null
                                                                          : "Es muss zwingend ein Steuerschlüssel angegeben werden");
                        firstSachverhaltSteuer = true;
                    }
                    else if (item.OposAufteilung.Any(x => x.SteuerschluesselId == SteuerschluesselHelper.SteuerbefreitId))
                    {
                        result.AddZahlungsplanId(item.ZahlungsplanId, firstSachverhaltSteuer
                                                                          ? null
                                                                          : "Steuersperre (99) ist kein zulässiger Steuerschlüssel");
                        firstSachverhaltSteuer = true;
                    }
                }
            }

            // Success depends only on whether any plan ID was recorded.
            result.HasSucceeded = result.FailedZahlungsplanIds.Count == 0;
            result.HasSteuerFailed = !result.HasSucceeded;

            return result;
        }

        /// <summary>
        /// Collapses the tax info into a single untaxed entry with the total amount. This happens
        /// unless the flag for Ist tax is set, or the Skonto tax flag is set with nonzero Skonto on
        /// the item. Example: entries of 60 and 40 with different keys become one entry of 100 with
        /// key 0.
        /// </summary>
        private static void CleanupSteuerInfos(BuchungZusatzinfoOpos item, ICollection<OposZahlungsplanSteuerInfo> steuerInfo,
                                               bool isIstSteuer, bool isSkontoSteuer)
        {
            if (!isIstSteuer && (!isSkontoSteuer || item.Skontobetrag == decimal.Zero))
            {
                decimal summe = steuerInfo.Sum(x => x.Betrag);

                steuerInfo.Clear();
                steuerInfo.Add(new OposZahlungsplanSteuerInfo
                               {
                                   OposZahlungsplanId = item.ZahlungsplanId,
                                   Betrag = summe,
                                   SteuerschluesselId = 0
                               });
            }
        }


        /// <summary>
        /// Splits with nonzero Skonto go to OposFibuService, which is expected to set their Skonto
        /// accounts. The check below fails any such split still lacking an account. The sequence is
        /// lazy and is enumerated by that call.
        /// </summary>
        private GenerateResult PrepareSkontoInformation(IBuchung referenz, IList<BuchungZusatzinfoOpos> items, bool isSkontoSteuer, long kontenplanId)
        {
            var skontoInfos = items.SelectMany(x => x.OposAufteilung)
                                   .OfType<IOposAufteilung>()
                                   .Where(x => x.Skontobetrag != decimal.Zero);


            OposFibuService.PrepareSkontoInformationen(_unitOfWork, referenz.MandantId, skontoInfos, isSkontoSteuer, referenz.Belegdatum, kontenplanId);

            // Splits without Skonto, or with account 0, get a null account. The grouping of Skonto
            // bookings and the check below therefore treat them alike.
            items.SelectMany(x => x.OposAufteilung)
                 .Where(x => x.Skontobetrag == decimal.Zero || x.SkontoKontoId == 0)
                 .ForEach(x => x.SkontoKontoId = null);

            GenerateResult result = new GenerateResult();
            bool first = false;

            foreach (BuchungZusatzinfoOpos item in items)
            {
                if (item.OposAufteilung.Any(x => x.Skontobetrag != decimal.Zero &&
                                                 !(x.SkontoKontoId > 0)))
                {
                    result.AddZahlungsplanId(item.ZahlungsplanId, first
                                                 ? null
                                                 : "Es konnte mindestens ein Skontokonto für einen Beleg nicht ermittelt werden.");
                    first = true;
                }
            }

            result.HasSucceeded = result.FailedZahlungsplanIds.Count == 0;
            result.HasSkontoFailed = !result.HasSucceeded;

            return result;
        }

        /// <summary>
        /// One booking item without split Skonto updates the main booking in place. Otherwise each
        /// item becomes a part, and the first item reuses the reference when it is a part. Always
        /// returns true, even when parts are dropped.
        /// </summary>
        private bool CreateBuchungen(IBuchung referenz, IList<OposAusgleichBookingItem> items,
                                     decimal betrag, bool splitSkonto, bool isIstSteuer, out string message)
        {
            message = null;

            if (referenz is BuchungBilanz buchung && items.Count == 1 && !splitSkonto)
            {
                return UpdateHauptBuchung(buchung, items.First(), isIstSteuer);
            }


            BuchungBilanzTeil teilBuchung = referenz as BuchungBilanzTeil;

            SollHabenKennzeichen referenzSollHaben = referenz.SollHaben;

            for (int i = 0; i < items.Count; i++)
            {
                OposAusgleichBookingItem opos = items[i];
                // The item's sign decides its side. For example, betrag 100 with an item of -20
                // flips the side and books 20. A betrag of 0 counts as nonnegative.
                decimal oposBetrag = opos.GetOposAufteilungen().Sum(x => x.Zahlungsbetrag);

                if (i > 0 || teilBuchung == null)
                {
                    teilBuchung = CreateTeilBuchung(referenz, referenzSollHaben);
                }

                if ((betrag < 0 && oposBetrag > 0) || (betrag >= 0 && oposBetrag < 0))
                {
                    teilBuchung.SollHaben = teilBuchung.SollHaben == SollHabenKennzeichen.Soll
                                                ? SollHabenKennzeichen.Haben
                                                : SollHabenKennzeichen.Soll;
                }
                
                teilBuchung.Betrag = Math.Abs(oposBetrag);
                teilBuchung.KostenstelleId = opos.KostenstelleId;
                teilBuchung.KostentraegerId = opos.KostentraegerId;
                teilBuchung.UStVA13B = opos.UstVa13B;
                // The item's OPOS ID becomes the part's contra account.
                teilBuchung.GKontoId = opos.OposId;

                if (isIstSteuer)
                {
                    teilBuchung.SteuerschluesselId = opos.SteuerschluesselId;
                }

                // A part booking an account against itself is removed again.
                if (teilBuchung.KontoId == teilBuchung.GKontoId)
                {
                    teilBuchung.HauptBuchung.RemoveTeilbuchung(teilBuchung);
                    continue;
                }

                decimal skontoBetrag = opos.GetOposAufteilungen().Sum(x => x.Skontobetrag);

                bool isSkontoSingleBooking = skontoBetrag != decimal.Zero && !splitSkonto;

                // Without split Skonto, the item's Skonto becomes a SkontoRichtig supplementary
                // amount, taking its tax key and account from the first split.
                if (isSkontoSingleBooking)
                {
                    BuchungBilanzZusatzBetr skonto = teilBuchung.ZusatzBetraege.GetOrCreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);

                    skonto.SteuerschluesselId = opos.GetOposAufteilungen().First().SteuerschluesselId ?? 0;
                    skonto.KontoId = opos.GetOposAufteilungen().First().SkontoKontoId ?? 0;
                    skonto.Betrag = skontoBetrag;
                }

                // The part's OPOS entries are rebuilt from the item's splits. Skonto is kept on
                // them only when it is booked on this part.
                teilBuchung.ZusatzInfo.OposListClear();

                foreach (BuchungZusatzinfoOposAufteilung ao in opos.GetOposAufteilungen())
                {
                    teilBuchung.ZusatzInfo.OposListAdd(new BuchungZusatzinfoOpos
                                                       {
                                                           Zahlungsplan = ao.OposZahlungsplan,
                                                           Zahlungsbetrag = ao.Zahlungsbetrag,
                                                           Skontobetrag = isSkontoSingleBooking ? ao.Skontobetrag : decimal.Zero,
                                                       });
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the item's dimensions onto the booking itself. The tax key is set only under the
        /// flag, otherwise 0. Nonzero Skonto becomes a SkontoRichtig amount using the first split's
        /// tax key and account.
        /// </summary>
        private bool UpdateHauptBuchung(BuchungBilanz buchung, OposAusgleichBookingItem bookingItem, bool isIstSteuer)
        {
            buchung.KostenstelleId = bookingItem.KostenstelleId;
            buchung.KostentraegerId = bookingItem.KostentraegerId;
            buchung.SteuerschluesselId = isIstSteuer ? bookingItem.SteuerschluesselId : 0;
            buchung.UStVA13B = bookingItem.UstVa13B;

            decimal skontoBetrag = bookingItem.GetOposAufteilungen().Sum(x => x.Skontobetrag);

            if (skontoBetrag != decimal.Zero)
            {
                BuchungBilanzZusatzBetr skonto = buchung.ZusatzBetraege.GetOrCreateZusatz(BuchungBilZusatzBetraege.SkontoRichtig);

                skonto.SteuerschluesselId = bookingItem.GetOposAufteilungen().First().SteuerschluesselId ?? 0;
                skonto.KontoId = bookingItem.GetOposAufteilungen().First().SkontoKontoId ?? 0;
                skonto.Betrag = skontoBetrag;
            }

            return true;
        }


        /// <summary>
        /// Creates a generated part under the reference's main booking, or under the reference
        /// itself when it has none, and throws if neither is a BuchungBilanz. The main booking's
        /// contra account ID is reset to 0. The new part copies accounts, side, text and dates. It
        /// points to the reference through HauptbuchungSplitt, so a rerun's cleanup finds and
        /// removes it.
        /// </summary>
        private static BuchungBilanzTeil CreateTeilBuchung(IBuchung referenz, SollHabenKennzeichen referenzSollHaben)
        {

            BuchungBilanz hauptBuchung = referenz.HauptBuchung as BuchungBilanz ?? referenz as BuchungBilanz;

            if (hauptBuchung == null)
            {
                throw new InvalidOperationException("Es konnte keine Hauptbuchung ermittelt werden.");
            }

            if (hauptBuchung.GKontoId > 0)
            {
                hauptBuchung.GKontoId = 0;
            }

            BuchungBilanzTeil teilBuchung = hauptBuchung.CreateTeilbuchung();

            teilBuchung.HauptbuchungSplitt = (BuchungBilanzBase) referenz;
            teilBuchung.Konto = referenz.Konto;
            teilBuchung.KontoId = referenz.KontoId;
            teilBuchung.GKonto = referenz.GKonto;
            teilBuchung.GKontoId = referenz.GKontoId;
            teilBuchung.SollHaben = referenzSollHaben;

            teilBuchung.Zusatztext = referenz.Zusatztext;
            teilBuchung.Leistungsdatum = referenz.Leistungsdatum;
            teilBuchung.Rechnungseingang = referenz.Rechnungseingang;

            teilBuchung.ZusatzInfo.IsOposAusgleichGenerated = true;

            return teilBuchung;
        }

        /// <summary>
        /// Creates one generated part per Skonto group under the reference's main booking, so the
        /// reference must be a part. Each part sums its Skonto infos and lists them as Skonto-only
        /// OPOS entries. It is then given the group's dimensions and its Skonto account.
        /// </summary>
        private bool CreateSkontoSplitBuchung(IBuchung referenz, decimal betrag, List<OposAusgleichSkontoBuchung> skontoBuchungen, out string message)
        {
            if (referenz.HauptBuchung == null)
            {
                message = "Für das Erzeugen der Skontosplittbuchungen darf nur eine Teilbuchung übergeben werden";
                return false;
            }


            foreach (OposAusgleichSkontoBuchung item in skontoBuchungen)
            {
                BuchungBilanzTeil sTeilBuchung = ((BuchungBilanz)referenz.HauptBuchung).CreateTeilbuchung();

                sTeilBuchung.HauptbuchungSplitt = (BuchungBilanzBase)referenz;

                sTeilBuchung.Buchungscode = Buchungscodes.Skonto;

                sTeilBuchung.Konto = referenz.Konto;
                sTeilBuchung.KontoId = referenz.KontoId;
                sTeilBuchung.GKonto = referenz.GKonto;
                sTeilBuchung.GKontoId = referenz.GKontoId;
                sTeilBuchung.ZusatzInfo.IsOposAusgleichGenerated = true;
                sTeilBuchung.ZusatzInfo.OposListClear();

                foreach (OposAusgleichSkontoInfo info in item.SkontoInfos)
                {
                    sTeilBuchung.Betrag += info.Skontobetrag;
                    sTeilBuchung.ZusatzInfo.OposListAdd(new BuchungZusatzinfoOpos
                                                        {
                                                            Zahlungsplan = info.Zahlungsplan,
                                                            Skontobetrag = info.Skontobetrag
                                                        });
                }

                // A betrag of 0 never flips the side here, unlike in CreateBuchungen.
                if ((betrag < 0 && sTeilBuchung.Betrag > 0) || (betrag > 0 && sTeilBuchung.Betrag < 0))
                {
                    sTeilBuchung.SollHaben = sTeilBuchung.SollHaben == SollHabenKennzeichen.Soll
                        ? SollHabenKennzeichen.Haben
                        : SollHabenKennzeichen.Soll;
                }

                sTeilBuchung.Betrag = Math.Abs(sTeilBuchung.Betrag);
                sTeilBuchung.KostenstelleId = item.KostenstelleId;
                sTeilBuchung.KostentraegerId = item.KostentraegerId;
                sTeilBuchung.SteuerschluesselId = item.SteuerschluesselId;
                sTeilBuchung.UStVA13B = item.UstVa13B;
                // The bracketed token is stored exactly as written; nothing in this file replaces
                // it.
                sTeilBuchung.Zusatztext = "Skontibuchung zu Erfassung [HbSplittNr]";

                // The Skonto account replaces the contra account when that is a plain Sachkonto
                // without OPOS display. Otherwise it replaces the booking account.
                if (sTeilBuchung.GKonto.Typ == KontenTypen.Sachkonto && !sTeilBuchung.GKonto.AnzeigeOpos)
                {
                    sTeilBuchung.GKontoId = item.SkontoKontoId;
                }
                else
                {
                    sTeilBuchung.KontoId = item.SkontoKontoId;
                }

                // A part booking one account against itself is removed again.
                if (sTeilBuchung.KontoId == sTeilBuchung.GKontoId)
                {
                    sTeilBuchung.HauptBuchung.RemoveTeilbuchung(sTeilBuchung);
                }
            }

            message = null;

            return true;
        }

        /// <summary>
        /// Writes "Beleg: " followed by the document numbers, e.g. "Beleg: R1, R2". Existing user
        /// text is kept, and text with that prefix is regenerated. Nothing changes when there are
        /// no OPOS entries or no entry has a document number.
        /// </summary>
        private void CreateBuchungstext(IBuchung referenz)
        {
            if (!string.IsNullOrWhiteSpace(referenz.Zusatztext)
                &&
                !referenz.Zusatztext.StartsWith("Beleg: "))
            {
                return;
            }

            if (referenz.ZusatzInfo.OposListCount == 0)
            {
                return;
            }

            string text = "Beleg: ";

            foreach (BuchungZusatzinfoOpos item in referenz.ZusatzInfo.OposList.Where(x => !string.IsNullOrWhiteSpace(x.Belegnummer)))
            {
                text += item.Belegnummer + ", ";
            }

            if (text == "Beleg: ")
            {
                return;
            }

            // Letztes Komma entfernen
            text = text.Substring(0, text.Length - 2);
            referenz.Zusatztext = text;
        }

        /// <summary>
        /// First-fit grouping: each split joins the first existing booking item that accepts it
        /// through TryAddBooking, otherwise it starts a new item. The order of items follows the
        /// order of the splits.
        /// </summary>
        private static IList<OposAusgleichBookingItem> GetBookingItems(IReadOnlyCollection<BuchungZusatzinfoOpos> items)
        {
            if (items.Count == 0)
            {
                return new List<OposAusgleichBookingItem>();
            }

            List<OposAusgleichBookingItem> result = new List<OposAusgleichBookingItem>();
            var oposAufteilungen = items.SelectMany(x => x.OposAufteilung);

            foreach (BuchungZusatzinfoOposAufteilung oposAufteilung in oposAufteilungen)
            {
                bool successAdd = false;

                foreach (OposAusgleichBookingItem bookingItem in result)
                {
                    if (bookingItem.TryAddBooking(oposAufteilung))
                    {
                        successAdd = true;
                        break;
                    }
                }

                if (!successAdd)
                {
                    result.Add(new OposAusgleichBookingItem(oposAufteilung));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the live list, not a copy. It throws unless the most recent Generate call
        /// succeeded.
        /// </summary>
        public IList<BuchungBilanz> GetBuchungen()
        {
            if (!_isGenerated)
            {
                throw new InvalidOperationException("Die Daten müssen zuvor erfolgreich generiert worden sein.");
            }

            return _fibuBuchungen;
        }

        /// <summary>
        /// Decides whether the booking is a credit from the side its OPOS account is on. The contra
        /// account is checked first, then the booking account. A Debitor or Kreditor always
        /// qualifies, and any other type qualifies only with AnzeigeOpos. A null account's type
        /// matches no case. The error message mentions unloaded accounts when either account is
        /// null.
        /// </summary>
        public static bool IsGutschrift(IBuchungBase buchung)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            if (buchung.SollHaben == SollHabenKennzeichen.Unbekannt)
            {
                throw new ArgumentException("Die Buchung muss zwingend ein Soll-Haben-Kennzeichen haben", nameof(buchung));
            }

            switch (buchung.GKonto?.Typ)
            {
                case KontenTypen.Debitor:
                case KontenTypen.Kreditor:
                    return IsGutschrift(buchung.SollHaben, buchung.GKonto.Typ, true);

                case KontenTypen _ when buchung.GKonto.AnzeigeOpos:
                    return IsGutschrift(buchung.SollHaben, buchung.GKonto.Typ, true);
            }

            switch (buchung.Konto?.Typ)
            {
                case KontenTypen.Debitor:
                case KontenTypen.Kreditor:
                    return IsGutschrift(buchung.SollHaben, buchung.Konto.Typ, false);

                case KontenTypen _ when buchung.Konto.AnzeigeOpos:
                    return IsGutschrift(buchung.SollHaben, buchung.Konto.Typ, false);

                default:
                    if (buchung.Konto == null || buchung.GKonto == null)
                    {
                        throw new InvalidOperationException("Kein Debitor, Kreditor bzw. Sachkonto mit Oposfunktionalität gefunden. Gegebenenfalls wurde das Konto bzw. Gegenkonto nicht geladen.");
                    }

                    throw new InvalidOperationException("Kein Debitor, Kreditor bzw. Sachkonto mit Oposfunktionalität gefunden");
            }
        }

        /// <summary>
        /// Contra account: Sachkonto or Debitor is a credit on Haben, Kreditor on Soll. Booking
        /// account: the reverse. Example: a Kreditor as booking account with Haben returns true.
        /// Any other type throws.
        /// </summary>
        public static bool IsGutschrift(SollHabenKennzeichen shKz, KontenTypen kontoTyp, bool isGegenkonto)
        {
            switch (kontoTyp)
            {
                case KontenTypen.Sachkonto when isGegenkonto:
                case KontenTypen.Debitor when isGegenkonto:
                    return shKz == SollHabenKennzeichen.Haben;

                case KontenTypen.Kreditor when isGegenkonto:
                    return shKz == SollHabenKennzeichen.Soll;

                case KontenTypen.Sachkonto:
                case KontenTypen.Debitor:
                    return shKz == SollHabenKennzeichen.Soll;

                case KontenTypen.Kreditor:
                    return shKz == SollHabenKennzeichen.Haben;

                default:
                    throw new InvalidOperationException("Aufruf mit einem ungültigen Kontentyp");
            }
        }

        /// <summary>
        /// Side from the sign of the open sum. Sachkonto or Debitor gives Haben when negative and
        /// Soll otherwise, including zero. Kreditor gives the mirror image, so zero gives Haben.
        /// </summary>
        public static SollHabenKennzeichen GetSollHaben(OposZahlungsbeleg beleg)
        {
            switch (beleg.KontoTyp)
            {
                case KontenTypen.Sachkonto:
                case KontenTypen.Debitor:
                    return beleg.SummeOffen < decimal.Zero ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;

                case KontenTypen.Kreditor:
                    return beleg.SummeOffen < decimal.Zero ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;

                default:
                    throw new InvalidOperationException("Aufruf mit einem ungültigen Kontentyp");
            }
        }

        /// <summary>
        /// One plan's summed Skonto for one set of account and dimensions, with 0 standing for a
        /// missing ID.
        /// </summary>
        private class OposAusgleichSkontoInfo
        {
            public OposZahlungsplan Zahlungsplan { get; set; }

            public long KostenstelleId { get; set; }

            public long KostentraegerId { get; set; }

            public long SteuerschluesselId { get; set; }

            public long SkontoKontoId { get; set; }

            public short UstVa13B { get; set; }

            public decimal Skontobetrag { get; set; }
        }

        /// <summary>
        /// One Skonto part booking, covering several plans. Skontobetrag is recomputed from
        /// SkontoInfos on each read, so SkontoInfos must be set first.
        /// </summary>
        private class OposAusgleichSkontoBuchung
        {
            public long KostenstelleId { get; set; }

            public long KostentraegerId { get; set; }

            public long SteuerschluesselId { get; set; }

            public long SkontoKontoId { get; set; }

            public short UstVa13B { get; set; }

            public decimal Skontobetrag => SkontoInfos.Sum(x => x.Skontobetrag);

            public IList<OposAusgleichSkontoInfo> SkontoInfos { get; set; }
        }

        public class GenerateResult
        {
            public bool HasSucceeded { get; set; }
            public string Message { get; set; }

            public bool HasSkontoFailed { get; set; }
            public bool HasSteuerFailed { get; set; }

            /// <summary>
            /// Filled through AddZahlungsplanId. Callers derive HasSucceeded from its count after
            /// the loop, because adding an ID does not change HasSucceeded.
            /// </summary>
            public IList<long> FailedZahlungsplanIds { get; } = new List<long>();

            /// <summary>
            /// Always records the ID. A non-blank message is appended, separated by a newline from
            /// any earlier text, while a null or blank message records only the ID.
            /// </summary>
            public void AddZahlungsplanId(long id, string message = null)
            {
                FailedZahlungsplanIds.Add(id);

                if (string.IsNullOrWhiteSpace(message))
                {
                    return;
                }

                if (!string.IsNullOrWhiteSpace(Message))
                {
                    Message += "\n";
                }

                Message += message;
            }

            /// <summary>
            /// Result with no failed plan IDs and neither failure flag set.
            /// </summary>
            public static GenerateResult Create(bool success, string message = null)
            {
                return new GenerateResult
                       {
                           HasSucceeded = success,
                           Message = message
                       };
            }
        }
    }
}
