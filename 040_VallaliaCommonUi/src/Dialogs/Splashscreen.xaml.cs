using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Vallalia.Common.Ui.Utils;
using Application = System.Windows.Application;
using FileVersionInfo = System.Diagnostics.FileVersionInfo;
using IWin32Window = System.Windows.Forms.IWin32Window;
using Window = System.Windows.Window;

namespace Vallalia.Common.Ui.Dialogs
{
	/// <summary>
	/// Interaktionslogik für Splashscreen.xaml
	/// </summary>
	public sealed partial class Splashscreen
	{
		internal static readonly DependencyProperty VallaliaTextProperty = DependencyProperty.Register("VallaliaText", typeof(string), typeof(Splashscreen), new PropertyMetadata("vallalia"));

		internal static readonly DependencyProperty AppVersionProperty = DependencyProperty.Register("AppVersion", typeof(string), typeof(Splashscreen), new PropertyMetadata(null));

		internal static readonly DependencyProperty LizenzInfoProperty = DependencyProperty.Register("LizenzInfo", typeof(string), typeof(Splashscreen), new PropertyMetadata(null));

		internal static readonly DependencyProperty MessagesProperty = DependencyProperty.Register("Messages", typeof(ObservableCollection<string>), typeof(Splashscreen), new PropertyMetadata(null));

		internal static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(Splashscreen), new PropertyMetadata(false));

