/*
 * Says whether an account belongs to the balance sheet, the profit and loss statement, or both.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Kontenzuordnung
    {
        Undefiniert = 0,

        [Description("Bilanzkonto")]
        Bilanz,

        [Description("GuV-Konto")]
        GuV,
        /// <summary>
        /// The value is 3, next in sequence after Bilanz (1) and GuV (2); it is not a flag
        /// combination.
        /// </summary>
        BilanzGuv, // guess: appended for 087 GliederungCalculator
    }
}
