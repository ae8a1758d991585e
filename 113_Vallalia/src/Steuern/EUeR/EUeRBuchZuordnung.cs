/*
 * Identifies one posting assignment by account, period number, entry area and entry number, and
 * turns these four parts into a semicolon-separated key and back. Sachverhalt and Steuersatz are
 * carried along but are not part of the key. Two instances that differ only in them therefore
 * share a key.
 */
using System;

namespace Vallalia.Steuern.EUeR
{
    /// <summary>
    /// Stellt Art der Auswertung bzw der Eingabe der eur dar
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class EUeRBuchZuordnung
    {
        /// <summary>
        /// Message for every unparsable key, whether it has the wrong number of parts or a part
        /// fails conversion.
        /// </summary>
        private const string KEY_EXCEPTION = "Ungültiger Schlüssel!";

        private ulong konto;
        private uint zrNr;
        private byte erfBereich;
        private uint erfNr;
        private byte sachverhalt;
        private byte steuersatz;

        public EUeRBuchZuordnung( ) { }

        /// <summary>
        /// Die Klasse kann aus einem Key heraus erzeugt werden
        /// </summary>
        /// <param name="Key"></param>
        public EUeRBuchZuordnung(string Key)
        {
            this.setFromKey(Key);
        }


        #region Properties

        /// <summary>
        /// Die Kontonunmmer.
        /// </summary>
        public ulong Konto
        {
            get { return this.konto; }
            set { this.konto = value; }
        }

        /// <summary>
        /// Die Zeitraumnummer
        /// </summary>
        public uint Zeitraum
        {
            get { return this.zrNr; }
            set { this.zrNr = value; }
        }

        /// <summary>
        /// Die Erfassungsbereich
        /// </summary>
        public byte ErfassungsBereich
        {
            get { return this.erfBereich; }
            set { this.erfBereich = value; }
        }

        /// <summary>
        /// Die Erfassungsnummer
        /// </summary>
        public uint ErfassungsNummer
        {
            get { return this.erfNr; }
            set { this.erfNr = value; }
        }

        /// <summary>
        /// Die Sachverhaltnummer
        /// </summary>
        public byte Sachverhalt
        {
            get { return this.sachverhalt; }
            set { this.sachverhalt = value; }
        }

        /// <summary>
        /// Definiert den Steuersatz
        /// </summary>
        public byte Steuersatz
        {
            set { this.steuersatz = value; }
            get { return this.steuersatz; }
        }

        #endregion

        public string GetKey()
        {
            return CreateKey(this.konto, this.zrNr, this.erfBereich, this.erfNr);
        }

        public static string CreateKey(ulong KontoNr, uint ZeitraumNr, byte ErfBereich, uint ErfNummer)
        {
            // Parts are joined in fixed order, e.g. account 4400, period 3, area 1 and number 17
            // give "4400;3;1;17"; setFromKey reads them back in the same order.
            return KontoNr.ToString() + ";" + ZeitraumNr.ToString() + ";" + ErfBereich.ToString() + ";" + ErfNummer.ToString();
        }

        private void setFromKey(string Key)
        {
            string[] composites = Key.Split(new char[] { ';' });
            // Exactly four parts are required, so "4400;3;1" or a key with a trailing ';' is
            // rejected. A null key throws NullReferenceException from Split before this check.
            if (composites.Length != 4)
            {
                throw new ArgumentException(KEY_EXCEPTION);
            }

            try
            {
                for (int i = 0; i < composites.Length; i++)
                {
                    switch (i)
                    {
                        case 0: this.konto = Convert.ToUInt64(composites[i]); break;
                        case 1: this.zrNr = Convert.ToUInt32(composites[i]); break;
                        case 2: this.erfBereich = Convert.ToByte(composites[i]); break;
                        case 3: this.erfNr = Convert.ToUInt32(composites[i]); break;
                    }
                }
            }
            catch
            {
                // Any conversion failure, such as a non-numeric part or "256" for the byte-sized
                // area, becomes an ArgumentException with the same message. Fields converted
                // before the failure keep their new values.
                throw new ArgumentException(KEY_EXCEPTION);
            }
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
