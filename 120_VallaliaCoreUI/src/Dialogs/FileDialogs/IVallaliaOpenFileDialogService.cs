/*
 * Extends the common file dialog with read-only checkbox settings, multi-selection, name
 * validation, and the read-only SafeFileName and SafeFileNames results.
 */
namespace Vallalia.Core.UI.Dialogs.FileDialogs
{
    public interface IVallaliaOpenFileDialogService : IVallaliaCommonFileDialog
    {
        bool ReadOnlyChecked { get; set; }

        bool ShowReadOnly { get; set; }

        string SafeFileName { get; }

        string[] SafeFileNames { get; }

        bool ValidateNames { get; set; }

        bool MultiSelect { get; set; }
    }
}
