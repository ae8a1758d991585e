using System;
using Vallalia.Util;

namespace Vallalia.Fibu.OPOS
{
    /// <summary>
    /// OPOS-Beleg
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Kto: {Kontonummer}, Beleg: {Belegnummer}, Belegdatum: {Belegdatum}")]
    public class OPOSBeleg : OPOSBase, IComparable<OPOSBeleg>
    {
        private string belegnummer;
        private DateTime belegdatum;
        private DateTime skontoZiel;
        private decimal skontoMaxBetragEuro;
        private DateTime faelligkeitsdatum;
        private bool mahnsperre;
        private int zeitraumsNummer;
        private int erfassungsNummer;
        private bool skontoKZ;
        private int zaehler;

        /// <summary> Neue OPOSBeleg-Instanz erstellen </summary>
        public OPOSBeleg()
        {

        }

        /// <summary>
        /// Belegnummer
        /// </summary>
        public string Belegnummer
        {
            get { return belegnummer; }
            internal set { belegnummer = value; }
        }

        /// <summary>
        /// Belegdatum
        /// </summary>
        public DateTime Belegdatum
        {
            get { return belegdatum; }
            internal set { belegdatum = value; }
        }

        /// <summary>
        /// Skonto-Ziel / Letzt-Datum für Skontoabzug
        /// </summary>
        public DateTime SkontoZiel
        {
            get { return skontoZiel; }
            internal set { skontoZiel = value; }
        }

        /// <summary>
        /// Skontobetrag zum Zieldatum (nur Skontofähiger Betrag), wie bereits in der Buchhaltung hinterlegt
        /// </summary>
        public decimal SkontoMaxBetragEuro
        {
            get { return skontoMaxBetragEuro; }
            internal set { skontoMaxBetragEuro = value; }
        }

        /// <summary>
        /// Fälligkeitsdatum
        /// </summary>
        public DateTime Faelligkeitsdatum
        {
            get { return faelligkeitsdatum; }
            set { faelligkeitsdatum = value; }
        }

        /// <summary>
        /// Mahnsperre gesetzt
        /// </summary>
        public bool Mahnsperre
        {
            get { return mahnsperre; }
            set { mahnsperre = value; }
        }

        /// <summary>
        /// Rechnungszeitraum 
        /// </summary>
        public int ZeitraumsNummer
        {
            get { return zeitraumsNummer; }
            set { zeitraumsNummer = value; }
        }

        /// <summary>
        /// Erfassungsnummer
        /// </summary>
        public int ErfassungsNummer
        {
            get { return erfassungsNummer; }
            set { erfassungsNummer = value; }
        }

        /// <summary> True, wenn der Beleg skontierfähig ist, sonst False </summary>
        public bool SkontoKZ
        {
            get { return skontoKZ; }
            set { skontoKZ = value; }
        }

        /// <summary> Zähler-Nummer des Belegs </summary>
        public int Zaehler
        {
            get { return zaehler; }
            set { zaehler = value; }
        }

        /// <summary>
	    /// Sortierungsfunktion nach Kontonummer, Belegdatum und Belegnummer
	    /// </summary>
        public int CompareTo(OPOSBeleg other)
        {
            // Sorting is by account number, then voucher date, then voucher number, so vouchers of
            // one account stay together in date order. Kontonummer is ulong and compares
            // numerically; a null Belegnummer on this side throws NullReferenceException once the
            // first two keys tie.
            int i = Kontonummer.CompareTo(other.Kontonummer);

            // Sortierung bei gleichem Kontonummer nach Belegdatum
            if (i == 0) i = Belegdatum.CompareTo(other.Belegdatum);

            // nur wenn auch die Datumsvergleiche nix ergeben
            if (i == 0) i = Belegnummer.CompareTo(other.Belegnummer);

            return i;
        }
    }
    /// <summary>
    /// Collection of OPOS_Belege
    /// </summary>
    public class OPOSBelegCollection<T> : System.Collections.Generic.IEnumerable<T> where T : OPOSBeleg
    {
        /// <summary>
        /// Lookup index by account, then voucher number. Add keeps it in step with belegList, so
        /// each voucher is in both structures exactly once.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ulong, System.Collections.Generic.Dictionary<string, T>> belegDict;
        /// <summary>
        /// Keeps the order in which vouchers were added; enumeration and Count read from this list,
        /// not from the dictionary.
        /// </summary>
        private readonly System.Collections.Generic.List<T> belegList;

