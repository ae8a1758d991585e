using System.Windows.Controls;

namespace Vallalia.Rechnungswesen.Kostenstellen.Views
{
    /// <summary>
    /// Die Maske der manuellen Umbuchung (DataContext: SolmeRexBuchhaltungManuellMaskeModel).
    /// </summary>
    internal class SolmeRexBuchhaltungManuellMaskeControl : UserControl
    {
    }
}
