/*
 * Command for a release task: Add is 0, Remove is 1.
 */
namespace DrariRia.Firmenfreigabe
{
    public enum FirmReleaseTaskCommand
    {
        Add = 0,
        Remove = 1
    }
}
