using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.OsTools.Io
{
    /// <summary>
    /// IBAN check as the statement readers call it (well-formed, check digits mod 97).
    /// </summary>
    public static class IbanChecker
    {
        public static bool ISIBAN(string iban) => iban.IsIban();
    }
}
