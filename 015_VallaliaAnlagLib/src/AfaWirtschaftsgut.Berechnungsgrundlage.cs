/*
 * Answers date-range questions about an asset's two booking lists, the Hb list (buchungenHbCol)
 * and the Sb list (buchungenSbCol). It also decides whether a full or partial disposal left a
 * booking that needs repair, manages the Foerdermittel list, and derives the IAB values. Most
 * queries walk one list in order and return on the first match, so the Find methods depend on list
 * order. SetBerechnungsgrundlageSb and SetBerechnungsgrundlageHb mirror each other: each locates
 * the period of the start date, picks a preceding booking as the starting point, and builds a
 * transient year-end Abschreibung booking. It then hands both to the Linear, Degressiv or
 * DegressivLinear calculator to fill the report booking's Bemessungsgrundlage. Several
 * period-based methods dereference stammMand and its ZeitraumCollection without a null check, so
 * these must be set first.
 */
using Vallalia.OPOS.BusinessObjects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Vallalia.Rechnungswesen.Wirtschaftsgut, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true as soon as any Hb booking falls on a day from von to bis, both ends
        /// inclusive, with time-of-day ignored on all three dates. No booking kind is excluded, and
        /// an empty list gives false.
        /// </summary>
        public bool ExistAnyBuchungInZeitraumHb(DateTime von, DateTime bis)
        {
            foreach (var buchung in this.buchungenHbCol)
            {
                if (buchung.Buchungsdatum.Date >= von.Date && buchung.Buchungsdatum.Date <= bis.Date)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Treats a booking as a placeholder only if it is an Abschreibung whose Buchungsherkunft
        /// and Erfassungsnummer are both zero and that is dated on endeZeitraum. Any other booking
        /// returns false without its date being looked at.
        /// </summary>
        public bool IsDummyBuchungHb(Vallalia.Rechnungswesen.AfaBuchung b, DateTime endeZeitraum)
        {
            if (b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && b.Buchungsherkunft == 0 && b.Erfassungsnummer == 0)
            {
                // The booking date is cut to its day while endeZeitraum is compared as passed, so
                // callers must pass a midnight value for a match.
                return b.Buchungsdatum.Date == endeZeitraum;
            }

            return false;
        }

        /// <summary>
        /// Sb counterpart of IsDummyBuchungHb, with the same three conditions and the same date
        /// rule.
        /// </summary>
        public bool IsDummyBuchungSb(Vallalia.Rechnungswesen.AfaBuchungEStG b, DateTime endeZeitraum)
        {
            if (b.AfaBuchungsart == AfaWgBuchungsart.Abschreibung && b.Buchungsherkunft == 0 && b.Erfassungsnummer == 0)
            {
                return b.Buchungsdatum.Date == endeZeitraum;
            }

            return false;
        }

        /// <summary>
        /// Unlike ExistAnyBuchungInZeitraumSb, both bounds are exclusive and the Sb acquisition
        /// booking is skipped by Id. Example: for von 1 Jan and bis 31 Dec, bookings on 1 Jan or 31
        /// Dec do not count, but a non-acquisition booking on 15 Jun does.
        /// </summary>
        public bool ExistBuchungInZeitraumSb(DateTime von, DateTime bis)
        {
            foreach (var buchung in this.buchungenSbCol)
            {
                // AnschaffungsbuchungSb is read on every iteration and must be non-null for this
                // Id comparison.
                if (buchung.Id != AnschaffungsbuchungSb.Id)
                {
                    if (buchung.Buchungsdatum.Date > von.Date && buchung.Buchungsdatum.Date < bis.Date && !this.IsDummyBuchungSb(buchung, bis))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Inclusive-range check over the Sb list, matching ExistAnyBuchungInZeitraumHb: every
        /// booking kind counts, including the acquisition booking.
        /// </summary>
        public bool ExistAnyBuchungInZeitraumSb(DateTime von, DateTime bis)
        {
            foreach (var buchung in this.buchungenSbCol)
            {
                if (buchung.Buchungsdatum.Date >= von.Date && buchung.Buchungsdatum.Date <= bis.Date)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True if any Hb booking is dated on a later day than datum; bookings on datum itself do
        /// not count.
        /// </summary>
        public bool ExistBuchungNachDatumHb(DateTime datum)
        {
            foreach (var buchung in this.buchungenHbCol)
            {
                if (buchung.Buchungsdatum.Date > datum.Date)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sb counterpart of ExistBuchungNachDatumHb, with the same strict after-the-day rule.
        /// </summary>
        public bool ExistBuchungNachDatumSb(DateTime datum)
        {
            foreach (var buchung in this.buchungenSbCol)
            {
                if (buchung.Buchungsdatum.Date > datum.Date)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Like ExistBuchungNachDatumHb, but Abschreibung and RepairBuchung bookings are ignored,
        /// so only other kinds dated after datum make the result true.
        /// </summary>
        public bool ExistBuchungNachDatumAusserAbschreibungHb(DateTime datum)
        {
            foreach (var buchung in this.buchungenHbCol)
            {
                if ((buchung.AfaBuchungsart != AfaWgBuchungsart.Abschreibung) && (buchung.AfaBuchungsart != AfaWgBuchungsart.RepairBuchung) && (buchung.Buchungsdatum.Date > datum.Date))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sb counterpart of ExistBuchungNachDatumAusserAbschreibungHb, with the same two kinds
        /// excluded.
        /// </summary>
        public bool ExistBuchungNachDatumAusserAbschreibungSb(DateTime datum)
        {
            foreach (var buchung in this.buchungenSbCol)
            {
                if ((buchung.AfaBuchungsart != AfaWgBuchungsart.Abschreibung) && (buchung.AfaBuchungsart != AfaWgBuchungsart.RepairBuchung) && (buchung.Buchungsdatum.Date > datum.Date))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first Sb booking by list position that is dated after datum and is not a
        /// placeholder, or null. It is the earliest such booking only if the list is kept in date
        /// order.
        /// </summary>
        public Vallalia.Rechnungswesen.AfaBuchungEStG FindFirstBuchungNachDatumSbOhneDummy(DateTime datum)
        {
            foreach (var buchung in this.buchungenSbCol)
            {
                if ((buchung.Buchungsdatum.Date > datum.Date) && (!this.IsDummyBuchungSb(buchung, datum)))
                {
                    return buchung;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the client's periods whose year-end depreciation booking is dated on or after
        /// zumZeitpunkt, checking Hb and, unless the current period IsBilmog, Sb. The result is
        /// null, not an empty collection, when no period qualifies or when the client or its period
        /// collection is missing.
        /// </summary>
        public AfaZeitraumCollection GetInFibuAbgeschriebeneZeitraeume(DateTime zumZeitpunkt)
        {
            AfaZeitraumCollection col = null;
            Vallalia.Rechnungswesen.AfaBuchungEStG sbBu = null;
            if (this.StammMandant != null && this.StammMandant.ZeitraumCollection != null)
            {
                foreach (AfaZeitraum z in this.StammMandant.ZeitraumCollection)
                {
                    // For each period, the year-end depreciation of kind Künstlich dated on the
                    // period end is tried first. Without one, the within-year depreciation over
                    // the period's span is used.
                    Vallalia.Rechnungswesen.AfaBuchung hbBu = this.BuchungHbCollection.FindJahresAbschreibungsbuchung(z.Ende, Buchungsarten.Künstlich);
                    if (hbBu == null)
                    {
                        hbBu = this.UnterjaehreigeJahresAbschreibungHb(z.Beginn, z.Ende, Buchungsarten.Künstlich);
                    }

                    // Sb bookings are consulted only when the current period is not IsBilmog.
                    // Otherwise sbBu is never assigned and only the Hb booking decides.
                    if (!this.stammMand.AktuellerAfaZeitraum.IsBilmog)
                    {
                        sbBu = this.BuchungSbCollection.FindJahresAbschreibungsbuchung(z.Ende, Buchungsarten.Künstlich);
                        if (sbBu == null)
                        {
                            sbBu = this.UnterjaehreigeJahresAbschreibungSb(z.Beginn, z.Ende, Buchungsarten.Künstlich);
                        }
                    }

                    if (hbBu != null || sbBu != null)
                    {
                        // One side is enough: with zumZeitpunkt on 1 Mar and an Hb booking dated
                        // on 31 Dec of that period, the period is taken even if the Sb booking is
                        // missing or older.
                        if ((hbBu != null && hbBu.Buchungsdatum.Date >= zumZeitpunkt.Date) || (sbBu != null && sbBu.Buchungsdatum.Date >= zumZeitpunkt.Date))
                        {
                            // The collection is created only on the first match, which is why an
                            // empty result stays null.
                            if (col == null)
                            {
                                col = new AfaZeitraumCollection();
                            }

                            // Exist keeps the same period from being added twice.
                            if (!col.Exist(z))
                            {
                                col.Add(z);
                            }
                        }
                    }
                }
            }

            return col;
        }

        /// <summary>
        /// Copies each Sb booking that has no Hb counterpart into the Hb list, converted by
        /// AfABuchungenConverter.ConvertToAfaBuchung. When no HGB depreciation type is set
        /// (AfaArtHGBId is 0), the Sb type and months are taken over first.
        /// </summary>
        public void ConvertSbBuchungColToHbBuchungCol()
        {
            try
            {
                if (this.AfaArtHGBId == 0)
                {
                    this.AfaArtHGB = this.AfaArt;
                    this.AfaMonateHGB = this.AfaMonate;
                }

                foreach (var sbBu in this.BuchungSbCollection)
                {
                    Vallalia.Rechnungswesen.AfaBuchung hbBu = null;
                    // Datenuebernahme and FibuSteuerGruppenwechsel bookings are matched by date
                    // and kind alone. All other kinds are matched by Erfassungsnummer, date and
                    // Buchungsherkunft.
                    if (sbBu.AfaBuchungsart == AfaWgBuchungsart.Datenuebernahme || sbBu.AfaBuchungsart == AfaWgBuchungsart.FibuSteuerGruppenwechsel)
                    {
                        hbBu = this.BuchungHbCollection.FindBuchung(sbBu.Buchungsdatum, sbBu.Buchungsdatum, sbBu.AfaBuchungsart);
                    }
                    else
                    {
                        hbBu = this.BuchungHbCollection.FindAfaBuchung(sbBu.Erfassungsnummer, sbBu.Buchungsdatum, sbBu.Buchungsdatum, sbBu.Buchungsherkunft);
                    }

                    if (hbBu == null)
                    {
                        // The three Kostenkonv kinds are never copied, even when they have no Hb
                        // counterpart.
                        if (sbBu.AfaBuchungsart != AfaWgBuchungsart.KostenkonvVerbraucheBuchung && sbBu.AfaBuchungsart != AfaWgBuchungsart.KostenkonvSammelbuchung && sbBu.AfaBuchungsart != AfaWgBuchungsart.KostenkonvGeborenBuchung)
                        {
                            this.BuchungHbCollection.Add(AfABuchungenConverter.ConvertToAfaBuchung(sbBu));
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// An Hb placeholder is needed exactly when some Hb booking is dated after date.
        /// </summary>
        internal bool NeedsDummyHb(DateTime date)
        {
            return this.ExistBuchungNachDatumHb(date);
        }

        /// <summary>
        /// Same rule for the Sb list, via ExistBuchungNachDatumSb.
        /// </summary>
        internal bool NeedsDummySb(DateTime date)
        {
            return this.ExistBuchungNachDatumSb(date);
        }

        internal void AddZusaetzlicheAhkMinderung(AfaAfaBuchungAkhMinderung minderung)
        {
            // Rejecting null here keeps the list of additional AHK reductions free of null
            // entries.
            if (minderung == null)
            {
                throw new ArgumentNullException(nameof(minderung));
            }
            this.zusaetzlicheAhkMinderungen.Add(minderung);
        }

        /// <summary>
        /// Each entry goes through AddZusaetzlicheAhkMinderung, so a null element throws partway
        /// and leaves the earlier elements added.
        /// </summary>
        internal void AddZusaetzlicheAhkMinderungen(IEnumerable<AfaAfaBuchungAkhMinderung> zusaetzlicheMinderungen)
        {
            foreach (var minderung in zusaetzlicheMinderungen)
            {
                this.AddZusaetzlicheAhkMinderung(minderung);
            }
        }

        /// <summary>
        /// Convenience overload that discards the two bookings found.
        /// </summary>
        public bool CheckNeedVollabgangKorrektur()
        {
            Vallalia.Rechnungswesen.AfaBuchung temp1;
            Vallalia.Rechnungswesen.AfaBuchungEStG temp2;
            return this.CheckNeedVollabgangKorrektur(out temp1, out temp2);
        }

        /// <summary>
        /// Checks whether a full disposal (Abgang) left a year-end depreciation with a book value
        /// above zero in its period. The Abgang date comes from Hb, or from Sb when Hb has none,
        /// and selects the period. Each side then looks up that period's year-end depreciation. The
        /// out parameters can be set even when false is returned.
        /// </summary>
        public bool CheckNeedVollabgangKorrektur(out Vallalia.Rechnungswesen.AfaBuchung afabuchungHbToRepair, out Vallalia.Rechnungswesen.AfaBuchungEStG afabuchungSbToRepair)
        {
            afabuchungHbToRepair = null;
            afabuchungSbToRepair = null;
            // Early exit when no Abgang booking exists anywhere in the date range.
            if (!this.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abgang))
            {
                return false;
            }

            var endbuchHb = this.FindBuchungHb(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abgang);
            var endbuchSb = this.FindBuchungSb(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abgang);

            if (endbuchHb == null && endbuchSb == null)
            {
                return false;
            }

            // When both sides have an Abgang, the Hb date decides the period; the Sb date is used
            // only if Hb has none.
            var zr = endbuchHb != null ? this.stammMand.ZeitraumCollection.GetZeitraumByDate(endbuchHb.Buchungsdatum) : this.stammMand.ZeitraumCollection.GetZeitraumByDate(endbuchSb.Buchungsdatum);
            if (zr == null)
            {
                return false;
            }

            // On the Hb side a Programmfunktion booking is preferred over a Künstlich one. On the
            // Sb side, below, Eingang is preferred over Künstlich.
            afabuchungHbToRepair = this.buchungenHbCol.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Programmfunktion);
            if (afabuchungHbToRepair == null)
            {
                afabuchungHbToRepair = this.buchungenHbCol.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Künstlich);
            }

            afabuchungSbToRepair = this.buchungenSbCol.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Eingang);
            if (afabuchungSbToRepair == null)
            {
                afabuchungSbToRepair = this.buchungenSbCol.FindJahresAbschreibungsbuchung(zr.Ende, Buchungsarten.Künstlich);
            }

            // Example: an Hb book value of 0 and an Sb book value of 120.50 gives true, because
            // either side is enough.
            if ((afabuchungHbToRepair != null && afabuchungHbToRepair.BuchwertAktuell > 0M) || (afabuchungSbToRepair != null && afabuchungSbToRepair.BuchwertAktuell > 0M))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Convenience overload that discards the two bookings found.
        /// </summary>
        public bool CheckNeedTeilabgangKorrektur()
        {
            Vallalia.Rechnungswesen.AfaBuchung temp1 = null;
            Vallalia.Rechnungswesen.AfaBuchungEStG temp2 = null;
            return this.CheckNeedTeilabgangKorrektur(out temp1, out temp2);
        }

        /// <summary>
        /// Checks whether a partial disposal (Teilabgangsbuchung) needs correction. On each side,
        /// the disposal booking itself is returned for repair when it is the last booking of its
        /// list or has no remaining months, and AHK minus AfaKum is not zero.
        /// </summary>
        public bool CheckNeedTeilabgangKorrektur(out Vallalia.Rechnungswesen.AfaBuchung afabuchungHbToRepair, out Vallalia.Rechnungswesen.AfaBuchungEStG afabuchungSbToRepair)
        {
            afabuchungHbToRepair = null;
            afabuchungSbToRepair = null;
            if (!this.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Teilabgangsbuchung))
            {
                return false;
            }

            var endbuchHb = this.FindBuchungHb(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Teilabgangsbuchung);
            var endbuchSb = this.FindBuchungSb(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Teilabgangsbuchung);

            if (endbuchHb == null && endbuchSb == null)
            {
                return false;
            }

            // The period serves only as a gate: if the disposal date lies in no known period,
            // false is returned, and zr is not used afterwards.
            var zr = endbuchHb != null ? this.stammMand.ZeitraumCollection.GetZeitraumByDate(endbuchHb.Buchungsdatum) : this.stammMand.ZeitraumCollection.GetZeitraumByDate(endbuchSb.Buchungsdatum);
            if (zr == null)
            {
                return false;
            }

            if (endbuchHb != null)
            {
                if (this.BuchungHbCollection.IsLetzteBuchung(endbuchHb) || endbuchHb.MonateRestnutzung <= 0)
                {
                    // Example: AHK 1000 and AfaKum 1000 leave 0, so there is no repair; AfaKum 980
                    // leaves 20, so the booking is returned.
                    if (endbuchHb.AHK - endbuchHb.AfaKum != 0)
                    {
                        afabuchungHbToRepair = endbuchHb;
                    }
                }
            }

            if (endbuchSb != null)
            {
                if (this.BuchungSbCollection.IsLetzteBuchung(endbuchSb) || endbuchSb.MonateRestnutzung <= 0)
                {
                    if (endbuchSb.AHK - endbuchSb.AfaKum != 0)
                    {
                        afabuchungSbToRepair = endbuchSb;
                    }
                }
            }

            if (afabuchungHbToRepair != null || afabuchungSbToRepair != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the single Hb ManuelAfaKorrektur booking between von and bis for which no
        /// Erfassung record exists. It returns null when there is none, when there is more than
        /// one, or when any Erfassung record is loaded for them.
        /// </summary>
        public Vallalia.Rechnungswesen.AfaBuchung GetManuelleAfaKorrekturHb(ManagerPool pool, DateTime von, DateTime bis)
        {
            List<long> afaBuchungId = null;
            List<Vallalia.Rechnungswesen.AfaBuchung> list = new List<Vallalia.Rechnungswesen.AfaBuchung>();

            foreach (var bu in this.buchungenHbCol)
            {
                // The bounds compare the cut dates von.Date and bis.Date with the full booking
                // timestamp, so a booking on bis with a time after midnight falls outside.
                if ((bu.AfaBuchungsart == AfaWgBuchungsart.ManuelAfaKorrektur) && (von.Date <= bu.Buchungsdatum) && (bu.Buchungsdatum <= bis.Date))
                {
                    if (afaBuchungId == null)
                    {
                        afaBuchungId = new List<long>();
                    }

                    afaBuchungId.Add(bu.Id);
                }
            }

            if ((afaBuchungId != null) && (afaBuchungId.Count > 0))
            {
                // All ids are loaded in one call. If even one Erfassung record comes back, none of
                // the bookings qualify.
                var jobErf = new List<AfaAfaBuchErfassung>(pool.GetManager<AfaAfaBuchErfassungManager>().LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(afaBuchungId, false));
                if (jobErf.Count == 0)
                {
                    foreach (long id in afaBuchungId)
                    {
                        var ba = this.BuchungHbCollection.GetAfaBuchung(id);
                        if (ba != null)
                        {
                            list.Add(ba);
                        }
                    }
                }
            }

            // Exactly one match is required; two manual corrections in the range yield null.
            if (list.Count == 1)
            {
                return list[0];
            }

            return null;
        }

        /// <summary>
        /// Sb counterpart of GetManuelleAfaKorrekturHb, loading the Erfassung records through
        /// AfaAfaBuchEStgErfassungManager.
        /// </summary>
        public Vallalia.Rechnungswesen.AfaBuchungEStG GetManuelleAfaKorrekturSb(ManagerPool pool, DateTime von, DateTime bis)
        {
            List<long> afaBuchungId = null;
            List<Vallalia.Rechnungswesen.AfaBuchungEStG> list = new List<Vallalia.Rechnungswesen.AfaBuchungEStG>();

            foreach (var bu in this.buchungenSbCol)
            {
                if ((bu.AfaBuchungsart == AfaWgBuchungsart.ManuelAfaKorrektur) && (von.Date <= bu.Buchungsdatum) && (bu.Buchungsdatum <= bis.Date))
                {
                    if (afaBuchungId == null)
                    {
                        afaBuchungId = new List<long>();
                    }

                    afaBuchungId.Add(bu.Id);
                }
            }

            if ((afaBuchungId != null) && (afaBuchungId.Count > 0))
            {
                var jobErf = new List<AfaAfaBuchEStgErfassung>(pool.GetManager<AfaAfaBuchEStgErfassungManager>().LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(afaBuchungId, false));
                if (jobErf.Count == 0)
                {
                    foreach (long id in afaBuchungId)
                    {
                        var ba = this.BuchungSbCollection.GetAfaBuchung(id);
                        if (ba != null)
                        {
                            list.Add(ba);
                        }
                    }
                }
            }

            if (list.Count == 1)
            {
                return list[0];
            }

            return null;
        }

        /// <summary>
        /// Delegates to the Sb booking list, which computes the amount for von to bis.
        /// </summary>
        public decimal GetAbschreibungsbetragSbAusTeilabangOhneRestnutzungsdauer(DateTime von, DateTime bis)
        {
            return this.buchungenSbCol.GetAbschreibungsbetragAusTeilabangOhneRestnutzungsdauer(von, bis);
        }

        /// <summary>
        /// Delegates to the Hb booking list, which computes the amount for von to bis.
        /// </summary>
        public decimal GetAbschreibungsbetragHbAusTeilabangOhneRestnutzungsdauer(DateTime von, DateTime bis)
        {
            return this.buchungenHbCol.GetAbschreibungsbetragAusTeilabangOhneRestnutzungsdauer(von, bis);
        }

        ////----------------------------------------------------------------------------------------------------
        #region Foerdermittel

        public AfaAfaWgFoerdermittelCollection FoerdermittelCollection
        {
            // Returns the backing collection itself, not a copy, so changes made through it bypass
            // AddFoerdermittel and RemoveFoerdermittel.
            get
            {
                return this.foerdermittelCol;
            }
        }

        /// <summary>
        /// Returns the entry at index, or null when index is at or beyond the count.
        /// </summary>
        public AfaAfaWgFoerdermittel GetFoerdermittelOfIndex(int index)
        {
            if (this.foerdermittelCol.List.Count > index)
            {
                return this.foerdermittelCol.List[index];
            }

            return null;
        }

        /// <summary>
        /// The asset is marked Changed only if the collection reports itself changed after the add.
        /// </summary>
        public void AddFoerdermittel(AfaAfaWgFoerdermittel foerdermittel)
        {
            if (foerdermittel == null)
            {
                throw new ArgumentNullException(nameof(foerdermittel));
            }

            this.foerdermittelCol.Add(foerdermittel);
            if (this.foerdermittelCol.Changed)
            {
                this.Changed = true;
            }
        }

        /// <summary>
        /// Each entry is bound to this asset and its Changed flag is cleared before it is added. A
        /// null element throws NullReferenceException at the owner assignment, before
        /// AddFoerdermittel's own check.
        /// </summary>
        public void AddFoerdermittelRange(IEnumerable<AfaAfaWgFoerdermittel> foerdermittel)
        {
            foreach (var ford in foerdermittel)
            {
                ford.AfaWirtschaftsgut = this;
                ford.Changed = false;

                this.AddFoerdermittel(ford);
            }
        }

        /// <summary>
        /// The asset is marked Changed only when Remove reports that the entry was present.
        /// </summary>
        public void RemoveFoerdermittel(AfaAfaWgFoerdermittel foerdermittel)
        {
            if (foerdermittel == null)
            {
                throw new ArgumentNullException(nameof(foerdermittel));
            }

            if (this.foerdermittelCol.Remove(foerdermittel))
            {
                this.Changed = true;
            }
        }
        #endregion

        ////---------------------------------------------------------------------------------------------------
        #region SB-Berechnungen
        internal void SetBerechnungsgrundlageSb(AfaBerichtsBuchung bu, DateTime start, DateTime ende)
        {
            // Sets bu.Bemessungsgrundlage to the Sb depreciation for start to ende and, when a
            // reference booking is found, also sets bu's remaining and depreciable months. Every
            // early return leaves bu untouched. Except under GwG pool Methode1, an asset without
            // Sb bookings is skipped.
            if (this.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode1)
            {
                if (this.buchungenSbCol == null || this.buchungenSbCol.Count == 0)
                {
                    return;
                }
            }

            if (this.AktuelleAfaArtSb == null)
            {
                return;
            }

            // The validity's BerechnungEStG supplies the Sb calculation rules; without a validity
            // or rules there is nothing to compute.
            var gg = this.GetGueltigkeit();
            if (gg == null)
            {
                return;
            }

            var abBerechnung = gg.BerechnungEStG;
            if (abBerechnung == null)
            {
                return;
            }

            // These accumulators are filled through ref parameters by the calculators below.
            decimal afaAbschreibungDegreLin = 0;
            decimal afaAbschreibung = 0;
            decimal linearAbschreibungAfa = 0;
            decimal selbtverwAbschreibung = 0;

            // start and ende must lie in the same period: the period is found from start and both
            // dates are checked against it, so a range spanning two periods is not computed.
            AfaZeitraum zraum = this.stammMand.ZeitraumCollection.GetZeitraumByDate(start);
            if (zraum == null)
            {
                return;
            }

            if (!AfaZeitraum.IsDatuminZeitraum(zraum, start) || !AfaZeitraum.IsDatuminZeitraum(zraum, ende))
            {
                return;
            }

            // previousBuSin is the year-end depreciation at ende. If there is none and a full
            // disposal or withdrawal precedes ende, the Abgang booking in the range is used, or
            // else a Wiederherstellung booking. It only feeds the month figures below.
            var previousBuSin = this.buchungenSbCol.FindJahresAbschreibung(ende);
            if (previousBuSin == null)
            {
                if (this.CheckIsVollabgangOderEntnahmeVorDatum(ende, BetrachtungBilanz.Steuerbilanz))
                {
                    previousBuSin = this.FindBuchungSb(start, ende, AfaWgBuchungsart.Abgang);
                    if (previousBuSin == null)
                    {
                        previousBuSin = this.FindBuchungSb(start, ende, AfaWgBuchungsart.Wiederherstellung);
                    }
                }
            }

            ArtenAfa artAfa = 0;
            int folgjahre = 0;

            // aktBu is a transient booking dated ende; it is not added to any list here.
            Vallalia.Rechnungswesen.AfaBuchungEStG aktBu = new Vallalia.Rechnungswesen.AfaBuchungEStG
            {
                Buchungsdatum = ende,
                AfaBuchungsart = AfaWgBuchungsart.Abschreibung
            };

            Vallalia.Rechnungswesen.AfaBuchungEStG prevBu;
            // In the acquisition period, the acquisition booking is the starting point.
            if (zraum.Beginn == this.Anschaffungszeitraum.Beginn && zraum.Ende == this.Anschaffungszeitraum.Ende)
            {
                prevBu = this.AnschaffungsbuchungSb;
                if (this.IsParent && this.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    // For pool Methode1 parents, the AHK and book value come from bu and are
                    // written into AnschaffungsbuchungSb itself. Changed is reset right after, so
                    // this calculation leaves the booking's Changed flag false.
                    prevBu.AHK = bu.AhkImAnschaffungsjahr;
                    aktBu.AHK = bu.AhkImAnschaffungsjahr;
                    aktBu.BuchwertAktuell = bu.BuchwertAktuell;

                    prevBu.Changed = false;
                }
                else
                {
                    // Otherwise aktBu starts from the acquisition booking's AHK and book value.
                    aktBu.AHK = prevBu.AHK;
                    aktBu.BuchwertAktuell = prevBu.BuchwertAktuell;

                    // A Datenuebernahme booking on the current period's start for an unterjährig
                    // Altbestand gets RestbuchwertBeginnWj zeroed before the calculation runs.
                    if ((prevBu.AfaBuchungsart == AfaWgBuchungsart.Datenuebernahme) && (prevBu.Buchungsdatum == this.aktuellerZeitraum.Beginn) && this.IsUnterjaehrigerAltbestandSb)
                    {
                        prevBu.RestbuchwertBeginnWj = 0;
                    }

                    prevBu.Changed = false;
                }

                aktBu.ZeitraumNummer = prevBu.ZeitraumNummer;
            }
            else
            {
                // In later periods the starting point is searched in this order: Uebertrag in this
                // period, replaced by UebertragSaldo when one exists. Failing those, the previous
                // period is tried for SonderAbschreibung, then Zuschreibung, then the year-end
                // depreciation at its end.
                prevBu = this.FindBuchungSb(zraum.Beginn, zraum.Ende, AfaWgBuchungsart.Uebertrag);
                if (this.CheckHasBuchung(zraum.Beginn, zraum.Ende, AfaWgBuchungsart.UebertragSaldo))
                {
                    prevBu = this.FindBuchungSb(zraum.Beginn, zraum.Ende, AfaWgBuchungsart.UebertragSaldo);
                }

                if (prevBu == null)
                {
                    var prevZr = this.stammMand.ZeitraumCollection.GetPreviousZeitraum(zraum);
                    if (prevZr != null)
                    {
                        prevBu = this.FindBuchungSb(prevZr.Beginn, prevZr.Ende, AfaWgBuchungsart.SonderAbschreibung);
                        if (prevBu == null)
                        {
                            prevBu = this.FindBuchungSb(prevZr.Beginn, prevZr.Ende, AfaWgBuchungsart.Zuschreibung);
                        }

                        if (prevBu == null)
                        {
                            prevBu = this.buchungenSbCol.FindJahresAbschreibung(prevZr.Ende);
                        }
                    }
                }

                // Without any starting booking, bu is left untouched.
                if (prevBu == null)
                {
                    return;
                }

                // The predecessor's book value becomes aktBu's current value and its value at the
                // start of the financial year; AHK is not set in this branch.
                aktBu.BuchwertAktuell = prevBu.BuchwertAktuell;
                aktBu.RestbuchwertBeginnWj = aktBu.BuchwertAktuell;
            }

            // Example: prevBu with 48 remaining months and previousBuSin with 36 give
            // AbzuschreibendeMonate 12 and MonateRestnutzung 36.
            if (previousBuSin != null)
            {
                bu.MonateRestnutzung = previousBuSin.MonateRestnutzung;
                bu.AbzuschreibendeMonate = prevBu.MonateRestnutzung - previousBuSin.MonateRestnutzung;
            }

            // The Folgejahre method selects the calculator, and pool GwG types use the pool
            // variant under linear. For any other Folgejahre value afaAbschreibung stays 0, and 0
            // is written as the base.
            if (abBerechnung.Folgejahre == ArtenAfa.Linear)
            {
                if (!this.AktuelleAfaArtSb.IsPoolGwg)
                {
                    Linear.GetAbschreibungSB(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, ref afaAbschreibung);
                }
                else
                {
                    Linear.GetAbschreibungSbPoolGwg(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, null, ref afaAbschreibung);
                }
            }
            else if (abBerechnung.Folgejahre == ArtenAfa.Degressiv)
            {
                Degressiv.GetAbschreibungSB(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, ref afaAbschreibung, ref selbtverwAbschreibung);
            }
            else if (abBerechnung.Folgejahre == ArtenAfa.WechselDegLin)
            {
                // The switching method reports through artAfa which of the two methods applied,
                // and the matching amount becomes the base.
                DegressivLinear.GetAbschreibungSB(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, ref afaAbschreibungDegreLin, ref linearAbschreibungAfa);

                if (artAfa == ArtenAfa.Linear)
                {
                    bu.Bemessungsgrundlage = linearAbschreibungAfa;
                }
                else
                {
                    bu.Bemessungsgrundlage = afaAbschreibungDegreLin;
                }

                // Returning here keeps the final assignment from overwriting the base with
                // afaAbschreibung, which stays 0 on this path.
                return;
            }

            bu.Bemessungsgrundlage = afaAbschreibung;
        }
        #endregion

        ////-----------------------------------------------------------------------------------------------------
        #region HB-Berechnungen
        internal void SetBerechnungsgrundlageHb(AfaBerichtsBuchung bu, DateTime start, DateTime ende)
        {
            // Hb counterpart of SetBerechnungsgrundlageSb: same flow and early returns, but it
            // uses Hb bookings, BerechnungHGB, the Handelsbilanz view and the non-SB calculator
            // methods. Under GwG pool Methode1 it runs even without Hb bookings.
            if (this.GwgBerechnungsMethode != GwgPoolBerechnungsMethode.Methode1)
            {
                if (this.buchungenHbCol == null || this.buchungenHbCol.Count == 0)
                {
                    return;
                }
            }

            if (this.AktuelleAfaArtHb == null)
            {
                return;
            }

            var gg = this.GetGueltigkeit();
            if (gg == null)
            {
                return;
            }

            // The validity's BerechnungHGB supplies the Hb rules; without them bu stays untouched.
            var abBerechnung = gg.BerechnungHGB;
            if (abBerechnung == null)
            {
                return;
            }

            decimal afaAbschreibungDegreLin = 0;
            decimal afaAbschreibung = 0;
            decimal linearAbschreibungAfa = 0;
            decimal selbtverwAbschreibung = 0;

            // As on the Sb side, both dates must fall in the period found for start.
            AfaZeitraum zraum = this.stammMand.ZeitraumCollection.GetZeitraumByDate(start);
            if (zraum == null)
            {
                return;
            }

            if (!AfaZeitraum.IsDatuminZeitraum(zraum, start) || !AfaZeitraum.IsDatuminZeitraum(zraum, ende))
            {
                return;
            }

            // previousBuHB is found the same way as previousBuSin, with the disposal check run for
            // the Handelsbilanz.
            var previousBuHB = this.buchungenHbCol.FindJahresAbschreibung(ende);
            if (previousBuHB == null)
            {
                if (this.CheckIsVollabgangOderEntnahmeVorDatum(ende, BetrachtungBilanz.Handelsbilanz))
                {
                    previousBuHB = this.FindBuchungHb(start, ende, AfaWgBuchungsart.Abgang);
                    if (previousBuHB == null)
                    {
                        previousBuHB = this.FindBuchungHb(start, ende, AfaWgBuchungsart.Wiederherstellung);
                    }
                }
            }

            ArtenAfa artAfa = 0;
            int folgjahre = 0;

            Vallalia.Rechnungswesen.AfaBuchung aktBu = new Vallalia.Rechnungswesen.AfaBuchung
            {
                Buchungsdatum = ende,
                AfaBuchungsart = AfaWgBuchungsart.Abschreibung
            };

            Vallalia.Rechnungswesen.AfaBuchung prevBu;
            // In the acquisition period, AnschaffungsbuchungHb is the starting point. Unlike the
            // Sb side, aktBu does not take a ZeitraumNummer here.
            if (zraum.Beginn == this.Anschaffungszeitraum.Beginn && zraum.Ende == this.Anschaffungszeitraum.Ende)
            {
                prevBu = this.AnschaffungsbuchungHb;
                if (this.IsParent && this.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
                {
                    // Pool Methode1 parents write bu's acquisition-year AHK into the Hb
                    // acquisition booking, then reset its Changed flag.
                    prevBu.AHK = bu.AhkImAnschaffungsjahr;
                    aktBu.AHK = bu.AhkImAnschaffungsjahr;
                    aktBu.BuchwertAktuell = bu.BuchwertAktuell;
                    prevBu.Changed = false;
                }
                else
                {
                    aktBu.AHK = prevBu.AHK;
                    aktBu.BuchwertAktuell = prevBu.BuchwertAktuell;

                    if ((prevBu.AfaBuchungsart == AfaWgBuchungsart.Datenuebernahme) && (prevBu.Buchungsdatum == this.aktuellerZeitraum.Beginn) && this.IsUnterjaehrigerAltbestandHb)
                    {
                        prevBu.RestbuchwertBeginnWj = 0;
                    }

                    prevBu.Changed = false;
                }
            }
            else
            {
                // Same search order as on the Sb side: Uebertrag or UebertragSaldo in this period,
                // then SonderAbschreibung, Zuschreibung or the year-end depreciation of the
                // previous period.
                prevBu = this.FindBuchungHb(zraum.Beginn, zraum.Ende, AfaWgBuchungsart.Uebertrag);
                if (this.CheckHasBuchung(zraum.Beginn, zraum.Ende, AfaWgBuchungsart.UebertragSaldo))
                {
                    prevBu = this.FindBuchungHb(zraum.Beginn, zraum.Ende, AfaWgBuchungsart.UebertragSaldo);
                }

                if (prevBu == null)
                {
                    var prevZr = this.stammMand.ZeitraumCollection.GetPreviousZeitraum(zraum);
                    if (prevZr != null)
                    {
                        prevBu = this.FindBuchungHb(prevZr.Beginn, prevZr.Ende, AfaWgBuchungsart.SonderAbschreibung);
                        if (prevBu == null)
                        {
                            prevBu = this.FindBuchungHb(prevZr.Beginn, prevZr.Ende, AfaWgBuchungsart.Zuschreibung);
                        }

                        if (prevBu == null)
                        {
                            prevBu = this.buchungenHbCol.FindJahresAbschreibung(prevZr.Ende);
                        }
                    }
                }

                if (prevBu == null)
                {
                    return;
                }

                aktBu.BuchwertAktuell = prevBu.BuchwertAktuell;
                aktBu.RestbuchwertBeginnWj = aktBu.BuchwertAktuell;
            }

            // Example: 60 remaining months on prevBu and 48 on previousBuHB give
            // AbzuschreibendeMonate 12.
            if (previousBuHB != null)
            {
                bu.MonateRestnutzung = previousBuHB.MonateRestnutzung;
                bu.AbzuschreibendeMonate = prevBu.MonateRestnutzung - previousBuHB.MonateRestnutzung;
            }

            // Linear, pool linear and declining results land in afaAbschreibung; an unknown method
            // leaves 0 as the base.
            if (abBerechnung.Folgejahre == ArtenAfa.Linear)
            {
                if (!this.AktuelleAfaArtHb.IsPoolGwg)
                {
                    Linear.GetAbschreibung(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, ref afaAbschreibung);
                }
                else
                {
                    Linear.GetAbschreibungPoolGwg(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, null, ref afaAbschreibung);
                }
            }
            else if (abBerechnung.Folgejahre == ArtenAfa.Degressiv)
            {
                Degressiv.GetAbschreibung(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, ref afaAbschreibung, ref selbtverwAbschreibung);
            }
            else if (abBerechnung.Folgejahre == ArtenAfa.WechselDegLin)
            {
                // The switching method picks its amount by artAfa and returns before the final
                // assignment.
                DegressivLinear.GetAbschreibung(prevBu, aktBu, this, abBerechnung, start, ende, this.Anschaffungszeitraum, ref artAfa, ref folgjahre, ref afaAbschreibungDegreLin, ref linearAbschreibungAfa);
                if (artAfa == ArtenAfa.Linear)
                {
                    bu.Bemessungsgrundlage = linearAbschreibungAfa;
                }
                else
                {
                    bu.Bemessungsgrundlage = afaAbschreibungDegreLin;
                }

                return;
            }

            bu.Bemessungsgrundlage = afaAbschreibung;
        }

        #endregion

        ////Eigenschaften für die Investitionsabzugsberechnung
        #region IAB-Eigenschaften
        public AfaWirtschaftsgut IabWg
        {
            get
            {
                return this.iabWg;
            }

            // Assigning a source asset copies its IAB values into this one and then calls
            // BelegeRGMWerte. Assigning null only clears the reference and keeps the values copied
            // earlier.
            set
            {
                this.iabWg = value;
                if (this.iabWg != null)
                {
                    this.IAB = this.iabWg.IAB;
                    this.IABBetrag = this.iabWg.IABBetrag;
                    this.IABDatum = this.iabWg.IABDatum;
                    this.IABZeitraumNr = this.iabWg.IABZeitraumNr;
                    this.IAPProzent = this.iabWg.IAPProzent;

                    // iabAdded is set only when this asset had no IAB link yet (IABId 0). IABId is
                    // overwritten right after.
                    if (this.IABId == 0)
                    {
                        this.iabAdded = true;
                        this.iabRemoved = false;
                    }

                    this.IABId = this.iabWg.Id;
                    this.IABFunktion = this.iabWg.IABFunktion;
                    this.IABAbzugsBetragManuell = this.iabWg.IABAbzugsBetragManuell;

                    this.BelegeRGMWerte();
                }
            }
        }

        /// <summary>
        /// True only when both the RGM year and the RGM amount are positive.
        /// </summary>
        public bool IsVollstaendigRgmIab
        {
            get
            {
                return this.IABJahrVollRGM > 0 && this.IABBetragVollRGM > 0;
            }
        }

        public decimal TatsaechlicheAHK
        {
            get
            {
                // Without IAB the actual AHK is 0.
                if (this.IAB)
                {
                    //IAB wurde bereits im AFA-Modul gerechnet
                    if (this.Id == 0)
                    {
                        //Wirtschaftsgut ist neu und noch nicht in DB gespeichert
                        if (this.aktuelleFibuBuchung != null)
                        {
                            // Net amount of the pending Fibu booking; without one, the getter ends
                            // with 0.
                            return this.aktuelleFibuBuchung.NettoBetrag;
                        }
                    }
                    else
                    {
                        //AHK von letzter SteuerBilanz holen
                        DateTime ende = DateTime.MaxValue;
                        // Without a client, beginn and ende keep MinValue and MaxValue, so the
                        // cutoff becomes MaxValue and the last Sb booking overall is used.
                        DateTime beginn = DateTime.MinValue;
                        // The current financial year is preferred; otherwise the current AfA
                        // period is used, and it is dereferenced without a null check.
                        if (this.stammMand != null)
                        {
                            if (this.stammMand.AktuellesWirtschaftsjahr != null)
                            {
                                ende = this.stammMand.AktuellesWirtschaftsjahr.Ende;
                                beginn = this.stammMand.AktuellesWirtschaftsjahr.Beginn;
                            }
                            else
                            {
                                ende = this.stammMand.AktuellerAfaZeitraum.Ende;
                                beginn = this.stammMand.AktuellerAfaZeitraum.Beginn;
                            }
                        }

                        // If IABLetztesJahr lies before the start of the current year it is the
                        // cutoff; otherwise the end of the current year is.
                        DateTime grenzdatum = this.IABLetztesJahr < beginn ? this.IABLetztesJahr : ende;

                        // The last Sb booking up to the cutoff supplies the AHK. Without one, only
                        // a Zugang, FibuSteuerGruppenwechsel or Ruecklagenauflosung Fibu booking
                        // supplies its net amount; any other kind gives 0.
                        Vallalia.Rechnungswesen.AfaBuchungEStG buchung = this.LetzteBuchungSb(grenzdatum);
                        if (buchung != null)
                        {
                            return buchung.AHK;
                        }
                        else if (this.AktuelleFibuBuchung != null)
                        {
                            if ((this.AktuelleFibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Zugang) || (this.AktuelleFibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.FibuSteuerGruppenwechsel) || (this.AktuelleFibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Ruecklagenauflosung))
                            {
                                return this.AktuelleFibuBuchung.NettoBetrag;
                            }
                        }
                    }
                }

                return 0M;
            }
        }

        public bool IsIabAbzugsbetragManuell
        {
            get
            {
                // Any nonzero manual amount counts, including a negative one.
                return this.IABAbzugsBetragManuell != 0M;
            }
        }

        public decimal IabAbzugsbetrag
        {
            get
            {
                // A zero IAB amount gives 0 regardless of the percentage.
                if (this.IABBetrag == 0)
                {
                    return 0;
                }

                // Example: IABBetrag 10000 and IAPProzent 40 give 10000 / 100 * 40 = 4000.00.
                return Math.Round((this.IABBetrag / 100) * this.IAPProzent, 2);
            }
        }

        public decimal IabHinzurechnungsbetrag
        {
            get
            {
                // Returns 0 when the acquisition date lies after the end of the current financial
                // year, or of the current AfA period when there is no financial year. Without a
                // client, the check is skipped.
                if (this.stammMand != null)
                {
                    if (this.stammMand.AktuellesWirtschaftsjahr != null)
                    {
                        if (this.Anschaffungsdatum > this.stammMand.AktuellesWirtschaftsjahr.Ende)
                        {
                            return 0;
                        }
                    }
                    else if (this.stammMand.AktuellerAfaZeitraum != null)
                    {
                        if (this.Anschaffungsdatum > this.stammMand.AktuellerAfaZeitraum.Ende)
                        {
                            return 0;
                        }
                    }
                }

                // TatsaechlicheAHK is re-evaluated on each use in this getter. When it exceeds
                // IABBetrag, the automatic or manual deduction is returned without a cap.
                if (this.TatsaechlicheAHK > this.IABBetrag)
                {
                    if (!this.IsIabAbzugsbetragManuell)
                    {   //Vollbarabzug
                        return this.IabAbzugsbetrag;
                    }
                    else
                    {   //manueller Abzug
                        return this.IABAbzugsBetragManuell;
                    }
                }
                else
                {
                    // Otherwise the deduction is capped at 40 percent of the actual AHK. Example:
                    // AHK 8000, IABBetrag 10000 and IAPProzent 40 give an automatic 4000 against a
                    // cap of 3200, so 3200.00 is returned.
                    if (this.IsIabAbzugsbetragManuell)
                    {
                        // Example: a manual amount of 2500 with AHK 8000 stays under the cap of
                        // 3200, so 2500.00 is returned.
                        if (this.IABAbzugsBetragManuell < (this.TatsaechlicheAHK / 100) * 40M)
                        {   //manueller Abzug
                            return Math.Round(this.IABAbzugsBetragManuell, 2);
                        }
                        else
                        {
                            return Math.Round((this.TatsaechlicheAHK / 100) * 40M, 2);
                        }
                    }
                    else
                    {
                        // The automatic deduction is compared with the same 40 percent cap, and
                        // the smaller value is rounded to two places.
                        if (this.IabAbzugsbetrag < (this.TatsaechlicheAHK / 100) * 40M)
                        {   //Vollbarabzug
                            return Math.Round(this.IabAbzugsbetrag, 2);
                        }
                        else
                        {
                            return Math.Round((this.TatsaechlicheAHK / 100) * 40M, 2);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
