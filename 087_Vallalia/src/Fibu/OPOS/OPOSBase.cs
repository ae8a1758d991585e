/*
 * Base for the euro amounts of one account, storing debit and credit and deriving the balance as
 * debit minus credit.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Fibu.OPOS
{
    [DebuggerDisplay("Kto: {Kontonummer}")]
    public class OPOSBase
    {
        public OPOSBase()
        { }

        private UInt64 kontonummer;
        private decimal betragEuroSoll;
        private decimal betragEuroHaben;

        #region properties
        public UInt64 Kontonummer
        {
            get { return kontonummer; }
            internal set { this.kontonummer = value; }
        }

        public decimal BetragEuroSoll
        {
            get { return betragEuroSoll; }
            internal set { this.betragEuroSoll = value; }
        }

        public decimal BetragEuroHaben
        {
            get { return betragEuroHaben; }
            internal set { this.betragEuroHaben = value; }
        }

        public decimal SaldoEuro
        {
            get { return BetragEuroSoll - BetragEuroHaben; }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Adds get's debit and credit into set, and its skonto amount too when both implement
        /// IOPOSSkonto; get is unchanged. Example: set 100/40 plus get 50/10 gives 150/50, balance
        /// 100.
        /// </summary>
        public static void Sum(OPOSBase set, OPOSBase get)
        {
            set.BetragEuroHaben += get.BetragEuroHaben;
            set.BetragEuroSoll += get.BetragEuroSoll;
            if (set is IOPOSSkonto && get is IOPOSSkonto)
                ((IOPOSSkonto)set).SkontoBetragEuro += ((IOPOSSkonto)get).SkontoBetragEuro;
        }
        #endregion
    }
}
