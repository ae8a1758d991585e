// Stand-in for the online services server, the booking window's and the account sheet's opening calls and reconciliation (068 BuchungForm, KontoblattDataModel) (see OnlineServer.cs).
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchKontoblatt(string account, string operation, XmlElement call)
        {
            return null;
        }
    }
}
