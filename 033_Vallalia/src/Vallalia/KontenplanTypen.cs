using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Numerisch is 0 and so is the default for an unset field.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KontenplanTypen
    {
        [Description("numerisch")]
        Numerisch = 0,

        [Description("alphanumerisch")]
        Alpha,

        AT = 100, // guess: 068 BuchungMaskeManagement (the Austrian chart of accounts beside Deu); a number above the highest used

        Zweistellig = 2, // guess: appended for 026 FilterKontenControl
        Deu = 3, // guess: appended for 090 BuchungUtils
        Extern = 4, // guess: appended for 090 BuchungMaskeBaseManagement
        Kontenrahmen = 5, // guess: appended for 090 BuchungMaskeKontenwerteControl
        Bilanz, // guess: appended for 025
        Haupt, // guess: appended for 025
        NYZ, // guess: appended for 025
        SKR03, // guess: appended for 025
    }
}
