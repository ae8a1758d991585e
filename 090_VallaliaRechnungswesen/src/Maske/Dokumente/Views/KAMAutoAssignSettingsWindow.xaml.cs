/*
 * Code-behind of the KAM auto-assign settings window. It requires a non-zero Mandant id, binds a
 * KAMAutoAssignSettingsModel built from the window and that id, and on close disposes the model
 * and releases it.
 */
using System;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.Maske.Dokumente.ViewModels;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    /// <summary>
    /// Interaktionslogik für KAMAutoAssignSettingsWindow.xaml
    /// </summary>
    public partial class KAMAutoAssignSettingsWindow : WindowBaseExt
    {
        public KAMAutoAssignSettingsWindow(long mandantId)
        {
            // Checked before InitializeComponent, so no window is built for id 0.
            if (mandantId == 0)
                throw new ArgumentException("Keine Mandant-Id übergeben.", nameof(mandantId));

            InitializeComponent();

            DataContext = new KAMAutoAssignSettingsModel(this, mandantId);
        }

        protected override void WindowLoaded()
        {
            base.WindowLoaded();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (DataContext is KAMAutoAssignSettingsModel model)
            {
                model.Dispose();
                DataContext = null;

                GC.Collect();
                // After the forced collection, invoking a no-op at ApplicationIdle priority blocks
                // until the dispatcher has processed the queued operations of higher priority.
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Windows.Threading.DispatcherOperationCallback(x => null), null);
            }
        }
    }
}
