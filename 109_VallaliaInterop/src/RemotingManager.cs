/*
 * Remote entry point published by RemotingAppContext, through which callers create objects inside
 * this process, keep it alive or close it. CreateInstance and KeepAlive both reset the inactivity
 * timer through Program.KeepAlive.
 */
using System;
using System.Reflection;

namespace Vallalia.Interop
{
    internal sealed class RemotingManager : X64HostManager
    {
        readonly RemotingAppContext appContext;

        public RemotingManager(RemotingAppContext remotingAppContext)
        {
            appContext = remotingAppContext;
        }

        public override void Close()
        {
            // Ends Application.Run in Main, which then disposes the DbConnectionManager and
            // releases the pool.
            appContext.ExitThread();
        }

        public override object CreateInstance(Type type, params object[] args)
        {
            Program.KeepAlive();

            try
            {
                // Public and non-public instance constructors are matched against args; a
                // TargetInvocationException is unwrapped so the caller sees the constructor's own
                // exception.
                return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
            }
            catch (TargetInvocationException ex)
            {
                if (ex.InnerException != null)
                    throw ex.InnerException;
                throw ex;
            }
        }

        public override void KeepAlive()
        {
            Program.KeepAlive();
        }

        #region infinite lease
        /// <summary>
        /// Sorgt dafuer, dass dieses Objekt potentiell ewig lebt.
        /// </summary>
        /// <returns>null</returns>
        public override object InitializeLifetimeService()
        {
            // A null lease keeps remoting from expiring this object, so its lifetime is tied to
            // the process.
            return null;
        }
        #endregion
    }
}
