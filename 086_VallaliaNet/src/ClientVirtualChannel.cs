/*
 * Implements the client end of a remote desktop virtual channel on top of the entry points held by
 * VirtualChannelManager, which must be non-null or construction fails. Outgoing messages go
 * through Write, which copies the bytes into unmanaged memory and hands them to entryPoints.Write;
 * on success the pointer is kept in writeBuffers until FreeWriteBuffer frees it and removes it.
 * Incoming chunks reach ProcessIncomingData with a DataFlag and are joined in readBuffer until a
 * whole request can be deserialized. ProcessRequest answers client-info requests itself and passes
 * every other request to the overridable ProcessRequestCore. Dispose closes channelHandle and
 * reports write buffers still pending.
 */
using Vallalia.Net.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

namespace Vallalia.Net
{
    // https://msdn.microsoft.com/en-us/library/system.runtime.constrainedexecution.criticalfinalizerobject(v=vs.110).aspx
    [DebuggerDisplay("{Name} #{channelHandle} {Options}")]
    public class ClientVirtualChannel : CriticalFinalizerObject, IDisposable
    {
        /// <summary>
        /// Taken from VirtualChannelManager.EntryPoints in the constructor; a null value there
        /// means the process is not an RDS client, so the field is never null after construction.
        /// </summary>
        private readonly VirtualChannelEntryPoints entryPoints;
        /// <summary>
        /// Unmanaged pointers whose write was accepted but not yet released through
        /// FreeWriteBuffer. The list is also the lock object for Write, Dispose and
        /// FreeWriteBuffer.
        /// </summary>
        private readonly List<IntPtr> writeBuffers;
        private readonly ChannelDef channelDefinition;
        /// <summary>
        /// Holds the chunks of a fragmented incoming message from the First chunk up to the Last
        /// one; null when no message is being assembled.
        /// </summary>
        private MemoryStream readBuffer;
        /// <summary>
        /// Dispose treats 0 as "no open channel" and resets the field to 0 after closing it.
        /// </summary>
        public int channelHandle;

        [CLSCompliant(false)]
        protected ClientVirtualChannel(String name, ChannelOption options)
            : this(name, options, 3)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ClientVirtualChannel"/>.
        /// </summary>
        /// <param name="name">The name of the virtual channel (1-7 characters long).</param>
        /// <param name="options">The <see cref="ChannelOption"/>.</param>
        /// <param name="maxConcurrentWrites">The maximum number of concurrent write operations (min 1, max 10) (default is 3).</param>
        /// <exception cref="ArgumentException">name must contains between 1 and 7 characters.</exception>
        /// <exception cref="InvalidOperationException">The current process is not an RDS-Client.</exception>
        /// <exception cref="ArgumentOutOfRangeException">maxConcurrentWrites must be between 1 and 10.</exception>
        [CLSCompliant(false)]
        protected ClientVirtualChannel(String name, ChannelOption options, Int32 maxConcurrentWrites)
        {
            // Accepts names of 1 to 7 characters; null, "" or an 8-character name throw
            // ArgumentException.
            if (String.IsNullOrEmpty(name) || name.Length > 7)
            {
                throw new ArgumentException("Der Name des Virtual Channels muss aus 1 bis 7 Zeichen bestehen.", "name");
            }

            // Values outside 1..10, such as 0 or 11, throw ArgumentOutOfRangeException before any
            // other state is set up.
            if (maxConcurrentWrites < 1 || maxConcurrentWrites > 10)
            {
                throw new ArgumentOutOfRangeException("maxConcurrentWrites", maxConcurrentWrites, "Die maximale Anzahl gleichzeitiger Schreibvorgänge muss zwischen 1 und 10 liegen.");
            }

            entryPoints = VirtualChannelManager.EntryPoints;
            if (entryPoints == null)
            {
                throw new InvalidOperationException("Der aktuelle Prozess ist kein RDS-Client.");
            }

            writeBuffers = new List<IntPtr>();
            Name = name;
            channelDefinition = new ChannelDef();
            channelDefinition.Name = name;
            // ShowProtocol is always added to whatever options the caller passes, so Options
            // reports it even when it was not requested.
            channelDefinition.Options = options | ChannelOption.ShowProtocol;
        }

        /// <summary>
        /// Runs Dispose(false) when Dispose was never called, so channelHandle still gets closed.
        /// </summary>
        ~ClientVirtualChannel()
        {
            Dispose(false);
        }

        public String Name { get; private set; }

        [CLSCompliant(false)]
        public ChannelOption Options
        {
            get
            {
                return channelDefinition.Options;
            }
        }

