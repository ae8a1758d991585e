/*
 * Holds the external-preview shutdown, the reload handler and the raising of StartedProcess.
 * Before a running preview process is closed, the debounce timer is stopped so that a queued
 * request cannot start it again. Reload closes the process and then repeats the last request
 * through ShowPreview.
 */
namespace Vallalia.Rechnungswesen.Wpf.Controls;

using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Vallalia.Common.Ui; using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen.EmbeddedProcess;
using Vallalia.Rechnungswesen.Wpf.ViewModels;

using WinFormsControl = System.Windows.Forms.Control;
using WpfUserControl = System.Windows.Controls.UserControl;

/// <summary>Interaktionslogik für WpfPreviewControl.xaml.</summary>
public partial class WpfPreviewControl : WpfUserControl
{
    private void CloseOrKillExternalPreview(PreviewEmbeddedControl pec)
    {
        this.previewTimer.Stop();
        if (pec.IsPreviewRunning())
        {
            pec.ClosePreview();
        }
    }

    private void ReloadExternalPreview(object sender, RoutedEventArgs e)
    {
        this.Dispatcher.Invoke(() =>
        {
            if (this.externalWinHost.Child is PreviewEmbeddedControl pec)
            {
                this.CloseOrKillExternalPreview(pec);
                // Goes through the debounce timer again, so the restart follows 200 ms later.
                this.ShowPreview(this.last.file, this.last.isClearingPreview);
            }
        });
    }

    /// <summary>Wird ausgelöst, wenn ein externes Programm gestartet wurde.</summary>
    /// <param name="e">Ereignisdaten</param>
    protected virtual void OnStartedProcess(StartedProcessEventArgs e)
    {
        // Callers receive this control as the sender, not the embedded control.
        this.StartedProcess?.Invoke(this, e);
    }
}
