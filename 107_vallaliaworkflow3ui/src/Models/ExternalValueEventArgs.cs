/*
 * Event data carrying one OCR value, set at construction and read-only afterwards.
 */
using System;
using vallalia.workflow3.ui.Ocr;

namespace vallalia.workflow3.ui.Models
{
    internal sealed class ExternalValueEventArgs : EventArgs
    {
        public ExternalValueEventArgs(IOcrValue value)
        {
            Value = value;
        }

        public IOcrValue Value { get; }
    }
}
