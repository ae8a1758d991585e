/*
 * Defines the status codes of an authentication run and the delegate that reports each status
 * together with a message.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using Vallalia.Portal.Connection.Api;
using Newtonsoft.Json;
using System.Security;
using Vallalia.Portal.Connection.Uploader;
using Vallalia.Portal.Connection.Portal;
using Newtonsoft.Json.Linq;


namespace Vallalia.Portal.Connection
{
    /// <summary>
    /// Byte-backed codes with gaps: 0 and 1 are progress steps, 50, 60 and 75 are outcomes, and
    /// Error takes 0xff, which is 255, the largest byte.
    /// </summary>
    public enum AuthenticationStatusEnum : byte
    {
        QueryServer = 0,
        ReadResponse = 1,
        FinishError = 50,
        FinishLogin = 60,
        MaintenanceWork = 75,
        Error = 0xff
    }

    public delegate void AuthenticationStautsChanged(AuthenticationStatusEnum status, string message);
}
