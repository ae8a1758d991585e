/*
 * Hosts the reconciliation view for an AbstimmModel that arrives through DataContext, which the
 * window mirrors onto its content grid. Closing is the guarded path: while a message box overlay
 * is open it is refused, and while the model is dirty it becomes a save, discard or go-back
 * prompt. Only a close that passes both checks moves the model back to the current year and clears
 * the Kontenblatt's reference to this dialog. Key presses go to the account model before the
 * window, the overlay state is copied into the model's IsBusy flag, and grid cell clicks are
 * passed on to the current reconciliation circle.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using MessageBox = Vallalia.Common.Ui.Controls.MessageBox;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    /// <summary>
    ///     Interaction logic for AbstimmDialog.xaml
    /// </summary>
    internal sealed partial class AbstimmDialog : WindowBaseExt
    {
        internal AbstimmDialog(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            // The constructor never sets DataContext, so this subscription is what keeps the
            // content grid in step with every later assignment.
            DataContextChanged += AbstimmDialog_DataContextChanged;
        }

        private void AbstimmDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Sets the new value on ContentGrid directly, so the grid follows each change,
            // including a change to null.
            ContentGrid.SetValue(DataContextProperty, e.NewValue);
        }

        protected override void WindowLoaded()
        {
            base.WindowLoaded();
            // Runs after the base load logic, so the merge control is stretched over three grid
            // rows once the window is loaded.
            Grid.SetRowSpan(AbstimmkreiseZusammenlegenControl, 3);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Any close attempt while a message box overlay is showing is cancelled outright.
            if (IsMessageBoxOpen)
            {
                e.Cancel = true;
                return;
            }

            // The dirty check only prompts. The window closes later through the Speichern or
            // Verwerfen callbacks, which call Save or Reset and then Close, so the closing logic
            // runs again. Zurück does nothing and the dialog stays open.
            if (DataContext is AbstimmModel model && model.IsDirty)
            {
                MessageBox.Show(this, "Sie haben Abstimmungen vorgenommen, die noch nicht gesichert sind.", "Ungesicherte Abstimmungen", MbIcons.Warning, buttons: new[] {
                        new MessageBoxButton("\uF0C7", "Speichern", _ =>
                                                                               {
                                                                                   model.Save();
                                                                                   Close();
                                                                               }, "Abstimmung speichern und Dialog schließen.", true),
                        new MessageBoxButton("\uF014", "Verwerfen", _ =>
                                                                  {
                                                                      model.Reset();
                                                                      Close();
                                                                  }, "Abstimmung verwerfen und Dialog schließen."),
                        new MessageBoxButton("\uF0E2", "Zurück", _ => { }, "Dialog nicht schließen.")
                    });
                // This close attempt is cancelled whichever button is chosen.
                e.Cancel = true;
            }
            else
            {
                // The model is reset to the current year and unlinked from the Kontenblatt only on
                // a close that gets past both guards.
                if (DataContext is AbstimmModel mod)
                {
                    mod.GotoThisYear();
                    mod.Kontenblatt.AbstimmDialog = null;
                }
                base.OnClosing(e);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // With no model bound, Cancel leaves the window open. With a model bound, Close still
            // goes through OnClosing, so unsaved changes bring up the prompt.
            if (!(DataContext is AbstimmModel))
            {
                return;
            }

            Close();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is AbstimmModel model))
            {
                return;
            }
            // Saves first. Close then goes through OnClosing, where the overlay and dirty checks
            // run again.
            model.Save();
            Close();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (DataContext is AbstimmModel model)
            {
                // The account model sees the key first, and a true result stops the window's own
                // handling. With no model bound, e.Handled keeps its incoming value.
                e.Handled = model.Konto.DigestDownCommand(e);
            }
            if(!e.Handled)
            {
                base.OnPreviewKeyDown(e);
            }
        }

        protected override void StartMessageBoxOverlay()
        {
            base.StartMessageBoxOverlay();
            if (!(DataContext is AbstimmModel model))
            {
                return;
            }
            // Reads IsMessageBoxOpen after the base call so the model gets the state the base
            // class has just set. The end method below does the same.
            model.IsBusy = IsMessageBoxOpen;
        }

        protected override void EndMessageBoxOverlay()
        {
            base.EndMessageBoxOverlay();
            if (!(DataContext is AbstimmModel model))
            {
                return;
            }

            model.IsBusy = IsMessageBoxOpen;
        }

        private void AbstimmGridClicked(object sender, AbstimmGrid.CellClickedEventArgs args)
        {
            // Clicks are ignored when there is no current circle or it has no current booking.
            if (!(DataContext is AbstimmModel model) || model.CurrentAbstimmKreis?.AktuelleBuchung == null)
            {
                return;
            }
            // Uses the clicked booking, or the circle's current booking if the event carries none.
            // The event counts as handled only when the circle reports it.
            args.Handled = model.CurrentAbstimmKreis.CellDoubleClicked(args.Buchung ?? model.CurrentAbstimmKreis.AktuelleBuchung, args.ColumnName);
        }
    }
}
