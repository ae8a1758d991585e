using System;
using System.ComponentModel;

namespace Vallalia.Net
{
    /// <summary>
    /// Raw data of one message; setting Cancel keeps the channel from parsing it.
    /// </summary>
    public class DataReceivedEventArgs : CancelEventArgs
    {
        public DataReceivedEventArgs(Byte[] data)
        {
            this.Data = data;
        }

        public Byte[] Data { get; private set; }
    }
}
