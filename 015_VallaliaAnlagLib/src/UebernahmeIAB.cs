/*
 * Builds an IAB takeover entry from a row of text fields. Each text is parsed leniently by private
 * helpers. An empty, unparsable or zero value leaves the matching nullable property null, so
 * callers can tell a value that was set from one that was missing. GrundRGM and Wirtschaftsjahr
 * are not nullable and take whatever the parse gives, which is 0 on failure. Every property except
 * Wirtschaftsjahr can be overwritten after construction.
 */
using System;
using System.Linq;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class UebernahmeIAB
    {
        private string bezeichnung;
        private string funktion;
        private decimal? vorrausAhk;
        private int? fuerWj;
        private decimal? prozent;
        private decimal? abzugsbetrag;
        private DateTime? anschaffungsDatum;
        private int? wgNummer;
        private decimal? tatsaechlicheAhk;
        private decimal? investitionJahr1;
        private decimal? investitionJahr2;
        private decimal? investitionJahr3;
        private decimal? minderungsbetrag;
        private decimal? geminderteAHK ;
        private decimal? restVorRGM;
        private AfaIABGrundRGM grundRGM;
        private decimal? betragTeilweiseRGM;
        private int? jahrTeilweiseRGM;
        private decimal? betragVollRGM;
        private int? jahrVollRGM;
        private decimal? betragRGMNachBegZr;
        private int? ablaufBegZr;
        private int wirtschaftsjahr;
        


        /// <summary>
        /// The parameters are matched by position. For example, the text ahk fills VorrausAhk and
        /// restbetragVorRGM fills RestVorRGM.
        /// </summary>
        public UebernahmeIAB(string bezeichnung, string funktion, string ahk, string fuerWj, string prozent, 
            string abzugsbetrag, string anschaffungsdatum,
                string wgNummer, string tatsaechlicheAHK, string investitionErstesJahr, 
                string investitionZweitesJahr, string investitionDrittesJahr, string minderungsBetrag,
                string geminderteAHK, string restbetragVorRGM,
                string grundRGM, string betragTeilwRGM, string jahrTeilwRGM, string betragVollRGM,
                string jahrVollRGM, string betragRGMNachBeguenstZr, string ablaufBeguenstZr, string wirtschaftsjahr)
        {
            // These three scratch variables are reused for every field in turn.
            decimal decNum = new decimal();            
            Int32 intNum = 0;
            DateTime dtmDatum = DateTime.MinValue;

            this.bezeichnung = bezeichnung;
            this.funktion = funktion;
            // Zero and unparsable text both end as null here. For example, "12 €" gives 12 and "0"
            // leaves VorrausAhk null.
            decNum = GetDecimal(ahk);
            if (decNum != decimal.Zero)
            {
                this.vorrausAhk = decNum;
            }

            // The integer fields follow the same rule: 0 or unparsable text leaves the property
            // null.
            intNum = GetInt(fuerWj);
            if (intNum != 0)
            {
                this.fuerWj = intNum;
            }
            decNum = GetDecimal(prozent);
            if (decNum != decimal.Zero)
            {
                this.prozent = decNum;
            }
            decNum = GetDecimal(abzugsbetrag);
            if (decNum != decimal.Zero)
            {
                this.abzugsbetrag = decNum;
            }

            // DateTime.MinValue is the helper's "not parsed" result, so it maps to a null date.
            dtmDatum = GetDateTime(anschaffungsdatum);
            if (dtmDatum != DateTime.MinValue)
            {
                this.anschaffungsDatum = dtmDatum;
            }

            // Text outside the Int32 range fails to parse and leaves WgNummer null.
            intNum = GetInt(wgNummer);
            if (intNum != 0)
            {
                this.wgNummer = intNum;
            }


            decNum = GetDecimal(tatsaechlicheAHK);
            if (decNum != decimal.Zero)
            {
                this.tatsaechlicheAhk = decNum;
            }

            decNum = GetDecimal(investitionErstesJahr);
            if (decNum != decimal.Zero)
            {
                this.investitionJahr1 = decNum;
            }

            decNum = GetDecimal(investitionZweitesJahr);
            if (decNum != decimal.Zero)
            {
                this.investitionJahr2 = decNum;
            }

            decNum = GetDecimal(investitionDrittesJahr);
            if (decNum != decimal.Zero)
            {
                this.investitionJahr3 = decNum;
            }

            decNum = GetDecimal(minderungsBetrag);
            if (decNum != decimal.Zero)
            {
                this.minderungsbetrag = decNum;
            }
            decNum = GetDecimal(geminderteAHK);
            if (decNum != decimal.Zero)
            {
                this.geminderteAHK = decNum;
            }
            decNum = GetDecimal(restbetragVorRGM);
            if (decNum != decimal.Zero)
            {
                this.restVorRGM = decNum;
            }
            
            // Here the parsed number is cast without checking that the enum defines it. Empty or
            // unparsable text becomes the enum value 0.
            intNum = GetInt(grundRGM);
            this.grundRGM = (AfaIABGrundRGM)intNum;

            decNum = GetDecimal(betragTeilwRGM);
            if (decNum != decimal.Zero)
            {
                this.betragTeilweiseRGM = decNum;
            }               


            intNum = GetInt(jahrTeilwRGM);
            if (intNum != 0)
            {
                this.jahrTeilweiseRGM = intNum;
            }               

            decNum = GetDecimal(betragVollRGM);
            if (decNum != decimal.Zero)
            {
                this.betragVollRGM = decNum;
            }

            intNum = GetInt(jahrVollRGM);
            if (intNum != 0)
            {
                this.jahrVollRGM = intNum;
            }              

            decNum = GetDecimal(betragRGMNachBeguenstZr);
            if (decNum != decimal.Zero)
            {
                this.betragRGMNachBegZr = decNum;
            }
                                         
            intNum = GetInt(ablaufBeguenstZr);
            if (intNum != 0)
            {
                this.ablaufBegZr = intNum;
            }             

            // Wirtschaftsjahr has no null case and keeps 0 when the text cannot be parsed.
            this.wirtschaftsjahr = GetInt(wirtschaftsjahr);

        }

        /// <summary>
        /// Wandelt einen String in einen Integer um
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private Int32 GetInt(string s)
        {
            // TryParse leaves 0 on failure, so null, empty text and "12,5" all give 0. The current
            // culture is used because no provider is passed.
            Int32 result = 0;
            Int32.TryParse(s, out result);
            return result;
        }

        private decimal GetDecimal(string s)
        {
            decimal wert = new decimal();
            // Null is treated as empty, which then parses to 0.
            s = s ?? string.Empty;
            if (s.Contains("€"))
            {
                // Euro and percent signs are stripped before trimming. For example, " 19 % "
                // becomes "19", which parses to 19.
                s = s.Replace("€", "");
            }
            if (s.Contains("%"))
            {
                s = s.Replace("%", "");
            }
            s = s.Trim();
            // The current culture decides the decimal separator. A failed parse returns 0, which
            // the constructor treats as missing.
            decimal.TryParse(s, out wert);
            return wert;
        }

        private DateTime GetDateTime(string s)
        {
            DateTime dteResult = DateTime.MinValue;
            if (!String.IsNullOrEmpty(s))
            {
                
                // Only four exact layouts are accepted: six or eight digits without separators
                // (ddMMyy, ddMMyyyy), or the same with dots (dd.MM.yy, dd.MM.yyyy). The null
                // provider means the current culture is used, and any other form yields
                // DateTime.MinValue.
                DateTime.TryParseExact(s.ToString(), new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy", "dd.MM.yy" },
                    (IFormatProvider)null, System.Globalization.DateTimeStyles.None, out dteResult);
            }
            return dteResult;
        }



        #region Properties
        /// <summary>
        /// The setters store values directly without parsing, so a zero set here stays zero instead
        /// of becoming null.
        /// </summary>
        public string Bezeichnung
        {
            get { return bezeichnung; }
            set { bezeichnung = value; }
        }


        public string Funktion
        {
            get { return funktion; }
            set { funktion = value; }
        }


        public decimal? VorrausAhk
        {
            get { return vorrausAhk; }
            set { vorrausAhk = value; }
        }


        public int? FuerWj
        {
            get { return fuerWj; }
            set { fuerWj = value; }
        }


        public decimal? Prozent
        {
            get { return prozent; }
            set { prozent = value; }
        }

        public decimal? Abzugsbetrag
        {
            get { return abzugsbetrag; }
            set { abzugsbetrag = value; }
        }


        public DateTime? AnschaffungsDatum
        {
            get { return anschaffungsDatum; }
            set { anschaffungsDatum = value; }
        }


        public int? WgNummer
        {
            get { return wgNummer; }
            set { wgNummer = value; }
        }


        public decimal? TatsaechlicheAhk
        {
            get { return tatsaechlicheAhk; }
            set { tatsaechlicheAhk = value; }
        }

        public decimal? InvestitionJahr1
        {
            get { return investitionJahr1; }
            set { investitionJahr1 = value; }
        }


        public decimal? InvestitionJahr2
        {
            get { return investitionJahr2; }
            set { investitionJahr2 = value; }
        }


        public decimal? InvestitionJahr3
        {
            get { return investitionJahr3; }
            set { investitionJahr3 = value; }
        }

        public decimal? MinderungsBetrag
        {
            get { return minderungsbetrag; }
            set { minderungsbetrag = value; }
        }



        public decimal? GeminderteAHK
        {
            get { return geminderteAHK; }
            set { geminderteAHK = value; }
        }


        public decimal? RestVorRGM
        {
            get { return restVorRGM; }
            set { restVorRGM = value; }
        }


        public AfaIABGrundRGM GrundRGM
        {
            get { return grundRGM; }
            set { grundRGM = value; }
        }

        public decimal? BetragTeilweiseRGM
        {
            get { return betragTeilweiseRGM; }
            set { betragTeilweiseRGM = value; }
        }


        public int? JahrTeilweiseRGM
        {
            get { return jahrTeilweiseRGM; }
            set { jahrTeilweiseRGM = value; }
        }



        public decimal? BetragVollRGM
        {
            get { return betragVollRGM; }
            set { betragVollRGM = value; }
        }


        public int? JahrVollRGM
        {
            get { return jahrVollRGM; }
            set { jahrVollRGM = value; }
        }



        public decimal? BetragRGMNachBegZr
        {
            get { return betragRGMNachBegZr; }
            set { betragRGMNachBegZr = value; }
        }


        public int? AblaufBegZr
        {
            get { return ablaufBegZr; }
            set { ablaufBegZr = value; }
        }

        /// <summary>
        /// Wirtschaftsjahr has no setter, so only the constructor sets it.
        /// </summary>
        public int Wirtschaftsjahr
        {
            get
            {
                return wirtschaftsjahr;
            }
        }
        #endregion
    }
}
