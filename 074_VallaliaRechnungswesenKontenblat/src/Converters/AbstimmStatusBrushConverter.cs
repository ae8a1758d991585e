/*
 * Maps an AbstimmStatus value to a themed brush for WPF bindings, passing a standard brush through
 * Themes.Lookup. Values that are not an AbstimmStatus come back unchanged, and reverse conversion
 * always yields null.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using Colors=System.Windows.Media.Brushes;

using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Models;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	internal sealed class AbstimmStatusBrushConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is AbstimmStatus))
				return value;

			switch ((AbstimmStatus)value)
			{
				case AbstimmStatus.NOK: return Themes.Lookup(Colors.Red);
				case AbstimmStatus.OK: return Themes.Lookup(Colors.Green);
				case AbstimmStatus.Inventur: return Themes.Lookup(Colors.Violet);
				case AbstimmStatus.Sonstige: return Themes.Lookup(Colors.Blue);
				// Enum values not listed above get the same red as NOK.
				default: return Themes.Lookup(Colors.Red);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=>null;
	}
}
