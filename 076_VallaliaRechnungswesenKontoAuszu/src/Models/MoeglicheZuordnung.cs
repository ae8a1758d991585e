using System.Collections.Generic;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// One possible assignment of a bank transaction (AuszugBuchung): the match found by the data
    /// model's matching (account, open item or saved search), its score under the current match
    /// scores and the booking proposed for it. Written from ApplicationModel and KamControl
    /// (TrefferIconClicked, ZuordnungClicked); the first commit has no such class.
    /// </summary>
    public sealed class MoeglicheZuordnung
    {
        public MoeglicheZuordnung(AuszugBuchung beleg, KamZuordnung zuordnung, INamedKonto konto)
        {
            Beleg = beleg;
            KamZuordnung = zuordnung;
            Konto = konto;
            Score = zuordnung.Score;
        }

        public AuszugBuchung Beleg { get; }

        public KamZuordnung KamZuordnung { get; }

        /// <summary>
        /// The counter account of the assignment (null when the data model does not know it).
        /// </summary>
        public INamedKonto Konto { get; }

        public int LfdNr => KamZuordnung.LfdNr;

        public ZuordnungsTyp Typ => KamZuordnung.ZuordnungsTyp;

        public MatchReason Reason => KamZuordnung.Reason;

        public int Score { get; private set; }

        /// <summary>
        /// The booking the data model proposes for this assignment, with its save state and messages.
        /// </summary>
        public BuchungBilanzModel Buchung { get; set; }

        public SaveInfoType SaveInfo { get; set; } = SaveInfoType.Ungebucht;

        public List<string> Fehler { get; set; } = new List<string>();

        /// <summary>
        /// Scores the match reasons again with the given weights (after the match scores changed).
        /// </summary>
        public void Rescore(MatchScoreModel matchScore)
        {
            var reason = KamZuordnung.Reason;
            Score = KamZuordnung.CalcScore(matchScore, ref reason);
        }

        public override string ToString() => $"{Konto?.Nummer} {Konto?.Name} ({Score})";
    }
}
