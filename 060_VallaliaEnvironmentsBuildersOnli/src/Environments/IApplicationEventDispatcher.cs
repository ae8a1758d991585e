namespace Vallalia.Environments;

public interface IApplicationEventDispatcher
{
    void AddListener<TEvent>(ApplicationEventHandlerDelegate<TEvent> listener) where TEvent : IApplicationEvent;

    void RemoveListener<TEvent>(ApplicationEventHandlerDelegate<TEvent> listener) where TEvent : IApplicationEvent;

    void Dispatch<TEvent>(TEvent applicationEvent) where TEvent : IApplicationEvent;
}
