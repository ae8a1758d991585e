using System.Collections.Generic;
using DrariRia;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Xunit;

namespace Vallalia.Tests.Fibu
{
    /// <summary>Bank statement manager (075): a proposal is scored with the client's own weights where the client has
    /// stored some, else with the office-wide ones (id 0); the same holds for the booking text blocks.</summary>
    public class KamSessionTests
    {
        private sealed class Store : IMiniDatamodel
        {
            public readonly Dictionary<long, MatchScoreModel> Scores = new Dictionary<long, MatchScoreModel>();
            public readonly List<string> Bausteine = new List<string>();

            // A client without a row gets a new default set, as a fresh load does.
            public MatchScoreModel LoadMatchScore(long mandantId) =>
                Scores.TryGetValue(mandantId, out var m) ? m : new MatchScoreModel(true);

            public string LoadBausteine(long mandantId, string verwendung)
            {
                Bausteine.Add(mandantId + ":" + verwendung);
                return mandantId == 0 ? "[{\"Id\":15103,\"Cn\":\"VT\"}]" : string.Empty;
            }

            public string LoadDbtKrdKndNrPattern(long mandantId) => string.Empty;
        }

        [Fact]
        public void ProposalIsScoredWithTheClientsWeightsElseTheOfficeWideOnes()
        {
            var store = new Store();
            store.Scores[0] = new MatchScoreModel(true) { IsNew = false, OposIban = 40 };
            store.Scores[7] = new MatchScoreModel(true) { IsNew = false, OposIban = 55 };
            var reason = MatchReason.OposIban;

            var mitEigenen = new KamSession(new Wirtschaftsjahr { MandantId = 7 }, store);
            Assert.Equal(55, KamZuordnung.CalcScore(mitEigenen.MatchScore, ref reason));

            var ohneEigene = new KamSession(new Wirtschaftsjahr { MandantId = 8 }, store);
            Assert.Equal(40, KamZuordnung.CalcScore(ohneEigene.MatchScore, ref reason));

            // No text blocks of its own: the office-wide ones, asked for once; a copy for the client takes them over.
            var texte = ohneEigene.OposTextBausteine;
            Assert.Same(ohneEigene.OposTextBausteineAll, texte);
            Assert.Same(texte, ohneEigene.OposTextBausteine);
            Assert.Equal(new[] { "8:OposText", "0:OposText" }, store.Bausteine);
            Assert.Equal(ohneEigene.OposTextBausteineAll.ToJson(), ohneEigene.CloneOposTextBausteineToMandant().ToJson());
        }
    }
}
