/*
 * A window that exposes a unique id and its data context.
 */
using System;

namespace Vallalia.Core.UI
{
    public interface IVallaliaWindow
    {
        Guid WindowId { get; }
        object DataContext { get; }
    }
}
