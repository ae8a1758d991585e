using System;
using System.Windows.Forms;
using Vallalia.Core.UI.Dialogs;

namespace Vallalia.Core.WinForms.FileDialogs
{
    /// <summary>
    /// Shows the Windows Forms folder picker and reports its outcome as a <see cref="VallaliaFileDialogResult"/>.
    /// </summary>
    public class FolderBrowserDialogService
    {
        private readonly FolderBrowserDialog _dialog = new FolderBrowserDialog();

        public string Description { get => _dialog.Description; set => _dialog.Description = value; }

        public Environment.SpecialFolder RootFolder { get => _dialog.RootFolder; set => _dialog.RootFolder = value; }

        public bool ShowNewFolderButton { get => _dialog.ShowNewFolderButton; set => _dialog.ShowNewFolderButton = value; }

        public string SelectedPath { get => _dialog.SelectedPath; set => _dialog.SelectedPath = value; }

        /// <summary>
        /// The Windows Forms result values stand in the same order as <see cref="VallaliaFileDialogResult"/>.
        /// </summary>
        public VallaliaFileDialogResult ShowDialog() => (VallaliaFileDialogResult)_dialog.ShowDialog();

        public void Reset() => _dialog.Reset();
    }
}
