/*
 * Three resource-set choices; Default is value zero, the enum's default.
 */
namespace Vallalia.Core.UI
{
    public enum VallaliaCoreUiResourcesType
    {
        Default,

        VallaliaResource,

        VallaliaAlternativeResource,
    }
}
