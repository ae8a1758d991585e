using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Deployment
{
    /// <summary>
    /// A process that holds files the installer must replace; sent to the update client, which
    /// asks the user what to do about it.
    /// </summary>
    [DataContract]
    public sealed class BlockingProcessInfo
    {
        [DataMember]
        public int ProcessId { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public string MainWindowTitle { get; set; }

        [DataMember]
        public int SessionId { get; set; }

        public static BlockingProcessInfo FromProcess(Process process)
        {
            if (process == null)
                throw new ArgumentNullException(nameof(process));

            var info = new BlockingProcessInfo { ProcessId = process.Id, ProcessName = process.ProcessName };
            try
            {
                info.MainWindowTitle = process.MainWindowTitle;
                info.SessionId = process.SessionId;
            }
            catch (Exception ex)
            {
                // A process that ended meanwhile keeps only its id and name.
                Trace.TraceWarning("Prozess {0}: {1}", process.Id, ex.Message);
            }
            return info;
        }

        public override string ToString() => $"{ProcessName} ({ProcessId})";
    }
}
