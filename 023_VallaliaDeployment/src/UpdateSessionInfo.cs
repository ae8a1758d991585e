using System;
using System.Runtime.Serialization;

namespace Vallalia.Deployment
{
    /// <summary>
    /// The data of an update session that the service hands to the update client and the
    /// installer host. The running session on the service side is <see cref="UpdateSession"/>.
    /// </summary>
    [DataContract]
    public class UpdateSessionInfo
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public int ClientProcessId { get; set; }

        /// <summary>
        /// Set when the package brings newer update components; the service then updates itself
        /// before the installer may start.
        /// </summary>
        [DataMember]
        public bool UpdateNeeded { get; set; }

        [DataMember]
        public bool IsTerminalServer { get; set; }

        [DataMember]
        public bool IsUserLocalAdmin { get; set; }
    }
}
