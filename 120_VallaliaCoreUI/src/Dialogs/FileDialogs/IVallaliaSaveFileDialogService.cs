/*
 * Adds create and overwrite prompt switches and a Stream-returning OpenFile to the common file
 * dialog.
 */
using System.IO;

namespace Vallalia.Core.UI.Dialogs.FileDialogs
{
    public interface IVallaliaSaveFileDialogService : IVallaliaCommonFileDialog
    {
        bool CreatePrompt { get; set; }

        bool OverwritePrompt { get; set; }

        Stream OpenFile();
    }
}
