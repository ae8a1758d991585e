using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Vallalia.Config;
using Vallalia.Interop;

namespace Vallalia.Common.Controls
{
	/// <summary>
	/// Dieser Wrapper wird benötigt, um bei Verwendung von Visual Studio in der Entwurfsansicht
	/// keine Fehlermeldung zu erzeugen. Das ist erforderlich,
	/// die der VALLALIA-DialogEditor auf dieses Control angewiesen ist.
	/// Die Instanzen sind beim ausführen mit .NET 1.1 nicht möglich, da das OnPaint dort zu einer Exception führt.
	/// </summary>
	/// <remarks>Da die Schnittstelle nicht benötigt wird, wird nur der Typ des Controls ermittelt und
	/// der Konstruktor auch nur die <see cref="Control"/>-Schnittstelle implementiert.</remarks>
	internal class TXTextControlWrapper : MarshalByRefObject, IComponent
	{
		/// <summary>
		/// The TextControl instance created through reflection. Every property, event and Dispose
		/// of this wrapper forwards to it.
		/// </summary>
		private readonly Control baseControl;
		
		#region private Felder und Initialisierung der statischen Felder
		
		/// <summary>
		/// Null when the assembly, a required type or a required member could not be resolved.
		/// Available tests exactly this.
		/// </summary>
		private static readonly Type txTextControlType;
		
		// wenn das Assembly statisch referenziert wird, können die folgenden Aufzählungen auch direkt benutzt werden	
		private static readonly Type editModeType;
		private static readonly Type viewModeType;
		private static readonly Type selectionType;
		private static readonly Type stringStreamType;
		private static readonly Type dllHelperType;
		
		private static readonly PropertyInfo editMode;
		private static readonly PropertyInfo borderStyleProp;
		private static readonly PropertyInfo viewModeProp;
		private static readonly PropertyInfo selectionProp;
		/// <summary>
		/// Private static fields of DllHelper. The constructor reads and writes them to preload the
		/// native DLLs and to correct the reference count.
		/// </summary>
		private static readonly FieldInfo refCountField;
		private static readonly FieldInfo txHandleField;
		private static readonly FieldInfo toolsHandleField;
		private static readonly MethodInfo loadMethod;

		/// <summary>
		/// Runs once per AppDomain. Failures are logged and leave the type null instead of
		/// escaping, so a missing assembly makes the class unavailable rather than breaking type
		/// initialization.
		/// </summary>
		static TXTextControlWrapper() {
			Type type = null;		// das wird nur für die finally-Auswertung benötigt
			try {
				Trace.TraceInformation("TXTextControl wird geladen. BaseDirectory: {0}, PrivateBinPath: {1}",
				                       AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.SetupInformation.PrivateBinPath);
				Assembly textControlAsm = Assembly.LoadFrom(System.IO.Path.Combine(Winmenue.LocalAssemblyDir, "TXTextControl.dll"));
				Trace.TraceInformation("{0} geladen.", textControlAsm.Location);
				
				// Passing true makes GetType throw for a missing type, and that is handled by the
				// catch below.
				type = textControlAsm.GetType("TXTextControl.TextControl", true);
				dllHelperType = textControlAsm.GetType("TXTextControl.DllHelper", true);
				refCountField = dllHelperType.GetField("m_nRefCount", BindingFlags.Static | BindingFlags.NonPublic);
				txHandleField = dllHelperType.GetField("m_hTXHandle", BindingFlags.Static | BindingFlags.NonPublic);
				toolsHandleField = dllHelperType.GetField("m_hToolsHandle", BindingFlags.Static | BindingFlags.NonPublic);
				
				editModeType = textControlAsm.GetType("TXTextControl.EditMode", true);
				viewModeType = textControlAsm.GetType("TXTextControl.ViewMode", true);
				stringStreamType = textControlAsm.GetType("TXTextControl.StreamType", true);
				selectionType = textControlAsm.GetType("TXTextControl.Selection", true);
				
				editMode = type.GetProperty("EditMode", editModeType);
				viewModeProp = type.GetProperty("ViewMode", viewModeType);
				borderStyleProp = type.GetProperty("BorderStyle");
				selectionProp = type.GetProperty("Selection", selectionType);
				// Selects the Load overload taking a file name and a StreamType. If no such
				// overload exists this is null, and the check below then marks the control
				// unavailable.
				loadMethod = type.GetMethod("Load", BindingFlags.Public | BindingFlags.Instance, null,
				                            new Type[] { typeof(string), stringStreamType }, null);
				
				if (editMode == null || borderStyleProp == null || viewModeProp == null || selectionProp == null || loadMethod == null) {
					Trace.TraceError("Mindestens einer der Eigenschaften des VallaliaTextControls wurde nicht gefunden.");
					// Eigenschaften nicht gefunden, dann laufen die Methoden des TXTextControls ins Leere
					type = null;	// dann denken die folgenden Methoden, das TXTextControl ist nicht verfügbar
				}
			}
			catch (Exception e) {
				type = null;
				Trace.TraceError("Fehler beim Laden des VallaliaTextControl: {0}", e.ToString());
			}
			finally {
				// Assigned in finally so the readonly field receives a value on every path,
				// including the catch.
				txTextControlType = type;
			}
		}

