/*
 * Custom formatter that prints DateTime.MinValue as an empty string and other dates with the given
 * format or as a short date. Other values use their own formatting. GetFormat returns itself only
 * for ICustomFormatter, so string.Format with Instance sends each argument through Format.
 */
using System;

namespace Vallalia.Rechnungswesen.Anlag
{
    internal class DatumFormatProvider : IFormatProvider, ICustomFormatter
    {
        public static DatumFormatProvider Instance => instance;

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }

        public string Format(string fmt, object arg, IFormatProvider formatProvider)
        {
            string ret = "";

            if (arg == null)
            {
                return ret;
            }

            // Any non-DateTime argument other than null is formatted by its own type.
            if (arg is DateTime && (DateTime)arg == DateTime.MinValue)
            {
                ret = "";
            }
            else if (!(arg is DateTime))
            {
                // The null provider means the current culture applies.
                ret = arg is IFormattable ? ((IFormattable)arg).ToString(fmt, null) : arg.ToString();
            }
            else
            {
                if (fmt != null)
                {
                    ret = ((DateTime)arg).ToString(fmt);
                }
                else
                {
                    // A placeholder with no format string, such as {0}, ends up here and shows the
                    // current culture's short date pattern.
                    ret = ((DateTime)arg).ToShortDateString();
                }
            }

            return ret;
        }

        private static DatumFormatProvider instance = new DatumFormatProvider();
    }
}
