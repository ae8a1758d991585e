#pragma warning disable 1591

namespace Vallalia.Interop.VBA
{
    /// <summary>
    /// A Visual Basic collection as the invoice component takes it (CreateRechnung, CreateRechnungEx). Only passed
    /// on as an interface pointer, so it declares no members.
    /// </summary>
    public interface Collection
    {
    }
}
