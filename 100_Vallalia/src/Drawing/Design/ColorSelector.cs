/*
 * Shows a modal ColorDialogForm that starts on the given color. On OK it writes the chosen color
 * back through the ref parameter and returns true.
 */
using System.Windows.Forms;
using Vallalia.Drawing.Design;
using System.Drawing;


namespace Vallalia.Drawing.Design
{
  // Hilfsklasse um einen Color-Selector anzuzeigen
  public static class ColorSelector
  {
    public static bool ShowDialog(IWin32Window owner, ref Color color)
    {
      using (ColorDialogForm cdf = new ColorDialogForm(color))
        if (cdf.ShowDialog(owner) == DialogResult.OK)
        {
          color = cdf.Color;
          return true;
        }
        else
          return false;
    }
  }
}
