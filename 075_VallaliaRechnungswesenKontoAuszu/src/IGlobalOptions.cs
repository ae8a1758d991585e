/*
 * Declares read-only settings: a directory path and two on/off flags for callers.
 */
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [PublicAPI]
    public interface IGlobalOptions
    {
        string StaVerzeichnis { get; }
        bool LadeStaBeimCheck { get; }
        bool BankoDienstBucht { get; }
    }
}
