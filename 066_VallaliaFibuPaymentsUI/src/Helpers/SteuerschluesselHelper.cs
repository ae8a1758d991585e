using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.UI.Helpers
{
    /// <summary>
    /// The tax keys the payment checks treat specially (written from the callers in the validators,
    /// OposAusgleichService and OposAusgleichEditViewModel).
    /// </summary>
    internal static class SteuerschluesselHelper
    {
        /// <summary>The tax block key ("Steuersperre (99)"), which is no valid key for a payment.</summary>
        public const long SteuerbefreitId = 99;

        /// <summary>
        /// The keys of the OSS special report, whose discount cannot be booked automatically.
        /// The first commit names no key numbers for them, so the set is empty.
        /// </summary>
        public static readonly HashSet<long> SondermeldungIds = new HashSet<long>();
    }
}
