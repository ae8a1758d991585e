using System;
using System.ComponentModel;
using System.Globalization;

using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Definition eines eigenen Eingabefeldes der Aufträge. Die Werte werden als Text gespeichert; Typ und
    /// erlaubte Werte legen fest, welcher Text gültig ist.
    /// </summary>
    [Serializable]
    public class AuftragFieldDef : AuftragFieldDefBase
    {
        /// <summary>
        /// Gibt an, ob das Feld für alle Firmen gilt, also von keiner Firma angelegt wurde.
        /// </summary>
        [Browsable(false)]
        public bool IsGlobal
        {
            get { return ErstelltVonFirmaId == 0; }
        }

        /// <summary>
        /// Der Datentyp, mit dem der Wert des Feldes bearbeitet wird.
        /// </summary>
        public Type GetFieldType()
        {
            switch (FieldType)
            {
                case AuftragFieldType.Ganzzahl:
                case AuftragFieldType.Jahr:
                    return typeof(int);
                case AuftragFieldType.Betrag:
                    return typeof(decimal);
                case AuftragFieldType.Datum:
                    return typeof(DateTime);
                case AuftragFieldType.CheckBox:
                    return typeof(bool);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Prüft einen Feldwert gegen Typ und erlaubte Werte und gibt ihn in der Schreibweise des Typs zurück
        /// (Betrag mit 2 Nachkommastellen, Datum tt.mm.jjjj, Monat mm.jjjj, Jahr jjjj).
        /// </summary>
        /// <param name="rawValue">Der eingegebene oder gespeicherte Text.</param>
        /// <param name="value">Der Wert in der Schreibweise des Typs; <see langword="null"/> für einen leeren Wert.</param>
        /// <returns><c>true</c>, wenn der Wert gültig ist. Ein leerer Wert ist gültig, wenn das Feld nicht
        /// erforderlich ist (bei erlaubten Werten nur, wenn die Liste mit einer leeren Zeile beginnt).</returns>
        public bool IsValid(string rawValue, out string value)
        {
            value = null;
            string text = rawValue?.Trim();

            if (string.IsNullOrEmpty(text))
            {
                if (Required && FieldType != AuftragFieldType.CheckBox)
                    return false;
                if (!string.IsNullOrEmpty(AllowedValues) && FieldType != AuftragFieldType.Betrag)
                    return GetAllowedValues()[0].Trim().Length == 0;
                return true;
            }

            CultureInfo culture = CultureInfo.CurrentCulture;
            switch (FieldType)
            {
                case AuftragFieldType.Ganzzahl:
                    int i;
                    if (!int.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, culture, out i))
                        return false;
                    value = i.ToString(culture);
                    break;
                case AuftragFieldType.Betrag:
                    decimal d;
                    if (!decimal.TryParse(text, NumberStyles.Number, culture, out d))
                        return false;
                    value = Math.Round(d, 2, MidpointRounding.AwayFromZero).ToString("0.00", culture);
                    return true;
                case AuftragFieldType.Datum:
                    DateTime dt;
                    if (!DateTime.TryParse(text, culture, DateTimeStyles.None, out dt))
                        return false;
                    value = dt.ToString("dd.MM.yyyy", culture);
                    break;
                case AuftragFieldType.MonatJahr:
                    MonatJahr mj;
                    if (!MonatJahr.TryParse(text, out mj) || mj.Monat == 0)
                        return false;
                    value = mj.ToString();
                    break;
                case AuftragFieldType.Jahr:
                    int jahr;
                    if (!int.TryParse(text, NumberStyles.None, culture, out jahr) || jahr < 1900 || jahr > 2100)
                        return false;
                    value = jahr.ToString("0000", culture);
                    break;
                case AuftragFieldType.CheckBox:
                    bool b;
                    if (bool.TryParse(text, out b))
                        value = b.ToString();
                    else if (text == "1" || text == "0")
                        value = (text == "1").ToString();
                    else
                        return false;
                    return true;
                default:
                    value = text;
                    break;
            }

            if (string.IsNullOrEmpty(AllowedValues))
                return true;

            foreach (string allowed in GetAllowedValues())
            {
                if (string.Equals(allowed.Trim(), value, StringComparison.CurrentCultureIgnoreCase))
                {
                    value = allowed.Trim();
                    return true;
                }
            }
            value = null;
            return false;
        }

        private string[] GetAllowedValues()
        {
            return AllowedValues.Replace("\r\n", "\n").Split('\n');
        }
    }
}
