/*
 * Carries the StapelScanImage that a click has just activated, read-only, for the ActivatedImage
 * event of SelectableImageControl.
 */
using System;

namespace Vallalia.Kanzlei.Scan
{
    class ActiveImageChangedEventArgs : EventArgs
    {
        StapelScanImage _img;
        public ActiveImageChangedEventArgs(StapelScanImage ActiveImage)
        {
            _img = ActiveImage;
        }

        public StapelScanImage ActiveImage
        {
            get { return _img; }
        }
    }
}
