/*
 * Extends the WPF Expander so its header can sit on any of four sides and reacts to single clicks
 * on the header. Orientation and ExpandUpOrLeft are the public inputs. OnOrientationChanged turns
 * them into four read-only flags, IsTop, IsLeft, IsBottom and IsRight, and for any combination
 * exactly one of them is true. The control's style is looked up by its own type, and its template
 * can offer header borders named Border1 to Border4. Each header border found shares the same
 * press and release handlers and one _hadDown flag, so a click toggles IsExpanded once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Vallalia.Common.Ui.Controls
{
	public sealed class ExpanderEx : Expander
	{
		public static readonly DependencyProperty IsLeftProperty = DependencyProperty.Register(
			nameof(IsLeft), typeof(bool), typeof(ExpanderEx), new FrameworkPropertyMetadata(default(bool)));

		/// <summary>
		/// IsTop defaults to true because the other defaults, Vertical orientation with
		/// ExpandUpOrLeft false, map to the top side; the change callback only runs on changes, so
		/// these defaults must agree.
		/// </summary>
		public static readonly DependencyProperty IsTopProperty = DependencyProperty.Register(
			nameof(IsTop), typeof(bool), typeof(ExpanderEx), new FrameworkPropertyMetadata(true));

		public static readonly DependencyProperty IsRightProperty = DependencyProperty.Register(
			nameof(IsRight), typeof(bool), typeof(ExpanderEx), new FrameworkPropertyMetadata(default(bool)));

		public static readonly DependencyProperty IsBottomProperty = DependencyProperty.Register(
			nameof(IsBottom), typeof(bool), typeof(ExpanderEx), new FrameworkPropertyMetadata(default(bool)));

		/// <summary>
		/// Binds two-way by default, so a binding on Orientation receives changes made here.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			nameof(Orientation), typeof(Orientation), typeof(ExpanderEx), new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnOrientationChanged));

		public static readonly DependencyProperty HeaderContentMarginProperty = DependencyProperty.Register(
			nameof(HeaderContentMargin), typeof(Thickness), typeof(ExpanderEx), new PropertyMetadata(new Thickness(4)));

		public static readonly DependencyProperty HeaderForegroundProperty = DependencyProperty.Register(
			nameof(HeaderForeground), typeof(Brush), typeof(ExpanderEx));

		public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.Register(
			nameof(HeaderBackground), typeof(Brush), typeof(ExpanderEx));

		/// <summary>
		/// Shares OnOrientationChanged with Orientation because the side flags depend on both
		/// values.
		/// </summary>
		public static readonly DependencyProperty ExpandUpOrLeftProperty = DependencyProperty.Register(
			nameof(ExpandUpOrLeft), typeof(bool), typeof(ExpanderEx), new PropertyMetadata(false, OnOrientationChanged));

		static ExpanderEx()
		{
			// Makes WPF look up the style keyed by ExpanderEx instead of the base Expander style.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpanderEx), new FrameworkPropertyMetadata(typeof(ExpanderEx)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_headerBorder1 = GetTemplateChild("Border1") as Border;
			// Each border is optional; a template without one simply leaves that side without
			// click handling.
			if (_headerBorder1 is { })
			{
				_headerBorder1.MouseLeftButtonDown += _headerBorder_MouseLeftButtonDown;
				_headerBorder1.MouseLeftButtonUp += _headerBorder_MouseLeftButtonUp;
			}
			_headerBorder2 = GetTemplateChild("Border2") as Border;
			if (_headerBorder2 is { })
			{
				_headerBorder2.MouseLeftButtonDown += _headerBorder_MouseLeftButtonDown;
				_headerBorder2.MouseLeftButtonUp += _headerBorder_MouseLeftButtonUp;
			}
			_headerBorder3 = GetTemplateChild("Border3") as Border;
			if (_headerBorder3 is { })
			{
				_headerBorder3.MouseLeftButtonDown += _headerBorder_MouseLeftButtonDown;
				_headerBorder3.MouseLeftButtonUp += _headerBorder_MouseLeftButtonUp;
			}
			_headerBorder4 = GetTemplateChild("Border4") as Border;
			if (_headerBorder4 is { })
			{
				_headerBorder4.MouseLeftButtonDown += _headerBorder_MouseLeftButtonDown;
				_headerBorder4.MouseLeftButtonUp += _headerBorder_MouseLeftButtonUp;
			}
		}

		private void _headerBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Toggles only when the release follows a single press, so the second click of a
			// double click does not toggle again.
			if (_hadDown && e.ClickCount == 1)
				IsExpanded = !IsExpanded;
			_hadDown = false;
		}

		private void _headerBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A press that is part of a multi-click clears the flag, so the matching release is
			// ignored.
			_hadDown = e.ClickCount == 1;
		}

		public bool IsLeft
		{
			get => (bool)GetValue(IsLeftProperty);
			// The four side flags have private setters; only OnOrientationChanged writes them, so
			// styles and triggers can read them but callers cannot set them.
			private set => SetValue(IsLeftProperty, value);
		}

		public bool IsTop
		{
			get => (bool)GetValue(IsTopProperty);
			private set => SetValue(IsTopProperty, value);
		}

		public bool IsRight
		{
			get => (bool)GetValue(IsRightProperty);
			private set => SetValue(IsRightProperty, value);
		}

		public bool IsBottom
		{
			get => (bool)GetValue(IsBottomProperty);
			private set => SetValue(IsBottomProperty, value);
		}

		public bool ExpandUpOrLeft
		{
			get => (bool)GetValue(ExpandUpOrLeftProperty);
			set => SetValue(ExpandUpOrLeftProperty, value);
		}

		public Orientation Orientation
		{
			get => (Orientation)GetValue(OrientationProperty);
			set => SetValue(OrientationProperty, value);
		}

		public Thickness HeaderContentMargin
		{
			get => (Thickness)GetValue(HeaderContentMarginProperty);
			set => SetValue(HeaderContentMarginProperty, value);
		}

		public Brush HeaderForeground
		{
			get => (Brush)GetValue(HeaderForegroundProperty);
			set => SetValue(HeaderForegroundProperty, value);
		}

		public Brush HeaderBackground
		{
			get => (Brush)GetValue(HeaderBackgroundProperty);
			set => SetValue(HeaderBackgroundProperty, value);
		}

		private static void OnOrientationChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			if (!(o is ExpanderEx expanderEx))
			{
				return;
			}
			// Vertical with ExpandUpOrLeft false gives IsTop, and true gives IsBottom; Horizontal
			// gives IsLeft or IsRight in the same way.
			expanderEx.IsTop = expanderEx.Orientation == Orientation.Vertical && !expanderEx.ExpandUpOrLeft;
			expanderEx.IsLeft = expanderEx.Orientation == Orientation.Horizontal && !expanderEx.ExpandUpOrLeft;
			expanderEx.IsBottom = expanderEx.Orientation == Orientation.Vertical && expanderEx.ExpandUpOrLeft;
			expanderEx.IsRight = expanderEx.Orientation == Orientation.Horizontal && expanderEx.ExpandUpOrLeft;
		}
		private Border _headerBorder1;
		private Border _headerBorder2;
		private Border _headerBorder3;
		private Border _headerBorder4;
		private bool _hadDown;
	}
}
