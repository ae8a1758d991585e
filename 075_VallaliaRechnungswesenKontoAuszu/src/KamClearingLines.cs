/*
 * Turns raw statement-file lines into typed entries by their colon tag, stripping the tag from
 * each. Lines with no known tag are dropped unless they follow a :86: line, in which case they are
 * folded into that text entry. Entries keep file order and are exposed only through enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    internal sealed class KamClearingLines : IEnumerable<KamClearingLine>
    {
        private readonly List<KamClearingLine> _lines;

        public KamClearingLines(string[] fileLines)
        {
            // File length is an upper bound, since each file line yields at most one entry.
            _lines = new List<KamClearingLine>(fileLines.GetLength(0));
            // Counts every file line, including dropped ones, so each stored number is the line's
            // 1-based position in the file.
            int lineNumber = 0;
            foreach (string line in fileLines)
            {
                if (line.StartsWith(":20:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.Transaktionsreferenz, line.Substring(":20:".Length)));
                }
                else if (line.StartsWith(":25:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.Konto, line.Substring(":25:".Length)));
                }
                else if (line.StartsWith(":60F:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.AnfangSaldo, line.Substring(":60F:".Length)));
                }
                else if (line.StartsWith(":60M:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.AnfangZwischenSaldo, line.Substring(":60M:".Length)));
                }
                else if (line.StartsWith(":61:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.Umsatzzeile, line.Substring(":61:".Length)));
                }
                else if (line.StartsWith(":86:", StringComparison.Ordinal))
                {
                    // Pads the first text part to 61 characters so that, with the 4-character tag,
                    // it fills a 65-character slot; ":86:ABC" becomes "ABC" plus 58 spaces.
                    var textzeile = new KamClearingLine(lineNumber + 1, KamClearingLineTyp.Textzeile, line.Substring(":86:".Length).PadRight(65 - ":86:".Length));

                    // Collects the following lines until one starts with a colon. Each is padded
                    // to 65 characters, so every original line keeps a fixed-width slot.
                    for (int i = lineNumber + 1; i < fileLines.Length; i++)
                    {
                        if (fileLines[i].StartsWith(":20:") || fileLines[i].StartsWith(":"))
                        {
                            break;
                        }
                        // These continuation lines also reach the outer loop later, but they match
                        // no tag there and are not added twice.
                        textzeile.AddLineContent(fileLines[i].PadRight(65));
                    }

                    _lines.Add(textzeile);
                 }
                else if (line.StartsWith(":62F:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.EndSaldo, line.Substring(":62F:".Length)));
                }
                else if (line.StartsWith(":62M:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.EndZwischenSaldo, line.Substring(":62M:".Length)));
                }
                else if (line.StartsWith(":28C:", StringComparison.Ordinal))
                {
                    _lines.Add(new KamClearingLine(lineNumber + 1, KamClearingLineTyp.Kontoauszugsnummer, line.Substring(":28C:".Length)));
                }
                // Incremented outside the branches so untagged lines still advance the count.
                lineNumber++;
            }
        }

        public IEnumerator<KamClearingLine> GetEnumerator()
        {
            return _lines.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _lines.GetEnumerator();
        }
    }
}
