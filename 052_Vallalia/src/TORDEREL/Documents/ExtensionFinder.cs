/*
 * Matches import documents whose erweiterung equals the stored extension exactly; documents keep
 * it lowercased with its dot, as in ".pdf".
 */
namespace Vallalia.TORDEREL.Documents
{
    public class ExtensionFinder
    {
        private readonly string _extension;
        public ExtensionFinder(string extension)
        {
            this._extension = extension;
        }


        public bool ExtensionPredicate(TORDERELImportDokument importdatei)
        {
            return importdatei.erweiterung == this._extension;
        }
    }
}
