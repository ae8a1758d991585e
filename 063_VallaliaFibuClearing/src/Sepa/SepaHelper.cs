using System;
using System.Collections.Generic;
using Vallalia.Common;
using Vallalia.Common.Sepa;
using Vallalia.Stamm;
using System.Text.RegularExpressions;

namespace Vallalia.Fibu.Clearing.Sepa
{
    public class SepaHelper
    {
        /// <summary>
        /// aktuelle Version der unterstützten PAIN-Dateien für Überweisungen (OHNE Auftraggeber-Blöcke!)
        /// </summary>
        public static string CurrentPainVersionUeber = "pain.001.001.03";
        /// <summary>
        /// aktuelle Version der unterstützten PAIN-Dateien für Lastschriften (OHNE Auftraggeber-Blöcke!)
        /// </summary>
        public static string CurrentPainVersionLasts = "pain.008.001.02";

        public static int MaxVZLength = 140;

        internal static string GetMsgId()
        {
            // Format "yyyyMMddHmmss" has a single H, so hours before 10 give one digit and the
            // result is 13 or 14 characters long. Two calls within the same second return the same
            // id.
            return (DateTime.Now.ToString("yyyyMMddHmmss"));
        }

        /// <summary>
        /// gibt gültigen SEPA-"Unter"zeichensatz zurück
        /// Feste Länge im Text: [A-Za-z0-9]{x,35}
        /// erlaubter Zeichenvorrat: + ? / - : () . , ' ,Leerzeichen
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fallCode">1=Überweisungen,2=Lastschriften</param>
        /// <returns></returns>
        public static String GetValidTextForRestricted(string text, uint fallCode)
        {
            string allowedChars = string.Empty;
            string regexString = string.Empty;
            switch (fallCode)
            {
                case 1:
                    // Case 1 allows space inside the character class; case 2 does not, so mandate
                    // texts come out without blanks. The '|' inside the brackets is a literal
                    // character, not alternation, so it is allowed as well.
                    allowedChars = "([A-Za-z0-9]|[\\+|\\?|/|\\-|:|\\(|\\)|\\.|,|'| ]){1,35}";
                    break;
                case 2:
                    allowedChars = "([A-Za-z0-9]|[\\+|\\?|/|\\-|:|\\(|\\)|\\.|,|']){1,35}";
                    break;
                default:
                    throw new ArgumentException("Dieser Fallcode wird nicht unterstützt!", fallCode.ToString());
            }
            // Umlauts and accents are transliterated and unknown non-word characters dropped
            // first; the regex pass below then keeps only characters in the allowed set.
            string gutString = GetValidText(text, allowedChars);
            Regex regex = new Regex(allowedChars);
            string returnString = string.Empty;

            // Each match is at most 35 characters, but all matches are concatenated, so the result
            // is not limited to 35 characters. Example: a 50-character name with no disallowed
            // characters returns all 50.
            foreach (Match match in regex.Matches(gutString))
            {
                returnString += match.Value;
            }

            return (returnString);
        }

        /// <summary>
        /// IST HIERMIT OBSOLETE; EVENTUELL WIEDER ENTFERNEN
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fuerLastschrift"></param>
        /// <param name="fallCode"></param>
        /// <returns></returns>
        [Obsolete("wird entfernt, bitte Überladung OHNE fuerLastschrift verwenden!", true)]
        public static string GetValidTextForRestricted(string text, bool fuerLastschrift, uint fallCode)
        {
            string allowedChars = string.Empty;
            return (GetValidTextForRestricted(text, fallCode));
        }

