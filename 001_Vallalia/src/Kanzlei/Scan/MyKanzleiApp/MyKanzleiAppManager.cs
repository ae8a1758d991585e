namespace Vallalia.Kanzlei.Scan.MyKanzleiApp
{
    using System.Windows.Forms;
    using Vallalia.Kanzlei.Scan.Portal.Connection;
    using Vallalia.AspClient.MyKanzleiApp;

    /// <summary>
    /// Klasse bündelt die Schnittstelle nach außen
    /// </summary>
    static class MyKanzleiAppManager
    {
        /// <summary>
        /// Methode macht die QR-Code Magic
        /// </summary>
        public static void DoQrcodemagic( Form parent, AuthInfo auth )
        {
            // A form shown with ShowDialog is not disposed on close. The using block releases it
            // once the dialog returns.
            using (MyKanzleiAppAnmelder anmelder = new MyKanzleiAppAnmelder(auth))
            {
                anmelder.ShowDialog(parent);
            }
        }
    }
}
