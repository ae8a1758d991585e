namespace Vallalia.Security.Interop
{
    /// <summary>
    /// The client object that AuthAgent.Initialize hands to the component. Written from the callers:
    /// they only pass it on, so it declares no members.
    /// </summary>
    public interface ClientInstance
    {
    }
}
