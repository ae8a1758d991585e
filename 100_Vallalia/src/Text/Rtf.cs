using System;
using System.Linq;
using System.Globalization;

namespace Vallalia.Text
{
  public static class Rtf
  {
    public static string AddRtfHeader(this string rtfText)
    {
      return AddRtfHeader(rtfText, null);
    }
    // === eigene RTF-Hilfsroutinen
    // stellt sicher, dasss der angegebene Text im RTF-Format ist
    public static string AddRtfHeader(string rtfText, CultureInfo info)
    {
      // Null or empty input is returned unchanged, so no header is ever wrapped around nothing.
      if (string.IsNullOrEmpty(rtfText))
        return rtfText;
      if (info == null)
        info = CultureInfo.CurrentUICulture;
      // Text already starting with the RTF group only gets a code page added if it has none; index
      // 6 is just after the six characters of "{\rtf1".
      if (rtfText.StartsWith(@"{\rtf1", StringComparison.OrdinalIgnoreCase))
      {
        // ist schon ein RTF Text
        if (rtfText.IndexOf(@"\ansicpg", StringComparison.OrdinalIgnoreCase) == -1)
          return rtfText.Insert(6, @"\ansicpg" + info.TextInfo.ANSICodePage);
        else
          return rtfText;
      }
      else
        return @"{\rtf1\ansi\ansicpg" + info.TextInfo.ANSICodePage +
          @"\deflang" + info.LCID + "\r\n" + rtfText +
          "\r\n" + "}";
    }
    // macht einen einfachen check ob der übergebene Text RTF Steuerzeichen enthält
    public static bool ContainsRtfTags(string text)
    {
      if (string.IsNullOrEmpty(text))
        return false;
      // A plain substring test, so ordinary text containing "\par" or "{\b" also counts as rich
      // text.
      string[] tags = {@"{\rtf1", @"{\b", @"{\i", @"{\cf", @"{\fs", @"{\u", @"\par"};
      for (int i = 0; i < tags.Length; i++)
        if (text.Contains(tags[i]))
          return true;
      return false;
    }
  }
}
