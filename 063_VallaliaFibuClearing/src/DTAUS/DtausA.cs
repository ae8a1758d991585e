/*
 * Holds the DTAUS A header record: the kind character, ordering bank code, name, account and
 * execution date. GetString lays these out in 128 fixed-width characters, SetString reads the same
 * positions back, and GetAsciiString gives a semicolon-separated line. Dtaus keeps one instance
 * per data set and puts its string first in the joined output.
 */
using System;
using System.Text;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    class DtausA
    {
        private char kz;
        private long blz;
        private string name;
        private long kto;
        private DateTime ausfDatum;

        /// <summary>
        /// Goes through the setters, so the name passes through Util.DtausString just like a name
        /// read by SetString.
        /// </summary>
        internal DtausA(char kennz, long banklz, string agname, long konto, DateTime ausfuehrDatum)
        {
            SetAusfuehrungsDatum(ausfuehrDatum);
            SetBlz(banklz);
            SetKto(konto);
            SetKz(kennz);
            SetName(agname);
        }

        internal DtausA()
        {

        }
        #region Methoden
        internal char GetKz()
        {
            return kz;
        }
        internal void SetKz(char kz)
        {
            this.kz = kz;
        }
        internal long GetBlz()
        {
            return blz;
        }
        internal void SetBlz(long blz)
        {
            this.blz = blz;
        }
        internal string GetName()
        {
            return name;
        }
        /// <summary>
        /// The stored name is whatever Util.DtausString returns, and GetString appends it
        /// unchanged, so the record is 128 characters long only when that result has 27 characters.
        /// </summary>
        internal void SetName(string name)
        {
            this.name = Util.DtausString(name);
        }
        internal long GetKto()
        {
            return kto;
        }
        internal void SetKto(long kto)
        {
            this.kto = kto;
        }
        internal void SetAusfuehrungsDatum(DateTime datum)
        {
            this.ausfDatum = datum;
        }
        internal DateTime GetAusfuehrungsDatum()
        {
            return this.ausfDatum;
        }
        internal string GetString()
        {
            StringBuilder sb = new StringBuilder(128);

            sb.Append("0128");                   // +4
            sb.Append("A");                      // +1 --> 5
            sb.Append(this.kz);                  // +1 --> 6
            sb.Append("K");                      //+1  --> 7
            sb.Append(this.blz.ToString(Util.BlzForm));   //+8  --> 15
            sb.Append("00000000");               //+8  --> 23
            sb.Append(this.name);                //+27 --> 50

            // The six-digit date written here is the current date at the time the string is built,
            // not ausfDatum; ausfDatum goes into the eight-digit field further on.
            DateTime ausfuehrungsDatum = DateTime.Now;
            string frmt = "ddMMyy";

            sb.Append(ausfuehrungsDatum.ToString(frmt, System.Globalization.DateTimeFormatInfo.CurrentInfo));                   //+6  --> 56
            sb.Append("    ");                   //+4  --> 60
            sb.Append(this.kto.ToString(Util.KtoForm));    //+10 --> 70

            sb.Append("0000000000");              //+10 --> 80
            sb.Append("               ");         //+15 --> 95

            frmt = "ddMMyyyy";
            sb.Append(this.ausfDatum.ToString(frmt, System.Globalization.DateTimeFormatInfo.CurrentInfo));              //+8  --> 103
            sb.Append("                        ");     //+24 --> 127
            sb.Append("1");                             //+1  --> 128
            return sb.ToString();
        }

        /// <summary>
        /// Parses a header only when it is exactly 128 characters long; any other input leaves all
        /// fields unchanged. The bank code and account widths come from the lengths of Util.BlzForm
        /// and Util.KtoForm, and non-digits in those fields throw FormatException.
        /// </summary>
        internal void SetString(string dtausA)
        {
            string tmpString = dtausA;
            if (tmpString.Length == 128)
            {
                // Skipping five characters drops the length field and the 'A'; the skip of two
                // after reading the kind drops the kind and the 'K'.
                tmpString = tmpString.Substring(5);
                this.SetKz(tmpString[0]);
                tmpString = tmpString.Substring(2);
                this.blz = long.Parse(tmpString.Substring(0, Util.BlzForm.Length));
                tmpString = tmpString.Substring(Util.BlzForm.Length);
                tmpString = tmpString.Substring("00000000".Length);
                this.SetName(tmpString.Substring(0, 27));
                tmpString = tmpString.Substring(27);
                // A non-blank six-digit date, read as day, month and two-digit year, is stored as
                // the execution date; year digits 61 to 99 map to the 1900s and 00 to 60 to the
                // 2000s, so 61 gives 1961 and 60 gives 2060.
                if (!tmpString.Substring(0, 6).Equals("      "))
                {
                    int iYear = int.Parse(tmpString.Substring(4, 2));
                    if (iYear > 60)
                    {
                        iYear += 1900;
                    }
                    else
                    {
                        iYear += 2000;
                    }
                    this.SetAusfuehrungsDatum(new DateTime(iYear, int.Parse(tmpString.Substring(2, 2)), int.Parse(tmpString.Substring(0, 2))));
                }
                tmpString = tmpString.Substring(6);
                tmpString = tmpString.Substring("    ".Length);
                this.SetKto(long.Parse(tmpString.Substring(0, Util.KtoForm.Length)));
                tmpString = tmpString.Substring(Util.KtoForm.Length);
                tmpString = tmpString.Substring("0000000000".Length);
                tmpString = tmpString.Substring("               ".Length);
                // A non-blank eight-digit date overrides the six-digit one, so for a header built
                // by GetString the execution date comes from this field.
                if (!tmpString.Substring(0, 8).Equals("        "))
                {
                    this.SetAusfuehrungsDatum(new DateTime(int.Parse(tmpString.Substring(4, 4)), int.Parse(tmpString.Substring(2, 2)), int.Parse(tmpString.Substring(0, 2))));
                }
                tmpString = tmpString.Substring(8);
                tmpString = tmpString.Substring("                        ".Length);
            }
        }

        /// <summary>
        /// The date uses DateTime.ToString without a format, so its text follows the current
        /// culture.
        /// </summary>
        internal string GetAsciiString()
        {
            string ret = string.Empty + this.ausfDatum.ToString() + ";";
            ret += this.blz.ToString() + ";";
            ret += this.kto.ToString() + ";";
            ret += this.kz.ToString() + ";";
            ret += this.name;
            return ret;
        }
        #endregion

    }
}
