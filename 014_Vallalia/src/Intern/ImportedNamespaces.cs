// Namespaces that WebFeature.cs imports and no file of the first commit declares (the licence administration's
// model and query classes are not part of it); declared empty so the using lines resolve.
namespace Vallalia.Intern.Model { }
namespace Vallalia.Intern.Querying { }
