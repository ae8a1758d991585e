/*
 * Two encoding styles for event payloads, CalComplete and Universal; CalComplete is the default.
 */
namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    public enum EventEncoding
    {
        CalComplete,
        Universal,
    }
}
