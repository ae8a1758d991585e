namespace Vallalia.Environments;

public delegate void ApplicationEventHandlerDelegate<in TEvent>(TEvent applicationEvent) where TEvent : IApplicationEvent;
