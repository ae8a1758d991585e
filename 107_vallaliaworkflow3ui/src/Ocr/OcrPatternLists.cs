using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace vallalia.workflow3.ui.Ocr
{
    /// <summary>
    /// How an OCR pattern list is kept in the Ini: nothing (null) while it equals its defaults list,
    /// else the list as a JSON array. So changed defaults reach every workflow that kept them.
    /// </summary>
    internal static class OcrPatternLists
    {
        public static string Encode(this IEnumerable<string> list, List<string> defaults)
        {
            var entries = list.Where(i => !string.IsNullOrWhiteSpace(i)).ToList();
            return entries.SequenceEqual(defaults) ? null : JsonConvert.SerializeObject(entries);
        }

        public static List<string> Decode(this string stored, List<string> defaults)
        {
            if (string.IsNullOrEmpty(stored))
                return new List<string>(defaults);
            return JsonConvert.DeserializeObject<List<string>>(stored) ?? new List<string>(defaults);
        }
    }
}
