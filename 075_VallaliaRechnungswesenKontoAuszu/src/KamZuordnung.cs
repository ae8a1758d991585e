/*
 * Abstract serializable base for an assignment candidate that records an account id, the
 * MatchReason flags that produced it, a found IBAN or account number and a score. CalcScore turns
 * MatchReason flags into that score by first removing overlapping flags and then summing the
 * weight a MatchScoreModel gives each remaining flag. Properties tagged with
 * VariableFieldAttribute are exposed to text templates: EvalBrick finds the property whose
 * attribute id matches a template's id and appends its evaluated value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.OsTools.Sets;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [VariableGroup(141, "Mögliche Zuordnung", "Automatische oder manuelle Zuordnung", BausteineVerwendung.All, false, 1,
        "Green")]
    public abstract class KamZuordnung
    {
        /// <summary>
        /// Filled on the first use of MatchReasons and then shared by all calls.
        /// </summary>
        private static List<MatchReason> _matchReasons;

        protected KamZuordnung(int lfdNr, long kontoId, MatchReason reason, string ibanKontoNummer, int score)
        {
            LfdNr = lfdNr;
            KontoId = kontoId;
            Reason = reason;
            IbanKontoNummer = ibanKontoNummer;
            Score = score;
        }

        public abstract ZuordnungsTyp ZuordnungsTyp { get; }

        public int LfdNr { get; }

        [VariableField(141, 14104, "Zuweisungsrang", "Der Rang der automatischen Zuweisung",
            VariableFieldTypes.Ganzzahl, BausteineVerwendung.None, false)]
        public int Score { get; }

        public long KontoId { get; }

        public MatchReason Reason { get; }

        [VariableField(141, 14101, "IBAN oder Kontonummer", "Automatisch gefundene IBAN bzw. Kontonummer",
            VariableFieldTypes.Text, BausteineVerwendung.None, false)]
        public string IbanKontoNummer { get; }

        /// <summary>
        /// Excluded from serialization. Deserialization does not run field initializers, so
        /// OnDeserialized restores the true value that the initializer gives on normal
        /// construction.
        /// </summary>
        [NonSerialized]
        private bool _autoMatic = true;

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _autoMatic = true;
        }

        [VariableField(141, 14103, "Automatisch zugewiesen", "Die Zuweisung erfolgte automatisch",
            VariableFieldTypes.Boolesch, BausteineVerwendung.None, false)]
        [UsedImplicitly]
        public bool AutoMatic => _autoMatic;

        /// <summary>
        /// Takes reason by ref, so the caller gets back the flags with overlaps removed as well as
        /// the score.
        /// </summary>
        public static int CalcScore(MatchScoreModel matchScore, ref MatchReason reason)
        {
            // When the Opos flag and the plain flag for the same kind are both set, only the Opos
            // flag is kept, so that evidence is counted once.
            if (reason.IsAllSet(MatchReason.OposIban) && reason.IsAllSet(MatchReason.Iban))
                reason = reason.UnSet(MatchReason.Iban);
            if (reason.IsAllSet(MatchReason.OposKundennummer) && reason.IsAllSet(MatchReason.Kundennummer))
                reason = reason.UnSet(MatchReason.Kundennummer);
            if (reason.IsAllSet(MatchReason.OposName) && reason.IsAllSet(MatchReason.Name))
                reason = reason.UnSet(MatchReason.Name);

            // Any Opos flag also removes every PersonenKonto bit.
            if (reason.IsAnySet(MatchReason.OposAll) && reason.IsAnySet(MatchReason.PersonenKonto))
                reason = reason.UnSet(MatchReason.PersonenKonto);

            var score = 0;

            // Each enum value whose bits are all contained in reason contributes; values without a
            // case below add nothing.
            foreach (var reasonRaw in MatchReasons)
            {
                if ((reason & reasonRaw) != reasonRaw)
                    continue;
                // Example: OposIban | Iban | OposBelegBetragExact loses Iban in the step above;
                // with OposIban weighted 30 and OposBetragExact 50, the score is 80.
                switch (reasonRaw)
                {
                    case MatchReason.Iban:
                        score += matchScore.PerskontoIban;
                        continue;
                    case MatchReason.Name:
                        score += matchScore.PerskontoName;
                        continue;
                    case MatchReason.Kundennummer:
                        score += matchScore.PerskontoKundennummer;
                        continue;
                    case MatchReason.OposBelegnummer:
                        score += matchScore.OposBelegnummer;
                        continue;
                    case MatchReason.OposBelegBetragExact:
                        score += matchScore.OposBetragExact;
                        continue;
                    // Skonto flags take the Nearly weights of the model.
                    case MatchReason.OposBelegBetragSkonto:
                        score += matchScore.OposBetragNearly;
                        continue;
                    case MatchReason.OposZahlungsplanBetragExact:
                        score += matchScore.OposZahlungsplanBetragExact;
                        continue;
                    case MatchReason.OposZahlungsplanBetragSkonto:
                        score += matchScore.OposZahlungsplanBetragNearly;
                        continue;
                    case MatchReason.OposIban:
                        score += matchScore.OposIban;
                        continue;
                    case MatchReason.OposName:
                        score += matchScore.OposName;
                        continue;
                    case MatchReason.OposKundennummer:
                        score += matchScore.OposKundennummer;
                        continue;
                    case MatchReason.VerweisText:
                        score += matchScore.VerweisText;
                        continue;
                    case MatchReason.VerweisTextOhneBetrag:
                        score += matchScore.VerweisTextOhneBetrag;
                        continue;
                    case MatchReason.VerweisBetragExact:
                        score += matchScore.VerweisBetragExact;
                        continue;
                    case MatchReason.VerweisBetragSkonto:
                        score += matchScore.VerweisBetragNearly;
                        continue;
                }
            }

            return score;
        }

        /// <summary>
        /// The value list from UnsortedLister on None is computed once and then reused.
        /// </summary>
        private static IEnumerable<MatchReason> MatchReasons =>
            _matchReasons ?? (_matchReasons = MatchReason.None.UnsortedLister());

        /// <summary>
        /// Scans the public properties of the runtime type, including inherited attributes. For the
        /// first property whose VariableFieldAttribute Id equals textbaustein.Id, it appends the
        /// result of BausteineModel.EvalProperty to sb and returns true. If none matches, it
        /// returns false and leaves sb unchanged. GetProperties does not guarantee an order, so if
        /// two properties share an Id, which one is used is unspecified.
        /// </summary>
        public bool EvalBrick(ITextbaustein textbaustein, StringBuilder sb)
        {
            foreach (var prop in GetType().GetProperties())
            {
                var o = prop.GetCustomAttributes(typeof(VariableFieldAttribute), true).OfType<VariableFieldAttribute>()
                    .ToList();
                if (o.Count == 0)
                    continue;
                foreach (var vp in o)
                {
                    if (vp.Id != textbaustein.Id)
                        continue;
                    // Returning right after the first append keeps one template from being written
                    // twice.
                    sb.Append(BausteineModel.EvalProperty(this, prop, textbaustein));
                    return true;
                }
            }
            return false;
        }
    }
}
