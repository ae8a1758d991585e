/*
 * Access path of a scan source, as IScanSource.InterfaceType reports it.
 */
namespace Vallalia.Kanzlei.Scan
{
    public enum InterfaceType
    {
        Remote,
        Twain,
        WIA
    }
}
