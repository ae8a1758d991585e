using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine
{
    /// <summary>
    /// Text building blocks (Bausteine) of one use: fills variables of a proposal into booking texts.
    /// </summary>
    public sealed partial class BausteineModel
    {
        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");

        private readonly string _json;

        /// <summary>
        /// The building blocks of one use as stored (JSON); an empty store gives a new model. The blocks are kept
        /// as their stored text: of the block classes they are read into, Variable is not in the first commit
        /// (ConstantTemplate is written from Constant).
        /// </summary>
        public BausteineModel(BausteineVerwendung verwendung, string json)
        {
            Verwendung = verwendung;
            _json = json;
            IsNew = string.IsNullOrEmpty(json);
        }

        public BausteineVerwendung Verwendung { get; }

        /// <summary>No stored blocks were found for this use.</summary>
        public bool IsNew { get; }

        public string ToJson() => _json;

        /// <summary>
        /// The value of <paramref name="prop"/> on <paramref name="obj"/> as text for the building
        /// block: a string gets the text formats named in the block's Format (LTrim, RTrim,
        /// De-Space, De-Tab, De-Line), another value is written with the Format as format string.
        /// </summary>
        public static string EvalProperty(object obj, PropertyInfo prop, ITextbaustein textbaustein)
        {
            var value = prop.GetValue(obj);
            var format = textbaustein?.Format;
            switch (value)
            {
                case null:
                    return string.Empty;
                case string s:
                    if (string.IsNullOrEmpty(format)) return s;
                    if (format.Contains("De-Tab")) s = s.Replace('\t', ' ');
                    if (format.Contains("De-Line")) s = s.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
                    if (format.Contains("De-Space")) s = Regex.Replace(s, " {2,}", " ");
                    if (format.Contains("LTrim")) s = s.TrimStart();
                    if (format.Contains("RTrim")) s = s.TrimEnd();
                    return s;
                case IFormattable f:
                    return f.ToString(string.IsNullOrEmpty(format) ? null : format, German);
                default:
                    return value.ToString();
            }
        }
    }
}
