/*
 * Read-only privilege access: the full collection, plus access state lookup per key.
 */
namespace Vallalia.Security {
  public interface IPrivilegeHolder {
    string Name { get; }
    bool HasRole { get; }
    AccessState GetPrivilege(PrivilegeKey key);
    PrivilegeCollection Privileges { get; }
  }
}
