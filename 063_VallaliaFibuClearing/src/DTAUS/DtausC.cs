/*
 * Holds one DTAUS C payment record: source and destination bank code, account and name, the amount
 * in hundredths, the text key and up to 16 purpose lines. GetString writes a 187-character fixed
 * part holding the first purpose line, then 29-character extension slots, each "02" plus one
 * 27-character line, packed into 128-character blocks. SetString walks the same layout to turn a
 * run of joined records back into objects. The length field at the start counts 187 plus 29 per
 * purpose line after the first, while the physical size is padded to 256, 384, 512, 640 or 768
 * characters. Dtaus fills one instance per Add call and gets them back through
 * EinlesenDatensaetzeC.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    class DtausC
    {
        /// <summary>
        /// An integer amount in hundredths; GetAsciiString divides it by 100 for display.
        /// </summary>
        private long betrag;
        private int schluessel;
        private long srcKto;
        private long srcBlz;
        private string srcName;
        private long dstKto;
        private long dstBlz;
        private string dstName;
        private List<string> vZweck = new List<string>();

        internal DtausC()
        {

        }

        internal long GetBetrag()
        {
            return this.betrag;
        }

        internal void SetBetrag(long betrag)
        {
            this.betrag = betrag;
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by the caller alter this record.
        /// </summary>
        internal List<string> GetVZweck()
        {
            return this.vZweck;
        }

        /// <summary>
        /// Null or empty lines are dropped, so they do not count towards the 16 lines GetString
        /// writes; kept lines pass through Util.DtausString.
        /// </summary>
        internal void AddVZweck(string vZweck)
        {
            if (!string.IsNullOrEmpty(vZweck))
            {
                this.vZweck.Add(Util.DtausString(vZweck));
            }
        }

        internal void ClearVZweck()
        {
            this.vZweck.Clear();
        }

        internal int GetSchluessel()
        {
            return this.schluessel;
        }

        /// <summary>
        /// A key of 0 means the default for the kind, TS_GUTSCHRIFT for Gutschrift and
        /// TS_EINZUGSERMAECHTIGUNG for Lastschrift, and with kind NotSet it throws
        /// ArgumentException, which Dtaus.Add catches; any non-zero key is stored unchanged.
        /// </summary>
        internal void SetSchluessel(int schluessel, KennzeichenDTAUS kennz)
        {
            if (schluessel == 0)
            {
                switch (kennz)
                {
                    case KennzeichenDTAUS.Gutschrift:
                        this.schluessel = Dtaus.TS_GUTSCHRIFT;
                        break;
                    case KennzeichenDTAUS.Lastschrift:
                        this.schluessel = Dtaus.TS_EINZUGSERMAECHTIGUNG;
                        break;
                    default:
                        throw new ArgumentException("Textschlüssel und Kennzeichen DTAUS nicht gesetzt, dies ist nicht zulässig!");
                }
            }
            else
            {
                this.schluessel = schluessel;
            }
        }

        internal long GetSrcKto()
        {
            return this.srcKto;
        }

        internal void SetSrcKto(long srcKto)
        {
            this.srcKto = srcKto;
        }

        internal long GetSrcBlz()
        {
            return this.srcBlz;
        }

        internal void SetSrcBlz(long srcBlz)
        {
            this.srcBlz = srcBlz;
        }

        internal string GetSrcName()
        {
            return this.srcName;
        }

        internal void SetSrcName(string srcName)
        {
            this.srcName = Util.DtausString(srcName);
        }

        internal long GetDstKto()
        {
            return this.dstKto;
        }

        internal void SetDstKto(long dstKto)
        {
            this.dstKto = dstKto;
        }

        internal long GetDstBlz()
        {
            return this.dstBlz;
        }

        internal void SetDstBlz(long dstBlz)
        {
            this.dstBlz = dstBlz;
        }

        internal string GetDstName()
        {
            return this.dstName;
        }

        internal void SetDstName(string dstName)
        {
            this.dstName = Util.DtausString(dstName);
        }

        /// <summary>
        /// Appends the fixed part with a placeholder length, then the extension slots, and finally
        /// replaces the placeholder with the computed length. The offsets assume names and purpose
        /// lines of 27 characters each, and a number with more digits than its format is written in
        /// full and shifts every later field.
        /// </summary>
        internal string GetString()
        {
            StringBuilder sb = new StringBuilder();
            // Placeholder that the Replace call at the end overwrites.
            sb.Append("0000");
            sb.Append("C"); //+1

            sb.Append("00000000"); //+8
            sb.Append(this.dstBlz.ToString(Util.BlzForm)); //+8
            sb.Append(this.dstKto.ToString(Util.KtoForm)); //+10
            sb.Append("0000000000000"); //+13
            string strFormat = "00";
            sb.Append(this.schluessel.ToString(strFormat)); //+2
            sb.Append("000"); //+3
            sb.Append(" ");  //+1
            sb.Append("00000000000"); //+11
            sb.Append(this.srcBlz.ToString(Util.BlzForm)); //+8
            sb.Append(this.srcKto.ToString(Util.KtoForm)); //+10
            strFormat = "00000000000";
            sb.Append(this.betrag.ToString(strFormat)); //+11
            sb.Append("   "); //+3

            // Destination name, filler and source name bring the record to 155 characters, and the
            // first purpose line, or 27 spaces, brings it to 182.
            sb.Append(this.dstName); //+27
            sb.Append("        "); //+8
            sb.Append(this.srcName); //+27
            // At most 16 lines are written, the first in the fixed part and up to 15 in extension
            // slots; any further entries in vZweck are left out of the output.
            int tmpVZount = Math.Min(this.vZweck.Count, 16);
            int iEndLaenge = 0;

            // The logical length is 187 for zero or one line, plus 29 for each further line; five
            // lines give 4 times 29 plus 187, which is 303.
            if (tmpVZount > 0)
            {
                iEndLaenge = ((tmpVZount - 1) * 29) + 187;
            }
            else
            {
                iEndLaenge = 187;
            }

            int j = 0;
            if (j < tmpVZount)
            {
                sb.Append(this.vZweck[j]);
                j += 1;
            }
            else
            {
                sb.Append(' ', 27);
            }
            // After the first line, the constant "1", two spaces and the two-digit count of
            // extension lines complete the 187-character fixed part; five lines give the count 04.
            sb.Append("1");
            sb.Append("  ");
            strFormat = "00";
            int AnzRecs = 0;
            if (tmpVZount > 1)
            {
                AnzRecs = tmpVZount - 1;
            }
            sb.Append(AnzRecs.ToString(strFormat));

            // The first two extension slots are always written, filled with spaces when unused,
            // and 11 spaces follow, so the record reaches 256 characters: 187 plus 2 times 29 plus
            // 11.
            if (j < tmpVZount)
            {
                for (int i = 0; i <= 1; i++)
                {
                    if (j < tmpVZount)
                    {
                        sb.Append("02" + this.vZweck[j]);
                        j += 1;
                    }
                    else
                    {
                        sb.Append("  ");
                        sb.Append("                           ");
                    }
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    sb.Append("  ");
                    sb.Append("                           ");
                }
            }
            sb.Append(' ', 11);
            if (j < tmpVZount)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (j < tmpVZount)
                    {
                            sb.Append("02" + this.vZweck[j]);
                            j += 1;
                    }
                    else
                    {
                        sb.Append("  ");
                        sb.Append(' ', 27);
                    }
                }
                sb.Append(' ', 12);
            }
            if (j < tmpVZount)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (j < tmpVZount)
                    {
                           sb.Append("02" + this.vZweck[j]);
                           j += 1;
                    }
                    else
                    {
                        sb.Append("  ");
                        sb.Append(' ', 27);
                    }
                }
                sb.Append(' ', 12);
            }
            if (j < tmpVZount)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (j < tmpVZount)
                    {
                            sb.Append("02" + this.vZweck[j]);
                            j += 1;
                    }
                    else
                    {
                        sb.Append("  ");
                        sb.Append(' ', 27);
                    }
                }
                sb.Append(' ', 12);
            }
            // The last block holds only the fifteenth extension line followed by 99 spaces, 29
            // plus 99 being 128, which brings a 16-line record to 768 characters.
            if (j < tmpVZount)
            {
                for (int i = 0; i < 1; i++)
                {
                    if (j < tmpVZount)
                    {
                            sb.Append("02" + this.vZweck[j]);
                            j += 1;
                    }
                    else
                    {
                        sb.Append("  ");
                        sb.Append(' ', 27);
                    }
                }
                sb.Append(' ', 99);
            }
            strFormat = "0000";
            // Replaces only within the first four characters, so a "0000" elsewhere in the record
            // stays; a length of 303 is written as 0303.
            sb.Replace("0000", iEndLaenge.ToString(strFormat), 0, 4);
            return sb.ToString();

        }

        /// <summary>
        /// Splits joined C records from dtausC and appends one object per record to partsC; input
        /// whose length is not a multiple of 128 adds nothing. tmpString holds the record being
        /// parsed and stringTemporaer the remainder still to come.
        /// </summary>
        internal static void SetString(string dtausC, ref List<DtausC> partsC)
        {
            string tmpString = dtausC;
            string stringTemporaer = dtausC;
            int iTmpVZweck = 0;
            int iDatensatzlaenge = 0;

            if (tmpString.Length % 128 == 0)
            {

                while (tmpString.Length > 0)
                {
                    DtausC tmpC = new DtausC();
                    // The logical length decides how many 128-character blocks belong to this
                    // record: for 303, 303 minus 187 is 116, divided by 29 is 4, plus 1 gives 5
                    // lines.
                    int length = int.Parse(tmpString.Substring(0, 4));
                    if (length > 187)
                    {
                        iTmpVZweck = (length - 187) / 29;
                    }
                    iTmpVZweck++;
                    if (iTmpVZweck > 15)
                    {
                        iDatensatzlaenge = 256 * 3;
                    }
                    else if (iTmpVZweck > 11)
                    {
                        iDatensatzlaenge = 256 * 2 + 128;
                    }
                    else if (iTmpVZweck > 7)
                    {
                        iDatensatzlaenge = 256 * 2;
                    }
                    else if (iTmpVZweck > 3)
                    {
                        iDatensatzlaenge = 256 + 128;
                    }
                    else
                    {
                        iDatensatzlaenge = 256;
                    }
                    // A length under 128 takes one block, and a length over 256 takes 256
                    // characters plus further 128-character blocks until the computed size is
                    // reached; anything else takes 256. For 384 the loop adds one block and stops.
                    if (length < 128)
                    {
                        stringTemporaer = stringTemporaer.Substring(128);
                        tmpString = tmpString.Substring(0, 128);
                    }
                    else if (length > 256)
                    {
                        int taeter = 0;
                        stringTemporaer = stringTemporaer.Substring(256);
                        tmpString = tmpString.Substring(0, 256);
                        do
                        {
                            taeter++;
                            tmpString += stringTemporaer.Substring(0, 128);
                            stringTemporaer = stringTemporaer.Substring(128);
                        } while (256 + (taeter * 128) < iDatensatzlaenge);
                    }
                    else
                    {
                        stringTemporaer = stringTemporaer.Substring(256);
                        tmpString = tmpString.Substring(0, 256);
                    }
                    // Field parsing mirrors GetString: five characters for the length and 'C' are
                    // skipped, filler fields are skipped by the length of their literal, and bank
                    // code and account widths come from Util.BlzForm and Util.KtoForm.
                    tmpString = tmpString.Substring(5);
                    tmpString = tmpString.Substring("00000000".Length);
                    tmpC.SetDstBlz(long.Parse(tmpString.Substring(0, Util.BlzForm.Length)));
                    tmpString = tmpString.Substring(Util.BlzForm.Length);
                    tmpC.SetDstKto(long.Parse(tmpString.Substring(0, Util.KtoForm.Length)));
                    tmpString = tmpString.Substring(Util.KtoForm.Length);
                    tmpString = tmpString.Substring("0000000000000".Length);
                    // The text key is stored directly, without the default lookup of
                    // SetSchluessel, so a 00 in the data stays 0.
                    tmpC.schluessel = int.Parse(tmpString.Substring(0, 2));
                    tmpString = tmpString.Substring(2);
                    tmpString = tmpString.Substring("000".Length);
                    tmpString = tmpString.Substring(" ".Length);
                    tmpString = tmpString.Substring("00000000000".Length);
                    tmpC.SetSrcBlz(long.Parse(tmpString.Substring(0, Util.BlzForm.Length)));
                    tmpString = tmpString.Substring(Util.BlzForm.Length);
                    tmpC.SetSrcKto(long.Parse(tmpString.Substring(0, Util.KtoForm.Length)));
                    tmpString = tmpString.Substring(Util.KtoForm.Length);
                    tmpC.SetBetrag(long.Parse(tmpString.Substring(0, "00000000000".Length)));
                    tmpString = tmpString.Substring("00000000000".Length);
                    tmpString = tmpString.Substring("   ".Length);
                    // Names go through the setters and thus through Util.DtausString, while
                    // purpose lines below are added to the list directly and keep their raw 27
                    // characters, blank ones included.
                    tmpC.SetDstName(tmpString.Substring(0, 27));
                    tmpString = tmpString.Substring(27);
                    tmpString = tmpString.Substring("        ".Length);
                    tmpC.SetSrcName(tmpString.Substring(0, 27));
                    tmpString = tmpString.Substring(27);
                    // iTestSwitch becomes the number of purpose lines expected: 1 for the first
                    // line when more than 27 characters remain, plus the extension count read
                    // after the constant and two spaces.
                    int iTestSwitch = 0;
                    if (tmpString.Length > 27)
                    {
                        iTestSwitch = 1;
                    }
                    int iCurrentC = 0;
                    // Otherwise a blank first line is recorded, and the next 27 characters are
                    // skipped only if they are blank.
                    if (iCurrentC < iTestSwitch)
                    {
                        tmpC.vZweck.Add(tmpString.Substring(0, 27));
                        tmpString = tmpString.Substring(27);
                        iCurrentC += 1;
                    }
                    else
                    {
                        tmpC.vZweck.Add("                           ");
                        if (tmpString.StartsWith("                           "))
                        {
                            tmpString = tmpString.Substring(27);
                        }
                    }
                    tmpString = tmpString.Substring(1);
                    tmpString = tmpString.Substring(2);
                    int testInt = int.Parse(tmpString.Substring(0, 2));
                    iTestSwitch += testInt;
                    tmpString = tmpString.Substring(2);

                    // The two slots in the first 256 characters are consumed in both branches,
                    // reading a line only while iCurrentC is below the expected count; the 11
                    // spaces after them are skipped only when they are blank.
                    if (iCurrentC < iTestSwitch)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            if (iCurrentC < iTestSwitch)
                            {
                                tmpString = tmpString.Substring(2);
                                tmpC.vZweck.Add(tmpString.Substring(0, 27));
                                tmpString = tmpString.Substring(27);
                                iCurrentC += 1;
                            }
                            else
                            {
                                tmpString = tmpString.Substring(2);
                                tmpString = tmpString.Substring(27);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            tmpString = tmpString.Substring(2);
                            tmpString = tmpString.Substring(27);
                        }
                    }
                    if (tmpString.StartsWith("           "))
                    {
                        tmpString = tmpString.Substring(11);
                    }
                    // Each following block is read only while lines remain, consuming four slots
                    // and then its 12 spaces if they are blank, the same way GetString wrote them;
                    // the final block reads a single slot.
                    if (iCurrentC < iTestSwitch)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (iCurrentC < iTestSwitch)
                            {
                                tmpString = tmpString.Substring(2);
                                tmpC.vZweck.Add(tmpString.Substring(0, 27));
                                tmpString = tmpString.Substring(27);
                                iCurrentC += 1;
                            }
                            else
                            {
                                tmpString = tmpString.Substring(2);
                                tmpString = tmpString.Substring(27);
                            }
                        }
                        if (tmpString.StartsWith("            "))
                        {
                            tmpString = tmpString.Substring(12);
                        }
                    }
                    if (iCurrentC < iTestSwitch)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (iCurrentC < iTestSwitch)
                            {
                                tmpString = tmpString.Substring(2);
                                tmpC.vZweck.Add(tmpString.Substring(0, 27));
                                tmpString = tmpString.Substring(27);
                                iCurrentC += 1;
                            }
                            else
                            {
                                tmpString = tmpString.Substring(2);
                                tmpString = tmpString.Substring(27);
                            }
                        }
                        if (tmpString.StartsWith("            "))
                        {
                            tmpString = tmpString.Substring(12);
                        }
                    }
                    if (iCurrentC < iTestSwitch)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (iCurrentC < iTestSwitch)
                            {
                                tmpString = tmpString.Substring(2);
                                tmpC.vZweck.Add(tmpString.Substring(0, 27));
                                tmpString = tmpString.Substring(27);
                                iCurrentC += 1;
                            }
                            else
                            {
                                tmpString = tmpString.Substring(2);
                                tmpString = tmpString.Substring(27);
                            }
                        }
                        if (tmpString.StartsWith("            "))
                        {
                            tmpString = tmpString.Substring(12);
                        }
                    }
                    if (iCurrentC < iTestSwitch)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            if (iCurrentC < iTestSwitch)
                            {
                                tmpString = tmpString.Substring(2);
                                tmpC.vZweck.Add(tmpString.Substring(0, 27));
                                tmpString = tmpString.Substring(27);
                                iCurrentC += 1;
                            }
                            else
                            {
                                tmpString = tmpString.Substring(2);
                                tmpString = tmpString.Substring(27);
                            }
                        }
                        if (tmpString.StartsWith("            "))
                        {
                            tmpString = tmpString.Substring(12);
                        }
                    }
                    partsC.Add(tmpC);
                    // Whatever is left of the current record, such as the 99 trailing spaces of a
                    // 768-character record, is dropped here and parsing moves on to the remaining
                    // records.
                    tmpString = stringTemporaer;
                }
            }
        }

        /// <summary>
        /// Builds a semicolon-separated line: amount, destination bank code, account and name, text
        /// key, source bank code, account and name, the passed date as dd.MM.yyyy, then each
        /// purpose line. An amount of 12345 becomes 123.45, written with the current culture's
        /// decimal separator.
        /// </summary>
        internal string GetAsciiString(DateTime ausfuehrDatum)
        {
            string ret = string.Empty;
            ret += (this.betrag / 100m).ToString("#0.00");
            ret += ";";
            ret += this.dstBlz.ToString();
            ret += ";";
            ret += this.dstKto.ToString();
            ret += ";";
            ret += this.dstName;
            ret += ";";
            ret += this.schluessel.ToString();
            ret += ";";
            ret += this.srcBlz.ToString();
            ret += ";";
            ret += this.srcKto.ToString();
            ret += ";";
            ret += this.srcName;
            ret += ";";
            ret += ausfuehrDatum.ToString("dd.MM.yyyy");
            foreach (string tmp in this.vZweck)
            {
                ret += ";";
                ret += tmp;
            }
            return ret;
        }

        /// <summary>
        /// Returns a fresh list, so callers replace their previous records rather than extend them.
        /// </summary>
        internal static List<DtausC> EinlesenDatensaetzeC(string daten)
        {
            List<DtausC> partsC = new List<DtausC>();
            DtausC.SetString(daten, ref partsC);
            return partsC;
        }

    }
}
