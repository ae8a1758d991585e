/*
 * Stores a form's position, size and maximized state as DWORD values under a per-user registry
 * key, and restores them later. Overloads that take no key name build one with GetProjectKey from
 * the form's assembly name, its Name and an optional PositionedForm subkey. Loading checks that
 * the stored rectangle overlaps some monitor's working area and honours the form's start position
 * and fixed borders. It recenters PositionedForm instances, and any failure inside the registry
 * work returns false instead of throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Vallalia.Common
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
		Justification = "Muss sich mit fremden Objekten rumschlagen")]
	public static class WindowPos
	{
		#region Saving

		public static bool SavePositionAndSize(Form window)
		{
			return SavePositionAndSize(window, true, true);
		}

		public static bool SavePositionAndSize(Form window, bool saveLocation = true, bool saveSize = true)
		{
			return SavePositionAndSize(window, GetProjectKey(window), saveLocation, saveSize);
		}

		public static bool SavePositionAndSize(Form window, String registryKeyName)
		{
			return SavePositionAndSize(window, registryKeyName, true, true);
		}

		/// <summary>
		/// Location and size are saved independently. A maximized window writes no Width or Height,
		/// so the last normal size stays in the key and is reused when the window is later
		/// restored.
		/// </summary>
		public static bool SavePositionAndSize(Form window, String registryKeyName, bool saveLocation = true, bool saveSize = true)
		{
			if (window == null)
				throw new ArgumentNullException("window");

			// Registry or access exceptions yield false; only a null window throws.
			try
			{
				using (RegistryKey subKey = Registry.CurrentUser.CreateSubKey(registryKeyName))
				{
					// A minimized window matches no case, so nothing is written but true is still
					// returned.
					switch (window.WindowState)
					{
						case FormWindowState.Maximized:
							if (saveSize)
							{
								subKey.SetValue("Maximized", 1, RegistryValueKind.DWord);
							}
							if (saveLocation)
							{
								// Left and Top of a maximized window are kept so that loading can
								// place the window there before maximizing it.
								subKey.SetValue("Left", window.Left, RegistryValueKind.DWord);
								subKey.SetValue("Top", window.Top, RegistryValueKind.DWord);
							}
							break;
						case FormWindowState.Normal:
							if (saveSize)
							{
								subKey.SetValue("Maximized", 0, RegistryValueKind.DWord);
								subKey.SetValue("Width", window.Width, RegistryValueKind.DWord);
								subKey.SetValue("Height", window.Height, RegistryValueKind.DWord);
							}
							if (saveLocation)
							{
								subKey.SetValue("Left", window.Left, RegistryValueKind.DWord);
								subKey.SetValue("Top", window.Top, RegistryValueKind.DWord);
							}
							break;
					}
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion Saving

		#region Loading

		public static bool LoadPositionAndSize(Form window)
		{
			return LoadPositionAndSize(window, GetProjectKey(window), false);
		}

		public static bool LoadPositionAndSize(Form window, bool initSize)
		{
			return LoadPositionAndSize(window, GetProjectKey(window), initSize);
		}

		public static bool LoadPositionAndSize(Form window, String registryKeyName)
		{
			return LoadPositionAndSize(window, registryKeyName, false);
		}

		public static bool LoadPositionAndSize(Form window, String registryKeyName, bool initSize)
		{
			if (window == null)
				throw new ArgumentNullException("window");

			try
			{
				// A missing key gives null here, which leads to the initSize branch or to false.
				using (RegistryKey subKey = Registry.CurrentUser.OpenSubKey(registryKeyName))
				{
					if (subKey != null)
					{
						// Missing values fall back to the window's current values. A value of
						// another registry type makes the int cast throw, and the catch turns that
						// into false.
						int left = (int)subKey.GetValue("Left", window.Left);
						int top = (int)subKey.GetValue("Top", window.Top);

						if ((int)subKey.GetValue("Maximized", 0) == 1)
						{
							// The location is applied before maximizing so that the maximize
							// starts from the saved position.
							window.SetDesktopLocation(left, top);
							window.WindowState = FormWindowState.Maximized;
						}
						else
						{
							if (window.WindowState != FormWindowState.Normal)
							{
								window.WindowState = FormWindowState.Normal;
							}

							int width = (int)subKey.GetValue("Width", window.Width);
							int height = (int)subKey.GetValue("Height", window.Height);

							bool positionOK = false;

							// Sizes of 10 or less skip the monitor check, so positionOK stays
							// false and X and Y are masked out of SetBounds below.
							if (width > 10 && height > 10)
							{
								// Check if the previous position would actually overlap at least one monitor...
								for (int i = 0; i < Screen.AllScreens.Length; ++i)
								{
									// Example: a saved rectangle (-2000, 0, 800, 600) against a
									// single working area (0, 0, 1920, 1040) intersects to empty,
									// so no monitor matches. An overlap of at least 51 by 51
									// pixels is required.
									Rectangle effectiveBounds = new Rectangle(left, top, width, height);
									effectiveBounds.Intersect(Screen.AllScreens[i].WorkingArea);
									if (!effectiveBounds.IsEmpty && effectiveBounds.Width > 50 && effectiveBounds.Height > 50)
									{
										positionOK = true;
										break;
									}
								}

								// Falls das letzte Programmfenster auf einem anderen Monitor war, und vergessen wurde,
								// ihn wieder zu starten, ist die Sache etwas unangenehm ;)
								if (!positionOK)
								{
									left = 0;
									top = 0;
								}
							}

							// uebernehmen der geladenen werte
							BoundsSpecified flags = BoundsSpecified.None;
							bool reCenter = false;
							// Centered start positions take only the saved size, and the location
							// comes from ReCenter afterwards.
							switch (window.StartPosition)
							{
								case FormStartPosition.CenterScreen:
								case FormStartPosition.CenterParent:
									flags |= BoundsSpecified.Size;
									reCenter = true;
									break;
								case FormStartPosition.Manual:
								default:
									flags |= BoundsSpecified.All;
									break;
							}
							switch (window.FormBorderStyle)
							{
								case FormBorderStyle.FixedSingle:
								case FormBorderStyle.Fixed3D:
								case FormBorderStyle.FixedDialog:
								case FormBorderStyle.FixedToolWindow:
									// Fixed-border forms keep their designed size, so only the
									// location can be applied.
									flags &= ~(BoundsSpecified.Width | BoundsSpecified.Height);
									break;
								case FormBorderStyle.None:
								case FormBorderStyle.Sizable:
								case FormBorderStyle.SizableToolWindow:
									// nothing
									break;
							}
							// When no monitor overlaps, or the size was too small, the form keeps
							// its current location.
							if (!positionOK)
								flags &= ~(BoundsSpecified.X | BoundsSpecified.Y);

							window.SetBounds(left, top, width, height, flags);

							if (reCenter)
							{
								// Only PositionedForm offers ReCenter; other forms stay where
								// SetBounds left them.
								PositionedForm pos = window as PositionedForm;
								if (pos != null)
									pos.ReCenter();
							}
						}
						return true;
					}
					else if (initSize)
					{
						// With no saved data and initSize set, sizable forms get two thirds of
						// their current screen's working area, for example 1920x1040 becomes
						// 1280x693. Fixed forms are left unchanged but true is still returned.
						Rectangle screen = Screen.FromControl(window).WorkingArea;
						switch (window.FormBorderStyle)
						{
							case FormBorderStyle.None:
							case FormBorderStyle.Sizable:
							case FormBorderStyle.SizableToolWindow:
								window.SetBounds(0, 0, screen.Width * 2 / 3, screen.Height * 2 / 3, BoundsSpecified.Size);
								break;
							case FormBorderStyle.FixedSingle:
							case FormBorderStyle.Fixed3D:
							case FormBorderStyle.FixedDialog:
							case FormBorderStyle.FixedToolWindow:
								break;
						}

						return true;
					}
					else
					{
						// nothing
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
		}


		public static Point GetSavedLocation(PositionedForm form)
		{
			if (form == null)
				throw new ArgumentNullException("form");

			return GetSavedLocation(GetProjectKey(form));
		}

		public static Point GetSavedLocation(String registryKeyName)
		{
			if (String.IsNullOrEmpty(registryKeyName))
				throw new ArgumentException("Kein Schlüsselname angegeben.");

			// Unlike the loaders, this method does not catch registry or cast exceptions.
			using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(registryKeyName))
			{
				if (registryKey != null)
				{
					object valObj;

					// Left
					valObj = registryKey.GetValue("Left", 0);
					if (valObj == null)
						return Point.Empty;
					int x = (int)valObj;

					// Top
					valObj = registryKey.GetValue("Top", 0);
					if (valObj == null)
						return Point.Empty;
					int y = (int)valObj;

					return new Point(x, y);
				}
			}

			// A missing key gives Point.Empty, which cannot be told apart from a saved location of
			// (0, 0).
			return Point.Empty;
		}

		#endregion Loading

		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters",
			Justification = "Die CA läuft Amok")]
		internal static String GetProjectKey(Form form)
		{
			// Only PositionedForm adds a subkey; other forms, or an empty SettingsSubKeyName, use
			// the base path.
			PositionedForm posForm = form as PositionedForm;

			// Anchor for project-specific settings...
			String subKeyName = posForm == null ? null : posForm.SettingsSubKeyName;

			// Example: form Name MainForm in assembly App gives
			// Software\vallalia\App\WindowSizes\MainForm, with \Sub appended when
			// SettingsSubKeyName is Sub. Forms with the same Name in one assembly share a key.
			String result = "Software\\vallalia\\" + form.GetType().Assembly.GetName().Name + "\\WindowSizes\\" + form.Name;
			if (!String.IsNullOrEmpty(subKeyName))
				return result + "\\" + subKeyName;

			return result;
		}
	}
}
