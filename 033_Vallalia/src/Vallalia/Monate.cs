/*
 * Names the twelve months with German labels, plus None for no month.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Enumeration über alle Monate des Jahres
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Enumeration über alle Monate des Jahres")]
    public enum Monate
    {
        /// <summary>
        /// None = 0 is the default value, and Januar to Dezember use 1 to 12, the same numbers as
        /// DateTime.Month. So (Monate)date.Month gives the month directly; for example, 3 from a
        /// March date yields Maerz.
        /// </summary>
        [Description("Undefiniert")]
        None = 0,
        [Description("Januar")]
        Januar = 1,
        [Description("Februar")]
        Februar = 2,
        [Description("März")]
        Maerz = 3,
        [Description("April")]
        April = 4,
        [Description("Mai")]
        Mai = 5,
        [Description("Juni")]
        Juni = 6,
        [Description("Juli")]
        Juli = 7,
        [Description("August")]
        August = 8,
        [Description("September")]
        September = 9,
        [Description("Oktober")]
        Oktober = 10,
        [Description("November")]
        November = 11,
        [Description("Dezember")]
        Dezember = 12
    }
}
