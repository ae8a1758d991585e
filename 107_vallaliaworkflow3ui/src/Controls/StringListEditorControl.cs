using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using vallalia.workflow3.ui.Ocr;

namespace vallalia.workflow3.ui.Controls
{
    /// <summary>
    /// Editor of one OCR pattern list in the settings dialog (EditOcrSettingsDialog checks every
    /// entry with Test before it saves).
    /// </summary>
    internal sealed class StringListEditorControl : ListBox
    {
        /// <summary>
        /// True when the entry can be used: a regular expression that compiles, or a date format
        /// that formats and reads back a date.
        /// </summary>
        public bool Test(object item)
        {
            if (!(item is EditableString entry) || string.IsNullOrWhiteSpace(entry.Value))
                return false;

            try
            {
                if (entry.IsRegex)
                {
                    _ = new Regex(entry.Value);
                    return true;
                }

                var probe = new DateTime(2024, 12, 31);
                return DateTime.ParseExact(probe.ToString(entry.Value, CultureInfo.CurrentCulture), entry.Value, CultureInfo.CurrentCulture) == probe;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
