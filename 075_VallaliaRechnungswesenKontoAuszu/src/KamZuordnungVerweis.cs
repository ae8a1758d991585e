/*
 * Represents an assignment found through a stored search definition, and exposes that search's
 * amount, texts, debit/credit flag and tax and cost ids as template fields of group 161. The
 * constructor loads the main search and each child search through the supplied delegate. KamSuche
 * is excluded from serialization while KamSucheId and ChildSuchIds are kept. Whenever KamSuche is
 * null, the derived properties return null, an empty string or 0. ChildSuche pairs a child search
 * id with its counter-account id and the search loaded for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [VariableGroup(161, "Mögliche Verweis Zuordnung", "Automatische Verweis Zuordnung", BausteineVerwendung.VerweisText, false, 1, "Yellow")]
    public sealed class KamZuordnungVerweis : KamZuordnung
    {
        [NonSerialized] public readonly KAMSuche KamSuche;

        public long KamSucheId { get; }

        public KamZuordnungVerweis(int lfdNr, long kontoId, long kamSucheId, List<Tuple<long, long>> childSuchen, MatchReason reason, string ibanKontoNummer, int score, Func<long, KAMSuche> loadKamSuche)
            : base(lfdNr, kontoId, reason, ibanKontoNummer, score)
        {
            // With no loader delegate, KamSuche stays null and every derived field falls back to
            // its default.
            KamSuche = loadKamSuche?.Invoke(kamSucheId);
            KamSucheId = kamSucheId;
            // The raw tuples are kept as given, including null; Item1 is the child search id and
            // Item2 the counter-account id, as passed to ChildSuche.
            ChildSuchIds = childSuchen;
            // ChildSuchen stays null rather than becoming an empty list when no child searches are
            // given.
            if (childSuchen != null && childSuchen.Any())
                ChildSuchen = childSuchen.Select(c => new ChildSuche(c.Item1, c.Item2, loadKamSuche?.Invoke(c.Item1))).ToList();
        }

        [UsedImplicitly] public List<ChildSuche> ChildSuchen { get; }

        [UsedImplicitly] public List<Tuple<long, long>> ChildSuchIds { get; }

        [UsedImplicitly]
        [VariableField(161, 16101, "Betrag", "Gesuchter Betrag", VariableFieldTypes.Text, BausteineVerwendung.None, false)]
        public decimal? Betrag => KamSuche?.Betrag;

        [UsedImplicitly]
        [VariableField(161, 16102, "Buchungstext", "Standard Buchungstext", VariableFieldTypes.Text, BausteineVerwendung.None, false)]
        public string Buchungstext => KamSuche?.Buchungstext;

        [UsedImplicitly]
        [VariableField(161, 16103, "Soll/Haben", "Soll- oder Haben-Kennzeichen", VariableFieldTypes.Text, BausteineVerwendung.None, false)]
        public string SollHabenKz
        {
            get
            {
                if (KamSuche == null)
                    return "";

                // Any value other than Soll or Haben yields an empty string, the same as a missing
                // search.
                switch (KamSuche.KzSollHaben)
                {
                    case SollHabenKennzeichen.Soll:
                        return "S";

                    case SollHabenKennzeichen.Haben:
                        return "H";

                    default:
                        return "";
                }
            }
        }

        [UsedImplicitly]
        [VariableField(161, 16104, "SuchText", "Gesuchter Text", VariableFieldTypes.Text, BausteineVerwendung.None, false)]
        public string SuchText => KamSuche?.Suchtext;

        [UsedImplicitly]
        [VariableField(161, 16105, "SteuerschluesselId", "Steuerschlüssel Id", VariableFieldTypes.Ganzzahl, BausteineVerwendung.None, false)]
        public long SteuerschluesselId => KamSuche?.SteuerschluesselId ?? 0;

        [UsedImplicitly]
        [VariableField(161, 16106, "KostenstelleId", "Kostenstelle Id", VariableFieldTypes.Ganzzahl, BausteineVerwendung.None, false)]
        public long KostenstelleId => KamSuche?.KostenstelleId ?? 0;

        [UsedImplicitly]
        [VariableField(161, 16107, "KostentraegerId", "Kostenträger Id", VariableFieldTypes.Ganzzahl, BausteineVerwendung.None, false)]
        public long KostentraegerId => KamSuche?.KostentraegerId ?? 0;

        public override ZuordnungsTyp ZuordnungsTyp => ZuordnungsTyp.VerweisZuordnung;
    }

    [Serializable]
    public sealed class ChildSuche
    {
        /// <summary>
        /// The search passed here may be null when the parent was built without a loader delegate.
        /// </summary>
        public ChildSuche(long kamSucheId, long gegenKontoId, KAMSuche kamSuche)
        {
            KamSucheId = kamSucheId;
            GegenKontoId = gegenKontoId;
            KamSuche = kamSuche;
        }

        [UsedImplicitly] public long KamSucheId { get; }

        [UsedImplicitly] public long GegenKontoId { get; }

        [UsedImplicitly] public KAMSuche KamSuche { get; }
    }
}
