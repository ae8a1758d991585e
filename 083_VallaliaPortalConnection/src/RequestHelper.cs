/*
 * Helpers for multipart form bodies and Unix-time conversion in whole seconds.
 */
using System;
using System.Text;

namespace Vallalia.Portal.Connection
{
  internal static class RequestHelper
  {
    /// <summary>
    /// Appends one form-data part: boundary line, header, blank line, value, each ended by CRLF.
    /// </summary>
    internal static void addParameter(StringBuilder header, string boundary, string key, string value)
    {
      header.Append("--" + boundary + "\r\n");
      header.Append("Content-Disposition: form-data; name=\"" + key  + "\"\r\n\r\n");
      header.Append(value + "\r\n");
    }

    internal static int getTimeStamp(DateTime date)
    {
      var dt1970 = new DateTime(1970, 1, 1, 0 ,0,0, 0);
      var ts = new TimeSpan(date.Ticks - dt1970.Ticks);
      return (int)ts.TotalSeconds;
    }

    /// <summary>
    /// Treats the value as UTC seconds; 86400 gives 1970-01-02 00:00 UTC, returned as local time.
    /// </summary>
    internal static DateTime getDateTime(int timestamp)
    {
      var dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
      return dt1970.AddSeconds(timestamp).ToLocalTime();
    }
  }
}