        /// <summary>
        /// OPOSBelegCollection Konstruktor
        /// </summary>
        public OPOSBelegCollection()
        {
            belegList = new System.Collections.Generic.List<T>();
            belegDict = new System.Collections.Generic.Dictionary<ulong, System.Collections.Generic.Dictionary<string, T>>();
        }

        /// <summary>
        /// Anzahl der Belege
        /// </summary>
        public int Count
        {
            get => belegList.Count;
        }

        /// <summary>
        /// Hinzufügen eines Belegs zur aktuellen Collection
        /// </summary>
        /// <param name="beleg">OPOSBeleg</param>
        public void Add(T beleg)
        {
            // A null voucher number cannot be a dictionary key. Rejecting it here keeps both the
            // index and the list unchanged. An empty string is accepted.
            if (beleg.Belegnummer == null) throw new ArgumentException(String.Format("OPOSBeleg ohne Belegnummer für das Konto {0}", beleg.Kontonummer));

            if (belegDict.TryGetValue(beleg.Kontonummer, out System.Collections.Generic.Dictionary<string, T> belege))
            {
                // The check runs before anything is written, so a duplicate (account, voucher
                // number) pair leaves both the index and the list unchanged.
                if (belege.ContainsKey(beleg.Belegnummer)) throw new ArgumentException(String.Format("Für das Konto {0} wurde bereits ein Beleg mit der Nummer {1} hinzugefügt.", beleg.Kontonummer, beleg.Belegnummer));
                belege[beleg.Belegnummer] = beleg;
            }
            else
            {
                // This is the first voucher for the account, so its inner dictionary is created
                // and registered before the voucher goes in.
                belege = new System.Collections.Generic.Dictionary<string, T>();
                belegDict[beleg.Kontonummer] = belege;
                belege.Add(beleg.Belegnummer, beleg);
            }
            // The voucher is added to the list last, only after the index accepted it, so Count
            // never counts a rejected voucher.
            belegList.Add(beleg);
        }

        /// <summary>
        /// Hinzufügeneiner Liste von Belegen zur aktuellen Collection
        /// </summary>
        /// <param name="belege">OPOSBeleg</param>
        internal void AddRange(System.Collections.Generic.IEnumerable<T> belege)
        {
            // Vouchers are added one by one. If one fails, the ones before it stay in the
            // collection and the rest are not added.
            foreach (T beleg in belege)
                Add(beleg);
        }

        /// <summary>
        /// Ermittelt einen Beleg aus der Collection
        /// </summary>
        /// <param name="konto">Mandantenkonto, zugeordnet dem Kunden oder der Kunde selbst</param>
        /// <param name="belegnummer">Belegnr. i</param>
        /// <param name="beleg">OPOSBeleg</param>
        /// <returns>True, wenn der Beleg gefunden wurde, sonst False</returns>
        public bool TryGetBeleg(ulong konto, string belegnummer, out T beleg)
        {
            if (belegDict.TryGetValue(konto, out System.Collections.Generic.Dictionary<string, T> belege))
            {
                // A null voucher number makes Dictionary.TryGetValue throw ArgumentNullException
                // instead of returning false, but only when the account exists.
                return belege.TryGetValue(belegnummer, out beleg);
            }
            else
            {
                // With an unknown account, the out value is null and the voucher number is never
                // looked at.
                beleg = default;
                return false;
            }
        }

