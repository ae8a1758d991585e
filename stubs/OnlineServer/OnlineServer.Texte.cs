// Stand-in for the online services server, a posting's documents, comments and text blocks (068 BuchungManagement, TextbausteineForm, KontoblattDataModel) (see OnlineServer.cs).
using System.Xml;

namespace Vallalia.Stubs.OnlineServer
{
    public sealed partial class OnlineServer
    {
        /// <summary>Runs an operation of this group; null for any other operation.</summary>
        private string DispatchTexte(string account, string operation, XmlElement call)
        {
            return null;
        }
    }
}
