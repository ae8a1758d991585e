using System.Collections.Generic;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>Verwaltet die OSS-Niederlassungen/Warenlager der Mandanten (Tabelle ossniederlwarenl).</summary>
    /// <remarks>Für diesen Build aus dem Aufrufer geschrieben (OSSGeneratorInternal).</remarks>
    public class OssNiederlWarenlManager : ManagerBase<OssNiederlWarenl>
    {
        public OssNiederlWarenlManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public OssNiederlWarenlManager(ManagerPool pool)
            : base(pool)
        {
        }

        /// <summary>Die Niederlassungen/Warenlager mit den Ids.</summary>
        public Dictionary<long, OssNiederlWarenl> LoadListNiederlWarenl(IEnumerable<long> ids)
        {
            return LoadList(ids ?? new long[0]);
        }
    }
}
