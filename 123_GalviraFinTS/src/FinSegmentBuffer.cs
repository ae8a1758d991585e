using System;
using System.IO;
using System.Text;

namespace Galvira.FinTS
{
    /// <summary>
    /// Represents the sequence of raw bytes for a single FinSegment.
    /// </summary>
    public class FinSegmentBuffer : FinByteBuffer
    {
        /// <summary>
        /// The SegmentType property is the segment code of the segment (e. g. "HNHBS").
        /// Returns null if the internal buffer is emty.
        /// </summary>
        public string SegmentType
        {
            get
            {
                // An empty buffer has no type; data without any delimiter throws instead.
                if (Length == 0)
                    return null;
                StringBuilder aType = new StringBuilder(6);
                byte[] aBytes = this.Bytes;
                int nStart = Offset;
                int nEnd = Offset + Length;
                for (int i = nStart; i < nEnd; i++)
                {
                    char c = (char)aBytes[i];
                    // The type ends at the first ':', '+' or '\'', so "HNHBS:1:1+" gives "HNHBS".
                    if (c == ':' || c == '+' || c == '\'')
                        return aType.ToString();
                    aType.Append(c);
                }
                throw new FinParseException(FinParseExceptionCode.ScannerException, "Invalid segment data.");
            }
        }

        /// <summary>
        /// Reads all the bytes of one segment from the given stream. If fSkipLeadingWhitespace is true,
        /// any whitespace before the segment is skipped; otherwise the first byte must be the start of
        /// a segment. Returns a FinSegmentBuffer containing the segment, or null if the stream ended
        /// before any segment data.
        /// </summary>
        public static FinSegmentBuffer Read(Stream aStream, int nMaxSize, bool fSkipLeadingWhitespace)
        {
            if (aStream == null)
                throw new ArgumentNullException();
            if (nMaxSize <= 0)
                throw new ArgumentOutOfRangeException();
            FinSegmentBuffer aBuffer = new FinSegmentBuffer();
            if (aBuffer._Read(aStream, nMaxSize, fSkipLeadingWhitespace))
                return aBuffer;
            return null;
        }

        /// <summary>
        /// Isolates the data for the segment in the given buffer. Since no
        /// segment size is passed to this method, the data is scanned byte-by-byte which can
        /// be slower than Read() which returns only when a segment size can be used to
        /// quickly extract data from a stream.
        /// </summary>
        public static FinSegmentBuffer Scan(byte[] vbBytes, int nOffset, int nLength)
        {
            FinSegmentScanner aScanner = new FinSegmentScanner();
            int nSrcPos = nOffset;
            while (!aScanner.EndOfSegment)
            {
                // Running out of data before the segment ends throws; the input is never read past
                // nLength.
                if (nLength == 0)
                    throw new FinParseException(FinParseExceptionCode.IncompleteSegment, "End of data inside of segment.");
                byte b = vbBytes[nSrcPos++];
                nLength--;
                if (aScanner.Scan(b) == FinSegmentScannerState.AfterBinLength)
                {
                    // Binary data is skipped as a whole, so delimiters inside it do not end the
                    // segment.
                    if (aScanner.BinLength > nLength)
                        throw new FinParseException(FinParseExceptionCode.IncompleteSegment, "End of data inside of binary data element.");
                    nSrcPos += aScanner.BinLength;
                    nLength -= aScanner.BinLength;
                }
            }
            // The buffer shares the caller's array and is not a copy.
            return new FinSegmentBuffer(vbBytes, nOffset, aScanner.Length);
        }

        /// <summary>
        /// Returns a masked copy of the raw data. Control characters are replaced by '·', and
        /// the content of the following data elements is replaced by '·' as well:
        /// 1) Data element 4 of HNSHA
        /// 2) Data element 2 of HKPAE and DKPAE
        /// 3) Data element 2 of HNVSD
        /// </summary>
        public override string ToString()
        {
            byte[] aBytes = this.Bytes;
            char[] vchSeg = new char[this.Length];
            for (int i = 0; i < this.Length; i++)
            {
                byte b = aBytes[Offset + i];
                // Bytes below 32 are shown as '·', except for LF and CR.
                vchSeg[i] = (b >= 32 || b == 10 ||
                    b == 13 ? (char)b : '·');
            }
            // Masking happens after control characters are replaced, so both apply to the result.
            switch (this.SegmentType)
            {
                case "HNSHA":
                    _MaskElement(vchSeg, 4, 1);
                    break;
                case "HKPAE":
                case "DKPAE":
                    _MaskElement(vchSeg, 2, 1);
                    break;
                case "HNVSD":
                    _MaskElement(vchSeg, 2, 1);
                    break;
            }
            return new string(vchSeg);
        }

