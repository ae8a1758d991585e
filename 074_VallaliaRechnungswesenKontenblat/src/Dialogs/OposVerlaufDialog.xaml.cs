/*
 * Shows the Opos history of one booking. The title carries the booking's ErfassungsNummer, and the
 * OposVerlaufModel is the DataContext for the bindings. A double click on a document cell is
 * forwarded to the model's CellDoubleClicked with the column name "HasDocument". The model's
 * answer decides whether the mouse event counts as handled.
 */
using System.Windows;
using System.Windows.Input;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs
{
    internal partial class OposVerlaufDialog
    {
        public OposVerlaufDialog(Window owner, OposVerlaufModel oposVerlaufModel)
        {
            InitializeComponent();
            Owner = owner;
            Title = "Oposverlauf zu Erfassung " + oposVerlaufModel.Buchung.ErfassungsNummer;
            DataContext = oposVerlaufModel;
        }

        private void DokumentMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe == null) return;
            // The clicked element's DataContext supplies the row; if the model declines, the event
            // stays unhandled and continues to route.
            e.Handled = CellDoubleClicked(fe.DataContext as OposErfassungDetail, e, "HasDocument");
        }

        private bool CellDoubleClicked(OposErfassungDetail oposErfassungDetail, MouseButtonEventArgs e, string columnName)
        {
            // The call goes on only for a real double click (ClickCount 2) or for
            // MyMouseButtonEventArgs; single clicks return false.
            if (!((e is MyMouseButtonEventArgs) || (e.ClickCount == 2))) return false;
            var list = (DataContext as OposVerlaufModel);
            if (list == null) return false;
            return (oposErfassungDetail != null) && list.CellDoubleClicked(oposErfassungDetail, columnName);
        }

        /// <summary>
        /// Copies device, timestamp and button from existing args. Its type alone passes the check
        /// in CellDoubleClicked, whatever DoubleClick holds.
        /// </summary>
        private sealed class MyMouseButtonEventArgs : MouseButtonEventArgs
        {
            [PublicAPI]
            public bool DoubleClick { get; private set; }

            public MyMouseButtonEventArgs(MouseButtonEventArgs args, bool doubleClick)
                : base(args.MouseDevice, args.Timestamp, args.ChangedButton)
            {
                DoubleClick = doubleClick;
            }
        }
    }
}
