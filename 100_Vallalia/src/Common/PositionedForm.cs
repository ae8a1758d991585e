using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Vallalia.Interop;
using Vallalia.Win32;
using Vallalia.Win32.Windows7API;
using Microsoft.Win32;

namespace Vallalia.Common
{
	/// <summary>
	/// Diese Form merkt sich die Einstellungen zu Position und Größe in der Registry.
	/// </summary>
	public class PositionedForm : Form
	{
		#region Private fields.

		/// <summary>
		/// Gibt an, ob die Größe des Formulars auf 2/3 der Bildschirmgröße gesetzt werden soll, falls noch keine Größe gespeichert wurde.
		/// </summary>
		private bool initializeSize;
		private bool topMost;
		private string regKeyName;
		private bool saveLocation = true;
		private bool saveSize = true;

		private static readonly bool isWindows7;
		private bool isTaskbarButtonCreated;
		private bool hasCustomThumbnail;
		private bool disallowPeek;
		private readonly ThumbBarButtonCollection thumbBarButtons;
		private Vallalia.Win32.Windows7API.TaskbarManager taskbarManager;

		#endregion 

		/// <summary>
		/// Konstruktor der PositionedForm.
		/// </summary>
		[DebuggerHidden]
		public PositionedForm()
		{
			this.thumbBarButtons = new ThumbBarButtonCollection(this);
		}

		static PositionedForm()
		{
			// Platform support is checked once per process and shared by all instances.
			isWindows7 = TaskbarManager.IsPlatformSupported;
		}

		#region Defaults.

		/// <summary>
		/// Gibt an, ob die Größe des Formulars auf 2/3 der Bildschirmgröße gesetzt werden soll, falls noch keine Größe gespeichert wurde.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gibt an, ob die Größe des Formulars auf 2/3 der Bildschirmgröße gesetzt werden soll, falls noch keine Größe gespeichert wurde.")]
		[Category("Layout")]
		[SettingsBindable(true)]
		public virtual bool InitializeSize
		{
			get { return initializeSize; }
			set { initializeSize = value; }
		}

		/// <summary>
		/// Gibt an, ob die Position gespeichert werden soll oder nicht.
		/// </summary>
		[Category("Layout")]
		[Description("Gibt an, ob die Position des Fensters gespeichert werden soll.")]
		[DefaultValue(true)]
		public virtual bool SaveLocation
		{
			get { return saveLocation; }
			set { saveLocation = value; }
		}

		/// <summary>
		/// Gibt an, ob die Größe gespeichert werden soll oder nicht.
		/// </summary>
		[Category("Layout")]
		[Description("Gibt an, ob die Größe des Fensters gespeichert werden soll.")]
		[DefaultValue(true)]
		public virtual bool SaveSize
		{
			get { return saveSize; }
			set { saveSize = value; }
		}

		/// <summary>
		/// Gibt an, ob das Formular im Vordergrund angezeigt wird.
		/// </summary>
		/// <returns>true, wenn das Formular im Vordergrund angezeigt wird, andernfalls false. Der Standardwert ist false.</returns>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether the form should be displayed as a topmost form.")]
		public bool TopMost 
		{
			get { return topMost; }
			set 
			{
				topMost = value;

				// Without a handle only the field is stored; OnHandleCreated applies it later.
				if (IsHandleCreated) 
				{
					// The topmost state is changed directly through SetWindowPos, without moving,
					// resizing or activating the window.
					HandleRef hwndInsertAfter = (value) ? NativeMethods.HWND_TOPMOST : NativeMethods.HWND_NOTOPMOST;
					NativeMethods.SetWindowPos(new HandleRef(this, this.Handle), hwndInsertAfter, 0, 0, 0, 0, NativeMethods.SWP_NOSIZE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOACTIVATE);
				}
			}
		}

		#endregion 

		#region Methoden.

