using System;
using System.Runtime.InteropServices;
using Vallalia.Interop;

namespace Vallalia.Win32.Windows7API
{
	/// <summary>
	/// Zugang zur Taskleiste ab Windows 7: Fortschrittsanzeige, Thumbnail-Toolbar und Fenstereigenschaften.
	/// </summary>
	public sealed class TaskbarManager
	{
		static readonly object sync = new object();
		static TaskbarManager instance;
		static ITaskbarList3 taskbarList;
		static uint? taskbarButtonCreatedMessage;

		TaskbarManager()
		{
		}

		/// <summary>
		/// True unter Windows 7 und neuer.
		/// </summary>
		public static bool IsPlatformSupported
		{
			get {
				var os = Environment.OSVersion;
				return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
			}
		}

		public static TaskbarManager Instance
		{
			get {
				if (!IsPlatformSupported) {
					throw new PlatformNotSupportedException("Der TaskbarManager steht nur ab Windows 7 zur Verfügung.");
				}
				lock (sync) {
					return instance ?? (instance = new TaskbarManager());
				}
			}
		}

		/// <summary>
		/// Die Fensternachricht, mit der Windows meldet, dass der Taskbar Button eines Fensters erstellt wurde.
		/// Ohne Unterstützung der Plattform ein Wert, den keine Nachricht hat.
		/// </summary>
		public static uint TaskbarButtonCreatedMessage
		{
			get {
				if (taskbarButtonCreatedMessage == null) {
					taskbarButtonCreatedMessage = IsPlatformSupported ? RegisterWindowMessage("TaskbarButtonCreated") : uint.MaxValue;
				}
				return taskbarButtonCreatedMessage.Value;
			}
		}

		internal static ITaskbarList3 TaskbarList
		{
			get {
				lock (sync) {
					if (taskbarList == null) {
						if (!IsPlatformSupported) {
							throw new PlatformNotSupportedException("Die Taskleiste steht nur ab Windows 7 zur Verfügung.");
						}
						taskbarList = (ITaskbarList3)new CTaskbarList();
						taskbarList.HrInit();
					}
					return taskbarList;
				}
			}
		}

		public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
		{
			TaskbarList.SetProgressValue(windowHandle, (ulong)Math.Max(0, currentValue), (ulong)Math.Max(0, maximumValue));
		}

		public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
		{
			TaskbarList.SetProgressState(windowHandle, (TBPFLAG)state);
		}

		/// <summary>
		/// Gibt den Eigenschaftsspeicher des Fensters zurück; der Aufrufer gibt ihn mit Marshal.ReleaseComObject frei.
		/// </summary>
		internal IPropertyStore GetWindowPropertyStore(IntPtr windowHandle)
		{
			var iid = typeof(IPropertyStore).GUID;
			IPropertyStore store;
			int hr = SHGetPropertyStoreForWindow(windowHandle, ref iid, out store);
			if (hr != 0) {
				throw Marshal.GetExceptionForHR(hr);
			}
			return store;
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		static extern uint RegisterWindowMessage(string message);

		[DllImport("shell32.dll")]
		static extern int SHGetPropertyStoreForWindow(IntPtr hwnd, ref Guid iid, [Out, MarshalAs(UnmanagedType.Interface)] out IPropertyStore propertyStore);
	}
}
