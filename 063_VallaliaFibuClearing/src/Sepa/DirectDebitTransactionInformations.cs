using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    class DirectDebitTransactionInformations : System.Collections.Generic.List<DirectDebitTransactionInformation>
    {
    }
}
