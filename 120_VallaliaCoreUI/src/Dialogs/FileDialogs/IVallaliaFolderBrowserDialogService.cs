/*
 * Declares a folder picker with a description, a root special folder, a selected path and a
 * new-folder switch, plus ShowDialog and Reset.
 */
using System;

namespace Vallalia.Core.UI.Dialogs.FileDialogs
{



    public interface IVallaliaFolderBrowserDialogService
    {
        bool ShowNewFolderButton { get; set; }

        string SelectedPath { get; set; }

        Environment.SpecialFolder RootFolder { get; set; }

        string Description { get; set; }

        VallaliaFileDialogResult ShowDialog();

        void Reset();
    }
}
