/*
 * Code-behind for the ledger-account edit dialog. Pressing Escape in either new-account box clears
 * the view model's ShowNewKontoNummer flag. Saving bank details is passed on to the embedded bank
 * control. Two focus helpers can be called from any thread and move themselves onto the dispatcher
 * thread.
 */
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using DrariRia.UI.Controls;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views
{
    /// <summary>
    /// Interaktionslogik für SachkontoEditDialog.xaml
    /// </summary>
    internal partial class SachkontoEditDialog : WindowBaseExt, ISachkontoEditDialog
    {
        public SachkontoEditDialog()
        {
            InitializeComponent();
            KontoNummerNeu.KeyUp += KontoKopierenOnKeyUp;
            KontoKontenklasseNeu.KeyUp += KontoKopierenOnKeyUp;
        }

        private void KontoKopierenOnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Escape)
            {
                // Escape is ignored unless the DataContext is a SachkontoEditViewModel.
                if (DataContext is SachkontoEditViewModel model)
                {
                    model.ShowNewKontoNummer = false;
                }
            }
        }

        public bool ApplyingBankverbindung()
        {
            return BankControl.ApplyChanges();
        }

        public void FocusNeueKontonummerTextbox()
        {
            if (!Dispatcher.CheckAccess())
            {
                // Off the UI thread, the method re-queues itself at Loaded priority and returns,
                // so the controls are only touched on the dispatcher thread.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new System.Action(() =>
                {
                    FocusNeueKontonummerTextbox();
                }));
                return;
            }

            KontoNummerNeu.Focus();
            // Selecting everything lets typed input replace the current number.
            KontoNummerNeu.SelectAll();
        }

        public void FocusKontobezeichnungFibuTextbox()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new System.Action(() =>
                {
                    FocusKontobezeichnungFibuTextbox();
                }));
                return;
            }

            BezeichnungFibu.Focus();
            BezeichnungFibu.SelectAll();
        }
    }
}
