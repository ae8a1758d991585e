/*
 * Shows the about dialog modally. Every public overload fills in its missing arguments and ends in
 * the eight-argument Show, which builds an AboutForm, shows it with ShowDialog and disposes it
 * once the dialog closes. When not given, license group and number default to 0, product name and
 * version come from Application, and links and fading are switched on.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Vallalia.Common
{
    public static class AboutBox
    {
        public static void Show(IWin32Window owner)
        {
            Show(owner, null, 0, 0, Application.ProductName, Application.ProductVersion, true, true);
        }
        public static void Show(IWin32Window owner, string vallaliaLaufwerk)
        {
            Show(owner, vallaliaLaufwerk, 0, 0, Application.ProductName, Application.ProductVersion, true, true);
        }

        /// <summary>
        /// Passes no owner, so the owner is null when the form is built.
        /// </summary>
        public static void Show(string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version)
        {
            Show(null, appLw, lizenzGruppe, lizenzNummer, productName, version);
        }

        public static void Show(IWin32Window owner, string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version)
        {
            Show(owner, appLw, lizenzGruppe, lizenzNummer, productName, version, true);
        }

        public static void Show(IWin32Window owner, string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version, bool activateLinks)
        {
            Show(owner, appLw, lizenzGruppe, lizenzNummer, productName, version, activateLinks, true);
        }

        public static void Show(IWin32Window owner, string appLw, string productName, string version, bool activateLinks, bool useFading)
        {
            Show(owner, appLw, 0, 0, productName, version, activateLinks, useFading);
        }
        /// <summary>
        /// Hidden from editor member lists but still callable. The last form argument is true
        /// exactly when no owner window is passed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Show(IWin32Window owner, string appLw, int lizenzGruppe, int lizenzNummer, string productName, string version, bool activateLinks, bool useFading)
        {
            using (AboutForm form = new AboutForm(appLw, lizenzGruppe, lizenzNummer, productName, version, activateLinks, useFading, owner == null))
            {
                form.ShowDialog(owner);
            }
        }
    }
}
