/*
 * Adds a euro cash-discount amount to the OPOSBase fields. Explicit conversions from OPOS and
 * OPOSBelegSkonto build a new instance, copy the account number, and pass the new instance and the
 * source to OPOSBase.Sum.
 */
using System;

namespace Vallalia.Fibu.OPOS
{
    [System.Diagnostics.DebuggerDisplay("Kto: {Kontonummer}")]
    public class OPOSSkonto : OPOSBase, IOPOSSkonto
    {
        private Decimal skontoBetragEuro;

        public OPOSSkonto()
        {
        }

        public Decimal SkontoBetragEuro
        {
            get { return this.skontoBetragEuro; }
            set { this.skontoBetragEuro = value; }
        }

        /// <summary>
        /// Neither conversion sets SkontoBetragEuro, so it stays 0 on the result.
        /// </summary>
        public static explicit operator OPOSSkonto(OPOS o)
        {
            OPOSSkonto skonto = new OPOSSkonto { Kontonummer = o.Kontonummer };
            OPOSBase.Sum(skonto, o);
            return skonto;
        }

        public static explicit operator OPOSSkonto(OPOSBelegSkonto o)
        {
            OPOSSkonto skonto = new OPOSSkonto { Kontonummer = o.Kontonummer };
            OPOSBase.Sum(skonto, o);
            return skonto;
        }
    }
}
