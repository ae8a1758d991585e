using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Vallalia.Kanzlei;

namespace Vallalia.ServiceModel
{

    internal static class CommunicationExtensions
    {
        /// <summary>
        /// Erhöht den Timeoutwert vorübergehend auf den angegebenen Wert.
        /// </summary>
        /// <param name="manager">Der Dienstmanager, für den ein Timeout übergeben werden soll.</param>
        /// <param name="operationTimeout">Der neue Timeoutwert.</param>
        /// <param name="methodName">Bezeichnung des aufrufenden Programmelements.</param>
        /// <returns>Eine <see cref="IDisposable"/>-Instanz, die dafür verantwortlich ist, den spezifizierten Wert bei ihrer Freigabe wiederherzustellen.</returns>
        internal static IDisposable StartLongOperation(this IIndexingServiceManager manager, TimeSpan operationTimeout, [CallerMemberName]string methodName=null)
        {
            return StartLongOperation(manager as IContextChannel, operationTimeout, methodName);
        }

        /// <summary>
        /// Erhöht den Timeoutwert vorübergehend auf den angegebenen Wert.
        /// </summary>
        /// <param name="channel">Der Kanal für den ein Timeout übergeben werden soll.</param>
        /// <param name="operationTimeout">Der neue Timeoutwert.</param>
        /// <param name="methodName">Bezeichnung des aufrufenden Programmelements.</param>
        /// <returns>Eine <see cref="IDisposable"/>-Instanz, die dafür verantwortlich ist, den spezifizierten Wert bei ihrer Freigabe wiederherzustellen.</returns>
        internal static IDisposable StartLongOperation(this IContextChannel channel, TimeSpan operationTimeout, [CallerMemberName]string methodName = null)
        {
            if (channel != null)
                return new TimeoutManager(channel, operationTimeout, methodName);

            return null;
        }

        private sealed class TimeoutManager : IDisposable
        {
            private readonly DateTime startTime;
            private readonly IContextChannel channel;
            private readonly TimeSpan operationTimeout;
            private readonly string methodName;
            private readonly TimeSpan oldTimeout;

            internal TimeoutManager(IContextChannel channel, TimeSpan operationTimeout, string methodName)
            {
                this.startTime = DateTime.Now;
                this.channel = channel;
                this.operationTimeout = operationTimeout;
                this.methodName = methodName;
                this.oldTimeout = channel.OperationTimeout;
                channel.OperationTimeout = operationTimeout;
            }

            public void Dispose()
            {
                try
                {
                    var end = DateTime.Now;
                    Trace.TraceInformation("{0} started at {1} with a timeout of {2:N0} seconds finished at {3} in {4:N0} ms. ",
                        this.methodName, this.startTime,
                        this.operationTimeout.TotalSeconds, end,
                        (end - this.startTime).TotalMilliseconds);
                    this.channel.OperationTimeout = this.oldTimeout;
                }
                catch { }
            }

        }
    }
}
