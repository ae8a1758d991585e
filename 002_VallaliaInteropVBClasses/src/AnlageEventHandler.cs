#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    /// <summary>
    /// The component's attachment event handler as _PbEdit takes it (NewDocBelegEx, NewDocBeleg2). No class here
    /// implements it, so it declares no members; its events come through __AnlageEventHandler_Event.
    /// </summary>
    public interface AnlageEventHandler
    {
    }
}
