using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// The Id of an account: its IBAN.
    /// </summary>
    class AccountIdentification
    {
        internal string Iban { get; set; } = string.Empty;
    }
}
