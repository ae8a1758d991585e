/*
 * Release states; Global is 1 and Local 2, unlike their declaration order.
 */
using Vallalia.ComponentModel;

namespace DrariRia.Firmenfreigabe
{
    public enum FirmReleaseStatus
    {
        NoRelease = 0,
        Local = 2,
        Global = 1
    }
}
