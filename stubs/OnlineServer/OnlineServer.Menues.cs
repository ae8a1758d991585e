// Stand-in for the online services server, the booking window's menus and the mask's side paths (068 BuchungManagement, FibuJahreswechselManagement) (see OnlineServer.cs).
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchMenues(string account, string operation, XmlElement call)
        {
            return null;
        }
    }
}
