using System;
using QRCoder;

namespace Vallalia.Common.Ui.QrCode
{
    /// <summary>
    /// Erzeugt die Modulmatrix eines QR-Codes für einen Text. Die Kodierung (Modus, Version, Fehlerkorrektur)
    /// übernimmt QRCoder.
    /// </summary>
    public sealed class QrCodeGenerator : IDisposable
    {
        /// <summary>
        /// Fehlerkorrekturstufe: Low 7 %, Medium 15 %, Quartile 25 %, High 30 % wiederherstellbare Daten.
        /// </summary>
        public enum EccLevel
        {
            Low,
            Medium,
            Quartile,
            High
        }

        private readonly QRCodeGenerator _generator = new QRCodeGenerator();

        public QrCodeData CreateQrCode(string plainText, EccLevel eccLevel)
        {
            if (plainText == null)
            {
                throw new ArgumentNullException(nameof(plainText));
            }
            using (var data = _generator.CreateQrCode(plainText, ToQrCoder(eccLevel)))
            {
                return new QrCodeData(data.ModuleMatrix);
            }
        }

        private static QRCodeGenerator.ECCLevel ToQrCoder(EccLevel level)
        {
            switch (level)
            {
                case EccLevel.Low: return QRCodeGenerator.ECCLevel.L;
                case EccLevel.Medium: return QRCodeGenerator.ECCLevel.M;
                case EccLevel.Quartile: return QRCodeGenerator.ECCLevel.Q;
                case EccLevel.High: return QRCodeGenerator.ECCLevel.H;
                default: throw new ArgumentOutOfRangeException(nameof(level));
            }
        }

        public void Dispose()
        {
            _generator.Dispose();
        }
    }
}
