using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SachkontoUmbKontotyp
    {
        /// <summary>
        /// Unbekannt is 0 and marks an unset account type.
        /// </summary>
        Unbekannt = 0,
        Vorsteuer = 1,
        Netto = 2,
        Brutto = 3
    }
}
