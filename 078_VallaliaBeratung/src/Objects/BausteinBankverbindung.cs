/*
 * Wraps one bank connection from either of two sources, a Vallalia.Stamm.Bankverbindung with an
 * optional Bank record or a DrariRia.Bankverbindung, behind one set of string properties. Each
 * constructor rejects a null address or connection and fills only its own connection field, so
 * exactly one of vbBankverbindung and pgBankverbindung is set. Every getter checks the vb side
 * first, then the pg side, and falls back to an empty string. The account holder name can come
 * from the owning address, and the raw objects stay reachable for source-specific needs.
 */
using System;
using VbErfassung = Vallalia.Util.IErfassung;
using DrariRia;
using Vallalia.Stamm;
using Vallalia.Connector;
using Vallalia.Beratung.Db;
using Vallalia.Beratung.Attributes;
using Vallalia.Util;
using Vallalia.Util.ExtensionMethods;
using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Objects
{
    /// <summary>
    /// Verkapselt Bankverbindungen der Pegasus Versionen
    /// </summary>
    public sealed class BausteinBankverbindung
    {
        /// <summary>
        /// Owning address; both constructors require it, because Kontoinhaber reads the person's
        /// full name from it.
        /// </summary>
        private readonly BausteinAdresse bausteinAdresse;
        private readonly Vallalia.Stamm.Bankverbindung vbBankverbindung;
        /// <summary>
        /// Bank record for the vb side; it may be null, in which case Bankname and BIC return an
        /// empty string.
        /// </summary>
        private readonly Vallalia.Stamm.Bank vbBank;
        private readonly DrariRia.Bankverbindung pgBankverbindung;

        /// <summary>
        /// Builds the vb variant; vbBank is not checked and may be null, while pgBankverbindung
        /// stays null.
        /// </summary>
        internal BausteinBankverbindung(BausteinAdresse bausteinAdresse, Vallalia.Stamm.Bankverbindung vbBankverbindung, Vallalia.Stamm.Bank vbBank)
        {
            if (bausteinAdresse == null)
                throw new ArgumentNullException("bausteinAdresse");
            if (vbBankverbindung == null)
                throw new ArgumentNullException("vbBankverbindung");

            this.bausteinAdresse = bausteinAdresse;
            this.vbBankverbindung = vbBankverbindung;
            this.vbBank = vbBank;
        }

        /// <summary>
        /// Builds the pg variant; vbBankverbindung and vbBank stay null.
        /// </summary>
        internal BausteinBankverbindung(BausteinAdresse bausteinAdresse, DrariRia.Bankverbindung pgBankverbindung)
        {
            if (bausteinAdresse == null)
                throw new ArgumentNullException("bausteinAdresse");
            if (pgBankverbindung == null)
                throw new ArgumentNullException("pgBankverbindung");

            this.bausteinAdresse = bausteinAdresse;
            this.pgBankverbindung = pgBankverbindung;
        }

        public string Bankleitzahl
        {
            get
            {
                // Concatenating with an empty string turns Bankleitzahl into text whatever its
                // type, and a null value yields an empty string instead of null.
                if (vbBankverbindung != null)
                    return "" + vbBankverbindung.Bankleitzahl;
                else if (pgBankverbindung != null)
                    return pgBankverbindung.BankBLZ;
                else
                    return string.Empty;
            }
        }

        public string Bankname
        {
            get
            {
                // On the vb side the bank name is read from the separate Bank record, not from the
                // connection itself.
                if (vbBankverbindung != null)
                    return vbBank != null ? vbBank.Name : string.Empty; //ist ein Join
                else if (pgBankverbindung != null)
                    return pgBankverbindung.BankName;
                else
                    return string.Empty;
            }
        }

        public string BankKontonummer
        {
            get
            {
                if (vbBankverbindung != null)
                    return vbBankverbindung.Kontonummer;
                else if (pgBankverbindung != null)
                    return pgBankverbindung.Kontonummer;
                else
                    return string.Empty;
            }
        }

        public string Kontoinhaber
        {
            get
            {
                // The vb connection supplies no holder here, so the address's full name is used;
                // the pg side prefers its own Kontoinhaber and uses the address name only when
                // that text is null or empty.
                if (vbBankverbindung != null)
                    return bausteinAdresse.PersonFullName(true);
                else if (pgBankverbindung != null)
                    return string.IsNullOrEmpty(pgBankverbindung.Kontoinhaber) ? bausteinAdresse.PersonFullName(true) : pgBankverbindung.Kontoinhaber;
                else
                    return string.Empty;
            }
        }

        public string BIC
        {
            get
            {
                // As with Bankname, the BIC on the vb side comes from the Bank record.
                if (vbBankverbindung != null)
                    return vbBank != null ? vbBank.BIC : string.Empty;
                else if (pgBankverbindung != null)
                    return pgBankverbindung.BankBIC;
                else
                    return string.Empty;
            }
        }

        public string IBAN
        {
            get
            {
                if (vbBankverbindung != null)
                    return vbBankverbindung.Iban;
                else if (pgBankverbindung != null)
                    return pgBankverbindung.IBAN;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Null when the object was built from a DrariRia connection.
        /// </summary>
        public Vallalia.Stamm.Bankverbindung VbBankverbindung
        {
            get { return vbBankverbindung; }
        }

        public DrariRia.Bankverbindung PgBankverbindung
        {
            get { return pgBankverbindung; }
        }
    }
}
