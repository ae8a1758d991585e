using System.Windows.Forms;
using Vallalia.Import.Csv;

namespace Vallalia.Import
{
    /// <summary>
    /// Starts the CSV imports of the master data. Written from its caller EditMandantControl (import of a client's partners).
    /// </summary>
    public static class CsvImporter
    {
        /// <summary>
        /// Lets the user choose a CSV file and imports its rows as partners of the client <paramref name="mandantId"/>
        /// (<see cref="CsvImportGesellschafterForm"/>).
        /// </summary>
        /// <returns><c>true</c> when partners were saved.</returns>
        public static bool ShowDialogImportGesellschafter(IWin32Window owner, string laufwerk, long mandantId)
        {
            string fileName;
            using (var dialog = new OpenFileDialog { Title = "Gesellschafter importieren", Filter = "CSV-Dateien (*.csv)|*.csv|Alle Dateien (*.*)|*.*" })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return false;
                fileName = dialog.FileName;
            }
            using (var form = new CsvImportGesellschafterForm(laufwerk, mandantId, new CsvFile(fileName)))
                return form.ShowDialog(owner) == DialogResult.OK;
        }
    }
}
