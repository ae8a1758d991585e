using System;
using System.Windows.Forms;
using Vallalia.DirectCopy;

namespace Vallalia.Net
{
    /// <summary>
    /// Direct.Copy for a drive: fetches files from the client computer of a remote-desktop session over the
    /// DirCopy channel (<see cref="DirectCopyManager"/>, which also checks the licence).
    /// </summary>
    public sealed class DirectCopy : IDisposable
    {
        private readonly string _laufwerk;
        private DirectCopyManager _manager;

        public DirectCopy(string laufwerk)
        {
            _laufwerk = laufwerk;
        }

        /// <summary>True when the Direct.Copy service answers on the channel (licence of the central drive).</summary>
        public static bool IsAvailable
        {
            get { return DirectCopyManager.IsAvailible(null, Vallalia.Config.Winmenue.ZentralesLaufwerk); }
        }

        /// <summary>
        /// Lets the user pick files on the client computer and copies them to local temp files.
        /// </summary>
        /// <returns>The copied files; empty when cancelled or when the service does not answer.</returns>
        public IRemoteFile[] ShowDownloadRemoteDialog(IWin32Window owner, string filter, bool multiselect)
        {
            if (_manager == null)
                _manager = new DirectCopyManager(owner, _laufwerk);
            return _manager.GetFiles(multiselect, filter).ToArray();
        }

        public void Dispose()
        {
            if (_manager != null && _manager.Channel != IntPtr.Zero)
                Wts32Api.CloseChannel(_manager.Channel);
            _manager = null;
        }
    }
}
