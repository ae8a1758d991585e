/*
 * A transfer document that also carries external booking arguments and a get-only list of external
 * fields, which starts empty.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.Collections.Generic;
    using Vallalia.Kanzlei;

    [Serializable]
    public sealed class ExternTransferDokument : TransferDokument
    {
        public ExternBuchungArgs ExternArgs { get; set; }

        public List<TransferDokumentFeld> ExternFelder { get; } = new List<TransferDokumentFeld>();
    }
}
