// Namespaces that files of the portal connection import and that hold no type of this code base
// (their types belonged to the portal's upload library). Declared here, empty, so that those
// using directives resolve.
namespace Vallalia.Portal.Connection.Uploader { }
namespace Vallalia.Portal.Connection.Portal { }
