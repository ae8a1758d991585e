// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (Windows API Code Pack shell dialogs), which no registry
// serves. The Vista shell dialog is a COM host this machine lacks; the stand-in shows the framework's Windows
// Forms file and folder dialogs with the same settings. IsPlatformSupported tells callers whether the shell
// dialog exists (Windows Vista or later), as the callers' fall-back paths expect.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            Extensions = new Collection<string>(extensionList.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(e => e.Trim().TrimStart('*').TrimStart('.')).ToList());
        }

        public string DisplayName { get; set; }

        public Collection<string> Extensions { get; }

        /// <summary>The filter in the "Name|*.a;*.b" form of the Windows Forms dialogs.</summary>
        internal string ToFormsFilter()
        {
            var patterns = string.Join(";", Extensions.Select(e => "*." + e));
            return DisplayName + "|" + patterns;
        }
    }

    public abstract class CommonFileDialog : IDisposable
    {
        readonly List<string> _fileNames = new List<string>();

        public static bool IsPlatformSupported =>
            Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;

        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string DefaultFileName { get; set; }
        public string DefaultExtension { get; set; }
        public bool EnsurePathExists { get; set; }
        public bool AllowNonFileSystemItems { get; set; }
        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        public string FileName => _fileNames.FirstOrDefault();

        protected IList<string> SelectedFileNames => _fileNames;

        public CommonFileDialogResult ShowDialog()
        {
            return Show(null);
        }

        public CommonFileDialogResult ShowDialog(Window window)
        {
            return Show(window == null ? null : new Owner(new WindowInteropHelper(window).Handle));
        }

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            return Show(new Owner(ownerWindowHandle));
        }

        CommonFileDialogResult Show(Forms.IWin32Window owner)
        {
            _fileNames.Clear();
            return ShowFormsDialog(owner, _fileNames) ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        /// <summary>Shows the dialog and fills the chosen names; true when the user confirmed.</summary>
        protected abstract bool ShowFormsDialog(Forms.IWin32Window owner, IList<string> fileNames);

        protected void Configure(Forms.FileDialog dialog)
        {
            dialog.Title = Title;
            dialog.InitialDirectory = InitialDirectory;
            dialog.FileName = DefaultFileName;
            dialog.DefaultExt = DefaultExtension;
            dialog.CheckPathExists = EnsurePathExists;
            dialog.Filter = string.Join("|", Filters.Select(f => f.ToFormsFilter()));
        }

        public void Dispose() { }

        sealed class Owner : Forms.IWin32Window
        {
            public Owner(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; }
        }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }
        public bool Multiselect { get; set; }

        public IEnumerable<string> FileNames => SelectedFileNames;

        protected override bool ShowFormsDialog(Forms.IWin32Window owner, IList<string> fileNames)
        {
            if (IsFolderPicker)
            {
                using (var dialog = new Forms.FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? string.Empty })
                {
                    if (dialog.ShowDialog(owner) != Forms.DialogResult.OK)
                        return false;
                    fileNames.Add(dialog.SelectedPath);
                    return true;
                }
            }
            using (var dialog = new Forms.OpenFileDialog { Multiselect = Multiselect })
            {
                Configure(dialog);
                if (dialog.ShowDialog(owner) != Forms.DialogResult.OK)
                    return false;
                foreach (var name in dialog.FileNames)
                    fileNames.Add(name);
                return true;
            }
        }
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        protected override bool ShowFormsDialog(Forms.IWin32Window owner, IList<string> fileNames)
        {
            using (var dialog = new Forms.SaveFileDialog())
            {
                Configure(dialog);
                if (dialog.ShowDialog(owner) != Forms.DialogResult.OK)
                    return false;
                fileNames.Add(dialog.FileName);
                return true;
            }
        }
    }
}