		/// <summary>
		/// Stellt das Fenster nach Minimieren/Maximieren wieder her.
		/// </summary>
		/// <param name="activate">true, wenn das Fenster aktiviert werden soll, sonst false.</param>
		/// <param name="fromMinimized">true, wenn das Fenster gerade minimiert war, sonst false.</param>
		/// <param name="fromMaximized">true, wenn das Fenster gerade maximiert war, sonst false.</param>
		/// <returns>true, wenn des Fenster wieder hergestellt werden konnte, sonst false.</returns>
		public bool RestoreState(bool activate, bool fromMinimized, bool fromMaximized)
		{
			// Wraps the throwing overload and turns any exception into false.
			try
			{
				RestoreState(activate, fromMinimized, fromMaximized, true);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Stellt das Fenster nach Minimieren/Maximieren wieder her.
		/// </summary>
		/// <param name="activate">true, wenn das Fenster aktiviert werden soll, sonst false.</param>
		/// <param name="fromMinimized">true, wenn das Fenster gerade minimiert war, sonst false.</param>
		/// <param name="fromMaximized">true, wenn das Fenster gerade maximiert war, sonst false.</param>
		/// <param name="throwOnError">wenn true, werden Exceptions durchgereicht, sonst nicht</param>
		public void RestoreState(bool activate, bool fromMinimized, bool fromMaximized, bool throwOnError)
		{
			try
			{
				if (IsHandleCreated)
				{
					// The window is restored only when its current state matches one of the states
					// the caller asked to leave, so a normal window is not changed.
					if (
						fromMinimized && WindowState == FormWindowState.Minimized ||
						fromMaximized && WindowState == FormWindowState.Maximized
					)
					{
						NativeMethods.ShowWindow(new HandleRef(this, Handle), NativeConstants.SW_RESTORE);
					}
				}
				else if (throwOnError)
				{
					throw new InvalidOperationException(string.Format("Das Formular {0} wurde noch nicht erstellt.", Name));
				}
			}
			catch (EntryPointNotFoundException)
			{
				if (throwOnError)
				{
					throw new PlatformNotSupportedException();
				}
			}
			finally
			{
				// Activation runs even when restoring failed or threw.
				if (activate)
				{
					Activate();
				}
			}
		}

		/// <summary>
		/// Spielt einen Fensteranimations-Effekt für verstecken/wiederanzeigen des Fensters ab.
		/// </summary>
		/// <param name="duration">Dauer in Millisekunden</param>
		/// <param name="flags">Flags für den Animationseffekt.</param>
		/// <returns>Returns true if the automatically-drawn content change is executed successfully.</returns>
		public bool AnimateWindow(int duration, Vallalia.Win32.AnimateWindowFlags flags)
		{
            return NativeMethods.AnimateWindow(new HandleRef(this, Handle), duration, flags);
		}

		#endregion 

		#region Ereignisse und zugehörige Methoden.

		/// <summary>
		/// Wird unter Windows 7 ausgelöst, sobald das Betriebssystem den Taskbar Button für dieses Fenster erstellt hat.
		/// </summary>
		[Description("Wird unter Windows 7 ausgelöst, sobald das Betriebssystem den Taskbar Button für dieses Fenster erstellt hat.")]
		public event EventHandler TaskbarButtonCreated;

		/// <summary>
		/// Wird ausgelöst, wenn <see cref="HasCustomThumbnail"/> true ist und der Desktop Window Manager einen Thumbnail für dieses Fenster in minimiertem Zustand braucht.
		/// </summary>
		[Category("Appearance")]
		[Description("Wird ausgelöst, wenn HasCustomThumbnail true ist und der Desktop Window Manager einen Thumbnail für dieses Fenster in minimiertem Zustand braucht.")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public event EventHandler<GetThumbnailEventArgs> GetThumbnail;

		/// <summary>
		/// Wird ausgelöst, wenn <see cref="HasCustomThumbnail"/> true ist und der Desktop Window Manager eine Live-Vorschau dieses Fensters braucht.
		/// </summary>
		[Category("Appearance")]
		[Description("Wird ausgelöst, wenn HasCustomThumbnail true ist und der Desktop Window Manager eine Live-Vorschau dieses Fensters braucht.")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public event EventHandler<GetPreviewBitmapEventArgs> GetLivePreview;

		/// <summary>
		/// Gibt an, ob der Taskbar Button dieses Fensters erstellt wurde.
		/// Um zu erfahren wann das geschieht, überschreibe OnTaskbarButtonCreated.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool IsTaskbarButtonCreated
		{
			get { return isTaskbarButtonCreated; }
		}

		/// <summary>
		/// Gibt an, ob dieses Fenster eine benutzerdefinierte Vorschau in der Taskbar anzeigt.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Gibt an, ob dieses Fenster eine benutzerdefinierte Vorschau in der Taskbar anzeigt.")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DefaultValue(false)]
		public virtual bool HasCustomThumbnail
		{
			get { return hasCustomThumbnail; }
			set
			{
				hasCustomThumbnail = value;

				if (IsWindows7 && IsHandleCreated && !DesignMode)
				{
					EnableCustomThumbnail(value);
				}
			}
		}

		/// <summary>
		/// Gibt an, ob das Aero-Peek dieses Fensters unterdrückt wird.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[Description("Gibt an, ob das Aero-Peek dieses Fensters unterdrückt wird.")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DefaultValue(false)]
		public virtual bool DisallowPeek
		{
			get { return disallowPeek; }
			set
			{
				disallowPeek = value;

				if (IsWindows7 && IsHandleCreated && !DesignMode)
				{
					DisallowPeekView(value);
				}
			}
		}

		/// <summary>
		/// Sendet (nur ab Windows 7) eine Nachricht an den DWM, einen neuen Thumbnail für dieses Fenster zu verschicken.
		/// Wenn <see cref="HasCustomThumbnail"/> true ist, wird dann später <see cref="OnGetThumbnail"/> ausgeführt.
		/// </summary>
		/// <returns>true, wenn die Anweisung ausgeführt wurde, sonst false.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool InvalidateThumbnail()
		{
			// Returns false without calling the DWM before Windows 7; an HRESULT of 0 means
			// success.
			return IsWindows7 && UnsafeNativeMethods.DwmInvalidateIconicBitmaps(Handle) == 0;
		}

		#endregion 

		#region Geschützte Eigenschaften.

		/// <summary>
		/// Zugriff auf die Liste der Thumbbar Buttons dieses Fensters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected ThumbBarButtonCollection ThumbBarButtons
		{
			get { return thumbBarButtons; }
		}

		#endregion 

		#region Geschützte Methoden.

		/// <summary>
		/// Wird ausgelöst, wenn der Taskbar Button für dieses Fenster erstellt wurde.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnTaskbarButtonCreated(EventArgs e)
		{
			isTaskbarButtonCreated = true;
			ThumbBarButtons.Update(true);

			if (TaskbarButtonCreated != null)
			{
				TaskbarButtonCreated(this, e);
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn der DWM eine Live-Vorschau dieses Fensters braucht.
		/// Löst das <see cref="GetLivePreview"/>-Ereignis aus.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnGetLivePreview(GetPreviewBitmapEventArgs e)
		{
			try
			{
				// Exceptions from event handlers are swallowed so that a failing handler cannot
				// break DWM message processing.
				if (GetLivePreview != null)
				{
					GetLivePreview(this, e);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn der DWM einen Thumbnail für dieses Fenster in minimiertem Zustand braucht.
		/// Dieses Ereignis wird nur bei <see cref="HasCustomThumbnail"/> = true ausgelöst.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnGetThumbnail(GetThumbnailEventArgs e)
		{
			try
			{
				if (GetThumbnail != null)
				{
					GetThumbnail(this, e);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Gibt an, ob die Anwendung unter Windows 7 läuft.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool IsWindows7
		{
			get
			{
				return isWindows7;
			}
		}

		/// <summary>
		/// Gibt den Taskbar-Manager der Anwendung zurück.
		/// </summary>
		protected TaskbarManager TaskbarManager
		{
			get
			{
				// The manager is fetched lazily so that on older systems the exception is thrown
				// only when taskbar features are used.
				if (taskbarManager == null)
				{
					if (!IsWindows7)
					{
						throw new PlatformNotSupportedException("Der TaskbarManager steht nur ab Windows 7 zur Verfügung.");
					}

					taskbarManager = TaskbarManager.Instance;
				}

				return taskbarManager;
			}
		}

		/// <summary>
		/// Setzt den Zustand/Wert des Fortschrittsbalkens im Taskbar-Button dieses Fensters.
		/// </summary>
		/// <param name="currentValue">Der neue Zustand des Balkens.</param>
		/// <param name="maximumValue">Der Fortschritt ist vollständig bei diesem Wert.</param>
		/// <returns>true, wenn der Fortschrittsbalken gesetzt wurde, sonst false.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected bool SetTaskbarProgressValue(int currentValue, int maximumValue)
		{
			if (IsWindows7)
			{
				// A window without its own taskbar button forwards the progress to an owner that
				// is also a PositionedForm, recursively up the owner chain.
				if (ShowInTaskbar)
				{
					// Before the taskbar button exists the call is skipped and false is returned.
					if (IsTaskbarButtonCreated)
					{
						TaskbarManager.SetProgressValue(currentValue, maximumValue, Handle);
						return true;
					}
				}
				else
				{
					var parent = Owner as PositionedForm;

					if (parent != null)
					{
						return parent.SetTaskbarProgressValue(currentValue, maximumValue);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Setzt den Zustand des Fortschrittsbalkens im Taskbar-Button dieses Fensters.
		/// </summary>
		/// <returns>true, wenn der Zustand gesetzt wurde, sonst false.</returns>
		protected bool SetTaskbarProgressState(TaskbarProgressBarState state)
		{
			if (IsWindows7)
			{
				if (ShowInTaskbar)
				{
					if (IsTaskbarButtonCreated)
					{
						TaskbarManager.SetProgressState(state, Handle);
						return true;
					}
				}
				else
				{
					var parent = Owner as PositionedForm;

					if (parent != null)
					{
						return parent.SetTaskbarProgressState(state);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Setzt den Relaunch-Befehl dieses Fensters.
		/// </summary>
		protected void SetRelaunchCommand(string windowAppUserModelId, string relaunchCommand, string relaunchDisplayNameResource, string relaunchIconResource)
		{
			if (!isWindows7)
			{
				return;
			}

			// A window property store requires an existing handle.
			if (!this.IsHandleCreated)
			{
				throw new InvalidOperationException("Das Fensterhandle wurde noch nicht erzeugt.");
			}

			// The property store is a COM object and is released in the finally block even if
			// setting a value fails.
			IPropertyStore store = TaskbarManager.GetWindowPropertyStore(this.Handle);

			try
			{
				PropVariant propVariant = new PropVariant();

				PropertyKey key = PropertyKey.PKEY_AppUserModel_ID;
				propVariant.SetValue(windowAppUserModelId);
				store.SetValue(ref key, ref propVariant);
				// Clearing after each value frees the string held by the variant before it is
				// reused for the next key.
				propVariant.Clear();

				key = PropertyKey.PKEY_AppUserModel_RelaunchCommand;
				propVariant.SetValue(relaunchCommand);
				store.SetValue(ref key, ref propVariant);
				propVariant.Clear();

				key = PropertyKey.PKEY_AppUserModel_RelaunchDisplayNameResource;
				propVariant.SetValue(relaunchDisplayNameResource);
				store.SetValue(ref key, ref propVariant);
				propVariant.Clear();

				key = PropertyKey.PKEY_AppUserModel_RelaunchIconResource;
				propVariant.SetValue(relaunchIconResource);
				store.SetValue(ref key, ref propVariant);
				propVariant.Clear();
			}
			finally
			{
				Marshal.ReleaseComObject(store);
			}
		}

		/// <summary>
		/// Verhindert, dass die App mit diesem Fenster in die Taskbar gepinnt wird.
		/// </summary>
		protected void PreventTaskbarPinning()
		{
			if (!isWindows7)
			{
				return;
			}

			// Unlike SetRelaunchCommand this does not check the handle first, so reading Handle
			// here can create it.
			IPropertyStore store = TaskbarManager.GetWindowPropertyStore(this.Handle);

			try
			{
				PropVariant propVariant = new PropVariant();

				PropertyKey key = PropertyKey.PKEY_AppUserModel_PreventPinning;
				propVariant.SetValue(true);
				store.SetValue(ref key, ref propVariant);
				propVariant.Clear();
			}
			finally
			{
				Marshal.ReleaseComObject(store);
			}
		}

		#endregion

		#region Private Methoden für die Thumbnail- und Previewverwaltung.

		/// <summary>
		/// Aktualisiert den Thumbnail dieses Fensters.
		/// </summary>
		private void UpdateThumbnail(Size maximumSize)
		{
			GetThumbnailEventArgs e = new GetThumbnailEventArgs(maximumSize);
			OnGetThumbnail(e);

			if (e.Bitmap != null)
			{
				IntPtr hBitmap = e.Bitmap.GetHbitmap();
				UnsafeNativeMethods.DwmSetIconicThumbnail(Handle, hBitmap, 0);
				// Same ownership rule as for the live preview: the GDI handle and the handler's
				// bitmap are both released after the DWM call.
				NativeMethods.DeleteObject(hBitmap);
				e.Bitmap.Dispose();
			}
		}

		/// <summary>
		/// Aktualisiert die Live-Vorschau dieses Fensters.
		/// </summary>
		private bool UpdateLivePreview()
		{
			GetPreviewBitmapEventArgs e = new GetPreviewBitmapEventArgs();
			OnGetLivePreview(e);
			Bitmap bitmap = e.Bitmap;

			try
			{
				if (bitmap == null)
				{
					if (WindowState == FormWindowState.Minimized)
					{
						// A minimized window cannot be drawn, so the thumbnail handler is asked
						// for an image at the restored size instead.
						GetThumbnailEventArgs e2 = new GetThumbnailEventArgs(NormalBounds.Size);
						OnGetThumbnail(e2);
						bitmap = e2.Bitmap;
					}
					else
					{
						Size size = Size;
						Size clientSize = ClientSize;
						// Location is in screen coordinates; converting it to client coordinates
						// gives the negative offset of the client area inside the whole window, so
						// drawing the full window at that point crops it to the client area.
						Point point = PointToClient(Location);

						using (Bitmap bitmap2 = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb))
						{
							// DrawToBitmap renders the whole window including the non-client area,
							// which is why a second bitmap of client size is cut from it.
							DrawToBitmap(bitmap2, new Rectangle(Point.Empty, size));
							bitmap = new Bitmap(clientSize.Width, clientSize.Height, PixelFormat.Format32bppArgb);

							using (Graphics graphics = Graphics.FromImage(bitmap))
							{
								graphics.DrawImageUnscaled(bitmap2, point);
							}
						}
					}
				}
				if (bitmap != null)
				{
					IntPtr handle = bitmap.GetHbitmap();
					NativePoint nativePoint = default(NativePoint);
					// A zero offset places the preview at the window's origin; the last argument
					// is passed as 1.
					UnsafeNativeMethods.DwmSetIconicLivePreviewBitmap(Handle, handle, ref nativePoint, 1);
					// GetHbitmap creates a GDI copy that the DWM does not take over, so it is
					// deleted here to avoid leaking a GDI handle on every preview request.
					NativeMethods.DeleteObject(handle);
					
					return true;
				}
				return false;
			}
			catch (Exception exception)
			{
				System.Diagnostics.Trace.TraceError("Error creating live peek: {0}", exception.Message);
				return false;
			}
			finally
			{
				// The bitmap comes either from the handler or from the code above and is disposed
				// here in both cases, so handlers must not keep using the bitmap they hand over.
				if (bitmap != null)
				{
					bitmap.Dispose();
				}
			}
		}

		/// <summary>
		/// Ermöglicht bzw. verhindert, dass der DWM einen Thumbnail abfragt.
		/// </summary>
		private void EnableCustomThumbnail(bool enable)
		{
			// The DWM attribute value must be passed by pointer, so a native int holding 1 or 0 is
			// allocated and freed in the finally block.
			IntPtr data = Marshal.AllocHGlobal(sizeof(int));
			Marshal.WriteInt32(data, enable ? 1 : 0);

			try
			{
				// Methode um Thumbnail von DWM abzurufen.
				int hResult = UnsafeNativeMethods.DwmSetWindowAttribute(this.Handle, DWMWINDOWATTRIBUTE.HAS_ICONIC_BITMAP, data, sizeof(int));

				if (hResult != 0)
				{
					// A failing HRESULT is turned into an exception; the property setters that
					// call this method do not catch it.
					throw Marshal.GetExceptionForHR(hResult);
				}

				// Methode um Preview von DWM abzurufen.
				hResult = UnsafeNativeMethods.DwmSetWindowAttribute(this.Handle, DWMWINDOWATTRIBUTE.FORCE_ICONIC_REPRESENTATION, data, sizeof(int));

				if (hResult != 0)
				{
					throw Marshal.GetExceptionForHR(hResult);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(data);
			}
		}

		private void DisallowPeekView(bool disallow)
		{
			IntPtr hglobal = Marshal.AllocHGlobal(sizeof(int));
			Marshal.WriteInt32(hglobal, disallow ? 1 : 0);

			try
			{
				// DWM-Peek verbieten/erlauben
				int result = UnsafeNativeMethods.DwmSetWindowAttribute(this.Handle, DWMWINDOWATTRIBUTE.DISALLOW_PEEK, hglobal, sizeof(int));

				if (result != 0)
				{
					throw Marshal.GetExceptionForHR(result);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(hglobal);
			}
		}
		#endregion 

		#region Geschützte Methoden bezüglich der Einstellungen.

		/// <summary>
		/// Gibt den Namen eines optionalen Unterschlüssels des Einstellungsschlüssels dieses Formulars zurück.
		/// Bei einer leeren Zeichenkette (bzw. null) werden die Einstellungen direkt im Schlüssel des Formulars gespeichert.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal virtual string SettingsSubKeyName
		{
			get { return string.Empty; }
		}
		
		
		/// <summary>
		/// Gibt an, ob bereits eine zuvor abgespeicherte Position vorliegt und danach die Formularposition festgelegt werden kann.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool HasSavedPosition
		{
			get { return !WindowPos.GetSavedLocation(this).IsEmpty; }
		}

		/// <summary>
		/// Gibt die zuletzt abgespeicherte Formularposition zurück,
		/// bzw. <see cref="Point.Empty"/>, falls noch keine Position gespeichert wurde.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual Point SavedLocation
		{
			get { return WindowPos.GetSavedLocation(this); }
		}

		#endregion

		#region Geschützte Methoden bezüglich des Überschreibens von Ereignissen.
		/// <summary>
		/// Wird aufgerufen, wenn das Fensterhandle erstellt wurde.
		/// Setzt den TopMost-Zustand erneut und initialisiert unter Windows 7 die Taskbar-Funktionen.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			
			// Reassigning the stored value reapplies the topmost state with SetWindowPos, because
			// a value set before the handle existed was only stored.
			TopMost = topMost;

			if (isWindows7)
			{
				// A recreated handle gets a new taskbar button, so the flag is reset until the
				// registered message arrives again.
				isTaskbarButtonCreated = false;

				if (HasCustomThumbnail)
				{
					EnableCustomThumbnail(true);
				}

				if (DisallowPeek)
				{
					DisallowPeekView(true);
				}

				// Thumbbar buttons are marked as not created so that the update after the
				// taskbar-created message adds them anew instead of only modifying them.
				ThumbBarButtons.ButtonsCreated = false;
				ThumbBarButtons.Update(false);
			}
		}

		/// <summary>
		/// Wird vor der Anzeige der Form ausgeführt und lädt die gespeicherte Position und Größe.
		/// </summary>
		/// <param name="e">EventArgs für das Ereignis</param>
		[DebuggerHidden]
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (!DesignMode)
			{
				if (SaveLocation || SaveSize)
				{
					// Loading is skipped in the designer and when neither position nor size is
					// saved; InitializeSize controls the default size when nothing is stored yet.
					WindowPos.LoadPositionAndSize(this, InitializeSize);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.FormClosingEventArgs"/> that contains the event data.</param>
		[DebuggerHidden]
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);

			if (e != null)
			{
				// Position and size are saved only when closing was not cancelled, including by
				// handlers of the base event raised before this check.
				if (!e.Cancel && !DesignMode)
				{
					WindowPos.SavePositionAndSize(this, SaveLocation, SaveSize);
				}
			}
		}

		#endregion

		#region Message Handling.

		/// <summary>
		/// Überschrieben, um die Taskbar- und DWM-Nachrichten zu verarbeiten.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2122:ReviewSuppressUnmanagedCodeSecurityUsage", Justification = "Message P/Invoke.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerHidden]
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Taskbar button created message ?
			if (m.Msg == (int)TaskbarManager.TaskbarButtonCreatedMessage)
			{
				OnTaskbarButtonCreated(EventArgs.Empty);
			}
			else if (m.Msg == NativeConstants.WM_DWMSENDICONICTHUMBNAIL)
			{
				int msgInfo = m.LParam.ToInt32();
				// LParam packs the largest thumbnail the DWM accepts as width in the high word and
				// height in the low word, e.g. 0x00C80078 gives 200 x 120.
				Size maximumBitmapSize = new Size(msgInfo >> 16, msgInfo & 0xffff);
				UpdateThumbnail(maximumBitmapSize);
				m.Result = IntPtr.Zero;
			}
			else if (m.Msg == NativeConstants.WM_DWMSENDICONICLIVEPREVIEWBITMAP)
			{
				UpdateLivePreview();
				m.Result = IntPtr.Zero;
			}
			else if (m.Msg == NativeConstants.WM_COMMAND)
			{
				int wparam = m.WParam.ToInt32();

				// For thumbbar clicks the high word of WParam is the THBN_CLICKED notification and
				// the low word is the button id; other WM_COMMAND messages fall through unchanged.
				if ((wparam >> 16) == NativeConstants.THBN_CLICKED)
				{
					int index = wparam & 0xffff;
					ThumbBarButton button = ThumbBarButtons[(uint)index];

					if (button != null)
					{
						// Result is set to zero only when a button with that id exists; unknown
						// ids leave the message as it was.
						button.OnClick();
						m.Result = IntPtr.Zero;
					}
				}
			}

			// Every message, including the handled DWM and taskbar ones, is still passed to the
			// base class, so default processing always runs after the handling above.
			base.WndProc(ref m);
		}
		#endregion 

		#region Worker Status.

		/// <summary>
		/// Gibt einen neuen Worker-Status für dieses Fenster mit Wartecursor zurück.
		/// </summary>
		/// <returns>Instanz von WorkerStatus mit Wartecursor.</returns>
		protected virtual WorkerStatus GetWorkerStatus()
		{
			return new WorkerStatus(null, this, null) { Cursor = Cursors.WaitCursor };
		}

		/// <summary>
		/// Gibt per Reflection den Namen des Settings-Schlüssels zurück, den diese Instanz verwendet.
		/// Unterstützt auch eine optionale Gruppierung in Unterschlüssel.
		/// </summary>
		protected string SettingsKeyName
		{
			get
			{
				if (regKeyName == null)
				{
					// The base key is built once from the assembly name and the form's Name and
					// cached, so a later change of Name does not change it; the subkey is appended
					// on every call.
					regKeyName = @"Software\vallalia\" + GetType().Assembly.GetName().Name + @"\Settings\" + Name;
				}

				string subKeyName = SettingsSubKeyName;

				// With a null or empty subkey name the settings go directly into the form's key.
				return string.IsNullOrEmpty(subKeyName) ? regKeyName : regKeyName + @"\" + subKeyName;
			}
		}

		/// <summary>
		/// Speichert einen Wert in den Benutzereinstellungen unter diesem Schlüssel.
		/// </summary>
		protected void SaveSetting(string name, object value)
		{
			using (RegistryKey rk = CreateSettingsRegKey())
			{
				// Saving null deletes the value instead of storing it; a missing value is not an
				// error.
				if (value == null)
				{
					rk.DeleteValue(name, false);
				}
				else
				{
					// Only int and long map to DWORD and QWORD; every other type uses Unknown,
					// which lets the registry API pick the kind from the value.
					rk.SetValue(name, value, GetValueKind(value.GetType()));
				}
			}
		}

		/// <summary>
		/// Löscht eine Einstellung unter diesem Registryschlüssel.
		/// </summary>
		/// <param name="name">Der Schlüsselname.</param>
		protected void DeleteSetting(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Kein Schlüsselname angegeben.");
			}

			// Opening instead of creating means deleting from a key that does not exist does
			// nothing.
			using (RegistryKey key = OpenSettingsRegKey(true))
			{
				if (key != null)
				{
					key.DeleteValue(name, false);
				}
			}
		}

		/// <summary>
		/// Liest einen Wert aus den Benutzereinstellungen, ohne einen Defaultwert fest zu legen.
		/// </summary>
		/// <typeparam name="T">Typ in welchem der Wert erwartet wird.</typeparam>
		/// <returns>Der im Registry gespeicherte Wert.</returns>
		protected T GetSetting<T>(string name)
		{
			return GetSetting(name, default(T));
		}

		/// <summary>
		/// Liest einen Wert aus den Benutzereinstellungen.
		/// </summary>
		/// <exception cref="InvalidCastException">Falls der im Registry gespeicherte Werte nicht mit einem <see cref="TypeConverter"/> in den geforderten Typ umgewandelt werden kann.</exception>
		/// <typeparam name="T">Typ in welchem der Wert erwartet wird.</typeparam>
		/// <param name="name">Schlüsselname des Datenwertes.</param>
		/// <param name="defaultValue">Der Standardwert, wenn im Registry nichts gefunden wird.</param>
		/// <returns>Der im Registry gespeicherte Wert oder <paramref name="defaultValue"/>, wenn im Registry kein Eintrag gefunden wird.</returns>
		protected T GetSetting<T>(string name, T defaultValue)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Kein Schlüsselname angegeben.");
			}

			using (RegistryKey rk = OpenSettingsRegKey(false))
			{
				if (rk == null)
				{
					return defaultValue;
				}

				object obj = rk.GetValue(name);

				if (obj == null)
				{
					return defaultValue;
				}

				// A value already of type T is returned as it is; other stored values, such as
				// strings, go through the type converter for T, which can throw.
				if (obj is T)
				{
					return (T)obj;
				}

				return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(obj);
			}
		}
		/// <summary>
		/// Gibt die Position und Größe dieses Fensters im wiederhergestellten Zustand zurück.
		/// </summary>
		protected Rectangle NormalBounds
		{
			get
			{
				NativeMethods.WINDOWPLACEMENT wp = new NativeMethods.WINDOWPLACEMENT();
				wp.length = Marshal.SizeOf(typeof(NativeMethods.WINDOWPLACEMENT));

				if (NativeMethods.GetWindowPlacement(new HandleRef(this, Handle), ref wp))
				{
					// The right and bottom edges are exclusive, so a placement of left 10 and
					// right 110 gives a width of 100.
					return new Rectangle(wp.rcNormalPosition_left, wp.rcNormalPosition_top, 
										  wp.rcNormalPosition_right - wp.rcNormalPosition_left,
										  wp.rcNormalPosition_bottom - wp.rcNormalPosition_top);
				}
				else
				{
					// Rectangle.Empty signals that GetWindowPlacement failed.
					return Rectangle.Empty;
				}
			}
		}
		/// <summary>
		/// Zentriert das Fenster erneut, wenn <see cref="Form.StartPosition"/> auf
		/// <see cref="FormStartPosition.CenterScreen"/> bzw. <see cref="FormStartPosition.CenterParent"/> steht.
		/// </summary>
		internal void ReCenter()
		{
			switch (StartPosition)
			{
				case FormStartPosition.CenterScreen:
					CenterToScreen();
					break;

				case FormStartPosition.CenterParent:
					CenterToParent();
					break;
				
				default:
					break;
			}
		}
		#endregion 

		#region Private Hilfsmethoden bezüglich Registry.

		/// <summary>
		/// Öffnet den Anwendungs-Schlüssel dieser Form in den Benutzereinstellungen.
		/// </summary>
		private RegistryKey OpenSettingsRegKey(bool writable)
		{
			return Registry.CurrentUser.OpenSubKey(SettingsKeyName, writable);
		}

		/// <summary>
		/// Erstellt den Anwendungs-Schlüssel dieser Form in den Benutzereinstellungen.
		/// </summary>
		private RegistryKey CreateSettingsRegKey()
		{
			return Registry.CurrentUser.CreateSubKey(SettingsKeyName);
		}

		/// <summary>
		/// Ermittelt die standardmäßige Registry-Value-Kind für den gegebenen Werttyp.
		/// </summary>
		private static RegistryValueKind GetValueKind(Type type)
		{
			if (typeof(int).IsAssignableFrom(type))
			{
				return RegistryValueKind.DWord;
			}

			if (typeof(long).IsAssignableFrom(type))
			{
				return RegistryValueKind.QWord;
			}

			return RegistryValueKind.Unknown;
		}

		#endregion
	}
}
