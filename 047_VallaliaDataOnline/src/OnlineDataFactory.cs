/*
 * Keeps one online service client per concrete runtime type and hands them out to repositories and
 * the session. The constructor fills the table from a creator built on the environment, and later
 * registrations of the same type replace earlier ones. Each call to CreateUnitOfWork returns a new
 * OnlineUnitOfWork. On dispose, the shared session is destroyed first, then each client is logged
 * out and disposed, and finally the table is emptied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vallalia.Applications;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Linq;
using Vallalia.Web;
using Trace = System.Diagnostics.Trace;

namespace Vallalia.Data.Online
{
  public sealed class OnlineDataFactory : DataFactoryBase
  {
    private readonly Dictionary<Type, IOnlineService> _webServices = new Dictionary<Type, IOnlineService>();

    public OnlineDataFactory(IApplicationModel model, AspEnvironment env) : base(model)
    {
      // Environment must be set before RegisterWebservices runs, because the service creator is
      // built from it.
      Environment = env;
      RegisterWebservices();
    }

    public override DataAccessType AccessType
    {
      get
      {
        return DataAccessType.Online;
      }
    }

    public AspEnvironment Environment { get; set; }

    public override IUnitOfWork CreateUnitOfWork()
    {
      return new OnlineUnitOfWork();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing == false)
      {
        return;
      }

      // The session is destroyed while the clients are still registered. Its cleanup resolves a
      // session client through DataFactoryRegistrar.Current, which can only succeed if the table
      // is not yet cleared.
      OnlineSession.Destroy();
      // Every client is logged out and disposed here; each attempt waits at
      // most 15 seconds (15 * 1000 ms), and errors are traced, not thrown.
      _webServices.Values.ForEach(x => Task.Factory.StartNew(() =>
                                                                      {
                                                                        try
                                                                        {
                                                                          x.Logout();
                                                                          (x as IDisposable)?.Dispose();
                                                                        }
                                                                        catch (Exception exc)
                                                                        {
                                                                          Trace.TraceError(exc.Formatted());
                                                                        }
                                                                      }).Wait(15 * 1000));
      // Clearing drops every client after each has been logged out above.
      _webServices.Clear();
    }

    private void RegisterWebservices()
    {
      var creator = new OnlineWebServiceCreator(Environment);
      var webservices = creator.GetWebservices();
      foreach (var webservice in webservices)
      {
        RegisterWebservice(webservice);
      }
    }

    public void RegisterWebservice(IOnlineService webservice)
    {
      if (webservice == null)
      {
        throw new ArgumentNullException(nameof(webservice));
      }

      // The key is the client's runtime type, not an interface it implements. Registering a second
      // instance of the same class disposes the first one and replaces it.
      Type type = webservice.GetType();
      if (_webServices.ContainsKey(type))
      {
        (_webServices[type] as IDisposable)?.Dispose();
        _webServices.Remove(type);
      }

      _webServices.Add(type, webservice);
    }

    public T ResolveWebservice<T>() where T : class, IOnlineService
    {
      // Lookup is by exact type, so asking for a base class or an interface returns null.
      if (_webServices.ContainsKey(typeof(T)))
      {
        return _webServices[typeof(T)] as T;
      }

      return null;
    }
  }
}
