/*
 * Represents a match of a statement entry to an account: it passes every argument unchanged to the
 * base constructor and fixes the assignment type to KontoZuordnung.
 */
using System;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    public sealed class KamZuordnungKonto : KamZuordnung
    {
        public KamZuordnungKonto(int lfdNr, long kontoId, MatchReason reason, string ibanKontoNummer, int score) : base(lfdNr, kontoId, reason, ibanKontoNummer, score)
        {
        }

        public override ZuordnungsTyp ZuordnungsTyp => ZuordnungsTyp.KontoZuordnung;
    }
}
