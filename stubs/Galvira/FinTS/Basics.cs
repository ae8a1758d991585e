// Stand-in for the basic pieces of the Galvira FinTS library's core (not served by any registry): the byte buffer,
// the scanner of the FinTS segment syntax (delimiters + : ', escape ?, binary @len@), message framing, the DTA
// character conversion and small helpers. Written from what 123_GalviraFinTS calls and from the FinTS syntax.
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Galvira.FinTS
{
    /// <summary>A growable window on a byte array.</summary>
    public class FinByteBuffer
    {
        private byte[] m_vbBytes;
        private int m_nOffset;
        private int m_nLength;

        public FinByteBuffer() : this(64) { }

        public FinByteBuffer(int nInitialCapacity)
        {
            m_vbBytes = new byte[Math.Max(nInitialCapacity, 16)];
        }

        public FinByteBuffer(byte[] vbBytes) : this(vbBytes, 0, vbBytes.Length) { }

        public FinByteBuffer(byte[] vbBytes, int nOffset, int nLength)
        {
            if (vbBytes == null)
                throw new ArgumentNullException();
            if (nOffset < 0 || nLength < 0 || nOffset + nLength > vbBytes.Length)
                throw new ArgumentOutOfRangeException();
            m_vbBytes = vbBytes;
            m_nOffset = nOffset;
            m_nLength = nLength;
        }

        public byte[] Bytes { get { return m_vbBytes; } }
        public int Offset { get { return m_nOffset; } }
        public int Length { get { return m_nLength; } }

        public byte this[int i] { get { return m_vbBytes[m_nOffset + i]; } }

        private void _Reserve(int nMore)
        {
            if (m_nOffset + m_nLength + nMore <= m_vbBytes.Length)
                return;
            byte[] vb = new byte[Math.Max((m_nLength + nMore) * 2, 64)];
            Buffer.BlockCopy(m_vbBytes, m_nOffset, vb, 0, m_nLength);
            m_vbBytes = vb;
            m_nOffset = 0;
        }

        public void AppendByte(byte b)
        {
            _Reserve(1);
            m_vbBytes[m_nOffset + m_nLength++] = b;
        }

        public void AppendByteArray(byte[] vb) { AppendByteArray(vb, 0, vb.Length); }

        public void AppendByteArray(byte[] vb, int nOffset, int nLength)
        {
            _Reserve(nLength);
            Buffer.BlockCopy(vb, nOffset, m_vbBytes, m_nOffset + m_nLength, nLength);
            m_nLength += nLength;
        }

        public void AppendByteBuffer(FinByteBuffer aBuffer)
        {
            AppendByteArray(aBuffer.Bytes, aBuffer.Offset, aBuffer.Length);
        }

        /// <summary>Appends the characters as ISO 8859-1 bytes.</summary>
        public void AppendString(string s)
        {
            _Reserve(s.Length);
            foreach (char c in s)
                m_vbBytes[m_nOffset + m_nLength++] = (byte)c;
        }

        /// <summary>Appends an integer in nBytes bytes, least significant byte first.</summary>
        public void AppendInteger(int nValue, int nBytes)
        {
            for (int i = 0; i < nBytes; i++)
                AppendByte((byte)(nValue >> (8 * i)));
        }

        /// <summary>Appends up to nCount bytes read from the stream; returns how many were read.</summary>
        public int AppendByteStream(Stream aStream, int nCount)
        {
            _Reserve(nCount);
            int nDone = 0;
            while (nDone < nCount)
            {
                int n = aStream.Read(m_vbBytes, m_nOffset + m_nLength, nCount - nDone);
                if (n <= 0)
                    break;
                m_nLength += n;
                nDone += n;
            }
            return nDone;
        }

        public byte[] ToArray()
        {
            byte[] vb = new byte[m_nLength];
            Buffer.BlockCopy(m_vbBytes, m_nOffset, vb, 0, m_nLength);
            return vb;
        }

        /// <summary>The bytes read as ISO 8859-1 text, as FinTS carries text.</summary>
        public override string ToString()
        {
            return FinConvert.Latin1.GetString(m_vbBytes, m_nOffset, m_nLength);
        }
    }

    /// <summary>A whole FinTS message as it goes over the line: segments from HNHBK to HNHBS.</summary>
    public class FinMessageBuffer : FinByteBuffer
    {
        public FinMessageBuffer() { }
        public FinMessageBuffer(byte[] vbBytes) : base(vbBytes) { }

        public void Write(Stream aStream)
        {
            aStream.Write(Bytes, Offset, Length);
        }

        /// <summary>Reads one message: the header segment HNHBK gives the length of the whole message.</summary>
        public static FinMessageBuffer Read(Stream aStream)
        {
            FinSegmentBuffer aHeader = FinSegmentBuffer.Read(aStream, 1000, true);
            if (aHeader == null)
                throw new FinCommServiceException(FinCommServiceExceptionCode.ConnectionClosed, "The bank closed the connection without an answer.");
            FinSegment aHNHBK = new FinSegment();
            aHNHBK.ParseBytes(aHeader);
            if (aHNHBK.Type != "HNHBK")
                throw new FinCommServiceException(FinCommServiceExceptionCode.ProtocolError, "The answer does not start with a message header.");
            int nTotal = aHNHBK.GetIntegerElement(2, 1);
            FinMessageBuffer aMsg = new FinMessageBuffer();
            aMsg.AppendByteBuffer(aHeader);
            int nRest = nTotal - aHeader.Length;
            if (nRest < 0 || aMsg.AppendByteStream(aStream, nRest) < nRest)
                throw new FinCommServiceException(FinCommServiceExceptionCode.ProtocolError, "The answer ended before its announced length.");
            return aMsg;
        }
    }

    public enum FinParseExceptionCode { ScannerException, IncompleteSegment, TooBig }

    public class FinParseException : Exception
    {
        public FinParseException(FinParseExceptionCode nCode, string sMessage) : base(sMessage) { Code = nCode; }
        public FinParseExceptionCode Code { get; }
    }

    public enum FinSegmentScannerState
    {
        /// <summary>A data byte of the current element.</summary>
        Vanilla,
        /// <summary>The escape character; the next byte is data.</summary>
        Escape,
        /// <summary>A delimiter: a new element starts (DEG/GD are already the new position).</summary>
        StartElement,
        /// <summary>Inside the length of a binary element (@123@).</summary>
        InBinLength,
        /// <summary>The closing @ of a binary length; BinLength bytes of raw data follow.</summary>
        AfterBinLength,
        EndOfSegment,
        ParseError
    }

    /// <summary>Reads the FinTS syntax byte by byte and tells where each byte belongs.</summary>
    public class FinSegmentScanner
    {
        private bool m_fEscape;
        private bool m_fInBinLength;
        private int m_nBinLengthDigits;

        public FinSegmentScanner()
        {
            DEG = 1; GD = 1; PrevDEG = 1; PrevGD = 1;
            State = FinSegmentScannerState.Vanilla;
        }

        public FinSegmentScannerState State { get; private set; }
        public int DEG { get; private set; }
        public int GD { get; private set; }
        public int PrevDEG { get; private set; }
        public int PrevGD { get; private set; }
        public int BinLength { get; private set; }
        /// <summary>Bytes of the segment so far, counting the raw binary data announced.</summary>
        public int Length { get; private set; }
        public bool EndOfSegment { get { return State == FinSegmentScannerState.EndOfSegment; } }

        public FinSegmentScannerState Scan(byte b)
        {
            if (State == FinSegmentScannerState.EndOfSegment || State == FinSegmentScannerState.ParseError)
                return State;
            Length++;
            if (m_fEscape)
            {
                m_fEscape = false;
                return State = FinSegmentScannerState.Vanilla;
            }
            if (m_fInBinLength)
            {
                if (b == (byte)'@' && m_nBinLengthDigits > 0)
                {
                    m_fInBinLength = false;
                    Length += BinLength;
                    return State = FinSegmentScannerState.AfterBinLength;
                }
                if (b < (byte)'0' || b > (byte)'9' || m_nBinLengthDigits >= 9)
                    return State = FinSegmentScannerState.ParseError;
                BinLength = BinLength * 10 + (b - (byte)'0');
                m_nBinLengthDigits++;
                return State = FinSegmentScannerState.InBinLength;
            }
            switch ((char)b)
            {
                case '?':
                    m_fEscape = true;
                    return State = FinSegmentScannerState.Escape;
                case '@':
                    m_fInBinLength = true;
                    m_nBinLengthDigits = 0;
                    BinLength = 0;
                    return State = FinSegmentScannerState.InBinLength;
                case '+':
                    PrevDEG = DEG; PrevGD = GD;
                    DEG++; GD = 1;
                    return State = FinSegmentScannerState.StartElement;
                case ':':
                    PrevDEG = DEG; PrevGD = GD;
                    GD++;
                    return State = FinSegmentScannerState.StartElement;
                case '\'':
                    return State = FinSegmentScannerState.EndOfSegment;
                default:
                    return State = FinSegmentScannerState.Vanilla;
            }
        }
    }

    /// <summary>Character conversions FinTS and DTA need.</summary>
    public static class FinConvert
    {
        public static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        /// <summary>Text as DTA allows it: capitals, digits, blank and . , &amp; - / + * $ %; umlauts as Ä Ö Ü ß or spelled out.</summary>
        public static string ToDta(string s, bool fWithUmlaut)
        {
            if (s == null)
                return null;
            var sb = new StringBuilder(s.Length);
            foreach (char c0 in s)
            {
                char c = char.ToUpperInvariant(c0);
                switch (c)
                {
                    case 'Ä': sb.Append(fWithUmlaut ? "Ä" : "AE"); continue;
                    case 'Ö': sb.Append(fWithUmlaut ? "Ö" : "OE"); continue;
                    case 'Ü': sb.Append(fWithUmlaut ? "Ü" : "UE"); continue;
                    case 'ß': sb.Append(fWithUmlaut ? "ß" : "SS"); continue;
                }
                if ((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || " .,&-/+*$%".IndexOf(c) >= 0)
                    sb.Append(c);
                else
                    sb.Append(' ');
            }
            return sb.ToString();
        }

        /// <summary>DTA text read back; the DTA character set is a subset of what .NET strings hold.</summary>
        public static string FromDta(string s) { return s; }
    }

    public static class FinUtil
    {
        /// <summary>Compares account numbers as numbers: leading zeros do not count.</summary>
        public static int CompareAcctNo(string a, string b)
        {
            return string.CompareOrdinal(a.TrimStart('0'), b.TrimStart('0'));
        }

        public static bool IsDigits(string s)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            foreach (char c in s)
                if (c < '0' || c > '9')
                    return false;
            return true;
        }

        public static bool IsUpperOrDigits(string s)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            foreach (char c in s)
                if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')))
                    return false;
            return true;
        }

        public static int DigitCount(string s)
        {
            int n = 0;
            if (s != null)
                foreach (char c in s)
                    if (c >= '0' && c <= '9')
                        n++;
            return n;
        }

        public static int TryParseInt32(string s, int nDefault)
        {
            int n;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : nDefault;
        }

        public static byte[] CopyBytes(byte[] vb, int nOffset, int nLength)
        {
            byte[] r = new byte[nLength];
            Buffer.BlockCopy(vb, nOffset, r, 0, nLength);
            return r;
        }
    }

    /// <summary>Segment names of the FinTS specification.</summary>
    public static class HBCI
    {
        public static class Segm
        {
            public const string HKCCS = "HKCCS", HKCCM = "HKCCM", HKCSE = "HKCSE", HKCME = "HKCME", HKCUM = "HKCUM";
            public const string HKDSE = "HKDSE", HKDME = "HKDME", HKBSE = "HKBSE", HKBME = "HKBME", HKDSC = "HKDSC", HKDMC = "HKDMC";
            public const string HKCDE = "HKCDE", HKCDL = "HKCDL", HKCDN = "HKCDN";
        }

        public static class VerSegm
        {
            public const string HIDMES = "HIDMES";
        }
    }
}
#endif
