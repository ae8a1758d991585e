/*
 * Helpers for dialog controls: one applies an application-wide button style chosen by kind, and
 * the other turns a GDI icon into a WPF image source.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Vallalia.Core.UI.Dialogs;

namespace Vallalia.Core.UI.Controls
{
	internal static class VallaliaDialogExtensions
	{
		public static void SetButtonStyle(this Button button, VallaliaDialogButtonStyleType? buttonStyleType)
		{
			if (button == null) return;

            // Only the primary and tertiary kinds change the style; null or any other kind leaves
            // the button's current style. FindResource throws if the style key is missing.
            if (buttonStyleType == VallaliaDialogButtonStyleType.PrimaryButton)
            {
                button.Style = (Style)Application.Current.FindResource("PrimaryButtonStyle");
            }
            else if (buttonStyleType == VallaliaDialogButtonStyleType.TertiaryButton)
            {
                button.Style = (Style)Application.Current.FindResource("TertiaryButtonStyle");
            }
        }

		public static ImageSource ToImageSource(this Icon icon)
		{
			// Int32Rect.Empty takes the whole icon, and empty size options keep its native size.
			return Imaging.CreateBitmapSourceFromHIcon(
			  icon.Handle,
			  Int32Rect.Empty,
			  BitmapSizeOptions.FromEmptyOptions());
		}

	}

}
