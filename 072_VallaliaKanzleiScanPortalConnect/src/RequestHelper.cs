using System;
using System.Text;

namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    /// <summary>
    /// Helpers for multipart bodies and Unix timestamps shared by the connection classes.
    /// </summary>
    internal static class RequestHelper
    {
        #region Methoden

        /// <summary>
        /// Fügt einen Parameter in den MultipartHeader
        /// </summary>
        /// <param name="header">Header in welchen ein neuer Parameter eingefügt werden soll</param>
        /// <param name="boundary">Divider, ist im Header vordefiniert!</param>
        /// <param name="key">Key vom einzufügenden Parameter</param>
        /// <param name="value">Wert vom einzufügenden Parameter</param>
        internal static void addParameter(StringBuilder header, String boundary, string key, string value)
        {
            // Each part is opened by "--" plus the boundary; the closing boundary is written by
            // the caller.
            header.Append("--" + boundary + "\r\n");
            header.Append("Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n");
            header.Append(value + "\r\n");
        }

        /// <summary>
        /// Gibt die Differenz in Sekunden von 1.1.1970 0:00 zur Uhrzeit der übergebenen DateTime zurück!
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        internal static int getTimeStamp(DateTime date)
        {
            // Only accurate to seconds, but that's all that we need. 

            DateTime t1970 = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // A local time is converted to UTC first, so the result is UTC seconds since 1970; the int
            // cast overflows for dates after 2038.
            if (date.Kind == DateTimeKind.Local)
                date = date.ToUniversalTime();
            TimeSpan tSpan = new TimeSpan(date.Ticks - t1970.Ticks);
            return (int)tSpan.TotalSeconds;
        }

        /// <summary>
        /// Konvertiert den TimeStamp in eine DateTime
        /// </summary>
        /// <param name="timestamp">Timestamp</param>
        /// <returns></returns>
        internal static DateTime getDateTime(int timestamp)
        {
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Example: 86400 gives 2.1.1970 0:00 UTC, shown in local time.
            return origin.AddSeconds( timestamp ).ToLocalTime();
        }

        #endregion
    }
}
