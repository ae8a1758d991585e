using System;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Formel einer Formelspalte (<see cref="ReportColumnType.Calculation"/>); Spalten werden als {OrderNr} angegeben
    /// (<see cref="ReportFormulaParser"/>).
    /// </summary>
    [Serializable]
    public class ReportColumnFormula
    {
        /// <summary>Die Formel, z. B. "{0}+{1}".</summary>
        public string Formula { get; set; }

        /// <summary>In Summenzeilen wird die Formel berechnet (statt leer gelassen).</summary>
        public bool IsSumAllowed { get; set; }

        /// <summary>Einstellungs-Text: Summen-Kennzeichen, dann die Formel (maskiert).</summary>
        public string CreateSettingsText()
        {
            return (this.IsSumAllowed ? "1" : "0") + ReportUtils.TinyIsolator + ReportUtils.ConvertToEscaping(this.Formula, null);
        }

        /// <summary>Liest den Einstellungs-Text von <see cref="CreateSettingsText"/>.</summary>
        public void ParseSettingsText(string text)
        {
            string[] parts = (text ?? string.Empty).Split(new string[] { ReportUtils.TinyIsolator }, 2, StringSplitOptions.None);
            this.IsSumAllowed = parts.Length == 2 && parts[0].Trim() == "1";
            this.Formula = ReportUtils.ConvertFromEscaping(parts.Length == 2 ? parts[1] : parts[0], null);
        }
    }
}
