namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
    /// <summary>
    /// Basis der Nutzdaten eines QR-Codes: <see cref="ToString"/> liefert den Text, den der QR-Code kodiert.
    /// </summary>
    public abstract class GeneratorBase
    {
        public abstract override string ToString();
    }
}
