// Stand-in for smaller pieces of the Galvira FinTS library's core (not served by any registry): XML persistence
// base, the RDH-2 key file records (tag, 2-byte length, value; numbers little-endian), the RDH version set of the
// bank directory, prepaid providers, fixed-term deposit terms and the SOCKS5 proxy setting. Written from what
// 123_GalviraFinTS calls. Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.IO;
using System.Text;
using System.Xml;
using Galvira.Crypto;
using Galvira.Swift;

namespace Galvira.FinTS
{
    /// <summary>An object that writes and reads itself as the sub-elements of one XML element.</summary>
    public abstract class FinPersist
    {
        protected FinPersist(string sRootElement) { RootElement = sRootElement; }

        public string RootElement { get; }

        public abstract void WriteXml(XmlWriter aXmlWriter);
        public abstract void ReadXml(XmlReader aXmlReader);

        public string ToXml()
        {
            var sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement(RootElement);
                WriteXml(w);
                w.WriteEndElement();
            }
            return sb.ToString();
        }

        public void FromXml(string sXml)
        {
            using (XmlReader r = XmlReader.Create(new StringReader(sXml)))
            {
                r.MoveToContent();
                ReadXml(r);
            }
        }
    }

    /// <summary>One record of an RDH-2 key file: a two-character tag, a 2-byte length and the value.</summary>
    public class FinSecurityMediaTLV
    {
        private readonly FinByteBuffer m_aValue;
        private int m_nPos;

        public FinSecurityMediaTLV(string sTag, int nCapacity)
        {
            Tag = sTag;
            m_aValue = new FinByteBuffer(nCapacity);
        }

        public FinSecurityMediaTLV(string sTag, byte[] vbValue, int nOffset, int nLength)
        {
            Tag = sTag;
            m_aValue = new FinByteBuffer(nLength);
            m_aValue.AppendByteArray(vbValue, nOffset, nLength);
        }

        public string Tag { get; }
        public int Length { get { return m_aValue.Length; } }

        public static FinSecurityMediaTLV Read(Stream aStream)
        {
            byte[] vbHead = new byte[4];
            int n = aStream.Read(vbHead, 0, 4);
            if (n <= 0)
                return null;
            if (n < 4)
                throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "Key file ends inside a record header.");
            int nLen = vbHead[2] | (vbHead[3] << 8);
            byte[] vb = new byte[nLen];
            if (aStream.Read(vb, 0, nLen) < nLen)
                throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "Key file ends inside a record.");
            return new FinSecurityMediaTLV(FinConvert.Latin1.GetString(vbHead, 0, 2), vb, 0, nLen);
        }

        public void Write(Stream aStream)
        {
            byte[] vb = _Header();
            aStream.Write(vb, 0, vb.Length);
            aStream.Write(m_aValue.Bytes, m_aValue.Offset, m_aValue.Length);
        }

        private byte[] _Header()
        {
            byte[] vbTag = FinConvert.Latin1.GetBytes(Tag);
            return new[] { vbTag[0], vbTag[1], (byte)Length, (byte)(Length >> 8) };
        }

        /// <summary>Feeds the whole record (header and value) into a MAC.</summary>
        public void Hash(CryHMAC aMAC)
        {
            aMAC.HashCore(_Header());
            aMAC.HashCore(m_aValue.Bytes, m_aValue.Offset, m_aValue.Length);
        }

        /// <summary>Starts reading the value from its beginning again.</summary>
        public void ReRead() { m_nPos = 0; }

        private void _Need(int n)
        {
            if (m_nPos + n > m_aValue.Length)
                throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "Record " + Tag + " is too short.");
        }

        public byte ExtractByte() { _Need(1); return m_aValue[m_nPos++]; }

        public int ExtractInt()
        {
            _Need(2);
            int n = m_aValue[m_nPos] | (m_aValue[m_nPos + 1] << 8);
            m_nPos += 2;
            return n;
        }

        public int ExtractLong()
        {
            _Need(4);
            int n = m_aValue[m_nPos] | (m_aValue[m_nPos + 1] << 8) | (m_aValue[m_nPos + 2] << 16) | (m_aValue[m_nPos + 3] << 24);
            m_nPos += 4;
            return n;
        }

        public byte[] ExtractBlock(int nLength)
        {
            _Need(nLength);
            byte[] vb = new byte[nLength];
            Buffer.BlockCopy(m_aValue.Bytes, m_aValue.Offset + m_nPos, vb, 0, nLength);
            m_nPos += nLength;
            return vb;
        }

        /// <summary>A fixed-width text field; padding (blanks and zero bytes) at its end is dropped.</summary>
        public string ExtractString(int nLength)
        {
            string s = FinConvert.Latin1.GetString(ExtractBlock(nLength)).TrimEnd(' ', '\0');
            return s.Length == 0 ? null : s;
        }

        public FinSecurityMediaTLV ExtractTLV()
        {
            _Need(4);
            string sTag = FinConvert.Latin1.GetString(m_aValue.Bytes, m_aValue.Offset + m_nPos, 2);
            int nLen = m_aValue[m_nPos + 2] | (m_aValue[m_nPos + 3] << 8);
            m_nPos += 4;
            _Need(nLen);
            var aTLV = new FinSecurityMediaTLV(sTag, m_aValue.Bytes, m_aValue.Offset + m_nPos, nLen);
            m_nPos += nLen;
            return aTLV;
        }

        public void AppendByte(byte b) { m_aValue.AppendByte(b); }
        public void AppendInt(int n) { m_aValue.AppendInteger(n, 2); }
        public void AppendLong(int n) { m_aValue.AppendInteger(n, 4); }
        public void AppendBlock(byte[] vb) { m_aValue.AppendByteArray(vb); }

        /// <summary>Writes a text field of a fixed width, padded with blanks (null writes blanks only).</summary>
        public void AppendString(string s, int nLength)
        {
            string t = (s ?? "");
            t = t.Length > nLength ? t.Substring(0, nLength) : t.PadRight(nLength);
            m_aValue.AppendByteArray(FinConvert.Latin1.GetBytes(t));
        }

        public void AppendTLV(FinSecurityMediaTLV aTLV)
        {
            m_aValue.AppendByteArray(aTLV._Header());
            m_aValue.AppendByteArray(aTLV.m_aValue.Bytes, aTLV.m_aValue.Offset, aTLV.m_aValue.Length);
        }
    }

    /// <summary>The RDH versions: bit n-1 stands for RDH-n.</summary>
    [Flags]
    public enum FinBanksRdhVersionSet
    {
        None = 0,
        RDH1 = 1 << 0, RDH2 = 1 << 1, RDH3 = 1 << 2, RDH4 = 1 << 3, RDH5 = 1 << 4,
        RDH6 = 1 << 5, RDH7 = 1 << 6, RDH8 = 1 << 7, RDH9 = 1 << 8, RDH10 = 1 << 9,
        All = RDH1 | RDH2 | RDH3 | RDH4 | RDH5 | RDH6 | RDH7 | RDH8 | RDH9 | RDH10
    }

    /// <summary>A bank server as the bank directory lists it.</summary>
    public class FinBanksServer
    {
        public string Address { get; set; }
        public FinCommService CommService { get; set; }
        public int FinTSVersion { get; set; }
        public FinBanksRdhVersionSet RdhVersionSet { get; set; }
        public DateTime ValidFrom { get; set; }
    }

    /// <summary>A provider of prepaid cards the bank can load (HIPPDS).</summary>
    public class FinPrepaidProvider
    {
        public int ProviderNum { get; set; }
        public string ProviderName { get; set; }
        public string ProductName { get; set; }
        public bool ArbitraryAmountAllowed { get; set; }
        public int MinLoadAmount { get; set; }
        public int MaxLoadAmount { get; set; }
        public int[] FixedLoadAmounts { get; set; } = new int[0];
    }

    /// <summary>The terms of a fixed-term deposit, read from a segment from a given element on.</summary>
    public class FinFixedtermDepositTerms
    {
        public FinFixedtermDepositTerms(FinSegment aSegment, int nDEG)
        {
            TermCode = aSegment.GetStringElement(nDEG, 1);
            Duration = aSegment.GetIntegerElement(nDEG + 1, 1);
            InterestRate = aSegment.ElementExists(nDEG + 2, 1) ? aSegment.GetDecimalElement(nDEG + 2, 1) : 0m;
            MaturityDate = aSegment.GetDateElement(nDEG + 3, 1);
        }

        public string TermCode { get; }
        public int Duration { get; }
        public decimal InterestRate { get; }
        public SwiftDate MaturityDate { get; }
    }

    /// <summary>A SOCKS5 proxy for TCP connections to the bank.</summary>
    public class FinSocks5Proxy
    {
        public string Address { get; set; }
        public int Port { get; set; } = 1080;
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
#endif
