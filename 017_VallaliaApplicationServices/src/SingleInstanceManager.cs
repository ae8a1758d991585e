using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Vallalia.ApplicationServices
{
    /// <summary>
    /// Keeps a program to one running instance per name. The first instance publishes a
    /// RemoteCommunicator on an IPC channel; a later start finds the name taken and hands its
    /// request (activate, or any ApplicationMessage) to the first one, which raises
    /// ApplicationMessageReceived in the context (UI thread) that created the manager.
    /// </summary>
    public sealed class SingleInstanceManager : IDisposable
    {
        private const string ObjectUri = "SingleInstance";
        private static readonly TimeSpan DeliveryTimeout = TimeSpan.FromSeconds(5);

        private readonly string key;
        private readonly Mutex mutex;
        private readonly EventWaitHandle messageGotWaitHandle;
        private readonly bool isFirstInstance;
        private IpcServerChannel channel;
        private RemoteCommunicator communicator;
        private ObjRef published;
        private bool disposed;

        public SingleInstanceManager(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            this.key = MakeKey(name);
            this.mutex = new Mutex(true, @"Local\" + this.key, out this.isFirstInstance);
            this.messageGotWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, @"Local\" + this.key + "_got");

            if (this.isFirstInstance)
                Publish();
        }

        /// <summary>Raised in the first instance for each message a later start sends.</summary>
        public event EventHandler<ApplicationMessageReceivedEventArgs> ApplicationMessageReceived;

        public bool IsFirstInstance
        {
            get { return this.isFirstInstance; }
        }

        /// <summary>
        /// Lets the first instance come to the front and sends it an ActivateApplicationMessage.
        /// </summary>
        public void ActivateFirstInstance()
        {
            var remote = Connect();
            try
            {
                AllowSetForegroundWindow(remote.RemoteProcessId);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                // no window manager to ask outside Windows
            }
            Send(remote, new ActivateApplicationMessage());
        }

        /// <summary>
        /// Hands a message to the first instance; true once it arrived there.
        /// </summary>
        public bool SendApplicationMessage(ApplicationMessage message)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));
            return Send(Connect(), message);
        }

        public void Dispose()
        {
            if (this.disposed)
                return;
            this.disposed = true;

            if (this.communicator != null)
            {
                RemotingServices.Disconnect(this.communicator);
                this.communicator = null;
            }
            if (this.channel != null)
            {
                this.channel.StopListening(null);
                ChannelServices.UnregisterChannel(this.channel);
                this.channel = null;
            }
            if (this.isFirstInstance)
                this.mutex.ReleaseMutex();
            this.mutex.Close();
            this.messageGotWaitHandle.Close();
        }

        private void Publish()
        {
            IDictionary properties = new Hashtable();
            properties["name"] = this.key;
            properties["portName"] = this.key;
            properties["exclusiveAddressUse"] = false;
            var provider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Low };
            this.channel = new IpcServerChannel(properties, provider);
            ChannelServices.RegisterChannel(this.channel, false);

            this.communicator = new RemoteCommunicator(OnMessage, this.messageGotWaitHandle);
            this.published = RemotingServices.Marshal(this.communicator, ObjectUri, typeof(RemoteCommunicator));
        }

        private void OnMessage(object state)
        {
            var message = state as ApplicationMessage;
            if (message != null)
                this.ApplicationMessageReceived?.Invoke(this, new ApplicationMessageReceivedEventArgs(message));
        }

        private RemoteCommunicator Connect()
        {
            if (this.isFirstInstance)
                throw new InvalidOperationException("Dies ist die erste Instanz.");
            EnsureClientChannel();
            return (RemoteCommunicator)Activator.GetObject(typeof(RemoteCommunicator), "ipc://" + this.key + "/" + ObjectUri);
        }

        private bool Send(RemoteCommunicator remote, ApplicationMessage message)
        {
            byte[] data;
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, message);
                data = ms.ToArray();
            }

            remote.SendApplicationMessage(data);
            return this.messageGotWaitHandle.WaitOne(DeliveryTimeout);
        }

        private static readonly object ClientChannelLock = new object();
        private static IpcClientChannel clientChannel;

        private static void EnsureClientChannel()
        {
            lock (ClientChannelLock)
            {
                if (clientChannel != null)
                    return;
                IDictionary properties = new Hashtable();
                properties["name"] = "SingleInstanceClient" + Guid.NewGuid().ToString("N");
                clientChannel = new IpcClientChannel(properties, new BinaryClientFormatterSinkProvider());
                ChannelServices.RegisterChannel(clientChannel, false);
            }
        }

        /// <summary>
        /// A name fit for a mutex and a pipe: the user and the given name, hashed.
        /// </summary>
        private static string MakeKey(string name)
        {
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.UserName + "|" + name));
                var sb = new StringBuilder("Vallalia_");
                foreach (var b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool AllowSetForegroundWindow(int processId);
    }
}
