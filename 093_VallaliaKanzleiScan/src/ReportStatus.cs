/*
 * Kinds of progress report: image added, or split start, add and end.
 */
namespace Vallalia.Kanzlei.Scan
{
    enum ReportStatus
    {
        ImageAdd,
        ImageSplitStart,
        ImageSplitAdd,
        ImageSplitEnd
    }
}
