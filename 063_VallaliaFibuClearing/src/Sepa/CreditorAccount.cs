using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    class CreditorAccount
    {
        internal AccountIdentification Id { get; set; } = new AccountIdentification();
    }
}
