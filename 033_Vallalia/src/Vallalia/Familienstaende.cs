/*
 * Exclusive marital status with values 0 to 8. Members 0 to 5 carry German Description texts, and
 * members 6 to 8 have none.
 */
using System.ComponentModel;

namespace Vallalia {
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum Familienstaende {
        /// <summary>
        /// Unbekannt (0) is the default of an unset field.
        /// </summary>
        [Description("unbekannt")]
        Unbekannt = 0,
        [Description("ledig")]
        Ledig = 1,
        /// <summary>
        /// Per its Description, Verheiratet (2) also covers a registered partnership.
        /// </summary>
        [Description("verheiratet/Lebenspartnerschaft")]
        Verheiratet = 2,
        [Description("geschieden")]
        Geschieden = 3,
        [Description("verwitwet")]
        Verwitwet = 4,
        [Description("dauernd getrennt lebend")]
        Getrennt = 5,
        Vernunftsehe = 6, // guess: appended for AdressenManager.ConvertFamilienstand (113)
        Aufgehoben = 7, // guess: appended for 095 EditPersonControl.EventHandler (partnership ended)
        Unverheiratet = 8, // guess: appended for 095 EditPersonControl.EventHandler
    }
}
