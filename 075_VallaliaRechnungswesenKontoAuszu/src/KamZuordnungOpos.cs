/*
 * Holds an assignment of a statement entry to one or more open items, each with an optional
 * payment plan and optional child plans. The constructor checks the input, keeps the loaded
 * objects, and stores their ids in a separate serializable array. It also computes the template
 * values for document numbers, remarks and the summed open amount once. The object array is
 * non-serialized, so after deserialization OposBelege yields null until OposBelegeFromCache
 * rebuilds it from the stored ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [VariableGroup(151, "Mögliche OPOS Zuordnung", "Automatische OPOS Zuordnung", BausteineVerwendung.OposText, false, 1, "Blue")]
    [PublicAPI]
    public class KamZuordnungOpos : KamZuordnung
    {
        [NonSerialized] private (OposBeleg oposBeleg, OposZahlungsplan oposZahlungsplan, OposZahlungsplan[] zahlungsplanChildren)[] _oposBelege;
        private readonly (long oposId, long oposZahlungsplanId, long[] childZahlungsplanIds)[] _oposBelegeIds;

        public KamZuordnungOpos(int lfdNr, long kontoId, MatchReason reason, string ibanKontoNummer, int score, params (OposBeleg oposBeleg, OposZahlungsplan oposZahlungsplan, OposZahlungsplan[] zahlungsplanChildren)[] oposBelege) : base(lfdNr, kontoId, reason, ibanKontoNummer, score)
        {
            if (oposBelege == null)
                throw new ArgumentNullException(nameof(oposBelege));
            // An empty array is rejected, so the derived document number, remark and amount always
            // come from at least one item.
            if (oposBelege.Length == 0)
                throw new ArgumentException("Keine OPOS übergeben.", nameof(oposBelege));

            _oposBelege = oposBelege;

            // A missing payment plan is stored as id 0, and missing children stay a null array;
            // OposBelegeFromCache relies on both conventions to restore nulls.
            _oposBelegeIds = oposBelege.Select(o => (o.oposBeleg.Id, o.oposZahlungsplan?.Id ?? 0, o.zahlungsplanChildren?.Select(p => p.Id).ToArray())).ToArray();
            OposBelegnummer = string.Join(", ", oposBelege.Select(o => o.oposBeleg.Belegnummer));
            // Items with a null or empty remark are skipped, and the rest are joined one per line.
            OposBemerkung = string.Join(Environment.NewLine, oposBelege.Where(o => !string.IsNullOrEmpty(o.oposBeleg.Bemerkung)).Select(o => o.oposBeleg.Bemerkung));
            // For example, two items with open amounts of 100.00 and 50.50 give 150.50.
            OposBetrag = oposBelege.Sum(o => o.oposBeleg.SummeOffen);
        }

        public IEnumerable<(OposBeleg oposBeleg, OposZahlungsplan oposZahlungsplan, OposZahlungsplan[] zahlungsplanChildren)> OposBelege => _oposBelege;

        public IEnumerable<(long oposId, long oposZahlungsplanId, long[] zahlungsplanChildren)> OposBelegeIds => _oposBelegeIds;

        public void OposBelegeFromCache(Dictionary<long, OposBeleg> oposBelegCache, Dictionary<long, OposZahlungsplan> oposZahlungsplanCache)
        {
            _oposBelege = _oposBelegeIds.Select(ids =>
            {
                // The dictionary indexer throws KeyNotFoundException for an absent id, so both
                // caches must hold every id referenced here.
                var oposBelege = oposBelegCache[ids.oposId];
                // Only ids above 0 are looked up, matching the 0 written in the constructor for a
                // missing plan.
                var oposZahlungsplan = ids.oposZahlungsplanId > 0 ? oposZahlungsplanCache[ids.oposZahlungsplanId] : null;
                var zahlungsplanChildren = ids.childZahlungsplanIds?.Select(id => oposZahlungsplanCache[id]).ToArray();
                return (oposBelege, oposZahlungsplan, zahlungsplanChildren);
            }).ToArray();
        }

        [VariableField(151, 15103, "OPOS Belegnummer", "Belegnummer des OPOS", VariableFieldTypes.Text, BausteineVerwendung.OposText, false)]
        [UsedImplicitly]
        public virtual string OposBelegnummer { get;}

        [VariableField(151, 15104, "OPOS Bemerkung", "Bemerkung des OPOS", VariableFieldTypes.Text, BausteineVerwendung.None, false)]
        [UsedImplicitly]
        public virtual string OposBemerkung { get; }

        [VariableField(151, 15105, "OPOS Betrag", "Betrag des OPOS", VariableFieldTypes.Waehrung, BausteineVerwendung.None, false)]
        [UsedImplicitly]
        public virtual decimal OposBetrag { get; }

        public override ZuordnungsTyp ZuordnungsTyp => ZuordnungsTyp.OposZuordnung;
    }
}
