/*
 * Holds payment details for open items, keyed by document number, counter and period, and finds
 * the best match for a lookup. GetElement tries the exact key first, then any entry with the same
 * document number, and then a loose text match. A loose match returns a new copy that carries the
 * queried key values. OposZahlungsInfoKey supplies equality and hashing for the dictionary, plus
 * an ordering by period, then counter, then document number.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Zahlungsverkehr
{
    public class OposZahlungsInfos
    {
        private Dictionary<OposZahlungsInfoKey, OposZahlungsInfo> zahlungsInfos = new Dictionary<OposZahlungsInfoKey, OposZahlungsInfo>();

        /// <summary>
        /// Adding a key that is already present throws instead of replacing the stored entry.
        /// </summary>
        public void AddElement(OposZahlungsInfoKey key, OposZahlungsInfo element)
        {
            if (zahlungsInfos.ContainsKey(key))
            {
                throw new InvalidOperationException("Das Elememt mit dem Schlüssel ist bereits enthalten!");
            }

            zahlungsInfos.Add(key, element);
        }

        public OposZahlungsInfo GetElement(string beleg, UInt16 zaehler, UInt16 zeitraum)
        {
            OposZahlungsInfoKey key = new OposZahlungsInfoKey(beleg, zaehler, zeitraum);

            if (zahlungsInfos.ContainsKey(key))
            {
                return zahlungsInfos[key];
            }
            else
            {
                // If the exact key is missing, the first entry found with the same document number
                // is returned as stored, with its own counter and period.
                foreach (KeyValuePair<OposZahlungsInfoKey, OposZahlungsInfo> e in zahlungsInfos)
                {
                    if (e.Key.Belegnummer == beleg)
                    {
                        return e.Value;
                    }
                }

                foreach (KeyValuePair<OposZahlungsInfoKey, OposZahlungsInfo> e in zahlungsInfos)
                {
                    // A document number starting with "RL" in any letter case matches the first
                    // entry found. Otherwise one number must contain the other, so a query for
                    // "1234" matches a stored "R1234".
                    if (beleg.ToUpper().StartsWith("RL") || e.Key.Belegnummer.Contains(beleg) || beleg.Contains(e.Key.Belegnummer))
                    {
                        // The copy keeps the bank and account data of the matched entry, takes the
                        // document number, counter and period from the query, and sets Lastschrift
                        // to 0.
                        OposZahlungsInfo ozi = new OposZahlungsInfo()
                        {
                            Bankleitzahl = e.Value.Bankleitzahl,
                            Banknummer = e.Value.Banknummer,
                            Belegnummer = beleg,
                            BIC = e.Value.BIC,
                            IBAN = e.Value.IBAN,
                            Kontonummer = e.Value.Kontonummer,
                            KzHauptbank = e.Value.KzHauptbank,
                            Lastschrift = 0,
                            PersonenKonto = e.Value.PersonenKonto,
                            Zähler = zaehler,
                            Zeitraumsnummer = zeitraum
                        };
                        return ozi;
                    }
                }
                return null;
            }
        }
    }

    public class OposZahlungsInfo
    {
        public string Belegnummer;
        public UInt64 PersonenKonto;
        public UInt16 Lastschrift;
        public UInt16 Zähler;
        public UInt16 Zeitraumsnummer;
        public UInt32 Bankleitzahl;
        public string BIC;
        public string IBAN;
        public string Kontonummer;
        public bool KzHauptbank;
        public UInt32 Banknummer;
    }

    /// <summary>
    /// The dictionary uses the default comparer, which calls the explicit IEquatable Equals and the
    /// GetHashCode override, so all three key fields decide equality.
    /// </summary>
    public class OposZahlungsInfoKey : IComparable<OposZahlungsInfoKey>, System.Collections.Generic.IEqualityComparer<OposZahlungsInfoKey>, IEquatable<OposZahlungsInfoKey>, IComparer<OposZahlungsInfoKey> 
    {
        public string Belegnummer;
        public UInt16 Zähler;
        public UInt16 Zeitraumsnummer;

        public OposZahlungsInfoKey(string beleg, UInt16 zaehler, UInt16 zeitraum)
        {
            this.Belegnummer = beleg;
            this.Zähler = zaehler;
            this.Zeitraumsnummer = zeitraum;
        }

        public bool Equals(OposZahlungsInfoKey other)
        {
            if (this.Belegnummer == other.Belegnummer &&
                this.Zähler == other.Zähler && 
                this.Zeitraumsnummer == other.Zeitraumsnummer)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Equals(OposZahlungsInfoKey x, OposZahlungsInfoKey y)
        {
            if (x.Belegnummer == y.Belegnummer &&
                x.Zähler == y.Zähler &&
                x.Zeitraumsnummer == y.Zeitraumsnummer)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// As with the override below, the hash comes from the document number alone, so keys that
        /// differ only in counter or period land in the same bucket and Equals separates them.
        /// </summary>
        public int GetHashCode(OposZahlungsInfoKey obj)
        {
            return obj.Belegnummer.GetHashCode();
        }

        public override int GetHashCode()
        {
            // A null document number hashes to 0.
            return Belegnummer == null ? 0 : Belegnummer.GetHashCode();
        }

        bool IEquatable<OposZahlungsInfoKey>.Equals(OposZahlungsInfoKey other)
        {
            if (this.Belegnummer == other.Belegnummer &&
                this.Zähler == other.Zähler &&
                this.Zeitraumsnummer == other.Zeitraumsnummer)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Keys sort by period first, then counter, then document number. For example, ("B",
        /// counter 1, period 1) sorts before ("A", counter 2, period 2) because period 1 is lower.
        /// </summary>
        public int CompareTo(OposZahlungsInfoKey other)
        {
            if (!this.Zeitraumsnummer.Equals(other.Zeitraumsnummer))
            {
                return this.Zeitraumsnummer.CompareTo(other.Zeitraumsnummer);

            }
            else if (!this.Zähler.Equals(other.Zähler))
            {
                return this.Zähler.CompareTo(other.Zähler);
            }
            else
            {
                return this.Belegnummer.CompareTo(other.Belegnummer);
            }
        }

        /// <summary>
        /// Uses the same ordering as CompareTo, applied to two given keys.
        /// </summary>
        public int Compare(OposZahlungsInfoKey x, OposZahlungsInfoKey y)
        {
            if (!x.Zeitraumsnummer.Equals(y.Zeitraumsnummer))
            {
                return x.Zeitraumsnummer.CompareTo(y.Zeitraumsnummer);

            }
            else if (!x.Zähler.Equals(y.Zähler))
            {
                return x.Zähler.CompareTo(y.Zähler);
            }
            else
            {
                return x.Belegnummer.CompareTo(y.Belegnummer);
            }
        }
    }
}
