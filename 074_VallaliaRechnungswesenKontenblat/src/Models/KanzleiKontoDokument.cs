/*
 * Pairs a Kanzlei Dokument with a KontoDokument in two settable properties, which the empty
 * constructor leaves unset.
 */
namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    using Vallalia.Kanzlei;

    public class KanzleiKontoDokument
    {
        public KanzleiKontoDokument()
        {

        }

        public Dokument KanzleiDokument { get; set; }

        public KontoDokument KontoDokument { get; set; }
    }
}
