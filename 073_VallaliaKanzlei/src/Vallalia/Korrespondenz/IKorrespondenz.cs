using System.Windows.Forms;

namespace Vallalia.Korrespondenz
{
    /// <summary>
    /// Erstellt Korrespondenz-Dokumente (Word, Excel) zu einem Auftragsvorgang. Die Implementierung
    /// (KorrespondenzInvoker) wird zur Laufzeit aus Vallalia.Korrespondenz.Office geladen.
    /// </summary>
    public interface IKorrespondenz
    {
        bool CreateExcel(IWin32Window owner, string laufwerk, int bereichNr, string adresscode, int vorgId,
                         string auftragscode, int vzr, ref string templateName, ref string description);

        bool CreateWord(IWin32Window owner, string laufwerk, int bereichNr, string adresscode, int vorgId,
                        string auftragscode, int vzr, ref string templateName, ref string description);
    }
}
