/*
 * Holds a color as opacity, hue, saturation and brightness, each a fraction clamped to 0..1, and
 * converts to and from WPF Color through implicit operators. Brightness and saturation are HSL
 * lightness and saturation: reading from RGB goes through the cached ColorExtensions readers, and
 * writing back uses the HSL-to-RGB helpers below. The byte views and ToString scale hue,
 * saturation and brightness by 240, not 255.
 */
using System;
using System.Diagnostics;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Colors
{
	[DebuggerDisplay("{DebuggerDisplay}")]
	public sealed class HsbColor
	{
		/// <summary>
		/// Range of the H, S and B byte views: a hue of 0.5 gives H = 120, shown as 78 in ToString.
		/// </summary>
		public const double Scale = 240.0;

		private const double Tolerance = 0.001;
		/// <summary>
		/// With all four defaults at 1, a new instance converts to opaque white.
		/// </summary>
		private double _brightness = 1.0;
		private double _hue = 1.0;
		private double _opacity = 1.0;
		private double _saturation = 1.0;

		public double Hue
		{
			get => _hue;
			set => _hue = CheckRange(value);
		}

		public double Saturation
		{
			get => _saturation;
			set => _saturation = CheckRange(value);
		}

		public double Brightness
		{
			get => _brightness;
			set => _brightness = CheckRange(value);
		}

		public double Opacity
		{
			get => _opacity;
			set => _opacity = CheckRange(value);
		}

		public double PerceivedBrightness
		{
			get
			{
				Color color = this;
				// Weighted length of the RGB vector scaled to 0..1, computed on the color
				// converted back to RGB. Green weighs most, so pure green scores sqrt(0.691) ≈
				// 0.83.
				return CheckRange(Math.Sqrt((color.R * color.R * 0.241) + (color.G * color.G * 0.691) + (color.B * color.B * 0.068)) / 255.0);
			}
		}

		/// <summary>
		/// Convert.ToByte rounds to nearest, unlike the truncating casts in the conversion to
		/// Color.
		/// </summary>
		public byte A => Convert.ToByte(Opacity * 255.0);

		public byte H => Convert.ToByte(Hue * Scale);

		public byte S => Convert.ToByte(Saturation * Scale);

		public byte B => Convert.ToByte(Brightness * Scale);

		public HsbColor() { }

		public HsbColor(Color color) { SetRgb(color.A, color.R, color.G, color.B); }

		public HsbColor(byte opacity, byte red, byte green, byte blue) { SetRgb(opacity, red, green, blue); }

		public HsbColor(double opacity, double hue, double saturation, double brightness)
		{
			Opacity = opacity;
			Hue = hue;
			Saturation = saturation;
			Brightness = brightness;
		}

		private static double CheckRange(double value) { return Math.Min(1.0, Math.Max(0.0, value)); }

		public string DebuggerDisplay => $"A{Opacity:0.00} H{Hue:0.00} S{Saturation:0.00} B{Brightness:0.00} ";

		public override string ToString() { return $"#{A:X2}{H:X2}{S:X2}{B:X2}"; }

		public static HsbColor FromAhsb(double opacity, double hue, double saturation, double brightness)
		{
			return new HsbColor(opacity, hue, saturation, brightness);
		}

		public static implicit operator Color(HsbColor hsbColor)
		{
			double red = 0.0;
			double green = 0.0;
			double blue = 0.0;

			// Lightness near zero gives black whatever the hue and saturation; only opacity is
			// kept.
			if (Math.Abs(hsbColor._brightness) < Tolerance)
			{
				return Color.FromArgb((byte)(255d * CheckRange(hsbColor.Opacity)), (byte)(255d * red), (byte)(255d * green), (byte)(255d * blue));
			}

			// Zero saturation gives a gray with every channel equal to the lightness.
			if (Math.Abs(hsbColor._saturation) < Tolerance)
			{
				red = hsbColor._brightness;
				blue = hsbColor._brightness;
				green = hsbColor._brightness;
			}
			else
			{
				// Red, green and blue sample one piecewise curve at the hue shifted by +1/3, 0 and
				// -1/3. For hue 0, saturation 1 and lightness 0.5, temp2 = 1 and temp1 = 0. Red
				// samples 1/3 and gets 1, green samples 0 and gets 0, and blue samples -1/3,
				// wrapped to 2/3, and gets 0, giving 255,0,0.
				double temp2 = GetTemp2(hsbColor);
				double temp1 = (2.0 * hsbColor._brightness) - temp2;

				red = GetColorComponent(temp1, temp2, hsbColor._hue + (1.0 / 3.0));
				green = GetColorComponent(temp1, temp2, hsbColor._hue);
				blue = GetColorComponent(temp1, temp2, hsbColor._hue - (1.0 / 3.0));
			}

			return Color.FromArgb((byte)(255d * hsbColor.Opacity), (byte)(255d * red), (byte)(255d * green), (byte)(255d * blue));
		}

		private static double GetColorComponent(double temp1, double temp2, double temp3)
		{
			temp3 = MoveIntoRange(temp3);

			if (temp3 < 1.0 / 6.0)
			{
				return temp1 + ((temp2 - temp1) * 6.0 * temp3);
			}

			if (temp3 < 0.5)
			{
				return temp2;
			}

			if (temp3 < 2.0 / 3.0)
			{
				return temp1 + ((temp2 - temp1) * ((2.0 / 3.0) - temp3) * 6.0);
			}

			return temp1;
		}

		/// <summary>
		/// One shift of a whole cycle is enough, because the hue stays in 0..1 and the offsets are
		/// ±1/3.
		/// </summary>
		private static double MoveIntoRange(double temp3)
		{
			if (temp3 < 0.0)
			{
				temp3 += 1.0;
			}
			else if (temp3 > 1.0)
			{
				temp3 -= 1.0;
			}

			return temp3;
		}

		private static double GetTemp2(HsbColor hsbColor)
		{
			double temp2;
			if (hsbColor._brightness < 0.5)
			{
				temp2 = hsbColor._brightness * (1.0 + hsbColor._saturation);
			}
			else
			{
				temp2 = (hsbColor._brightness + hsbColor._saturation) - (hsbColor._brightness * hsbColor._saturation);
			}

			return temp2;
		}

		/// <summary>
		/// Sets the fields directly, bypassing the clamping setters; GetHue degrees are divided by
		/// 360 to fit 0..1.
		/// </summary>
		public static implicit operator HsbColor(Color color)
		{
			return new HsbColor
			{
				_hue = color.Hue() / 360.0,
				_brightness = color.Brightness(),
				_saturation = color.Saturation(),
				_opacity = color.Opacity()
			};
		}

		public void SetRgb(byte opacity, byte red, byte green, byte blue)
		{
			// Converts through the implicit operator, then copies the four fields into this
			// instance.
			HsbColor hsb = Color.FromArgb(opacity, red, green, blue);

			_opacity = hsb._opacity;
			_hue = hsb._hue;
			_saturation = hsb._saturation;
			_brightness = hsb._brightness;
		}
	}
}
