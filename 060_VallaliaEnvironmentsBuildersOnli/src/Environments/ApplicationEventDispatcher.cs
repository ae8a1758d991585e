using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Environments;

/// <summary>
/// Keeps the listeners per event type and calls them in the order they were added.
/// </summary>
public sealed class ApplicationEventDispatcher : IApplicationEventDispatcher
{
    private readonly Dictionary<Type, List<Delegate>> _listeners = new();
    private readonly object _sync = new();

    public void AddListener<TEvent>(ApplicationEventHandlerDelegate<TEvent> listener) where TEvent : IApplicationEvent
    {
        if (listener == null) throw new ArgumentNullException(nameof(listener));
        lock (_sync)
        {
            if (!_listeners.TryGetValue(typeof(TEvent), out var list))
                _listeners[typeof(TEvent)] = list = new List<Delegate>();
            list.Add(listener);
        }
    }

    public void RemoveListener<TEvent>(ApplicationEventHandlerDelegate<TEvent> listener) where TEvent : IApplicationEvent
    {
        if (listener == null) return;
        lock (_sync)
        {
            if (_listeners.TryGetValue(typeof(TEvent), out var list))
                list.Remove(listener);
        }
    }

    public void Dispatch<TEvent>(TEvent applicationEvent) where TEvent : IApplicationEvent
    {
        if (applicationEvent == null) throw new ArgumentNullException(nameof(applicationEvent));
        Delegate[] listeners;
        lock (_sync)
        {
            // A copy, so a listener may remove itself while the event is handed out.
            listeners = _listeners.TryGetValue(typeof(TEvent), out var list) ? list.ToArray() : Array.Empty<Delegate>();
        }

        foreach (var listener in listeners.Cast<ApplicationEventHandlerDelegate<TEvent>>())
            listener(applicationEvent);
    }
}
