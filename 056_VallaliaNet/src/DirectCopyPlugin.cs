/*
 * Owns one DirectCopyClientChannel created on construction; Dispose releases it and clears the
 * reference, so later Dispose calls do nothing.
 */
using Vallalia.Net.IO;
using Vallalia.Net.Messages;
using System;

namespace Vallalia.Net
{
    public class DirectCopyPlugin : IDisposable
    {
        #region Private Felder
        DirectCopyClientChannel channel;

        #endregion

        public DirectCopyPlugin()
        {
            channel = new DirectCopyClientChannel();
        }

        public void Dispose()
        {
            if(channel != null)
            {
                channel.Dispose();
                channel = null;
            }
        }
    }

}
