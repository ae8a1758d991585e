/*
 * Generic base holding a typed OCR value and a display string set by subclasses, and exposing the
 * value's runtime type.
 */
using System;

namespace vallalia.workflow3.ui.Ocr;

internal abstract class OcrValue<T> : IOcrValue
{
    public readonly T Value;

    protected OcrValue(T localValue) => Value = localValue;

    public string Display { get; protected set; }

    public Type ValueType => typeof(T);

    /// <summary>
    /// Returns Value only when TValue is exactly T. Any other type, even a base class or interface
    /// of T, yields default.
    /// </summary>
    public TValue GetValue<TValue>()
    {
        if (typeof(TValue) == typeof(T)) return (TValue)(object)Value;

        return default;
    }

    public abstract OcrValueTypes OcrValueType { get; }
}
