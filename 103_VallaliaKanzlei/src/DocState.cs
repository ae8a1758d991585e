/*
 * Enumerates document states; None is the zero value, so default(DocState) is None.
 */
namespace Vallalia.Kanzlei
{
    public enum DocState
    {
        None,
        Requested,
        Downloading,
        Ready,
        Error,
        TimedOut,
        QuotaExceeded
    }
}
