/*
 * Declares the members that the open and save file dialog contracts share: settings such as Title,
 * Filter and InitialDirectory, the chosen file names, and ShowDialog, Reset and Dispose.
 */
namespace Vallalia.Core.UI.Dialogs.FileDialogs
{
    public interface IVallaliaCommonFileDialog
    {
        bool CheckFileExists { get; set; }

        string Title { get; set; }

        bool SupportMultiDottedExtensions { get; set; }

        bool ShowHelp { get; set; }

        bool RestoreDirectory { get; set; }

        string InitialDirectory { get; set; }

        int FilterIndex { get; set; }

        string Filter { get; set; }

        bool AutoUpgradeEnabled { get; set; }

        /// <summary>
        /// Unlike FileName, this is read-only, so several chosen names can only be read back and
        /// never preset.
        /// </summary>
        string[] FileNames { get; }

        bool DereferenceLinks { get; set; }

        string DefaultExt { get; set; }

        bool CheckPathExists { get; set; }

        bool AddExtension { get; set; }

        string FileName { get; set; }

        void Dispose();

        VallaliaFileDialogResult ShowDialog();

        void Reset();
    }
}
