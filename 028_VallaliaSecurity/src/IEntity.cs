/*
 * Privilege-holding entity, group or not, with IEditableObject editing and setters that write
 * privilege masks per firma.
 */
using System.ComponentModel;

namespace Vallalia.Security {
  public interface IEntity : IPrivilegeHolder, IEditableObject {
    long Nummer { get; }
    string Name { get; }
    AccountType EntityType { get; }
    string TypeName { get;}
    bool IsGroup { get; }

    void SetPrivilege(PrivilegeId privilege, long firmaId, AccessState mask);
    /// <summary>
    /// Like SetPrivilege, but also scoped to one protection zone and one data object.
    /// </summary>
    void SetPrivilegeValue(PrivilegeId privilege, long firmaId, int bereich, long objectId, AccessState mask);
  }
}
