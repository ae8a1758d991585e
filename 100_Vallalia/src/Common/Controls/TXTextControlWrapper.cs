using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using Vallalia.Interop;

namespace Vallalia.Common.Controls {
	/// <summary>
	/// Kapselt das fremde TXTextControl-Kontrolle.
	/// </summary>
	internal class TXTextControlWrapper : MarshalByRefObject, IComponent, IDisposable {
		/// <summary>
		/// Gibt den Datentyp der Klasse TXTextControl an.
		/// </summary>
		private static readonly Type txTextControlType;
		/// <summary>
		/// Gibt den Datentyp der Klasse TXTextControl.EditMode an.
		/// </summary>
		private static readonly Type editModeType;
		/// <summary>
		/// Gibt den Datentyp der Klasse TXTextControl.ViewMode an.
		/// </summary>
		private static readonly Type viewModeType;

		private static readonly Type selectionType;

		/// <summary>
		/// Gibt den Datentyp der Klasse TXTextControl.StreamType an.
		/// </summary>
		private static readonly Type stringStreamType;

		/// <summary>
		/// Gibt den Datentyp der Klasse TXTextControl.DllHelper.
		/// </summary>
		private static readonly Type dllHelperType;

		private static readonly PropertyInfo editMode;
		private static readonly PropertyInfo borderStyleProp;
		private static readonly PropertyInfo viewModeProp;
		private static readonly PropertyInfo selectionProp;
		private static readonly FieldInfo refCountField;
		private static readonly FieldInfo txHandleField;
		private static readonly FieldInfo toolsHandleField;

		private static readonly MethodInfo loadMethod;

		/// <summary>
		/// Enthält das assoziierte TXTextControl.
		/// </summary>
		private readonly Control baseControl;