        /// <summary>
        /// Gibt an, ob ein Beleg in der Collection enthalten ist
        /// </summary>
        /// <param name="konto">Mandantenkonto, zugeordnet dem Kunden oder der Kunde selbst</param>
        /// <param name="belegnummer">Belegnr. i</param>
        /// <returns>True, wenn der gesuchte Beleg in der Collection enthalten wäre, sonst False</returns>
        public bool ContainsBeleg(ulong konto, string belegnummer)
        {
            return belegDict.TryGetValue(konto, out System.Collections.Generic.Dictionary<string, T> belege) && belege.ContainsKey(belegnummer);
        }

        /// <summary>
        /// Ermittelt einen Beleg aus der Collection
        /// </summary>
        /// <param name="konto">Mandantenkonto, zugeordnet dem Kunden oder der Kunde selbst</param>
        /// <param name="belegnummer">Belegnr. i</param>
        /// <returns>Wenn der Beleg in der Collection gefunden wurde, wird dieser zurückgegeben sonst null</returns>
        public T GetOPOSBeleg(ulong konto, string belegnummer)
        {
            // Returns null both when the account is unknown and when the voucher number is
            // missing; callers cannot tell the two cases apart.
            return TryGetBeleg(konto, belegnummer, out T beleg) ? beleg : null;
        }

        /// <summary>
        /// Ermittelt die Summe der Belege eines bestimmten Kontos
        /// </summary>
        /// <param name="konto">Mandantenkonto, zugeordnet dem Kunden oder der Kunde selbst</param>
        /// <returns>Summe der Belege des Kontos, sonst null</returns>
        public OPOSBase GetOPOSSum(ulong konto)
        {
            // An account with no vouchers gives null, not a zero total, so callers must check for
            // null.
            if (belegDict.TryGetValue(konto, out System.Collections.Generic.Dictionary<string, T> belege))
            {
                var row = new OPOSBase();
                row.Kontonummer = konto;
                // Totals are collected into a new OPOSBase stamped with the account number, so the
                // stored vouchers themselves are not touched. Summing goes in the inner
                // dictionary's order, not the order of addition.
                foreach (OPOSBase o in belege.Values)
                    OPOSBase.Sum(row, o);

                return row;
            }
            else
            {
                return null;
            }
        }

        /// <summary> Gibt einen Enumerator zurück, der die Collection durchläuft </summary>
        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            // Enumerates in the order vouchers were added, not in CompareTo order.
            return belegList.GetEnumerator();
        }

        /// <summary> Gibt einen Enumerator zurück, der die Collection durchläuft </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return belegList.GetEnumerator();
        }

    }

    /// <summary>
    /// OPOS-Beleg mit Skonto
    /// </summary>
    public class OPOSBelegSkonto : OPOSBeleg, IOPOSSkonto
    {
        private decimal skontoBetragEuro;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public OPOSBelegSkonto()
        {

        }

        /// <summary> Skontobetrag gesamt - nur für BelegSkonto relevant </summary>
        public decimal SkontoBetragEuro
        {
            get { return skontoBetragEuro; }
            set { skontoBetragEuro = value; }
        }

        /// <summary>
        /// Copies the key and discount fields into a new instance and carries the amounts over
        /// through OPOSBase.Sum. The result is a new object, not the same reference cast to another
        /// type. SkontoBetragEuro stays at 0.
        /// </summary>
        internal static OPOSBelegSkonto CastToSkontoBeleg(OPOSBeleg o)
        {
            OPOSBelegSkonto opos = new OPOSBelegSkonto()
            {
                Kontonummer = o.Kontonummer,                
                Belegnummer = o.Belegnummer,
                SkontoMaxBetragEuro = o.SkontoMaxBetragEuro,
                Belegdatum = o.Belegdatum,
                SkontoZiel = o.SkontoZiel
            };
            OPOSBase.Sum(opos, o);
            return opos;
        }

        /// <summary>
        /// Allows an explicit cast from OPOS. The cast builds a new object through
        /// CastToSkontoBeleg rather than converting the reference.
        /// </summary>
        public static explicit operator OPOSBelegSkonto(OPOS o)
        {
            return CastToSkontoBeleg(o);
        }
    }
}
