/*
 * Validation rules and day/month counters for one depreciable asset, usually comparing its
 * commercial balance (Hb) and tax balance (Sb) views. Most checks build period summaries with
 * GetVerdichteteBuchung and compare their book values or accumulated AfA. CheckSetSrGleichHr
 * writes its summaries into BerichtsBuchungHb and BerichtsBuchungSb, and CheckHasKumAfaError fills
 * them only when empty, so one check can reuse a summary that another built for a different
 * period. Checks that refuse an action return the reason in an out string: RTF for the write-up
 * check, plain text for deletion. Cross-check errors and E-Bilanz error texts are kept per balance
 * on the instance, and the day and month counters walk the client's periods and AfA months from
 * the depreciation start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using VallaliaSecAgent;
using VallaliaSecAgent.Initialization.BusinessObjects;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
    {
        /// <summary>
        /// Decides whether a write-up of fibuBuchung.NettoBetrag may be booked in zeitraum for the
        /// given balance. On the first rule that fails it puts an RTF message in rtfmsg and returns
        /// false; otherwise it returns true. Normally the limit is the gap between two summaries;
        /// for assets taken over without AfA validity, the limit is the accumulated AfA.
        /// </summary>
        public bool CheckZuschreibungImZeitraum(AfaZeitraum zeitraum, BetrachtungBilanz betrachtung, AfaAccessFibuBuchung fibuBuchung, out string rtfmsg)
        {
            rtfmsg = string.Empty;
            // Stays 0 when betrachtung is neither Steuerbilanz nor Handelsbilanz; otherwise the
            // acquisition booking of the chosen balance supplies the kind.
            AfaWgBuchungsart buchungsart = 0;
            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
                buchungsart = AnschaffungsbuchungSb.AfaBuchungsart;
            else if (betrachtung == BetrachtungBilanz.Handelsbilanz)
                buchungsart = AnschaffungsbuchungHb.AfaBuchungsart;

            // True unless the acquisition booking marks a takeover without AfA validity (HGB or
            // tax variant); those assets get the accumulated-AfA limit in the else branch.
            bool checkZuschreibung =
                !((buchungsart == AfaWgBuchungsart.AfaUebernahmeOhneAfaGueltigkeitHgb) ||
                  (buchungsart == AfaWgBuchungsart.AfaUebernahmeOhneAfaGueltigkeitStg));

            // Summary from the start of the client's current AfA period to the end of the target
            // period, built before branching because both branches use it.
            AfaBerichtsBuchung aktBuchung = GetVerdichteteBuchung(stammMand.AktuellerAfaZeitraum.Beginn, zeitraum.Ende, betrachtung
                , true, true, AuswertungMonatlichEnum.NichtMonatlich, null, null);

            if (checkZuschreibung)
            {
                // The unplanned-AfA booking between acquisition and the target period's end is
                // looked up in the Hb collection for both balances; without one the check fails at
                // once.
                if (BuchungHbCollection.FindBuchung(Anschaffungszeitraum.Beginn, zeitraum.Ende, AfaWgBuchungsart.AfaAusserPlanmaessig) == null)
                {
                    rtfmsg = "{\\rtf1 Im Wirtschaftsgut: {\\b " + (Nummer + " - " + Bezeichnung + " } \\par konne keine {\\b außerplanmäßige AfA } gefunden werden. " +
                                                               "\\par Es kann keine Zuschreibung gebucht werden! }");
                    return false;
                }
                AfaBerichtsBuchung geschBuchung = null;
                List<AfaBuchung> buchungen;
                List<AfaBuchungEStG> buchungenEStG;
                decimal differenz = decimal.Zero;

                switch (betrachtung)
                {
                    case BetrachtungBilanz.Steuerbilanz:

                        // Collects tax bookings of three kinds up to the target period end and
                        // passes them in GetVerdichteteBuchung's EStG list parameter; an empty
                        // list is passed as null instead.
                        buchungenEStG = new List<AfaBuchungEStG>();
                        buchungenEStG.AddRange(BuchungSbCollection.FindBuchungen(DateTime.MinValue, zeitraum.Ende, AfaWgBuchungsart.AfaAusserPlanmaessig));
                        if (buchungenEStG != null)
                        {
                            buchungenEStG.AddRange(BuchungSbCollection.FindBuchungen(DateTime.MinValue, zeitraum.Ende, AfaWgBuchungsart.AbschreibungOderHbWechsel));
                            buchungenEStG.AddRange(BuchungSbCollection.FindBuchungen(DateTime.MinValue, zeitraum.Ende, AfaWgBuchungsart.AfaGesperrtesJahr));
                        }

                        if (buchungenEStG.Count == 0)
                            buchungenEStG = null;

                        // Summary from acquisition to the end of the client's current period in
                        // mode Bis; its book value minus aktBuchung's gives the allowed maximum.
                        geschBuchung = GetVerdichteteBuchung(Anschaffungszeitraum.Beginn, stammMand.AktuellerAfaZeitraum.Ende
                            , betrachtung, true, true, AuswertungMonatlichEnum.Bis, null, buchungenEStG);
                        break;

                    case BetrachtungBilanz.Handelsbilanz:

                        // Same collection as the tax case, but from the Hb bookings and passed in
                        // the other list parameter.
                        buchungen = new List<AfaBuchung>();
                        buchungen.AddRange(BuchungHbCollection.FindBuchungen(DateTime.MinValue, zeitraum.Ende, AfaWgBuchungsart.AfaAusserPlanmaessig));
                        if (buchungen != null)
                        {
                            buchungen.AddRange(BuchungHbCollection.FindBuchungen(DateTime.MinValue, zeitraum.Ende, AfaWgBuchungsart.AbschreibungOderHbWechsel));
                            buchungen.AddRange(BuchungHbCollection.FindBuchungen(DateTime.MinValue, zeitraum.Ende, AfaWgBuchungsart.AfaGesperrtesJahr));
                        }

                        if (buchungen.Count == 0)
                            buchungen = null;

                        geschBuchung = GetVerdichteteBuchung(Anschaffungszeitraum.Beginn, stammMand.AktuellerAfaZeitraum.Ende
                            , betrachtung, true, true, AuswertungMonatlichEnum.Bis, buchungen, null);
                        break;
                }
                // In the checking branch a betrachtung other than the two handled cases also ends
                // here, because geschBuchung then stays null.
                if (geschBuchung == null || aktBuchung == null)
                {
                    rtfmsg = "{\\rtf1 Im Wirtschaftsgut: {\\b " + (Nummer + " - " + Bezeichnung + " } \\par konnte keine Berechnungsbasis im Zeitraum " + zeitraum.ZeitraumAnzeige
                                                               + " gefunden werden!}");
                    return false;
                }
                // Example: geschBuchung book value 10,000 and aktBuchung 7,000 give 3,000; a
                // write-up of exactly 3,000 passes and 3,000.01 fails, since only a strictly
                // larger amount is refused.
                differenz = geschBuchung.BuchwertAktuell - aktBuchung.BuchwertAktuell;
                if (differenz < fibuBuchung.NettoBetrag)
                {
                    rtfmsg = "{\\rtf1 Im Wirtschaftsgut: {\\b " + (Nummer + " - " + Bezeichnung
                                                                  + " } wurde außerplanmäßige AfA gebucht \\par Diese ermöglicht einen maximalen Zuschreibungsbetrag in Höhe von { \\b " +
                                                                  differenz.ToString("N2") +
                                                                  " Euro}. \\par (Der Buchwert der zum Zeitpunkt der Zuschreibung ohne außerplanmäßige AfA bestanden hätte, darf nicht überschritten werden!)}");
                    return false;
                }
            }
            else
            {
                // No unplanned-AfA lookup here; only the current summary is needed.
                if (aktBuchung == null)
                {
                    rtfmsg = "{\\rtf1 Im Wirtschaftsgut: {\\b " + (Nummer + " - " + Bezeichnung + " } \\par konnte keine Berechnungsbasis im Zeitraum " + zeitraum.ZeitraumAnzeige
                                                               + " gefunden werden!}");
                    return false;
                }
                // A booking already deleted in the Fibu skips the limit and the method returns
                // true.
                if (!fibuBuchung.InFibuGeloescht)
                {
                    // For a correction the fiscal year's booked write-ups are added to the
                    // summary's AfaKum before the comparison. Example: AfaKum 2,000 and
                    // ZuschreibungenWj 500 allow up to 2,500.
                    if (fibuBuchung.IsKorrektur)
                        aktBuchung.AfaKum += aktBuchung.ZuschreibungenWj;

                    if (aktBuchung.AfaKum < fibuBuchung.NettoBetrag)
                    {
                        rtfmsg = "{\\rtf1 Im Wirtschaftsgut: {\\b " + (Nummer + " - " + Bezeichnung) +
                                 " } \\par wurde kumulierte AfA in Höhe von {\\b" + aktBuchung.AfaKum.ToString("N2") +
                                 " Euro} gebucht.  \\par Es kann maximal dieser Betrag zugeschrieben werden!}";
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputes the flag srGleichHr from the Hb and Sb settings and summaries of this asset.
        /// It starts at true and every difference or missing piece of data clears it; only the
        /// pool-child loop can set it back to true. As a side effect, it refreshes
        /// BerichtsBuchungHb and BerichtsBuchungSb.
        /// </summary>
        public void CheckSetSrGleichHr()
        {

            long artSb = 0L;
            long artHb = 0L;

            // Starting value; the early return just below leaves it true.
            srGleichHr = true;
            // Without stammMand, the method only continues when a selected period exists. The
            // check on the client's current AfA period is then skipped.
            if (stammMand == null)
            {
                if (accessMandant == null || accessMandant.AktSelectedZeitraum == null)
                    return;
            }

            // The selected period or the client's current AfA period not being BilMoG clears the
            // flag.
            if (accessMandant != null && accessMandant.AktSelectedZeitraum != null)
            {
                if (!accessMandant.AktSelectedZeitraum.BilMoG)
                    srGleichHr = false;
            }

            if (stammMand != null && !stammMand.AktuellerAfaZeitraum.IsBilmog)
                srGleichHr = false;

            // A missing AfA type counts as Id 0, so two missing types compare as equal.
            if (AktuelleAfaArtSb != null)
                artSb = AktuelleAfaArtSb.Id;

            if (AktuelleAfaArtHb != null)
                artHb = AktuelleAfaArtHb.Id;

            if (AfaMonate != AfaMonateHGB)
                srGleichHr = false;

            if (artSb != artHb)
                srGleichHr = false;

            // An IAB with a manually entered reduction above zero clears the flag.
            if ((IAB) && (IABMinderungsbetragManuell > decimal.Zero))
                srGleichHr = false;

            // The validity records are loaded once and then kept in these fields for later calls.
            if (gueltigkeitHb == null)
                gueltigkeitHb = GetGueltigkeitHB();
            if (gueltigkeitSb == null)
                gueltigkeitSb = GetGueltigkeit();

            // Calculation methods are compared only when neither side is a takeover without
            // validity. A missing validity or calculation on either side clears the flag and ends
            // the method before the booking checks.
            if (!UebernahmeOhneGueltigkeitHb && !UebernahmeOhneGueltigkeitSb)
            {
                if (gueltigkeitSb == null || gueltigkeitHb == null)
                {
                    srGleichHr = false;
                    return;
                }
                if (gueltigkeitSb.BerechnungEStG == null || gueltigkeitHb.BerechnungHGB == null)
                {
                    srGleichHr = false;
                    return;
                }
                if (gueltigkeitSb.BerechnungEStG.ErstesJahr != gueltigkeitHb.BerechnungHGB.ErstesJahr)
                    srGleichHr = false;
                if (gueltigkeitSb.BerechnungEStG.Folgejahre != gueltigkeitHb.BerechnungHGB.Folgejahre)
                    srGleichHr = false;
            }

            // For a Methode1 pool parent, the flag takes each child's SgGleichHb in turn, so the
            // last child's value replaces every result reached before. With no children, the
            // earlier result stands.
            if (IsParent && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode1)
            {
                if (wgChildCollection.Count > 0)
                {
                    foreach (AfaWirtschaftsgut wgChild in wgChildCollection)
                    {
                        srGleichHr = wgChild.SgGleichHb;
                    }
                }
            }
            else
            {
                // An acquisition booking that is missing or not yet saved (Id 0) on either side
                // clears the flag.
                if (AnschaffungsbuchungHb == null || AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id == 0L)
                    srGleichHr = false;

                if (AnschaffungsbuchungSb == null || AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id == 0L)
                    srGleichHr = false;
            }

            // Without a current period, no summaries are refreshed. Each summary is reassigned
            // only when its acquisition booking exists; otherwise the summary from an earlier call
            // stays in place.
            if (aktuellerZeitraum == null) return;
            if (AnschaffungsbuchungHb != null)
            {
                BerichtsBuchungHb = GetVerdichteteBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, BetrachtungBilanz.Handelsbilanz);
            }
            if (AnschaffungsbuchungSb != null)
            {
                BerichtsBuchungSb = GetVerdichteteBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, BetrachtungBilanz.Steuerbilanz);
            }


            // If neither side produced a summary for the current period, the acquisition period is
            // used instead, but only when both acquisition bookings are saved. A null
            // Anschaffungszeitraum clears the flag and ends the method.
            if (BerichtsBuchungHb == null && BerichtsBuchungSb == null)
            {
                if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id != 0L && AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id != 0L)
                {
                    AfaZeitraum zeitraum = Anschaffungszeitraum;
                    if (zeitraum == null)
                    {
                        srGleichHr = false;
                        return;
                    }

                    BerichtsBuchungHb = GetVerdichteteBuchung(zeitraum.Beginn, zeitraum.Ende, BetrachtungBilanz.Handelsbilanz);
                    BerichtsBuchungSb = GetVerdichteteBuchung(zeitraum.Beginn, zeitraum.Ende, BetrachtungBilanz.Steuerbilanz);
                }
            }
            if (BerichtsBuchungHb != null && BerichtsBuchungSb != null)
            {
                // A memo value recorded in the master data counts as 1 in the book value, and
                // subtracting it per side lets the sides compare. Example: Hb book value 1 with a
                // recorded memo value gives 0, and Sb book value 0 without one gives 0, so they
                // match.
                decimal existentBetrag = (ErinnerungswertHGB == AfaErinnerungswert.InStammdatenErfasst) ? 1 : 0;
                decimal existentBetragSb = (Erinnerungswert == AfaErinnerungswert.InStammdatenErfasst) ? 1 : 0;

                // Both the current book value and the residual book value at the start of the
                // fiscal year must agree.
                if (BerichtsBuchungHb.BuchwertAktuell - existentBetrag != BerichtsBuchungSb.BuchwertAktuell - existentBetragSb
                    || BerichtsBuchungHb.RestbuchwertBeginnWj != BerichtsBuchungSb.RestbuchwertBeginnWj)
                    srGleichHr = false;

                if (srGleichHr && BerichtsBuchungHb.SonderafaGebucht != BerichtsBuchungSb.SonderafaGebucht)
                    srGleichHr = false;
            }
        }

        /// <summary>
        /// Reports whether the stored AfaKum of the summary differs from AHK minus AHK reductions,
        /// special AfA and book value. afaZeitraum is used only when no summary is cached; an
        /// existing BerichtsBuchungHb or BerichtsBuchungSb is checked whatever period it covers.
        /// The method returns false when no summary exists or betrachtung is another value.
        /// </summary>
        public bool CheckHasKumAfaError(BetrachtungBilanz betrachtung, AfaZeitraum afaZeitraum)
        {
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (BerichtsBuchungHb == null)
                {
                    BerichtsBuchungHb = GetVerdichteteBuchung(afaZeitraum.Beginn,afaZeitraum.Ende, BetrachtungBilanz.Handelsbilanz);
                }
                if (BerichtsBuchungHb == null)
                    return false;
                // Example: AHK 10,000, reductions 500, SAfaKum 1,000 and book value 6,000 give
                // 2,500; a stored AfaKum of 2,500 is no error.
                decimal berechneterAfaKum = BerichtsBuchungHb.AHK - BerichtsBuchungHb.SummeAHKMinderungen - BerichtsBuchungHb.SAfaKum - BerichtsBuchungHb.BuchwertAktuell;
                return BerichtsBuchungHb.AfaKum != berechneterAfaKum;
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                if (BerichtsBuchungSb == null)
                {
                    BerichtsBuchungSb = GetVerdichteteBuchung(afaZeitraum.Beginn, afaZeitraum.Ende, BetrachtungBilanz.Steuerbilanz);
                }
                if (BerichtsBuchungSb == null)
                    return false;
                decimal berechneterAfaKum = BerichtsBuchungSb.AHK - BerichtsBuchungSb.SummeAHKMinderungen - BerichtsBuchungSb.SAfaKum - BerichtsBuchungSb.BuchwertAktuell;
                return BerichtsBuchungSb.AfaKum != berechneterAfaKum;
            }
            return false;
        }

        /// <summary>
        /// Created on first read, so callers never get null. Each key is a calculation column name,
        /// mapped to that column's list of cross-check errors.
        /// </summary>
        public Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>> AfaAnlagespiegelQuerrechnungsfehlerHb =>
            dictQuerrechnungsfehlerHb ?? (dictQuerrechnungsfehlerHb = new Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>>());

        public Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>> AfaAnlagespiegelQuerrechnungsfehlerSb =>
            dictQuerrechnungsfehlerSb ?? (dictQuerrechnungsfehlerSb = new Dictionary<string, List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>>());


        public string EBilanzErrortextHb
        {
            get => eBilanzErrortextHb;
            set => eBilanzErrortextHb = value;
        }

        public string EBilanzErrortextSb
        {
            get => eBilanzErrortextSb;
            set => eBilanzErrortextSb = value;
        }
        /// <summary>
        /// True while the text is non-empty; setting the text to null or empty clears the error.
        /// </summary>
        public bool HasEBilanzErrorHb => !string.IsNullOrEmpty(eBilanzErrortextHb);
        public bool HasEBilanzErrorSb => !string.IsNullOrEmpty(eBilanzErrortextSb);

        /// <summary>
        /// Appends the error under its column name in the Hb or Sb dictionary, creating the list on
        /// that column's first error. Errors for any other balance are dropped.
        /// </summary>
        public void AddQuerrechnungsFehler(AfaEBilanzAnlagespiegel.Querrechnungsfehler fehler)
        {
            if (fehler.Betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (AfaAnlagespiegelQuerrechnungsfehlerHb.ContainsKey(fehler.Berechnungsspaltenname))
                {
                    AfaAnlagespiegelQuerrechnungsfehlerHb[fehler.Berechnungsspaltenname].Add(fehler);
                }
                else
                {
                    List<AfaEBilanzAnlagespiegel.Querrechnungsfehler> tmpListFehlerHb = new List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>() { fehler };
                    AfaAnlagespiegelQuerrechnungsfehlerHb.Add(fehler.Berechnungsspaltenname, tmpListFehlerHb);
                }
            }
            else if (fehler.Betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                if (AfaAnlagespiegelQuerrechnungsfehlerSb.ContainsKey(fehler.Berechnungsspaltenname))
                {
                    AfaAnlagespiegelQuerrechnungsfehlerSb[fehler.Berechnungsspaltenname].Add(fehler);
                }
                else
                {
                    List<AfaEBilanzAnlagespiegel.Querrechnungsfehler> tmpListFehlerSb = new List<AfaEBilanzAnlagespiegel.Querrechnungsfehler>() { fehler };
                    AfaAnlagespiegelQuerrechnungsfehlerSb.Add(fehler.Berechnungsspaltenname, tmpListFehlerSb);
                }
            }
        }

        /// <summary>
        /// Decides whether the asset may be deleted and gives the reasons in msg. Temporary assets
        /// without an IAB number and released assets pass at once, and an IAB assignment or child
        /// assets block. After that, each side's bookings are checked for locked periods, and
        /// messages from both sides can be appended.
        /// </summary>
        public bool IsAllowedToDelete(AfaZeitraum aktuellerZeitraum, out string msg)
        {
            bool isAllowed = true;
            msg = string.Empty;

            if (IsTemporaeresWg && IABErfNr == 0)
                return true;

            if (IsFreigestellt)
                return true;

            // A temporary asset with IABErfNr 0 has already returned, so an IAB here blocks only
            // non-temporary assets, or any asset flagged IsWgXiab.
            if (IsWgXiab || (IAB && !IsTemporaeresWg))
            {
                msg += "Dieses Wirtschaftsgut kann nicht gelöscht werden da ein IAB zugeordnet ist!" + Environment.NewLine +
                       "Bitte entfernen Sie erst die Zuordnung des IAB aus dem Wirtschaftsgut";
                return false;
            }
            if (ChildsCount > 0)
            {
                msg += "Dieses Wirtschaftsgut kann nicht gelöscht werden da weitere Wirtschaftsgüter zugeordnet sind!" + Environment.NewLine +
                       "Bitte löschen sie erst die zugeordneten Wirtschaftsgüter";
                return false;
            }

            // Stops at the first blocking Hb booking, so msg names at most one Hb period.
            foreach (AfaBuchung buchung in buchungenHbCol)
            {
                AfaZeitraum zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(buchung.Buchungsdatum);
                // The Hb bookings are checked in collection order. Bookings in a non-BilMoG
                // period are skipped, and the check goes on with the next booking.
                if (!zeitraum.IsBilmog)
                    continue;
                if (zeitraum.SperrKzBilanz || zeitraum.SperrKzFibu)
                {
                    msg += "Es bestehen Buchungen der Handelsbilanz im gesperrten Zeitraum " + zeitraum.ZeitraumAnzeige + Environment.NewLine;
                    isAllowed = false;
                    break;
                }
            }

            // For income-tax clients, a locked assessment year blocks first, then a Bilanz or Fibu
            // lock. Unlike the Hb loop, there is no BilMoG filter, and the loop stops at the first
            // blocking booking.
            foreach (AfaBuchungEStG buchung in buchungenSbCol)
            {
                AfaZeitraum zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(buchung.Buchungsdatum);
                if (IsEinkommensteuer && zeitraum.VeranlagungsJahrGesperrt)
                {
                    msg += "Es bestehen Buchungen der Steuerbilanz im gesperrten Zeitraum " + zeitraum.ZeitraumAnzeige + Environment.NewLine;
                    isAllowed = false;
                    break;
                }

                if (zeitraum.SperrKzBilanz || zeitraum.SperrKzFibu)
                {
                    msg += "Es bestehen Buchungen der Steuerbilanz im gesperrten Zeitraum " + zeitraum.ZeitraumAnzeige + Environment.NewLine;
                    isAllowed = false;
                    break;
                }
            }
            return isAllowed;
        }

        /// <summary>
        /// Inclusive day count: the same date gives 1, and 1 Jan to 31 Jan gives 31. Times of day
        /// carry through as fractions, and an end one day before the start gives 0.
        /// </summary>
        public decimal GetTage(DateTime start, DateTime ende)
        {
            DateTime von = start;
            DateTime bis = ende;
            TimeSpan datDiff = bis.Subtract(von);
            return (decimal)datDiff.TotalDays + decimal.One;
        }

        /// <summary>
        /// Remaining days of the Hb useful life at dt. It starts from the whole span of
        /// MonateRestnutzung months after the start, then subtracts the days of each AfA month
        /// already passed up to dt.
        /// </summary>
        public decimal GetTageRndAtDateHb(DateTime dt, bool forJahresPlanabschreibungsbetrag)
        {
            // When the Hb acquisition booking has kind AfaUebernahmeOhneAfaGueltigkeitStg, the
            // span starts at the Sb acquisition booking's date instead. Example: start 1 Jan 2020
            // with 60 months ends 1 Jan 2025, which is 1827 days.
            DateTime wgBeg = BeginnAbschreibung;
            if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaUebernahmeOhneAfaGueltigkeitStg)
                wgBeg = AnschaffungsbuchungSb.Buchungsdatum;

            DateTime nd = wgBeg.AddMonths(AnschaffungsbuchungHb.MonateRestnutzung);
            TimeSpan ts = nd.Subtract(wgBeg);
            decimal days = (decimal)ts.TotalDays;
            AfaZeitraum zeitraum = null;
            // The walk ends at the first plan booking dated after dt. A period's months are
            // subtracted only when a booking leads into a period other than the last one looked
            // up, so consecutive bookings in one period count its months once.
            foreach (AfaAbschreibungsZeile item in PlanBuchungenHb)
            {

                if (item.Buchungsdatum > dt)
                    break;

                if (zeitraum == null || !(zeitraum.Beginn <= item.Buchungsdatum) || !(zeitraum.Ende >= item.Buchungsdatum))
                {
                    // The main period collection is tried first, then the temporary one; a date
                    // found in neither subtracts nothing.
                    zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);
                    if (zeitraum == null)
                        zeitraum = stammMand.TempZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);

                    if (zeitraum != null)
                    {
                        foreach (AfaMonat month in zeitraum.AfaMonate)
                        {
                            // Months ending before the depreciation start are ignored, and the
                            // loop ends at the first month ending after dt.
                            if (month.Ende < BeginnAbschreibung)
                                continue;

                            if (month.Ende > dt)
                                break;

                            // In the month containing the start, and only when
                            // UseBeginnAbschreibungHb is set and the booking rests on the
                            // acquisition booking, the days from the start to month end,
                            // inclusive, are subtracted. Example: start 15 Jan, month end 31 Jan
                            // gives 17.
                            if (month.Start <= BeginnAbschreibung && month.Ende > BeginnAbschreibung)
                            {
                                if (UseBeginnAbschreibungHb && item.Basisbuchung.Id == AnschaffungsbuchungHb.Id)
                                {
                                    TimeSpan span = month.Ende.Subtract(BeginnAbschreibung);
                                    decimal dtd = (decimal)span.TotalDays + decimal.One;
                                    decimal z = dtd;
                                    days -= z;
                                }
                                else
                                {
                                    ///schauen ob monat vorher schon eine AbschBuchung da war, wenn nicht dann minus, ansonsten die ganzen tage ...
                                    if (!planBuchungenHbCol.Liste.Exists(delegate(AfaAbschreibungsZeile find)
                                    {
                                        return find.AfaBuchungsart == AfaWgBuchungsart.AbschreibungOderHbWechsel && find.Buchungsdatum == month.Ende;
                                    }))
                                    {
                                        // Reached only when no AbschreibungOderHbWechsel plan
                                        // booking is dated on this month's last day.
                                        days -= month.ActualDaysInAfaMonat;
                                    }

                                }
                            }
                            else
                                days -= month.ActualDaysInAfaMonat;
                        }
                    }
                }

            }
            return days;
        }

        /// <summary>
        /// Sb counterpart of GetTageRndAtDateHb, using the Sb acquisition booking,
        /// UseBeginnAbschreibungSb and the EStG plan bookings with the same walk and rules.
        /// </summary>
        public decimal GetTageRndAtDateSb(DateTime dt, bool forJahresPlanabschreibungsbetrag)
        {
            DateTime wgBeg = BeginnAbschreibung;
            if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.AfaUebernahmeOhneAfaGueltigkeitStg)
                wgBeg = AnschaffungsbuchungSb.Buchungsdatum;

            DateTime nd = wgBeg.AddMonths(AnschaffungsbuchungSb.MonateRestnutzung);

            TimeSpan ts = nd.Subtract(wgBeg);
            decimal days = (decimal)ts.TotalDays;

            AfaZeitraum zeitraum = null;
            foreach (AfaAbschreibungsZeileEStG item in PlanBuchungenSb)
            {

                if (item.Buchungsdatum > dt)
                    break;

                // As in the Hb version, a period's months are subtracted once per run of
                // consecutive bookings inside it.
                if (zeitraum == null || !(zeitraum.Beginn <= item.Buchungsdatum) || !(zeitraum.Ende >= item.Buchungsdatum))
                {
                    zeitraum = stammMand.ZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);
                    if (zeitraum == null)
                        zeitraum = stammMand.TempZeitraumCollection.GetZeitraumByDate(item.Buchungsdatum);

                    if (zeitraum != null)
                    {
                        foreach (AfaMonat month in zeitraum.AfaMonate)
                        {
                            if (month.Ende < BeginnAbschreibung)
                                continue;
                            if (month.Ende > dt)
                                break;
                            if ((month.Start <= BeginnAbschreibung) && (month.Ende > BeginnAbschreibung))
                            {
                                if (UseBeginnAbschreibungSb && item.Basisbuchung.Id == AnschaffungsbuchungSb.Id)
                                {
                                    TimeSpan span = month.Ende.Subtract(BeginnAbschreibung);
                                    decimal dtd = (decimal)span.TotalDays + decimal.One;
                                    decimal z = dtd;
                                    days -= z;
                                }
                                else
                                {
                                    ///schauen ob monat vorher schon eine AbschBuchung da war, wenn nicht dann minus, ansonsten die ganzen tage ...
                                    if (!planBuchungenSbCol.Liste.Exists(delegate(AfaAbschreibungsZeileEStG find)
                                    {
                                        return find.AfaBuchungsart == AfaWgBuchungsart.AbschreibungOderHbWechsel && find.Buchungsdatum == month.Ende;
                                    }))
                                    {
                                        days -= month.ActualDaysInAfaMonat;
                                    }
                                }
                            }
                            else
                                days -= month.ActualDaysInAfaMonat;
                        }
                    }
                }

            }
            return days;

        }


        /// <summary>
        /// Months to depreciate in the current fiscal year for an Hb booking, chosen by booking
        /// kind and by whether the booking falls in the acquisition period. Throws when the Hb
        /// validity or its HGB calculation is missing. Booking kinds not listed give 0, and a
        /// negative count is returned as 0.
        /// </summary>
        internal decimal GetAbzuschreibendeMonateImWjHb(AfaZeitraum aktuellerZeitraum, AfaBuchung buchung)
        {
            decimal abzuschrMonate = 0;
            AfaArtGueltigkeit gueltigkeit = GetGueltigkeitHB();
            if (gueltigkeit == null)
                throw new Exception(string.Format(@"Es konnte keine AfaArtGueltigkeit zum Wirtschaftsgut {0} - {1} gefunden werden.", Nummer, Bezeichnung));
            AfaBerechnungHGB berechnung = gueltigkeit.BerechnungHGB;
            if (berechnung == null)
                throw new Exception(string.Format(@"Es konnte keine AfaBerechnungHGB zum Wirtschaftsgut {0} - {1} gefunden werden.", Nummer, Bezeichnung));


            // Acquisition-type kinds; ZugangSicherungsgutAnschaffungPlus counts here only when
            // dated in the acquisition period.
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                buchung.AfaBuchungsart == AfaWgBuchungsart.AfaHgbOhneWirkungAufStg ||
                buchung.AfaBuchungsart == AfaWgBuchungsart.GwgDirektAufloesen ||
                (buchung.AfaBuchungsart == AfaWgBuchungsart.ZugangSicherungsgutAnschaffungPlus &&
                 AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, buchung.Buchungsdatum)))
            {
                if (AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, buchung.Buchungsdatum))
                {
                    // A pooled GWG child under a parent using Methode2 gets no months of its own.
                    if (CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz) && (AfaParentWg != null) &&
                        AfaParentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2 && HasParent)
                        return decimal.Zero;

                    // GWG rules give either a single month or the whole fiscal year.
                    if (CheckIsGwgMonatHb(berechnung))
                        abzuschrMonate = decimal.One;
                    else if (CheckIsGwgJahrHb(berechnung))
                        abzuschrMonate = (decimal)aktuellerZeitraum.MonateImWirtschaftsjahr;

                    else
                    {
                        // For a tax-variant takeover without validity, counting starts at the
                        // current period's start.
                        DateTime beginnWg = AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.AfaUebernahmeOhneAfaGueltigkeitStg
                            ? aktuellerZeitraum.Beginn : BeginnAbschreibung;
                        // Example: fiscal year Jan–Dec 2023 and start in April gives 0*12 + 12 - 4
                        // + 1 = 9. With an AbgangSicherungsgut booking in July, the count runs
                        // from the period start to the month before: 7 - 1 = 6.
                        AfaBuchung eingegen = buchungenHbCol.FindBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, AfaWgBuchungsart.AbgangSicherungsgut);
                        if (eingegen == null)
                            abzuschrMonate = ((aktuellerZeitraum.Ende.Year - beginnWg.Year) * 12) + aktuellerZeitraum.Ende.Month - beginnWg.Month + 1;
                        else
                            abzuschrMonate = (eingegen.Buchungsdatum.Year - aktuellerZeitraum.Beginn.Year) * 12
                                +
                                             eingegen.Buchungsdatum.Month - aktuellerZeitraum.Beginn.Month;
                    }
                }
                else
                {
                    // A booking from an earlier period gets the full fiscal-year months. If an
                    // Eingegeaenderte booking falls in the period, the count runs from the period
                    // start to that booking's month inclusive; March in a January-start year gives
                    // 3.
                    AfaBuchung eingegen = buchungenHbCol.FindBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, AfaWgBuchungsart.Eingegeaenderte);
                    if (eingegen == null)
                        abzuschrMonate = aktuellerZeitraum.MonateImWirtschaftsjahr;
                    else
                    {
                        abzuschrMonate = ((eingegen.Buchungsdatum.Year - aktuellerZeitraum.Beginn.Year) * 12) +
                                         eingegen.Buchungsdatum.Month - aktuellerZeitraum.Beginn.Month + 1;
                    }
                }
                // Capped at the booking's remaining months: 9 computed with 5 remaining gives 5.
                // The Minus/Abgang branch below has no such cap.
                if (abzuschrMonate > buchung.MonateRestnutzung)
                    abzuschrMonate = buchung.MonateRestnutzung;
            }
            else if (buchung.AfaBuchungsart == AfaWgBuchungsart.ZugangSicherungsgutAnschaffungMinus ||
                     buchung.AfaBuchungsart == AfaWgBuchungsart.AbgangSicherungsgut)
            {
                // In the acquisition period, months run from the depreciation start to the period
                // end. Otherwise they are counted from the period's own dates, or up to an
                // Eingegeaenderte booking's month inclusive.
                if (AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, buchung.Buchungsdatum))
                    abzuschrMonate = ((aktuellerZeitraum.Ende.Year - BeginnAbschreibung.Year) * 12) +
                                     aktuellerZeitraum.Ende.Month - BeginnAbschreibung.Month + 1;
                else
                {
                    AfaBuchung eingegen = buchungenHbCol.FindBuchung(aktuellerZeitraum.Beginn, aktuellerZeitraum.Ende, AfaWgBuchungsart.Eingegeaenderte);
                    if (eingegen == null)
                        abzuschrMonate = ((aktuellerZeitraum.Ende.Year - aktuellerZeitraum.Beginn.Year) * 12) +
                                         aktuellerZeitraum.Ende.Month - aktuellerZeitraum.Beginn.Month + 1;
                    else
                    {
                        abzuschrMonate = ((eingegen.Buchungsdatum.Year - aktuellerZeitraum.Beginn.Year) * 12) +
                                         eingegen.Buchungsdatum.Month - aktuellerZeitraum.Beginn.Month + 1;
                    }
                }
            }
            // An AbgangSicherungsgut dated in the period's first month gives 0 above, and a start
            // after the period end would give a negative count; both are returned as 0.
            if (abzuschrMonate < 0)
                return decimal.Zero;
            else
                return abzuschrMonate;
        }
    }
}
