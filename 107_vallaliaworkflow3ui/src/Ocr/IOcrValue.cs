/*
 * Describes an OCR-read value with display text, type and typed access.
 */
using System;

namespace vallalia.workflow3.ui.Ocr
{
    interface IOcrValue
    {
        string Display { get; }

        Type ValueType { get; }

        OcrValueTypes OcrValueType { get; }

        TValue GetValue<TValue>();
    }
}
