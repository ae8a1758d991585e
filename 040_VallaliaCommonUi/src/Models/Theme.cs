/*
 * Defines a color theme as a set of plain colors, each paired with a frozen SolidColorBrush. The
 * colors are written to JSON under short keys; the brushes are not. A theme is built either from
 * all twelve colors or from one base color, and in the second case Update derives every other
 * color from it in HSB space. Both paths end in the private Initialize, which assigns the colors
 * and creates the brushes. TraceItem pairs a message with the Information trace level.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;
using Vallalia.Common.Ui.Colors;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Models
{
	/// <summary>
	/// Colors that define the current theme.
	/// </summary>
	public class Theme
	{
		/// <summary>
		/// Passes every color straight to the private Initialize, so IsDarkBackgrounded stays false
		/// for themes built this way.
		/// </summary>
		public Theme(
				string name,
				Color background, Color foreground, Color selBackground, Color selForeground,
				Color lightBorder, Color hoverBackground, Color alternationBackground,
				bool isStatic, bool windowsBorder,
				Color disabledForeground, Color disabledBackground, Color disabledSelBackground
			)
		{
			Initialize(name, background, foreground, selBackground, selForeground, lightBorder, hoverBackground, alternationBackground, isStatic, windowsBorder, disabledForeground, disabledBackground, disabledSelBackground);
		}

		public Theme(string name, Color basicColor, bool isStatic, bool windowsBorder = false)
		{
			Initialize(name, basicColor, isStatic, windowsBorder);
		}

        /// <summary>
        /// The deserializer uses this constructor and fills only the serialized properties. The
        /// brushes are created only by Initialize.
        /// </summary>
        [JsonConstructor]
		public Theme()
		{
		}

		/// <summary>
		/// Name, IsStatic and WindowsBorder must be set before Update runs, because Update reads
		/// them back and passes them on to the full Initialize.
		/// </summary>
		protected void Initialize(string name, Color basicColor, bool isStatic, bool windowsBorder)
		{
			Name = name;
			IsStatic = isStatic;
			WindowsBorder = windowsBorder;

			Update(basicColor);
		}

		internal void Update(Color basicColor)
		{
			// Opacity is forced to 1, so even a translucent base color gives an opaque selection
			// background.
			var color = new HsbColor(basicColor) { Opacity = 1.0 };

			// A base color with perceived brightness above 0.7 sets IsDarkBackgrounded. That
			// selects a black background, white text and a black selection foreground; a darker
			// base gives a white background and black text.
			IsDarkBackgrounded = color.PerceivedBrightness > 0.7;

			var name = Name;
			var background = IsDarkBackgrounded ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.White;
			var foreground = IsDarkBackgrounded ? System.Windows.Media.Colors.White : System.Windows.Media.Colors.Black;
			// The selection background is the base color itself, at full opacity.
			var selBackground = (Color)color;
			var selForeground = IsDarkBackgrounded ? System.Windows.Media.Colors.Black : System.Windows.Media.Colors.White;
			// The brightness becomes 0.3 or 0.7, saturation is capped at 0.5, and every other
			// component comes from the selection color. For example, a saturation of 0.8 becomes
			// 0.5, while 0.3 stays 0.3.
			var lightBorder =
				// ReSharper disable once RedundantCast
				(Color)new HsbColor(selBackground)
				{
					Brightness = IsDarkBackgrounded ? 0.3 : 0.7,
					Saturation = Math.Min(color.Saturation, 0.5)
				};
			var hoverBackground =
				// ReSharper disable once RedundantCast
				(Color)new HsbColor(selBackground)
				{
					// In the first case brightness is min(0.3, 1 − base), so a base of 0.9 gives
					// 0.1. Otherwise it is max(0.7, base), so 0.5 becomes 0.7 and 0.85 stays 0.85.
					// The low opacity lets the hover color tint what lies beneath it.
					Brightness = IsDarkBackgrounded ? Math.Min(0.3, 1.0 - color.Brightness) : Math.Max(0.7, color.Brightness),
					Opacity = IsDarkBackgrounded ? 0.3 : 0.2
				};
			var alternationBackground =
				// ReSharper disable once RedundantCast
				(Color)new HsbColor(selBackground)
				{
					// Unlike the border and disabled colors, the alternation color keeps the base
					// color's full saturation.
					Brightness = IsDarkBackgrounded ? 0.2 : 0.8,
				};
			// These values are passed through unchanged, so the full Initialize leaves the name
			// and both flags as they were.
			var isStatic = IsStatic;
			var windowsBorder = WindowsBorder;
			// All three disabled colors cap saturation at 0.5. Their brightness pairs (0.6/0.4,
			// 0.1/0.9, 0.3/0.7) mirror each other between the two modes.
			var disabledForeground =
				// ReSharper disable once RedundantCast
				(Color)new HsbColor(selBackground)
				{
					Brightness = IsDarkBackgrounded ? 0.6 : 0.4,
					Saturation = Math.Min(color.Saturation, 0.5)
				};
			var disabledBackground =
				// ReSharper disable once RedundantCast
				(Color)new HsbColor(selBackground)
				{
					Brightness = IsDarkBackgrounded ? 0.1 : 0.9,
					Saturation = Math.Min(color.Saturation, 0.5)
				};
			var disabledSelBackground =
				// ReSharper disable once RedundantCast
				(Color)new HsbColor(selBackground)
				{
					Brightness = IsDarkBackgrounded ? 0.3 : 0.7,
					Saturation = Math.Min(color.Saturation, 0.5)
				};

			// Every color and brush is replaced with a new object, so earlier brush references
			// keep the old colors.
			Initialize(name, background, foreground, selBackground, selForeground, lightBorder, hoverBackground, alternationBackground, isStatic, windowsBorder, disabledForeground, disabledBackground, disabledSelBackground);
		}

		/// <summary>
		/// Assigned only in Update.
		/// </summary>
		public bool IsDarkBackgrounded { get; private set; }
		
		private void Initialize(
				string name,
				Color background, Color foreground, Color selBackground, Color selForeground,
				Color lightBorder, Color hoverBackground, Color alternationBackground,
				bool isStatic, bool windowsBorder,
				Color disabledForeground, Color disabledBackground, Color disabledSelBackground
			)
		{
			Name = name;

			Background = background;
			Foreground = foreground;
			SelBackground = selBackground;
			SelForeground = selForeground;
			LightBorder = lightBorder;
			HoverBackground = hoverBackground;
			AlternationBackground = alternationBackground;
			DisabledSelBackground = disabledSelBackground;

			// A frozen brush cannot be changed and can be used from other threads. CanFreeze is
			// checked because Freeze throws on a brush that cannot be frozen.
			SelBackgroundBrush = new SolidColorBrush(selBackground);
			if (SelBackgroundBrush.CanFreeze)
			{
				SelBackgroundBrush.Freeze();
			}
			SelForegroundBrush = new SolidColorBrush(selForeground);
			if (SelForegroundBrush.CanFreeze)
			{
				SelForegroundBrush.Freeze();
			}
			LightBorderBrush = new SolidColorBrush(lightBorder);
			if (LightBorderBrush.CanFreeze)
			{
				LightBorderBrush.Freeze();
			}
			HoverBackgroundBrush = new SolidColorBrush(hoverBackground);
			if (HoverBackgroundBrush.CanFreeze)
			{
				HoverBackgroundBrush.Freeze();
			}
			AlternationBackgroundBrush = new SolidColorBrush(alternationBackground);
			if (AlternationBackgroundBrush.CanFreeze)
			{
				AlternationBackgroundBrush.Freeze();
			}

			ForegroundBrush = new SolidColorBrush(foreground);
			if (ForegroundBrush.CanFreeze)
			{
				ForegroundBrush.Freeze();
			}
			BackgroundBrush = new SolidColorBrush(background);
			if (BackgroundBrush.CanFreeze)
			{
				BackgroundBrush.Freeze();
			}

			IsStatic = isStatic;

			DisabledForeground = disabledForeground;
			// This brush is built from the property just assigned, which holds the same value as
			// the parameter.
			DisabledForegroundBrush = new SolidColorBrush(DisabledForeground);
			if (DisabledForegroundBrush.CanFreeze)
			{
				DisabledForegroundBrush.Freeze();
			}
			DisabledBackground = disabledBackground;
			DisabledBackgroundBrush = new SolidColorBrush(DisabledBackground);
			if (DisabledBackgroundBrush.CanFreeze)
			{
				DisabledBackgroundBrush.Freeze();
			}
			DisabledSelBackgroundBrush = new SolidColorBrush(DisabledSelBackground);
			if (DisabledSelBackgroundBrush.CanFreeze)
			{
				DisabledSelBackgroundBrush.Freeze();
			}

			WindowsBorder = windowsBorder;
		}

		/// <summary>
		/// Name of this theme.
		/// </summary>
		[JsonProperty("name")]
		public string Name { get; protected set; }

		// Base and border colors:

		[JsonProperty("sb")]
		public Color SelBackground { get; protected set; }

		[JsonProperty("sf")]
		public Color SelForeground { get; private set; }

		[JsonProperty("lb")]
		public Color LightBorder { get; private set; }

		[JsonProperty("hb")]
		public Color HoverBackground { get; private set; }
		
		[JsonProperty("nf")]
		public Color Foreground { get; private set; }
		
		[JsonProperty("nb")]
		public Color Background { get; private set; }
		
		[JsonProperty("ab")]
		public Color AlternationBackground { get; private set; }

		[JsonIgnore]
		public Brush SelBackgroundBrush { get; private set; }

		[JsonIgnore]
		public Brush SelForegroundBrush { get; private set; }

		[JsonIgnore]
		public Brush LightBorderBrush { get; private set; }

		[JsonIgnore]
		public Brush HoverBackgroundBrush { get; private set; }

		[JsonIgnore]
		public Brush ForegroundBrush { get; private set; }

		[JsonIgnore]
		public Brush BackgroundBrush { get; private set; }

		[JsonIgnore]
		public Brush AlternationBackgroundBrush { get; private set; }

		[JsonProperty("st")]
		public bool IsStatic { get; private set; }

		[JsonProperty("wb")]
		public bool WindowsBorder { get; internal set; }

		[JsonProperty("df")]
		public Color DisabledForeground { get; private set; }

		[JsonIgnore]
		public Brush DisabledForegroundBrush { get; private set; }

		[JsonProperty("db")]
		public Color DisabledBackground { get; private set; }

		[JsonIgnore]
		public Brush DisabledBackgroundBrush { get; private set; }
		
		[JsonProperty("dsb")]
		public Color DisabledSelBackground { get; private set; }

		[JsonIgnore]
		public Brush DisabledSelBackgroundBrush { get; private set; }

		[JsonIgnore]
		public virtual Theme Base => this;

        /// <summary>
        /// Built from explicit colors, so IsDarkBackgrounded is false. A hover alpha of 51 out of
        /// 255 is an opacity of 0.2, the same as a derived theme with a light background.
        /// </summary>
        public static Theme Default { get; } = new Theme(
            "Default", System.Windows.Media.Colors.White, System.Windows.Media.Colors.Black, Color.FromRgb(116, 119, 122), System.Windows.Media.Colors.White,
            Color.FromRgb(163, 165, 168), Color.FromArgb(51, 163, 165, 168), Color.FromRgb(180, 183, 189), true,
            false, Color.FromRgb(95, 97, 99), Color.FromRgb(220, 221, 224), Color.FromRgb(148, 152, 156));
	}

	/// <summary>
	/// Represents a trace item which consists out of a message and a trace level.
	/// </summary>
	public sealed class TraceItem
	{
		/// <summary>
		/// Gets the trace event type.
		/// </summary>
		/// <value>The type of the trace event.</value>
		public TraceEventType TraceEventType { get; private set; }

		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceItem"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public TraceItem(string message)
		{
			Message = message;
			// This is the only constructor and the setters are private, so every TraceItem has the
			// Information level.
			TraceEventType = TraceEventType.Information;
		}
	}
}
