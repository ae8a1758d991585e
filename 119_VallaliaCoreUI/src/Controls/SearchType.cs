/*
 * Enum with two members, Instant and OnEnter, naming search modes.
 */
namespace Vallalia.Core.UI.Controls
{
  public enum SearchType
  {
    Instant,
    OnEnter,
  }
}
