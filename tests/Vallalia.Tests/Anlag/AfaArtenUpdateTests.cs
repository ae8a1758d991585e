using System;
using System.IO;
using System.Runtime.Serialization;
using Vallalia.Anlag.Lib;
using Vallalia.Anlag.Stammdaten.Updater;
using Vallalia.Rechnungswesen;
using Vallalia.Tests.Update;
using Vallalia.Tests.Toolkit;
using Xunit;

namespace Vallalia.Tests.Anlag
{
    /// <summary>Content of the depreciation master-data update (AfaGesetzDatas of 016_VallaliaAnlagStammdatenUpdater):
    /// before the file is written, each allowed special depreciation is tied to its two depreciation types by Guid,
    /// so that the target database can find them under its own ids; a depreciation type (AfaAfaArt of 015) then
    /// picks the validity, and with it the calculation, that holds on a date.</summary>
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

        [Fact]
        public void TheFileReadsTheLawsWithTheirTypesAndRefusesAnotherType()
        {
            AfaAfaArt linear = Art(10);
            var estg = new AfaGesetz { Paragraph = "§ 7 Abs. 1 EStG" };
            estg.GesetzAfaArten.Add(new StichtagZuordnung<AfaArt>(linear));
            var datas = new AfaGesetzDatas();
            datas.Gesetze.Add(estg);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".hbf");
            try
            {
                // SetContentData serializes the laws it loads, Save writes them into the file.
                using (var writer = new AfaArtenFile("W:", file, FileMode.Create, FileAccess.Write, FileShare.None))
                    ForeignContentFile.Write(writer, datas);
                using (var reader = new AfaArtenFile("W:", file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Assert.Equal(linear.AfaArtGuid, reader.GetContentData().Gesetze[0].GesetzAfaArten[0].Eigenschaft.AfaArtGuid);

                using (var writer = new AfaArtenFile("W:", file, FileMode.Create, FileAccess.Write, FileShare.None))
                    ForeignContentFile.Write(writer, new Uri("http://localhost/"));
                using (var reader = new AfaArtenFile("W:", file, FileMode.Open, FileAccess.Read, FileShare.Read))
                    Assert.Throws<SerializationException>(() => reader.GetContentData());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DepreciationTypeFindsTheValidityOfTheAcquisitionDate()
        {
            var bis2019 = new AfaArtGueltigkeit { AfaArtGueltigVon = new DateTime(2009, 1, 1), AfaArtGueltigBis = new DateTime(2019, 12, 31) };
            var ab2020 = new AfaArtGueltigkeit { AfaArtGueltigVon = new DateTime(2020, 1, 1), AfaArtGueltigBis = new DateTime(2022, 12, 31) };
            var degressiv = Art(11);
            degressiv.Gueltigkeiten.Add(new StichtagZuordnung<AfaArtGueltigkeit>(bis2019));
            degressiv.Gueltigkeiten.Add(new StichtagZuordnung<AfaArtGueltigkeit>(ab2020));

            Assert.Same(bis2019, degressiv.FindGueltigkeit(new DateTime(2019, 12, 31, 18, 0, 0)));
            Assert.Same(ab2020, degressiv.FindGueltigkeit(new DateTime(2020, 1, 1)));
            Assert.Null(degressiv.FindGueltigkeit(new DateTime(2023, 1, 2)));
            Assert.Same(ab2020, degressiv.GetLastGueltigkeit(DateTime.Today));
        }
    }
}
