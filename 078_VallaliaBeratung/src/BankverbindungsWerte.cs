/*
 * Lists the bank-detail fields of the bank-connection building block, with fixed values 0 to 6 and
 * display texts supplied through DescriptiveEnumConverter.
 */
using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Bankverbindungswerte für den Bankverbindungsbaustein
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    enum BankverbindungsWerte
    {
        /// <summary>
        /// undefiniert
        /// </summary>
        [Description("Undefiniert")]
        None = 0,
        Bankleitzahl = 1,
        Bankname = 2,
        [Description("Kontonummer")]
        BankKontonummer = 3,
        Kontoinhaber = 4,
        BIC = 5,
        IBAN = 6,
    }
}
