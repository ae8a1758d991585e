// Aus den Aufrufern abgeleitet (EditBankverbindungControl, PersonenkontoForm, workflow3online DataModel):
// Prüfung und Berechnung der IBAN nach ISO 13616 (Prüfziffern modulo 97).
using System;
using System.Linq;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// Prüft IBANs und berechnet die IBAN eines deutschen Kontos aus Bankleitzahl und Kontonummer.
    /// </summary>
    public static class IBANValidator
    {
        /// <summary>
        /// Ob die IBAN gültig aufgebaut ist und ihre Prüfziffern stimmen.
        /// </summary>
        public static bool CheckIban(string iban)
        {
            return iban.IsIban();
        }

        /// <summary>
        /// Berechnet die IBAN aus Bankleitzahl und Kontonummer nach der Standardregel (Länderkennzeichen, Prüfziffern,
        /// Bankleitzahl mit 8 Stellen, Kontonummer mit 10 Stellen).
        /// </summary>
        /// <param name="bankleitzahl">Die Bankleitzahl (8 Ziffern).</param>
        /// <param name="ibanRegel">Die IBAN-Regel der Bank (6 Stellen: Regel und Version); leer oder 0000xx ist die Standardregel.</param>
        /// <param name="kontonummer">Die Kontonummer (bis 10 Ziffern).</param>
        /// <param name="land">Das Länderkennzeichen; leer gilt als DE.</param>
        /// <exception cref="NotSupportedException">Eine andere Regel als die Standardregel oder ein anderes Land als DE.</exception>
        public static string CalculateIBAN(string bankleitzahl, string ibanRegel, string kontonummer, string land)
        {
            string laenderKz = string.IsNullOrWhiteSpace(land) ? "DE" : land.Trim().ToUpperInvariant();
            if (laenderKz != "DE")
                throw new NotSupportedException("Die IBAN kann nur für deutsche Konten berechnet werden, nicht für " + laenderKz + ".");
            string regel = (ibanRegel ?? string.Empty).Trim();
            if (regel.Length > 0 && !regel.StartsWith("0000", StringComparison.Ordinal))
                throw new NotSupportedException("Die IBAN-Regel " + regel + " ist nicht hinterlegt.");
            string blz = (bankleitzahl ?? string.Empty).Trim();
            string konto = (kontonummer ?? string.Empty).Trim();
            if (blz.Length != 8 || !blz.All(char.IsDigit))
                throw new ArgumentException("Die Bankleitzahl muss 8 Ziffern haben.", nameof(bankleitzahl));
            if (konto.Length == 0 || konto.Length > 10 || !konto.All(char.IsDigit))
                throw new ArgumentException("Die Kontonummer muss 1 bis 10 Ziffern haben.", nameof(kontonummer));

            string bban = blz + konto.PadLeft(10, '0');
            // Prüfziffern: BBAN + Länderkennzeichen als Zahlen (A = 10 ... Z = 35) + "00", 98 minus Rest modulo 97.
            string zahl = bban + string.Concat(laenderKz.Select(c => (c - 'A' + 10).ToString())) + "00";
            int rest = 0;
            foreach (char c in zahl)
                rest = (rest * 10 + (c - '0')) % 97;
            int pruefziffern = 98 - rest;
            return laenderKz + pruefziffern.ToString("00") + bban;
        }
    }
}
