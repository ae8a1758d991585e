/*
 * Base for QR renderers that keep the QrCodeData and render it as T at a given module size.
 */
namespace Vallalia.Common.Ui.QrCode
{
    public abstract class AbstractQrCode<T>
    {
        protected QrCodeData QrCodeData { get; set; }

        protected AbstractQrCode(QrCodeData data)
        {
            QrCodeData = data;
        }

        public abstract T GetGraphic(int pixelsPerModule);
    }
}
