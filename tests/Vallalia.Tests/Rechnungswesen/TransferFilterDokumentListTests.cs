using System.Linq;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels.Filter;
using Xunit;

namespace Vallalia.Tests.Rechnungswesen
{
    /// <summary>
    /// The type filter of the document pool: which documents stay in view as the user unticks
    /// entries and their sub-options (SkyMaster kinds, workflow kinds, the external KAM document).
    /// </summary>
    public sealed class TransferFilterDokumentListTests
    {
        [Fact]
        public void UntickedEntriesAndSubOptionsHideTheirDocuments()
        {
            var filter = new TransferFilterDokumentList(true);
            var skyDeb = new TransferDokument { Typ = TransferDokumentTyp.SkyMaster, SkyMasterArt = TransferDokumentSkyMasterArt.Debitorrechnung };
            var skyKred = new TransferDokument { Typ = TransferDokumentTyp.SkyMaster, SkyMasterArt = TransferDokumentSkyMasterArt.Kreditorrechnung };
            var wfKred = new TransferDokument { Typ = TransferDokumentTyp.Workflow_Kreditorrechnung };
            var fax = new TransferDokument { Typ = TransferDokumentTyp.Fax };
            var kam = new TransferDokument { Typ = TransferDokumentTyp.KAM };
            foreach (var d in new[] { skyDeb, skyKred, wfKred, fax, kam })
                Assert.True(filter.IsInFilter(d, false, null));

            int changes = 0;
            filter.PropertyChanged += (s, e) => changes++;
            var sky = filter.Typen.OfType<TransferSelectableTypSkyMaster>().Single();
            sky.IsSelectedKreditorrechnung = false;
            Assert.True(filter.IsInFilter(skyDeb, false, null));
            Assert.False(filter.IsInFilter(skyKred, false, null));
            Assert.True(changes > 0);

            // The three workflow types share one entry; unticking all its kinds deselects it.
            var wf = filter.Typen.OfType<TransferSelectableTypWorkflow>().Single();
            wf.IsSelectedDebitorrechnung = wf.IsSelectedKreditorrechnung = wf.IsSelectedUnsortiert = false;
            Assert.False(wf.IsSelected);
            Assert.False(filter.IsInFilter(wfKred, false, null));

            filter.IsDeactivated = true;
            changes = 0;
            filter.Typen.Single(x => x.Typ == TransferDokumentTyp.Fax).IsSelected = false;
            Assert.Equal(0, changes);
            Assert.False(filter.IsInFilter(fax, false, null));

            // KAM: the document shown by the external statement view has its own sub-option.
            filter.Typen.OfType<TransferSelectableTypKAM>().Single().IsSelectedIsExtern = false;
            Assert.True(filter.IsInFilter(kam, false, null));
            Assert.False(filter.IsInFilter(kam, true, null));

            // "Only without amount" lets just the SkyMaster documents named by the management through.
            sky.OnlyWithoutBetrag = true;
            skyDeb.Id = 5;
            Assert.True(filter.IsInFilter(skyDeb, false, new[] { 5L }));
            Assert.False(filter.IsInFilter(skyDeb, false, new long[0]));
        }
    }
}
