using System;
using System.Linq;

namespace Vallalia.Validators
{
    /// <summary>
    /// Checks tax numbers and converts them between the state's format (e.g. 123/456/78901) and the nationwide 13-digit
    /// Elster format (tax office number, 0, district and distinguishing number with check digit).
    /// </summary>
    /// <remarks>Written from EditSteuerpflichtControl; the check digit is not verified.</remarks>
    public static class SteuernummerValidator
    {
        /// <summary>Whether the input means a tax number being applied for rather than a number.</summary>
        // guess: the accepted words
        public static bool IsNewSteuernummer(string steuernummer)
        {
            string text = (steuernummer ?? string.Empty).Trim();
            return text.Equals("neu", StringComparison.OrdinalIgnoreCase)
                || text.Equals("beantragt", StringComparison.OrdinalIgnoreCase)
                || text.Equals("Neubeantragung", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The tax number in Elster format: a 13-digit input must start with the tax office number, one in the state's format
        /// with the state's prefix digits and the office number. Otherwise false with the reason in <paramref name="fehler"/>.
        /// </summary>
        public static bool GetElsterSteuernummer(int finanzamtNummer, string steuernummer, out string elsterSteuernummer, out string fehler)
        {
            elsterSteuernummer = null;
            fehler = null;
            string fa = finanzamtNummer.ToString("0000");
            string ziffern = new string((steuernummer ?? string.Empty).Where(char.IsDigit).ToArray());
            if (ziffern.Length == 13)
            {
                if (!ziffern.StartsWith(fa + "0", StringComparison.Ordinal))
                {
                    fehler = "Die Steuernummer gehört nicht zum Finanzamt " + fa + ".";
                    return false;
                }
                elsterSteuernummer = ziffern;
                return true;
            }
            if (ziffern.Length != 10 && ziffern.Length != 11)
            {
                fehler = "Die Steuernummer muss 10, 11 oder 13 Ziffern haben.";
                return false;
            }
            string kopf = ziffern.Substring(0, ziffern.Length - 8);
            if (kopf != LandesKopf(fa))
            {
                fehler = "Die Steuernummer passt nicht zum Finanzamt " + fa + ".";
                return false;
            }
            elsterSteuernummer = fa + "0" + ziffern.Substring(ziffern.Length - 8);
            return true;
        }

        /// <summary>The 13-digit Elster tax number in its state's format (unknown state: unchanged).</summary>
        public static string FormatSteuerNummer(string elsterSteuernummer)
        {
            if (elsterSteuernummer == null || elsterSteuernummer.Length != 13 || !elsterSteuernummer.All(char.IsDigit))
                return elsterSteuernummer;
            string kopf = LandesKopf(elsterSteuernummer.Substring(0, 4));
            if (kopf == null)
                return elsterSteuernummer;
            string rest = elsterSteuernummer.Substring(5);
            // North Rhine-Westphalia splits district and distinguishing number 4/4, the other states 3/5.
            int bezirk = elsterSteuernummer[0] == '5' ? 4 : 3;
            return kopf + "/" + rest.Substring(0, bezirk) + "/" + rest.Substring(bezirk);
        }

        /// <summary>
        /// What precedes district and distinguishing number in the state's format: the state's prefix digit and the office
        /// (null for an office number of no state).
        /// </summary>
        private static string LandesKopf(string fa)
        {
            if (fa[0] == '9' || fa[0] == '5')
                return fa.Substring(1); // Bayern, Nordrhein-Westfalen
            switch (fa.Substring(0, 2))
            {
                case "11": // Berlin
                case "21": // Schleswig-Holstein
                case "22": // Hamburg
                case "23": // Niedersachsen
                case "24": // Bremen
                case "27": // Rheinland-Pfalz
                case "28": // Baden-Württemberg
                    return fa.Substring(2);
                case "10": // Saarland
                case "26": // Hessen
                case "30": // Brandenburg
                case "40": // Mecklenburg-Vorpommern
                    return "0" + fa.Substring(2);
                case "31": // Sachsen-Anhalt
                case "41": // Thüringen
                    return "1" + fa.Substring(2);
                case "32": // Sachsen
                    return "2" + fa.Substring(2);
                default:
                    return null;
            }
        }
    }
}
