/*
 * Represents one message with a severity and a timestamp. Input is validated on creation, and each
 * notice gets an id from a static counter shared by all instances, so notices can be told apart
 * and ordered.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Vallalia.ServiceProcess
{
    [Serializable]
    [DebuggerDisplay("{Severity}: {Message}")]
    public class ServiceNotice
    {
        /// <summary>
        /// Shared by every instance. Interlocked.Increment gives concurrent constructors distinct
        /// ids, starting at 1.
        /// </summary>
        private static long lastId;

        private readonly long id;

        public ServiceNotice(ServiceNoticeSeverity severity, string message)
        {
            // Enum.IsDefined rejects values that are not named members, such as
            // (ServiceNoticeSeverity)99.
            if (!Enum.IsDefined(typeof(ServiceNoticeSeverity), severity))
            {
                throw new InvalidEnumArgumentException(nameof(severity), (int)severity, typeof(ServiceNoticeSeverity));
            }

            if (string.IsNullOrEmpty(message))
            {
                throw new ArgumentException("Kein Hinweistext angegeben.", nameof(message));
            }

            Severity = severity;
            Message = message;
            // Local time, not UTC.
            TimeStamp = DateTime.Now;
            id = Interlocked.Increment(ref lastId);
        }

        public long Id
        {
            get
            {
                return id;
            }
        }

        public ServiceNoticeSeverity Severity { get; private set; }

        public string Message { get; private set; }

        public DateTime TimeStamp { get; private set; }
    }
}
