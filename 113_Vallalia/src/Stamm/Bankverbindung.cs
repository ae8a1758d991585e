/*
 * Models a bank connection of an address with change tracking, plus a list type for looking
 * connections up. Each property setter returns early when the new value equals the stored one;
 * otherwise it stores the value and sets Changed. The class itself only ever sets Changed to true,
 * so clearing it is left to outside code. Adresscode and Kontonummer reject null, empty and
 * overlong values. Bankverbindungen finds entries by ID and picks a standard entry, falling back
 * to the first one.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Bankverbindung einer Adresse.
	/// </summary>
	[Serializable]
	public class Bankverbindung
	{
        public Bankverbindung()
        {
        }

        /// <summary>
        /// Chains to the full constructor with empty strings for BIC and IBAN, so both start
        /// non-null.
        /// </summary>
        [CLSCompliant(false)]
		public Bankverbindung(int id, string adresscode, uint blz, string kontonummer, bool standard)
            : this(id, adresscode, blz, kontonummer, standard, string.Empty, string.Empty)
        {
		}

        /// <summary>
        /// Writes the fields directly, so none of the setter checks run; adresscode and kontonummer
        /// can therefore hold null, empty or overlong values here.
        /// </summary>
        [CLSCompliant(false)]
        public Bankverbindung(int id, string adresscode, uint blz, string kontonummer, bool standard, string bic, string iban)
        {
            this.id = id;
            this.adresscode = adresscode;
            this.bankleitzahl = blz;
            this.kontonummer = kontonummer;
            this.isStandard = standard;
            // Iban is assigned directly as well, so Changed stays false on a new object.
            this.iban = iban;
            this.bic = bic;
        }

        int id;

        public int ID
        {
            get { return id; }
            set 
            {
                if (id == value) return;
                id = value;
                Changed = true;
            }
        }

        string adresscode;

        public string Adresscode
        {
            get { return adresscode; }
            // The equality test runs first, so assigning the current value, even null while the
            // field is still null, returns without throwing. Otherwise null throws
            // ArgumentNullException, and "" or more than 15 characters (e.g. 16) throws
            // ArgumentException. Changed is set only once a value passes.
            set
            {
                if (adresscode == value)
                    return;
                if (value == null)
                    throw new ArgumentNullException("Adresscode", "Adresscode einer Bankverbindung darf nicht null sein");
                if (value == "" || value.Length>15)
                    throw new ArgumentException("Adresscode darf weder leer noch länger als 15 Zeichen sein.", "Adresscode");
                adresscode = value;
                Changed = true;
            }
        }

        uint bankleitzahl;

        [CLSCompliant(false)]
        public uint Bankleitzahl
        {
            get {return bankleitzahl;}
            set
            {
                if (bankleitzahl == value)
                    return;
                bankleitzahl = value;
                Changed = true;
            }
        }

        string kontonummer;

        public string Kontonummer
        {
            get { return kontonummer; }
            // Same pattern as Adresscode but with a limit of 10: "1234567890" is accepted, an
            // 11-character string throws.
            set
            {
                if (kontonummer == value)
                    return;
                if (value == null)
                    throw new ArgumentNullException("Kontonummer", "Kontonummer darf nicht null sein.");
                if (value == "" || value.Length > 10)
                    throw new ArgumentException("Kontonummer darf weder leer noch länger als 10 Zeichen sein.");
                kontonummer = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Unlike Adresscode and Kontonummer, IBAN and BIC take any value, including null and
        /// empty, without checks.
        /// </summary>
        string iban;

        public string Iban
        {
            get { return iban; }
            set
            {
                if (iban == value) return;
                iban = value;
                Changed = true;
            }
        }

        string bic;

        public string Bic
        {
            get { return bic; }
            set 
            {
                if (bic == value) return;
                bic = value;
                Changed = true;
            }
        }

        bool isStandard;

        public bool IsStandard
        {
            get {return isStandard;}
            set
            {
                if (isStandard == value)
                    return;
                isStandard = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Starts as the default DateTime value, so setting that same default later does not mark
        /// the object changed.
        /// </summary>
        DateTime ibancheckdate = new DateTime();

        public DateTime Ibancheckdate
        {
            get { return ibancheckdate; }
            set
            {
                if (ibancheckdate == value) return;
                ibancheckdate = value;
                Changed = true;
            }
        }

        UebernahmeKennzeichen ibanherkunft;

        public UebernahmeKennzeichen Ibanherkunft
        {
            get { return ibanherkunft; }
            set 
            {
                if (ibanherkunft == value) return;
                ibanherkunft = value;
                Changed = true;
            }
        }

        string ibanchecksb;

        public string Ibanchecksb
        {
            get { return ibanchecksb; }
            set 
            {
                if (ibanchecksb == value) return;
                ibanchecksb = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Set to true by every setter that alters a value and by ResetKontonummer.
        /// </summary>
        bool changed;

        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        /// <summary>
        /// A null kontonummer formats as empty text; e.g. BLZ 10020030 with account 12345 gives
        /// "BLZ: 10020030 Konto: 12345".
        /// </summary>
        public override string ToString()
        {
            return String.Format("BLZ: {0} Konto: {1}",
                bankleitzahl, kontonummer);
        }

        /// <summary>
        /// Clears the account number to null, which the Kontonummer setter would refuse. A second
        /// call finds it already null and leaves Changed as it is.
        /// </summary>
        public void ResetKontonummer()
        {
            if (kontonummer == null) return;
            kontonummer = null;
            Changed = true;
        }
    }

    /// <summary>
    /// The internal constructor means instances can only be created inside this assembly.
    /// </summary>
    [Serializable]
    public class Bankverbindungen : List<Bankverbindung>
    {
        internal Bankverbindungen()
        { }

        /// <summary>
        /// Returns the first entry with a matching ID, or null when none matches.
        /// </summary>
        public Bankverbindung GetVerbindung(int id)
        {
            return Find(delegate(Bankverbindung v) { return v.ID == id; } );
        }

        /// <summary>
        /// An empty list gives null. Otherwise the earliest entry flagged IsStandard wins, and
        /// without any flag the first entry is returned; e.g. [A, B*, C*] yields B and [A, B]
        /// yields A.
        /// </summary>
        public Bankverbindung Standard
        {
            get
            {
                if (Count == 0)
                    return null;
                Bankverbindung result = Find(delegate(Bankverbindung b) { return b.IsStandard; });
                if (result != null)
                    return result;
                return this[0];
            }
        }

    }
}
