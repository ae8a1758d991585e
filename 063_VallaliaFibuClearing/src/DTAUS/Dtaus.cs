/*
 * Builds and reads a DTAUS data set as one string made of a 128-character A header record, one C
 * record per payment and a 128-character E trailer record. Each Add call creates a C record with
 * this instance's own name, bank code and account as the source and the given recipient as the
 * destination. It appends the record to partsC and adds its account, bank code and amount to the
 * running totals in the E record. GetDTAUSString joins header, payments and trailer in that order,
 * and WriteDtaus stores the result. For reading, ReadDtaus splits a stored line back into the
 * three parts, and GetAsciiFromDtaus writes them out as semicolon-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    public class Dtaus
    {
        #region Private Felder

        /// <summary>
        /// Written as the sixth character of the A record, chosen from the DTAUS kind in the
        /// internal constructor.
        /// </summary>
        internal static char KZ_GUTSCHRIFT = 'G';
        internal static char KZ_LASTSCHRIFT = 'L';

        #region Textschlüssel
        /// <summary>
        /// Text keys are written as two digits into each C record; the C record falls back to
        /// TS_GUTSCHRIFT for credits and TS_EINZUGSERMAECHTIGUNG for debits when a key of 0 is
        /// given.
        /// </summary>
        internal static int TS_ABBUCHUNGSAUFTARG = 4;
        internal static int TS_EINZUGSERMAECHTIGUNG = 5;
        internal static int TS_GUTSCHRIFT = 51;
        internal static int TS_LOHNGEHALT = 53;
        internal static int TS_VWL = 54;
        internal static int TS_OEFFKASSE = 56;
        internal static int TS_SCHECK = 99; 
        #endregion

        /// <summary>
        /// maxVZL is only used in the error message and equals maxVZZ times the 27-character line
        /// width used by Add: 14 times 27 is 378.
        /// </summary>
        public static int maxVZL = 378;
        public static int maxVZZ = 14;

        private DtausA partA;
        private DtausE partE;
        private List<DtausC> partsC = new List<DtausC>();

        private string name;
        private long blz;
        private long kto;
        private KennzeichenDTAUS kennzDtaus = KennzeichenDTAUS.NotSet;
        private DateTime ausfuehrDatum;

        #endregion

        #region Konstruktoren
        /// <summary>
        /// Leaves the DTAUS kind NotSet and the A and E records empty, so ReadDtaus can fill them
        /// from a file; Add with text key 0 on such an instance returns false, because the C record
        /// rejects that combination.
        /// </summary>
        public Dtaus()
        {
            this.name = string.Empty;
            this.blz = 0;
            this.kto = 0;
            this.partA = new DtausA();
            this.partE = new DtausE();
        }

        internal Dtaus(string name, long blz, long kto, KennzeichenDTAUS kz, DateTime ausfuehrungsDatum)
        {
            this.name = name;
            this.blz = blz;
            this.kto = kto;
            this.kennzDtaus = kz;
            this.ausfuehrDatum = ausfuehrungsDatum;
            // Stays a space when kz is NotSet, since the switch has no default branch.
            char kzA = ' ';
            switch (kz)
            {
                case KennzeichenDTAUS.Gutschrift:
                    kzA = KZ_GUTSCHRIFT;
                    break;
                case KennzeichenDTAUS.Lastschrift:
                    kzA = KZ_LASTSCHRIFT;
                    break;
            }
            
            partA = new DtausA(kzA, blz, name, kto, ausfuehrungsDatum);
            partE = new DtausE();
        }
        #endregion

        #region Methoden
        /// <summary>
        /// Splits the purpose text with a line width of 27 and rejects a null result or more than
        /// maxVZZ lines by throwing; the ref array receives the split lines only after that check
        /// passes, and before the record itself is added.
        /// </summary>
        internal bool Add(string empfaenger, string vZweck, ref string[] vwZwArr, long blz, long kto, long betrag, int schluessel)
        {
            string[] tmpVwZwArr = Utils.GetTextAsArray(vZweck, 27);
            if (tmpVwZwArr == null || tmpVwZwArr.Length > maxVZZ)
            {
                throw new ArgumentOutOfRangeException("Verwendungszweck", 
                    string.Format("Die Länge des Elementes ist nicht zulässig!\r\nLeere Texte oder Verw.zwecke größer {0} Zeichen sind nicht erlaubt.", maxVZL));
            }
            vwZwArr = tmpVwZwArr;
            return Add(empfaenger, tmpVwZwArr, blz, kto, betrag, schluessel);
        }

        /// <summary>
        /// The C record is fully built before anything is stored. If a setter throws
        /// ArgumentException, for example for text key 0 with kind NotSet, the exception is shown,
        /// false is returned, and neither partsC nor the E totals change. Other exception types are
        /// not caught here.
        /// </summary>
        internal bool Add(string empfaenger, string[] vZweck, long blz, long kto, long betrag, int schluessel)
        {
            bool ret = false;
            try
            {
                DtausC cRecord = new DtausC();
                cRecord.SetSrcName(this.name);
                cRecord.SetSrcKto(this.kto);
                cRecord.SetSrcBlz(this.blz);

                cRecord.SetBetrag(betrag);

                cRecord.SetDstName(empfaenger);
                cRecord.SetDstBlz(blz);
                cRecord.SetDstKto(kto);
                cRecord.SetSchluessel(schluessel, this.kennzDtaus);

                for (int i = 0; i < vZweck.Length; i++)
                {
                    cRecord.AddVZweck(vZweck[i]);
                }
                this.partsC.Add(cRecord);
                // The E totals sum the recipient account and bank code, not the source ones,
                // passed in the order account, bank code, amount.
                this.partE.Add(kto, blz, betrag);
                ret = true;
            }
            catch (ArgumentException ex)
            {
                Vallalia.Common.ExceptionHandler.Show(ex);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Concatenates with no separators or line breaks, so the whole data set is one line, and
        /// its length is a multiple of 128 as long as every record has its full width.
        /// </summary>
        internal string GetDTAUSString()
        {
            string dtausString = this.partA.GetString();
            foreach (DtausC tmp in this.partsC)
            {
                dtausString += tmp.GetString();
            }
            dtausString += this.partE.GetString();
            return dtausString;
        }

        /// <summary>
        /// Returns the trailer values as strings in the order record count, amount sum, bank code
        /// sum, account sum.
        /// </summary>
        internal string[] GetDTAUSE()
        {
            List<string> ret = new List<string>();
            ret.AddRange(new string[] { this.partE.GetDSCount().ToString(), 
                                        this.partE.GetSumme().ToString(),
                                        this.partE.GetBLZSumme().ToString(),
                                        this.partE.GetKontoSumme().ToString() });
            return  ret.ToArray();
        }

        internal string[] GetDTAUSA()
        {
            List<string> ret = new List<string>();
            ret.AddRange(new string[] {this.partA.GetName(), 
                                        this.partA.GetKz().ToString(),
                                        this.partA.GetBlz().ToString(),
                                        this.partA.GetKto().ToString(),
                                        this.partA.GetAusfuehrungsDatum().ToString("dd.MM.yyyy") });
            return ret.ToArray();
        }

        /// <summary>
        /// Builds the string even when filename is empty but writes only for a non-empty name; an
        /// existing file is overwritten, and Encoding.ASCII writes '?' for characters outside
        /// ASCII.
        /// </summary>
        private void WriteDtaus(string filename)
        {
            string dtausString = GetDTAUSString();
            if (!string.IsNullOrEmpty(filename))
            {
                using (TextWriter twDtaus = new StreamWriter(filename, false, Encoding.ASCII))
                {
                    twDtaus.Write(dtausString);
                    twDtaus.Flush();
                    twDtaus.Close();
                }
            }
        }

        /// <summary>
        /// Reads line by line until a null or empty line, and only splits a line longer than 256
        /// characters whose length is a multiple of 128. A 640-character line gives the A part from
        /// 0 to 127, 384 characters of C records, and the E part from 512 to 639. A later matching
        /// line replaces what an earlier one set.
        /// </summary>
        private void ReadDtaus(string filename)
        {
            using (TextReader twDtaus = new StreamReader(filename))
            {
                string tmpDtaus = string.Empty;
                do
                {
                    tmpDtaus = twDtaus.ReadLine();

                    if (tmpDtaus != null && tmpDtaus.Length > 256 && tmpDtaus.Length % 128 == 0)
                    {
                        string partA_string = tmpDtaus.Substring(0, 128);
                        string partC_string = tmpDtaus.Substring(128, tmpDtaus.Length - 256);
                        string partE_string = tmpDtaus.Substring(tmpDtaus.Length - 128);

                        this.partA.SetString(partA_string);
                        this.partsC = DtausC.EinlesenDatensaetzeC(partC_string);
                        this.partE.SetString(partE_string);
                    }
                } while (!string.IsNullOrEmpty( tmpDtaus ));
                twDtaus.Close();
            }
        }

        public bool GetAsciiFromDtaus(string dateinameDtaus, string dateinameAscii, bool ausgabeVorsatz, bool ausgabeNachsatz)
        {
            bool ret = false;
            try
            {
                // Returns false when either file is missing; the text file must already exist, and
                // lines are appended to its current content rather than replacing it.
                if (File.Exists(dateinameDtaus))
                {
                    this.ReadDtaus(dateinameDtaus);
                    if (File.Exists(dateinameAscii))
                    {
                        if (ausgabeVorsatz)
                        {
                            File.AppendAllText(dateinameAscii, this.partA.GetAsciiString());
                        }

                        long ctrlBLZ = 0;
                        long ctrlKto = 0;
                        long srcBLZ = 0;
                        long srcKto = 0;
                        long srcBetrag = 0;
                        // Each payment line ends with CR LF, while the A and E lines are appended
                        // without a line break of their own.
                        foreach (DtausC tmp in this.partsC)
                        {
                            ctrlBLZ += tmp.GetDstBlz();
                            ctrlKto += tmp.GetDstKto();
                            srcBLZ += tmp.GetSrcBlz();
                            srcKto += tmp.GetSrcKto();
                            srcBetrag += tmp.GetBetrag();
                            File.AppendAllText(dateinameAscii, tmp.GetAsciiString(this.partA.GetAusfuehrungsDatum()) + "\r\n");
                        }
                        if (this.partE.GetBLZSumme() == ctrlBLZ && this.partE.GetKontoSumme() == ctrlKto)
                        {
                            this.partE.GetSumme();
                        }
                        if (ausgabeNachsatz)
                        {
                            File.AppendAllText(dateinameAscii, this.partE.GetAsciiString());
                        }
                        this.GetDTAUSString();
                        ret = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading, parsing or writing is shown and turned into false;
                // text already appended stays in the file.
                Vallalia.Common.ExceptionHandler.Show(ex);
                ret = false;
            }
            return ret;
        }
        #endregion

    }
}
