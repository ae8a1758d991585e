/*
 * Decides from an assembly's strong-name host evidence whether code from that assembly may set an
 * identity or read database credentials. Nine static strong names form an allow-list:
 * MaySetIdentity checks eight of them, and MayReadDbCredentials checks only the DALC name. Both
 * methods refuse a null assembly and one without strong-name evidence, and they grant access only
 * on an exact match.
 */
using System.Reflection;
using System.Security.Permissions;
using System.Security.Policy;

namespace Vallalia.Security
{
	/// <summary>
	/// Hilfsklasse, um die Identität einer Anwendung anhand der Assembly zu prüfen.
	/// </summary>
	internal static class AssemblyAuthorizer
	{
		/// <summary>
		/// Each entry pairs a public key blob, a simple name and a version. StrongName.Equals
		/// compares all three, so a match needs the same key, the same name string and exactly this
		/// version.
		/// </summary>
		private static readonly StrongName dalcName = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"Vallalia.DALC",
			new System.Version( 1, 0, 0, 0 )
		);
		private static readonly StrongName clientName = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"Vallalia.AuthClient",
			new System.Version( 1, 0, 0, 0 )
		);
		private static readonly StrongName serverName = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"Vallalia.AuthServer",
			new System.Version( 1, 0, 0, 0 )
		);
		private static readonly StrongName agentName = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"VallaliaSecAgent",
			new System.Version( 1, 0, 0, 0 )
		);
		private static readonly StrongName webSvcName = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"Vallalia.WEBServicesCore",
			new System.Version( 1, 0, 0, 0 )
		);
		private static readonly StrongName oposExportScheduler = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"vallalia.oposexport.service.scheduler",
			new System.Version( 1, 0, 0, 0 )
		);
		private static readonly StrongName importToolName = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"Vallalia.Fibu.ImportTool",
			new System.Version( 1, 0, 0, 1 )
		);
		private static readonly StrongName importToolStarter = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"Vallalia.Importtool.Starter",
			new System.Version( 1, 0, 0, 1 )
		);
		private static readonly StrongName bankOservice = new StrongName(
			new StrongNamePublicKeyBlob(
				new byte[] { 0 }
			),
			"vallalia.bankonline.service",
			new System.Version( 1, 0, 0, 0 )
		);

		internal static bool MaySetIdentity( Assembly assembly )
		{
			if ( assembly == null )
				return false;
			// Returns null when the assembly carries no strong-name host evidence, for example an
			// unsigned assembly.
			StrongName p = assembly.Evidence.GetHostEvidence<StrongName>();
			if ( p == null )
				return false;
			// Entries are checked one by one and the first equal one grants access. The DALC name
			// is not among them, so that assembly cannot set an identity.
			if ( p.Equals( clientName ) )
				return true;
			if ( p.Equals( agentName ) )
				return true;
			if ( p.Equals( serverName ) )
				return true;
			if ( p.Equals( webSvcName ) )
				return true;
			if ( p.Equals( oposExportScheduler ) )
				return true;
			if ( p.Equals( importToolName ) )
				return true;
			if ( p.Equals( importToolStarter ) )
				return true;
			if ( p.Equals( bankOservice ) )
				return true;
			return false;
		}

		internal static bool MayReadDbCredentials( Assembly assembly )
		{
			if ( assembly == null )
				return false;
			StrongName p = assembly.Evidence.GetHostEvidence<StrongName>();
			if ( p == null )
				return false;
			// Only the DALC strong name passes here; every other assembly is refused, even one
			// that MaySetIdentity accepts.
			return p.Equals( dalcName );
		}
	}
}
