using System;
using System.Diagnostics;
using System.ServiceModel;

namespace Vallalia.Deployment
{
    /// <summary>
    /// A client of a session contract with a callback: it opens the channel on first use and
    /// again after it faulted, and closes it on Dispose.
    /// </summary>
    abstract class ServiceClient<TService, TCallback> : IDisposable
        where TService : class
        where TCallback : class
    {
        private readonly Uri address;
        private DuplexChannelFactory<TService> factory;
        private TService channel;

        protected ServiceClient(TCallback callback, string address)
        {
            CallbackInstance = callback ?? throw new ArgumentNullException(nameof(callback));
            this.address = ServiceAddress.Map(address);
            ProcessId = Process.GetCurrentProcess().Id;
        }

        protected TCallback CallbackInstance { get; }

        /// <summary>
        /// The id of this client's process, by which the service watches it.
        /// </summary>
        protected int ProcessId { get; }

        protected TService EnsureChannel()
        {
            if (channel is ICommunicationObject current && current.State != CommunicationState.Faulted && current.State != CommunicationState.Closed)
                return channel;

            Abort();
            factory = new DuplexChannelFactory<TService>(new InstanceContext(CallbackInstance), ServiceAddress.CreateBinding(), new EndpointAddress(address));
            channel = factory.CreateChannel();
            ((ICommunicationObject)channel).Open();
            return channel;
        }

        private void Abort()
        {
            (channel as ICommunicationObject)?.Abort();
            channel = null;
            factory?.Abort();
            factory = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            try
            {
                if (channel is ICommunicationObject current && current.State == CommunicationState.Opened)
                    current.Close(TimeSpan.FromSeconds(5));
                factory?.Close(TimeSpan.FromSeconds(5));
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
            }
            Abort();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
