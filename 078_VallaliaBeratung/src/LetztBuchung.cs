using System;
using Vallalia.Anlag.Lib;
using Vallalia.Beratung.Objects;
using Vallalia.Kanzlei;

namespace Vallalia.Beratung
{
    /// <summary>
    /// The "LB" (letzte Buchung) values of the AfaNet asset and account tables: the summarised
    /// report booking of one asset or account for one period, as display strings. The values it
    /// shares with the Kanzlei report wrapper come from Berechnungen.BuchungsBerechnungen; this
    /// class adds the ones only the placeholder tables show. Without a booking every amount is
    /// "0,00".
    /// </summary>
    public class LetztBuchung : Berechnungen.BuchungsBerechnungen
    {
        private readonly AfaWirtschaftsgut wg;
        private readonly AfaWgKonto konto;
        private readonly BausteinZeitraum zeitraum;
        private readonly AfaBerichtsBuchung buch;

        public LetztBuchung(AfaWirtschaftsgut wg, BausteinZeitraum zeitraum, AfaBerichtsBuchung buch)
            : base(wg, null, buch)
        {
            this.wg = wg;
            this.zeitraum = zeitraum;
            this.buch = buch;
        }

        public LetztBuchung(AfaWgKonto konto, BausteinZeitraum zeitraum, AfaBerichtsBuchung buch)
            : base(konto, null, buch)
        {
            this.konto = konto;
            this.zeitraum = zeitraum;
            this.buch = buch;
        }

        private static string Format(decimal wert)
        {
            return wert.ToString("N2");
        }

        /// <summary>
        /// True when the asset was acquired in the period (both ends inclusive, by date).
        /// </summary>
        private bool IsAnschaffungImZeitraum
        {
            get
            {
                return wg != null && zeitraum != null
                    && zeitraum.Beginn.Date <= wg.Anschaffungsdatum.Date && zeitraum.Ende.Date >= wg.Anschaffungsdatum.Date;
            }
        }

        /// <summary>
        /// In the year of acquisition the addition, otherwise the original cost; the base class
        /// reads the period from a fiscal year, this one from the placeholder period.
        /// </summary>
        public new string AHKHistZugang
        {
            get
            {
                if (buch == null || wg == null || zeitraum == null)
                    return "0,00";
                return Format(IsAnschaffungImZeitraum ? buch.Zugang : buch.AHKUrspruenglich);
            }
        }

        /// <summary>
        /// In the year of acquisition the addition plus positive transfers, otherwise the current cost.
        /// </summary>
        public string AHKZugangUmbuchungen
        {
            get
            {
                if (buch == null)
                    return "0,00";
                if (IsAnschaffungImZeitraum)
                    return Format(buch.Zugang + (buch.Umbuchung > 0 ? buch.Umbuchung : 0));
                return Format(buch.AHK);
            }
        }

        public string GrundAhkAbgang
        {
            get { return GrundAhkAbzug; }
        }

        public string LfdSumGemAHK
        {
            get { return GeminderteAhkSumme; }
        }

        public string LfdGemAHKUebertragWg
        {
            get { return GeminderteAhkUebertragWg; }
        }

        /// <summary>
        /// The cost deductions (AHK-Minderungen) the asset carries.
        /// </summary>
        public string SummeAbzugsbetraegeWg
        {
            get { return buch != null ? Format(buch.SummeAHKMinderungen) : "0,00"; }
        }

        public string SummeSafaGebuchtPlusAbzugsbetraegeWg
        {
            get { return buch != null ? Format(buch.SonderafaGebucht + buch.SummeAHKMinderungen) : "0,00"; }
        }

        /// <summary>
        /// Residual book value of disposals plus negative transfers, counted positive: 1.000 and a
        /// transfer of -400 give 1.400,00.
        /// </summary>
        public string AbgangRbwPlusUmbuchung
        {
            get { return buch != null ? Format(buch.AbgangRestbuchwert + Math.Abs(buch.Umbuchung < 0 ? buch.Umbuchung : 0)) : "0,00"; }
        }

        /// <summary>
        /// In the year of acquisition the addition plus a positive transfer with its transferred
        /// accumulated depreciation; in later years the original cost plus this year's additions.
        /// </summary>
        public string AhkListeAktWg
        {
            get
            {
                if (buch == null)
                    return "0,00";
                if (IsAnschaffungImZeitraum)
                    return Format(buch.Zugang + (buch.Umbuchung > 0 ? buch.Umbuchung + buch.AfaKumUmbuchung : 0));
                return Format(buch.AHKUrspruenglich + buch.Zugang);
            }
        }

        /// <summary>
        /// Accumulated depreciation at the end of the period for the asset lists. In the period of
        /// acquisition booked special depreciation and cost deductions are not subtracted.
        /// </summary>
        public string AfaKumListeAktWg
        {
            get
            {
                if (buch == null || wg == null || zeitraum == null)
                    return "0,00";
                bool imAnschaffungszeitraum = wg.Anschaffungszeitraum != null && AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, zeitraum.Ende);
                return Format(buch.AfaKumVorjahr + buch.AfaLaufend + (buch.AfaKumUmbuchung > 0 ? buch.AfaKumUmbuchung : 0)
                    - buch.ZuschreibungenWj + buch.AusserPlanAfA
                    - (imAnschaffungszeitraum ? 0 : buch.SonderafaGebucht)
                    - (imAnschaffungszeitraum ? 0 : buch.SummeAHKMinderungen));
            }
        }

        public string LfdAfaAnteilZugaenge
        {
            get { return buch != null ? Format(buch.LfdAfaAnteilZugaenge) : "0,00"; }
        }

        public string KumAfaUmbuchung
        {
            get { return buch != null ? Format(buch.AfaKumUmbuchung) : "0,00"; }
        }

        /// <summary>
        /// Transfer of cost plus transferred accumulated depreciation, both with their sign.
        /// </summary>
        public string UmgebRbwKumAfaUmbuchung
        {
            get { return buch != null ? Format(buch.Umbuchung + buch.AfaKumUmbuchung) : "0,00"; }
        }

        public string AhkEndeWJBilRuG
        {
            get { return buch != null ? Format(buch.AhkEndeWj) : "0,00"; }
        }

        /// <summary>
        /// The addition and, below it, the borrowing costs (Fremdkapitalzinsen) capitalised in the
        /// period, of the account or the asset. Both amounts are handed out for the totals.
        /// </summary>
        public string GetZugangFkZinsen(out decimal zugang, out decimal fkZinsen)
        {
            zugang = buch != null ? buch.Zugang : 0;
            fkZinsen = 0;
            if (zeitraum != null)
            {
                AfaZeitraum zr = new AfaZeitraum(0, zeitraum.Beginn, zeitraum.Ende);
                if (konto != null)
                    fkZinsen = konto.GetSummeFkZinsenImZeitraum(zr);
                else if (wg != null)
                    fkZinsen = wg.GetSummeFkZinsenImZeitraum(zr);
            }
            return Format(zugang) + Environment.NewLine + Format(fkZinsen);
        }
    }
}
