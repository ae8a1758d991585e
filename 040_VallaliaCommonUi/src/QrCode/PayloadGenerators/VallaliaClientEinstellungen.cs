/*
 * Produces a timed vallalia:c: payload that names one client setting and, optionally, its value,
 * each URL-encoded.
 */
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public sealed class VallaliaClientEinstellungen : GeneratorBase
    {
        private readonly string _setting;
        private readonly string _value;
        private int _intervall;
        
        public VallaliaClientEinstellungen(string setting, string value, int intervall)
        {
            _setting = setting;
            _value = value;
            _intervall = intervall;
        }

        #region Overrides of GeneratorBase

        public override string ToString()
        {
            // The value segment is appended only when it is non-empty. For example, setting x with
            // a null value gives vallalia:c:<hex time>:<interval>:x.
            return
                $"vallalia:c:{CurrentTimeInSecsSince2000:x}:{_intervall:D}:{_setting.UrlEncode()}" + (string.IsNullOrEmpty(_value) ? "" : $":{_value.UrlEncode()}");
        }

        #endregion
    }
}
