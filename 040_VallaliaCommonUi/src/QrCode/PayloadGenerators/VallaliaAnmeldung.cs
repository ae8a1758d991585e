using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public class VallaliaAnmeldung : GeneratorBase
    {
        protected readonly string Kanzlei;
        protected readonly string User;
        protected readonly string Pass;
        protected readonly int Intervall;
        
        public VallaliaAnmeldung(string kanzlei, string user, string pass, int intervall)
        {
            Kanzlei = kanzlei;
            User = user;
            Pass = pass;
            Intervall = intervall;
        }
        #region Overrides of GeneratorBase

        /// <summary>
        /// Layout: vallalia:a:&lt;time in hex&gt;:&lt;interval in
        /// decimal&gt;:&lt;kanzlei&gt;:&lt;user&gt;:&lt;pass&gt;. The three text fields are
        /// URL-encoded. For example, a time of 255 is written as ff.
        /// </summary>
        public override string ToString()
        {
            return
                $"vallalia:a:{CurrentTimeInSecsSince2000:x}:{Intervall:D}:{Kanzlei.UrlEncode()}:{User.UrlEncode()}:{Pass.UrlEncode()}";
        }

        #endregion
    }
}
