/*
 * Spinner that rotates the Char glyph by stepping Angle on a DispatcherTimer. The timer is created
 * the first time the control becomes visible. It is started whenever the control is visible and
 * stopped when it is hidden, so no ticks run while it is not shown. Each tick adds Speed degrees,
 * signed by Rotation, and Clock sets the tick interval in milliseconds.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Vallalia.Common.Ui.Controls
{
    /// <summary>
    /// Interaction logic for EndlessProgressIndicator.xaml
    /// </summary>
    public sealed partial class EndlessProgressIndicator : UserControl
    {
        #region Dependency Properties
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(EndlessProgressIndicator), new PropertyMetadata(0d));
        public static readonly DependencyProperty SpeedProperty = DependencyProperty.Register("Speed", typeof(double), typeof(EndlessProgressIndicator), new PropertyMetadata(48d));
        public static readonly DependencyProperty ClockProperty = DependencyProperty.Register("Clock", typeof(int), typeof(EndlessProgressIndicator), new PropertyMetadata(100, (o, args) =>
        {
            var it = o as EndlessProgressIndicator;
            if (it?._timer == null) return;
            // Clock is clamped to 10..1000 ms, so 5 becomes 10 and 5000 becomes 1000. Before the
            // timer exists, StartTimer applies the same clamp when it creates it.
            it._timer.Interval = TimeSpan.FromMilliseconds(Math.Min(1000, Math.Max(10, it.Clock)));
        }));
        public static readonly DependencyProperty CharProperty = DependencyProperty.Register("Char", typeof(string), typeof(EndlessProgressIndicator), new PropertyMetadata("\uf110"));
        public static readonly DependencyProperty RotationProperty = DependencyProperty.Register("Rotation", typeof(SweepDirection), typeof(EndlessProgressIndicator), new PropertyMetadata(SweepDirection.Clockwise));
        #endregion

        private DispatcherTimer _timer;

        public EndlessProgressIndicator()
        {
            InitializeComponent();
            IsVisibleChanged += EndlessProgressIndicator_IsVisibleChanged;
        }

        private void EndlessProgressIndicator_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible) StartTimer();
            else StopTimer();
        }

        /// <summary>
        /// Hidden from designer property grids; the timer writes it on every tick.
        /// </summary>
        [Browsable(false)]
        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }
        public int Clock
        {
            get => (int)GetValue(ClockProperty);
            set => SetValue(ClockProperty, value);
        }
        public double Speed
        {
            get => (double)GetValue(SpeedProperty);
            set => SetValue(SpeedProperty, value);
        }
        public string Char
        {
            get => (string)GetValue(CharProperty);
            set => SetValue(CharProperty, value);
        }
        public SweepDirection Rotation
        {
            get => (SweepDirection)GetValue(RotationProperty);
            set => SetValue(RotationProperty, value);
        }

        private void StartTimer()
        {
            if (_timer == null)
            {
                // DataBind priority on this control's Dispatcher runs ticks on the UI thread,
                // where setting the dependency property is allowed.
                _timer = new DispatcherTimer(DispatcherPriority.DataBind, Dispatcher) { Interval = TimeSpan.FromMilliseconds(Math.Min(1000, Math.Max(10, Clock))) };
                _timer.Tick += (sender, args) =>
                {
                    // The step is |Speed| clamped to 1..359 degrees and negated for any direction
                    // other than Clockwise. With the defaults that is 48 degrees every 100 ms.
                    // Counterclockwise from 0 gives -48, -96 and so on, because C#'s % keeps the
                    // dividend's sign.
                    Angle = (Angle + Math.Min(359, Math.Max(1, Math.Abs(Speed))) * (Rotation == SweepDirection.Clockwise ? 1 : -1)) % 360;
                };
            }
            _timer.Start();
        }
        private void StopTimer() => _timer?.Stop();
    }
}
