/*
 * Reads and sets a zoom factor; the getter is nullable, allowing no value.
 */
namespace Vallalia.Core.UI.Providers
{
    public interface IWindowSettingsProvider
    {
        double? GetZoomFactor();
        void SetZoomFactor(double zoomFactor);
    }
}
