/*
 * Result container for one OCR pass: typed lists of extracted values start empty and are filled by
 * callers, plus an optional error message fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace vallalia.workflow3.ui.Ocr;

internal sealed class OcrResult
{
    public OcrResult(string error = null) => Error = error;

    public List<string> Belege { get; } = [];

    public List<string> UstIds { get; } = [];

    public List<string> Ibans { get; } = [];

    public List<string> Emails { get; } = [];

    public List<string> Telefons { get; } = [];

    public List<decimal> Values { get; } = [];

    public List<DateTime> Dates { get; } = [];
    
    public string Error { get; }
}
