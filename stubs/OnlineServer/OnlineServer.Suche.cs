// Stand-in for the online services server, the account sheet's search, the asset wizard and the foreign VAT id check (068 KontoblattDataModel, BuchungMaskeManagement) (see OnlineServer.cs).
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchSuche(string account, string operation, XmlElement call)
        {
            return null;
        }
    }
}
