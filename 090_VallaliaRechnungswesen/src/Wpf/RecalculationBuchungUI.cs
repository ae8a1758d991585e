/*
 * Opens RecalculationBuchungWindow as a modal dialog, parented to a WinForms owner by its handle
 * when one is given, and returns whether a recalculation took place.
 */
using System.Windows.Forms;
using System.Windows.Interop;
using Vallalia.Rechnungswesen.Wpf.Views;

namespace Vallalia.Rechnungswesen.Wpf
{
  public sealed class RecalculationBuchungUI
  {
    public static bool ShowDialogRecalculation(System.Windows.Forms.IWin32Window owner, long mandantId, long wirtschaftsjahrId)
    {
      var window = new RecalculationBuchungWindow(mandantId, wirtschaftsjahrId);
      if (owner != null)
      {
        new WindowInteropHelper(window).Owner = owner.Handle;
      }

      window.ShowDialog();
      return window.Recalculated;
    }
  }
}
