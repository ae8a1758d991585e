using System;
using Vallalia.Anlag.Lib;
using Vallalia.Anlag.Stammdaten.Updater;
using Vallalia.Rechnungswesen;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>Content of the depreciation master-data update (AfaGesetzDatas of 016_VallaliaAnlagStammdatenUpdater):
    /// before the file is written, each allowed special depreciation is tied to its two depreciation types by Guid,
    /// so that the target database can find them under its own ids.</summary>
    public class AfaArtenUpdateTests
    {
        private static AfaAfaArt Art(long id)
        {
            return new AfaAfaArt { Id = id, AfaArtGuid = Guid.NewGuid() };
        }

        [Fact]
        public void AllowedSpecialDepreciationIsTiedToItsTypesByGuid()
        {
            AfaAfaArt linear = Art(10), degressiv = Art(11), sonder = Art(20), gebaeude = Art(30);
            var estg = new AfaGesetz();
            estg.GesetzAfaArten.Add(new StichtagZuordnung<AfaArt>(linear));
            estg.GesetzAfaArten.Add(new StichtagZuordnung<AfaArt>(degressiv));
            var foerdergebiet = new AfaGesetz();
            foerdergebiet.GesetzAfaArten.Add(new StichtagZuordnung<AfaArt>(sonder));
            foerdergebiet.GesetzAfaArten.Add(new StichtagZuordnung<AfaArt>(gebaeude));

            var datas = new AfaGesetzDatas();
            datas.Gesetze.Add(estg);
            datas.Gesetze.Add(foerdergebiet);
            // The special type of the first entry is in no law: it gets no Guids, and its depreciation type must
            // not be carried over to the next entry.
            var ohneSonderArt = new AfaAfaArtErlaubteSAfa { AfaArtId = 10, ErlaubteSafaArtId = 99 };
            var erlaubt = new AfaAfaArtErlaubteSAfa { AfaArtId = 11, ErlaubteSafaArtId = 20 };
            datas.ErlaubteSAfas.Add(ohneSonderArt);
            datas.ErlaubteSAfas.Add(erlaubt);

            datas.SetErlaubteSAfAsGuids();

            Assert.Equal(degressiv.AfaArtGuid, erlaubt.AfaArtGuid);
            Assert.Equal(sonder.AfaArtGuid, erlaubt.SAfaArtGuid);
            Assert.Equal(Guid.Empty, ohneSonderArt.AfaArtGuid);
            Assert.Equal(Guid.Empty, ohneSonderArt.SAfaArtGuid);
        }
    }
}
