/*
 * Carries scanned images to event handlers in one list; the list passed in is stored and handed
 * out as the same reference, so handlers share it with the sender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Vallalia.Kanzlei.Scan
{
    [Serializable()]
    [Obsolete("Dies muss abgeschafft werden, verursacht OutOfMemoryException bei vielen Bilder.")]
    public class ImagesScannedEventArgs : EventArgs
    {
        private readonly List<Image> images;

        public ImagesScannedEventArgs(List<Image> images)
        {
            this.images = images;
        }

        public List<Image> Images
        {
            get { return images; }
        }
    }
}
