/*
 * Lets dictionaries and sets treat two DtausLogKey instances as one key when all six fields match,
 * using the same test as DtausLogKey.Equals.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Clearing
{
    class DtausLogKeyComparer : IEqualityComparer<DtausLogKey>
    {
        public bool Equals(DtausLogKey x, DtausLogKey y)
        {
            if (x.Bic.Equals(y.Bic))
            {
                if (x.Blz.Equals(y.Blz) && x.Iban.Equals(y.Iban))
                {
                    if (x.Konto.Equals(y.Konto) && x.Kz.Equals(y.Kz))
                    {
                        if (x.Uebernahme.Equals(y.Uebernahme))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public int GetHashCode(DtausLogKey obj)
        {
            // Hashes one string built from all six fields, so equal keys always give equal hashes.
            return (obj.Bic + obj.Blz + obj.Iban + obj.Konto + obj.Kz + obj.Uebernahme).GetHashCode();
        }
    }
}
