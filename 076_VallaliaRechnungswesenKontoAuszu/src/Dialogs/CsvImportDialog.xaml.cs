/*
 * Code-behind for the CSV import dialog. It binds the window to the given CsvImportModel and hands
 * the model a back-reference to the window. It forwards key presses to the model. When the window
 * is closed with unsaved setting changes, it offers Save, Discard or Cancel. Escape and the close
 * button both go through that check.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Dialogs
{
    /// <summary>
    /// Interaction logic for CsvImportDialog.xaml
    /// </summary>
    internal sealed partial class CsvImportDialog : WindowBaseExt
    {

        internal CsvImportDialog Me;

        /// <summary>
        /// The model is attached as DataContext, and its Dialog property is pointed at this window,
        /// so the model can act on the window that shows it.
        /// </summary>
        public CsvImportDialog(CsvImportModel csvImportModel)
        {
            InitializeComponent();
            DataContext = csvImportModel;
            csvImportModel.Dialog = this;
        }

        private void VerweisDialog_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // If the DataContext implements IDigestKeyboard, it decides whether the key is
            // consumed. Otherwise the key passes on unchanged.
            var model = DataContext as IDigestKeyboard;
            if (model != null)
            {
                e.Handled = model.DigestCommand(e);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            var dc = DataContext;
            var model = dc as CsvImportModel;
            // With no CsvImportModel or no pending changes, the window closes without asking and
            // reports false.
            if ((model == null) || !model.IsChanged)
            {
                DialogResult = false;
                base.OnClosing(e);
                return;
            }

            // A DialogResult that is already set means a message-box button chose the outcome and
            // then called Close again. In that case the close is let through instead of asking a
            // second time.
            if (DialogResult.HasValue)
            {
                base.OnClosing(e);
                return;
            }
            // The first close attempt is cancelled so the message box can be shown. The Save and
            // Discard handlers set DialogResult and call Close, which then passes the check above.
            // The Cancel handler does nothing, so the window stays open.
            e.Cancel = true;

            base.OnClosing(e);
            // Speicherwarnung
            this.MsgBox("Sie haben Einstellungen geändert die noch nicht gespeichert sind. Möchten Sie diese jetzt speichern?",
                "Speicherwarnung",
                MbIcons.Question,
                null,
                    new MessageBoxButton("\uF0C7", "Speichern", m =>
                    {
                        model.SaveChangedSettings();
                        DialogResult = true;
                        Close();
                    }, "Speichern und Schließen"),
                new MessageBoxButton("\uF014", "Verwerfen", m =>
                {
                    DialogResult = false;
                    Close();
                }, "Verwerfen und Schließen"),
                new MessageBoxButton(MbButtons.Cancel, "Abbrechen",
                    m =>
                    {
                    }, "Nicht Schließen"));
        }

        /// <summary>
        /// Escape goes through Close and therefore through the unsaved-changes prompt in OnClosing.
        /// </summary>
        protected override void OnKeyUp( KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Any selection a user makes in the grid is removed immediately.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as DataGrid)?.UnselectAllCells();
        }
    }
}