        public void SendReply(VirtualChannelReplyMessage reply)
        {
            if (reply == null)
            {
                throw new ArgumentNullException("reply");
            }
            Write(reply.Serialize());
        }

        protected void Write(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            if (buffer.Length < 1)
            {
                throw new ArgumentException("Keine Daten zum Schreiben.", "buffer");
            }

            // Argument checks come first, so a null or empty buffer throws ArgumentNullException
            // or ArgumentException even after Dispose.
            CheckDisposed();

            // (re)allocate a new buffer for this write
            IntPtr pBuffer = Marshal.AllocHGlobal(buffer.Length);

            try
            {
                // copy the data into the buffer
                Marshal.Copy(buffer, 0, pBuffer, buffer.Length);

                // VirtualChannelWrite
                // https://msdn.microsoft.com/en-us/library/cc240991.aspx
                // Parameters
                // chanHandle [in]
                // Virtual channel handle returned by the Virtual Channel Class API function VirtualChannelOpen.
                // buffer [in]
                // Pointer to a buffer containing the data to write to the server.
                // length [in]
                // Size, in bytes, of the buffer to write.
                // pUserData [in]
                // Application-defined pointer. 
                ChannelReturnCode result = entryPoints.Write(channelHandle, pBuffer, (UInt32)buffer.Length, pBuffer);
                // Only Ok keeps the unmanaged buffer alive. Every other result throws, and the
                // finally block then frees pBuffer.
                switch (result)
                {
                    case ChannelReturnCode.Ok:
                        Int32 queueLength;
                        // FreeWriteBuffer removes pointers under the same lock, so Add and Count
                        // are read together.
                        lock (writeBuffers)
                        {
                            writeBuffers.Add(pBuffer);
                            queueLength = writeBuffers.Count;
                        }
                        Trace.TraceInformation("{0} bytes written to {1} {2}, writebuffer {3}, {4} pending.", buffer.Length, this.GetType().Name, this.Name, pBuffer, queueLength);
                        // Clearing the local hands ownership to writeBuffers, so the finally block
                        // does not free memory the channel is still writing from.
                        pBuffer = IntPtr.Zero;
                        break;

                    case ChannelReturnCode.BadChannelHandle:
                        throw new IOException("Das Virtual Channel Handle ist nicht mehr gültig.");

                    case ChannelReturnCode.NoMemory:
                        throw new OutOfMemoryException();

                    case ChannelReturnCode.NotConnected:
                        throw new IOException("Die Verbindung zum Server wurde getrennt.");

                    case ChannelReturnCode.NullData:
                    // Both cases throw an ArgumentException whose message is the return code's
                    // name.
                    case ChannelReturnCode.ZeroLength:
                        throw new ArgumentException(result.ToString());

                    default:
                        throw new IOException("Unbekannter Fehler: " + result.ToString());
                }
            }
            finally
            {
                if (pBuffer != IntPtr.Zero)
                {
                    // free the buffer in case write operation failed
                    // (in case of success, the buffer will be freed by
                    //  ChannelWriteEnded thru this.FreeWriteBuffer)
                    Marshal.FreeHGlobal(pBuffer);
                }
            }
        }

        public Boolean IsDisposed { get; private set; }

