using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Common
{
    /// <summary>
    /// About Box mit entprechenden Lizenz-Infos
    /// </summary>
    /// <example>
    /// AboutBox.Show((IWin32Window)null);
    /// </example>
    /// <example>
    /// AboutBox.Show((IWin32Window)this);
    /// </example>
    public static class AboutBox
    {
        /// <summary>
        /// Zeigt die Info-Box an
        /// </summary>
        /// <param name="owner">The any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents the top-level window that will own the modal dialog box.</param>
        public static void Show(IWin32Window owner)
        {
            // With this overload the licence group and number are 0, and the product name and
            // version come from the assembly attributes of the running application.
            AboutBox.Show(owner, null, 0, 0, System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion);
        }

        /// <summary>
        /// Zeigt die Info-Box an
        /// </summary>
        /// <param name="owner">The any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents the top-level window that will own the modal dialog box.</param>
        public static void Show(IWin32Window owner, string vallaliaLaufwerk)
        {
            AboutBox.Show(owner, vallaliaLaufwerk, 0, 0, System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion);
        }

        /// <summary>
        /// Zeigt die Info-Box an
        /// </summary>
        public static void Show(string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version)
        {
            AboutBox.Show((IWin32Window)null, appLw, lizenzGruppe, lizenzNummer, productName, version);
        }

        /// <summary>
        /// Zeigt die Info-Box an
        /// </summary>
        /// <param name="owner">The any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents the top-level window that will own the modal dialog box.</param>
        public static void Show(IWin32Window owner, string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version)
        {
            AboutBox.Show(owner, appLw, lizenzGruppe, lizenzNummer, productName, version, true);
        }

        /// <summary>
        /// Zeigt die Info-Box an
        /// </summary>
        /// <param name="owner">The any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents the top-level window that will own the modal dialog box.</param>
        /// <param name="activateLinks">erlaubt das aktiven der Weblinks</param>
        public static void Show(IWin32Window owner, string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version, bool activateLinks)
        {
            AboutBox.Show(owner, appLw, lizenzGruppe, lizenzNummer, productName, version, activateLinks, true);
        }

        /// <summary>
        /// Zeigt die Info-Box an
        /// </summary>
        /// <param name="owner">The any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents the top-level window that will own the modal dialog box.</param>
        /// <param name="activateLinks">erlaubt das aktiven der Weblinks</param>
        /// <param name="useFading">blendet für das Anzeigen des Fensters eine Animation ein</param>
        public static void Show(IWin32Window owner, string appLw, string productName, string version, bool activateLinks, bool useFading)
        {
            // This overload passes 0 for both the licence group and the licence number.
            AboutBox.Show(owner, appLw, 0, 0, productName, version, activateLinks, useFading);
        }

        /// <summary>
        /// Zeigt die Info-Box an.
        /// </summary>
        /// <param name="owner">The any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents the top-level window that will own the modal dialog box.</param>
        /// <param name="activateLinks">erlaubt das aktiven der Weblinks</param>
        /// <param name="useFading">blendet für das Anzeigen des Fensters eine Animation ein</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Show(IWin32Window owner, string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version, bool activateLinks, bool useFading)
        {
            // The last argument tells AboutForm whether there is no owner window. The using block
            // disposes the modal form after it closes, since ShowDialog does not dispose it.
            using (AboutForm aboutForm = new AboutForm(appLw, lizenzGruppe, lizenzNummer, productName, version, activateLinks, useFading, owner == null))
            {
                aboutForm.ShowDialog(owner);
            }
        }
    }
}
