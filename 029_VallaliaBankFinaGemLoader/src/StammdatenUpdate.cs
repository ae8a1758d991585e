/*
 * A [Serializable] container bundling municipality addresses and rate sets keyed by a uint number,
 * tax-office data keyed by uint, bank data keyed by BankKey, and a LetzteBereitstellung date. Each
 * property reads and writes its backing field directly and hands out the stored dictionary itself,
 * so changes made through a getter affect this object. The fields stay null until they are set.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.BankFinaGem.Loader
{
    [Serializable]
    public class StammdatenUpdate
    {
        public Dictionary<uint, GemeindeAdresse> GemAdressen
        {
            get { return gemAdressen; }
            set { gemAdressen = value; }
        }

        public Dictionary<uint, GemeindeHebesaetze> GemHebesaetze
        {
            get { return gemHebesaetze; }
            set { gemHebesaetze = value; }
        }

        public Dictionary<uint, FinanzamtsDaten> Finanzaemter
        {
            get { return finanzaemter; }
            set { finanzaemter = value; }
        }

        public Dictionary<BankKey, BankDaten> Banken
        {
            get { return banken; }
            set { banken = value; }
        }

        public DateTime LetzteBereitstellung
        {
            get { return letzteBereitstellung; }
            set { letzteBereitstellung = value; }
        }

        private Dictionary<uint, GemeindeAdresse> gemAdressen;
        private Dictionary<uint, GemeindeHebesaetze> gemHebesaetze;
        private Dictionary<uint, FinanzamtsDaten> finanzaemter;
        private Dictionary<BankKey, BankDaten> banken;
        private DateTime letzteBereitstellung;
    }
}
