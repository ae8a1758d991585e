/*
 * Supplies bindable visibility flags through an integer indexer: slot 1 and unknown slots are
 * always collapsed, and slot 2 shows only on Windows 7 or newer when IFilterTextReader.dll exists
 * in the working directory. The first read of slot 2 caches the file check and, if it passed,
 * starts a background thread that checks the TIFFIFilter Windows feature. When that feature is
 * missing, the thread hides slot 2 through the private setter and posts a system message to the
 * workflow model.
 */
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using Vallalia.Auth.Lib;
using Vallalia.Common.Controls;
using Vallalia.Common.OsTools.Os;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class Beta : INotifyPropertyChanged
    {
        private readonly WorkflowModel _workflowModel;

        public Beta(WorkflowModel workflowModel)
        {
            _workflowModel = workflowModel;
        }

        public Visibility this[int index]
        {
            get
            {
                switch (index)
                {
                    case 1:
                        return Visibility.Collapsed;
                    case 2:
                        if (!OsInfo.IsWindows7OrNewer)
                        {
                            return Visibility.Collapsed;
                        }
                        // Later reads reuse the cached result instead of repeating the file check
                        // and starting another thread.
                        if (_iFilterHelper != null)
                        {
                            return _iFilterHelper.Value
                                ? Visibility.Visible
                                : Visibility.Collapsed;
                        }
                        _iFilterHelper = File.Exists("IFilterTextReader.dll");
                        if (_iFilterHelper.Value)
                        {
                            // The first read still returns Visible right away, and this thread may
                            // flip slot 2 to Collapsed later.
                            new Thread(() =>
                            {
                                if (OsInfo.IsWindowsFeatureInstalled("TIFFIFilter"))
                                {
                                    return;
                                }
                                this[2] = Visibility.Collapsed;
                                _workflowModel.AddSystemMessage(SystemMessage.NoTiffIFilter,
                                    "Der Windows TIFF-Filter ist nicht aktiviert.",
                                    "Der Windows TIFF-Filter wird benötigt, um die automatische Erkennung von Werten in gescannten Belegen zu ermöglichen.",
                                    null, "Automatische_Text_Erkennung", true);
                            }).Start();
                        }
                        return _iFilterHelper.Value
                            ? Visibility.Visible
                            : Visibility.Collapsed;
                    default:
                        return Visibility.Collapsed;
                }
            }
            private set
            {
                switch (index)
                {
                    case 1:
                        break;
                    case 2:
                        _iFilterHelper = value == Visibility.Visible;
                        // An empty property name tells bindings that every property, including
                        // indexer values, changed, so bound controls read slot 2 again.
                        OnPropertyChanged("");
                        break;
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null until slot 2 is first read, then holds whether slot 2 is visible.
        /// </summary>
        private bool? _iFilterHelper;
    }
}
