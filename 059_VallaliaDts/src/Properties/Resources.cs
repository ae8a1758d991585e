namespace Vallalia.Dts.Properties
{
    using System.Drawing;
    using DtsResources = Vallalia.Kanzlei.DTS.Properties.Resources;

    /// <summary>
    /// The images and texts of this part's controls: the same ones the document transfer of
    /// 101_VallaliaKanzleiDTS holds, so they are taken from there.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap ErrorPreview => DtsResources.ErrorPreview;
        internal static Bitmap FlipHorizontalIcon => DtsResources.FlipHorizontalIcon;
        internal static Bitmap FlipVerticalIcon => DtsResources.FlipVerticalIcon;
        internal static Bitmap NotAvailible => DtsResources.NotAvailible;
        internal static string Preview => DtsResources.Preview;
        internal static Bitmap RotateClockwise => DtsResources.RotateClockwise;
        internal static Bitmap ZoomToWindowIcon => DtsResources.ZoomToWindowIcon;
        internal static Bitmap resultset_next => DtsResources.resultset_next;
        internal static Bitmap resultset_previous => DtsResources.resultset_previous;
    }
}
