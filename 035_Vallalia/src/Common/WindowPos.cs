using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Vallalia;

namespace Vallalia.Common
{
    /// <summary>
    /// Klasse zum Speichern und Laden der letzten Position und Größe ein <see cref="Form"/>-Objektes.
    /// </summary>
    public static class WindowPos
    {
        /// <summary>
        /// Speichert die Position und die Größe in der Registry.
        /// </summary>
        /// <param name="window">Das zu speichernde <see cref="Form"/>-Objekt.</param>
        /// <returns>Wahr, wenn das speichern erfolgreich war, sonst falsch.</returns>
        public static bool SavePositionAndSize(Form window)
        {
            // Both location and size are saved under the key derived from the form.
            return SavePositionAndSize(window, true, true);
        }

        /// <summary>
        /// Speichert die Position und/oder die Größe in der Registry.
        /// </summary>
        /// <param name="window">Das zu speichernde <see cref="Form"/>-Objekt.</param>
        /// <param name="saveLocation">Wahr, wenn die Position gespeichert werden soll, sonst falsch.</param>
        /// <param name="saveSize">Wahr, wenn die Größe gespeichert werden soll, sonst falsch.</param>
        /// <returns>Wahr, wenn das speichern erfolgreich war, sonst falsch.</returns>
        public static bool SavePositionAndSize(Form window, bool saveLocation = true, bool saveSize = true)
        {
            return SavePositionAndSize(window, GetProjectKey(window), saveLocation, saveSize);
        }

        /// <summary>
        /// Speichert die Position und Größe, inkl. des Vollbildstatus, in der Registry unter dem angegebenen Unterschlüssel.
        /// </summary>
        /// <param name="window">Das zu speichernde <see cref="Form"/>-Objekt.</param>
        /// <param name="registryKeyName">Der <see cref="Registry"/>-Schlüsselname für den Speicherort.</param>
        /// <returns>Wahr, wenn das speichern erfolgreich war, sonst falsch.</returns>
        public static bool SavePositionAndSize(Form window, string registryKeyName)
        {
            return SavePositionAndSize(window, registryKeyName, true, true);
        }

