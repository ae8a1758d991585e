/*
 * Shows a modal MyKanzleiAppAnmelder dialog for the given auth info over the parent form,
 * disposing it once closed.
 */
namespace Vallalia.AspClient.MyKanzleiApp;

using Vallalia.Portal.Connection;
using System.Windows.Forms;

internal static class MyKanzleiAppManager
{
    public static void DoQrcodemagic(Form parent, AuthInfo auth)
    {
        using (MyKanzleiAppAnmelder dlg = new MyKanzleiAppAnmelder(auth))
        {
            dlg.ShowDialog(parent);
        }
    }
}
