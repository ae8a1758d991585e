// Stand-in for the online services server, the invoicing service's ledger lookups (see OnlineServer.cs): the WebFaktura
// operations of 046 FibuRepository that the article editors reach through 062 RuntimeEnvironment. LoadSachkonto answers
// the ledger account with its data through the project's 033 SachkontenManager, LoadSingleSteuerschluessel the tax key
// with its data through 033 SteuerschluesselManager (null when there is none).
using System.Collections.Generic;
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        private static readonly HashSet<string> FakturaFibuOperations = new HashSet<string> { "LoadSachkonto", "LoadSingleSteuerschluessel" };

        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchFakturaFibu(string operation, XmlElement call)
        {
            if (!FakturaFibuOperations.Contains(operation))
                return null;
            lock (_dataSync)
                return operation == "LoadSachkonto"
                    ? BoxResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.SachkontenManager")).LoadSachkonto(XmlConvert.ToInt64(Arg(call, "sachkontoId"))))
                    : BoxResult(operation, ((dynamic)Manager("Vallalia.Rechnungswesen.SteuerschluesselManager")).LoadSteuerschluessel(XmlConvert.ToInt64(Arg(call, "steuerschluesselId"))));
        }
    }
}