        internal FinSegmentBuffer()
        {
        }

        internal FinSegmentBuffer(int nInitialCapacity)
            : base(nInitialCapacity)
        {
        }

        internal FinSegmentBuffer(byte[] vbBytes, int nOffset, int nLength)
            : base(vbBytes, nOffset, nLength)
        {
        }

        /// <summary>
        /// Reads the bytes of one segment from the stream and appends them to this buffer.
        /// </summary>
        /// <returns>
        /// Returns true if a segment was read; false if the stream ended before any segment data.
        /// </returns>
        private bool _Read(Stream aStream, int nMaxSize, bool fSkipLeadingWhitespace)
        {
            FinSegmentScanner aScanner = new FinSegmentScanner();
            int nByte = aStream.ReadByte();
            if (fSkipLeadingWhitespace)
            {
                while (nByte >= 0 && Char.IsWhiteSpace((char)nByte))
                    nByte = aStream.ReadByte();
            }
            if (nByte < 0)
                return false;
            do
            {
                // nMaxSize counts down for both normal and binary bytes, so the whole segment,
                // including binary data, must fit.
                if (nMaxSize == 0)
                    throw new FinParseException(FinParseExceptionCode.TooBig, "FinSegment exceeds allowed max size.");
                AppendByte((byte)nByte);
                nMaxSize--;
                aScanner.Scan((byte)nByte);
                if (aScanner.EndOfSegment)
                    return true;
                if (aScanner.State == FinSegmentScannerState.ParseError)
                    throw new FinParseException(FinParseExceptionCode.ScannerException, "FinSegment data is completely malformed.");
                if (aScanner.State == FinSegmentScannerState.AfterBinLength && aScanner.BinLength > 0)
                {
                    // The binary length is checked before reading, so a large declared length
                    // cannot make the buffer grow past the maximum.
                    if (aScanner.BinLength > nMaxSize)
                        throw new FinParseException(FinParseExceptionCode.TooBig, "Binary size exceeds allowed max segment size.");
                    int nAppended = AppendByteStream(aStream, aScanner.BinLength);
                    // A stream that ends inside binary data throws instead of returning a short
                    // segment.
                    if (nAppended < aScanner.BinLength)
                        throw new FinParseException(FinParseExceptionCode.IncompleteSegment, "End of data inside of binary data element.");
                    nMaxSize -= aScanner.BinLength;
                }
                nByte = aStream.ReadByte();
            }
            while (nByte >= 0);
            // A stream that ends after segment data has started but before its end is always an
            // error.
            throw new FinParseException(FinParseExceptionCode.IncompleteSegment, "End of data inside of segment.");
        }

        /// <summary>
        /// Masks the specified data element.
        /// </summary>
        /// <param name="vchSeg">
        /// The segment to mask.
        /// </param>
        /// <param name="nDEG">
        /// The data element to mask.
        /// </param>
        /// <param name="nGD">
        /// The group within nDEG to mask (usually 1).
        /// </param>
        private static void _MaskElement(char[] vchSeg, int nDEG, int nGD)
        {
            FinSegmentScanner aScanner = new FinSegmentScanner();
            bool fMask = false;
            for (int i = 0; i < vchSeg.Length; i++)
            {
                FinSegmentScannerState nState = aScanner.Scan((byte)vchSeg[i]);
                switch (nState)
                {
                    case FinSegmentScannerState.StartElement:
                        if (fMask)
                            return;		// Segmentspezifikum: Nur einen Elementinhalt ausblenden
                        if (aScanner.DEG == nDEG && aScanner.GD == nGD)
                            fMask = true;
                        break;
                    case FinSegmentScannerState.AfterBinLength:
                        if (fMask)
                        {
                            for (int j = i + 1, nEnd = j + aScanner.BinLength; j < nEnd; )
                                vchSeg[j++] = '·';
                        }
                        // The binary length is skipped without scanning it, so the bytes inside
                        // can never be taken for delimiters.
                        i += aScanner.BinLength;
                        break;
                    case FinSegmentScannerState.Vanilla:
                        if (fMask)
                            vchSeg[i] = '·';
                        break;
                    case FinSegmentScannerState.ParseError:
                    case FinSegmentScannerState.EndOfSegment:
                        return;		// Beendigung
                }
            }
        }
    }
}
