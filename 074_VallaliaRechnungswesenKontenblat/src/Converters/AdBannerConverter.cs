/*
 * Shows a randomly chosen PNG banner from the account model's ads folder. The converter returns
 * DependencyProperty.UnsetValue instead of null when there is nothing to show: the value is not a
 * KontoblattModel, ads are disabled, the folder is missing, or the folder has no PNG files. This
 * lets the binding use its fallback.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;

using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

using Vallalia.Common.OsTools.Text.Crypto;

using Random=Vallalia.Common.OsTools.Text.Crypto.Random;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Converters
{
	internal sealed class AdBannerConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is not KontoblattModel konto || !konto.AdsEnabled)
				return DependencyProperty.UnsetValue;

			string folder=konto.AdsFolder;
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
				return DependencyProperty.UnsetValue;

			// Only the folder itself is searched, not its subfolders.
			string[] files=Directory.GetFiles(folder, "*.png");
			if (files.Length>0)
				return new BitmapImage(new Uri(files[Random.Next(files.Length)], UriKind.Absolute));

			return DependencyProperty.UnsetValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=>DependencyProperty.UnsetValue;
	}
}
