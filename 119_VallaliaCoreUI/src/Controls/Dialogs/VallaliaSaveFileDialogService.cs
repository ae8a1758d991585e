using System.IO;
using System.Windows.Forms;
using Vallalia.Core.UI.Dialogs;
using Vallalia.Core.UI.Dialogs.FileDialogs;

namespace Vallalia.Core.UI.Controls.Dialogs
{
    /// <summary>
    /// Datei-speichern-Dialog über den Windows Forms <see cref="SaveFileDialog"/>.
    /// </summary>
    public class VallaliaSaveFileDialogService : IVallaliaSaveFileDialogService
    {
        private readonly SaveFileDialog _fileDialog = new SaveFileDialog();

        public VallaliaSaveFileDialogService(string title)
        {
            _fileDialog.Title = title;
        }

        public bool CheckFileExists { get => _fileDialog.CheckFileExists; set => _fileDialog.CheckFileExists = value; }
        public string Title { get => _fileDialog.Title; set => _fileDialog.Title = value; }
        public bool SupportMultiDottedExtensions { get => _fileDialog.SupportMultiDottedExtensions; set => _fileDialog.SupportMultiDottedExtensions = value; }
        public bool ShowHelp { get => _fileDialog.ShowHelp; set => _fileDialog.ShowHelp = value; }
        public bool RestoreDirectory { get => _fileDialog.RestoreDirectory; set => _fileDialog.RestoreDirectory = value; }
        public string InitialDirectory { get => _fileDialog.InitialDirectory; set => _fileDialog.InitialDirectory = value; }
        public int FilterIndex { get => _fileDialog.FilterIndex; set => _fileDialog.FilterIndex = value; }
        public string Filter { get => _fileDialog.Filter; set => _fileDialog.Filter = value; }
        public bool AutoUpgradeEnabled { get => _fileDialog.AutoUpgradeEnabled; set => _fileDialog.AutoUpgradeEnabled = value; }
        public string[] FileNames => _fileDialog.FileNames;
        public bool DereferenceLinks { get => _fileDialog.DereferenceLinks; set => _fileDialog.DereferenceLinks = value; }
        public string DefaultExt { get => _fileDialog.DefaultExt; set => _fileDialog.DefaultExt = value; }
        public bool CheckPathExists { get => _fileDialog.CheckPathExists; set => _fileDialog.CheckPathExists = value; }
        public bool AddExtension { get => _fileDialog.AddExtension; set => _fileDialog.AddExtension = value; }
        public string FileName { get => _fileDialog.FileName; set => _fileDialog.FileName = value; }

        public bool CreatePrompt { get => _fileDialog.CreatePrompt; set => _fileDialog.CreatePrompt = value; }
        public bool OverwritePrompt { get => _fileDialog.OverwritePrompt; set => _fileDialog.OverwritePrompt = value; }

        public Stream OpenFile() => _fileDialog.OpenFile();

        public void Dispose() => _fileDialog.Dispose();

        /// <summary>
        /// The Windows Forms result values stand in the same order as <see cref="VallaliaFileDialogResult"/>.
        /// </summary>
        public VallaliaFileDialogResult ShowDialog() => (VallaliaFileDialogResult)_fileDialog.ShowDialog();

        public void Reset() => _fileDialog.Reset();
    }
}
