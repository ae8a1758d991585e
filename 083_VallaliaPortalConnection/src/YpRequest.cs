/*
 * Declares the callback that reports a RequestStatus, the TerminalServer concerned and a message.
 */
using System.Windows.Forms;
using Vallalia.Portal.Connection.Portal;

namespace Vallalia.Portal.Connection
{
    public delegate void rinetdStatus(RequestStatus status, TerminalServer ts, string message);  
}
