// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.DBPersistence { }
namespace Vallalia.Messaging.Base { }
namespace Vallalia.Messaging.Stamm { }
namespace Vallalia.Messaging.Topics { }
namespace Vallalia.Platform.Data.PostgreSql { }
namespace Vallalia.StammDALC { }
namespace Vallalia.Stamm.DALC.ObjectTrait.StammObject { }
namespace Vallalia.Stamm.Enums { }
namespace Vallalia.Stamm.Personal { }
namespace Vallalia.Rechnungswesen.Zeilenbau { }
namespace Vallalia.Security.ASP { }
namespace Vallalia.OpenConnectorLib.Providers.Dtos.Kanzlei { }
namespace Vallalia.Stamm.Verteiltabellen { }
namespace Vallalia.EFC { }
namespace Vallalia.Stamm.Models { }
namespace Vallalia.Context { }
namespace Vallalia.Interop.Kanzleiorganisation { }
namespace Vallalia.Connector.DbFunctions { }
namespace Vallalia.Stamm.Person { }
namespace DrariRia.Exchange { }
namespace Vallalia.BusinessObjects.Formatters { }
namespace Vallalia.Data.CommandText { }
namespace Vallalia.Data.DAL { }
namespace DrariRia.Kreditorenstamm { }
