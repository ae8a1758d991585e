/*
 * Shows the Windows Image Acquisition photo printing wizard through late-bound COM, finding its
 * classes by ProgID at type load so no interop assembly is referenced. Available is true only when
 * both ProgIDs resolved. ShowDialog checks its input and passes either a single file name or a
 * vector filled with several. It releases the COM objects it created in a finally block, even if
 * the wizard throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Classe für die Benutzung des Dialogs.
	/// </summary>
	public static class WiaPhotoPrintingWizard
	{
		/// <summary>
		/// GetTypeFromProgID returns null when the ProgID is not registered, and Available relies
		/// on that.
		/// </summary>
		private static readonly Type wiaCommonDialogType = Type.GetTypeFromProgID("WIA.CommonDialog");
		private static readonly Type wiaVectorType = Type.GetTypeFromProgID("WIA.Vector");

		/// <summary>
		/// Gibt <c>true</c> zurück, wenn der Drucken-Dialog verfügbar ist.
		/// </summary>
		public static bool Available { get { return wiaVectorType != null && wiaCommonDialogType != null; } }

		/// <summary>
		/// Zeigt den Drucken-Dialog an.
		/// </summary>
		public static void ShowDialog(params string[] fileNames)
		{
			if (!Available)
				throw new InvalidOperationException("Der Bild-Druck Assistent ist nicht verfügbar.");
			if (fileNames == null)
				throw new ArgumentNullException("fileNames");
			if (fileNames.Length == 0)
				throw new ArgumentException("Keine Dateien zum Drucken angegeben.");

			object wiaVector = null;
			object wiaCommonDialog = null;
			try
			{
				object items;
				// One file is passed as a plain string; two or more are collected in a WIA.Vector,
				// since the wizard takes a single argument.
				if (fileNames.Length > 1)
				{
					wiaVector = Activator.CreateInstance(wiaVectorType);
					// Type.Missing fills Add's second, optional parameter.
					foreach (string fileName in fileNames)
						wiaVectorType.InvokeMember("Add", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, wiaVector, new object[] { fileName, Type.Missing });
					items = wiaVector;
				}
				else
				{
					items = fileNames[0];
				}

				wiaCommonDialog = Activator.CreateInstance(wiaCommonDialogType);
				wiaCommonDialogType.InvokeMember("ShowPhotoPrintingWizard", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, wiaCommonDialog, new object[] { items });
			}
			finally
			{
				// Objekt aus WIA freigeben:
				if (wiaCommonDialog != null)
					Marshal.ReleaseComObject(wiaCommonDialog);
				if (wiaVector != null)
					Marshal.ReleaseComObject(wiaVector);
			}
		}
	}
}
