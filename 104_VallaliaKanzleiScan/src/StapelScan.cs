/*
 * Public entry point that shows the Extern DocumentForm modally and disposes it after it closes.
 */
namespace Vallalia.Kanzlei.Scan
{
    public class StapelScan
    {
        public static void ShowExternAlloc()
        {
            using (Vallalia.Kanzlei.Scan.Extern.DocumentForm fm = new Vallalia.Kanzlei.Scan.Extern.DocumentForm())
            {
                fm.ShowDialog();
            }
        }
    }
}
