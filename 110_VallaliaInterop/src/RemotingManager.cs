/*
 * The remote object that clients call. CreateInstance and KeepAlive reset the host's inactivity
 * timer, and Close ends its message loop.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Vallalia.Interop
{
	internal sealed class RemotingManager : X86HostManager
	{
		private readonly RemotingAppContext appContext;
		
		public RemotingManager(RemotingAppContext remotingAppContext)
		{
			appContext = remotingAppContext;
		}

		public override void Close()
		{
			appContext.ExitThread();
		}

		public override object CreateInstance(Type type, params object[] args)
		{
			Program.KeepAlive();
			try
			{
				return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args, (CultureInfo)null);
			}
			catch (TargetInvocationException ex)
			{
				// The caller gets the constructor's own exception instead of the reflection
				// wrapper.
				if (ex.InnerException != null)
					throw ex.InnerException;

				throw ex;
			}
		}

		public override void KeepAlive()
		{
			Program.KeepAlive();
		}

		public override object InitializeLifetimeService()
		{
			// A null lease keeps this marshaled object alive; the inactivity timer governs the
			// process lifetime instead.
			return null;
		}
	}
}
