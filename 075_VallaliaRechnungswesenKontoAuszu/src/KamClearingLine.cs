/*
 * Holds one tagged line from a statement file: its 1-based position in the file, its type and its
 * content without the tag. The content can grow when continuation lines are appended.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    [DebuggerDisplay("{LineNumber}:{LineTyp} - {LineContent}")]
    internal sealed class KamClearingLine
    {
        public KamClearingLine(int lineNumber, KamClearingLineTyp lineTyp, string lineContent)
        {
            LineNumber = lineNumber;
            LineTyp = lineTyp;
            LineContent = lineContent;
        }

        public int LineNumber { get; }

        public KamClearingLineTyp LineTyp { get; }

        public string LineContent { get; private set; }

        /// <summary>
        /// Appends without a separator, so callers supply any padding.
        /// </summary>
        public void AddLineContent(string content)
        {
            LineContent += content;
        }
    }
}
