// Stand-in for the online services server, the booking mask's checks (068 UStVAGeneratorInternal, BuchungMaskeManagement, KontoauszugsmanagerDataModel) (see OnlineServer.cs).
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchMaske(string account, string operation, XmlElement call)
        {
            return null;
        }
    }
}
