using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// Carries a ParseBaustein20 between handler and raiser; the handler fills Baustein and uses
    /// DisposeBaustein to say whether the receiver should dispose it after use.
    /// </summary>
    public class GetParseBausteinEventArgs : EventArgs {

        private bool diposeBaustein;
        private ParseBaustein20 baustein;
        public ParseBaustein20 Baustein {
            get {
                return baustein;
            }
            set {
                baustein = value;
            }
        }

        public bool DisposeBaustein {
            get {
                return diposeBaustein;
            }
            set {
                diposeBaustein = value;
            }
        }
    }
}