		#endregion
		
		#region Konstruktoren und Dekonstruktoren
		/// <summary>
		/// Erzeugt eine neue Instanzen der Klasse <see cref="TXTextControlWrapper" />.
		/// </summary>
		/// <remarks>
		/// Damit das <b>TX-Text Control</b> richtig arbeitet, werden die beiden benötigten DLLs extra vorgeladen, damit ihre
		/// Retourwerte vorgespeichert werden können, um Exceptions im OnPaint zu vermeiden. 
		/// </remarks>
		internal TXTextControlWrapper() {
			// Without the type, the reflected members used below would be null.
			if (!Available) throw new InvalidOperationException("Das erforderliche Korrespondenzmodul wurde nicht gefunden.");
			
			bool loadDLLs = false;
			int refCount = (int) refCountField.GetValue(null);
			if (refCount == 0) {
				// bevor das TXTextControl geladen wird, die DLLs vorladen (wegen Speicherung der letzten Exceptionwerte),
				// Zählvariabe aber auf 0 setzen, damit beim Laden des Control die DLL nicht noch einmal geladen werden sollen
				string dir = Winmenue.LocalAssemblyDir;
				IntPtr txHandle = NativeMethods.LoadLibrary(System.IO.Path.Combine(dir, "tx15.dll"));
				IntPtr toolsHandle = NativeMethods.LoadLibrary(System.IO.Path.Combine(dir, "TX15_TLS.DLL"));
				// The handles and a count of 1 are stored only when both libraries loaded.
				// Otherwise DllHelper is left untouched and loads them itself.
				if (txHandle != IntPtr.Zero && toolsHandle != IntPtr.Zero) {
					Trace.TraceInformation("tx15.dll und TX15_TLS.DLL wurden aus {0} geladen.", dir);
					txHandleField.SetValue(null, txHandle);
					toolsHandleField.SetValue(null, toolsHandle);
					refCountField.SetValue(null, 1);
					loadDLLs = true;
				}
				else {
					if (txHandle != IntPtr.Zero) NativeMethods.FreeLibrary(txHandle);
					if (toolsHandle != IntPtr.Zero) NativeMethods.FreeLibrary(toolsHandle);
					Trace.TraceWarning("tx15.dll und TX15_TLS.DLL konnten aus {0} nicht geladen werden.", dir);
				}
			}
			else {
				Trace.TraceInformation("tx15.dll und TX15_TLS.DLL sind bereits geladen.");
			}
			
			// der Instantiierung des TXTextControls vorgeschrieben LicenseManager ausführen
			LicenseManager.CurrentContext.GetSavedLicenseKey(txTextControlType, typeof(TXTextControlWrapper).Assembly);
			// This needs txTextControlType to be non-null, which the Available check at the start
			// guarantees.
			baseControl = (Control) Activator.CreateInstance(txTextControlType);

			// davon wird ein Wrapper erzeugt, der die Referenzzählung falsch setzt
			// damit die falsch gesetzte Zählvariable wird zurückgesetzt, ...
			if (loadDLLs) {
				refCount = (int) refCountField.GetValue(null);
				// Example: the preload stored 1 and creating the control raised it to 2, so it is
				// set back to 1. Any other value is left as it is.
				if (refCount == 2) {
					// ... falls noch unverändert
					refCountField.SetValue(null, refCount - 1);
				}
			}

			// Voreinstellungen für den Editor
			EditMode = 2;			// ... nicht im ReadOnly-Mode
			BorderStyle = BorderStyle.FixedSingle;	//... einfacher Rahmen für das Steuerelement
			ViewMode = 256;			// ... WebEditView (Toolbar passt sich der gestarteten Applikation an)
			// die Handles müssen vor Benutzung des Controls erzeugt werden
			baseControl.CreateControl();
		}
		
