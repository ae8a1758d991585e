// Part of the stand-in for the bank's FinTS server (no bank server can be reached from here): the FinTS syntax as
// the server reads and writes it - segments of data element groups (+) of elements (:), escape ?, binary @len@,
// end '. Its own small reader/writer, written from the FinTS syntax, independent of the client library.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BankServer
{
    /// <summary>One data element: text or binary.</summary>
    public sealed class Element
    {
        public Element(string sText) { Text = sText; }
        public Element(byte[] vbBinary) { Binary = vbBinary; }
        public string Text { get; }
        public byte[] Binary { get; }
        public override string ToString() { return Text ?? (Binary == null ? "" : "@" + Binary.Length + "@"); }
    }

    /// <summary>A segment: DEG 1 is the header (type, number, version[, reference]).</summary>
    public sealed class Segment
    {
        private readonly List<List<Element>> m_vDEGs = new List<List<Element>>();

        public Segment() { }

        public Segment(string sType, int nVersion, int nRefSegNo = 0)
        {
            Set(1, 1, sType);
            Set(1, 2, "0");
            Set(1, 3, nVersion.ToString(CultureInfo.InvariantCulture));
            if (nRefSegNo > 0)
                Set(1, 4, nRefSegNo.ToString(CultureInfo.InvariantCulture));
        }

        public string Type { get { return Get(1, 1); } }
        public int SegNo { get { return Int(1, 2); } set { Set(1, 2, value.ToString(CultureInfo.InvariantCulture)); } }
        public int Version { get { return Int(1, 3); } }
        public int DEGCount { get { return m_vDEGs.Count; } }
        public int GDCount(int nDEG) { return nDEG <= m_vDEGs.Count ? m_vDEGs[nDEG - 1].Count : 0; }

        public Element GetElement(int nDEG, int nGD)
        {
            if (nDEG > m_vDEGs.Count || nGD > m_vDEGs[nDEG - 1].Count)
                return null;
            return m_vDEGs[nDEG - 1][nGD - 1];
        }

        public string Get(int nDEG, int nGD)
        {
            Element e = GetElement(nDEG, nGD);
            return e == null || string.IsNullOrEmpty(e.Text) ? null : e.Text;
        }

        public int Int(int nDEG, int nGD)
        {
            int n;
            return int.TryParse(Get(nDEG, nGD), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        public byte[] Bin(int nDEG, int nGD)
        {
            Element e = GetElement(nDEG, nGD);
            return e == null ? null : e.Binary;
        }

        public Segment Set(int nDEG, int nGD, Element e)
        {
            while (m_vDEGs.Count < nDEG)
                m_vDEGs.Add(new List<Element>());
            List<Element> v = m_vDEGs[nDEG - 1];
            while (v.Count < nGD)
                v.Add(new Element(""));
            v[nGD - 1] = e;
            return this;
        }

        public Segment Set(int nDEG, int nGD, string s) { return Set(nDEG, nGD, new Element(s ?? "")); }
        public Segment Set(int nDEG, int nGD, byte[] vb) { return Set(nDEG, nGD, new Element(vb)); }

        /// <summary>Appends a data element group of text elements.</summary>
        public Segment Add(params string[] vs)
        {
            int nDEG = m_vDEGs.Count + 1;
            if (vs.Length == 0)
                m_vDEGs.Add(new List<Element>());
            for (int i = 0; i < vs.Length; i++)
                Set(nDEG, i + 1, vs[i]);
            return this;
        }

        public Segment AddBinary(byte[] vb) { return Set(m_vDEGs.Count + 1, 1, vb); }

        public void Write(Stream s)
        {
            for (int d = 0; d < m_vDEGs.Count; d++)
            {
                if (d > 0) s.WriteByte((byte)'+');
                List<Element> v = m_vDEGs[d];
                for (int g = 0; g < v.Count; g++)
                {
                    if (g > 0) s.WriteByte((byte)':');
                    Element e = v[g];
                    if (e.Binary != null)
                    {
                        byte[] vbLen = Encoding.ASCII.GetBytes("@" + e.Binary.Length + "@");
                        s.Write(vbLen, 0, vbLen.Length);
                        s.Write(e.Binary, 0, e.Binary.Length);
                    }
                    else
                        foreach (char c in e.Text)
                        {
                            if ("?+:'@".IndexOf(c) >= 0) s.WriteByte((byte)'?');
                            s.WriteByte((byte)c);
                        }
                }
            }
            s.WriteByte((byte)'\'');
        }

        public byte[] ToBytes()
        {
            using (var m = new MemoryStream())
            {
                Write(m);
                return m.ToArray();
            }
        }

        /// <summary>Reads the segments of vb[nOffset..nOffset+nLength).</summary>
        public static List<Segment> ParseAll(byte[] vb, int nOffset, int nLength)
        {
            var vResult = new List<Segment>();
            int i = nOffset, nEnd = nOffset + nLength;
            while (i < nEnd)
            {
                while (i < nEnd && (vb[i] == '\r' || vb[i] == '\n' || vb[i] == ' ')) i++;
                if (i >= nEnd) break;
                var aSeg = new Segment();
                int nDEG = 1, nGD = 1;
                var sb = new StringBuilder();
                bool fHave = false;
                for (; ; )
                {
                    if (i >= nEnd)
                        throw new FormatException("Segment without end.");
                    byte b = vb[i++];
                    if (b == '?') { sb.Append((char)vb[i++]); fHave = true; continue; }
                    if (b == '@')
                    {
                        int j = Array.IndexOf(vb, (byte)'@', i);
                        int n = int.Parse(Encoding.ASCII.GetString(vb, i, j - i), CultureInfo.InvariantCulture);
                        byte[] vbBin = new byte[n];
                        Buffer.BlockCopy(vb, j + 1, vbBin, 0, n);
                        aSeg.Set(nDEG, nGD, vbBin);
                        i = j + 1 + n;
                        fHave = false;
                        sb.Length = 0;
                        continue;
                    }
                    if (b == '+' || b == ':' || b == '\'')
                    {
                        if (fHave || sb.Length > 0) aSeg.Set(nDEG, nGD, sb.ToString());
                        else if (aSeg.GetElement(nDEG, nGD) == null) aSeg.Set(nDEG, nGD, "");
                        sb.Length = 0; fHave = false;
                        if (b == '\'') break;
                        if (b == '+') { nDEG++; nGD = 1; } else nGD++;
                        continue;
                    }
                    sb.Append((char)b);
                    fHave = true;
                }
                vResult.Add(aSeg);
            }
            return vResult;
        }
    }
}
