/*
 * String OCR value whose display text equals the value itself and whose kind is fixed at
 * construction.
 */
namespace vallalia.workflow3.ui.Ocr;

internal sealed class OcrStringValue : OcrValue<string>
{
    public OcrStringValue(
        string value,
        OcrValueTypes type
    )
    : base(value)
    {
        OcrValueType = type;
        Display = value;
    }

    public override OcrValueTypes OcrValueType { get; }
}
