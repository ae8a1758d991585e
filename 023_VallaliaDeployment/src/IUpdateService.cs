namespace Vallalia.Deployment
{
    /// <summary>
    /// Common base of the update contracts; implemented by the services that derive from
    /// <see cref="UpdateService"/>. It adds no operations of its own.
    /// </summary>
    public interface IUpdateService
    {
    }
}
