/*
 * Header or footer with left, middle and right boxes, each holding plain text, RTF text and
 * images; images come back as read-only collections and change only by passing a whole new
 * sequence to the matching setter.
 */
using System.Collections.ObjectModel;

namespace DrariRia
{
    public interface IHeaderFooter
    {
        string BoxLeft { get; set; }
        string BoxMiddle { get; set; }
        string BoxRight { get; set; }
        string RtfLeft { get; set; }
        string RtfMiddle { get; set; }
        string RtfRight { get; set; }
        ReadOnlyCollection<HeaderFooterImage> GetImagesLeft();
        ReadOnlyCollection<HeaderFooterImage> GetImagesMiddle();
        ReadOnlyCollection<HeaderFooterImage> GetImagesRight();
        void SetImagesLeft(System.Collections.Generic.IEnumerable<HeaderFooterImage> images);
        void SetImagesMiddle(System.Collections.Generic.IEnumerable<HeaderFooterImage> images);
        void SetImagesRight(System.Collections.Generic.IEnumerable<HeaderFooterImage> images);
    }
}
