using System;

using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Math für Leistungsabschreibung.
    /// </summary>
    internal class Leistung
    {
        /// <summary>
        /// interner Abschreibungsbetrag für HGB-Abschreibung bei Leistungsabschreibung
        /// </summary>
        /// <param name="basisBuchung">Werte vor der Buchung</param>
        /// <param name="neueBuchung">die neue Buchung</param>
        /// <param name="wg">Stammdaten des Wirtschaftsgutes</param>
        /// <param name="hgb">HGB-Stammdaten</param>
        /// <param name="von">wird hier nicht verwendet (Wij)</param>
        /// <param name="bis">wird hier nicht verwendet (Wij)</param>
        /// <param name="anschaffungZr">der AfaZeitraum des Anschaffungsdatums</param>
        /// <param name="abgeschriebeneMonate">kommt hier nicht vor (Monat)</param>
        /// <param name="artAfa">gibt die Methode der Abschreibungsberechnung zurück</param>
        /// <returns>Gesamtabschreibung laut Leistung</returns>
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, Wirtschaftsgut wg, AfaBerechnungHGB hgb,
                DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            // Amount for this booking: book value per remaining unit of output times the output of
            // this period.
            decimal monatsAfa = 0;
            decimal anteil = 0;

            // LetztenTagZulaessigerNutzung on the asset uses the setting from the HGB master data
            // instead.
            AfaErinnerungswert erinnerung = (wg.ErinnerungswertHGB == AfaErinnerungswert.LetztenTagZulaessigerNutzung) ?
                hgb.LetztesJahr : wg.ErinnerungswertHGB;

            AfaErstesJahr ersteslJahr = (wg.ErstesJahrHGB == AfaErstesJahr.Unbekannt) ?
                hgb.ErstesJahr : wg.ErstesJahrHGB;

            // If the remaining output is zero or negative, the share stays 0, so there is no
            // division by zero and the base amount is 0.
            if (basisBuchung.Restleistung > 0)
            {
                // E.g. a book value of 9,000 over 30,000 remaining units gives 0.30 per unit, and
                // 4,500 units used gives 1,350.
                anteil = basisBuchung.BuchwertAktuell / basisBuchung.Restleistung;
            }

            // Leistungsabschreibung
            monatsAfa = anteil * neueBuchung.Jahresleistung;
            artAfa = ArtenAfa.Leistung;

            // Glättung
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                // With basis 0, Glaetten rounds up just like the other branch, so both paths round
                // up to whole units, e.g. 1,350.20 becomes 1,351.
                monatsAfa = Glaetten(0, monatsAfa);
            }
            else
            {
                monatsAfa = Math.Ceiling(monatsAfa);
            }

            // Restwerts ist erreicht
            if (neueBuchung.Restleistung == 0 && basisBuchung.Restleistung > 0)
            {
                // If the output is used up exactly, the amount is reduced by the memo value of 1
                // or by the manual residual value, so that value stays on the books.
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monatsAfa = monatsAfa - 1;
                }

                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    monatsAfa = monatsAfa - wg.ManuellerRestbuchwertHB;
                }
            }

            // Übernutzung auf Erinnerungswert
            if (neueBuchung.Restleistung < 0)
            {
                // On over-use the estimated amount is replaced by one based on the current book
                // value, e.g. a book value of 500 with memo value 1 gives 499.
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monatsAfa = basisBuchung.BuchwertAktuell - 1;
                }
                else if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    monatsAfa = basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB;
                }
                else
                {
                    monatsAfa = basisBuchung.BuchwertAktuell;
                }
            }

            return monatsAfa;
        }

        /// <summary>
        /// interner Abschreibungsbetrag für Steuerbilanz bei Leistungsabschreibung
        /// </summary>
        /// <param name="basisBuchung">Werte vor der Buchung</param>
        /// <param name="neueBuchung">die neue Buchung</param>
        /// <param name="wg">Stammdaten des Wirtschaftsgutes</param>
        /// <param name="est">EStG-Stammdaten</param>
        /// <param name="von">wird hier nicht verwendet (Wij)</param>
        /// <param name="bis">wird hier nicht verwendet (Wij)</param>
        /// <param name="anschaffungZr">der AfaZeitraum des Anschaffungsdatums</param>
        /// <param name="abgeschriebeneMonate">kommt hier nicht vor (Monat)</param>
        /// <param name="artAfa">gibt die Methode der Abschreibungsberechnung zurück</param>
        /// <returns>Gesamtabschreibung laut Leistung</returns>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, Wirtschaftsgut wg, AfaBerechnungEStG est,
                DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            decimal monatsAfa = 0;
            decimal anteil = 0;

            // Same rules as the HGB version, but based on the EStG master data and
            // ManuellerRestbuchwertSB.
            AfaErinnerungswert erinnerung = (wg.Erinnerungswert == AfaErinnerungswert.LetztenTagZulaessigerNutzung) ?
                est.LetztesJahr : wg.Erinnerungswert;

            AfaErstesJahr ersteslJahr = (wg.ErstesJahr == AfaErstesJahr.Unbekannt) ?
                est.ErstesJahr : wg.ErstesJahr;

            if (basisBuchung.Restleistung > 0)
            {
                // E.g. a book value of 9,000 over 30,000 remaining units with 4,500 units used
                // gives 1,350 before rounding.
                anteil = basisBuchung.BuchwertAktuell / basisBuchung.Restleistung;
            }

            // Leistungsabschreibung
            monatsAfa = anteil * neueBuchung.Jahresleistung;
            artAfa = ArtenAfa.Leistung;

            // Glättung
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                monatsAfa = Glaetten(0, monatsAfa);
            }
            else
            {
                monatsAfa = Math.Ceiling(monatsAfa);
            }

            // Restwerts ist erreicht
            if (neueBuchung.Restleistung == 0 && basisBuchung.Restleistung > 0)
            {
                // If the output is used up exactly, the tax memo value or the manual tax residual
                // value stays on the books.
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monatsAfa = monatsAfa - 1;
                }

                if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    monatsAfa = monatsAfa - wg.ManuellerRestbuchwertSB;
                }
            }

            // Übernutzung auf Erinnerungswert
            if (neueBuchung.Restleistung < 0)
            {
                // On over-use the amount is based on the current book value, not on the estimate.
                if (erinnerung == AfaErinnerungswert.man1Eur)
                {
                    monatsAfa = basisBuchung.BuchwertAktuell - 1;
                }
                else if (erinnerung == AfaErinnerungswert.Manuell)
                {
                    monatsAfa = basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertSB;
                }
                else
                {
                    monatsAfa = basisBuchung.BuchwertAktuell;
                }
            }

            return monatsAfa;
        }

        /// <summary>
        /// Math Logik zum Glättungsprinzip
        /// </summary>
        /// <param name="basis">Abschreibungsbasis</param>
        /// <param name="abschreibung">interner Abschreibungsbetrag</param>
        /// <returns>Monatsabschreibung bei Leistung</returns>
        private static decimal Glaetten(decimal basis, decimal abschreibung)
        {
            decimal abschreibungMonat = 0;
            decimal basisFaellig = 0;

            // An amount of zero returns 0 at once, without rounding.
            if (abschreibung == 0)
            {
                return abschreibungMonat;
            }

            // Fractional part of the basis. It is added after the amount is rounded up, e.g. basis
            // 10.40 and amount 99.10 give 100 + 0.40 = 100.40.
            basisFaellig = basis - (int)basis;

            if (basisFaellig == 0)
            {
                abschreibungMonat = Math.Ceiling(abschreibung);
            }
            else
            {
                abschreibungMonat = Math.Ceiling(abschreibung);
                abschreibungMonat += basisFaellig;
            }

            return abschreibungMonat;
        }
    }
}
