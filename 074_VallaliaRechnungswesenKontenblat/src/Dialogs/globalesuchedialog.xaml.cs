/*
 * Shows the search over all bookings, bound to a GlobaleSucheModel that holds the search logic and
 * a link back to the Kontoblatt. While that link exists and the Kontoblatt is not going down,
 * closing the window only clears the Kontoblatt's GlobaleSuche flag and cancels the close. Enter
 * runs the search and F3 toggles that flag. Row and cell mouse handlers pass the clicked element's
 * BuchungSimple, and for cells its Tag as the column name, to the model, whose return value
 * decides whether the click is handled.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    /// <summary>
    ///     Interaction logic for GlobaleSucheDialog.xaml
    /// </summary>
    internal sealed partial class GlobaleSucheDialog : WindowBaseExt
    {
        internal GlobaleSucheDialog(Window owner, GlobaleSucheModel globaleSuche)
        {
            InitializeComponent();
            Owner = owner;
            Title = "Suche über alle Buchungen";

            DataContext = globaleSuche;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The window really closes only when there is no Kontoblatt or it is going down.
            // Otherwise a close request just sets GlobaleSuche to false.
            if (DataContext is GlobaleSucheModel model && model.Kontoblatt != null && model.Kontoblatt.GoingDown == false)
            {
                model.Kontoblatt.GlobaleSuche = false;
                e.Cancel = true;
            }
            else
            {
                base.OnClosing(e);
            }

        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (DataContext is GlobaleSucheModel model)
            {
                // Enter and F3 are handled and return before the base class sees them. Other keys,
                // and every key when no model is bound, fall through to the base class.
                switch (e.Key)
                {
                    case Key.Enter:
                        model.Suchen();
                        e.Handled = true;
                        return;
                    case Key.F3:
                        model.Kontoblatt.GlobaleSuche = !model.Kontoblatt.GlobaleSuche;
                        e.Handled = true;
                        return;
                }
            }

            base.OnPreviewKeyDown(e);
        }

        private void RowMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is GlobaleSucheModel model))
            {
                return;
            }
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            // Rows react only to double clicks and pass "Row" as the column name. Single clicks on
            // a row do nothing here.
            if (e.ClickCount == 2)
            {
                // A row whose DataContext is not a BuchungSimple is passed on as null.
                e.Handled = model.RowDoubleClicked(element.DataContext as BuchungSimple, e, "Row");
            }
        }

        private void Close_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void CellMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(DataContext is GlobaleSucheModel model))
            {
                return;
            }
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            // The cell's Tag holds the column name. A single click goes to CellClicked and a
            // double click to CellDoubleClicked, while higher click counts are ignored.
            if (e.ClickCount == 1)
            {
                e.Handled = model.CellClicked(element.DataContext as BuchungSimple, element.Tag as string);
            }

            else if (e.ClickCount == 2)
            {
                e.Handled = model.CellDoubleClicked(element.DataContext as BuchungSimple, element.Tag as string);
            }

        }
    }
}
