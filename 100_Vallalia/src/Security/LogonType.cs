using System;
using System.Xml.Serialization;

namespace Vallalia.Security
{
    /// <summary>
    /// Determines the authentication user rights.
    /// </summary>
    [Serializable]
    public enum LogonType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// This logon type is intended for batch servers, where processes may be executing on behalf of a user without their direct intervention. This type is also for higher performance servers that process many plaintext authentication attempts at a time, such as mail or Web servers. The <see cref="P:Vallalia.Security.User.Token"/> that is returned can only be used to impersonate on the local computer. This is the fastest logon type, as it requires no special trust for the handling of the user's credentials.
        /// </summary>
        Batch = 4,

        /// <summary>
        /// This logon type is intended for users who are interactively using the machine. This is the same as a terminal server client connecting and logging on to a terminal server. This logon type can generate a unique audit record that shows when the user logged on.
        /// </summary>
        Interactive = 2,

        /// <summary>
        /// This logon type is intended for high-performance servers to authenticate clear text passwords. The LogonUser function does not cache credentials for this logon type.
        /// </summary>
        Network = 3,

        /// <summary>
        /// Indicates a service-type logon. The account provided must have the service privilege enabled.
        /// </summary>
        Service = 5,

        /// <summary>
        /// This logon type allows the caller to clone its current token and specify new credentials for outbound connections. The new logon session has the same local identifier but uses different credentials for other network connections.
        /// </summary>
        NewCredentials = 9,
    }
}
