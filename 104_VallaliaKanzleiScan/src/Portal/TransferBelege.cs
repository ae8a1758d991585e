using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Kanzlei.Scan.Portal
{
    /// <summary>
    /// Die Belege, die für den Transfer bereitstehen.
    /// Written for this build from its caller (DocumentAllocWindow).
    /// </summary>
    internal sealed class TransferBelege : Collection<TransferBelegBase>
    {
        /// <summary>
        /// True when the page's file already belongs to a voucher, so a reload of the folders does
        /// not list it again.
        /// </summary>
        public bool IsAllocated(StapelScanImage image) => this.Any(b => b.Documents.Contains(image.Path));
    }
}
