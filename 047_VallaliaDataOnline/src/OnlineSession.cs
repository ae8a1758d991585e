/*
 * Holds one process-wide session, identified by a fresh Guid, in a static field. It registers the
 * session with the master-data client on a background task. After a successful registration, a
 * timer sends a keep-alive every 45 seconds. Disposing stops the timer, asks the server to destroy
 * the session and clears the static field. The lock on _sync orders the timer start against
 * Dispose, so no timer is created after disposal. Errors are traced rather than thrown.
 */
using System;
using Vallalia.Common.OsTools.Diagnostics;
using Trace = System.Diagnostics.Trace;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.Data.Online.WebStamm;

namespace Vallalia.Data.Online
{
  public sealed class OnlineSession : IDisposable
  {
    private static OnlineSession __instance;
    private        Timer         _timer;
    private        bool          _isKeepingAlive;
    private        bool          _disposed;
    private readonly object      _sync = new object();

    private OnlineSession()
    {
      SessionId = Guid.NewGuid();
      RegisterSession();
    }

    public Guid SessionId { get; }

    public static OnlineSession GetInstance()
    {
      return __instance;
    }

    /// <summary>
    /// A session is created only when none exists; GetInstance, by contrast, just reads the field
    /// and may return null.
    /// </summary>
    public static OnlineSession CreateInstance => __instance ?? (__instance = new OnlineSession());

    public static OnlineSession Register()
    {
      return CreateInstance;
    }

    public static void Destroy()
    {
      if (__instance == null)
      {
        return;
      }

      __instance.Dispose();
      __instance = null;
    }

    private void RegisterSession()
    {
      // The instance is stored before the background registration starts, so GetInstance sees it
      // at once.
      __instance = this;
      Task.Factory.StartNew(RegisterInternal);
    }

    private void KeepAlive()
    {
      // This skips a tick while the previous keep-alive is still running, since timer callbacks
      // can overlap when a call takes longer than the period.
      if (_isKeepingAlive)
      {
        return;
      }

      try
      {
        _isKeepingAlive = true;
        var service = (DataFactoryRegistrar.Current as OnlineDataFactory)?.ResolveWebservice<StammdatenServiceClient>();
        service?.KeepAlive(SessionId);
      }
      catch (Exception exc)
      {
        Trace.TraceError($"OnlineSession.KeepAlive: {exc.Formatted()}");
      }
      finally
      {
        _isKeepingAlive = false;
      }
    }

    private void Destroying()
    {
      try
      {
        var service = (DataFactoryRegistrar.Current as OnlineDataFactory)?.ResolveWebservice<StammdatenServiceClient>();
        service?.DestroySession(SessionId);
        // The static field is cleared only if it still points at this session, so disposing an
        // older session leaves a newer one in place.
        if (this == __instance)
        {
          __instance = null;
        }
      }
      catch (Exception exc)
      {
        Trace.TraceError($"OnlineSession.Destroying: {exc.Formatted()}");
      }
    }

    public void Dispose()
    {
      try
      {
        // Setting _disposed under the same lock that RegisterInternal uses means a registration
        // finishing later sees it and starts no timer.
        lock (_sync)
        {
          _disposed = true;
          _timer?.Dispose();
          _timer = null;
        }
        Destroying();
      }
      catch (Exception)
      {
      }
    }

    private void RegisterInternal()
    {
      try
      {
        var service = (DataFactoryRegistrar.Current as OnlineDataFactory)?.ResolveWebservice<StammdatenServiceClient>();
        // A missing client gives null, and null != false is true, so that case counts as success
        // and the timer still starts; only an explicit false is treated as failure.
        var success = service?.RegisterSession(SessionId) != false;
        if (success == false)
        {
          Trace.TraceError("OnlineSession.RegisterSession: Die Sitzung konnte nicht registriert werden.");
        }
        else
        {
          lock (_sync)
          {
            if (!_disposed)
            {
              // The first keep-alive fires 45 seconds after registration, then every 45 seconds.
              _timer = new Timer(KeepAliveInternal, null, TimeSpan.FromSeconds(45), TimeSpan.FromSeconds(45));
            }
          }
        }
      }
      catch (Exception exc)
      {
        Trace.TraceError($"OnlineSession.RegisterSession: {exc.Formatted()}");
      }
    }

    /// <summary>
    /// This adapts KeepAlive to the TimerCallback signature; the state argument is unused.
    /// </summary>
    private void KeepAliveInternal(object state)
    {
      KeepAlive();
    }
  }
}
