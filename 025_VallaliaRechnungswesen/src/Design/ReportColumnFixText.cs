using System;
using System.Collections.Generic;
using System.Globalization;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Fester Text einer Festtextspalte (<see cref="ReportColumnType.FixText"/>).
    /// </summary>
    [Serializable]
    public class ReportColumnFixText
    {
        private readonly Dictionary<string, string> textLanguages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Der Text.</summary>
        public string Text { get; set; }

        /// <summary>Texte in anderen Sprach-Kulturen (Kulturname, Text).</summary>
        public Dictionary<string, string> TextLanguages
        {
            get { return this.textLanguages; }
        }

        /// <summary>Text auch in Summenzeilen ausgeben.</summary>
        public bool RepeatInSum { get; set; }

        /// <summary>Spalte wie eine Wertspalte darstellen (Rahmen der Summen).</summary>
        public bool DisplayLikeValueColumn { get; set; }

        /// <summary>Gibt den Text in der angegebenen Sprach-Kultur zurück; ohne Übersetzung den Text.</summary>
        public string GetText(CultureInfo languageCulture)
        {
            string text;
            if (languageCulture != null && this.textLanguages.TryGetValue(languageCulture.Name, out text) && !string.IsNullOrEmpty(text))
            {
                return text;
            }
            return this.Text;
        }

        /// <summary>Einstellungs-Text: Kennzeichen, Text und Übersetzungen (maskiert).</summary>
        public string CreateSettingsText()
        {
            if (string.IsNullOrEmpty(this.Text) && this.textLanguages.Count == 0 && !this.RepeatInSum && !this.DisplayLikeValueColumn)
            {
                return string.Empty;
            }
            return (this.RepeatInSum ? "1" : "0") + ReportUtils.TinyIsolator
                   + (this.DisplayLikeValueColumn ? "1" : "0") + ReportUtils.TinyIsolator
                   + ReportUtils.ConvertToEscaping(this.Text, null) + ReportUtils.TinyIsolator
                   + ReportUtils.ConvertToEscapingLanguages(this.textLanguages);
        }

        /// <summary>Liest den Einstellungs-Text von <see cref="CreateSettingsText"/>.</summary>
        public void ParseSettingsText(string text)
        {
            string[] parts = (text ?? string.Empty).Split(new string[] { ReportUtils.TinyIsolator }, StringSplitOptions.None);
            this.RepeatInSum = parts.Length > 0 && parts[0].Trim() == "1";
            this.DisplayLikeValueColumn = parts.Length > 1 && parts[1].Trim() == "1";
            this.Text = parts.Length > 2 ? ReportUtils.ConvertFromEscaping(parts[2], null) : null;
            this.textLanguages.Clear();
            if (parts.Length > 3)
            {
                foreach (KeyValuePair<string, string> lang in ReportUtils.ConvertFromEscapingLanguages(parts[3]))
                {
                    this.textLanguages.Add(lang.Key, lang.Value);
                }
            }
        }
    }
}
