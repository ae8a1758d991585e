/*
 * Client-side helpers that query the remote drive and directory tree. Each helper builds an
 * ExtendedBrowseMessage, sends it through Wts32Api and waits for a reply on the same channel. A
 * remote ErrorMessage is rethrown here, while send failures, timeouts and unexpected replies all
 * come back as an empty list.
 */
using System;
using System.Collections.Generic;
using Vallalia.DirectCopy.Messages;
using System.Diagnostics;

namespace Vallalia.DirectCopy
{
    public static class RemoteDirectory
    {
        public static List<string> GetLogicalDrives(IntPtr channel)
        {
            return SendBrowseMessage(channel, new ExtendedBrowseMessage(BrowseCommand.GetDrives, null, null));
        }

        public static List<string> GetDirectories(IntPtr channel, string path)
        {
            return SendBrowseMessage(channel, new ExtendedBrowseMessage(BrowseCommand.GetDirectory, path, null));
        }

        public static List<string> GetFiles(IntPtr channel, string path, List<String> filters)
        {
            return SendBrowseMessage(channel, new ExtendedBrowseMessage(BrowseCommand.GetFiles, path, filters));
        }


        private static List<string> SendBrowseMessage(IntPtr channel, ExtendedBrowseMessage msg)
        {
            if (!Wts32Api.WriteToChannel(channel, msg))
            {
                Trace.WriteLine("Direct.Copy: Cannot send Message to Channel!");
                return new List<string>();
            }

            // Waits up to 5000 ms for the first chunk of the reply; ReadFromChannel waits a
            // shorter time for any later chunks.
            VirtualChannelMessage answer = Wts32Api.ReadFromChannel(channel, 5000);

            if (answer == null)
            {
                Trace.WriteLine("Direct.Copy: No or wrong Message Received!");
                return new List<string>();
            }

            // Rethrows the exception object carried inside the remote error message.
            if (answer is ErrorMessage)
                throw (answer as ErrorMessage).Exception;

            if (answer is ExtendedBrowseMessage)
                return (answer as ExtendedBrowseMessage).Listing;

            return new List<string>();
        }        
    }
}
