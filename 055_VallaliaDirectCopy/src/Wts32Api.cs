/*
 * Moves whole messages over a Terminal Services virtual channel. WriteToChannel compresses a
 * message and writes it in one call, ReadFromChannel collects 1600-byte chunks until a short read
 * and decodes them, and ClearChannel discards pending data.
 */
using System;
using Vallalia.DirectCopy.Messages;
using System.IO;
using System.Diagnostics;

namespace Vallalia.DirectCopy
{
    static class Wts32Api
    {
        internal static IntPtr OpenChannel(string channelName)
        {
            // IntPtr.Zero and -1 select the current server and the current session.
            return Vallalia.Net.NativeMethods.WTSVirtualChannelOpen(IntPtr.Zero, -1, channelName);
        }

        internal static bool CloseChannel(IntPtr channel)
        {
            return Vallalia.Net.NativeMethods.WTSVirtualChannelClose(channel);
        }

        internal static bool WriteToChannel(IntPtr channel, VirtualChannelMessage obj)
        {
            byte[] buffer = obj.ToCompressedData();
            int bufferSize = buffer.Length;
            if (bufferSize <= 0)
                return false;

            int bytesWritten = 0;
            if (!Vallalia.Net.NativeMethods.WTSVirtualChannelWrite(channel, buffer, bufferSize, ref bytesWritten))
                return false;

            // A partial write counts as failure, and nothing retries the rest.
            return bytesWritten == bufferSize;
        }

        internal static VirtualChannelMessage ReadFromChannel(IntPtr channelPtr, uint timeOut)
        {
            byte[] buffer = new byte[1600];
            int bytesRead = 0, totalBytes = 0;
            using (MemoryStream stream = new MemoryStream())
            {
                // A read that fills the buffer means more may follow: reads of 1600, 1600 and 300
                // bytes end at the 300-byte one.
                do
                {
                    if (!Vallalia.Net.NativeMethods.WTSVirtualChannelRead(channelPtr, timeOut, buffer, buffer.Length, ref bytesRead))
                        return null;

                    stream.Write(buffer, 0, bytesRead);
                    totalBytes += bytesRead;
                    // Only the first read uses the caller's timeout; later chunks of the same
                    // message get 1000 ms.
                    timeOut = 1000;
                } while (bytesRead == (int)buffer.Length);

                byte[] importBuffer = stream.ToArray();
                return VirtualChannelMessage.FromCompressedData(importBuffer);
            }

        }

        internal static void ClearChannel(IntPtr channelPtr)
        {
            Trace.WriteLine("Direct.Copy: Clear Channel");
            int bytesRead = 0;
            byte[] buffer = new byte[1600];
            do
            {
                // Uses a 100 ms timeout and ignores the result, stopping at the first read that
                // does not fill the buffer.
                Vallalia.Net.NativeMethods.WTSVirtualChannelRead(channelPtr, 100, buffer, buffer.Length, ref bytesRead);
                Trace.WriteLine(string.Format("Direct.Copy: Read {0} bytes", bytesRead));
            } while (bytesRead == (int)buffer.Length);


        }
    }
}
