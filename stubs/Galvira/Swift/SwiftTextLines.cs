// Stand-in for Galvira.Swift.SwiftTextLines of the Galvira FinTS/SWIFT library (not served by any registry):
// a text split into lines at given separators and wrapped at a maximum line length.
using System;
using System.Collections.Generic;

namespace Galvira.Swift
{
    public class SwiftTextLines
    {
        private readonly List<string> m_vLines = new List<string>();

        public SwiftTextLines()
        {
        }

        /// <param name="sText">the text</param>
        /// <param name="sSeparator">the line separator within the text</param>
        /// <param name="nMaxLineLen">longest line; longer lines are wrapped</param>
        /// <param name="fWordWrap">wrap at the last blank before the limit, where there is one</param>
        public SwiftTextLines(string sText, string sSeparator, int nMaxLineLen, bool fWordWrap)
        {
            if (string.IsNullOrEmpty(sText))
                return;
            foreach (string sPart in sText.Split(new[] { sSeparator }, StringSplitOptions.None))
            {
                string s = sPart;
                while (nMaxLineLen > 0 && s.Length > nMaxLineLen)
                {
                    int nCut = nMaxLineLen;
                    if (fWordWrap)
                    {
                        int nBlank = s.LastIndexOf(' ', nMaxLineLen);
                        if (nBlank > 0)
                            nCut = nBlank;
                    }
                    m_vLines.Add(s.Substring(0, nCut).TrimEnd());
                    s = s.Substring(nCut).TrimStart();
                }
                m_vLines.Add(s);
            }
        }

        public int Count { get { return m_vLines.Count; } }

        /// <summary>The line at the index; an empty string past the last line.</summary>
        public string this[int nIndex]
        {
            get { return nIndex < m_vLines.Count ? m_vLines[nIndex] : string.Empty; }
            set
            {
                while (m_vLines.Count <= nIndex)
                    m_vLines.Add(string.Empty);
                m_vLines[nIndex] = value;
            }
        }

        public void Add(string sLine) { m_vLines.Add(sLine); }

        /// <summary>The lines joined by blanks, each cut to nLineLength; null when there is no text.</summary>
        public string Pack(int nLineLength)
        {
            var v = new List<string>();
            foreach (string s in m_vLines)
            {
                string t = (s ?? "").Trim();
                if (t.Length > nLineLength)
                    t = t.Substring(0, nLineLength);
                if (t.Length > 0)
                    v.Add(t);
            }
            return v.Count == 0 ? null : string.Join(" ", v);
        }

        public override string ToString() { return string.Join(Environment.NewLine, m_vLines); }
    }
}
