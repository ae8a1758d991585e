/*
 * Describes a currency by code and name, ranks some common currencies by a fixed priority, and
 * formats both for display.
 */
using System;

namespace DrariRia
{
    [Serializable]
    public class Currency
    {
        public string IsoAlphaCode { get; set; }

        public string Name { get; set; }

        public int Priority
        {
            get
            {
                // The match ignores case and a null code falls to the default, so "eur" gives 10
                // and null gives 0.
                switch (this.IsoAlphaCode?.ToUpperInvariant())
                {
                    case "EUR":
                        return 10;
                    case "USD":
                    case "CHF":
                    case "JPY":
                        return 5;
                    default:
                        return 0;
                }
            }
        }

        public override string ToString()
        {
            // With a code set this yields e.g. "EUR - Euro", otherwise only the name.
            if (!string.IsNullOrEmpty(this.IsoAlphaCode))
                return this.IsoAlphaCode + " - " + this.Name;
            else
                return this.Name;
        }
    }
}
