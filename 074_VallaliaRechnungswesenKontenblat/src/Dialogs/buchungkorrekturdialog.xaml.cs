/*
 * Shows the corrections for one entry, with the given model serving as both the binding source and
 * the field that loads the data. The corrections are requested in the Loaded handler, after the
 * model is already bound, and the OK button, Escape and Return all close the window.
 */
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    /// <summary>
    ///     Interaction logic for BuchungKorrekturDialog.xaml
    /// </summary>
    internal sealed partial class BuchungKorrekturDialog : WindowBaseExt
    {
        private readonly BuchungenKorrekturModel _buchungenKorrektur;
        internal BuchungKorrekturDialog(Window owner, BuchungenKorrekturModel buchungenKorrektur)
        {
            InitializeComponent();
            Owner = owner;
            // The title reads ErfassungsNummer, so the model passed in must not be null.
            Title = "Korrekturübersicht zu Erfassung " + buchungenKorrektur.ErfassungsNummer;
            DataContext = buchungenKorrektur;
            _buchungenKorrektur = buchungenKorrektur;
            Loaded += BuchungKorrekturDialog_Loaded;
        }

        private void BuchungKorrekturDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // The load runs only when Loaded fires, not in the constructor.
            _buchungenKorrektur.LoadKorrekturen();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape and Return both close the window and are marked handled, so they go no
            // further. Every other key goes to the base class.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                Close();
                e.Handled = true;
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }
    }
}
