/*
 * Carries a folder browse request over the channel: a BrowseCommand and a path, together with a
 * listing. The listing starts empty, and its setter can replace it with the entries of that path.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.DirectCopy.Messages {
    [Serializable()]
    public class BrowseMessage : VirtualChannelMessage {
        private string path;
        private BrowseCommand browseCommand;
        private List<string> listing;

        public BrowseMessage(BrowseCommand browseCommand, string path) {
            this.path = path;
            this.browseCommand = browseCommand;
            this.listing = new List<string>();
        }

        public BrowseCommand BrowseCommand {
            get { return this.browseCommand; }
        }

        public string Path {
            get { return this.path; }
        }

        public List<string> Listing {
            get { return this.listing; }
            set { this.listing = value; }
        }
    }
}
