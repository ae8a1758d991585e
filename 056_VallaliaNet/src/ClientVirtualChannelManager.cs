/*
 * Registers two client-side virtual channels with the Remote Desktop client through the entry
 * points from VirtualChannelManager, then routes the client's native callbacks to those channels.
 * The constructor builds the channel list, passes their definitions to Init together with the init
 * callback, and turns every return code other than OK into an exception. When the init callback
 * reports a connection, it opens each channel with the shared open callback, and Open stores a
 * handle in that channel. The open callback uses that handle to find the right channel for
 * incoming data and write completions. On disconnect every channel is disposed.
 */
using Vallalia.Net.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Vallalia.Net
{
    public class ClientVirtualChannelManager
    {
        /// <summary>
        /// Null when VirtualChannelManager exposes no entry points; the constructor throws in that
        /// case, so the other members can rely on it being set.
        /// </summary>
        private readonly VirtualChannelEntryPoints entryPoints;
        private List<ClientVirtualChannel> channelList;
        /// <summary>
        /// The callbacks are held in fields so the delegate objects stay reachable as long as the
        /// manager does, because native code calls them later and an unreferenced delegate could be
        /// garbage collected.
        /// </summary>
        private VirtualChannelInitEventHandler initEventhandler;
        private VirtualChannelOpenEventHandler openEventHandler;
        /// <summary>
        /// Written by Init through ref, then compared against each init callback and passed to
        /// every Open call.
        /// </summary>
        private IntPtr initHandle;

        public ClientVirtualChannelManager()
        {
            this.entryPoints = VirtualChannelManager.EntryPoints;

            if (this.entryPoints == null)
            {
                throw new InvalidOperationException("Der aktuelle Prozess ist kein RDS-Client.");
            }

            // Liste mit den RDS-Kanälen erstellen
            this.channelList = new List<ClientVirtualChannel>
            {
                new DirectCopyClientChannel(),
                new DirectScanClientChannel()
            };

            this.initEventhandler = OnVirtualChannelInit;
            this.openEventHandler = OnVirtualChannelOpen;

            // Init receives the definitions in list order and their count. The callback passed is
            // the field instance, the same object kept reachable above.
            ChannelReturnCode returnCode = this.entryPoints.Init(ref this.initHandle, GetChannelDefinitions(), this.channelList.Count, 1, this.initEventhandler);

            // Only CHANNEL_RC_OK lets the constructor return normally, so any existing manager has
            // had Init succeed.
            switch (returnCode)
            {
                case ChannelReturnCode.CHANNEL_RC_OK:
                    foreach(var chnl in channelList)
                    {
                        Trace.TraceInformation("{0} {1} {2} initialized with maximum {3} concurrent writes.", this.GetType().Name, chnl.Name, chnl.ChannelDefinition.Options, 3);
                    }
                    
                    break;

                case ChannelReturnCode.CHANNEL_RC_ALREADY_CONNECTED:
                    throw new InvalidOperationException("The client is already connected to an RD Session Host server.");

                case ChannelReturnCode.CHANNEL_RC_BAD_CHANNEL:
                    throw new ArgumentException("Der angegebene Name des Virtual Channels ist ungültig.", "name");

                case ChannelReturnCode.CHANNEL_RC_NOT_IN_VIRTUALCHANNELENTRY:
                    throw new InvalidOperationException("Virtual Channel können nur in der VirtualChannelEntry Funktion registriert werden.");

                case ChannelReturnCode.CHANNEL_RC_TOO_MANY_CHANNELS:
                    throw new InsufficientMemoryException("Maximale Anzahl an virtuelle Kanäle wurde überschritten.");

                default:
                    // Codes not listed above keep their numeric value as the Win32Exception's
                    // error code.
                    throw new Win32Exception((int)returnCode, "Unbekannter Fehler beim Registrieren des Virtual Channels: " + returnCode.ToString());
            }
        }

        /// <summary>
        /// Copies each channel's definition into a new array at the channel's list position. With
        /// the two channels built in the constructor, index 0 holds the VL.DCC definition and index
        /// 1 holds the VL.DSC one.
        /// </summary>
        private ChannelDef[] GetChannelDefinitions()
        {
            ChannelDef[] cd = new ChannelDef[this.channelList.Count];

            int i = 0;
            foreach(var chnl in this.channelList){
                cd.SetValue(chnl.ChannelDefinition, i++);
            }

            return cd;
        }

        #region Channel Delegates

        private void OnVirtualChannelInit(IntPtr pInitHandle, ChannelEvent Event, IntPtr data, UInt32 dataLength)
        {
            // wird der CallbackHook  von einem anderen Kanal ausgelöst ignoriere ihn.
            if (pInitHandle != this.initHandle)
            {
                return;
            }

            // Events not listed here pass through the switch without effect.
            switch (Event)
            {
                case ChannelEvent.CHANNEL_EVENT_CONNECTED:
                    // Der Name des Remote-Computers wird in diesem Fall als Argument übergeben.
                    string machineName = Marshal.PtrToStringUni(data);

                    ChannelReturnCode returnCode;

                    foreach(var chnl in channelList)
                    {
                        // Open writes the new handle into the channel's channelHandle field
                        // through ref, and OnVirtualChannelOpen later matches on that handle. A
                        // failed open is only logged, and the remaining channels are still opened.
                        returnCode = this.entryPoints.Open(this.initHandle, ref chnl.channelHandle, chnl.Name, this.openEventHandler);

                        if (returnCode == ChannelReturnCode.CHANNEL_RC_OK)
                        {
                            Trace.TraceInformation("Virtual Channel {0} to server {1} opened (channelHandle {2}).", chnl.Name, machineName, chnl.channelHandle);
                        }
                        else
                        {
                            Trace.TraceError("Error opening Virtual Channel {0} to server {1}: {2}", chnl.Name, machineName, returnCode);
                        }
                    }
                    break;

                case ChannelEvent.CHANNEL_EVENT_DISCONNECTED:
                    // The list keeps the same disposed objects, so a later CONNECTED event calls
                    // Open on them again.
                    foreach(var chnl in this.channelList)
                        chnl.Dispose();
                    Trace.TraceInformation("Disconnected.");
                    break;

                case ChannelEvent.CHANNEL_EVENT_INITIALIZED:
                    Trace.TraceInformation("Client initialization completed.");
                    break;

                case ChannelEvent.CHANNEL_EVENT_TERMINATED:
                    Trace.TraceInformation("Client terminated.");
                    break;

                case ChannelEvent.CHANNEL_EVENT_V1_CONNECTED:
                    Trace.TraceError("A connection has been established with an RD Session Host server that does not support virtual channels.");
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        private void OnVirtualChannelOpen(int openHandle, ChannelEvent channelEvent, IntPtr data, UInt32 dataLength, UInt32 totalLength, ChannelFlag dataFlags)
        {
            // Open events carry only the open handle, so the channel is found by the handle Open
            // stored; an unmatched handle is logged and the event dropped.
            var channel = this.channelList.Find(cvc => cvc.channelHandle == openHandle);

            if (channel == null)
            {
                Trace.TraceError("{0} Channel not found (channelHandle: {1}).", this.GetType().Name, openHandle);
                return;
            }

            switch (channelEvent)
            {
                case ChannelEvent.CHANNEL_EVENT_DATA_RECEIVED:
                    // A zero-length chunk is logged as an error and not passed on.
                    if (dataLength > 0)
                    {
                        // The native buffer is copied into a managed array of exactly dataLength
                        // bytes before the channel sees it.
                        byte[] buf = new byte[dataLength];
                        Marshal.Copy(data, buf, 0, (int)dataLength);
                        // Exceptions from the channel's processing are logged here, so none
                        // escapes back into the native callback.
                        try
                        {
                            // Only the bits equal to DataFlag.First and DataFlag.Last survive the
                            // mask. A chunk that is both first and last arrives as First|Last, a
                            // middle chunk arrives with neither bit, and any other flag bits are
                            // dropped; totalLength is passed through unchanged.
                            channel.ProcessIncomingData(buf, totalLength, (DataFlag)((int)dataFlags & ((int)DataFlag.First | (int)DataFlag.Last)));
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("{0} {1} caused en error: {2}", channel.GetType().Name, channel.Name, ex.ToString());
                        }
                    }
                    else
                        Trace.TraceError("Data with a length of {0} bytes received.", dataLength);
                    break;
                case ChannelEvent.CHANNEL_EVENT_WRITE_COMPLETE:
                case ChannelEvent.CHANNEL_EVENT_WRITE_CANCELLED:
                    // Both write outcomes hand data and the event to the channel so it can release
                    // the buffer tied to that write.
                    channel.FreeWriteBuffer(data, channelEvent);
                    break;
                default:
                    Trace.TraceWarning("Unkown channel open event: {0}", channelEvent);
                    break;
            }
        }
        #endregion
    }
}
