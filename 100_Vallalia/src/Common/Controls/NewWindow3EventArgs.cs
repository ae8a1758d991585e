using System;
using System.ComponentModel;

namespace Vallalia.Common.Controls
{
    /// <summary>
    /// The NewWindow3 event of the web browser: the page wants to open Url in a new window; Cancel stops that.
    /// </summary>
    public class NewWindow3EventArgs : CancelEventArgs
    {
        public NewWindow3EventArgs(Uri url, Uri urlContext, int flags)
        {
            Url = url;
            UrlContext = urlContext;
            Flags = flags;
        }

        public Uri Url { get; private set; }

        /// <summary>The page that opens the window.</summary>
        public Uri UrlContext { get; private set; }

        /// <summary>NWMF flags of the request.</summary>
        public int Flags { get; private set; }
    }
}
