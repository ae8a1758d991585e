using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Ein Mandantenauftrag mit dem Bereich, in dem er geführt wird.
    /// </summary>
    public interface IBereichAuftrag : IMandantenAuftrag
    {
        /// <summary>Die Bereich-Nr.</summary>
        int BereichNr { get; }
    }
}