        private static string GetValidText(string text, string fallRegExp)
        {
            string tempText = text;

            // Umlauts become two letters, so the text can grow. Example: "Müller" (6) becomes
            // "Mueller" (7).
            if (tempText.Contains("Ä")) { tempText = tempText.Replace("Ä", "Ae"); }
            if (tempText.Contains("Ö")) { tempText = tempText.Replace("Ö", "Oe"); }
            if (tempText.Contains("Ü")) { tempText = tempText.Replace("Ü", "Ue"); }
            if (tempText.Contains("ä")) { tempText = tempText.Replace("ä", "ae"); }
            if (tempText.Contains("ö")) { tempText = tempText.Replace("ö", "oe"); }
            if (tempText.Contains("ü")) { tempText = tempText.Replace("ü", "ue"); }
            if (tempText.Contains("ß")) { tempText = tempText.Replace("ß", "ss"); }
                        
            //Akzente auf Buchstaben behandeln
            if (tempText.Contains("á")) { tempText = tempText.Replace("á", "a"); }
            if (tempText.Contains("é")) { tempText = tempText.Replace("é", "e"); }
            if (tempText.Contains("í")) { tempText = tempText.Replace("í", "i"); }
            if (tempText.Contains("ó")) { tempText = tempText.Replace("ó", "o"); }
            if (tempText.Contains("ú")) { tempText = tempText.Replace("ú", "u"); }
            if (tempText.Contains("à")) { tempText = tempText.Replace("à", "a"); }
            if (tempText.Contains("è")) { tempText = tempText.Replace("è", "e"); }
            if (tempText.Contains("ì")) { tempText = tempText.Replace("ì", "i"); }
            if (tempText.Contains("ò")) { tempText = tempText.Replace("ò", "o"); }
            if (tempText.Contains("ù")) { tempText = tempText.Replace("ù", "u"); }
                        
            // \W also matches non-ASCII letters that were not mapped above (e.g. "ç"), and
            // SepaEvaluator removes them. Underscore is a word character and survives this step.
            tempText = Regex.Replace(tempText, @"\W", new MatchEvaluator(SepaEvaluator));

            return (tempText);
        }
        /// <summary>
        /// Hilfsfunktion, wird von GetValidText() verwendet
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        public static string SepaEvaluator(Match match)
        {
            string retvalString = string.Empty;
            switch (match.Value)
            {
                case " ":
                    retvalString = match.Value;
                    break;
                case "+":
                    retvalString = match.Value;
                    break;
                case "-":
                    retvalString = match.Value;
                    break;
                case ".":
                    retvalString = match.Value;
                    break;
                case ",":
                    retvalString = match.Value;
                    break;
                case "!":
                    retvalString = match.Value;
                    break;
                case "?":
                    retvalString = match.Value;
                    break;
                case ")":
                    retvalString = match.Value;
                    break;
                case "(":
                    retvalString = match.Value;
                    break;
                case "/":
                    retvalString = match.Value;
                    break;
                case "|":
                    retvalString = match.Value;
                    break;
                case "'":
                    retvalString = match.Value;
                    break;
                case ":":
                    retvalString = match.Value;
                    break;
                default:
                    retvalString = string.Empty;
                    break;
            }
            return (retvalString);
        }

        /// <summary>
        /// Hier wird unterschieden, ob es
        /// ein erstmaliges (FRST),
        /// ein Folge (RCUR),
        /// ein einmaliges (OOFF) oder
        /// ein allerletztes (FNAL) oder
        /// einzige (SGLE) Mal ist!
        ///
        /// FRST (First), RCUR (Recurrent Collection), OOFF (One-Off Collection), FNAL (Final Collection)
        ///
        /// also:
        /// Erst-, Folge-, Letzt- und Firmenlastschrift =&gt; 1 Werktag im VORAUS
        /// sonst =&gt; heute
        /// </summary>
        /// <param name="currSequenz"></param>
        /// <returns></returns>
        public static DateTime GetFruehesterEinzug(SepaSequenceTypes currSequenz)
        {
            // Includes the current time of day, so the result keeps that time component and is not
            // midnight.
            DateTime datumEinzug = DateTime.Now;
            int addDays = 0;
            switch (currSequenz)
            {
                // Every listed sequence type adds one working day; NOTSET and unknown
                // types keep addDays at 0.
                case SepaSequenceTypes.RCUR:
                case SepaSequenceTypes.OOFF:
                    addDays = 1;
                    break;
                case SepaSequenceTypes.FRST:
                case SepaSequenceTypes.FNAL:
                    addDays = 1;
                    break;
                default:
                    break;
            }
            //hier muss jetzt noch Samstag/Sonntag und die Feiertage berücksichtigt werden
            datumEinzug = AddWeekDays(datumEinzug, addDays);
            // Needed for addDays = 0, where AddWeekDays does not check the start date. Only
            // holidays are skipped here, not weekends, so a Saturday stays a Saturday.
            while (IstFeiertag(datumEinzug))
            {
                datumEinzug = datumEinzug.AddDays(1);
            }

            return (datumEinzug);
        }