        [CLSCompliant(false)]
        public void ProcessIncomingData(Byte[] data, UInt32 totalLength, DataFlag dataFlags)
        {
            // A message that fits in one chunk is deserialized straight from data without touching
            // readBuffer; if deserialization fails the chunk is dropped without a trace.
            if (dataFlags == DataFlag.Only)
            {
                using (MemoryStream stream = new MemoryStream(data))
                {
                    VirtualChannelRequestMessage request;
                    if (VirtualChannelMessage.TryDeserialize(stream, out request))
                    {
                        ProcessRequest(request);
                    }
                }
            }
            else if (dataFlags == DataFlag.First)
            {
                // A new First chunk while readBuffer still holds data means the earlier message
                // never got its Last chunk. The stream is truncated and reused rather than
                // replaced.
                if (readBuffer != null)
                {
                    Trace.TraceError("Vorherige Nachricht wurde nicht vollständig empfangen und wird verworfen.");
                    readBuffer.SetLength(0);
                }
                else
                {
                    readBuffer = new MemoryStream();
                }

                if (data.Length >= 12)
                {
                    Trace.TraceInformation("Erste {0} Bytes einer Nachricht mit einer Gesamtlänge von {1} Bytes vom Server empfangen.", data.Length, totalLength);
                }
                else
                {
                    Trace.TraceInformation("Erste {0} Bytes einer Nachricht mit einer Gesamtlänge von {1} Bytes vom Server empfangen.", data.Length, totalLength);
                }
                readBuffer.Write(data, 0, data.Length);
            }
            else if (dataFlags == DataFlag.Last)
            {
                // A Last chunk with no First before it is ignored. Example: First 1600 bytes, None
                // 1600, Last 800 give a 4000-byte stream that is deserialized here. totalLength is
                // only logged, never checked against the stream length.
                if (readBuffer != null)
                {
                    readBuffer.Write(data, 0, data.Length);
                    Trace.TraceInformation("Letzter Teil der Nachricht mit einere Gesamtlänge von {0} Bytes empfangen.", totalLength);
                    VirtualChannelRequestMessage request;
                    Boolean result = VirtualChannelMessage.TryDeserialize(readBuffer, out request);
                    // The stream is disposed and cleared before ProcessRequest runs, so the next
                    // First chunk starts a new one.
                    readBuffer.Dispose();
                    readBuffer = null;
                    if (result)
                    {
                        ProcessRequest(request);
                    }
                }
            }
            else if (dataFlags == DataFlag.None)
            {
                // Middle chunks are appended only when a First chunk opened readBuffer; otherwise
                // they are logged and dropped.
                if (readBuffer != null)
                {
                    readBuffer.Write(data, 0, data.Length);
                    Trace.TraceInformation("Empfangen {0} von insgesamt {1} Bytes einer Nachricht.", readBuffer.Length, totalLength);
                }
                else
                {
                    Trace.TraceError("Mittlerer Teil einer Nachricht vom Server empfangen, der Erste Teil wurde jedoch nicht übermittelt. {0} von {1} Bytes werden verworfen.", data.Length, totalLength);
                }
            }
            else
            {
                Trace.TraceError("WTF???");
            }
        }

        private void ProcessRequest(VirtualChannelRequestMessage request)
        {
            Trace.TraceInformation("{0} empfangen über {1} {2}", request.GetType().Name, this.GetType().Name, this.Name);

            // A client-info request is answered at once with a ClientInfoReplyMessage carrying the
            // same Id and never reaches ProcessRequestCore.
            if (request is ClientInfoRequestMessage)
            {
                SendReply(new ClientInfoReplyMessage(request.Id));
                return;
            }

            ProcessRequestCore(request);
        }

        /// <summary>
        /// Does nothing by default; derived classes override it to handle requests other than
        /// client info.
        /// </summary>
        protected virtual void ProcessRequestCore(VirtualChannelRequestMessage request)
        {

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
            // Zeroing the handle after closing it makes a second Dispose call skip Close.
            if (channelHandle != 0)
            {
                entryPoints.Close(channelHandle);
                channelHandle = 0;
            }

            // TryEnter does not block, so Dispose, including from the finalizer, never waits for a
            // writer holding the lock. Pending buffers are only counted and logged here, not
            // freed.
            if (writeBuffers != null && Monitor.TryEnter(writeBuffers))
            {
                if (writeBuffers.Count > 0)
                {
                    Trace.TraceError("{0} writebuffers are still in use.", writeBuffers.Count);
                }
                else
                {
                    Trace.TraceInformation("{0} {1} closed and cleaned up.", this.GetType().Name, this.Name);
                }

                Monitor.Exit(writeBuffers);
            }
            else if (writeBuffers != null)
            {
                Trace.TraceWarning("Writebuffers locked. {0} {1} closed.", this.GetType().Name, this.Name); ;
            }

            // Set last; from then on CheckDisposed makes Write throw ObjectDisposedException.
            this.IsDisposed = true;
        }

        /// <summary>
        /// Checks if the virtual channel is already closed.
        /// </summary>
        /// <exception cref="ObjectDisposedException" />
        private void CheckDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        /// <summary>
        /// Frees the memory of a write buffer.
        /// </summary>
        [CLSCompliant(false)]
        public void FreeWriteBuffer(IntPtr buffer, ChannelEvent channelEvent)
        {
            // The memory is freed first, whether or not the list can be updated.
            Marshal.FreeHGlobal(buffer);

            // Waits up to 500 ms for the list lock. On timeout the freed pointer stays in
            // writeBuffers, and Dispose will count it as still in use.
            if (Monitor.TryEnter(this.writeBuffers, 500))
            {
                this.writeBuffers.Remove(buffer);
                Monitor.Exit(this.writeBuffers);
                Trace.TraceInformation("Writebuffer {0} freed and removed, {1}.", buffer, channelEvent);
            }
            else
            {
                Trace.TraceWarning("Writebuffer {0} freed but not removed, {1}.", buffer, channelEvent);
            }
        }

        [CLSCompliant(false)]
        public ChannelDef ChannelDefinition { get { return channelDefinition; } }
    }
}
