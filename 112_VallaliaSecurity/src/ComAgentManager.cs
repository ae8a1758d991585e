using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Windows.Forms.IO;
using Vallalia.Diagnostics;
using Vallalia.Security.Diagnostics;
using System.IO;

namespace Vallalia.Security
{
	/// <summary>
	/// Diese Klasse stellt Methoden für die Authentifizierung
	/// von Programmen und Mandantenpasswörtern bereit.
	/// </summary>
	/// 
	/// <remarks>
	/// <para><b>Wichtig:</b> Bevor die Einzelpasswortabfrage verwendet werden
	/// kann, muss sie mittels <see cref="RegisterAuthCallback"/> für Vallalia.Security
	/// angemeldet werden. Dafür benötigt man eine gültige Lizenz für die
	/// vallaliaSBAgent.lic.</para>
	/// 
	/// <para>Individuelle Anwendungen benötigen zur Anmeldung einen speziellen Schlüssel,
	/// den nur der Server kennt. Solche Anwendungen sollten allerdings die
	/// anderen Klassen dieser Assembly verwenden.</para>
	/// </remarks>
	[ComVisible( true ), Guid( "BA7D12BF-8433-4b84-AFEE-6210AEEB05DB" )]
	[ClassInterface( ClassInterfaceType.None )]
	[ProgId( "SydeZa.ComAgentManager" )]
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Obsolete( "Diese Klasse ist nur für den COM-Zugriff da.", true )]
	public class ComAgentManager : StandardOleMarshalObject, IComAgentManager
	{
		/// <summary>
		/// Erzeugt eine neue Instanz von ComAgentManager
		/// </summary>
		[Obsolete( "Nur für COM-Zugriff.", true )]
		public ComAgentManager()
		{
			// Visual styles only affect windows created afterwards, so they are switched on here,
			// before the agent can show any password dialog.
			EnableVisualStyles();
			// The hosting COM process probes its own directory, so this handler is what lets
			// assemblies beside this one, or in the local assembly directory, be found at all.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler( OnAssemblyResolve );
		}

		/// <summary>
		/// Resolution order: an already loaded assembly with the same full name, then the System
		/// redirect, then a .dll and an .exe beside this assembly, then a .dll in the local
		/// assembly directory. Returning null lets the load fail as usual.
		/// </summary>
		private Assembly OnAssemblyResolve( object sender, ResolveEventArgs args )
		{
			Debug.Print( "Resolving Assembly {0}", args.Name );
			Assembly[] assList = AppDomain.CurrentDomain.GetAssemblies();
			// Zunächst nachschauen, ob eine vergleichbare Assembly bereits geladen ist.
			foreach( Assembly ass in assList )
			{
				// Handing back the loaded copy keeps a second instance of the same assembly from
				// being loaded into the domain.
				if( string.Equals( ass.FullName, args.Name, StringComparison.OrdinalIgnoreCase ) )
					return ass;
			}
			AssemblyName name = new AssemblyName( args.Name );
			// When a runtime below 4 is asked for System version 3 or higher, the already loaded
			// System assembly (the one that holds Debug) is returned instead.
			if( string.Equals( name.Name, "system", StringComparison.OrdinalIgnoreCase )
				&& name.Version != null && name.Version.Major > 2 && Environment.Version.Major < 4 )
			{
				return typeof( Debug ).Assembly;
			}

			Assembly vallalia = Assembly.GetExecutingAssembly();
			string dir = Path.GetDirectoryName( vallalia.Location );
			string newPath = Path.Combine( dir, name.Name + ".dll" );

			if( File.Exists( newPath ) )
			{
				Trace.TraceInformation( "Loading {0} from {1}", args.Name, newPath );
				return Assembly.LoadFrom( newPath );
			}

			newPath = Path.Combine( dir, name.Name + ".exe" );
			if( File.Exists( newPath ) )
			{
				Trace.TraceInformation( "Loading {0} from {1}", args.Name, newPath );
				return Assembly.LoadFrom( newPath );
			}

			newPath = Path.Combine( global::Vallalia.Config.Winmenue.LocalAssemblyDir, name.Name + ".dll" );
			if( File.Exists( newPath ) )
			{
				Trace.TraceInformation( "Loading {0} from {1}", args.Name, newPath );
				return Assembly.LoadFrom( newPath );
			}

			Trace.TraceWarning( "Can't resolve Assembly {0}", args.Name );
			return null;
		}

		#region IComAgentManager Members

		/// <summary>
		/// Each call adds the client to the shared agent for that drive, so one agent may serve
		/// several COM clients. A null client is rejected before any agent is created.
		/// </summary>
		IUserAgentCom IComAgentManager.GetAgent( string Laufwerk, IUserAgentComClient client )
		{
			if( client == null )
				throw new ArgumentNullException( "client" );

			UserAgent agent = UserAgent.GetAgent( Laufwerk );
			agent.AddComClient( client );
			return agent;
		}

		void IComAgentManager.Dispose()
		{
			// Delegates compare by target and method, so a new delegate instance still removes the
			// handler added in the constructor.
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler( OnAssemblyResolve );
		}

		void IComAgentManager.RegisterAuthCallback()
		{
			// A positive ASP client number selects the ASP authenticator. Otherwise the per-user
			// agent callback is registered.
			if( global::Vallalia.Interop.VallaliaMenueWrapper.ASPMandantNummer > 0 )
				AspMandantAuthenticator.Register();
			else
				UserAgent.RegisterAuthCallback();
			Tracer.TraceInformation( "AuthCallback registered from COM clients. Mode: {0}",
				AuthContext.Mode );
		}

		#endregion

		/// <summary>
		/// Any exception is swallowed, so constructing the manager never fails because of visual
		/// style setup.
		/// </summary>
		private static void EnableVisualStyles()
		{
			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault( false );
			}
			catch
			{
				// Wahrscheinlich Remotingkontext, wo das nicht geht.
			}
		}
	}
}
