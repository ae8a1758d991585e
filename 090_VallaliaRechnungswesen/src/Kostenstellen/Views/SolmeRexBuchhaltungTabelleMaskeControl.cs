using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Kostenstellen.Views
{
    /// <summary>
    /// Die Maske einer Tabellenzeile (DataContext: SolmeRexBuchhaltungTabelleModel).
    /// </summary>
    internal class SolmeRexBuchhaltungTabelleMaskeControl : UserControl
    {
    }
}
