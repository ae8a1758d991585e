/*
 * Builds the tax deferral bookings for finance bookings whose tax has to be booked out on one date
 * and back in on another. DoAbgrenzungsbuchungen flattens the input into single bookings and loads
 * the deferral bookings already linked to them. For each booking it reuses, creates or marks for
 * deletion up to two bookings (an Ausbuchung and an Einbuchung) per deferrable tax amount, and
 * returns them grouped by the triggering booking, together with error texts. Accounts, tax keys,
 * fiscal years and deferral account ids are cached per instance until Dispose. Loading, copying
 * and calculating are left to a derived class through the abstract methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.exFunc;
using DrariRia;

namespace Vallalia.Rechnungswesen.Steuerabgrenzungen
{
    public abstract class AbgrGenerator : IDisposable
    {
        /// <summary>
        /// Raised through OnKontoAdded after a deferral account has been copied from the archive
        /// into a Mandant. The field target keeps subscribers out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler KontoAdded;

        /// <summary>
        /// Accounts by id, filled by CheckLoadKonten. A value may be null when LoadKonten returned
        /// a null entry, and such entries are left out of what CheckLoadKonten returns.
        /// </summary>
        private Dictionary<long, Konto> cachedKonten = new Dictionary<long, Konto>();
        /// <summary>
        /// Tax key lists per archive, each loaded once by CheckLoadSteuerschluessel.
        /// </summary>
        private Dictionary<ArchivKennzeichnen, List<Steuerschluessel>> cachedSteuerschluessel = new Dictionary<ArchivKennzeichnen, List<Steuerschluessel>>();
        /// <summary>
        /// Fiscal years found so far, per Mandant id, searched by date in
        /// CheckLoadWirtschaftsjahrByDate.
        /// </summary>
        private Dictionary<long, List<Wirtschaftsjahr>> cachedMandWirtschaftsjahre = new Dictionary<long, List<Wirtschaftsjahr>>();
        /// <summary>
        /// Deferral account id per Mandant and account function. A 0 is cached too, so a lookup
        /// that found no account is not repeated while this instance lives.
        /// </summary>
        private Dictionary<(long, Kontenfunktionen), long> cachedMandAbgrenzungsKontoId = new Dictionary<(long, Kontenfunktionen), long>();

        public AbgrGenerator() { }
        /// <summary>
        /// The finalizer only clears the caches through Dispose(false). No unmanaged resource is
        /// released here.
        /// </summary>
        ~AbgrGenerator()
        {
            Dispose(false);
        }

        /// <summary>
        /// Entry point. Each input tuple pairs a booking with a flag; when the flag is true, only
        /// the deferrals already linked to that booking are removed and none are created. All three
        /// out dictionaries are keyed by the single booking (a split part or an unsplit booking),
        /// not by the input parent. A booking that gets an error gets no entry in either booking
        /// dictionary.
        /// </summary>
        public void DoAbgrenzungsbuchungen(IEnumerable<(BuchungBilanz umb, bool isOldUmb)> buchungen, out Dictionary<BuchungBilanzBase, List<BuchungBilanz>> buchungenLoeschen, out Dictionary<BuchungBilanzBase, List<BuchungBilanz>> buchungenSpeichern, out Dictionary<BuchungBilanzBase, string> errors)
        {
            if (buchungen == null)
                throw new ArgumentNullException(nameof(buchungen));
            // Unsaved bookings all carry Id 0, so only non-zero ids must be unique. A repeated
            // non-zero id would make the lookups by Id below ambiguous.
            if (buchungen.Select(x => x.umb.Id).Where(x => x != 0).GroupBy(x => x).Any(x => x.Count() > 1))
                throw new ArgumentException("Buchungen mit gleichen Ids (Buchungen ungleich Id 0) in der Auflistung enthalten.", nameof(buchungen));

            buchungenLoeschen = new Dictionary<BuchungBilanzBase, List<BuchungBilanz>>();
            buchungenSpeichern = new Dictionary<BuchungBilanzBase, List<BuchungBilanz>>();
            errors = new Dictionary<BuchungBilanzBase, string>();

            // A booking with split parts is replaced by its parts, which inherit the parent's
            // flag. A booking without parts stands for itself. Union also drops tuples that are
            // equal.
            var allBuchungen = buchungen.Where(x => x.umb.Teilbuchungen.Count == 0).Select(x => ((BuchungBilanzBase)x.umb, x.isOldUmb)).Union(buchungen.SelectMany(x => x.umb.Teilbuchungen.Select(y => ((BuchungBilanzBase)y, x.isOldUmb))))
                .ToList();
            // Only plain finance bookings with both an account and a counter account can cause a
            // deferral. Every other booking is ignored without an error.
            allBuchungen = allBuchungen
                .Where(x => x.Item1.Buchungscode == Buchungscodes.None && x.Item1.Typ == BuchungBilanzTypen.Finanzbuchhaltung && x.Item1.KontoId != 0 && x.Item1.GKontoId != 0)
                .ToList();

            // The out dictionaries are already created, so the caller gets empty results rather
            // than null.
            if (allBuchungen.Count == 0)
                return;

            Dictionary<long, List<BuchungBilanz>> existingVerbs = new Dictionary<long, List<BuchungBilanz>>();
            if (allBuchungen.Any(x => x.Item1.Id != 0))
            {
                // Only saved bookings can already have deferrals. As the result is used here, each
                // value pairs the id of a triggering booking with the ids of its linked deferral
                // bookings.
                var umbialsloes = IsSteuerabgrenzungVerbund(allBuchungen.Where(x => x.Item1.Id != 0).Select(x => x.Item1.Id).Where(x => x != 0).Distinct(), true);

                foreach (var umb in umbialsloes.Values.Where(x => x.Value.Count > 0))
                {
                    // existingVerbs maps the triggering booking id to its loaded deferral
                    // bookings. Pairs with no linked ids are skipped, so a missing key later means
                    // "no deferrals yet".
                    existingVerbs.Add(umb.Key, LoadBuchungen(umb.Value).Values.ToList());
                }
            }

            // Joins a booking's messages with line breaks and adds the text to any message already
            // stored for that booking. An empty or null list adds nothing.
            void _setError(BuchungBilanzBase @in, IEnumerable<string> errList, Dictionary<BuchungBilanzBase, string> insertInErrors)
            {
                if (errList == null || !errList.Any())
                    return;

                string error = string.Join(Environment.NewLine, errList);
                if (!insertInErrors.ContainsKey(@in))
                {
                    insertInErrors.Add(@in, error);
                }
                else
                {
                    insertInErrors[@in] = insertInErrors[@in].AppendText(Environment.NewLine) + error;
                }
            };

            foreach (var t in allBuchungen)
            {
                BuchungBilanzBase Buchung = t.Item1;
                if (Buchung is IBuchung ubbb)
                {
                    // The back-reference is reset first, so a booking that ends with errors or
                    // without deferrals keeps no stale link. It is set again on the new deferrals
                    // at the end of the loop.
                    ubbb.ZusatzInfo.IsSteuerabgrenzungFor = null;
                    if (t.Item2 == true)    // lösche bestehende Abgrenzungsbuchung
                    {
                        // A flagged booking with no existing deferrals produces nothing and no
                        // error.
                        if (existingVerbs.TryGetValue(Buchung.Id, out List<BuchungBilanz> existingDels) && existingDels.Count > 0)
                        {
                            if (!IsDeletableAbgrenzungsbuchungen(existingDels, out string dele))
                            {
                                _setError(Buchung, new string[] { dele }, errors);
                            }
                            else
                            {
                                buchungenLoeschen.Add(Buchung, existingDels);
                            }
                        }

                        continue;
                    }

                    // A booking without an entry, for example an unsaved one with Id 0, starts
                    // with an empty list. Every deferral computed for it will then be new.
                    if (!existingVerbs.TryGetValue(Buchung.Id, out List<BuchungBilanz> eExistingVerbs))
                        eExistingVerbs = new List<BuchungBilanz>();

                    // The callee works on a copy of eExistingVerbs, so this list still holds every
                    // old deferral for the difference taken below.
                    var newUmbs = CreateOrModifyAbgrenzungsbuchungen(Buchung, eExistingVerbs, out List<string> errorList);
                    if (errorList.Count > 0)
                    {
                        _setError(Buchung, errorList, errors);

                        continue;
                    }

                    // Old deferrals that were not reused by Id are removed. New bookings have Id 0
                    // and so never match an old one. Example: old deferrals 7 and 8, and the
                    // result reuses 7 and adds a new one, so only 8 is removed.
                    List<BuchungBilanz> toDel = eExistingVerbs.Where(x => !newUmbs.Any(y => x.Id == y.Id)).ToList();
                    // The deletability check runs before anything is recorded. If a deletion is
                    // blocked, neither the deletions nor the new bookings of this booking are
                    // returned.
                    if (!IsDeletableAbgrenzungsbuchungen(toDel, out string del))
                    {
                        _setError(Buchung, new string[] { del }, errors);

                        continue;
                    }
                    if (toDel.Count > 0)
                        buchungenLoeschen.Add(Buchung, toDel);

                    List<BuchungBilanz> toIns = newUmbs.ToList();
                    if (toIns.Count > 0)
                    {
                        buchungenSpeichern.Add(Buchung, toIns);

                        // Links each returned deferral to its triggering booking through
                        // ZusatzInfo.
                        toIns.ForEach(x => x.ZusatzInfo.IsSteuerabgrenzungFor = Buchung);
                    }
                }
            }
        }
        /// <summary>
        /// Fills in the tax key and the fiscal year of the booking when they are not loaded yet,
        /// and then asks BuchungBilanz for the dates on which the tax is booked out and back in. It
        /// returns true only when both dates differ from DateTime.MinValue. Otherwise no deferral
        /// is needed.
        /// </summary>
        private bool InvestigateUStVAPreferredDate(BuchungBilanzBase umb, out DateTime ausbuchungSteuer, out DateTime einbuchungSteuer)
        {
            if (umb == null)
                throw new ArgumentNullException(nameof(umb));

            if (umb.SteuerschluesselId > 0)
            {
                if (umb.Steuerschluessel == null || !umb.Steuerschluessel.DatenLoaded)
                {
                    ((ISupportInitialize)umb).BeginInit();
                    try
                    {
                        // Tax keys are looked up in the Kanzlei archive first and then in the
                        // Vallalia archive. An id unknown to both leaves the booking unchanged.
                        Steuerschluessel st = CheckLoadSteuerschluessel(ArchivKennzeichnen.Kanzlei).FirstOrDefault(x => x.Id == umb.SteuerschluesselId) ?? CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).FirstOrDefault(x => x.Id == umb.SteuerschluesselId);
                        if (st != null)
                        {
                            umb.Steuerschluessel = st;
                            umb.SteuerschluesselLoaded = true;
                        }
                    }
                    finally
                    {
                        ((ISupportInitialize)umb).EndInit();
                    }
                }
            }
            if (umb.WirtschaftsjahrId > 0 && umb.Wirtschaftsjahr == null)
            {
                ((ISupportInitialize)umb).BeginInit();
                try
                {
                    // The fiscal year is found by the document date, and it is accepted only if it
                    // is the year the booking already refers to by id.
                    Wirtschaftsjahr wj = CheckLoadWirtschaftsjahrByDate(umb.MandantId, umb.Belegdatum);
                    if (wj != null && wj.Id == umb.WirtschaftsjahrId)
                    {
                        umb.Wirtschaftsjahr = wj;
                        umb.WirtschaftsjahrLoaded = true;
                    }
                }
                finally
                {
                    ((ISupportInitialize)umb).EndInit();
                }
            }
            BuchungBilanz.InvestigateUStVAPreferredDate(umb, out ausbuchungSteuer, out einbuchungSteuer, out _);
            return ausbuchungSteuer != DateTime.MinValue && einbuchungSteuer != DateTime.MinValue;
        }

        /// <summary>
        /// Builds the deferrals for one booking from its additional amounts (ZusatzBetraege). If
        /// the preferred dates show no deferral is due, it returns an empty list with no error.
        /// Errors from all amounts are collected without duplicates, and any error empties the
        /// result, so a booking gets either all its deferrals or none.
        /// </summary>
        private List<BuchungBilanz> CreateOrModifyAbgrenzungsbuchungen(BuchungBilanzBase umb, List<BuchungBilanz> existingVerbs, out List<string> errors)
        {
            if (umb == null)
                throw new ArgumentNullException(nameof(umb));
            if (existingVerbs == null)
                throw new ArgumentNullException(nameof(existingVerbs));
            if (!(umb is IBuchung buebbb))
                throw new ArgumentException("Buchung hat nicht IBuchung implementiert.", nameof(umb));

            List<BuchungBilanz> ret = new List<BuchungBilanz>();
            errors = new List<string>();

            if (!InvestigateUStVAPreferredDate(umb, out DateTime ausbuchungSteuer, out DateTime einbuchungSteuer))
                return ret;

            // Both accounts of the booking must pass AbgrUtils.IsWritableKonten, or no amount is
            // processed at all.
            if (!AbgrUtils.IsWritableKonten(GetKontenBuchung(umb).ToArray(), out string kontenErr))
            {
                errors.Add(kontenErr);

                return ret;
            }

            // The inner overload removes each existing deferral it reuses from this copy. This
            // keeps one old booking from being matched by two amounts while the caller's list
            // stays complete.
            existingVerbs = existingVerbs.ToList();
            // Walks every value of the enum. Amounts the booking does not carry are null and
            // skipped.
            foreach (BuchungBilZusatzBetraege btrSa in Enum.GetValues(typeof(BuchungBilZusatzBetraege)))
            {
                BuchungBilanzZusatzBetr bBtr = buebbb.ZusatzBetraege[btrSa];
                if (bBtr == null)
                    continue;

                switch (btrSa)
                {
                    // Totals and tax amounts never cause a deferral. Only Steuer and the
                    // EU amounts do.
                    case BuchungBilZusatzBetraege.GesamtBetrag:
                    case BuchungBilZusatzBetraege.GesamtBetragEU:
                    case BuchungBilZusatzBetraege.SteuerBetrag:
                    case BuchungBilZusatzBetraege.Steuer19Betrag:
                    case BuchungBilZusatzBetraege.Steuer7Betrag:
                    case BuchungBilZusatzBetraege.MwStSatz1:
                    case BuchungBilZusatzBetraege.MwStSatz2:
                    case BuchungBilZusatzBetraege.MwStSatz3:
                    case BuchungBilZusatzBetraege.MwStSatz4:
                    case BuchungBilZusatzBetraege.MwSt19Ges:
                    case BuchungBilZusatzBetraege.MwSt7Ges:
                        break;
                    case BuchungBilZusatzBetraege.Steuer:
                        {
                            // The account-side amount is used as is. When a counter-account amount
                            // exists, it is used negated and the side is flipped instead. Example:
                            // a Soll booking with a counter-account amount of 19 gives Haben with
                            // -19.
                            decimal btr = bBtr.BetragKonto;
                            SollHabenKennzeichen sollHa = umb.SollHaben;
                            if (bBtr.BetragGegenkonto != 0)
                            {
                                sollHa = umb.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                                btr = -bBtr.BetragGegenkonto;
                            }

                            // The tax area is taken at the tax booking date within the fiscal
                            // year's chart of accounts. With no data it counts as Undefiniert, and
                            // no deferral is made.
                            Steuerbereiche stBereich = umb.Steuerschluessel.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(umb), umb.Wirtschaftsjahr.KontenplanId)?.Steuerbereich ?? Steuerbereiche.Undefiniert;
                            // Input-tax areas give trueUStFalseVSt false, and
                            // UST gives true. Any other tax area gets no
                            // deferral.
                            if (Steuerschluessel.IsSteuerbereichVorsteuer(stBereich))
                            {
                                ret.AddRange(CreateOrModifyAbgrenzungsbuchungen(umb, existingVerbs, bBtr, false, btr, sollHa, ausbuchungSteuer, einbuchungSteuer, out string err));
                                if (string.IsNullOrWhiteSpace(err) || errors.Contains(err))
                                    continue;
                                else
                                    errors.Add(err);
                            }
                            else if (stBereich == Steuerbereiche.UST)
                            {
                                ret.AddRange(CreateOrModifyAbgrenzungsbuchungen(umb, existingVerbs, bBtr, true, btr, sollHa, ausbuchungSteuer, einbuchungSteuer, out string err));
                                if (string.IsNullOrWhiteSpace(err) || errors.Contains(err))
                                    continue;
                                else
                                    errors.Add(err);
                            }
                        }
                        break;
                    case BuchungBilZusatzBetraege.SteuerUST:
                    case BuchungBilZusatzBetraege.SteuerVST:
                        // The EU amounts only count when ExistsSteuerEU reports EU tax on the
                        // booking. Otherwise they are ignored.
                        if (buebbb.ZusatzBetraege.ExistsSteuerEU())
                        {
                            decimal btr = bBtr.BetragKonto;
                            SollHabenKennzeichen sollHa = umb.SollHaben;
                            if (bBtr.BetragGegenkonto != 0)
                            {
                                sollHa = umb.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll;
                                btr = -bBtr.BetragGegenkonto;
                            }
                            if (btrSa == BuchungBilZusatzBetraege.SteuerVST)    // Abzugsbetrag -> Vorsteuer
                            {
                                ret.AddRange(CreateOrModifyAbgrenzungsbuchungen(umb, existingVerbs, bBtr, false/*!!! trueUStFalseVSt*/, btr, sollHa, ausbuchungSteuer, einbuchungSteuer, out string err));
                                if (!string.IsNullOrWhiteSpace(err) && !errors.Contains(err))
                                    errors.Add(err);
                            }
                            else if (btrSa == BuchungBilZusatzBetraege.SteuerUST) // Zuschlag -> Umsatzsteuer
                            {
                                ret.AddRange(CreateOrModifyAbgrenzungsbuchungen(umb, existingVerbs, bBtr, true/*!!! trueUStFalseVSt*/, btr, sollHa, ausbuchungSteuer, einbuchungSteuer, out string err));
                                if (!string.IsNullOrWhiteSpace(err) && !errors.Contains(err))
                                    errors.Add(err);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            if (errors.Count > 0)
                ret.Clear();

            return ret;
        }
        /// <summary>
        /// Creates or updates the two bookings for one tax amount: the Ausbuchung on
        /// ausbuchungSteuer and the Einbuchung on einbuchungSteuer. Both use the UStAbgrenzung or
        /// VStAbgrenzung account chosen by trueUStFalseVSt. A failure in one of them adds a line to
        /// error and skips only that booking, so the other may still be returned. The caller then
        /// discards the result whenever error is not blank.
        /// </summary>
        private List<BuchungBilanz> CreateOrModifyAbgrenzungsbuchungen(BuchungBilanzBase umb, List<BuchungBilanz> existingVerbs, BuchungBilanzZusatzBetr btr, bool trueUStFalseVSt, decimal betrag, SollHabenKennzeichen sollHaben, DateTime ausbuchungSteuer, DateTime einbuchungSteuer, out string error)
        {
            error = string.Empty;

            List<BuchungBilanz> ret = new List<BuchungBilanz>();
            // Each tuple holds the date, the direction, the text used in messages and the
            // Zusatztext, the booking code and the account function for one of the two bookings.
            foreach (var t in new (DateTime dt, bool isAbbuchung, string abgrText, Buchungscodes Code, Kontenfunktionen kFunc)[] { (ausbuchungSteuer, true, "Steuerausbuchung", Buchungscodes.SteuerabgrenzungAusbuchung, trueUStFalseVSt ? Kontenfunktionen.UStAbgrenzung : Kontenfunktionen.VStAbgrenzung), (einbuchungSteuer, false, "Steuereinbuchung", Buchungscodes.SteuerabgrenzungEinbuchung, trueUStFalseVSt ? Kontenfunktionen.UStAbgrenzung : Kontenfunktionen.VStAbgrenzung) })
            {
                DateTime dt = t.dt;
                bool isAbbuchung = t.isAbbuchung;
                string abgrText = t.abgrText;
                Buchungscodes Code = t.Code;
                Kontenfunktionen kFunc = t.kFunc;

                // The fiscal year comes from the date of this booking, not from the source
                // booking, so the Ausbuchung and the Einbuchung may fall into different years.
                Wirtschaftsjahr wj = CheckLoadWirtschaftsjahrByDate(umb.MandantId, dt);
                if (wj == null)
                {
                    error = error.AppendText(Environment.NewLine) + string.Format("Wirtschaftsjahr zum {0:d} für die {1} nicht gefunden.", dt, abgrText);

                    continue;
                }
                if (wj.Kontenplan == null)
                {
                    error = error.AppendText(Environment.NewLine) + string.Format("Wirtschaftsjahr zum {0:d} für die {1} hat keinen Kontenplan gesetzt.", dt, abgrText);

                    continue;
                }
                // A finance booking checks the FiBu status of the year, and any other type checks
                // the general status.
                if ((umb.Typ == BuchungBilanzTypen.Finanzbuchhaltung && wj.StatusFiBu == WirtschaftsjahrStatus.Gesperrt) ||
                    (umb.Typ != BuchungBilanzTypen.Finanzbuchhaltung && wj.Status == WirtschaftsjahrStatus.Gesperrt))
                {
                    error = error.AppendText(Environment.NewLine) + string.Format("Wirtschaftsjahr zum {0:d} für die {1} ist gesperrt.", dt, abgrText);

                    continue;
                }

                long abgrKtoId = CheckLoadAbgrenzungsKontoId(wj, kFunc);
                if (abgrKtoId == 0)
                {
                    error = error.AppendText(Environment.NewLine) + "Abgrenzungskonto mit der Funktion '" + new DescriptiveEnumConverter(typeof(Kontenfunktionen)).ConvertToString(kFunc) + "' für die " + abgrText + " wurde nicht gefunden.";
                    continue;
                }

                // The Steuersperre tax key is searched only in the Vallalia archive, using the
                // Kontenplan of the target year at the booking date.
                Steuerschluessel steuer = Steuerschluessel.FindSteuersperre(CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia), wj.KontenplanId, dt);
                if (steuer == null)
                {
                    error = error.AppendText(Environment.NewLine) + "Steuerschlüssel Steuersperre für die " + abgrText + " wurde nicht gefunden.";
                    continue;
                }

                // The Ausbuchung books from the deferral account against the tax amount's account,
                // and the Einbuchung books the other way round. Example: with tax account 10 and
                // deferral account 20, the Ausbuchung has Konto 20 and GKonto 10, and the
                // Einbuchung has Konto 10 and GKonto 20.
                long kontoId = isAbbuchung ? abgrKtoId : btr.KontoId;
                long gkontoId = isAbbuchung ? btr.KontoId : abgrKtoId;
                // An old deferral is reused only when code, fiscal year, type and both accounts
                // all match. Removing it from the shared list keeps later matches from picking it
                // again.
                BuchungBilanz existingUmb = existingVerbs.FirstOrDefault(x => x.Buchungscode == Code && x.WirtschaftsjahrId == wj.Id &&
                                                                                x.Typ == umb.Typ && x.KontoId == kontoId && x.GKontoId == gkontoId);
                if (existingUmb != null)
                    existingVerbs.Remove(existingUmb);
                if (existingUmb == null)
                {
                    // Only a new booking gets Mandant, fiscal year, tax key, type, amount type,
                    // source and transfer mode. A reused booking keeps its own values for these,
                    // and the fields set below are overwritten on both.
                    existingUmb = new BuchungBilanz
                    {
                        Mandant = umb.Mandant,
                        MandantId = umb.MandantId,
                        Wirtschaftsjahr = wj,
                        Steuerschluessel = steuer,
                        Typ = umb.Typ,
                        BetragTyp = umb.BetragTyp,
                        Quelle = umb.Quelle,
                        Ueberleitungsart = BuchungUeberleitungsarten.AutoUeberleitung
                    };
                }
                existingUmb.Buchungscode = Code;
                existingUmb.Belegdatum = dt;
                existingUmb.Zusatztext = string.Format("{0} zur Erfassung [HbSteuerAbgrNr] mit Belegdatum {1:d}", abgrText, umb.Belegdatum);
                existingUmb.Betrag = betrag;
                existingUmb.SollHaben = sollHaben;
                existingUmb.SbExport = umb.SbExport;
                existingUmb.KontoId = kontoId;
                existingUmb.GKontoId = gkontoId;
                existingUmb.UStVAPreferredDate = BuchungUStVAPreferredDate.Other;
                // Recalculation through CalcBuchung runs only for new bookings or bookings whose
                // data changed. Because of ref, the derived class may hand back another instance,
                // and that instance is the one added to the result.
                if (existingUmb.Id == 0 || existingUmb.ChangedDatas)
                {
                    if (!this.CalcBuchung(ref existingUmb, out List<string> erorList))
                    {
                        error = error.AppendText(Environment.NewLine) + string.Join(Environment.NewLine, erorList);

                        continue;
                    }
                }

                ret.Add(existingUmb);
            }

            return ret;
        }
        /// <summary>
        /// Checks that every booking in the list lies in an existing, unlocked fiscal year, using
        /// its document date. It stops at the first failure with that message. An empty list is
        /// deletable.
        /// </summary>
        private bool IsDeletableAbgrenzungsbuchungen(List<BuchungBilanz> existingVerbs, out string error)
        {
            foreach (var existDel in existingVerbs)
            {
                Wirtschaftsjahr wj = CheckLoadWirtschaftsjahrByDate(existDel.MandantId, existDel.Belegdatum);
                if (wj == null)
                {
                    error = string.Format("Wirtschaftsjahr zum {0:d} nicht gefunden, Abgrenzungsbuchung kann nicht gelöscht werden.", existDel.Belegdatum);
                    return false;
                }
                if ((existDel.Typ == BuchungBilanzTypen.Finanzbuchhaltung && wj.StatusFiBu == WirtschaftsjahrStatus.Gesperrt) ||
                    (existDel.Typ != BuchungBilanzTypen.Finanzbuchhaltung && wj.Status == WirtschaftsjahrStatus.Gesperrt))
                {
                    error = string.Format("Wirtschaftsjahr zum {0:d} ist gesperrt, Abgrenzungsbuchung kann nicht gelöscht werden.", existDel.Belegdatum);
                    return false;
                }
            }

            error = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns the booking's account and counter account in that order. Entries that are not
        /// loaded yet come from the cache. The list always has two elements, and an id that cannot
        /// be loaded gives a null element.
        /// </summary>
        private List<Konto> GetKontenBuchung(BuchungBilanzBase buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            (long id, Konto obj)[] kontenIds = new (long, Konto)[]
            {
                (buchung.KontoId, buchung.Konto),
                (buchung.GKontoId, buchung.GKonto)
            };

            // All missing ids are loaded in one call, so the per-id calls below are answered from
            // the cache. The Any check matters because CheckLoadKonten throws on an empty list.
            var needLoad = kontenIds.Where(x => x.obj == null).Select(x => x.id).Distinct();
            if (needLoad.Any())
                CheckLoadKonten(needLoad.ToList());

            List<Konto> ret = new List<Konto>();
            foreach (var t in kontenIds)
            {
                long id = t.id;
                Konto obj = t.obj;
                if (obj == null)
                    CheckLoadKonten(new long[] { id }).TryGetValue(id, out obj);

                ret.Add(obj);
            }

            return ret;
        }
        /// <summary>
        /// Finds the Mandant's account that has the given function in the year's Kontenplan. If
        /// there is none, it is copied from the archive and KontoAdded is raised. The first id
        /// found is used. The cache key holds no Kontenplan number, so the result of the first year
        /// seen is reused for later years of the same Mandant.
        /// </summary>
        private long CheckLoadAbgrenzungsKontoId(Wirtschaftsjahr wj, Kontenfunktionen abgrKtoFunc)
        {
            if (cachedMandAbgrenzungsKontoId.TryGetValue((wj.MandantId, abgrKtoFunc), out long ret))
                return ret;

            var kontos = LoadKontoIdByFunction(wj.MandantId, abgrKtoFunc, wj.Kontenplan.Nummer, ArchivKennzeichnen.None);
            if (kontos.Count == 0)
            {
                kontos = CopyArchivKontoToMandantWithFunction(wj.MandantId, abgrKtoFunc, wj.Kontenplan.Nummer);
                if (kontos.Count > 0)
                {
                    OnKontoAdded(EventArgs.Empty);
                }
            }

            ret = kontos.Count > 0 ? kontos[0] : 0;
            cachedMandAbgrenzungsKontoId.Add((wj.MandantId, abgrKtoFunc), ret);

            return ret;
        }

        /// <summary>
        /// Returns the requested accounts. Cached ones are taken directly, and the rest are loaded
        /// in one LoadKonten call and added to the cache. Null and empty inputs throw. Ids that are
        /// unknown or come back null are missing from the result, so callers must use TryGetValue.
        /// </summary>
        protected Dictionary<long, Konto> CheckLoadKonten(IEnumerable<long> kontenIds)
        {
            if (kontenIds == null)
                throw new ArgumentNullException(nameof(kontenIds));
            if (kontenIds.Count() == 0)
                throw new ArgumentException("Leere Auflistung übergeben.", nameof(kontenIds));

            HashSet<long> kontenIdsHash = kontenIds.ToHashSet();
            Dictionary<long, Konto> dictRet = cachedKonten.Where(x => kontenIdsHash.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
            kontenIdsHash.RemoveWhere(x => dictRet.ContainsKey(x));
            if (kontenIdsHash.Count > 0)
            {
                var kon = LoadKonten(kontenIdsHash);
                foreach (long kId in kon.Keys)
                {
                    kon.TryGetValue(kId, out Konto kv);
                    // Every returned id was removed from kontenIdsHash only if it was already
                    // cached, so adding it to cachedKonten here does not meet an existing key,
                    // unless LoadKonten returns ids that were not asked for.
                    cachedKonten.Add(kId, kv);
                    dictRet.Add(kId, kv);
                }
            }

            return dictRet.Where(x => x.Value != null).ToDictionary(x => x.Key, x => x.Value);
        }
        /// <summary>
        /// ArchivKennzeichnen.None is rejected because a tax key list always belongs to a specific
        /// archive. Each archive's list is loaded once and then shared for the life of the
        /// instance.
        /// </summary>
        protected List<Steuerschluessel> CheckLoadSteuerschluessel(ArchivKennzeichnen archivKz)
        {
            if (archivKz == ArchivKennzeichnen.None)
                throw new ArgumentException("Kein Archiv angegeben.", nameof(archivKz));

            if (!cachedSteuerschluessel.TryGetValue(archivKz, out List<Steuerschluessel> dat))
                cachedSteuerschluessel.Add(archivKz, dat = LoadSteuerschluessel(archivKz));

            return dat;
        }
        /// <summary>
        /// Returns the cached fiscal year whose range contains the date, compared on the date part.
        /// On a miss it loads the year together with its Kontenplan and caches it. A date that
        /// belongs to no year is not cached, so it is loaded again on every call.
        /// </summary>
        protected Wirtschaftsjahr CheckLoadWirtschaftsjahrByDate(long mandantId, DateTime date)
        {
            if (!cachedMandWirtschaftsjahre.TryGetValue(mandantId, out List<Wirtschaftsjahr> dat))
                cachedMandWirtschaftsjahre.Add(mandantId, dat = new List<Wirtschaftsjahr>());

            var found = dat.FirstOrDefault(x => x.Beginndatum.Date <= date.Date && x.Endedatum >= date.Date);
            if (found == null)
            {
                found = LoadWirtschaftsjahrByDate(mandantId, date, true);
                if (found != null)
                    dat.Add(found);
            }

            return found;
        }

        /// <summary>
        /// As used in DoAbgrenzungsbuchungen, the value's key is a triggering booking id and the
        /// value's list holds the ids of its deferral bookings, which are passed on to
        /// LoadBuchungen.
        /// </summary>
        protected abstract Dictionary<long, KeyValuePair<long, List<long>>> IsSteuerabgrenzungVerbund(IEnumerable<long> buchungIds, bool searchOnlyASAusloeser);
        protected abstract Dictionary<long, BuchungBilanz> LoadBuchungen(IEnumerable<long> buchungsIds);
        protected abstract Dictionary<long, Konto> LoadKonten(IEnumerable<long> kontenIds);
        protected abstract List<Steuerschluessel> LoadSteuerschluessel(ArchivKennzeichnen archivKz);
        protected abstract Wirtschaftsjahr LoadWirtschaftsjahrByDate(long mandantId, DateTime date, bool loadKontenplan);
        protected abstract List<long> LoadKontoIdByFunction(long mandantId, Kontenfunktionen funktion, long kontenplanNr, ArchivKennzeichnen kz);
        protected abstract List<long> CopyArchivKontoToMandantWithFunction(long mandantId, Kontenfunktionen kontenfunktion, long ktoPlanNr);
        /// <summary>
        /// Must compute the booking and return false with messages when that fails. It may replace
        /// the instance through ref.
        /// </summary>
        protected abstract bool CalcBuchung(ref BuchungBilanz buchung, out List<string> errors);

        /// <summary>
        /// Raised from CheckLoadAbgrenzungsKontoId only when copying from the archive produced at
        /// least one account.
        /// </summary>
        protected virtual void OnKontoAdded(EventArgs e)
        {
            KontoAdded?.Invoke(this, e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Both the public Dispose and the finalizer only empty the four caches. After that the
        /// instance still works and simply reloads its data.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            this.cachedKonten.Clear();
            this.cachedSteuerschluessel.Clear();
            this.cachedMandWirtschaftsjahre.Clear();
            this.cachedMandAbgrenzungsKontoId.Clear();
        }
    }
}
