using System;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// Key of the bank list: the bank code with the BIC, since one code can stand for several BICs.
    /// The BIC is compared without case; a missing BIC equals an empty one.
    /// </summary>
    [Serializable]
    public class BankKey : IEquatable<BankKey>
    {
        public BankKey(uint bankleitzahl, string bic)
        {
            Bankleitzahl = bankleitzahl;
            BIC = bic ?? string.Empty;
        }

        public uint Bankleitzahl { get; }

        public string BIC { get; }

        public bool Equals(BankKey other)
        {
            return other != null && Bankleitzahl == other.Bankleitzahl && string.Equals(BIC, other.BIC, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BankKey);
        }

        public override int GetHashCode()
        {
            return Bankleitzahl.GetHashCode() ^ StringComparer.OrdinalIgnoreCase.GetHashCode(BIC);
        }

        public override string ToString()
        {
            return Bankleitzahl + " " + BIC;
        }
    }
}
