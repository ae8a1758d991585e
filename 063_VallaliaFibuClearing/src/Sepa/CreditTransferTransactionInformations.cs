using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    class CreditTransferTransactionInformations : System.Collections.Generic.List<CreditTransferTransactionInformation>
    {
    }
}
