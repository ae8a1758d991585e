/*
 * Recalculates the stored bookings of one fiscal year (Wirtschaftsjahr) for the chosen booking
 * types and saves only those whose recalculation changed data and passed every check.
 * Recalculation first filters each type through CanRecalculate and CanRecalculateAbDatum. It then
 * loads the bookings in the requested range, gives each booking and its Teilbuchungen their
 * mandant, year and accounts, and runs the OSS check and Berechnung. Changes that would touch
 * Umbuchungen, tax deferral bookings, an already filed UStVA period or the tax key are rejected,
 * and the rejections are grouped into sorted error texts. The ManagerPool is either created from a
 * drive string and owned, or passed in and borrowed, and Dispose releases only an owned pool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Sondermeldungen;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Manager-Klasse für die Neuberechnung von Buchungen
    /// </summary>
    public sealed class RecalculationBuchungManager : IDisposable
    {
        /// <summary>
        /// All members read the pool through the Pool property; this field holds it until Dispose
        /// sets it to null.
        /// </summary>
        [Obsolete("Eigenschaft Pool verwenden")]
        private ManagerPool managerPool;
        /// <summary>
        /// True only when the string constructor created the pool, so Dispose never disposes a pool
        /// that the caller passed in.
        /// </summary>
        private bool ownManagerPool;

        /// <summary>
        /// Chained by both public constructors; it has no body of its own.
        /// </summary>
        private RecalculationBuchungManager()
        {
        }

        public RecalculationBuchungManager(string laufwerk)
            : this()
        {
            // A null or empty drive is rejected before any pool is created.
            if (string.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
            this.managerPool = new ManagerPool(laufwerk);
            this.ownManagerPool = true;
        }

        public RecalculationBuchungManager(ManagerPool managerPool)
            : this()
        {
            // The argument is assigned first and then tested, so a null pool throws before the
            // ownership flag is set.
            if ((this.managerPool = managerPool) == null) throw new ArgumentNullException("managerPool");
            this.ownManagerPool = false;
        }

        /// <summary>
        /// Returns null after Dispose, so no method of this class may be called on a disposed
        /// instance.
        /// </summary>
        public ManagerPool Pool
        {
            get { return this.managerPool; }
        }

        /// <summary>
        /// Es kann sein, dass bereits Funktionalitäten (UStVA, Vorauszahlungen, etc.) genutzt wurden und demzufolge eine Neuberechnung für das gesamte WJ nicht korrekt wäre.
        /// </summary>
        public bool CanRecalculateAbDatum(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, out DateTime ab, out string whyAb)
        {
            // Only Finanzbuchhaltung looks at UStVA filings; every other type may always be
            // recalculated from the year's start. Calendar years are checked end year first, then
            // start year, and Distinct collapses them when the year lies within one calendar year.
            if (wirtschaftsjahr == null)
                throw new ArgumentNullException("wirtschaftsjahr");

            if (typ == BuchungBilanzTypen.Finanzbuchhaltung)
            {
                foreach (int year in new int[] { wirtschaftsjahr.Endedatum.Year, wirtschaftsjahr.Beginndatum.Year }.Distinct())
                {
                    DateTime date = UStVAFirstSecondHelper.GetLetzteUStVAAbgabeDateTime(this.Pool, wirtschaftsjahr.MandantId, year);
                    // DateTime.MinValue means no filing was found for that calendar year, so that
                    // year imposes no limit.
                    if (date > DateTime.MinValue)
                    {
                        // A filing on or after the year's end covers the whole year, so nothing
                        // can be recalculated and ab is left at MinValue.
                        if (date >= wirtschaftsjahr.Endedatum)
                        {
                            ab = DateTime.MinValue;
                            whyAb = $"Die letzte UStVA-Abgabe erfolgte zum {date:dd.MM.yyyy}, eine Neuberechnung für {GetBezeichnungTyp(wirtschaftsjahr, typ)} Buchungen für das Wirtschaftsjahr nicht möglich.";
                            return false;
                        }
                        else if (wirtschaftsjahr.Beginndatum < date.AddDays(1))
                        {
                            // Example: a year starting on day 1 with the last filing on day 90
                            // gives ab = day 91 and true. A filing that lies before the year's
                            // start matches neither branch, and the loop goes on to the next
                            // calendar year.
                            ab = date.AddDays(1);
                            whyAb = $"Die letzte UStVA-Abgabe erfolgte zum {date:dd.MM.yyyy}, eine Neuberechnung für {GetBezeichnungTyp(wirtschaftsjahr, typ)} Buchungen ist nur ab diesem Datum möglich.";
                            return true;
                        }
                    }
                }
            }

            // No filing limits the year, so recalculation may start at Beginndatum and no reason
            // is given.
            ab = wirtschaftsjahr.Beginndatum;
            whyAb = null;
            return true;
        }

        /// <summary>
        /// Prüft ob für das Wirtschaftsjahr eine Neuberechnung möglich ist bzw. ob bestimmtne Daten dagegprechen
        /// </summary>
        public bool CanRecalculate(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ, out string whyNotOrWarning)
        {
            if (null == wirtschaftsjahr)
                throw new ArgumentNullException("wirtschaftsjahr");

            whyNotOrWarning = null;

            // A deleted year ends the checks at once with false.
            if (wirtschaftsjahr.Geloescht)
            {
                whyNotOrWarning = String.Concat(Strings.AppendText(whyNotOrWarning, Environment.NewLine), "Wirtschaftsjahr wurde gelöscht.");
                return false;
            }

            if (typ == BuchungBilanzTypen.Finanzbuchhaltung)
            {
                // prüfe ob Buchungen existieren, welche nicht VP von EJ auf WJ überträgt
                if (this.Pool.GetManager<BuchungBilanzManager>().HasBuchungen(
                    wirtschaftsjahr.MandantId, typ, new BuchungswertKennzeichen[] { BuchungswertKennzeichen.EndeIst, BuchungswertKennzeichen.AnfangIst }, new long[] { wirtschaftsjahr.Id }, null, false, new Buchungsquellen[] { Buchungsquellen.Uebernommen }))
                {
                    // This only records a warning and does not return, so a true result can still
                    // carry this text in whyNotOrWarning, appended to any text already collected.
                    whyNotOrWarning = Strings.AppendText(whyNotOrWarning, Environment.NewLine) + "In der " + GetBezeichnungTyp(wirtschaftsjahr, typ) + " existieren Buchungen aus dem Vorprogramm, für diese Buchungen ist eine Neuberechnung nicht möglich.";
                }

                // wird bereits die vallalia.fibu genutzt, sprich gibt es für den Mandanten irgendwelche UStVA-Abgaben?
                if (!VallaliaFibuAktivChecker.IsActive(Pool, wirtschaftsjahr))
                {
                    // An inactive Fibu blocks the Finanzbuchhaltung type completely. The
                    // carried-over warning above, if present, stays in front of this message.
                    whyNotOrWarning = Strings.AppendText(whyNotOrWarning, Environment.NewLine) + GetBezeichnungTyp(wirtschaftsjahr, typ) + " kann nicht angepasst werden, die vallalia.fibu ist bei diesem Mandanten noch nicht aktiv.";
                    return false;
                }
            }

            // Finanzbuchhaltung uses StatusFiBu and all other types use Status, so a year can be
            // Splitted (locked) for one side only.
            if ((typ == BuchungBilanzTypen.Finanzbuchhaltung && wirtschaftsjahr.StatusFiBu == WirtschaftsjahrStatus.Splitted) || (typ != BuchungBilanzTypen.Finanzbuchhaltung && wirtschaftsjahr.Status == WirtschaftsjahrStatus.Splitted))
            {
                whyNotOrWarning = Strings.AppendText(whyNotOrWarning, Environment.NewLine) + "Wirtschaftsjahr wurde für " + GetBezeichnungTyp(wirtschaftsjahr, typ) + " gesperrt.";
                return false;
            }

            // Finanzbuchhaltung needs the UStVAWirtschaftsjahrInaktivieren permission; the denial
            // text from the permission check is quoted in the message.
            if ((typ == BuchungBilanzTypen.Finanzbuchhaltung && !RewePermission.CheckPermissionUserRegistered(this.Pool, wirtschaftsjahr.MandantId, RewePermissionTypes.UStVAWirtschaftsjahrInaktivieren, out string fibuMessage)))
            {
                whyNotOrWarning = Strings.AppendText(whyNotOrWarning, Environment.NewLine) + "Keine Berechtigung " + GetBezeichnungTyp(wirtschaftsjahr, typ) + " zu verändern '" + fibuMessage + "'.";
                return false;
            }
            // Every other type needs the SonstigeBuchung permission instead.
            if ((typ != BuchungBilanzTypen.Finanzbuchhaltung && !RewePermission.CheckPermissionUserRegistered(this.Pool, wirtschaftsjahr.MandantId, RewePermissionTypes.SonstigeBuchung, out string message)))
            {
                whyNotOrWarning = Strings.AppendText(whyNotOrWarning, Environment.NewLine) + "Keine Berechtigung " + GetBezeichnungTyp(wirtschaftsjahr, typ) + " zu verändern '" + message + "'.";
                return false;
            }

            return true;
        }



        public RecalculationBuchungResult Recalculation(long wirtschaftsjahrId, IEnumerable<BuchungBilanzTypen> typen, DateTime beginn, DateTime ende, IEnumerable<long> kontenIds, BuchungListFilter listFilter)
        {
            // The id must be positive and typen must contain at least one entry. typen is
            // enumerated here by Count() and again in the loop below.
            if (wirtschaftsjahrId <= 0)
                throw new ArgumentException("Ungültige Wirtschaftsjahr-Id angegeben.", "wirtschaftsjahrId");
            if (typen == null || typen.Count() == 0)
                throw new ArgumentException("Keine Angabe ob Fibu, HB und/oder SB", "typen");

            Wirtschaftsjahr wirtschaftsjahr;
            // Loads the year through the pool; an id with no stored year ends the call with
            // ArgumentException before anything is changed.
            if (!this.Pool.GetManager<WirtschaftsjahrManager>().LoadList(new long[] { wirtschaftsjahrId }).TryGetValue(wirtschaftsjahrId, out wirtschaftsjahr))
                throw new ArgumentException("Wirtschaftsjahr konnte nicht geladen werden", "wirtschaftsjahrId");

            Mandant mandant;
            if (!this.Pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new long[] { wirtschaftsjahr.MandantId }).TryGetValue(wirtschaftsjahr.MandantId, out mandant))
                throw new ArgumentException("Mandant konnte nicht geladen werden");

            // The requested range must lie fully inside the year, otherwise the call throws.
            if (beginn < wirtschaftsjahr.Beginndatum || ende > wirtschaftsjahr.Endedatum)
                throw new ArgumentException("Beginn und Ende müssen sich innerhalb des angegebenen Wirtschaftsjahres befinden.");


            int count = 0, changedCount = 0, errors = 0;
            var warnings = new List<string>();
            var errorDescriptions = new List<string>();
            // All accounts of the mandant are loaded once, keyed by Id, and shared by every
            // booking of every type.
            var konten = this.LoadMandantenKonten(wirtschaftsjahr.MandantId);

            var items = new List<BuchungBilanz>();
            foreach (var bt in typen)
            {
                string whyNot;
                // A type that fails CanRecalculate only adds its reason to warnings and is
                // skipped; the other types still run.
                if (!this.CanRecalculate(wirtschaftsjahr, bt, out whyNot))
                {
                    warnings.Add(whyNot);
                    continue;
                }

                DateTime gueltigAb;
                string whyAb;
                // The type is skipped when CanRecalculateAbDatum returns false or allows a later
                // start than beginn with a reason. Example: beginn is the year's start but filings
                // allow only day 91 onward, so the whole type is skipped rather than trimmed.
                if (!this.CanRecalculateAbDatum(wirtschaftsjahr, bt, out gueltigAb, out whyAb) || gueltigAb > beginn && !string.IsNullOrEmpty(whyAb))
                {
                    warnings.Add(whyAb);
                    continue;
                }

                // Each type gets its own manager. The handler copies listFilter, when one is
                // given, and always forces searching by Datum1; it is removed in finally even when
                // loading throws.
                using (var bm = new BuchungBilanzManager(Pool))
                {
                    EventHandler<BuchungBilanzManager.BeforeLoadBuchungswerteEventArgs> beforeLoad = (blbSender, blbArgs) =>
                    {
                        if (listFilter != null)
                            blbArgs.AssignFrom(listFilter);
                        blbArgs.BuchungSearchDate = BuchungSearchDates.Datum1;
                    };
                    try
                    {
                        bm.BeforeLoadBuchungswerte += beforeLoad;
                        // Only bookings of this exact year are kept, and bookings with code
                        // OSSOpenUp are left out.
                        items.AddRange(bm.LoadBuchungenBilanz(wirtschaftsjahr.MandantId, beginn, ende, bt, null, true, false, kontenIds).Values
                            .Where(x => x.WirtschaftsjahrId == wirtschaftsjahr.Id && x.Buchungscode != Buchungscodes.OSSOpenUp));
                    }
                    finally
                    {
                        bm.BeforeLoadBuchungswerte -= beforeLoad;
                    }
                }
            }


            var bewerungen = new List<BuchungBilanz>();
            var bzErrors = new List<(BuchungBilanzBase, List<string>)>();
            // One manager and one OSS generator serve the whole evaluation and the final save.
            using (var bm = new BuchungBilanzManager(Pool))
            using (var ossGenerator = new OSSGeneratorInternal(bm))
            {
                // Caches the last UStVA filing per calendar year, so the lookup runs once per year
                // and not once per booking.
                var lustva = new Dictionary<int, DateTime>();
                foreach (var item in items)
                {
                    // Carried-over Fibu bookings count straight into errors without a bzErrors
                    // entry, and the warning is added only once.
                    if (item.Typ == BuchungBilanzTypen.Finanzbuchhaltung && item.Quelle == Buchungsquellen.Uebernommen)
                    {
                        errors++;
                        var msg = $"In der {GetBezeichnungTyp(wirtschaftsjahr, item.Typ)} existieren Buchungen aus dem Vorprogramm, für diese Buchungen ist eine Neuberechnung nicht möglich.";
                        if (!warnings.Contains(msg))
                            warnings.Add(msg);
                        continue;
                    }


                    // The main booking and each Teilbuchung get the same context. Any part that
                    // belongs to another year stops the whole run with an exception before
                    // anything is saved.
                    foreach (var ti in new[] { item }.Union(item.Teilbuchungen))
                    {
                        if (ti.WirtschaftsjahrId != wirtschaftsjahr.Id)
                            throw new InvalidOperationException("Irgendwas stimmt nicht, die geladene Buchung hat eine andere WJ-Id als angefordert wurde.");

                        ((ISupportInitialize)ti).BeginInit();
                        // Accounts are set only for positive ids found in the mandant's
                        // dictionary; other ids leave Konto or GKonto as they were.
                        ti.Mandant = mandant;
                        ti.Wirtschaftsjahr = wirtschaftsjahr;

                        Konto konto;
                        if (ti.KontoId > 0 && konten.TryGetValue(ti.KontoId, out konto))
                            ti.Konto = konto;
                        Konto gkonto;
                        if (ti.GKontoId > 0 && konten.TryGetValue(ti.GKontoId, out gkonto))
                            ti.GKonto = gkonto;

                        var stb = ti as IBuchung;
                        if (stb != null)
                        {
                            stb.ZusatzInfo.IgnoreKz13b = true;
                            stb.ZusatzInfo.IgnoreAbstimmkennzeichen = true;
                            stb.ZusatzInfo.IgnoreOpos = true;
                        }

                        ((ISupportInitialize)ti).EndInit();
                    }


                    List<BuchungBilanzBase> bewegungs;
                    Dictionary<BuchungBilanzBase, string> ossInfoes;
                    // Any entry in ossInfoes records one error per listed booking, and the booking
                    // is skipped before Berechnung.
                    ossGenerator.CheckIsOSSBuchung(new[] { (item, false) }, out bewegungs, out ossInfoes);
                    if (ossInfoes.Count > 0)
                    {
                        foreach (var errItem in ossInfoes.Keys)
                            bzErrors.Add((errItem, new List<string> { ossInfoes[errItem] }));
                        continue;
                    }

                    ossGenerator.CreatePreAllocation(bewegungs);


                    // Snapshot taken before Berechnung: for split bookings each Teilbuchung,
                    // otherwise the booking itself, with its original tax key id and whether
                    // ZusatzBetraege already held Umbuchungen. The checks below compare against
                    // it.
                    var items2 = (item.Teilbuchungen.Count > 0 ? item.Teilbuchungen.ToArray() : new[] { item });
                    var buchungStI2 = items2.ToDictionary(x => x, x =>
                    {
                        var stx = x as IBuchung;
                        return (x.SteuerschluesselId, stx is IBuchung && stx.ZusatzBetraege?.ExistsUmb() == true);
                    });

                    // Any result other than None records the error texts and skips the booking.
                    var r = bm.Berechnung(item, item.Belegdatum);
                    if (r != BuchungBilanzManager.BerechnungResults.None)
                    {
                        bzErrors.Add((item, BuchungBilanzManager.GetBerechnungErrorTexte(r)));
                        continue;
                    }

                    // Bookings that the calculation left unchanged are neither saved nor reported.
                    if (item.ChangedDatas)
                    {
                        // The first rejecting check sets change to false and breaks out, so the
                        // remaining parts are not checked and the booking is not saved at all, not
                        // even in part.
                        var change = true;
                        foreach (var i in buchungStI2.Keys)
                        {
                            // bei einer UStVA darf sich nichts ändern bzw. bei Änderungen muss ein Verweis angezeigt werden.
                            if (i is IBuchung st)
                            {
                                // Item2 is the state before Berechnung, so this rejects existing
                                // Umbuchungen, while the next branch rejects ones the
                                // recalculation would newly create.
                                if (buchungStI2[i].Item2)
                                {
                                    bzErrors.Add((i, new List<string> { "Buchung mit Umbuchungen" }));
                                    change = false;
                                    break;
                                }
                                else if (st.ZusatzBetraege.ExistsUmb())
                                {
                                    bzErrors.Add((i, new List<string> { "Buchung würde Umbuchungen erzeugen" }));
                                    change = false;
                                    break;
                                }

                                // OSS data are validated only when a SondermeldungOSS is set;
                                // every message of the failing result is flattened into one list.
                                if (st.ZusatzInfo.SondermeldungOSS != null && !ossGenerator.ValidateOSSDaten(st, false, false, out var ossErrors))
                                {
                                    bzErrors.Add((i, ossErrors.SelectMany(x => x.Item2).ToList()));
                                    change = false;
                                    break;
                                }
                            }
                            // These Fibu checks reject deferral bookings themselves, and then any
                            // booking that is part of a deferral group, before the UStVA date
                            // checks run.
                            if (i.Typ == BuchungBilanzTypen.Finanzbuchhaltung && i.Buchungscode == Buchungscodes.AusbuchungIst)
                            {
                                bzErrors.Add((i, new List<string> { "Abgrenzungsbuchung (Einbuchung der Steuer)" }));
                                change = false;
                                break;
                            }
                            else if (i.Typ == BuchungBilanzTypen.Finanzbuchhaltung && i.Buchungscode == Buchungscodes.UmbuchungAusAbgrenzung)
                            {
                                bzErrors.Add((i, new List<string> { "Abgrenzungsbuchung (Ausbuchung der Steuer)" }));
                                change = false;
                                break;
                            }
                            else if (i.Typ == BuchungBilanzTypen.Finanzbuchhaltung && bm.IsSteuerabgrenzungVerbund(new long[] { i.Id }, true).ContainsKey(i.Id))
                            {
                                bzErrors.Add((i, new List<string> { "Buchung mit Abgrenzungsbuchungen (Ein-/Ausbuchungen der Steuer)" }));
                                change = false;
                                break;
                            }
                            else
                            {
                                BuchungBilanz.InvestigateUStVAPreferredDate(i, out var met2, out var uE, out var hint0);
                                // The year of the booking's UStVA date selects the filing to
                                // compare with, and the cache is filled on first use.
                                var uVA = BuchungBilanz.GetDatumBuchungUStVAWert(i, out var _);
                                if (!lustva.TryGetValue(uVA.Year, out var leztUStVA1))
                                {
                                    leztUStVA1 = UStVAFirstSecondHelper.GetLetzteUStVAAbgabeDateTime(Pool, wirtschaftsjahr.MandantId, uVA.Year);
                                    lustva.Add(uVA.Year, leztUStVA1);
                                }

                                // A booking whose UStVA date lies on or before the last filing of
                                // that year would alter a filed return.
                                if (leztUStVA1 > DateTime.MinValue && uVA <= leztUStVA1)
                                {
                                    bzErrors.Add((i, new List<string> { $"UStVA-Datum der Buchung {uVA:dd.MM.yyyy}" }));
                                    change = false;
                                    break;
                                }

                                // Any change of the tax key id caused by Berechnung rejects the
                                // booking.
                                if (buchungStI2[i].Item1 != i.SteuerschluesselId)
                                {
                                    bzErrors.Add((i, new List<string> { "Steuerschlüssel würde sich ändern" }));
                                    change = false;
                                    break;
                                }
                                else if ((buchungStI2[i].Item1 == 0 && item.SteuerschluesselId != 0) || (buchungStI2[i].Item1 != 0 && buchungStI2[i].Item1 == i.SteuerschluesselId))
                                {
                                    // Tax data are looked up for the booking's tax date and the
                                    // year's Kontenplan. If none are found or they are not
                                    // ReverseCharge, a required correction only marks the booking
                                    // as KorrekturErforderlich, and the booking is still saved.
                                    var sd = i.Steuerschluessel.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(i), i.Wirtschaftsjahr.KontenplanId);
                                    if (sd == null || sd.Steuerbereich != Steuerbereiche.ReverseCharge)
                                    {
                                        var resCorr = UStVAFirstSecondHelper.CheckUStVADialogeKorrektur(Pool, new Dictionary<BuchungBilanzBase, BuchungBilanzBase>() { { i, null } }, false);
                                        if (resCorr.Count > 0)
                                            i.UStVAKorrekturStatus = UStVAKorrektur.KorrekturErforderlich;
                                    }
                                }
                            }
                        }

                        if (change)
                            bewerungen.Add(item);
                    }
                }




                // All accepted bookings are saved in one call, and only when there are any.
                if (bewerungen.Count > 0)
                    bm.SaveBuchungBilanz(bewerungen);

                // Example: 10 loaded items, 2 carried over, 3 bzErrors entries and 4 accepted give
                // count 10, changedCount 4 and errors 5. One booking can add several bzErrors
                // entries.
                count = items.Count;
                changedCount = bewerungen.Count;
                errors += bzErrors.Count;

                // Fehler auflisten
                var tmp = new SortedDictionary<string, List<string>>();
                foreach (var de in bzErrors)
                {
                    var item = de.Item1;
                    var texte = de.Item2;
                    // Errors are grouped by a title made from the type, the amount type and the
                    // error texts, and SortedDictionary keeps the titles sorted.
                    var title = GetBezeichnungTyp(wirtschaftsjahr, item.Typ) + " (" + GetBezeichnungBetragTyp(item.BetragTyp) + ") [" + string.Join(", ", texte) + "]";
                    if (!tmp.TryGetValue(title, out var bnrs))
                        tmp.Add(title, bnrs = new List<string>());

                    // Parts of a split booking are listed as "main number / part number".
                    bnrs.Add((item.HauptBuchung != null ? $"{item.HauptBuchung.Nummer} / {item.Nummer}" : $"{item.Nummer}"));
                }
                foreach (string title in tmp.Keys)
                    errorDescriptions.Add(title + Environment.NewLine + string.Join(", ", tmp[title]));
            }


            // Warnings and grouped error descriptions go back to the caller; nothing here throws
            // for rejected bookings.
            return new RecalculationBuchungResult(beginn, ende, count, changedCount, errors, warnings.ToArray(), errorDescriptions.ToArray());
        }

        private Dictionary<long, Konto> LoadMandantenKonten(long mandantId)
        {
            // Debtors, creditors and ledger accounts are merged into one lookup. Kontenzuordnungen
            // are loaded only for ledger accounts, and only when there are any.
            Debitoren debitoren = this.Pool.GetManager<PersonenkontenManager>().LoadDebitoren(mandantId);
            Kreditoren kreditoren = this.Pool.GetManager<PersonenkontenManager>().LoadKreditoren(mandantId);
            Sachkonten sachkonten = this.Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId);
            if (sachkonten.Count > 0)
                this.Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkonten);

            // Union removes only equal objects, so two different accounts with the same Id make
            // ToDictionary throw.
            var dict = debitoren.Select(x => (Konto)x).Union(kreditoren.Select(x => (Konto)x)).Union(sachkonten.Select(x => (Konto)x)).ToDictionary(x => x.Id, x => x);
            return dict;
        }

        private static string GetBezeichnungBetragTyp(BuchungswertKennzeichen betragTyp)
        {
            // AnfangIst and EndeIst share the label "EB/JVZ"; every other value shows its enum
            // name.
            return betragTyp switch
            {
                BuchungswertKennzeichen.AnfangIst or BuchungswertKennzeichen.EndeIst => "EB/JVZ",
                _ => betragTyp.ToString()
            };
        }

        private static string GetBezeichnungTyp(Wirtschaftsjahr wirtschaftsjahr, BuchungBilanzTypen typ)
        {
            // The label comes from the enum's descriptive converter and is replaced by "4/3
            // Rechnung" only when the year closes by Rechnung with exactly one closing type equal
            // to typ.
            var cnv = new DescriptiveEnumConverter(typeof(BuchungBilanzTypen));
            var text = cnv.ConvertToString(typ);

            if (wirtschaftsjahr.Abschlussart == Abschlussarten.Rechnung &&
                wirtschaftsjahr.AbschlussBilanz.Length == 1 &&
                wirtschaftsjahr.AbschlussBilanz[0] == typ)
            {
                text = "4/3 Rechnung";
            }

            return text;
        }

        public void Dispose()
        {
            // Finalization is suppressed although the class declares no finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only an owned pool is disposed. The field is cleared in both cases, and the flag
                // is reset, so a second Dispose does nothing.
                if (this.ownManagerPool && this.managerPool != null)
                {
                    this.managerPool.Dispose();
                    this.ownManagerPool = false;
                }
                this.managerPool = null;
            }
        }
    }
}
