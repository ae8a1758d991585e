using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    class DebtorAccount
    {
        internal AccountIdentification Id { get; set; } = new AccountIdentification();
    }
}
