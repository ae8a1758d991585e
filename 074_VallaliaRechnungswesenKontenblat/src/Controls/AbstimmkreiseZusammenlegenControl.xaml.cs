using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Controls
{
    /// <summary>
    /// The list of reconciliation groups beside the reconciliation grid (KontoControl, AbstimmDialog);
    /// it binds to the AbstimmModel of its data context.
    /// </summary>
    internal sealed partial class AbstimmkreiseZusammenlegenControl : UserControl
    {
        public AbstimmkreiseZusammenlegenControl()
        {
            InitializeComponent();
        }
    }
}
