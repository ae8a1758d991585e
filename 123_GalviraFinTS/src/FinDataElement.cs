/*
 * One value of a segment, held either as text or as a byte buffer, never both. Every typed setter
 * and constructor checks its input, converts it to text and stores it through _SetStringData,
 * which drops any buffer; _SetBinaryData in turn drops any text. Typed getters parse the text back
 * and raise InvalidOperationException when no text is held, including when a buffer is held
 * instead. SetPos records the element's group position and its position within the group.
 */
using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
    public class FinDataElement
    {
        // private data:

        private int m_nDEG; // Data Element Group Position
        private int m_nGD; // Group Data Position
        private string m_sStringData;
        private FinByteBuffer m_aByteBuffer;

        // public members:

        /// <summary>
        /// Datenlänge in Zeichenposition bzw. Anzahl Bytes, bei Dateninhalt IsBinary.
        /// 0 bei Dateninhalt IsNull.
        /// </summary>
        public int Length
        {
            get
            {
                // Text length counts characters and buffer length counts bytes. Only one of the
                // two fields is ever set, so the order of these checks does not matter.
                if (m_sStringData != null)
                {
                    return m_sStringData.Length;
                }
                else if (m_aByteBuffer != null)
                {
                    return m_aByteBuffer.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>String-Dateninhalt.</summary>
        public string StringData
        {
            get
            {
                if (m_sStringData == null)
                {
                    // Raises InvalidOperationException for binary content as well as for no
                    // content.
                    throw new System.InvalidOperationException();
                }
                return m_sStringData;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                _SetStringData(value); // StringData
            }
        }

        /// <summary>Byte-Buffer-Dateninhalt. </summary>
        public FinByteBuffer BinaryData
        {
            get
            {
                if (m_aByteBuffer == null)
                {
                    throw new InvalidOperationException();
                }
                return m_aByteBuffer;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                _SetBinaryData(value); // BinaryData
            }
        }

        /// <summary>String-Dateninhalt, konvertiert aus DTA-Zeichencodierung. </summary>
        public string DtaData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new System.InvalidOperationException();
                }
                // Text is stored in converted DTA form, so it is converted back on every read.
                return FinConvert.FromDta(m_sStringData);
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                _SetDtaData(value); // DtaData
            }
        }

        /// <summary>Integer-Dateninhalt, konvertiert aus StringData.</summary>
        public int IntegerData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new InvalidOperationException();
                }
                int nInteger = 0;
                // Digits only, with no sign or blanks. "0042" gives 42, "" gives 0, "-5" or " 7"
                // raises FormatException, and a value above int.MaxValue raises OverflowException
                // from the checked arithmetic.
                foreach (char ch in m_sStringData)
                {
                    if (ch < '0' || ch > '9')
                    {
                        throw new FormatException();
                    }
                    nInteger = checked(nInteger * 10);
                    nInteger = checked(nInteger + (ch - '0'));
                }
                return nInteger;
            }
            set
            {
                // Negative values are rejected, matching the getter, which accepts no sign.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                _SetIntegerData(value); // IntegerData
            }
        }

        /// <summary>Long Integer-Dateninhalt, konvertiert aus StringData.</summary>
        public long LongIntegerData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new InvalidOperationException();
                }
                // Same digit parsing as IntegerData, with the long range.
                long nInteger = 0;
                foreach (char ch in m_sStringData)
                {
                    if (ch < '0' || ch > '9')
                    {
                        throw new FormatException();
                    }
                    nInteger = checked(nInteger * 10);
                    nInteger = checked(nInteger + (ch - '0'));
                }
                return nInteger;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                _SetLongIntegerData(value); // LongIntegerData
            }
        }

        /// <summary>Decimal-Dateninhalt, konvertiert aus StringData. </summary>
        public decimal DecimalData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new System.InvalidOperationException();
                }
                // The text form is whatever SwiftAmt.Format writes and SwiftAmt.Parse reads.
                return SwiftAmt.Parse(m_sStringData);
            }
            set
            {
                // Accepted range is 0 to 99999999999999 (fourteen nines), inclusive.
                if (value < (Decimal)0 || value > (Decimal)99999999999999L)
                {
                    throw new ArgumentOutOfRangeException();
                }
                _SetDecimalData(value); // DecimalData
            }
        }

        /// <summary>Boolean-Dateninhalt, als "J" verschlüsselt. </summary>
        public bool BoolData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new System.InvalidOperationException();
                }
                else
                {
                    // Empty or multi-character text raises FormatException.
                    if (m_sStringData.Length != 1)
                    {
                        throw new System.FormatException();
                    }
                    // 'J', 'Y', '2' and '3' read as true; every other single character, e.g. "N",
                    // reads as false.
                    switch (m_sStringData[0])
                    {
                        case 'J':
                        case 'Y':
                        case '2': // HKEKA
                        case '3': // HKEKA
                            return true;
                        default:
                            return false;
                    }
                }
            }
            set
            {
                // Written as "J" or "N", both of which read back correctly.
                _SetBoolData(value); // BoolData
            }
        }

        /// <summary>SwiftDate-Dateninhalt. </summary>
        public SwiftDate DateData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new System.InvalidOperationException();
                }
                // Parsed with the same BacsYYYY format that _SetDateData writes.
                return SwiftDate.Parse(m_sStringData, SwiftDateFormat.BacsYYYY);
            }
            set
            {
                _SetDateData(value); // DateData
            }
        }

        /// <summary>SwiftTime-Dateninhalt. </summary>
        public SwiftTime TimeData
        {
            get
            {
                if (m_sStringData == null)
                {
                    throw new System.InvalidOperationException();
                }
                return SwiftTime.Parse(m_sStringData);
            }
            set
            {
                _SetTimeData(value); // TimeData
            }
        }

        /// <summary>
        /// Byte-Array-Dateninhalt.
        /// ACHTUNG! Dieses Array enthält nicht notwendigerweise nur das Datenelement,
        /// sondern den gesamten Byte-Buffer, von dem die Datenelement-Daten nur einen Abschnitt darstellen.
        /// Beispielsweise wird bei FinParser-empfangenem DD-Datenelement der ganze Empfangs-Buffer referenziert;
        /// die Datenelement-Länge in BinaryData.Length relativ zum Offset in BinaryData.Offset.
        /// </summary>
        public byte[] BinaryDataArray
        {
            get
            {
                if (m_aByteBuffer == null)
                {
                    throw new System.InvalidOperationException();
                }
                // Returns the whole backing array. The element's own bytes are only the
                // BinaryDataLength bytes starting at BinaryDataOffset.
                return m_aByteBuffer.Bytes;
            }
        }

        /// <summary>
        /// Positionsoffset im Byte-Array des Byte-Buffer-Dateninhalts.
        /// </summary>
        public int BinaryDataOffset
        {
            get
            {
                if (m_aByteBuffer == null)
                {
                    throw new System.InvalidOperationException();
                }
                return m_aByteBuffer.Offset;
            }
        }

        /// <summary>
        /// Anzahl Bytes des Byte-Buffers.
        /// Kann auch anders als BinaryDataArray.Length sein; (siehe dortige Anmerkung).
        /// </summary>
        public int BinaryDataLength
        {
            get
            {
                if (m_aByteBuffer == null)
                {
                    throw new System.InvalidOperationException();
                }
                return m_aByteBuffer.Length;
            }
        }

        /// <summary>
        /// Dateninhalt als Bytes setzen.
        /// </summary>
        public void SetBinaryData(byte[] vbBinaryData)
        {
            if (vbBinaryData == null)
            {
                throw new ArgumentNullException();
            }
            _SetBinaryData(new FinByteBuffer(vbBinaryData)); // byte[] >> BinaryData
        }

        /// <summary>
        /// Dateninhalt als Bytes setzen. Angabe Arrayoffset und -länge.
        /// </summary>
        public void SetBinaryData(byte[] vbBinaryData, int nOffset, int nLength)
        {
            if (vbBinaryData == null)
            {
                throw new ArgumentNullException();
            }
            // The range must fit inside the array. For a 10-byte array, offset 4 with length 6
            // passes, while length 7 raises ArgumentOutOfRangeException; zero length is allowed.
            if ((nOffset < 0) || (nLength < 0) || (nOffset + nLength > vbBinaryData.Length))
            {
                throw new ArgumentOutOfRangeException();
            }
            _SetBinaryData(new FinByteBuffer(vbBinaryData, nOffset, nLength));
            // byte[],Offset,Length >> BinaryData
        }

        /// <summary>Dateninhalt null. </summary>
        public bool IsNull
        { get { return m_sStringData == null && m_aByteBuffer == null; } }
        /// <summary>String-Dateninhalt. </summary>
        public bool IsStringData
        { get { return m_sStringData != null; } }
        /// <summary>Byte-Buffer-Dateninhalt. </summary>
        public bool IsBinaryData
        { get { return m_aByteBuffer != null; } }

        // constructors:

        public FinDataElement()
        {
        }

        /// <summary>
        /// Each typed constructor applies the same checks as the matching property setter.
        /// </summary>
        public FinDataElement(string sStringData)
        {
            if (sStringData == null)
            {
                throw new ArgumentNullException();
            }
            _SetStringData(sStringData); // StringData
        }

        /// <summary>
        /// Zero is allowed and stored as "0".
        /// </summary>
        public FinDataElement(int nIntegerData)
        {
            if (nIntegerData < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            _SetIntegerData(nIntegerData); // IntegerData
        }

        public FinDataElement(long nLongIntegerData)
        {
            if (nLongIntegerData < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            _SetLongIntegerData(nLongIntegerData); // LongIntegerData
        }

        public FinDataElement(decimal nDecimalData)
        {
            if (nDecimalData < (Decimal)0 || nDecimalData > (Decimal)99999999999999L)
            {
                throw new ArgumentOutOfRangeException();
            }
            _SetDecimalData(nDecimalData); // DecimalData
        }

        public FinDataElement(bool fBoolData)
        {
            _SetBoolData(fBoolData); // BoolData
        }

        public FinDataElement(SwiftDate aDate)
        {
            _SetDateData(aDate); // DateData
        }

        public FinDataElement(SwiftTime aTime)
        {
            _SetTimeData(aTime); // TimeData
        }

        public FinDataElement(FinByteBuffer aByteBuffer)
        {
            if (aByteBuffer == null)
            {
                throw new ArgumentNullException();
            }
            _SetBinaryData(aByteBuffer); // BinaryData
        }

        public FinDataElement(byte[] vbBinaryData)
        {
            // Delegates to SetBinaryData, so a null array raises ArgumentNullException as with
            // that method.
            SetBinaryData(vbBinaryData); // byte[] >> BinaryData
        }

        public FinDataElement(byte[] vbBinaryData, int nOffset, int nLength)
        {
            SetBinaryData(vbBinaryData, nOffset, nLength);
            // byte[],Offset,Length >> BinaryData
        }

        // implementation methods:

        private void _SetStringData(string sStringData)
        {
            // Assigning both fields here keeps text and buffer mutually exclusive.
            m_sStringData = sStringData; m_aByteBuffer = null;
        }

        private void _SetDtaData(string sStringData)
        {
            _SetStringData(FinConvert.ToDta(sStringData, true));
        }

        private void _SetIntegerData(int nIntegerData)
        {
            // No padding is added: 42 is stored as "42".
            _SetStringData(nIntegerData.ToString());
        }

        private void _SetLongIntegerData(long nLongIntegerData)
        {
            _SetStringData(nLongIntegerData.ToString());
        }

        private void _SetDecimalData(decimal nDecimalData)
        {
            _SetStringData(SwiftAmt.Format(nDecimalData));
        }

        private void _SetBoolData(bool fBoolData)
        {
            // "J"/"N" is the only form written, even though BoolData also reads 'Y', '2' and '3'
            // as true.
            _SetStringData(fBoolData ? "J" : "N");
        }

        private void _SetDateData(SwiftDate aDate)
        {
            // Written in BacsYYYY so DateData can parse it back.
            _SetStringData(aDate.ToString(SwiftDateFormat.BacsYYYY));
        }

        private void _SetTimeData(SwiftTime aTime)
        {
            _SetStringData(aTime.ToString());
        }

        private void _SetBinaryData(FinByteBuffer aByteBuffer)
        {
            m_sStringData = null; m_aByteBuffer = aByteBuffer;
        }

        // internal methods:

        internal void SetPos(int nDEG, int nGD)
        {
            // Positions are 1-based; 0 or negative values raise ArgumentOutOfRangeException and
            // leave the previous positions unchanged.
            if ((nDEG <= 0) || (nGD <= 0))
            {
                throw new ArgumentOutOfRangeException();
            }
            m_nDEG = nDEG; m_nGD = nGD;
        }

        /// <summary>Data Element Group Position, int.</summary>
        public int DEG
        {
            get { return m_nDEG; }
        }

        /// <summary>Group Data Position, int.</summary>
        public int GD
        {
            get { return m_nGD; }
        }
    }
}
