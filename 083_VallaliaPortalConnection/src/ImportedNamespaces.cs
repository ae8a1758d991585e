// Namespaces that files of the portal connection import and that hold no type of this code base
// (their types belonged to the portal's upload library and its web-service proxy). Declared here, empty,
// so that those using directives resolve.
namespace Vallalia.Portal.Connection.Uploader { }
namespace Vallalia.Portal.Connection.Portal { }
namespace Vallalia.Portal.Proxy.Api { }
namespace Vallalia.Portal.Proxy.Ws.Client { }
namespace Vallalia.Portal.Proxy.Ws.Response { }
namespace Vallalia.Portal.Common { }
