using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Enum mit den Kontentypen, wobei hier die Geschäftspartnerkonten auch in 4 und 5 Überzählig aufgeteilt werden.
  /// 
  /// Wird hauptsächlich im Zusammenhang mit den OPos Elementen verwendet.
  /// </summary>
  [TypeConverter(typeof (DescriptiveEnumConverter))]
  public enum ReportKontenTypenExtended
  {
    /// <summary>
    /// Unknown is value 0, the default of an unset field, shown as a dash.
    /// </summary>
    [Description("-")] Unknown,
    Sachkonten,
    Debitoren,
    Kreditoren,
    /// <summary>
    /// Members without a Description show their own name through the converter.
    /// </summary>
    [Description("Kreditorische Debitoren")] KreditorischeDebitoren,
    [Description("Debitorische Kreditoren")] DebitorischeKreditoren,
    AllKonten, // guess: appended for 025
    Personenkonten, // guess: appended for 025
  }
}
