// Stand-in for the bank directory file of the Galvira FinTS library's core (not served by any registry): the list
// of banks (FinBanksInfo rows of 123_GalviraFinTS) with bank code, BIC, name and FinTS server. The file is plain
// text, one bank a line, the fields separated by tabs: bank code, BIC, name, server address, FinTS version; empty
// lines and lines starting with # are skipped. Written from GiroManager.GetBanksFile (004_Vallalia). Compiled into
// the library beside 123_GalviraFinTS (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Galvira.FinTS.Banks
{
    /// <summary>A bank directory read from a stream.</summary>
    public class FinBanksFile : IEnumerable<FinBanksInfo>
    {
        private readonly List<FinBanksInfo> m_vBanks = new List<FinBanksInfo>();

        /// <summary>Reads the rows of the stream (UTF-8) in place of those read before.</summary>
        public void Read(Stream aStream)
        {
            if (aStream == null)
                throw new ArgumentNullException("aStream");
            m_vBanks.Clear();
            var r = new StreamReader(aStream, Encoding.UTF8);
            string sLine;
            while ((sLine = r.ReadLine()) != null)
            {
                if (sLine.Trim().Length == 0 || sLine.StartsWith("#", StringComparison.Ordinal))
                    continue;
                string[] vs = sLine.Split('\t');
                var aInfo = new Row { BankCode = vs[0].Trim() };
                aInfo.BIC = vs.Length > 1 ? vs[1].Trim() : null;
                aInfo.BankName = vs.Length > 2 ? vs[2].Trim() : null;
                if (vs.Length > 3 && vs[3].Trim().Length > 0)
                {
                    string sAddress = vs[3].Trim();
                    aInfo.Server = new FinBanksServer
                    {
                        Address = sAddress,
                        CommService = sAddress.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ? FinCommService.Https : FinCommService.TcpIp,
                        FinTSVersion = vs.Length > 4 ? FinUtil.TryParseInt32(vs[4].Trim(), 300) : 300,
                        ValidFrom = FinBanksInfo.BASEDATE
                    };
                }
                m_vBanks.Add(aInfo);
            }
            m_vBanks.Sort();
        }

        public IEnumerator<FinBanksInfo> GetEnumerator() { return m_vBanks.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private sealed class Row : FinBanksInfo
        {
            public override string BankName { get; set; }
            public override FinBanksServer Server { get; set; }
        }
    }
}
#endif
