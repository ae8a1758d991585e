using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.Kanzlei.Text.Dialogs;
using Vallalia.Kanzlei.Text;
using Microsoft.Win32;
using TXTextControl;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Klasse zum Verwalten von Vorlagen.
	/// </summary>
	public static class TemplateManager
	{
		internal const String RegKeyName = @"Software\vallalia\Serienbrief";

		internal const String StandardTemplateDir = "Winhmd\\Vorlagen\\Korrespondenz";

		#region Konstruktor
		static TemplateManager()
		{
			// TX Text Control Lizenz laden oder pruefen, nicht ganz sauber, aber geht
			LicenseManager.CurrentContext.GetSavedLicenseKey(typeof(TextControl), typeof(TemplateManager).Assembly);
		}
		#endregion

		#region Bestimmung der Arbeitsverzeichnisse

		#region Benutzer-Template Verzeichnis
		/// <summary>
		/// Ermittelt das UserTemplateDir aus der Registry.
		/// </summary>
		internal static String GetUserTemplateDir()
		{
			using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(TemplateManager.RegKeyName))
			{
				if (rk != null)
				{
					// Returns null if the key or the value is missing or the value is not a
					// string; callers must handle null.
					return rk.GetValue("UserTemplateDir") as String;
				}
			}
			return null;
		}
		#endregion // Benutzer-Template Verzeichnis

		#region Arbeitsgruppen-Template Verzeichnis

		/// <summary>
		/// Liefert des WorkGroupDir für den angefragten String zurück.		
		/// </summary>
		/// <param name="laufwerk">Das Laufwerk für die Sichten (z.B. P:\ )</param>
		internal static String GetWorkgroupTemplateDir(String laufwerk)
		{
			String workTemplateDir = null;

			using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(TemplateManager.RegKeyName))
			{
				if (rk != null)
				{
					workTemplateDir = rk.GetValue("WorkgroupTemplateDir") as String;
				}
			}

			// no workTemplateDir in registry ? -> use laufwerk
			if (String.IsNullOrEmpty(workTemplateDir))
			{
				workTemplateDir = Path.Combine(laufwerk, TemplateManager.StandardTemplateDir);
			}

			return workTemplateDir;
		}
		#endregion // Arbeitsgruppen-Template Verzeichnis

		#endregion // Bestimmung der Arbeitsverzeichnisse

		#region SelectTemplate (mehrere Dateien)

		/// <summary>
		/// Nutzen des extended SelectTemplate für die 'alten' Jobs.
		/// Zeige den SelectTemplates- Dialog.
		/// </summary>
		/// <param name="laufwerk">"P:" oder "F:" für den Zugriff auf die Dokumentenablagen.</param>
		/// <param name="multiselect">true wenn mehrere Dateinamen ausgewählt werden sollen; sonst, false.</param>
		public static List<String> SelectTemplate(IWin32Window owner, String laufwerk, Boolean multiselect)
		{
			// The single-file overloads below also go through this list version.
			return SelectTemplate(owner, laufwerk, multiselect, String.Empty, false);
		}

		/// <summary>
		/// Zeige den SelectTemplates- Dialog.
		/// </summary>
		public static List<String> SelectTemplate(IWin32Window owner, String laufwerk, Boolean multiselect,
			String onlyExtension, Boolean allowEdit)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}

			using (var testDialog = new OpenTemplateDialog(laufwerk, onlyExtension, allowEdit, multiselect))
			{
				if (testDialog.ShowDialog(owner) == DialogResult.OK)
				{
					// The selection is copied into a new list so it remains usable after the
					// dialog is disposed.
					return new List<String>(testDialog.SelectedTemplates);
				}
				else
				{
					// return emtpy List
					return new List<String>();
				}
			}
		}

		/// <summary>
		/// Zeige den SelectTemplates- Dialog.
		/// </summary>
		public static bool SelectTemplate(IWin32Window owner, String laufwerk, Boolean multiselect,
			String onlyExtension, List<String> vorlagen)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.");
			}
			if (vorlagen == null)
			{
				throw new ArgumentNullException("vorlagen");
			}

			// The dialog gets the caller's list; the list is changed only on OK, so cancelling
			// leaves it as it was.
			using (var dialog = new OpenTemplateDialog(laufwerk, onlyExtension, vorlagen, false, multiselect))
			{
				// With this setting, OK with nothing selected is allowed and returns true with the
				// list emptied.
				dialog.AllowNoneSelected = true;

				if (dialog.ShowDialog(owner) == DialogResult.OK)
				{
					vorlagen.Clear();
					vorlagen.AddRange(dialog.SelectedTemplates);
					return true;
				}
			}
			return false;
		}

		#endregion

		#region SelectTemplate
		/// <summary>
		/// Zeige den SelectTemplates- Dialog.
		/// </summary>
		public static String SelectTemplate(IWin32Window owner, String laufwerk, String onlyExtension)
		{
			return SelectTemplate(owner, laufwerk, onlyExtension, false);
		}

		/// <summary>
		/// Zeige den SelectTemplates- Dialog.
		/// </summary>
		public static String SelectTemplate(IWin32Window owner, String laufwerk, String onlyExtension, Boolean allowEdit)
		{
			List<String> selectedTemplates = SelectTemplate(owner, laufwerk, false, onlyExtension, allowEdit);

			// Anything other than exactly one selection, including a cancel, gives null.
			if (selectedTemplates.Count == 1)
			{
				return selectedTemplates[0];
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region SelectTemplateEx
		/// <summary>
		/// Zeigt den SelectTemplatesEx Dialog, und suche im ausgewähltem Verzeichnis.		
		/// </summary>
		/// <param name="laufwerk">Benötigt für das Finden der Vorlage, wenn die Pfad mit "*Laufwerk" beginnt.</param>
		public static String SelectTemplateEx(IWin32Window owner, String laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

			using (var form = new TemplateSelectorForm(laufwerk))
			{
				// Without an owner the dialog has no parent window, so it is shown in the taskbar
				// to stay reachable.
				form.ShowInTaskbar = (owner == null);
				if (form.ShowDialog(owner) == DialogResult.OK)
				{
					return form.SelectedDokumentFile;
				}
			}
			return null;
		}
		#endregion
	}
}
