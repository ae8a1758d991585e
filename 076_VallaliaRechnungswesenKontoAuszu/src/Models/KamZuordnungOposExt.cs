/*
 * Builds an OPOS assignment from a map of documents to their payment plans, and exposes the open
 * amounts and texts of the first document and its first plan as variable fields.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    public sealed class KamZuordnungOposExt : KamZuordnungOpos
    {
        private readonly OposZahlungsplan _oposZahlungsplan;
        private readonly OposBeleg _oposBeleg;

        /// <summary>
        /// Only the first dictionary entry and the first plan in its list are stored for the fields
        /// below, while the ids of every plan in every entry are passed to the base class. An empty
        /// dictionary, or an empty plan list on the first entry, makes First throw
        /// InvalidOperationException.
        /// </summary>
        public KamZuordnungOposExt(Dictionary<OposBeleg, IList<OposZahlungsplan>> oposBelege) :
            base(10000, oposBelege.First().Key.KontoId, oposBelege.First().Key.Id, oposBelege.First().Value.First().Id, oposBelege.Values.SelectMany((v) => v.Select((vv) => vv.Id)), MatchReason.Sepa, "", 100000, (l) => null, (z) => null)
        {
            _oposBeleg = oposBelege.First().Key;
            _oposZahlungsplan = oposBelege.First().Value.First();
        }

        [VariableField(151, 15101, "OPOS Zahlplandatum", "Datum gemäß Zahlungsplan", VariableFieldTypes.DateTime, BausteineVerwendung.OPOS, false)]
        [UsedImplicitly]
        public override System.DateTime? Zahlplandatum => _oposZahlungsplan?.Rechnungsdatum;

        /// <summary>
        /// The plan's open amount is its invoice total minus the amount paid minus the discount;
        /// for example 100 − 30 − 2 gives 68. The value is null only when no plan is held.
        /// </summary>
        [VariableField(151, 15102, "OPOS Zahlplanbetrag", "Betrag gemäß Zahlungsplan", VariableFieldTypes.Decimal, BausteineVerwendung.OPOS, false)]
        [UsedImplicitly]
        public override decimal? Zahlplanbetrag => _oposZahlungsplan == null ? default(decimal?) : _oposZahlungsplan.SummeRechnungsbetrag - _oposZahlungsplan.SummeZahlungsbetrag - _oposZahlungsplan.SummeSkontobetrag;

        [VariableField(151, 15103, "OPOS Belegnummer", "Belegnummer des OPOS", VariableFieldTypes.Text, BausteineVerwendung.OPOS, false)]
        [UsedImplicitly]
        public override string OposBelegnummer => _oposBeleg?.Belegnummer;

        [VariableField(151, 15104, "OPOS Bemerkung", "Bemerkung des OPOS", VariableFieldTypes.Text, BausteineVerwendung.OPOS, false)]
        [UsedImplicitly]
        public override string OposBemerkung => _oposBeleg?.Bemerkung;

        /// <summary>
        /// The same open-amount rule as Zahlplanbetrag, applied to the document's totals instead of
        /// the plan's.
        /// </summary>
        [VariableField(151, 15105, "OPOS Betrag", "Betrag des OPOS", VariableFieldTypes.Decimal, BausteineVerwendung.OPOS, false)]
        [UsedImplicitly]
        public override decimal? OposBetrag => _oposBeleg == null ? default(decimal?) : _oposBeleg.SummeRechnungsbetrag - _oposBeleg.SummeZahlungsbetrag - _oposBeleg.SummeSkontobetrag;
    }
}