        /// <summary>
        /// Geht Tage im Voraus nur unter Berücksichtigung der Feiertage und der Wochenenden
        /// </summary>
        /// <param name="datum"></param>
        /// <param name="addDays"></param>
        /// <returns></returns>
        public static DateTime AddWeekDays(DateTime datum, int addDays)
        {
            for (int addDay = 0; addDay < addDays; addDay++)
            {
                datum = datum.AddDays(1);
                if (datum.DayOfWeek == DayOfWeek.Saturday || datum.DayOfWeek == DayOfWeek.Sunday || IstFeiertag(datum))
                {
                    // Decrementing the counter repeats this step, so a non-working day does not
                    // use up one of the days to add.
                    addDay--;
                }
            }
            return (datum);
        }

        /// <summary>
        /// hier prüfungen, ob übergebenes Datum ein feiertag ist
        /// </summary>
        /// <param name="datum">zu prüfendes Datum</param>
        /// <returns>true, wenn Feiertag, false, wenn kein Feiertag</returns>
        public static bool IstFeiertag(DateTime datum)
        {
            // Must run first, because the lookup below indexes feiertageDict[datum.Year] directly.
            CheckFeiertageDict(datum);
            
            foreach (Feiertag currFT in feiertageDict[datum.Year].AlleFeiertage)
            {
                if (currFT.EinheitlicherFeiertag)
                {
                    if (currFT.Datum.Day == datum.Day)
                    {
                        if (currFT.Datum.Month == datum.Month)
                        {
                            return (true);
                        }
                    }
                }
            }
            return (false);
        }

        /// <summary>
        /// True as soon as GetSammlers yields a first element; the loop never gets to a second one.
        /// </summary>
        internal static bool HatSammler(SepaUeberweisung ueberw)
        {
            foreach (SepaUeberweisungSammler currS in ueberw.GetSammlers())
            {
                return (true);
            }
            return (false);
        }

