/*
 * Classifies Kontenfunktionen values into groups through switch statements: statistics accounts,
 * opening-value accounts, money accounts, special-report accounts and ZM accounts, and maps each
 * special-report function to an OSS turnover kind. Each predicate returns true only for the
 * members it lists and false for any other value. The special-report predicate and the
 * turnover-kind mapping cover the same five functions.
 */
namespace Vallalia.Rechnungswesen
{
    public static class KontenfunktionenExtensions
    {
        /// <summary>
        /// True for the plain Statistikkonto and the 18 related functions listed (IAB, LeistungsAfa
        /// and IabBildungAhk functions with their G and Fj2 to Fj5 variants).
        /// </summary>
        public static bool IsStatistikKonto(this Kontenfunktionen funktion)
        {
            switch (funktion)
            {
                case Kontenfunktionen.Statistikkonto:
                case Kontenfunktionen.HinzurechnungIABSoll:
                case Kontenfunktionen.HinzurechnungIABHaben:
                case Kontenfunktionen.RueckgaengigmachungIABKonto:
                case Kontenfunktionen.RueckgaengigmachungIABGKonto:
                case Kontenfunktionen.IABKonto:
                case Kontenfunktionen.IABGKonto:
                case Kontenfunktionen.LeistungsAfaGKonto:
                case Kontenfunktionen.LeistungsAfaKonto:
                case Kontenfunktionen.IabBildungAhkKonto:
                case Kontenfunktionen.IabBildungAhkGKonto:
                case Kontenfunktionen.HinzurechnungIABHabenJFj2:
                case Kontenfunktionen.HinzurechnungIABHabenJFj3:
                case Kontenfunktionen.RueckgaengigmachungIABKontoFj2:
                case Kontenfunktionen.RueckgaengigmachungIABKontoFj3:
                case Kontenfunktionen.HinzurechnungIABHabenJFj4:
                case Kontenfunktionen.RueckgaengigmachungIABKontoFj4:
                case Kontenfunktionen.HinzurechnungIABHabenJFj5:
                case Kontenfunktionen.RueckgaengigmachungIABKontoFj5:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the three opening-value functions for creditors, debtors and general ledger
        /// accounts return true.
        /// </summary>
        public static bool IsEbVortragKonto(this Kontenfunktionen funktion)
        {
            switch (funktion)
            {
                case Kontenfunktionen.Kreditoren_EBWert:
                case Kontenfunktionen.Debitoren_EBWert:
                case Kontenfunktionen.Sachkonten_EBWert:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Interimskonto counts as a money account here alongside Kasse and Bank.
        /// </summary>
        public static bool IsGeldkonto(this Kontenfunktionen funktion)
        {
            switch (funktion)
            {
                case Kontenfunktionen.Kasse:
                case Kontenfunktionen.Bank:
                case Kontenfunktionen.Interimskonto:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts exactly the five functions that GetAssociatedSondermeldungOSSUmsatzArt maps to a
        /// value other than Unknown.
        /// </summary>
        public static bool IsSondermeldungKonto(this Kontenfunktionen funktion)
        {
            switch (funktion)
            {
                case Kontenfunktionen.Sondermeldung:
                case Kontenfunktionen.SondermeldungDienstleistungen:
                case Kontenfunktionen.SondermeldungIgFernverkaeufe:
                case Kontenfunktionen.SondermeldungDienstleistungenFesteNiederlassungen:
                case Kontenfunktionen.SondermeldungIgFernverkaeufeAandereMitgliedstaaten:
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// Internal, so callable only within this assembly; true for the three EG revenue
        /// functions.
        /// </summary>
        internal static bool IsZMKonto(this Kontenfunktionen funktion)
        {
            switch (funktion)
            {
                case Kontenfunktionen.EG_Erloese_steuerfrei:
                case Kontenfunktionen.EG_Erloese_EU9:
                case Kontenfunktionen.EG_Erloese_EU10:
                    return true;
                default:
                    return false;

            }

        }

        /// <summary>
        /// Sondermeldung and SondermeldungDienstleistungen both map to Dienstleistungen; each other
        /// special-report function has its own kind, and any other function yields Unknown, so
        /// whenever IsSondermeldungKonto is true the result is a known kind.
        /// </summary>
        public static SondermeldungOSSUmsatzArten GetAssociatedSondermeldungOSSUmsatzArt(this Kontenfunktionen funktion)
        {
            switch (funktion)
            {
                case Kontenfunktionen.Sondermeldung:
                case Kontenfunktionen.SondermeldungDienstleistungen:
                    return SondermeldungOSSUmsatzArten.Dienstleistungen;
                case Kontenfunktionen.SondermeldungIgFernverkaeufe:
                    return SondermeldungOSSUmsatzArten.IglFernverkaeufeVomInlandAus;
                case Kontenfunktionen.SondermeldungDienstleistungenFesteNiederlassungen:
                    return SondermeldungOSSUmsatzArten.DienstleistungenFesteNiederlassungen;
                case Kontenfunktionen.SondermeldungIgFernverkaeufeAandereMitgliedstaaten:
                    return SondermeldungOSSUmsatzArten.IglFernverkaeufeAusAnderenMitgliedsstaaten;
                default:
                    return SondermeldungOSSUmsatzArten.Unknown;
            }

        }
    }
}
