using System;
using System.Diagnostics;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Das Finanzamt für Steuerzwecke und Zahlungsvorgänge.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Nummer} - {Name}")]
    public class Finanzamt
    {
        /// <summary>
        /// The office number is fixed at construction and is the key used by the Finanzaemter list
        /// and the single-row query.
        /// </summary>
        private readonly uint _finNummer;
        private string _finName, _adrcode;

        /// <summary>
        /// The sort code and account number are numeric, so leading zeros are not kept. BIC and
        /// IBAN are strings.
        /// </summary>
        private int bankleitzahl;
        private string bankbezeichnung;
        private long bankKontonummer;
        private string bankBic;
        private string bankIban;

        /// <summary>
        /// .CTOR
        /// </summary>
        /// <param name="finnummer">Finanzamtnummer</param>
        [CLSCompliant(false)]
        public Finanzamt(uint finnummer)
        {
            this._finNummer = finnummer;
        }

        /// <summary>
        /// Finanzamtnummer
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer
        {
            get
            {
                return this._finNummer;
            }
        }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        public string Name
        {
            get
            {
                return this._finName;
            }
            set
            {
                this._finName = value;
            }
        }

        /// <summary>
        /// Code der im Kommunikationsmanager verwendet wird.
        /// </summary>
        public string Adresscode
        {
            get
            {
                return this._adrcode;
            }
            set
            {
                this._adrcode = value;
            }
        }

        /// <summary>
        /// Bankleitzahl des Finanzamtes
        /// </summary>
        public int Bankleitzahl
        {
            get
            {
                return this.bankleitzahl;
            }
            set
            {
                this.bankleitzahl = value;
            }
        }

        /// <summary>
        /// Bankbezeichnung des Finanzamtes
        /// </summary>
        public string Bankbezeichnung
        {
            get
            {
                return this.bankbezeichnung;
            }
            set
            {
                this.bankbezeichnung = value;
            }
        }


        /// <summary>
        /// Bankkontonummer des Finanzamtes
        /// </summary>
        public long BankKontonummer
        {
            get
            {
                return this.bankKontonummer;
            }
            set
            {
                this.bankKontonummer = value;
            }
        }


        /// <summary>
        ///  BIC des Finanzamtes
        /// </summary>
        public string BankBic
        {
            get
            {
                return this.bankBic;
            }
            set
            {
                this.bankBic = value;
            }
        }


        /// <summary>
        /// IBAN des Finanzamtes
        /// </summary>
        public string BankIban
        {
            get
            {
                return this.bankIban;
            }
            set
            {
                this.bankIban = value;
            }
        }

        /// <summary>
        /// Zeigt nur die Bezeichnung des Finanzamtes an.
        /// </summary>
        /// <returns>Bezeichnung des Finanzamtes</returns>
        public override string ToString()
        {
            // Returns only the name, so list controls show the office name. It is null if Name was
            // never set.
            return this._finName;
        }
    }
}
