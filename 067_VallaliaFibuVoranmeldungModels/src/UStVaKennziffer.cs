/*
 * Describes one Kennziffer: fixed flags and labels set once at construction, plus mutable results
 * that other code fills in. These results are a per-account map of gross and tax amounts, a set of
 * second bookings, an amount and a reporting flag.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Serializable]
    [DebuggerDisplay("Kennziffer: {Kennziffer}, Is13b: {Is13b}, IsSteuer {IsSteuer}, Betragdrehen {Betragdrehen}, ZmRelevant {ZmRelevant}")]
    public class UStVaKennziffer
    {
        /// <summary>
        /// Only code in the same assembly can create instances. Null sequences become empty lists,
        /// so DependsOnKz and Sachverhalte13b are never null.
        /// </summary>
        internal UStVaKennziffer(int kennziffer, bool is13b, bool isSteuer, bool hasSteuer, bool betragdrehen, bool zmRelevant,
            ZMArt zmArt, string kurzBezeichnung, IEnumerable<short> kz13bSachverhalte, bool isKontenzuordnungAllowed, bool ige, IEnumerable<long> dependsOnKz = null)
        {
            // Each instance starts with its own empty collections for callers to fill.
            KontoIdsValues = new Dictionary<long, (decimal Brutto, decimal Steuer)>();
            UStVaSecondbuchungen = new HashSet<UStVASecondBuchung>();
            Kennziffer = kennziffer;
            Is13b = is13b;
            IsSteuer = isSteuer;
            DependsOnKz = dependsOnKz != null ? dependsOnKz.ToList() : new List<long>();
            HasSteuer = hasSteuer;
            Betragdrehen = betragdrehen;
            ZmRelevant = zmRelevant;
            ZmArt = zmArt;
            KurzBezeichnung = kurzBezeichnung;
            Sachverhalte13b = kz13bSachverhalte != null ? kz13bSachverhalte.ToList() : new List<short>();
            IsKontenzuordnungAllowed = isKontenzuordnungAllowed;
            IGE = ige;
        }

        public long Kennziffer { get; }
        public bool Is13b { get; }
        public bool IsSteuer { get; }
        public bool HasSteuer { get; }
        public bool Betragdrehen { get; }
        public bool ZmRelevant { get; }
        public ZMArt ZmArt { get; }
        public string KurzBezeichnung { get; }
        /// <summary>
        /// For example, Kennziffer 81 with KurzBezeichnung "X" gives "(81) X".
        /// </summary>
        public string KennzeichenKurzBezeichnung { get { return $"({Kennziffer}) {KurzBezeichnung}"; } }
        public List<long> DependsOnKz { get; }

        public Dictionary<long, (decimal Brutto, decimal Steuer)> KontoIdsValues { get; }
        public List<short> Sachverhalte13b { get; }
        public decimal Betrag { get; set; }
        /// <summary>
        /// The cast drops the fraction toward zero, so 12.7 gives 12 and -12.7 gives -12. Amounts
        /// outside the int range throw OverflowException.
        /// </summary>
        public int BetragInt { get { return (int)Betrag; } }

        public HashSet<UStVASecondBuchung> UStVaSecondbuchungen { get; }
        public bool HasKzBuchungenNichtGemeldetUStVa { get; set; }
        public bool IsKontenzuordnungAllowed { get; }
        public bool IGE { get; }

        public bool GetBetragDrehen(UStVASecondBuchung buchung)
        {
            // A booking with BuchungId 0 is never flipped, even when Betragdrehen is set. A null
            // booking throws.
            return buchung.BuchungId != 0 && Betragdrehen;
        }
    }
}
