#nullable disable
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.Models
{
    /// <summary>
    /// One offsetting that the automatic OPOS offsetting found: payment documents of one account whose
    /// open amounts add up to zero. Written from its callers OposAutoVerrechnungViewModel
    /// and OposAutoVerrechnungBelegItem; only the members they use.
    /// </summary>
    internal class OposAutoVerrechnungDataItem
    {
        public OposAutoVerrechnungDataItem(IEnumerable<OposZahlungsbeleg> zahlungsbelege)
        {
            Belege = zahlungsbelege.Select(x => new OposAutoVerrechnungBelegItem(x, this)).ToList();
        }

        /// <summary>
        /// Only selected offsettings are saved.
        /// </summary>
        public bool IsSelected { get; set; } = true;

        public string Kontonummer => Belege.FirstOrDefault()?.Zahlungsbeleg.Kontonummer;

        public string KontoName => Belege.FirstOrDefault()?.Zahlungsbeleg.KontoName;

        public string Belegnummern => string.Join(", ", Belege.Select(x => x.Zahlungsbeleg.Belegnummer));

        public IList<OposAutoVerrechnungBelegItem> Belege { get; }

        public IEnumerable<long> ZahlungsplanIds => Belege.Select(x => x.Zahlungsbeleg.ZahlungsplanId);
    }
}
