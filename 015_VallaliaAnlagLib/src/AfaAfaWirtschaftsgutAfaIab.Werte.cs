using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// The IAB values (§ 7g EStG) of one assignment, read from its bookings: deduction in the year of
    /// formation (Abzug) and top-ups in the first and second following year (Aufstockung), addition
    /// when the asset is acquired (Hinzurechnung), reduction of its cost (Minderung) and reversal
    /// (Rückgängigmachung, RGM). Written for the AfaNet placeholders of 078. Amounts are the valid
    /// amounts of the bookings (manual where chosen); deleted bookings do not count.
    /// </summary>
    public partial class AfaAfaWirtschaftsgutAfaIab
    {
        private static readonly AfaIabBuchungsart[] WerteArtenAbzug = { AfaIabBuchungsart.IabAbzug, AfaIabBuchungsart.Abzug, AfaIabBuchungsart.Aufstockung };
        private static readonly AfaIabBuchungsart[] WerteArtenBildung = { AfaIabBuchungsart.IabAbzug, AfaIabBuchungsart.Abzug };
        private static readonly AfaIabBuchungsart[] WerteArtenAufstockung = { AfaIabBuchungsart.Aufstockung };
        private static readonly AfaIabBuchungsart[] WerteArtenHinzurechnung = { AfaIabBuchungsart.IabHinzurechnung, AfaIabBuchungsart.Hinzurechnung };
        private static readonly AfaIabBuchungsart[] WerteArtenMinderung = { AfaIabBuchungsart.Minderung };
        private static readonly AfaIabBuchungsart[] WerteArtenRgm = { AfaIabBuchungsart.TeilwRgm, AfaIabBuchungsart.VollRgm };

        public AfaAfaIabBuchungCollection IabBuchungen
        {
            get { return buchungen; }
        }

        public string Bezeichnung
        {
            get { return AfaIab != null ? AfaIab.Bezeichnung : string.Empty; }
        }

        public string Funktion
        {
            get { return AfaIab != null ? AfaIab.Funktion : string.Empty; }
        }

        public bool HasWirtschaftsgut
        {
            get { return afaWirtschaftsgut != null || WirtschaftsgutId != 0L; }
        }

        public bool IsVollstRgm
        {
            get { return DatumVollRgm.HasValue; }
        }

        public bool IsTeilwRgm
        {
            get { return GetErsteBuchung(AfaIabBuchungsart.TeilwRgm) != null; }
        }

        /// <summary>Date of the full reversal; null while the IAB is not fully reversed.</summary>
        public DateTime? DatumVollRgm
        {
            get
            {
                AfaAfaIabBuchung buchung = GetErsteBuchung(AfaIabBuchungsart.VollRgm);
                return buchung != null ? buchung.Buchungsdatum : (DateTime?)null;
            }
        }

        public AfaZeitraum RgmZeitraum
        {
            get { return AfaIab != null ? AfaIab.RgmZeitraum : null; }
        }

        /// <summary>Year in which the fiscal year of the reversal ends; empty without reversal.</summary>
        public string RgmZeitraumEnde
        {
            get { return RgmZeitraum != null ? RgmZeitraum.Ende.Year.ToString() : string.Empty; }
        }

        public decimal SummeBetragRgm
        {
            get { return Summe(WerteArtenRgm, DateTime.MinValue, DateTime.MaxValue); }
        }

        #region Abzug und Aufstockung

        public decimal GetAbzugsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return Summe(WerteArtenAbzug, von, bis);
        }

        public decimal GetSummeAbzugsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return GetAbzugsbetragImZeitraum(von, bis);
        }

        // guess: "Manuell" read as the valid (manual where chosen) amounts, all dates
        public decimal SummeAbzugsbetragManuell
        {
            get { return GetAbzugsbetragImZeitraum(DateTime.MinValue, DateTime.MaxValue); }
        }

        public decimal GetAufstockungsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return Summe(WerteArtenAufstockung, von, bis);
        }

        public decimal GetAufstockungsProzentImZeitraum(DateTime von, DateTime bis)
        {
            decimal prozent = 0m;
            foreach (AfaAfaIabBuchung buchung in Finde(WerteArtenAufstockung, von, bis))
                prozent += buchung.Prozentsatz;
            return prozent;
        }

        /// <summary>
        /// End of the investment period that a top-up booked from von to bis extends: the second
        /// following year's top-up gives the later end. Null without a top-up in the range.
        /// </summary>
        public DateTime? GetAufstockungEndeZeitraum(DateTime von, DateTime bis)
        {
            if (AfaIab == null || AfaIab.GebildetInZeitraum == null)
                return null;
            DateTime? ende = null;
            foreach (AfaAfaIabBuchung buchung in Finde(WerteArtenAufstockung, von, bis))
            {
                AfaZeitraum zr = AfaIab.GetFolgeJahr(buchung.Buchungsdatum) == 2 ? AfaIab.GetLetztenIabZeitraumAufstockung2() : AfaIab.GetLetztenIabZeitraumAufstockung1();
                if (zr != null && (!ende.HasValue || zr.Ende > ende.Value))
                    ende = zr.Ende;
            }
            return ende;
        }

        public bool HasAufstockungFolgejahr1
        {
            get { return GetAufstockungsbetragImFolgejahr(1) != 0m; }
        }

        public bool HasAufstockungFolgejahr2
        {
            get { return GetAufstockungsbetragImFolgejahr(2) != 0m; }
        }

        public decimal AufstockungProzFolgejahr1
        {
            get { return GetAufstockungsProzentImFolgejahr(1); }
        }

        public decimal AufstockungProzFolgejahr2
        {
            get { return GetAufstockungsProzentImFolgejahr(2); }
        }

        /// <summary>The planned cost a top-up is taken from: amount / percentage.</summary>
        public decimal AufstockungAhkFolgejahr1
        {
            get { return GetGeplanteAhk(WerteArtenAufstockung, FolgeZeitraum(1)); }
        }

        public decimal AufstockungAhkFolgejahr2
        {
            get { return GetGeplanteAhk(WerteArtenAufstockung, FolgeZeitraum(2)); }
        }

        /// <summary>Percentage of the deduction in the year of formation.</summary>
        public decimal Prozent
        {
            get
            {
                AfaZeitraum zr = FolgeZeitraum(0);
                decimal prozent = 0m;
                if (zr != null)
                {
                    foreach (AfaAfaIabBuchung buchung in Finde(WerteArtenBildung, zr.Beginn, zr.Ende))
                        prozent += buchung.Prozentsatz;
                }
                return prozent;
            }
        }

        public decimal SummeProzent
        {
            get { return GetSummeProzenteBis(DateTime.MaxValue); }
        }

        /// <summary>Percentage of formation and top-ups booked up to bis.</summary>
        public decimal GetSummeProzenteBis(DateTime bis)
        {
            decimal prozent = 0m;
            foreach (AfaAfaIabBuchung buchung in Finde(WerteArtenAbzug, DateTime.MinValue, bis))
                prozent += buchung.Prozentsatz;
            return prozent;
        }

        /// <summary>
        /// The planned cost (voraussichtliche AHK) the deduction was taken from: the deduction divided
        /// by its percentage. Only the formation counts, so a top-up of the percentage does not add the
        /// same investment twice.
        /// </summary>
        public decimal VorraussichtlicheAhk
        {
            get { return GetGeplanteAhk(WerteArtenBildung, FolgeZeitraum(0)); }
        }

        public decimal SummeAhk
        {
            get { return GetSummeGeplanteAhkImZeitraum(DateTime.MinValue, DateTime.MaxValue); }
        }

        public decimal GetSummeGeplanteAhkImZeitraum(DateTime von, DateTime bis)
        {
            decimal ahk = 0m;
            foreach (AfaAfaIabBuchung buchung in Finde(WerteArtenBildung, von, bis))
                ahk += GetGeplanteAhk(buchung);
            return ahk;
        }

        #endregion Abzug und Aufstockung

        #region Hinzurechnung, Minderung, AHK

        public decimal GetHinzurechnungsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return Summe(WerteArtenHinzurechnung, von, bis);
        }

        /// <summary>
        /// Additions booked up to bis. guess: the flag lets an assignment without an asset count
        /// its additions (the IAB's total rows); asset rows pass false and get 0 for such an
        /// assignment, since no asset was acquired for it.
        /// </summary>
        public decimal GetHinzurechnungsbetragBis(DateTime bis, bool ohneWirtschaftsgut)
        {
            if (!ohneWirtschaftsgut && !HasWirtschaftsgut)
                return 0m;
            return Summe(WerteArtenHinzurechnung, DateTime.MinValue, bis);
        }

        /// <summary>The addition of this IAB for one of its assets, booked up to bis.</summary>
        public decimal GetHinzurechnungSingleWirtschaftsgut(DateTime bis, long wirtschaftsgutId, long iabId)
        {
            if (iabId != IabId || wirtschaftsgutId != WirtschaftsgutId)
                return 0m;
            return Summe(WerteArtenHinzurechnung, DateTime.MinValue, bis);
        }

        public decimal GetMinderungsbetragImZeitraum(DateTime von, DateTime bis)
        {
            return Summe(WerteArtenMinderung, von, bis);
        }

        public decimal SummeMinderungsbetragManuell
        {
            get { return GetMinderungsbetragImZeitraum(DateTime.MinValue, DateTime.MaxValue); }
        }

        public decimal GetMinderungsbetragSingeWgImZeitraum(DateTime von, DateTime bis, long wirtschaftsgutId, long iabId)
        {
            if (iabId != IabId || wirtschaftsgutId != WirtschaftsgutId)
                return 0m;
            return GetMinderungsbetragImZeitraum(von, bis);
        }

        /// <summary>Cost of the assigned asset, from its tax acquisition booking; 0 without asset.</summary>
        public decimal GetTatsaechlicheAhkGesamt()
        {
            return GetAhk(afaWirtschaftsgut, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>Cost of the assigned asset if it was acquired up to bis.</summary>
        public decimal GetTatsaechlicheAhkBis(DateTime bis)
        {
            return GetAhk(afaWirtschaftsgut, DateTime.MinValue, bis);
        }

        /// <summary>Cost of the asset with the id (this one's or a sister's) if acquired up to bis.</summary>
        public decimal GetTatsaechlicheAhkImAktuellenWjSingleWirtschaftsgut(DateTime bis, long wirtschaftsgutId)
        {
            if (afaWirtschaftsgut != null && afaWirtschaftsgut.Id == wirtschaftsgutId)
                return GetAhk(afaWirtschaftsgut, DateTime.MinValue, bis);
            AfaWirtschaftsgut schwester = schwesterWirtschaftsgueter.Find(wg => wg.Id == wirtschaftsgutId);
            return GetAhk(schwester, DateTime.MinValue, bis);
        }

        internal decimal GetTatsaechlicheAhkImZeitraum(DateTime von, DateTime bis)
        {
            return GetAhk(afaWirtschaftsgut, von, bis);
        }

        /// <summary>Cost of the asset acquired from von to bis, less the reductions booked then.</summary>
        public decimal GetGeminderteAhkImZeitraum(DateTime von, DateTime bis)
        {
            return GetAhk(afaWirtschaftsgut, von, bis) - GetMinderungsbetragImZeitraum(von, bis);
        }

        public decimal GeminderteAhkGesamt
        {
            get { return GetGeminderteAhkImZeitraum(DateTime.MinValue, DateTime.MaxValue); }
        }

        /// <summary>Reduced cost in the client's current fiscal year; 0 without asset.</summary>
        public decimal GeminderteAhkImAktuellenZeitraum
        {
            get
            {
                AfaMandant mandant = afaWirtschaftsgut != null ? afaWirtschaftsgut.StammMandant : null;
                AfaZeitraum zr = mandant != null ? (mandant.AktuellesWirtschaftsjahr ?? mandant.AktuellerAfaZeitraum) : null;
                return zr != null ? GetGeminderteAhkImZeitraum(zr.Beginn, zr.Ende) : 0m;
            }
        }

        #endregion Hinzurechnung, Minderung, AHK

        #region Betrag vor und der Rückgängigmachung

        /// <summary>Deductions less additions, booked up to bis: what a reversal can still take back.</summary>
        public decimal GetBetragVorRgmBis(DateTime bis)
        {
            return Summe(WerteArtenAbzug, DateTime.MinValue, bis) - Summe(WerteArtenHinzurechnung, DateTime.MinValue, bis);
        }

        public decimal BetragVorRgm
        {
            get { return GetBetragVorRgmBis(DateTime.MaxValue); }
        }

        /// <summary>
        /// What is left for a reversal of the deductions booked from von to bis. guess: additions are
        /// set against the deductions in the order they were booked, the oldest first.
        /// </summary>
        public decimal GetBetragVorRgmWjBildung(DateTime von, DateTime bis)
        {
            decimal hinzurechnung = Summe(WerteArtenHinzurechnung, DateTime.MinValue, DateTime.MaxValue);
            decimal betrag = 0m;
            foreach (AfaAfaIabBuchung buchung in Finde(WerteArtenAbzug, DateTime.MinValue, DateTime.MaxValue))
            {
                decimal abzug = GetBetrag(buchung);
                decimal verrechnet = Math.Min(abzug, Math.Max(0m, hinzurechnung));
                hinzurechnung -= verrechnet;
                if (buchung.Buchungsdatum >= von && buchung.Buchungsdatum <= bis)
                    betrag += abzug - verrechnet;
            }
            return betrag;
        }

        public decimal BetragVorRgmWjBildung
        {
            get { return GetBetragVorRgmImFolgejahr(0); }
        }

        public decimal BetragVorRgmFolgejahr1
        {
            get { return GetBetragVorRgmImFolgejahr(1); }
        }

        public decimal BetragVorRgmFolgejahr2
        {
            get { return GetBetragVorRgmImFolgejahr(2); }
        }

        /// <summary>Reversals booked in the year of formation (they take back that year's deduction).</summary>
        public decimal BetragRgmWjBildung
        {
            get { return GetBetragRgmImFolgejahr(0); }
        }

        public decimal BetragRgmFolgejahr1
        {
            get { return GetBetragRgmImFolgejahr(1); }
        }

        public decimal BetragRgmFolgejahr2
        {
            get { return GetBetragRgmImFolgejahr(2); }
        }

        /// <summary>True if the assignment has a booking in the fiscal year.</summary>
        public bool ExistinBuchungInWirtschaftsjahr(AfaZeitraum wj)
        {
            foreach (AfaAfaIabBuchung buchung in buchungen)
            {
                if (!buchung.Geloescht && AfaZeitraum.IsDatuminZeitraum(wj, buchung.Buchungsdatum))
                    return true;
            }
            return false;
        }

        #endregion Betrag vor und der Rückgängigmachung

        #region Hilfen

        /// <summary>The period of formation (0) or the first or second following year.</summary>
        private AfaZeitraum FolgeZeitraum(int folgejahr)
        {
            return AfaIab != null ? AfaIab.GetFolgeZeitraum(folgejahr) : null;
        }

        private decimal GetBetragVorRgmImFolgejahr(int folgejahr)
        {
            AfaZeitraum zr = FolgeZeitraum(folgejahr);
            return zr != null ? GetBetragVorRgmWjBildung(zr.Beginn, zr.Ende) : 0m;
        }

        private decimal GetBetragRgmImFolgejahr(int folgejahr)
        {
            AfaZeitraum zr = FolgeZeitraum(folgejahr);
            return zr != null ? GetBetragRgmImZeitraum(zr.Beginn, zr.Ende) : 0m;
        }

        internal decimal GetBetragRgmImZeitraum(DateTime von, DateTime bis)
        {
            return Summe(WerteArtenRgm, von, bis);
        }

        private decimal GetAufstockungsbetragImFolgejahr(int folgejahr)
        {
            AfaZeitraum zr = FolgeZeitraum(folgejahr);
            return zr != null ? GetAufstockungsbetragImZeitraum(zr.Beginn, zr.Ende) : 0m;
        }

        private decimal GetAufstockungsProzentImFolgejahr(int folgejahr)
        {
            AfaZeitraum zr = FolgeZeitraum(folgejahr);
            return zr != null ? GetAufstockungsProzentImZeitraum(zr.Beginn, zr.Ende) : 0m;
        }

        private decimal GetGeplanteAhk(AfaIabBuchungsart[] arten, AfaZeitraum zr)
        {
            decimal ahk = 0m;
            if (zr != null)
            {
                foreach (AfaAfaIabBuchung buchung in Finde(arten, zr.Beginn, zr.Ende))
                    ahk += GetGeplanteAhk(buchung);
            }
            return ahk;
        }

        /// <summary>Deduction 40,000 at 50 % gives planned cost 80,000; 0 without percentage.</summary>
        private static decimal GetGeplanteAhk(AfaIabBuchung buchung)
        {
            return buchung.Prozentsatz != 0m ? Math.Round(GetBetrag(buchung) * 100m / buchung.Prozentsatz, 2) : 0m;
        }

        /// <summary>Cost of the asset from its tax acquisition booking, if acquired from von to bis.</summary>
        private static decimal GetAhk(AfaWirtschaftsgut wg, DateTime von, DateTime bis)
        {
            if (wg == null || wg.AnschaffungsbuchungSb == null || wg.Anschaffungsdatum < von || wg.Anschaffungsdatum > bis)
                return 0m;
            return wg.AnschaffungsbuchungSb.AHK;
        }

        private decimal Summe(AfaIabBuchungsart[] arten, DateTime von, DateTime bis)
        {
            decimal summe = 0m;
            foreach (AfaAfaIabBuchung buchung in Finde(arten, von, bis))
                summe += GetBetrag(buchung);
            return summe;
        }

        /// <summary>The bookings of the kinds from von to bis (both inclusive) that are not deleted.</summary>
        private IEnumerable<AfaAfaIabBuchung> Finde(AfaIabBuchungsart[] arten, DateTime von, DateTime bis)
        {
            foreach (AfaAfaIabBuchung buchung in buchungen.FindAllPerBuchungsartenImZeitraum(arten, von, bis))
            {
                if (!buchung.Geloescht)
                    yield return buchung;
            }
        }

        /// <summary>The earliest booking of the kind that is not deleted; null without one.</summary>
        private AfaAfaIabBuchung GetErsteBuchung(AfaIabBuchungsart art)
        {
            foreach (AfaAfaIabBuchung buchung in Finde(new[] { art }, DateTime.MinValue, DateTime.MaxValue))
                return buchung;
            return null;
        }

        #endregion Hilfen
    }
}
