using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Galvira.FinTS;

namespace Vallalia.ComponentModel
{
    /// <summary>
    /// Wandelt <see cref="FinAcctTypeClass"/>-Objekte in deutsche Texte um.
    /// </summary>
    internal class FinAcctTypeClassConverter : EnumConverter
    {
        public FinAcctTypeClassConverter()
            : base(typeof(FinAcctTypeClass))
        {
        }

        /// <summary>
        /// The capacity of ten matches the ten entries. A member left out here falls back to its
        /// enum name, both in ConvertTo and in ConvertToString.
        /// </summary>
        private static readonly Dictionary<FinAcctTypeClass, string> dict = new Dictionary<FinAcctTypeClass, string>(10)
        {
            { FinAcctTypeClass.Unknown, "Sonstige" },
            { FinAcctTypeClass.Savings, "Sparkonto" },
            { FinAcctTypeClass.TermDeposits, "Festgeldkonto" },
            { FinAcctTypeClass.PortfolioSecurities, "Wertpapierdepot" },
            { FinAcctTypeClass.FundsDepot, "Fonds-Depot" },
            { FinAcctTypeClass.DemandDepositAccount, "Girokonto" },
            { FinAcctTypeClass.CreditCard, "Kreditkartenkonto" },
            { FinAcctTypeClass.Loan, "Kredit-/Darlehenskonto" },
            { FinAcctTypeClass.HousingSavings, "Bausparvertrag" },
            { FinAcctTypeClass.Insurance, "Versicherungsvertrag" },
        };

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Object"/> that represents the converted value.
        /// </returns>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context. </param><param name="culture">An optional <see cref="T:System.Globalization.CultureInfo"/>. If not supplied, the current culture is assumed. </param><param name="value">The <see cref="T:System.Object"/> to convert. </param><param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to. </param><exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"/> parameter is null. </exception><exception cref="T:System.NotSupportedException">The conversion cannot be performed. </exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string t;
            // Only conversions to string for a value found in the table use the German label;
            // every other case, including target types that are not strings, goes to the standard
            // EnumConverter.
            if (value is FinAcctTypeClass && destinationType == typeof(string) && dict.TryGetValue((FinAcctTypeClass)value, out t))
            {
                return t;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// This is a static helper for code that has no TypeDescriptor context; it uses the same
        /// table as ConvertTo.
        /// </summary>
        public static string ConvertToString(FinAcctTypeClass value)
        {
            string s;
            if (dict.TryGetValue(value, out s))
            {
                return s;
            }
            // A value not in the table, such as a member added later or an undefined number, is
            // returned as its enum name or number instead of throwing.
            return value.ToString();
        }
    }
}
