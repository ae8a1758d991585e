/*
 * Declares a generic callback that returns a node's children, for walking trees.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Vallalia.Core.UI.Entities
{
    public delegate IEnumerable<T> GetChildrenCallback<T>(T node);
}
