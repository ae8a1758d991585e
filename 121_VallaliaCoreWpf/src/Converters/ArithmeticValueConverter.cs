/*
 * Applies one arithmetic step, chosen by the binding parameter, to a bound number. The parameter's
 * first character picks the operator (-, +, * or /) and the rest is the operand, so a value of 2
 * with "/4" gives 0.5 and 5 with "-2" gives 3.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Vallalia.Core.Wpf.Converters {
	/// <summary>
	/// converter param sample: "*3.72"
	///                         "/13.2323"
	/// </summary>
	public class ArithmeticValueConverter : IValueConverter {
		#region IValueConverter Members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			if(parameter == null || value == null) throw new ArgumentException("value und parameter muss angegeben werden");
			// An empty parameter string makes Substring throw here, before any of the
			// ArgumentException checks below.
			string @operator = parameter.ToString().Substring(0, 1);

			string operandString = parameter.ToString().Substring(1);
			double operand;
			// The operand is parsed with the invariant culture, not the culture argument, so the
			// decimal separator is a dot.
			if(!double.TryParse(operandString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out operand)) throw new ArgumentException("operand ist nicht in double convertierbar");


			double basis;
			// The bound value is parsed with the current thread culture, not the culture argument,
			// so its decimal separator follows that setting.
			if (!double.TryParse(value.ToString(), out basis)) throw new ArgumentException("basis ist nicht in double convertierbar");

			switch (@operator) {
				case "-": return basis - operand;
				case "+": return basis + operand;
				case "*": return basis * operand;
				// Dividing by an operand of 0 gives infinity or NaN as a double instead of
				// throwing.
				case "/": return basis / operand;
				default: throw new ArgumentException("operator im parameter nicht valide");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException("ConvertBack von 'ArithmeticValueConverter' wird nicht verwendet.");
		}
		#endregion
	}
}