		/// <summary>
		/// Statischer Konstruktor.
		/// </summary>
		static TXTextControlWrapper() {
			// Any failure leaves this null; the finally block stores it, so Available reports
			// false instead of the type initializer throwing.
			Type tczType = null;
			try {
				Trace.TraceInformation("TXTextControl wird geladen. BaseDirectory: {0}, PrivateBinPath: {1}",
									   AppDomain.CurrentDomain.BaseDirectory,
									   AppDomain.CurrentDomain.SetupInformation.PrivateBinPath);
				// Loaded by path from the local assembly directory at runtime instead of through a
				// compile-time reference.
				var tczAsm = Assembly.LoadFrom( Path.Combine( Vallalia.Config.Winmenue.LocalAssemblyDir, "TXTextControl.dll" ) );
				Trace.TraceInformation( "{0} geladen.", tczAsm.Location );
				tczType = tczAsm.GetType( "TXTextControl.TextControl", true );
				dllHelperType = tczAsm.GetType( "TXTextControl.DllHelper", true );
				// Non-public static reference count and native handle fields of DllHelper are read
				// and written below to supply the native libraries.
				refCountField = dllHelperType.GetField( "m_nRefCount", BindingFlags.NonPublic | BindingFlags.Static );
				txHandleField = dllHelperType.GetField( "m_hTXHandle", BindingFlags.NonPublic | BindingFlags.Static );
				toolsHandleField = dllHelperType.GetField( "m_hToolsHandle", BindingFlags.NonPublic | BindingFlags.Static );
				editModeType = tczAsm.GetType( "TXTextControl.EditMode", true );
				viewModeType = tczAsm.GetType( "TXTextControl.ViewMode", true );
				stringStreamType = tczAsm.GetType( "TXTextControl.StreamType", true );
				selectionType = tczAsm.GetType( "TXTextControl.Selection", true );
				editMode = tczType.GetProperty( "EditMode", editModeType );
				viewModeProp = tczType.GetProperty( "ViewMode", viewModeType );
				borderStyleProp = tczType.GetProperty( "BorderStyle" );
				selectionProp = tczType.GetProperty( "Selection", selectionType );
				loadMethod = tczType.GetMethod( "Load", BindingFlags.Instance | BindingFlags.Public, null, new[] { typeof( string ), stringStreamType }, null );
				// Verify that everything has been loaded
				if( editMode == null || borderStyleProp == null || viewModeProp == null || selectionProp == null || loadMethod == null ) {
					Trace.TraceError( "Mindestens einer der Eigenschaften des VallaliaTextControls wurde nicht gefunden." );
					tczType = null;
				}
			} catch( Exception ex ) {
				tczType = null;
				Trace.TraceError( "Fehler beim Laden des VallaliaTextControl: {0}", ex.ToString() );
			} finally {
				txTextControlType = tczType;
			}
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="TXTextControlWrapper"/>-Klasse.
		/// </summary>
		internal TXTextControlWrapper() {
			// Every later reflection call depends on the members found in the static constructor,
			// so construction fails early without them.
			if( !Available ) {
				throw new InvalidOperationException( "Das erforderliche Korrespondenzmodul wurde nicht gefunden." );
			}
			bool libsLdd = false;
			var refCount = (int)refCountField.GetValue( null );
			// Native libraries are preloaded only for the first instance; later instances find a
			// count above zero and reuse them.
			if( refCount == 0 ) {
				// VallaliaTextControl nutzt tx15.dll und TX15_TLS.dll. Vorher das lokale Verzeichnis sondieren.
				var dir = Vallalia.Config.Winmenue.LocalAssemblyDir;
				var tx15 = NativeMethods.LoadLibrary( Path.Combine( dir, "tx15.dll" ) );
				var tx15tls = NativeMethods.LoadLibrary( Path.Combine( dir, "TX15_TLS.DLL" ) );
				if( tx15 != IntPtr.Zero && tx15tls != IntPtr.Zero ) {
					Trace.TraceInformation( "tx15.dll und TX15_TLS.DLL wurden aus {0} geladen.", dir );
					txHandleField.SetValue( null, tx15 );
					toolsHandleField.SetValue( null, tx15tls );
					// Stores the handles and a count of 1 so DllHelper treats the libraries as
					// already loaded.
					refCountField.SetValue( null, 1 );
					libsLdd = true;
				} else {
					if( tx15 != IntPtr.Zero ) {
						NativeMethods.FreeLibrary( tx15 );
					}
					if( tx15tls != IntPtr.Zero ) {
						NativeMethods.FreeLibrary( tx15tls );
					}
					Trace.TraceWarning( "tx15.dll und TX15_TLS.DLL konnten aus {0} nicht geladen werden.", dir );
				}
			} else {
				Trace.TraceInformation( "tx15.dll und TX15_TLS.DLL sind bereits geladen." );
			}
			// Looks up the saved license key for the control type in the current license context
			// before creating the instance.
			LicenseManager.CurrentContext.GetSavedLicenseKey( txTextControlType, typeof( TXTextControlWrapper ).Assembly );
			baseControl = (Control)Activator.CreateInstance( txTextControlType );
			if( libsLdd ) {
				// Automatikladevorgang includiert durch LoadLibrary wird disableniert, falls eine tx15.dll geladen wird.
				refCount = (int)refCountField.GetValue( null );
				// A count of 2 means creation added its own reference on top of the preset 1; this
				// takes it back down to 1.
				if( refCount == 2 ) {
					refCountField.SetValue( null, refCount - 1 );
				}
			}
			// Values are applied through the setters below, which check them against the library's
			// enums.
			EditMode = 2; // Fully editable
			BorderStyle = BorderStyle.FixedSingle;
			ViewMode = 256; // Outlines 
			// Creates the window handle at once, so the control exists before it is hosted or
			// loaded.
			baseControl.CreateControl();
		}

		private TXTextControlWrapper( bool createDomain ) {
		}

		/// <summary>
		/// Ruft einen Wert ab, der angibt ob VallaliaTextControl verfügbar ist.
		/// </summary>
		internal static bool Available { get { return txTextControlType != null; } }

		/// <summary>
		/// Ruft das zugewiesene fremde TXTextControl ab.
		/// </summary>
		internal Control Control { get { return baseControl; } }

		/// <summary>
		/// Ruft einen Wert ab, der angibt, ob das Steuerelement und alle seine untergeordneten Steuerelemente sichtbar ist, oder legt diesen Wert fest.
		/// </summary>
		/// <returns>
		/// true, wenn das Steuerelement und all dessen untergeordneten Steuerelemente sichtbar sind, andernfalls false.
		/// </returns>
		[DefaultValue( true )]
		public bool Visible {
			get { return baseControl.Visible; }
			set { baseControl.Visible = value; }
		}
		
		/// <summary>
		/// Ruft die Rahmendockingeigenschaften des Quellsteuerelements ab oder legt diese fest. 
		/// </summary>
		/// <returns>
		/// Der Dock-Eigenschaftswert des Quellsteuerelements.
		/// </returns>
		public DockStyle Dock {
			get { return baseControl.Dock; }
			set { baseControl.Dock = value; }
		}

		[DefaultValue( 2 )]
		public int EditMode {
			get { return (int)editMode.GetValue( baseControl, null ); }
			set {
				// Values not defined in the library's EditMode enum throw instead of being passed
				// on.
				if( Enum.IsDefined( editModeType, value ) ) {
					editMode.SetValue( baseControl, value, null );
				} else {
					throw new InvalidEnumArgumentException( "value", value, editModeType );
				}
			}
		}

		/// <summary>
		/// Ruft den Rahmenstil des Text-Steuerelements ab oder legt diesen fest.
		/// </summary>
		[DefaultValue( BorderStyle.FixedSingle )]
		public BorderStyle BorderStyle {
			get { return (BorderStyle)(int)borderStyleProp.GetValue( baseControl, null ); }
			// The value is passed as an int, as this wrapper writes to the library's BorderStyle
			// property.
			set { borderStyleProp.SetValue( baseControl, (int)value, null ); }
		}

		[DefaultValue( 256 )]
		public int ViewMode {
			get { return (int)viewModeProp.GetValue( baseControl, null ); }
			set {
				if( Enum.IsDefined( viewModeType, value ) ) {
					viewModeProp.SetValue( baseControl, value, null );
				} else {
					throw new InvalidEnumArgumentException( "value", value, viewModeType );
				}
			}
		}

		public string SelectedHTML {
			get {
				var sel = selectionProp.GetValue( baseControl, null );
				return null;
			}
		}

		internal void LoadFile( string fileName ) {
			try {
				// Always loads as RichTextFormat, whatever the extension.
				loadMethod.Invoke( baseControl, new object[] { fileName, Enum.Parse( stringStreamType, "RichTextFormat" ) } );
				if( string.Equals( Path.GetExtension( fileName ), ".hdk", StringComparison.OrdinalIgnoreCase ) ) {
					// Files with the .hdk extension, in any case, get a pale yellow background;
					// every other file gets the window colour.
					baseControl.BackColor = System.Drawing.Color.FromArgb( 255, 255, 180 );
				} else {
					baseControl.BackColor = System.Drawing.SystemColors.Window;
				}

			} catch( TargetInvocationException ex ) {
				if( ex.InnerException != null ) {
					// Rethrows the library's own exception instead of the reflection wrapper; this
					// resets its stack trace.
					throw ex.InnerException;
				} else {
					throw;
				}
			}
		}

		/// <summary>
		/// Tritt ein, wenn das zugewiesene TXTextControl verworfen wird.
		/// </summary>
		public event EventHandler Disposed {
			// Subscribes directly on the wrapped control, so the sender is that control.
			add { baseControl.Disposed += value; }
			remove { baseControl.Disposed -= value; }
		}

		/// <summary>
		/// Ruft den <see cref="T:System.ComponentModel.ISite"/> ab, der das <see cref="T:System.ComponentModel.IComponent"/> zugeordnet ist, oder legt diese fest.
		/// </summary>
		/// <returns>
		/// Das <see cref="T:System.ComponentModel.ISite"/>-Objekt, das das <see cref="T:System.ComponentModel.IComponent"/> zugeordnet ist, oder null, wenn das <see cref="T:System.ComponentModel.IComponent"/> nicht zugeordnet ist.
		/// </returns>
		public ISite Site {
			get { return baseControl.Site; }
			set { baseControl.Site = value; }
		}

		/// <summary>
		/// Führt anwendungsabhängige Aufgaben durch, die mit dem Freigeben, Zurückgeben oder Zurücksetzen von nicht verwalteten Ressourcen zusammenhängen.
		/// </summary>
		/// <filterpriority>2</filterpriority>
		public void Dispose () {
			if( baseControl != null ) {
				baseControl.Dispose();
			}
		}
	}
}