        internal static bool HatSammler(SepaLastschrift lasts)
        {
            foreach (SepaLastschriftSammler currS in lasts.GetSammlers())
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// NOTSET and unlisted values map to NotDefined.
        /// </summary>
        internal static SepaPaymentSequenceType GetSepaPaymentSequenceType(SepaSequenceTypes seqType)
        {
            switch (seqType)
            {
                case SepaSequenceTypes.NOTSET:
                    break;
                case SepaSequenceTypes.FRST:
                    return (SepaPaymentSequenceType.FirstTime);
                case SepaSequenceTypes.RCUR:
                    return (SepaPaymentSequenceType.Recurring);
                case SepaSequenceTypes.OOFF:
                    return (SepaPaymentSequenceType.OnlyOnce);
                case SepaSequenceTypes.FNAL:
                    return (SepaPaymentSequenceType.Final);
                default:
                    break;
            }
            return (SepaPaymentSequenceType.NotDefined);
        }

        /// <summary>
        /// Per-year cache, built on first use. The shared static Dictionary has no locking.
        /// </summary>
        static Dictionary<int, Feiertage> feiertageDict = new Dictionary<int, Feiertage>();

        private static void CheckFeiertageDict(DateTime datum)
        {
            if (!feiertageDict.ContainsKey(datum.Year))
            {
                // The entry is added before the check, so a year with no holidays stays cached.
                // Its exception is thrown only on that first lookup; later lookups for that year
                // return false.
                feiertageDict.Add(datum.Year, new Feiertage(datum.Year));
                if (feiertageDict[datum.Year].AlleFeiertage == null || feiertageDict[datum.Year].AlleFeiertage.Count == 0)
                {
                    throw (new ApplicationException(string.Format("Keine Feiertage für {0} vorhanden!", datum.Year)));
                }
            }
        }

        /// <summary>
        /// prüfung, ob Datum als ungültiges datum
        /// gewertet wird
        /// </summary>
        /// <param name="datum">zu prüfendes datum</param>
        /// <returns>true, wenn Datum gemäß Def. ungültig ist!</returns>
        public static bool DatumUngueltig(DateTime datum)
        {
            // Treats default(DateTime), DateTime.MaxValue and any date before 1900-01-01 as
            // invalid.
            if (datum.Equals(default(DateTime)) || datum.Equals(DateTime.MaxValue) || datum < new DateTime(1900, 1, 1))
            {
                return (true);
            }
            else
            {
                return (false);
            }

        }

        internal static uint GetNumOfTxs(SepaLastschriftSammler lastSchrSammler)
        {
            uint numOfTxs = 0;
            foreach (SepaLastschriftTransaktion currPay in lastSchrSammler.GetPayments())
            {
                numOfTxs++;
            }
            return (numOfTxs);
        }

        internal static decimal GetCtrlSum(SepaLastschriftSammler lastSchrSammler)
        {
            decimal ctrlSum = 0;
            foreach (SepaLastschriftTransaktion currPay in lastSchrSammler.GetPayments())
            {
                ctrlSum += currPay.InstructedAmount;
            }
            return (ctrlSum);
        }

        internal static uint GetNumOfTxs(SepaUeberweisungSammler ueberwSammler)
        {
            uint numOfTxs = 0;
            foreach (SepaUeberweisungTransaktion currPay in ueberwSammler.GetPayments())
            {
                numOfTxs++;
            }
            return (numOfTxs);
        }

        internal static decimal GetCtrlSum(SepaUeberweisungSammler ueberwSammler)
        {
            decimal ctrlSum = 0;
            foreach (SepaUeberweisungTransaktion currPay in ueberwSammler.GetPayments())
            {
                ctrlSum += currPay.InstructedAmount;
            }
            return (ctrlSum);
        }

        /// <summary>
        /// Returns the explicit InitiatingPartyName if present, else the first non-empty
        /// CreditorName; empty string if there is neither.
        /// </summary>
        internal static string GetInitName(SepaLastschrift lastschrift)
        {
            if (!string.IsNullOrEmpty(lastschrift.InitiatingPartyName))
            {
                //Ist in der Lastschrift schon Name vorhanden?
                return (lastschrift.InitiatingPartyName);
            }
            else
            {
                //ansonsten nimm den ersten angetroffenen Sammlernamen
                foreach (SepaLastschriftSammler currSam in lastschrift.GetSammlers())
                {
                    if (!string.IsNullOrEmpty(currSam.CreditorName))
                    {
                        return (currSam.CreditorName);
                    }
                }
            }

            return (string.Empty);
        }

        /// <summary>
        /// For transfers the fallback is the DebtorName of the first collector that has one.
        /// </summary>
        internal static string GetInitName(SepaUeberweisung ueberweisung)
        {
            if (!string.IsNullOrEmpty(ueberweisung.InitiatingPartyName))
            {
                //Ist in der Ueberweisung schon ein Name vorhanden?
                return (ueberweisung.InitiatingPartyName);
            }
            else
            {
                //ansonsten nimm den ersten Sammlernamen
                foreach (SepaUeberweisungSammler currSam in ueberweisung.GetSammlers())
                {
                    if (!string.IsNullOrEmpty(currSam.DebtorName))
                    {
                        return (currSam.DebtorName);
                    }
                }
            }

            return (string.Empty);
        }

    }
}
