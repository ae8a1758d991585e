using System;

namespace Vallalia.Net
{
    /// <summary>
    /// Hands the channels the entry points that VirtualChannelEntry published in the AppDomain.
    /// </summary>
    [CLSCompliant(false)]
    public static class VirtualChannelManager
    {
        private static VirtualChannelEntryPoints entryPoints;
        private static IntPtr[] source;

        /// <summary>
        /// The client's entry points, or null when the process was not loaded by a remote-desktop client.
        /// </summary>
        public static VirtualChannelEntryPoints EntryPoints
        {
            get
            {
                // Init, Open, Write, Close by index, as VirtualChannelEntry stores them.
                IntPtr[] ptr = AppDomain.CurrentDomain.GetData("vallalia.RDS.Client.EntryPoints") as IntPtr[];
                if (ptr == null || ptr.Length < 4)
                {
                    return null;
                }

                if (!ReferenceEquals(ptr, source))
                {
                    entryPoints = new VirtualChannelEntryPoints(ptr[0], ptr[1], ptr[2], ptr[3]);
                    source = ptr;
                }

                return entryPoints;
            }
        }
    }
}