		#endregion			// Konstruktoren und Dekonstruktoren
		
		#region Eigenschaften und Ereignisse

		internal static bool Available {
			get {
				return txTextControlType != null;
			}
		}
		
		internal Control Control {
			get {
				return baseControl;
			}
		}

		[DefaultValue(true)]
		public bool Visible {
			get {
				return baseControl.Visible;
			}
			set {
				baseControl.Visible = value;
			}
		}
		
		public DockStyle Dock {
			get {
				return baseControl.Dock;
			}
			set {
				baseControl.Dock = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the edit mode.
		/// </summary>
		/// <value>The edit mode.</value>
		[DefaultValue(2)]
		public int EditMode {
			get {
				return (int) editMode.GetValue(baseControl, null);
			}
			set {
				// The value is checked against the control's own enum, so an invalid number throws
				// InvalidEnumArgumentException here and not inside the reflected setter.
				if (Enum.IsDefined(editModeType, value)) {
					editMode.SetValue(baseControl, value, null);
				}
				else {
					throw new InvalidEnumArgumentException("value", value, editModeType);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		/// <value>The border style.</value>
		[DefaultValue(BorderStyle.FixedSingle)]
		public BorderStyle BorderStyle {
			get {
				// The reflected property is read and written as an int, so the value passes
				// through int in both directions.
				return (BorderStyle) (int) borderStyleProp.GetValue(baseControl, null);
			}
			set {
				borderStyleProp.SetValue(baseControl, (int) value, null);
			}
		}
		
		/// <summary>
		/// Gets or sets the view mode.
		/// </summary>
		/// <value>The view mode.</value>
		[DefaultValue(256)]
		public int ViewMode {
			get {
				return (int) viewModeProp.GetValue(baseControl, null);
			}
			set {
				if (Enum.IsDefined(viewModeType, value)) {
					viewModeProp.SetValue(baseControl, value, null);
				}
				else {
					throw new InvalidEnumArgumentException("value", value, viewModeType);
				}
			}
		}
		
		public string SelectedHTML {
			get {
				selectionProp.GetValue(baseControl, null);
				return null;
			}
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Loads the file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <exception cref="System.IO.FileNotFoundException">The <paramref name="fileName"/> does not exist.</exception>
		/// <remarks>The Load method of the text control is called.
		/// If the Load method throws an exception, the inner exception is rethrown.</remarks>
		internal void LoadFile(string fileName) {
			try {
				// The file is always loaded as RichTextFormat, whatever its extension. The enum
				// value is parsed by name because the type is only known at runtime.
				loadMethod.Invoke(baseControl, new object[] { fileName, Enum.Parse(stringStreamType, "RichTextFormat") });
				
				// colorize the background of documentation
				if (string.Equals(System.IO.Path.GetExtension(fileName), ".hdk", StringComparison.OrdinalIgnoreCase)) {
					baseControl.BackColor = Color.FromArgb(255, 255, 180);
				}
				else {
					baseControl.BackColor = SystemColors.Window;
				}
			}
			catch (TargetInvocationException ex) {
				// In public API make exceptions that are closer to the original semantics of the public API (e.g. FileNotFoundException for a missing file).
				if (ex.InnerException != null) {
					throw ex.InnerException;
				}
				throw;
			}
		}

		#endregion
		
		#region IComponent Members

		/// <summary>
		/// Handlers are attached to the wrapped control, so the sender is that control and not this
		/// wrapper.
		/// </summary>
		public event EventHandler Disposed {
			add {
				baseControl.Disposed += value;
			}
			remove { 
				baseControl.Disposed -= value;
			}
		}

		public ISite Site {
			get {
				return baseControl.Site;
			}
			set { 
				baseControl.Site = value;
			}
		}
		
		#endregion

		#region IDisposable Member

		public void Dispose()
		{
			// The wrapper owns the text control, and disposing the wrapper disposes it.
			if (baseControl != null) baseControl.Dispose();
		}

		#endregion
	}

}
