/*
 * Keeps the DTAUS E trailer totals: the number of C records, the sums of destination accounts and
 * bank codes, and the amount sum. Dtaus calls Add once per stored payment, GetString writes the
 * 128-character trailer, and SetString reads the totals back from a stored file.
 */
using System.Text;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    class DtausE
    {
        private int ds;
        private long kto;
        private long blz;
        private long sum;

        #region Methoden
        internal DtausE()
        {

        }

        internal string GetString()
        {
            StringBuilder sb = new StringBuilder(128);
            sb.Append("0128"); //4
            sb.Append("E");  //1 --> 5
            sb.Append("     ");  //5 --> 10
            string strFormat = "0000000";
            sb.Append(this.ds.ToString(strFormat)); //7 --> 17
            sb.Append("0000000000000"); //13 --> 30
            strFormat = "00000000000000000";
            sb.Append(this.kto.ToString(strFormat)); //17 --> 47
            sb.Append(this.blz.ToString(strFormat)); //17 --> 64
            strFormat = "0000000000000";
            // The 13-digit amount sum brings the record to 77 characters and 51 spaces fill it to
            // 128; a sum with more digits is written in full and lengthens the record.
            sb.Append(this.sum.ToString(strFormat));

            for (int fill = 0; fill < 51; fill++)
            {
                sb.Append(" ");
            }
            return sb.ToString();
        }

        internal int GetDSCount()
        {
            return this.ds;
        }

        internal long GetSumme()
        {
            return this.sum;
        }

        internal long GetBLZSumme()
        {
            return this.blz;
        }

        internal long GetKontoSumme()
        {
            return this.kto;
        }

        /// <summary>
        /// The parameters are account, bank code and amount in that order; adding 100, 200, 500 and
        /// then 50, 300, 250 leaves count 2, account sum 150, bank code sum 500 and amount sum 750.
        /// </summary>
        internal void Add(long k, long b, long s)
        {
            ds++;
            kto += k;
            blz += b;
            sum += s;
        }

        /// <summary>
        /// Reads the same positions as GetString, and only for exactly 128 characters; other input
        /// keeps the current totals, and the trailing spaces carry no data.
        /// </summary>
        internal void SetString(string dtausE)
        {
            string tmpString = dtausE;
            if (tmpString.Length == 128)
            {
                tmpString = tmpString.Substring(5);
                tmpString = tmpString.Substring("     ".Length);
                this.ds = int.Parse(tmpString.Substring(0, "0000000".Length));
                tmpString = tmpString.Substring("0000000".Length);
                tmpString = tmpString.Substring("0000000000000".Length);
                this.kto = long.Parse(tmpString.Substring(0, "00000000000000000".Length));
                tmpString = tmpString.Substring("00000000000000000".Length);
                this.blz = long.Parse(tmpString.Substring(0, "00000000000000000".Length));
                tmpString = tmpString.Substring("00000000000000000".Length);
                this.sum = long.Parse(tmpString.Substring(0, "0000000000000".Length));
                tmpString = tmpString.Substring("0000000000000".Length);
                if (tmpString.Length == 51)
                {
                    for (int fill = 0; fill < 51; fill++)
                    {
                        tmpString = tmpString.Substring(1);
                    }
                }
            }
        }

        /// <summary>
        /// The order differs from the record: bank code sum, count, account sum, amount sum.
        /// </summary>
        internal string GetAsciiString()
        {
            string ret = string.Empty + this.blz.ToString() + ";";
            ret += this.ds.ToString() + ";";
            ret += this.kto.ToString() + ";";
            ret += this.sum.ToString();
            return ret;
        }
        #endregion

    }
}
