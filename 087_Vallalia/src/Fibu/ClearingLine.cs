/*
 * Turns raw file lines into typed ClearingLine entries, one per line that starts with a known tag,
 * with the tag removed; all other lines are dropped. ClearingLines keeps them in file order so
 * ClearingFile can enumerate them and look ahead from an opening balance to its closing one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Vallalia.Fibu
{
  [System.Diagnostics.DebuggerDisplay("{LineTyp} - {LineContent}")]
  internal class ClearingLine
  {
    private readonly ClearingLineTyp lineTyp;
    private readonly string lineContent;

    public ClearingLine(ClearingLineTyp lineTyp, string lineContent)
    {
      this.lineTyp = lineTyp;
      this.lineContent = lineContent;
    }

    public ClearingLineTyp LineTyp
    {
      get { return this.lineTyp; }
    }

    public string LineContent
    {
      get { return this.lineContent; }
    }
  }

  class ClearingLines : IEnumerable<ClearingLine>
  {
    private readonly List<ClearingLine> lines;

    public ClearingLines(string[] fileLines)
    {
      this.lines = new List<ClearingLine>(fileLines.GetLength(0));
      // Matching is ordinal and only at the line start. No tag is a prefix of another, so the
      // order of the checks does not change the result.
      foreach (string line in fileLines)
      {
        if (line.StartsWith(ClearingFile.kontoToken, StringComparison.Ordinal))
          this.lines.Add(new ClearingLine(ClearingLineTyp.Konto, line.Substring(ClearingFile.kontoToken.Length)));
        else if (line.StartsWith(ClearingFile.beginSaldoToken, StringComparison.Ordinal))
          this.lines.Add(new ClearingLine(ClearingLineTyp.AnfangSaldo, line.Substring(ClearingFile.beginSaldoToken.Length)));
        else if (line.StartsWith(ClearingFile.beginZwischenSaldoToken, StringComparison.Ordinal))
          this.lines.Add(new ClearingLine(ClearingLineTyp.AnfangSaldoZwischen, line.Substring(ClearingFile.beginZwischenSaldoToken.Length)));
        else if (line.StartsWith(ClearingFile.umsatzToken, StringComparison.Ordinal))
          this.lines.Add(new ClearingLine(ClearingLineTyp.Umsatzzeile, line.Substring(ClearingFile.umsatzToken.Length)));
        else if (line.StartsWith(ClearingFile.endZwischenSaldoToken, StringComparison.Ordinal))
          this.lines.Add(new ClearingLine(ClearingLineTyp.EndSaldoZwischen, line.Substring(ClearingFile.endZwischenSaldoToken.Length)));
        else if (line.StartsWith(ClearingFile.endSaldoToken, StringComparison.Ordinal))
          this.lines.Add(new ClearingLine(ClearingLineTyp.EndSaldo, line.Substring(ClearingFile.endSaldoToken.Length)));
      }
    }

    /// <summary>
    /// Finds the opening line by reference, then scans forward. A :62F: line ends the search at
    /// once, each :62M: replaces the candidate, transaction lines are passed over, and any other
    /// tag stops the scan. Example: 60F, 61, 62M, 61, 62F returns the 62F; 60M, 61, 62M, 25 returns
    /// the 62M; null when nothing qualifies.
    /// </summary>
    internal ClearingLine GetNextEndSaldo(ClearingLine anfangSaldo)
    {
      ClearingLine result = null;
      int index = this.lines.IndexOf(anfangSaldo) + 1;
      for (; index < this.lines.Count; index++)
      {
        if (this.lines[index].LineTyp == ClearingLineTyp.EndSaldo)
          return this.lines[index];
        if (this.lines[index].LineTyp == ClearingLineTyp.EndSaldoZwischen)
          result = this.lines[index];
        else if (this.lines[index].LineTyp != ClearingLineTyp.Umsatzzeile)
          break;
      }
      return result;
    }

    #region IEnumerable<ClearingLine> Members

    public IEnumerator<ClearingLine> GetEnumerator()
    {
      return this.lines.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.lines.GetEnumerator();
    }

    #endregion
  }
}
