/*
 * Wraps a payload string in a timed vallalia:v: message. The constructor only stores the payload
 * and the interval, and the time field is read from CurrentTimeInSecsSince2000 on each ToString
 * call.
 */
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public sealed class VallaliaValidierung : GeneratorBase
    {
        private string _payload;
        private int _intervall;
        
        public VallaliaValidierung(string payload, int intervall)
        {
            _payload = payload;
            _intervall = intervall;
        }

        #region Overrides of GeneratorBase

        public override string ToString()
        {
            // Layout: vallalia:v:<time in hex>:<interval in decimal>:<URL-encoded payload>.
            return $"vallalia:v:{CurrentTimeInSecsSince2000:x}:{_intervall:D}:{_payload.UrlEncode()}";
        }

        #endregion
    }
}
