// The data layer's namespaces that files import and no file of this source declares (the product's Vallalia.DALC and
// Vallalia.Connector assemblies); declared empty so that their using lines resolve.
namespace Vallalia.DALC { }
namespace Vallalia.DALC.Base { }
namespace Vallalia.Connector { }
