using System;
using System.Xml;

namespace Vallalia.Fibu.Clearing.Sepa
{
    /// <summary>
    /// The instructed amount of a transaction, in EUR.
    /// </summary>
    class Amount
    {
        internal decimal InstdAmt { get; set; }
    }
}
