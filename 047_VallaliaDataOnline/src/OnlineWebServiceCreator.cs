using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using Vallalia.Data.Online.Services;
using Vallalia.Data.Online.WebDocument;
using Vallalia.Data.Online.WebFaktura;
using Vallalia.Data.Online.WebFibu;
using Vallalia.Data.Online.WebOpos;
using Vallalia.Data.Online.WebStamm;
using Vallalia.Web;

namespace Vallalia.Data.Online
{
  /// <summary>
  /// Builds the clients of the online services at the addresses the environment names
  /// (<see cref="AspEnvironment.GetServiceUri"/>: host and port from hmdasphost and hmdasphostport).
  /// </summary>
  public sealed class OnlineWebServiceCreator
  {
    private readonly AspEnvironment _environment;

    public OnlineWebServiceCreator(AspEnvironment environment)
    {
      _environment = environment ?? throw new ArgumentNullException(nameof(environment));
    }

    public IEnumerable<IOnlineService> GetWebservices()
    {
      // The factory logs out and disposes every client on disposal.
      var stamm = new StammdatenServiceClient(CreateBinding("WebStamm"), Address("WebStamm"));
      Configure(stamm.ClientCredentials, stamm.Endpoint);
      yield return stamm;
      var fibu = new FibuServiceClient(CreateBinding("WebFibu"), Address("WebFibu"));
      Configure(fibu.ClientCredentials, fibu.Endpoint);
      yield return fibu;
      var opos = new OposServiceClient(CreateBinding("WebOpos"), Address("WebOpos"));
      Configure(opos.ClientCredentials, opos.Endpoint);
      yield return opos;
      var faktura = new FakturaServiceClient(CreateBinding("WebFaktura"), Address("WebFaktura"));
      Configure(faktura.ClientCredentials, faktura.Endpoint);
      yield return faktura;
      yield return GetDocumentService(_environment);
    }

    /// <summary>
    /// A document client of its own, as <see cref="DocumentClient"/> opens one outside the data factory.
    /// </summary>
    public static DocumentServiceClient GetDocumentService(AspEnvironment environment)
    {
      var creator  = new OnlineWebServiceCreator(environment);
      var document = new DocumentServiceClient(creator.CreateBinding("WebDocument"), creator.Address("WebDocument"));
      creator.Configure(document.ClientCredentials, document.Endpoint);
      return document;
    }

    /// <summary>
    /// A Fibu client of its own, as FibuClientService.Create (068) opens one for the bookkeeping start.
    /// </summary>
    public static FibuServiceClient GetFibuService(AspEnvironment environment)
    {
      var creator = new OnlineWebServiceCreator(environment);
      var fibu    = new FibuServiceClient(creator.CreateBinding("WebFibu"), creator.Address("WebFibu"));
      creator.Configure(fibu.ClientCredentials, fibu.Endpoint);
      return fibu;
    }

    /// <summary>
    /// An OPOS client of its own, as OposClientService.Create (068) opens one for the bookkeeping start.
    /// </summary>
    public static OposServiceClient GetOposService(AspEnvironment environment)
    {
      var creator = new OnlineWebServiceCreator(environment);
      var opos    = new OposServiceClient(creator.CreateBinding("WebOpos"), creator.Address("WebOpos"));
      creator.Configure(opos.ClientCredentials, opos.Endpoint);
      return opos;
    }

    private EndpointAddress Address(string relativeUri)
    {
      return new EndpointAddress(_environment.GetServiceUri(relativeUri));
    }

    private Binding CreateBinding(string relativeUri)
    {
      var https   = new Uri(_environment.GetServiceUri(relativeUri)).Scheme == Uri.UriSchemeHttps;
      var binding = new BasicHttpBinding(https ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.TransportCredentialOnly)
      {
        MaxReceivedMessageSize = 200 * 1024 * 1024,
        SendTimeout            = TimeSpan.FromMinutes(15)
      };
      binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
      binding.ReaderQuotas.MaxArrayLength             = (int) binding.MaxReceivedMessageSize;
      if (https)
      {
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(_environment.VerifyServiceCertificate);
      }
      return binding;
    }

    private void Configure(System.ServiceModel.Description.ClientCredentials credentials, System.ServiceModel.Description.ServiceEndpoint endpoint)
    {
      credentials.UserName.UserName = _environment.Berater + @"\" + _environment.User;
      credentials.UserName.Password = _environment.Password;
      // Each request carries the session id of OnlineSession in the HMDSESSIONID header.
      endpoint.EndpointBehaviors.Add(new CustomHeaderEndpointBehavior());
      endpoint.EndpointBehaviors.Add(new WithoutCallersContext());
    }

    /// <summary>
    /// Sends each request without the calling thread's synchronization context and gives it back with the reply.
    /// Mono's HttpWebRequest resumes some of its awaits on that context: a call made on a window's thread then
    /// waits for that thread, which waits for the call. A reply that does not come back on that thread (an
    /// asynchronous call, a failed one) gives it back with the thread's next message.
    /// </summary>
    private sealed class WithoutCallersContext : IEndpointBehavior, IClientMessageInspector
    {
      public object BeforeSendRequest(ref Message request, IClientChannel channel)
      {
        var context = SynchronizationContext.Current;
        if (context == null || context.GetType() == typeof(SynchronizationContext))
          return null;
        var thread = Thread.CurrentThread;
        SynchronizationContext.SetSynchronizationContext(null);
        context.Post(state => GiveBack(context, thread), null);
        return new Action(() => GiveBack(context, thread));
      }

      public void AfterReceiveReply(ref Message reply, object correlationState) => (correlationState as Action)?.Invoke();

      private static void GiveBack(SynchronizationContext context, Thread thread)
      {
        if (Thread.CurrentThread == thread && SynchronizationContext.Current == null)
          SynchronizationContext.SetSynchronizationContext(context);
      }

      public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) => clientRuntime.MessageInspectors.Add(this);

      public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

      public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

      public void Validate(ServiceEndpoint endpoint) { }
    }
  }
}
