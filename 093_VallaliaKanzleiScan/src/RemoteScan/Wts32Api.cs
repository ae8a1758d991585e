/*
 * Wraps the Remote Desktop virtual channel calls that carry the scan messages. It opens a channel
 * in the current session, writes one serialized message, reads one message back from
 * header-prefixed chunks, and discards pending input. ReadFromChannel collects chunk payloads
 * until a chunk flagged Last arrives. It then hands the bytes to ComHelper, which checks the
 * message header and rebuilds the IMessage.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using Vallalia.RemoteScan;

namespace Vallalia.Kanzlei.Scan.RemoteScan
{



    static class Wts32Api
    {
        internal static IntPtr OpenChannel(string channelName)
        {
            // In the WTS API, IntPtr.Zero and -1 select the current server and the current
            // session. A failed open returns a null handle.
            return UnsafeNativeMethods.WTSVirtualChannelOpen(IntPtr.Zero, -1, channelName);
        }

        internal static bool WriteToChannel(IntPtr channel, IMessage obj)
        {
            return WriteToChannel(channel, obj, false);
        }
        internal static bool WriteToChannel(IntPtr channel, IMessage obj, bool includeHeader)
        {
            byte[] message = obj.ToByteArray();
            int bytesWritten = 0;
            // With includeHeader set, the serialized bytes are wrapped by ComHelper.GetHeaderData;
            // the V1 controller passes true and V0 passes false. The result reflects only the
            // return value of the native write.
            if (includeHeader)
                message = ComHelper.GetHeaderData(message);
            if (!UnsafeNativeMethods.WTSVirtualChannelWrite(channel, message, message.Length, ref bytesWritten))
                return false;
            return true;
        }

        internal static IMessage ReadFromChannel(IntPtr channelPtr, uint timeOut)
        {
            byte[] buff1 = new byte[1608]; // FILE_TRANSFER_CHUNK_MAX_SIZE + hdr
            int BytesRead = 0;
            ChannelPduHeader hdr = new ChannelPduHeader();
            // hdrSize is taken from the managed layout of ChannelPduHeader. A read shorter than
            // that is treated as a failure.
            int hdrSize = System.Runtime.InteropServices.Marshal.SizeOf(hdr);

            bool ReadFinished = false;
            byte[] res = null;
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                do
                {
                    // Received data: first ChannelPduHeader structure followed by raw data.
                    if (!UnsafeNativeMethods.WTSVirtualChannelRead(channelPtr, timeOut, buff1, buff1.Length, ref BytesRead))
                    {
                        ExtendedTrace.WriteLine("WTSVirtualChannelRead Exception: {0}", new Win32Exception());
                        return null;
                    }

                    if (BytesRead < hdrSize)
                    {
                        ExtendedTrace.WriteLine("Rückgabewert kleiner als der Header.");
                        return null;
                    }
                    // Length is read at offset 0 and Flags at offset 4, both with BitConverter in
                    // machine byte order. Only Flags controls the loop; Length is only logged. The
                    // bytes after the header are appended, so with header size h a full 1608-byte
                    // read adds 1608 - h payload bytes.
                    hdr.Length = BitConverter.ToUInt32(buff1, 0);
                    hdr.Flags = (ChannelFlags)BitConverter.ToUInt32(buff1, 4);
                    ms.Write(buff1, hdrSize, BytesRead - hdrSize);
                    if ((hdr.Flags & ChannelFlags.Last) == ChannelFlags.Last)
                    {
                        Trace.WriteLine("Reading End");
                        res = ms.ToArray();
                        ReadFinished = true;
                    }
                    // A Fail chunk ends the loop. Unless that chunk also carried Last, res stays
                    // null and the method returns null.
                    if ((hdr.Flags & ChannelFlags.Fail) == ChannelFlags.Fail)
                    {
                        ExtendedTrace.WriteLine("Reading Fail: Size({0})", hdr.Length);
                        ReadFinished = true;
                    }
                    // Only the first chunk waits for the caller's timeout. Every later chunk has
                    // to arrive within 1000 ms, or the whole read fails.
                    timeOut = 1000;
                } while (!ReadFinished);
            }
            if (res == null)
                return null;
            // CheckGetData validates the message header and returns the payload. A mismatch
            // returns null, the same as any other read failure.
            if (!ComHelper.CheckGetData(res, out data))
            {
                ExtendedTrace.WriteLine("Fehlerhafter Header!");
                return null;
            }
            res = data;
            return ComHelper.GetMessageFromBytes(res);
        }

        internal static void ClearChannel(IntPtr channelPtr)
        {
            Trace.WriteLine("Direct.Scan: Clear Channel");
            // If purging fails, pending input is drained by reading it. The loop continues while
            // each read fills the whole buffer and stops at the first read that returns fewer
            // bytes.
            if (!UnsafeNativeMethods.WTSVirtualChannelPurgeInput(channelPtr))
            {
                Trace.TraceInformation("Direct.Scan: WTSVirtualChannelPurgeInput Error {0} ", new Win32Exception());
                // Loop until no more data in pipe
                int BytesRead = 0;

                byte[] buffer = new byte[1608]; // FILE_TRANSFER_CHUNK_MAX_SIZE + hdr
                do
                {
                    UnsafeNativeMethods.WTSVirtualChannelRead(channelPtr, 1000, buffer, buffer.Length, ref BytesRead);
                    Trace.WriteLine(string.Format("Direct.Scan: Read {0} bytes", BytesRead));
                } while (BytesRead == buffer.Length);

            }
        }

    }
}
