/*
 * Extends the login payload with a server URL. The payload uses the s tag in place of a, and the
 * URL comes first among the text fields.
 */
using System;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public sealed class VallaliaServerEinstellungen : VallaliaAnmeldung
    {
        private readonly string _url;
       
        public VallaliaServerEinstellungen(string url, string kanzlei, string user, string pass, int intervall) : base (kanzlei,user, pass, intervall)
        {
            _url = url;
        }


        #region Overrides of VallaliaAnmeldung

        public override string ToString()
        {
            // After encoding, each hyphen in the URL is written as %2d; the other fields are
            // encoded as in the base class.
            return
                $"vallalia:s:{CurrentTimeInSecsSince2000:x}:{Intervall:D}:{_url.UrlEncode().Replace("-", "%2d")}:{Kanzlei.UrlEncode()}:{User.UrlEncode()}:{Pass.UrlEncode()}";
        }

        #endregion
    }
}
