/*
 * Produces a timed vallalia:p: payload that carries a hash of a password in place of the password
 * itself.
 */
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public sealed class VallaliaAppPassword : GeneratorBase
    {
        private readonly string _hashedPassword;
        private readonly int _intervall;

        
        public VallaliaAppPassword(string plainPassword, int intervall)
        {
            // The hash is computed once in the constructor, so the plain password is not kept and
            // every ToString call reuses the same hash.
            _hashedPassword = plainPassword.Hash512("82346");
            _intervall = intervall;
        }

        #region Overrides of GeneratorBase

        /// <summary>
        /// Layout: vallalia:p:&lt;time in hex&gt;:&lt;interval in decimal&gt;:&lt;URL-encoded
        /// hash&gt;.
        /// </summary>
        public override string ToString()
        {
            return
                $"vallalia:p:{CurrentTimeInSecsSince2000:x}:{_intervall:D}:{_hashedPassword.UrlEncode()}";
        }

        #endregion
    }
}