        /// <summary>
        /// Speichert die Position und/oder Größe in der Registry unter dem angegebenen Unterschlüssel.
        /// </summary>
        /// <param name="window">Das zu speichernde <see cref="Form"/>-Objekt.</param>
        /// <param name="registryKeyName">Der <see cref="Registry"/>-Schlüsselname für den Speicherort.</param>
        /// <param name="saveLocation">Wahr, wenn die Position gespeichert werden soll, sonst falsch.</param>
        /// <param name="saveSize">Wahr, wenn die Größe gespeichert werden soll, sonst falsch.</param>
        /// <returns>Wahr, wenn das speichern erfolgreich war, sonst falsch.</returns>
        public static bool SavePositionAndSize(Form window, string registryKeyName, bool saveLocation = true, bool saveSize = true)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));

            try
            {
                // CreateSubKey opens the key or creates it if it is missing. Any exception while
                // writing makes the method return false.
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKeyName))
                {
                    // A minimized window matches no case, so nothing is written, yet the method
                    // still returns true.
                    switch (window.WindowState)
                    {
                        // While maximized, Width and Height are not written, so the last normal
                        // size stays stored for the restore.
                        case FormWindowState.Maximized:
                            // Das Fenster ist maximiert, wir speichern den Status und die aktuelle Position.
                            if (saveSize)
                                rk.SetValue("Maximized", 1, RegistryValueKind.DWord);
                            if (saveLocation)
                            {
                                rk.SetValue("Left", window.Left, RegistryValueKind.DWord);
                                rk.SetValue("Top", window.Top, RegistryValueKind.DWord);
                            }
                            break;
                        case FormWindowState.Normal:
                            // Das Fenster befindet sich im normalen Zustand, wir können die Bounds direkt speichern.
                            if (saveSize)
                            {
                                rk.SetValue("Maximized", 0, RegistryValueKind.DWord);
                                rk.SetValue("Width", window.Width, RegistryValueKind.DWord);
                                rk.SetValue("Height", window.Height, RegistryValueKind.DWord);
                            }
                            if (saveLocation)
                            {
                                rk.SetValue("Left", window.Left, RegistryValueKind.DWord);
                                rk.SetValue("Top", window.Top, RegistryValueKind.DWord);
                            }
                            break;
                    }
                }
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Lädt Position und Größe aus der Registry in das angegebene <see cref="Form"/>-Objekt.
        /// </summary>
        /// <param name="window">Das zu ladende <see cref="Form"/>-Objekt.</param>
        /// <returns>Wahr, wenn das Laden erfolgreich war, sonst falsch.</returns>
        public static bool LoadPositionAndSize(Form window)
        {
            // Without stored data, the size stays unchanged.
            return LoadPositionAndSize(window, GetProjectKey(window), false);
        }

        /// <summary>
        /// Lädt Position und Größe aus der Registry in das angegebene <see cref="Form"/>-Objekt.
        /// </summary>
        /// <param name="window">Das zu ladende <see cref="Form"/>-Objekt.</param>
        /// <param name="initSize">
        /// Wahr, wenn die Standardgröße (Zwei Drittel des Arbeitsbereiches des <see cref="Form"/>-Objektes)
        /// des Fensters gesetzt werden soll, wenn es keine Daten in der Registry gab, falsch, wenn die Form-Größe unverändert bleiben soll.
        /// </param>
        /// <returns>Wahr, wenn das Laden erfolgreich war, sonst falsch.</returns>
        public static bool LoadPositionAndSize(Form window, bool initSize)
        {
            return LoadPositionAndSize(window, GetProjectKey(window), initSize);
        }

        /// <summary>
        /// Lädt Position und Größe, inkl. des Vollbildstatus, von den angegebenen Unterschlüssel in der Registry in das angegebene <see cref="Form"/>-Objekt.
        /// </summary>
        /// <param name="window">Das zu ladende <see cref="Form"/>-Objekt.</param>
        /// <param name="registryKeyName">Der Unterschlüsselname für den Speicherort.</param>
        /// <returns>Wahr, wenn das Laden erfolgreich war, sonst falsch.</returns>
        public static bool LoadPositionAndSize(Form window, string registryKeyName)
        {
            return LoadPositionAndSize(window, registryKeyName, false);
        }

        /// <summary>
        /// Lädt Position und Größe von den angegebenen Unterschlüssel in der Registry in das angegebene <see cref="Form"/>-Objekt.
        /// </summary>
        /// <param name="window">Das zu ladende <see cref="Form"/>-Objekt.</param>
        /// <param name="registryKeyName">Der Unterschlüsselname für den Speicherort.</param>
        /// <param name="initSize">
        /// Wahr, wenn die Standardgröße (Zwei Drittel des Arbeitsbereiches des <see cref="Form"/>-Objektes)
        /// des Fensters gesetzt werden soll, wenn es keine Daten in der Registry gab, falsch, wenn die Form-Größe unverändert bleiben soll.
        /// </param>
        /// <returns>Wahr, wenn das Laden erfolgreich war, sonst falsch.</returns>
        public static bool LoadPositionAndSize(Form window, string registryKeyName, bool initSize)
        {
            if (window == null) throw new ArgumentNullException(nameof(window));
            try
            {
                using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryKeyName))
                {
                    if (rk != null)
                    {
                        // Werte Laden
                        int x = (int)rk.GetValue("Left", window.Left); // Default-Wert ist die aktuelle linke Position des Fensters.
                        // The casts throw if a stored value is not a DWORD. That exception is
                        // caught below and turns into false.
                        int y = (int)rk.GetValue("Top", window.Top);   // Default-Wert ist die aktuelle obere Position des Fensters.
                        // Only a stored 1 counts as maximized; any other number restores the
                        // normal state.
                        bool maximized = (int)rk.GetValue("Maximized", 0) == 1;

                        // War das Fenster beim speichern maximiert?
                        if (maximized)
                        {
                            // Ja, wir setzen die alten Koordinaten und maximieren dann.
                            window.SetDesktopLocation(x, y);
                            // The location is set before maximizing, so the window maximizes on
                            // the screen that holds the saved position.
                            window.WindowState = FormWindowState.Maximized;
                        }
                        else
                        {
                            // Fenster ist im normalen Zustand, wir setzen die Werte so wie wir sie geladen haben.
                            int width = (int)rk.GetValue("Width", window.Width);
                            int height = (int)rk.GetValue("Height", window.Height);
                            // After the screen check, this flag is true when the rectangle
                            // overlaps some working area; when it stays false, only the size is
                            // applied further below.
                            bool offscreen = false;

                            // Validieren, dass der neue Bereich innerhalb eines existierenden Bildschirms ist.
                            if (width > 10 && height > 10)
                            {
                                // Überprüfen, ob sich das Fenster noch in einem Bildschirm befindet.
                                for (int i = 0; i < Screen.AllScreens.Length; i++)
                                {
                                    // A new rectangle is built on each pass because Intersect
                                    // changes it in place.
                                    Rectangle newRect = new Rectangle(x, y, width, height);
                                    newRect.Intersect(Screen.AllScreens[i].WorkingArea);
                                    // An overlap counts only if it is more than 50 by 50 pixels.
                                    // For example, an 800-wide window at x=1870 on a 1920-wide
                                    // screen overlaps by exactly 50 and does not count.
                                    if (!newRect.IsEmpty && newRect.Width > 50 && newRect.Height > 50)
                                    {
                                        offscreen = true;
                                        break;
                                    }
                                }

                                // Fenster ist nicht mehr im sichtbaren Bereich, wir setzen die Position auf oben links.
                                if (!offscreen)
                                {
                                    x = 0;
                                    y = 0;
                                }
                            }

                            // Zu setzende Bounds bestimmen.
                            var boundsFlags = BoundsSpecified.None;
                            bool recenter = false;

                            // Startpostion?
                            switch (window.StartPosition)
                            {
                                case FormStartPosition.CenterParent:
                                case FormStartPosition.CenterScreen:
                                    // Centered forms get only their size restored and are then
                                    // centered again, so their saved position is not used.
                                    boundsFlags |= BoundsSpecified.Size;
                                    recenter = true; // Fenster ist nicht fixiert, kann also neu zentriert werden.
                                    break;
                                default:
                                    boundsFlags |= BoundsSpecified.All;
                                    break;
                            }
                            switch (window.FormBorderStyle)
                            {
                                case FormBorderStyle.FixedSingle:
                                case FormBorderStyle.Fixed3D:
                                case FormBorderStyle.FixedDialog:
                                case FormBorderStyle.FixedToolWindow:
                                    // Forms with a fixed border keep their designed size; only the
                                    // position can be applied.
                                    boundsFlags &= ~(BoundsSpecified.Width | BoundsSpecified.Height);
                                    break;
                            }

                            // Size und Location setzen.
                            if (!offscreen)
                                boundsFlags &= ~BoundsSpecified.Location;

                            // SetBounds applies only the parts named in boundsFlags; the values
                            // for the other parts are ignored.
                            window.SetBounds(x, y, width, height, boundsFlags);
                            // Only a PositionedForm can be centered again here; other forms keep
                            // whatever position SetBounds left them in.
                            if (recenter && window is PositionedForm pos)
                                pos.ReCenter();
                        }

                        return true;
                    }
                    else if (initSize)
                    {
                        // Keine Werte gespeichert, übergebene Breite und High auf Standardwert setzen: Zwei Drittel des Arbeitsbereiches.
                        Rectangle workingArea = Screen.FromControl(window).WorkingArea;
                        // Fixed-border forms count as loaded without any change to their size.
                        switch (window.FormBorderStyle)
                        {
                            case FormBorderStyle.FixedSingle:
                            case FormBorderStyle.Fixed3D:
                            case FormBorderStyle.FixedDialog:
                            case FormBorderStyle.FixedToolWindow:
                                // Feste Größe, bleibt unverändert.
                                return true;
                        }

                        // Only the size is applied; the location passed here is ignored. For
                        // example, a 1920x1040 working area gives 1280x693, because the division
                        // is on integers.
                        window.SetBounds(0, 0, workingArea.Width * 2 / 3, workingArea.Height * 2 / 3, BoundsSpecified.Size);
                        return true;
                    }
                }
            }
            catch { return false; }

            // This is reached when no key is stored and initSize is false.
            return false;
        }

        /// <summary>
        /// Die zuletzt gespeicherte Position des <see cref="PositionedForm"/> abrufen.
        /// </summary>
        /// <param name="form">Das Objekt dessen Position man abrufen möchte.</param>
        /// <returns>Die letzte gespeicherte Position des angegebenen Formulars.</returns>
        public static Point GetSavedLocation(PositionedForm form)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));
            return GetSavedLocation(GetProjectKey(form));
        }

        /// <summary>
        /// Die zuletzt in der Registry gespeicherte Position abrufen.
        /// </summary>
        /// <param name="registryKeyName">Der <see cref="Registry"/>-Schlüsselname dessen Position man abrufen möchte.</param>
        /// <returns>Die letzte gespeicherte Position des angegebenen <see cref="Registry"/>-Schlüssels.</returns>
        public static Point GetSavedLocation(string registryKeyName)
        {
            // A null or empty name would point at the root of the current-user hive, so it is
            // rejected.
            if (string.IsNullOrEmpty(registryKeyName))
                throw new ArgumentException("Kein Schlüsselname angegeben.");

            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryKeyName))
            {
                if (rk != null)
                {
                    // Missing values read as 0, so a key that exists but holds no position returns
                    // (0, 0).
                    object value = rk.GetValue("Left", 0);
                    if (value == null) return Point.Empty;
                    int left = (int)value;
                    value = rk.GetValue("Top", 0);
                    if (value == null) return Point.Empty;
                    int top = (int)value;
                    return new Point(left, top);
                }
            }
            // When the key is missing, this returns the same (0, 0) as a key that holds no
            // position.
            return Point.Empty;
        }

        internal static string GetProjectKey(Form form)
        {
            // Only a PositionedForm can add a further subkey; other forms always use the base
            // path.
            string subKey = (form as PositionedForm)?.SettingsSubKeyName;
            // Every form is stored per user, per assembly and per form name; for example, assembly
            // "App" and form "Main" give Software\vallalia\App\WindowSizes\Main. Forms with the
            // same Name in one assembly share the same entry.
            string name = @"Software\vallalia\" + form.GetType().Assembly.GetName().Name + @"\WindowSizes\" + form.Name;
            return string.IsNullOrEmpty(subKey) ? name : name + @"\" + subKey;
        }
    }
}
