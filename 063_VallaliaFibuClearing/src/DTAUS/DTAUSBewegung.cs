/*
 * Holds one payment movement for DTAUS clearing: the ordering party and recipient bank data, the
 * personal account, gross and payment amounts, discount data, cost objects, document data and
 * purpose text, plus a processing result and a taken-over flag that are set from outside. The full
 * constructor copies every argument into its field without checks, and the properties give plain
 * read and write access. CompareTo defines the sort order of movements. It compares ordering-party
 * bank code and account, recipient bank code and account and personal account, each ascending.
 * After that it compares the amounts, in a direction chosen by the static
 * DTAUSExport.guthabenAbrechnen flag, which is read at comparison time.
 */
using System;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    // IDTAUSBewegung is declared once, in DTAUSUtils.cs (the fuller copy; Steuerschl of the copy that stood here is merged in there)

    public class DTAUSBewegung : IDTAUSBewegung, IComparable
    {
        /// <summary>
        /// Plain public field, false after construction; no member of this class reads or writes
        /// it.
        /// </summary>
        public bool Uebernommen;
        /// <summary>
        /// Starts as an empty string, not null; no member of this class reads or writes it.
        /// </summary>
        public string oposBuchungsText = string.Empty;

        /// <summary>
        /// No constructor sets this, so it is 0 until code in the same assembly assigns it.
        /// </summary>
        internal int position;
        private VerarbeitungsErgebnis ergebnis;
        /// <summary>
        /// These empty-string initializers only last for the parameterless constructor; the full
        /// constructor overwrites verwendungszweck, belegnummer and kundennummer with its
        /// arguments, which may be null.
        /// </summary>
        private string verwendungszweck = string.Empty;
        private int steuerschl;
        private decimal betrag;
        private KennzeichenZahlung schluessel;
        private long auftraggeberKto;
        private long auftraggeberBlz;
        private string auftraggeberName;
        private long empfaengerKto;
        private long empfaengerBlz;
        private string empfaengerName;
        private long personenKonto;
        private decimal zahlBetrag;
        private decimal skontoBetrag;
        private int skontoStS;
        private uint kostenstelle;
        private uint kostentraeger;
        /// <summary>
        /// Neither constructor fills this array, so it stays null until set through VwZwArr and
        /// readers must allow for null.
        /// </summary>
        private string[] vwZwArr;
        private string belegnummer = string.Empty;
        private DateTime belegdatum;
        private uint kennz13b;

        private string kundennummer = string.Empty;
        private string manuellerVerwendungsZweck;

        private int erfassungszeitraum;

        /// <summary>
        /// Leaves every field at its default: amounts, accounts and keys are zero, the two names,
        /// the purpose array and the manual purpose are null, and only the fields with initializers
        /// hold empty strings.
        /// </summary>
        public DTAUSBewegung()
        {
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any call fails to compile; it forwards to the
        /// full constructor with an empty customer number, an empty manual purpose and 0 as
        /// Erfassungszeitraum.
        /// </summary>
        [Obsolete("Nicht mehr verwenden, Überladung mit Kundennummer und ManuellerVerwendungszweck verwenden!", true)]
        public DTAUSBewegung(long agBlz, long agKto, string agName, long empfBlz, long empfKto, string empfName, DateTime belDatum, string belNummer, long persKto, decimal betrag, decimal zahlBetrag, decimal skontoBetrag, int skontoStSchl, uint kz13b, uint kost, uint kotr, KennzeichenZahlung zahlSchl, string vwZweck)
            : this (agBlz, agKto, agName, empfBlz, empfKto, empfName, belDatum, belNummer, persKto, betrag, zahlBetrag, skontoBetrag, skontoStSchl, kz13b, kost, kotr, zahlSchl, vwZweck, string.Empty, string.Empty, 0)
        {
 
        }

        /// <summary>
        /// Assigns each argument one to one; Steuerschl, VwZwArr, Ergebnis, Uebernommen and
        /// position are not set here and keep their defaults.
        /// </summary>
        public DTAUSBewegung(long agBlz, long agKto, string agName, long empfBlz, long empfKto, string empfName, DateTime belDatum, string belNummer, long persKto, decimal betrag, decimal zahlBetrag, decimal skontoBetrag, int skontoStSchl, uint kz13b, uint kost, uint kotr, KennzeichenZahlung zahlSchl, string vwZweck, string kundenNr, string manuellerVZ, int erfassungszeitraum)
        {
            this.auftraggeberBlz = agBlz;
            this.auftraggeberKto = agKto;
            this.auftraggeberName = agName;
            this.empfaengerBlz = empfBlz;
            this.empfaengerKto = empfKto;
            this.empfaengerName = empfName;
            this.belegdatum = belDatum;
            this.belegnummer = belNummer;
            this.personenKonto = persKto;
            this.betrag = betrag;
            this.zahlBetrag = zahlBetrag;
            this.skontoBetrag = skontoBetrag;
            this.skontoStS = skontoStSchl;
            this.kennz13b = kz13b;
            this.kostenstelle = kost;
            this.kostentraeger = kotr;
            this.schluessel = zahlSchl;
            this.verwendungszweck = vwZweck;
            this.kundennummer = kundenNr;
            this.manuellerVerwendungsZweck = manuellerVZ;
            this.erfassungszeitraum = erfassungszeitraum;
        }
        #region Properties

        public VerarbeitungsErgebnis Ergebnis
        {
            get { return ergebnis; }
            set { ergebnis = value; }
        }

        public string Verwendungszweck
        {
            get { return verwendungszweck; }
            set { verwendungszweck = value; }
        }

        /// <summary>
        /// Neither constructor sets this key, so it reads 0 until assigned.
        /// </summary>
        public int Steuerschl
        {
            get { return steuerschl; }
            set { steuerschl = value; }
        }

        public decimal Betrag
        {
            get { return betrag; }
            set { betrag = value; }
        }

        public KennzeichenZahlung Schluessel
        {
            get { return schluessel; }
            set { schluessel = value; }
        }

        public long AuftraggeberKto
        {
            get { return auftraggeberKto; }
            set { auftraggeberKto = value; }
        }

        public long AuftraggeberBlz
        {
            get { return auftraggeberBlz; }
            set { auftraggeberBlz = value; }
        }

        public string AuftraggeberName
        {
            get { return auftraggeberName; }
            set { auftraggeberName = value; }
        }

        public long EmpfaengerKto
        {
            get { return empfaengerKto; }
            set { empfaengerKto = value; }
        }

        public long EmpfaengerBlz
        {
            get { return empfaengerBlz; }
            set { empfaengerBlz = value; }
        }

        public string EmpfaengerName
        {
            get { return empfaengerName; }
            set { empfaengerName = value; }
        }

        public long PersonenKonto
        {
            get { return personenKonto; }
            set { personenKonto = value; }
        }

        public decimal Zahlbetrag
        {
            get { return zahlBetrag; }
            set { zahlBetrag = value; }
        }

        public decimal Skontobetrag
        {
            get { return skontoBetrag; }
            set { skontoBetrag = value; }
        }

        public int SkontoStS
        {
            get { return skontoStS; }
            set { skontoStS = value; }
        }

        public uint Kostenstelle
        {
            get { return kostenstelle; }
            set { kostenstelle = value; }
        }

        public uint Kostentraeger
        {
            get { return kostentraeger; }
            set { kostentraeger = value; }
        }

        public string[] VwZwArr
        {
            get { return vwZwArr; }
            set { vwZwArr = value; }
        }

        public string BelegNummer
        {
            get { return belegnummer; }
            set { belegnummer = value; }
        }

        public DateTime BelegDatum
        {
            get { return belegdatum; }
            set { belegdatum = value; }
        }

        public uint Kennz13b
        {
            get { return kennz13b; }
            set { kennz13b = value; }
        }
        #endregion

        #region IComparable Member

        /// <summary>
        /// Sorting with this groups movements with the same ordering account, recipient account and
        /// personal account next to each other; it returns 0 only when all five keys and both
        /// amounts are equal.
        /// </summary>
        public int CompareTo(object wert)
        {
            // A direct cast, so an argument of any other type throws InvalidCastException, while
            // null passes through and is handled at the end.
            DTAUSBewegung bew = (DTAUSBewegung) wert;

            if (bew != null)
            {
                // Each key is tested with Equals first and only then compared, so the first
                // differing key decides; equal bank codes but ordering accounts 100 and 200 give a
                // negative result.
                if (!this.AuftraggeberBlz.Equals(bew.AuftraggeberBlz))
                {
                    return this.AuftraggeberBlz.CompareTo(bew.AuftraggeberBlz);
                }
                if (!this.AuftraggeberKto.Equals(bew.AuftraggeberKto))
                {
                    return this.AuftraggeberKto.CompareTo(bew.AuftraggeberKto);
                }
                if (!this.EmpfaengerBlz.Equals(bew.EmpfaengerBlz))
                {
                    return this.EmpfaengerBlz.CompareTo(bew.EmpfaengerBlz);
                }
                if (!this.EmpfaengerKto.Equals(bew.EmpfaengerKto))
                {
                    return this.EmpfaengerKto.CompareTo(bew.EmpfaengerKto);
                }

                // unterschiedliches Personenkonto
                if (this.PersonenKonto < bew.PersonenKonto)
                {
                    // Personal accounts are compared by hand and give the same ascending result as
                    // the keys above.
                    return -1;
                }
                if (this.PersonenKonto > bew.PersonenKonto)
                {
                    return 1;
                }
                else
                {
                    #region gleiches Person // gleiche andere Merkmale
                    // The static flag is read on every call, so it must keep one value for a whole
                    // sort; when it is set, smaller payment amounts come first, then smaller gross
                    // amounts.
                    if (DTAUSExport.guthabenAbrechnen)
                    {
                        if (this.Zahlbetrag > bew.Zahlbetrag)
                        {
                            return 1;
                        }
                        else if (this.Zahlbetrag < bew.Zahlbetrag)
                        {
                            return -1;
                        }
                        else
                        {
                            // gleicher Zahlbetrag
                            if (this.Betrag > bew.Betrag)
                            {
                                return 1;
                            }
                            else if (this.Betrag < bew.Betrag)
                            {
                                return -1;
                            }
                            else
                            {
                                // gleicher Betrag
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        // Without the flag the amount order is reversed: payment amounts 20 and 10
                        // for the same accounts put the 20 first, and equal payment amounts put
                        // the larger gross amount first.
                        if (this.Zahlbetrag < bew.Zahlbetrag)
                        {
                            return 1;
                        }
                        else if (this.Zahlbetrag > bew.Zahlbetrag)
                        {
                            return -1;
                        }
                        else
                        {
                            // gleicher Zahlbetrag
                            if (this.Betrag < bew.Betrag)
                            {
                                return 1;
                            }
                            else if (this.Betrag > bew.Betrag)
                            {
                                return -1;
                            }
                            else
                            {
                                // gleicher Betrag
                                return 0;
                            }
                        }
                    }
                    #endregion
                }
            }
            // Reached only when the argument is null, so every movement sorts after null.
            return 1;
        }
        #endregion

        /// <summary>
        /// Like the other string fields this can be null after the full constructor, because
        /// arguments are stored unchecked.
        /// </summary>
        public string Kundennummer
        {
            get { return kundennummer; }
            set { kundennummer = value; }
        }

        public string ManuellerVerwendungszweck
        {
            get { return manuellerVerwendungsZweck; }
            set { manuellerVerwendungsZweck = value; }
        }

        public int Erfassungszeitraum
        {
            get { return erfassungszeitraum;  }
            set { erfassungszeitraum = value;  }
        }
    }
}
