/*
 * Looks up a client number on one drive through a MandantManager that is created on first use. A
 * remote instance also holds a UserAgent for that drive, and Dispose releases both.
 * ShouldUseRemoting decides from the loaded assemblies whether remoting applies.
 */
using System;
using DrariRia;
using Vallalia.Diagnostics;
using System.Reflection;

namespace Vallalia.Security
{
	internal sealed class MandFinder : MarshalByRefObject, IDisposable
	{
		private UserAgent agent;
		private string laufwerk;
		private MandantManager manager;

		public MandFinder( string laufwerk, bool isRemoteInstance )
		{
			this.laufwerk = laufwerk;
			// Only a remote instance gets and owns a UserAgent, which Dispose later disposes.
			if( isRemoteInstance )
				agent = UserAgent.GetAgent( laufwerk );
		}

		public long FindMandant( int nummer )
		{
			// After Dispose sets manager to null, the next lookup builds a new one.
			if( manager == null )
				manager = new MandantManager( laufwerk );
			return manager.FindMandant( nummer );
		}

		public override object InitializeLifetimeService()
		{
			// Infinite LifeTime
			return null;
		}

		public void Dispose()
		{
			if( manager != null )
			{
				manager.Dispose();
				manager = null;
			}
			if( agent != null )
			{
				agent.Dispose();
				agent = null;
			}
		}

		internal static bool ShouldUseRemoting()
		{
			// If any loaded assembly's name starts with "vallalia.dalc", data access runs locally
			// and remoting is not used.
			foreach( Assembly ass in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( ass.FullName.StartsWith( "vallalia.dalc", StringComparison.OrdinalIgnoreCase ) )
				{
					// LocalMode
					return false;
				}
			}
			return true;
		}
	}
}