		internal static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(Splashscreen), new PropertyMetadata(0.0));

		internal static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(Splashscreen), new PropertyMetadata(0.0));

		internal static readonly DependencyProperty AppTextProperty = DependencyProperty.Register("AppText", typeof(string), typeof(Splashscreen), new PropertyMetadata(null));

		private static Splashscreen _instance;

		/// <summary>
		/// Once true, every static update method returns without effect.
		/// </summary>
		private static bool _wasShown;

		private readonly Func<object, string[]> _getLicInfo;

		private static readonly List<string> StaticMessages = new List<string>();

		private static readonly object Locker = new object();

		/// <summary>
		/// Private, so instances are created only through ShowScreen.
		/// </summary>
		private Splashscreen(string appText, Func<object, string[]> getLicInfo, object licInfoProvider)
		{
			_getLicInfo = getLicInfo;
			InitializeComponent();
			if (appText.StartsWith("vallalia.", StringComparison.CurrentCultureIgnoreCase))
			{
				appText = appText.Substring(4);
			}
			// The leading dot makes the name read on from VallaliaText. For example, "Foo" is
			// shown as "vallalia" followed by ".Foo".
			AppText = "." + appText;
			LoadVersionAndLicenseInfos(licInfoProvider);
			Loaded += SplashScreen_Loaded;
		}

		private void SplashScreen_Loaded(object sender, RoutedEventArgs e)
		{
			// Copies the messages queued before the window existed. They are newest first because
			// AddMessage inserts at index 0.
			Messages = new ObservableCollection<string>(StaticMessages);
		}

		private void LoadVersionAndLicenseInfos(object o)
		{
			AppVersion = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
			if (null == _getLicInfo) return;
			// Joins the lines with CRLF, then trims the leading separator. For example, {"A","B"}
			// gives "\r\nA\r\nB", which becomes "A\r\nB". An empty array gives an empty text.
			LizenzInfo = _getLicInfo(o).Aggregate("", (s, c) => s + "\r\n" + c).Trim('\r', '\n');
		}

		internal string VallaliaText
		{
			get
			{
				return (string)GetValue(VallaliaTextProperty);
			}
			set
			{
				SetValue(VallaliaTextProperty, value);
			}
		}

		internal string AppText
		{
			get
			{
				return (string)GetValue(AppTextProperty);
			}
			set
			{
				SetValue(AppTextProperty, value);
			}
		}

		internal string AppVersion
		{
			get
			{
				return (string)GetValue(AppVersionProperty);
			}
			set
			{
				SetValue(AppVersionProperty, value);
			}
		}

		internal string LizenzInfo
		{
			get
			{
				return (string)GetValue(LizenzInfoProperty);
			}
			set
			{
				SetValue(LizenzInfoProperty, value);
			}
		}

		internal ObservableCollection<string> Messages
		{
			get
			{
				return (ObservableCollection<string>)GetValue(MessagesProperty);
			}
			set
			{
				SetValue(MessagesProperty, value);
			}
		}

		internal bool IsIndeterminate
		{
			get
			{
				return (bool)GetValue(IsIndeterminateProperty);
			}
			set
			{
				SetValue(IsIndeterminateProperty, value);
			}
		}

		internal double Maximum
		{
			get
			{
				return (double)GetValue(MaximumProperty);
			}
			set
			{
				SetValue(MaximumProperty, value);
			}
		}

		internal double Value
		{
			get
			{
				return (double)GetValue(ValueProperty);
			}
			set
			{
				SetValue(ValueProperty, value);
			}
		}

		/// <summary>
		/// Wenn der Splash als IWin32Window bereitgestellt werden soll (z.B. als Parent in Dialogen) wird dies
		/// hierüber realisiert. 
		/// </summary>
		/// <returns>IWin32Window</returns>
		public static IWin32Window Win32Window
		{
			get
			{
				lock (Locker)
				{
					// The wrapper is created on the UI thread at Send priority. Returns null when
					// no splash is showing.
					return _instance?.Dispatcher.Invoke(DispatcherPriority.Send, new Func<Window, IWin32Window>(w => new WindowWrapper(w)), _instance) as IWin32Window;
				}
			}
		}

		/// <summary>
		/// Hiermit kann mitgeteilt werden, dass der SplashScreen kurzzeitig versteckt/gezeigt werden soll. So kann
		/// ihm vorgetäuscht werden, dass das Hauptfenster schon sichtbar ist. Wenn z.B. ein Dialog aufgezeigt werden soll,
		/// dann kann der SplashScreen vor dem Dialog kurzzeitig verschwinden und nach Schließung des Dialogs wieder gezeigt werden.
		/// </summary>
		/// <param name="duckFunc"></param>
		/// <returns></returns>
		public static bool DuckScreen(Func<bool> duckFunc)
		{
			if (null == _instance)
			{
				return duckFunc();
			}

			_instance.Dispatcher.Sync(() => _instance.Hide(), DispatcherPriority.Background);
			// If duckFunc returns false, the splash stays hidden. If duckFunc throws, the splash
			// also stays hidden because Show is never reached.
			if (!duckFunc())
			{
				return false;
			}
			_instance.Dispatcher.Sync(() => _instance.Show(), DispatcherPriority.Background);
			return true;
		}

		/// <summary>
		/// Wie <see cref="DuckScreen(Func&lt;bool&gt;)"/>.
		/// </summary>
		/// <param name="duckFunc"></param>
		/// <param name="t1"></param>
		/// <typeparam name="T1"></typeparam>
		/// <returns></returns>
		public static bool DuckScreen<T1>(Func<T1, bool> duckFunc, T1 t1)
		{
			if (null == _instance)
			{
				return duckFunc(t1);
			}

			_instance.Dispatcher.Sync(() => _instance.Hide(), DispatcherPriority.Background);
			if (!duckFunc(t1))
			{
				return false;
			}
			_instance.Dispatcher.Sync(() => _instance.Show(), DispatcherPriority.Background);
			return true;
		}

		/// <summary>
		/// Wie <see cref="DuckScreen(Func&lt;bool&gt;)"/>.
		/// </summary>
		/// <param name="duckFunc"></param>
		/// <param name="t1"></param>
		/// <param name="t2"></param>
		/// <typeparam name="T1"></typeparam>
		/// <typeparam name="T2"></typeparam>
		/// <returns></returns>
		public static bool DuckScreen<T1, T2>(Func<T1, T2, bool> duckFunc, T1 t1, T2 t2)
		{
			// This overload holds Locker for the whole time duckFunc runs, so other static calls
			// wait until the dialog returns.
			lock (Locker)
			{
				if (null == _instance)
				{
					return duckFunc(t1, t2);
				}

				_instance.Dispatcher.Sync(() => _instance.Hide(), DispatcherPriority.Background);
				if (!duckFunc(t1, t2))
				{
					return false;
				}
				_instance.Dispatcher.Sync(() => _instance.Show(), DispatcherPriority.Background);
				return true;
			}
		}

		/// <summary>
		/// Zeigt den Startbildschirm an.
		/// </summary>
		/// <param name="appText"></param>
		/// <param name="getLicInfo"></param>
		/// <param name="licInfoProvider"></param>
		public static void ShowScreen(string appText, Func<object, string[]> getLicInfo, object licInfoProvider)
		{
			lock (Locker)
			{
				// After HideScreen has run, the splash can never be shown again.
				if (_wasShown)
				{
					return;
				}
				_instance = new Splashscreen(appText, getLicInfo, licInfoProvider);
				_instance.Show();
			}
		}

		/// <summary>
		/// Entfernt den Splashscreen.
		/// </summary>
		public static void HideScreen()
		{
			lock (Locker)
			{
				if (_wasShown)
				{
					return;
				}
				// Set before the null check, so calling HideScreen before ShowScreen still blocks
				// any later ShowScreen and discards all later updates.
				_wasShown = true;
				if (null == _instance)
				{
					return;
				}
				var scr = _instance;
				// Cleared under the lock before closing, so static calls running at the same time
				// already see no instance.
				_instance = null;
				scr.Dispatcher.Invoke(DispatcherPriority.Send, new Action<Splashscreen>(splash => splash.CloseGracefully()), scr);
			}
		}

		/// <summary>
		/// Schließt den Splashscreen durch langsames Ausblenden.
		/// </summary>
		private void CloseGracefully()
		{
			// Fades out in steps of 0.02 from 1.0 to 0.0, which is 51 steps of at least 10 ms
			// each, so at least 510 ms. Wait(200) caps the blocking at 200 ms, so Close can run
			// before the fade finishes.
			Task.Run(async () =>
			{
				// ReSharper disable once ImplicitlyCapturedClosure
				for (var i = 1.0; i >= 0.0; i -= 0.02)
				{
					Dispatcher.Dispatch(ii => Opacity = ii, i);
					DoEvents();
					await Task.Delay(10);
				}
			}).Wait(200);
			Close();
		}

		/// <summary>
		/// Fügt eine Statusmeldung in den Splash-screen ein.
		/// </summary>
		/// <param name="message">Die Meldung.</param>
		public static void AddMessage(string message)
		{
			// Logged before the lock and the _wasShown check, so messages are traced even after
			// the splash is gone.
			Trace.TraceInformation($"SplashScreen: {message}");
			lock (Locker)
			{
				if (_wasShown)
				{
					return;
				}
				if (null != _instance)
				{
					_instance.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<Splashscreen>(i => { i.Messages.Insert(0, message); }), _instance);
					DoEvents();
				}
				else
				{
					// Kept until the window is loaded. This list is never cleared.
					StaticMessages.Insert(0, message);
				}
			}
		}

		/// <summary>
		/// Wird nicht mehr benötigt.
		/// </summary>
		/// <param name="a"></param>
		[Obsolete("Entfernen, wird nicht mehr ausgewertet.")]
