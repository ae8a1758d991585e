using System.Collections.Generic;
namespace Vallalia.Security {
  /// <summary>
  /// Interface for Objects that need access to ProtectedMandanten
  /// </summary>
  internal interface ISupportMandantProtection {
    /// <summary>
    /// SortedDictionary with Mandantid (long) as key and ProtectedMandant as value
    /// </summary>
    SortedDictionary<long, IProtectedMandant> ProtectedMandanten { get; }
  }
}
