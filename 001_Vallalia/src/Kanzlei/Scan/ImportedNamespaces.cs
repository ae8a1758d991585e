// A namespace that the scan client's start imports and that holds no type of this code base (its
// types lay in the direct-services client library). Declared here, empty, so that the using
// directive resolves.
namespace Vallalia.DirectServices.Client { }
