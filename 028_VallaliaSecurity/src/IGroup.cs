using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Security {
  /// <summary>
  /// A group is itself an entity, so privileges set on it follow the same rules as for a single
  /// account.
  /// </summary>
  public interface IGroup : IEntity {
    long Id { get; }
    bool Contains(IEntity account); 
    /// <summary>
    /// Returns a bool so the caller can see whether membership actually changed, for example when
    /// the user is already a member.
    /// </summary>
    bool AddMember(IEntity user);
    bool RemoveMember(IEntity user);
    IEnumerable<IEntity> Members { get; }

    /// <summary>
    /// Gets or sets the description text.    
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gets a value indicating whether this group is an VallaliaAuthLib built in group.
    /// </summary>
    bool IsBuiltIn { get; }

    string ToString();
  }

}
