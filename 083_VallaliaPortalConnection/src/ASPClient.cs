/*
 * Declares the shared value types for the portal client: its style and kind, connection status,
 * actions and request outcomes. It also declares the ypRequest struct that bundles an action with
 * a TerminalServer, and a callback that receives a URL string.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using Vallalia.Portal.Connection.Api;
using Vallalia.Portal.Connection.Portal;
using Vallalia.Portal.Connection.Tacho;
using Vallalia.Portal.Connection.Uploader;
using Vallalia.Portal.Proxy.Api;

namespace Vallalia.Portal.Connection
{
    public enum ASPClientStyleEnum
    {
        NormalStyle = 0,

        NewStyle = 1
    }

    public enum ASPClientArtEnum
    {
        ASPClient,

        SkyManager
    }


    public enum ConStatus
    {
        connecting = 0,
        connected = 1,
        login = 2
    }

    public enum ActionEnum
    {
        start = 0,
        changeStatus,
        disconnect,
        alive
    }

    public enum RequestStatus
    {
        ok = 0,
        error
    }

    /// <summary>
    /// As a struct, ypRequest is copied on assignment; unset fields default to action start, status
    /// connecting and null strings.
    /// </summary>
    public struct ypRequest
    {
        public ActionEnum action;
        public TerminalServer ts;
        public string tsconid;
        public ConStatus status;
        public string loguser;
    }

    /// <summary>
    /// This enum is internal, having no access modifier. Its numbers do not match ActionEnum:
    /// Disconnect is 1 here but disconnect is 2 there, so casting between them by value changes the
    /// meaning.
    /// </summary>
    enum YellowePageAction
    {
        Start = 0,
        Disconnect = 1,
        KeepAlive = 2
    }

    public delegate void UpdateCallback(string url);
}
