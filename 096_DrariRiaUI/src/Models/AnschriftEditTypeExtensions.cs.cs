/*
 * Builds the lists of address types a person may be given. Each list holds pairs of the enum value
 * and its description text. Natural persons get the longer list, every other person type gets the
 * shorter one.
 */
using System.Collections.Generic;
using Vallalia.Common.OsTools.Text;

namespace DrariRia.UI.Models
{
    internal static class AnschriftEditTypeExtensions
    {
        /// <summary>
        /// The comparison is on the exact type, so any T other than NatuerlichePerson, Person
        /// itself included, gets the juristisch list.
        /// </summary>
        public static IList<KeyValuePair<AnschriftEditType, string>> GetTypes<T>() where T : Person
        {
            return typeof(T) == typeof(NatuerlichePerson)
                ? GetTypesForNatuerlich()
                : GetTypesForJuristisch();
        }

        /// <summary>
        /// Returns eight entries, and the list order is the order in which they are shown.
        /// </summary>
        public static IList<KeyValuePair<AnschriftEditType, string>> GetTypesForNatuerlich()
        {
            return new List<KeyValuePair<AnschriftEditType, string>>
            {
                AnschriftEditType.Wohnanschrift.ToKeyValue(),
                AnschriftEditType.Unternehmensanschrift.ToKeyValue(),
                AnschriftEditType.Rechnungsanschrift.ToKeyValue(),
                AnschriftEditType.Lieferanschrift.ToKeyValue(),
                AnschriftEditType.Abholanschrift.ToKeyValue(),
                AnschriftEditType.Zustellanschrift.ToKeyValue(),
                AnschriftEditType.Urlaubsanschrift.ToKeyValue(),
                AnschriftEditType.Postfachanschrift.ToKeyValue(),
            };
        }

        /// <summary>
        /// Returns five entries. Wohnanschrift, Urlaubsanschrift and Postfachanschrift are left
        /// out.
        /// </summary>
        public static IList<KeyValuePair<AnschriftEditType, string>> GetTypesForJuristisch()
        {
            return new List<KeyValuePair<AnschriftEditType, string>>
            {
                AnschriftEditType.Unternehmensanschrift.ToKeyValue(),
                AnschriftEditType.Rechnungsanschrift.ToKeyValue(),
                AnschriftEditType.Lieferanschrift.ToKeyValue(),
                AnschriftEditType.Abholanschrift.ToKeyValue(),
                AnschriftEditType.Zustellanschrift.ToKeyValue(),
            };
        }

        /// <summary>
        /// Pairs the value with the text from GetEnumDescription, which serves as the display name.
        /// </summary>
        private static KeyValuePair<AnschriftEditType, string> ToKeyValue(this AnschriftEditType type)
        {
            return new KeyValuePair<AnschriftEditType, string>(type, type.GetEnumDescription());
        }
    }
}
