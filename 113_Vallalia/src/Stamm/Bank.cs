/*
 * Bank is a serializable record of bank master data, made of private fields behind plain get/set
 * properties. No setter validates, normalizes or links one value to another, so any caller can put
 * any combination into it. The debugger shows each instance as its Bankleitzahl followed by its
 * Name.
 */
using System;

namespace Vallalia.Stamm
{
    #region class Bank
    /// <summary>
    /// Serialization copies the private fields, so renaming or retyping any of them changes the
    /// serialized form.
    /// </summary>
    [Serializable()]
    [System.Diagnostics.DebuggerDisplay("{Bankleitzahl} {Name}")]
    public class Bank
    {
        #region Members
        private string adresscode;
        /// <summary>
        /// An unsigned number keeps no leading zeros and holds 0 until it is set.
        /// </summary>
        private uint bankleitzahl;
        private string name;
        private string name2;
        private string bic;
        /// <summary>
        /// This is a short number, not a text like the other code fields, and it defaults to 0.
        /// </summary>
        private short bankleitzahlloeschung;
        private string datensatznummer;
        private string ibanRegel;
        private string merkmal;
        /// <summary>
        /// Like bankleitzahl, this defaults to 0 until it is set, and nothing relates the two
        /// values.
        /// </summary>
        private uint nachfolgeBankleitzahl;
        private string pan;
        private string pruefzifferberechnungsmethode;

        #endregion

        #region Properties

        /// <summary>
        /// uint is not a CLS-compliant type, so the property must be marked non-compliant for the
        /// assembly to stay CLS-compliant; languages without unsigned types may not be able to use
        /// it.
        /// </summary>
        [CLSCompliant(false)]
        public uint Bankleitzahl
        {
            get
            {
                return bankleitzahl;
            }
            set
            {
                bankleitzahl = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Name2
        {
            get
            {
                return name2;
            }
            set
            {
                name2 = value;
            }
        }

        public string Adresscode
        {
            get
            {
                return adresscode;
            }
            set
            {
                adresscode = value;
            }
        }

        public string BIC
        {
            get
            {
                return bic;
            }
            set
            {
                bic = value;
            }
        }

        public short Bankleitzahlloeschung
        {
            get
            {
                return bankleitzahlloeschung;
            }
            set
            {
                bankleitzahlloeschung = value;
            }
        }

        public string Datensatznummer
        {
            get
            {
                return datensatznummer;
            }
            set
            {
                datensatznummer = value;
            }
        }

        public string IbanRegel
        {
            get
            {
                return ibanRegel;
            }
            set
            {
                ibanRegel = value;
            }
        }

        public string Merkmal
        {
            get
            {
                return merkmal;
            }
            set
            {
                merkmal = value;
            }
        }

        /// <summary>
        /// This is marked non-compliant for the same uint reason as Bankleitzahl.
        /// </summary>
        [CLSCompliant(false)]
        public uint NachfolgeBankleitzahl
        {
            get
            {
                return nachfolgeBankleitzahl;
            }
            set
            {
                nachfolgeBankleitzahl = value;
            }
        }

        public string Pan
        {
            get
            {
                return pan;
            }
            set
            {
                pan = value;
            }
        }

        public string Pruefzifferberechnungsmethode
        {
            get
            {
                return pruefzifferberechnungsmethode;
            }
            set
            {
                pruefzifferberechnungsmethode = value;
            }
        }

        #endregion
    }
    #endregion
}
