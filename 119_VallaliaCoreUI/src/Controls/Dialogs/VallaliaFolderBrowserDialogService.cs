/*
 * Wraps one FolderBrowserDialogService behind IVallaliaFolderBrowserDialogService, passing each
 * property, ShowDialog and Reset straight to it. The shorter constructors chain down to the
 * three-argument one, filling in defaults.
 */
using Vallalia.Core.UI.Dialogs;
using Vallalia.Core.UI.Dialogs.FileDialogs;
using Vallalia.Core.WinForms.FileDialogs;

using System;

namespace Vallalia.Core.UI.Controls.Dialogs
{
    public class VallaliaFolderBrowserDialogService : IVallaliaFolderBrowserDialogService
    {
        /// <summary>
        /// The only state; the properties read and write it directly, so changes show up on the
        /// next ShowDialog.
        /// </summary>
        private FolderBrowserDialogService _fileDialog;

        public bool ShowNewFolderButton { get => _fileDialog.ShowNewFolderButton; set => _fileDialog.ShowNewFolderButton = value; }

        public string SelectedPath { get => _fileDialog.SelectedPath; set => _fileDialog.SelectedPath = value; }

        public Environment.SpecialFolder RootFolder { get => _fileDialog.RootFolder; set => _fileDialog.RootFolder = value; }

        public string Description { get => _fileDialog.Description; set => _fileDialog.Description = value; }

        public VallaliaFolderBrowserDialogService(string description, Environment.SpecialFolder initDirectory, bool showNewFolderButton)
        {
            _fileDialog = new FolderBrowserDialogService();
            _fileDialog.Description = description;
            _fileDialog.RootFolder = initDirectory;
            _fileDialog.ShowNewFolderButton = showNewFolderButton;
        }

        /// <summary>
        /// The new-folder button defaults to hidden (false).
        /// </summary>
        public VallaliaFolderBrowserDialogService(string description, Environment.SpecialFolder initDirectory) : this(description, initDirectory, false)
        {

        }

        /// <summary>
        /// The root folder defaults to Environment.SpecialFolder.Personal.
        /// </summary>
        public VallaliaFolderBrowserDialogService(string description) : this(description, Environment.SpecialFolder.Personal)
        {

        }

        /// <summary>
        /// The full chain gives an empty description, Personal and false.
        /// </summary>
        public VallaliaFolderBrowserDialogService() : this(string.Empty)
        {

        }

        public VallaliaFileDialogResult ShowDialog()
        {
            return _fileDialog.ShowDialog();
        }

        public void Reset()
        {
            // Nothing is reapplied here after the inner Reset, including the values the
            // constructor set.
            _fileDialog.Reset();
        }


    }
}