// ReSharper disable once UnusedParameter.Global
		public static void SetMainWindow(Window a) { }

		/// <summary>
		/// Setzt die Möglichkeit vor, dass der Ladebalken über die gesamte Breite animiert ist.
		/// </summary>
		/// <param name="state"></param>
		public static void SetIndeterminate(bool state)
		{
			lock (Locker)
			{
				if (_wasShown)
				{
					return;
				}

				// ReSharper disable once PossibleNullReferenceException
				_instance?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<Splashscreen, bool>((ss, st) => { ss.IsIndeterminate = st; }), _instance, state);
				DoEvents();
			}
		}

		/// <summary>
		/// Gibt an, wie groß der Fortschrit an Arbeitseinheiten maximal ist.
		/// </summary>
		/// <param name="maximum"></param>
		public static void SetMaximum(double maximum)
		{
			lock (Locker)
			{
				if (_wasShown)
				{
					return;
				}
// ReSharper disable once PossibleNullReferenceException
				_instance?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<Splashscreen, double>((ss, m) => { ss.Maximum = m; }), _instance, maximum);
				DoEvents();
			}
		}

		/// <summary>
		/// Gibt den Fortschritt mit, wie viele Arbeitseinheiten bereits getan wurden.
		/// </summary>
		/// <param name="value"></param>
		public static void SetValue(double value)
		{
			lock (Locker)
			{
				if (_wasShown)
				{
					return;
				}
// ReSharper disable once PossibleNullReferenceException
				_instance?.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<Splashscreen, double>((ss, v) => { ss.Value = v; }), _instance, value);
				DoEvents();
			}
		}

		/// <summary>
		/// Pushes a nested dispatcher frame on the calling thread that ends once everything queued
		/// above Background priority has run. This lets the splash repaint while startup work
		/// blocks that thread.
		/// </summary>
		private static void DoEvents()
		{
			var frame = new DispatcherFrame();
			System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f =>
			{
				((DispatcherFrame) f).Continue = false;
				return null;
			}), frame);

			System.Windows.Threading.Dispatcher.PushFrame(frame);
		}
	}
}
