using System;

namespace Vallalia.Interop
{
    /// <summary>
    /// Creates objects either in this process or in an interop host of the other bitness.
    /// </summary>
    public interface IActivator : IDisposable
    {
        /// <summary>True when the objects are created in an interop host.</summary>
        bool RemotingActive { get; }

        T CreateInstance<T>(params object[] args);
    }
}
