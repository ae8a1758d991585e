/*
 * Implements the server end of a virtual channel for the current session: the constructor opens it
 * with WTSVirtualChannelOpen, queries its file handle and wraps that in an asynchronous
 * FileStream. The constructor then starts a read loop and sends a ClientInfoRequestMessage. Each
 * completed read goes to ReadEnded, which strips the PDU header, joins fragments in a MemoryStream
 * passed along as the async state, and hands whole messages to OnDataReady. OnDataReady raises
 * DataReceived once the client-info reply has arrived, then deserializes replies, links them to
 * the request in pendingRequests with the same Id, and raises MessageReceived. Events go through
 * syncContext when one is given, otherwise they run on the I/O callback thread. Writes are started
 * with BeginWrite and finished in WriteEnded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using Vallalia.Net.Messages;
using Microsoft.Win32.SafeHandles;

namespace Vallalia.Net
{
    // https://msdn.microsoft.com/en-us/library/system.runtime.constrainedexecution.criticalfinalizerobject(v=vs.110).aspx
    public class ServerVirtualChannel : CriticalFinalizerObject, IDisposable
    {
        //----------------------------------------------------------------------------------------------
        private readonly SynchronizationContext syncContext;
        /// <summary>
        /// Requests sent and still waiting for replies, keyed by request Id and guarded by
        /// syncRoot. SendRequest adds an entry, and the final part of the matching reply removes
        /// it.
        /// </summary>
        private readonly Dictionary<Int32, VirtualChannelRequestMessage> pendingRequests;
        private readonly object syncRoot;
        /// <summary>
        /// Sized CHANNEL_PDU_LENGTH and reused by every read; holds one PDU, header included.
        /// </summary>
        private Byte[] readBuffer;
        /// <summary>
        /// IntPtr.Zero means the channel is closed; CheckDisposed relies on this.
        /// </summary>
        private IntPtr channelHandle;
        private FileStream stream;
        private ClientInfo clientInfo;
        /// <summary>
        /// Set together with clientRespondend when the ClientInfoReplyMessage arrives;
        /// WaitForClientInfo blocks on it.
        /// </summary>
        private ManualResetEvent clientRespondedEvent;
        private Boolean clientRespondend;
        /// <summary>
        /// Dispose releases and clears it only when it is non-null.
        /// </summary>
        private Mutex mutexObj;
        //----------------------------------------------------------------------------------------------

        public event EventHandler<DataReceivedEventArgs> DataReceived;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Creates a new instance of <see cref="ServerVirtualChannel"/>.
        /// </summary>
        /// <param name="name">The name of the virtual channel (1-7 characters long).</param>
        /// <param name="syncContext">The <see cref="SynchronizationContext"/> instance used for raising events.</param>
        /// <exception cref="ArgumentException">name must contains between 1 and 7 characters.</exception>
        /// <exception cref="InvalidOperationException">Cant open a WTS_VIRTUAL_CHANNEL channel.</exception>
        public ServerVirtualChannel(String name, SynchronizationContext syncContext)
        {
            // Accepts names of 1 to 7 characters; anything else throws before any native call.
            if (String.IsNullOrEmpty(name) || name.Length > 7)
            {
                throw new ArgumentException("Der Name eines Virtual Channel muss aus 1 bis 7 Zeichen bestehen.", "name");
            }

            this.syncRoot = new Object();
            this.pendingRequests = new Dictionary<Int32, VirtualChannelRequestMessage>();
            this.Name = name;
            this.syncContext = syncContext;
            this.channelHandle = NativeMethods.WTSVirtualChannelOpen(NativeMethods.WTS_CURRENT_SERVER_HANDLE, -1, this.Name);

            if (this.channelHandle == IntPtr.Zero)
            {
                throw new InvalidOperationException("Cant open WTSVirtualChannel (NO POINTER).");
            }

            IntPtr ptr1 = IntPtr.Zero;
            Int32 bytesReturned = 0;
            // If the query fails, the channel is closed before throwing, so a failed constructor
            // leaves no open handle behind.
            if (!NativeMethods.WTSVirtualChannelQuery(this.channelHandle, WTS_VIRTUAL_CLASS.VirtualFileHandle, ref ptr1, ref bytesReturned))
            {
                NativeMethods.WTSVirtualChannelClose(this.channelHandle);
                this.channelHandle = IntPtr.Zero;
                throw new InvalidOperationException("WTSVirtualChannelQuery failed.");
            }

            // ptr1 points to memory holding the file handle; the handle is read out before
            // WTSFreeMemory releases that memory.
            IntPtr handle = Marshal.ReadIntPtr(ptr1);
            NativeMethods.WTSFreeMemory(ptr1);
            // ownsHandle is false, so disposing the stream does not close this handle; the channel
            // itself is closed by WTSVirtualChannelClose in Dispose.
            SafeFileHandle safeHandle = new SafeFileHandle(handle, false);
            this.readBuffer = new Byte[NativeMethods.CHANNEL_PDU_LENGTH];
            // isAsync is true, so BeginRead and BeginWrite run as overlapped I/O and complete on
            // callbacks.
            stream = new FileStream(safeHandle, FileAccess.ReadWrite, 8, true);
            // The first read passes null as its state, meaning no fragmented message is in
            // progress.
            stream.BeginRead(this.readBuffer, 0, this.readBuffer.Length, new AsyncCallback(this.ReadEnded), null);
            clientRespondedEvent = new ManualResetEvent(false);

            Trace.TraceInformation("{0} {1} opened.", this.GetType().Name, this.Name);
            ClientInfoRequestMessage request = new ClientInfoRequestMessage();
            // The client's ClientInfoReplyMessage later fills clientInfo and sets
            // clientRespondedEvent.
            this.SendRequest(request);
        }

        ~ServerVirtualChannel()
        {
            Dispose(false);
        }

        public String Name { get; private set; }

        public ClientInfo ClientInfo
        {
            get
            {
                // The first read blocks up to 5000 ms. If no reply has come by then, clientInfo is
                // still unset and is returned as it is.
                if (!clientRespondend)
                {
                    this.WaitForClientInfo(5000);
                }

                return this.clientInfo;
            }
        }

        public String ClientName
        {
            get
            {
                // Returns null when no client info is available instead of throwing.
                return this.ClientInfo?.MachineName;
            }
        }

        public Boolean WaitForClientInfo(Int32 timeout)
        {
            if (this.clientRespondend)
            {
                return true;
            }

            // Returns false when the timeout passes first; a later reply still sets the event for
            // later calls.
            return this.clientRespondedEvent.WaitOne(timeout, true);
        }

        public void SendRequest(VirtualChannelRequestMessage request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            // The request is registered before it is written, so a reply that arrives at once can
            // find it. Dictionary.Add throws ArgumentException on a duplicate Id.
            lock (this.syncRoot)
            {
                this.pendingRequests.Add(request.Id, request);
            }

            this.Write(request.Serialize());
        }

        /// <summary>
        /// Writes the specified message to the underlying <see cref="ClientVirtualChannel"/>.
        /// </summary>
        protected void Write(Byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // An empty buffer is silently ignored, whereas a null buffer throws.
            if (buffer.Length < 1)
            {
                return;
            }

            this.CheckDisposed();

            try
            {
                // The buffer is passed as the async state so WriteEnded can log its length. Errors
                // raised while starting the write are logged and rethrown to the caller.
                this.stream.BeginWrite(buffer, 0, buffer.Length, new AsyncCallback(this.WriteEnded), buffer);
            }
            catch (Exception ex)
            {
                Trace.TraceError("ServerVirtualChannel->Write Exception: {0}", ex);
                throw;
            }

        }

        /// <summary>
        /// Closes the handle of the virtual channel.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the handle of the virtual channel.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            // The stream and the event are managed objects, so they are disposed only on an
            // explicit Dispose, not from the finalizer.
            if (disposing && this.stream != null)
            {
                this.stream.Dispose();
            }

            if (disposing && this.clientRespondedEvent != null)
            {
                this.clientRespondedEvent.Dispose();
            }

            // Zeroing the handle after closing prevents a second close and makes later
            // CheckDisposed calls throw.
            if (this.channelHandle != IntPtr.Zero)
            {
                if (!NativeMethods.WTSVirtualChannelClose(this.channelHandle))
                {
                    Trace.TraceError("Error closing {0} {1}:{2}", this.GetType().Name, this.Name, new InvalidOperationException().Message);
                }
                else
                {
                    Trace.TraceInformation("{0} {1} closed.", this.GetType().Name, this.Name);
                }

                this.channelHandle = IntPtr.Zero;
            }

            if (this.mutexObj != null)
            {
                this.mutexObj.ReleaseMutex();
                this.mutexObj = null;
            }
        }

        /// <summary>
        /// Adapts OnDataReceived to the single-object callback that SynchronizationContext.Send
        /// expects.
        /// </summary>
        private void FireDataReceived(Object state)
        {
            this.OnDataReceived((DataReceivedEventArgs)state);
        }

        protected virtual void OnDataReceived(DataReceivedEventArgs e)
        {
            if (this.DataReceived != null)
            {
                this.DataReceived(this, e);
            }
        }

        /// <summary>
        /// Adapts OnMessageReceived to the single-object callback that SynchronizationContext.Post
        /// expects.
        /// </summary>
        private void FireMessageReceived(Object state)
        {
            this.OnMessageReceived((MessageReceivedEventArgs)state);
        }

        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            try
            {
                // raise the event
                if (this.MessageReceived != null)
                {
                    this.MessageReceived(this, e);
                }
            }
            catch (Exception ex)
            {
                // don't let faulting event handlers crash the service
                Trace.TraceError("EventHandler von {0} hat einen Fehler verursacht: {1}", this.GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Checks if the virtual channel is already closed.
        /// </summary>
        /// <exception cref="ObjectDisposedException" />
        private void CheckDisposed()
        {
            if (this.channelHandle == IntPtr.Zero)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        private void ReadEnded(IAsyncResult asyncResult)
        {
            Boolean retry = true;
            Boolean readCompleted = false;
            // The async state carries the partly assembled message from one read to the next; it
            // is null when no message is in progress.
            MemoryStream buffer = asyncResult.AsyncState as MemoryStream;
            try
            {
                // read data the client sent
                Int32 bytesRead = this.stream.EndRead(asyncResult);
                // Marks that EndRead succeeded, so the general catch block starts a new read only
                // when this read itself completed.
                readCompleted = true;

                // A zero-byte read returns without starting another read, which ends the read
                // loop.
                if (bytesRead == 0)
                {
                    Trace.TraceError("Es wurde nichts aus {0} {1} gelesen.", this.GetType().Name, this.Name);
                    return;
                }

                Int32 headerLength = (Int32)NativeMethods.PDU_HEADER_LENGTH;
                // The payload is whatever follows the header. A read shorter than the header gives
                // a negative length, and the loop ends here with no new BeginRead.
                Int32 dataLength = bytesRead - headerLength;
                if (dataLength < 0)
                {
                    Trace.TraceError("Empfangene Daten ethalten kein PDU_HEADER.");
                    return;
                }

                CHANNEL_PDU_HEADER header = new CHANNEL_PDU_HEADER();

                header.Length = BitConverter.ToUInt32(this.readBuffer, 0);
                // Only the First and Last bits are kept, so other flag bits in the header do not
                // change which case is chosen. header.Length is read but not used below.
                header.Flags = (ChannelFlag)(BitConverter.ToUInt32(this.readBuffer, 4) & (UInt32)(ChannelFlag.First | ChannelFlag.Last));

                Byte[] fragDataBuff;

                switch (header.Flags)
                {
                    // A start packet while a message is already in progress is logged, and the
                    // partial message is dropped in favor of the new one.
                    case ChannelFlag.First:
                        if (buffer != null)
                        {
                            Trace.TraceError("Es wurde ein zweites Startpaket von der Client-Seite empfangen.");
                        }

                        // start of new message
                        buffer = new MemoryStream();
                        buffer.Write(this.readBuffer, headerLength, dataLength);
                        break;
                    // A single-packet message is copied out and delivered at once. Any partial
                    // message in buffer is left as it is and carried into the next read.
                    case ChannelFlag.Only:
                        if (buffer != null)
                        {
                            Trace.TraceError("Es wurde ein zweites Startpaket von der Client-Seite empfangen.");
                        }

                        // complete message
                        fragDataBuff = new Byte[dataLength];
                        Array.Copy(this.readBuffer, headerLength, fragDataBuff, 0, dataLength);
                        this.OnDataReady(fragDataBuff);
                        break;
                    // Middle packets with no start packet before them are logged and dropped.
                    case ChannelFlag.Middle:
                        if (buffer == null)
                        {
                            Trace.TraceError("Es wurde kein Startpaket von der Client-Seite empfangen.");
                        }
                        else
                        {
                            // middle part of message
                            buffer.Write(this.readBuffer, headerLength, dataLength);
                        }
                        break;
                    // Example: First 1600 bytes, Middle 1600, Last 800 deliver one 4000-byte
                    // array. Clearing buffer makes the next read start with no message in
                    // progress.
                    case ChannelFlag.Last:
                        if (buffer == null)
                        {
                            Trace.TraceError("Es wurde kein Startpaket von der Client-Seite empfangen.");
                        }
                        else
                        {
                            // last part of message
                            buffer.Write(this.readBuffer, headerLength, dataLength);
                            fragDataBuff = buffer.ToArray();
                            buffer.Dispose();
                            buffer = null;
                            this.OnDataReady(fragDataBuff);
                        }
                        break;
                    default:
                        Trace.TraceError("Empfangener Header ungültig.");
                        break;
                }

                // Re-arms the read with the current partial message as state, so fragments carry
                // across reads. After Dispose zeroes channelHandle, no new read is started.
                if (retry && this.channelHandle != IntPtr.Zero)
                {
                    if (this.stream.CanRead)
                    {
                        this.stream.BeginRead(this.readBuffer, 0, this.readBuffer.Length, new AsyncCallback(this.ReadEnded), buffer);
                    }
                    else
                    {
                        Trace.TraceError("The stream hasn't read permission");
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled read ends the loop without logging.
                retry = false;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                // After any other error the read is restarted with null state, which drops a
                // partial message. This happens only if EndRead had succeeded and the channel is
                // still open.
                if (readCompleted && this.channelHandle != IntPtr.Zero)
                {
                    try
                    {
                        if (this.stream.CanRead)
                        {
                            this.stream.BeginRead(this.readBuffer, 0, this.readBuffer.Length, new AsyncCallback(this.ReadEnded), null);
                        }
                    }
                    catch (Exception readEx)
                    {
                        Trace.TraceError(readEx.ToString());
                    }
                }
            }
        }

        private void OnDataReady(Byte[] data)
        {
            // the default action is to raise the DataReceived event
            Boolean rawDataCancelled = false;
            // DataReceived is raised only after the client-info reply has arrived. Handlers can
            // set Cancel to skip the built-in reply parsing below.
            if (this.clientRespondend)
            {
                DataReceivedEventArgs e = new DataReceivedEventArgs(data);
                if (this.syncContext != null)
                {
                    // Send runs the handler synchronously, so e.Cancel can be read right after it
                    // returns.
                    syncContext.Send(this.FireDataReceived, e);
                }
                else
                {
                    this.OnDataReceived(e);
                }
                rawDataCancelled = e.Cancel;
            }

            // if the RawData event wasn't cancelled, attempt to process the data ourself
            if (rawDataCancelled == false)
            {
                // incoming message, parse it
                VirtualChannelReplyMessage reply;
                using (MemoryStream stream = new MemoryStream(data))
                {
                    if (VirtualChannelMessage.TryDeserialize(stream, out reply))
                    {
                        Trace.TraceInformation("{0} mit {1} Bytes über {2} {3} empfangen.", reply.GetType().Name, data.Length, this.GetType().Name, this.Name);
                    }
                }

                if (reply != null)
                {
                    // Reply message confirmed
                    ClientInfoReplyMessage replyDetails = reply as ClientInfoReplyMessage;
                    if (replyDetails != null)
                    {
                        // The client-info reply completes the handshake and releases anyone
                        // waiting in WaitForClientInfo. It is not matched against pendingRequests
                        // and does not raise MessageReceived.
                        this.clientInfo = replyDetails.ClientInfo;
                        this.clientRespondend = true;
                        this.clientRespondedEvent.Set();
                    }
                    else
                    {
                        MultiPartResponseMessage multiPartResponse = reply as MultiPartResponseMessage;
                        // Replies that are not multi-part count as final. A multi-part reply is
                        // final only when its PartFlag includes Last. For parts flagged First,
                        // None and Last, only the third removes the pending entry.
                        Boolean isLast = multiPartResponse == null || (multiPartResponse.PartFlag & DataFlag.Last) == DataFlag.Last;

                        lock (this.syncRoot)
                        {
                            VirtualChannelRequestMessage request;
                            // Links reply and request both ways. A reply with an unknown RequestId
                            // still raises MessageReceived, with Request left unset.
                            if (pendingRequests.TryGetValue(reply.RequestId, out request))
                            {
                                reply.Request = request;
                                request.Reply = reply;
                            }

                            if (isLast)
                            {
                                pendingRequests.Remove(reply.RequestId);
                            }
                        }

                        // fire the MessageReceived event to any subscribers
                        if (this.syncContext != null)
                        {
                            // Post queues the event asynchronously, unlike the synchronous Send
                            // used for DataReceived, so this thread does not wait for handlers.
                            this.syncContext.Post(this.FireMessageReceived, new MessageReceivedEventArgs(reply));
                        }
                        else
                        {
                            this.OnMessageReceived(new MessageReceivedEventArgs(reply));
                        }
                    }
                }
            }
        }

        private void WriteEnded(IAsyncResult result)
        {
            try
            {
                // Errors finishing the write are logged, not rethrown, because this runs on an I/O
                // callback thread with no caller to receive them.
                this.stream.EndWrite(result);
                Byte[] data = (Byte[])result.AsyncState;

                Trace.TraceInformation("Sent {0} bytes to {1} {2}.", data.Length, this.GetType().Name, this.Name);
            }
            catch (Exception ex)
            {
                Trace.TraceError("ServerVirtualChannel->WriteEnded Exception: {0}", ex);
            }
        }
    }
}
