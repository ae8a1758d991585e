/*
 * Bundles a bank code, account, Bic, Iban, a Kz code and a transfer date into one key, and treats
 * two keys as equal only when all six match. Strings compare case-sensitively and the date
 * compares to the tick. Hashed collections group these keys through DtausLogKeyComparer, which
 * applies the same six-field test.
 */
using System;

namespace Vallalia.Fibu.Clearing
{
    internal class DtausLogKey : IEquatable<DtausLogKey>
    {
        private long blz;
        private long konto;
        private string bic;
        private string iban;
        private string kz;
        private DateTime uebernahme;

        internal DtausLogKey(long pblz, long pkonto, string pbic, string piban, string kennzeichen, DateTime puebernahme)
        {
            bic = pbic;
            blz = pblz;
            iban = piban;
            konto = pkonto;
            kz = kennzeichen;
            uebernahme = puebernahme;
        }

        public long Blz { get => blz; set => blz = value; }
        public long Konto { get => konto; set => konto = value; }
        public string Bic { get => bic; set => bic = value; }
        public string Iban { get => iban; set => iban = value; }
        public string Kz { get => kz; set => kz = value; }
        public DateTime Uebernahme { get => uebernahme; set => uebernahme = value; }

        /// <summary>
        /// The nested tests stop at the first field that differs. Bic, Iban and Kz are read from
        /// this instance, so they must be non-null here.
        /// </summary>
        public bool Equals(DtausLogKey other)
        {
            if (Bic.Equals(other.Bic))
            {
                if (Blz.Equals(other.Blz) && Iban.Equals(other.Iban))
                {
                    if (Konto.Equals(other.Konto) && Kz.Equals(other.Kz))
                    {
                        if (Uebernahme.Equals(other.Uebernahme))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
