/*
 * Stores one segment as a list of data elements kept sorted by position: data element group first,
 * then group data element. Lookups and inserts use binary search on that list. ParseBytes builds
 * the list by feeding a FinSegmentScanner byte by byte. GenerateBytes writes it back with '+'
 * between groups, ':' between elements, '?' escapes, '@length@' binary prefixes and a closing
 * apostrophe. Group 1 is the header, holding type, segment number, version and reference segment
 * number at elements 1 to 4. Typed getters and setters convert single elements, and helpers read
 * or write amounts, accounts and balances spread over consecutive elements.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Galvira.Swift;

namespace Galvira.FinTS
{
  public class FinSegment
  {
    public FinSegment()
    {
    }
    
    /// <summary>
    /// Writes the header in order: the type (1 to 6 characters), the segment number as the string
    /// "0", and the version (0 to 999).
    /// </summary>
    public FinSegment(string sSegmentType, int nSegmentVersion)
    {
      if (sSegmentType == null)
      {
        throw new ArgumentNullException();
      }

      if (sSegmentType.Length == 0 || sSegmentType.Length > 6)
      {
        throw new ArgumentOutOfRangeException();
      }

      if (nSegmentVersion < 0 || nSegmentVersion > 999)
      {
        throw new ArgumentOutOfRangeException();
      }

      SetStringElement(1, 1, sSegmentType);
      SetStringElement(1, 2, "0");
      SetIntegerElement(1, 3, nSegmentVersion);
    }
    
    public string Type
    {
      get
      {
        return GetStringElement(1, 1);
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException();
        }

        // Same length limit as the constructor.
        if (value.Length == 0 || value.Length > 6)
        {
          throw new ArgumentOutOfRangeException();
        }

        SetStringElement(1, 1, value);
      }
    }

    /// <summary>
    /// Reads 0 when element 1:2 is absent. The setter accepts only 1 to 999, so the "0" written by
    /// the constructor cannot be restored through it.
    /// </summary>
    public int SegNo
    {
      get
      {
        return GetIntegerElement(1, 2);
      }
      set
      {
        if (value < 1 || value > 999)
        {
          throw new ArgumentOutOfRangeException();
        }

        SetIntegerElement(1, 2, value);
      }
    }
    
    public int Version
    {
      get
      {
        return GetIntegerElement(1, 3);
      }
      set
      {
        if (value < 0 || value > 999)
        {
          throw new ArgumentOutOfRangeException();
        }

        SetIntegerElement(1, 3, value);
      }
    }
    
    /// <summary>
    /// An absent reference segment number reads as 0.
    /// </summary>
    public int RefSegNo
    {
      get
      {
        return GetIntegerElement(1, 4);
      }
      set
      {
        if (value < 1 || value > 999)
        {
          throw new ArgumentOutOfRangeException();
        }

        SetIntegerElement(1, 4, value);
      }
    }
    
    /// <summary>
    /// Returns the internal list itself, so changes made through it skip the position ordering that
    /// _Insert maintains.
    /// </summary>
    public IList Elements
    {
      get
      {
        return m_vaDataElement;
      }
    }

    /// <summary>
    /// The list is sorted, so its last entry has the highest position and its DEG is the highest
    /// group in use.
    /// </summary>
    public int MaxDEG
    {
      get
      {
        FinDataElement mvaMaxDE = m_vaDataElement[m_vaDataElement.Count - 1];

        return mvaMaxDE.DEG;
      }
    }

    public int MaxGD(int nDEG)
    {
      if (nDEG < 1)
      {
        throw new ArgumentOutOfRangeException();
      }

      // Get GD of the last DE before the first DEG after given DEG..

      int nIndex = _Locate(nDEG+1, 1);
      // The index is the insertion point of (nDEG+1, 1), so the element before it is the last one
      // at or before nDEG. If nIndex is 0 there is no element before it, so the result is 0.
      if (nIndex == 0)
      {
        return 0;
      }

      // Only an element inside nDEG counts; if the preceding element belongs to an earlier group,
      // nDEG has no elements. Example: with elements at 2:1, 2:3 and 4:1 and nDEG 2, (3,1) locates
      // to index 2, the element before it is 2:3, and the result is 3.
      FinDataElement mvaDE = m_vaDataElement[nIndex-1];

      if (mvaDE.DEG == nDEG)
      {
        return mvaDE.GD;
      }
      
      return 0;
    }
        
    public FinDataElement this[int nDEG, int nGD]
    {
      get
      {
        return GetDataElement(nDEG, nGD);
      }
      set
      {
        SetDataElement(nDEG, nGD, value);
      }
    }

    public int ParseBytes(FinByteBuffer aBuffer)
    {
      return ParseBytes(aBuffer.Bytes, aBuffer.Offset, aBuffer.Length);
    }
    
    /// <summary>
    /// Replaces all existing elements with those parsed from nLength bytes starting at nOffset.
    /// </summary>
    public int ParseBytes(byte[] vbSegmentBytes, int nOffset, int nLength)
    {
      if (vbSegmentBytes == null)
      {
        throw new ArgumentNullException();
      }

      if (nOffset < 0 || nLength < 0 || nOffset+nLength > vbSegmentBytes.Length)
      {
        throw new ArgumentOutOfRangeException();
      }

      m_vaDataElement.Clear();

      // Set up scanner:

      FinSegmentScanner mvaScanner = new FinSegmentScanner();

      // Set up reusable byte buffer:

      StringBuilder mvaReusableStringBuffer = new StringBuilder(1024);

      // Scan all bytes:

      while (mvaScanner.State != FinSegmentScannerState.EndOfSegment)
      {
        // Running out of bytes before the scanner reports the end of the segment means the segment
        // was cut off.
        if (nLength == 0)
        {
          // Reached end of data without end-of-segment marker; indicates
          // incomplete data at end of stream..

          throw new FinParseException(FinParseExceptionCode.IncompleteSegment, "End of data inside of segment.");
        }

        byte chByte = vbSegmentBytes[nOffset++];

        nLength--;

        FinSegmentScannerState nState = mvaScanner.Scan(chByte);

        switch(nState)
        {
          case FinSegmentScannerState.Vanilla:

            // Ordinary bytes collect in the buffer, each widened to a char, until a separator
            // marks the end of the element.
            mvaReusableStringBuffer.Append((char)chByte);
            break;
          
          case FinSegmentScannerState.StartElement:

            // A separator closes the previous element, whose position the scanner now reports as
            // PrevDEG and PrevGD. Empty elements are not stored, so they later read as absent.
            if (mvaReusableStringBuffer.Length > 0)
            {
              _AddStringElement(mvaReusableStringBuffer.ToString(), mvaScanner.PrevDEG, mvaScanner.PrevGD);
              mvaReusableStringBuffer.Length = 0;
            }
            break;

          case FinSegmentScannerState.EndOfSegment:

            // The last element has no separator after it, so it is flushed here under the current
            // position.
            if (mvaReusableStringBuffer.Length > 0)
            {
              _AddStringElement(mvaReusableStringBuffer.ToString(), mvaScanner.DEG, mvaScanner.GD);
              mvaReusableStringBuffer.Length = 0;
            }
            break;

          case FinSegmentScannerState.AfterBinLength:

            // The binary payload is copied in one step and then skipped, so its bytes never reach
            // the scanner and may contain separator characters. A declared length longer than the
            // remaining data is treated as truncation.
            if (mvaScanner.BinLength > nLength)
            {
              throw new FinParseException(FinParseExceptionCode.IncompleteSegment, "End of data inside of segment.");
            }

            _AddBinaryElement(vbSegmentBytes, nOffset, mvaScanner.BinLength, mvaScanner.DEG, mvaScanner.GD);

            nOffset += mvaScanner.BinLength;
            nLength -= mvaScanner.BinLength;
            break;

          case FinSegmentScannerState.ParseError:

            throw new FinParseException(FinParseExceptionCode.ScannerException, "FinSegment data is completely malformed.");
        }
      }

      // The result is the scanner's Length value, not nLength.
      return mvaScanner.Length;
    }

    public FinSegmentBuffer GenerateBytes()
    {
      FinSegmentBuffer mvbResult = new FinSegmentBuffer();

      // Writing starts at 1:1, so separators are emitted only to move forward. Example: elements
      // whose text is HKTAB, 0 and 4 at 1:1 to 1:3, plus 1 at 2:1, produce HKTAB:0:4+1'.
      int nPrevDEG = 1;
      int nPrevGD = 1;

      foreach (FinDataElement mvaDE in m_vaDataElement)
      {
        // Seek to proper DEG:

        while (mvaDE.DEG > nPrevDEG)
        {
          // Each group step writes '+' and resets the element counter, so a gap between groups
          // leaves empty groups; going from 1:3 to 3:1 writes "++".
          mvbResult.AppendByte((byte)'+');
          nPrevDEG++;
          nPrevGD = 1;
        }

        // Seek to proper GD:

        while (mvaDE.GD > nPrevGD)
        {
          // Skipped elements inside a group become empty ones; going from 2:1 to 2:3 writes "::".
          mvbResult.AppendByte((byte)':');
          nPrevGD++;
        }

        // Append data:

        if (mvaDE.IsStringData)
        {
          string sStringData = mvaDE.StringData;

          for (int i=0; i < sStringData.Length; i++)
          {
            byte chByte = (byte)sStringData[i];

            // The five syntax characters get a '?' prefix so that the parser reads them as data;
            // "a+b" is written as a?+b.
            if (chByte == (byte)'?' || chByte == (byte)'+' || chByte == (byte)':' || chByte == (byte)'\'' || chByte == (byte)'@')
            {
              // Insert escape character:

              mvbResult.AppendByte((byte)'?');
            }

            mvbResult.AppendByte(chByte);
          }
        }
        else if (mvaDE.IsBinaryData)
        {
          // Binary data is framed as @length@ followed by the raw bytes without escaping, which
          // matches the parser's AfterBinLength handling.
          mvbResult.AppendByte((byte)'@');
          mvbResult.AppendString(mvaDE.BinaryDataLength.ToString());
          mvbResult.AppendByte((byte)'@');
          mvbResult.AppendByteBuffer(mvaDE.BinaryData);
        }
        else
        {
          throw new InvalidOperationException("Cannot generate segment bytes from null data element!");
        }
      }

      // Append end-of-segment marker:
      
      mvbResult.AppendByte((byte)'\'');

      return mvbResult;
    }

    /// <summary>
    /// Returns null when FinSegmentBuffer.Read yields no buffer. Otherwise it parses the buffer
    /// into a new segment, and a FinParseException from ParseBytes propagates to the caller.
    /// </summary>
    public static FinSegment Read(Stream aStream, int nMaxSize, bool fSkipWhitespace)
    {
      if (aStream == null)
      {
        throw new ArgumentNullException();
      }

      if (nMaxSize <= 0)
      {
        throw new ArgumentOutOfRangeException();
      }

      FinSegment aSegment = null;
      FinSegmentBuffer aSegmentBuffer = FinSegmentBuffer.Read(aStream, nMaxSize, fSkipWhitespace);

      if (aSegmentBuffer != null)
      {
        aSegment = new FinSegment();
        aSegment.ParseBytes(aSegmentBuffer.Bytes, aSegmentBuffer.Offset, aSegmentBuffer.Length);
      }

      return aSegment;
    }

    public void Write(Stream aStream)
    {
      if (aStream == null)
      {
        throw new ArgumentNullException();
      }

      // The bytes are generated again on every call; nothing is cached.
      FinSegmentBuffer aSegmentBuffer = GenerateBytes();

      aStream.Write(aSegmentBuffer.Bytes, aSegmentBuffer.Offset, aSegmentBuffer.Length);
    }

    public override string ToString()
    {
      FinSegmentBuffer aSegmentBuffer = GenerateBytes();

      return aSegmentBuffer.ToString();
    }

    public string GetStringElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return null;
      }

      return aDE.StringData;
    }
    
    /// <summary>
    /// Each setter wraps the value in a new FinDataElement and replaces any element already at that
    /// position.
    /// </summary>
    public void SetStringElement(int nDEG, int nGD, string sStringData)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(sStringData));
    }

    public FinByteBuffer GetBinaryElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return null;
      }

      return aDE.BinaryData;
    }
    
    public void SetBinaryElement(int nDEG, int nGD, FinByteBuffer aByteBuffer)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(aByteBuffer));
    }
    
    public void SetBinaryElement(int nDEG, int nGD, byte[] vbBytes, int nOffset, int nLength)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(vbBytes, nOffset, nLength));
    }
    
    public void SetBinaryElement(int nDEG, int nGD, byte[] vbBytes)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(vbBytes));
    }

    /// <summary>
    /// An absent element reads as 0, just like a stored zero; use ElementExists to tell the two
    /// apart.
    /// </summary>
    public int GetIntegerElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return 0;
      }

      return aDE.IntegerData;
    }
    
    public void SetIntegerElement(int nDEG, int nGD, int nIntegerData)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(nIntegerData));
    }

    public decimal GetDecimalElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return 0;
      }

      return aDE.DecimalData;
    }
    
    public void SetDecimalElement(int nDEG, int nGD, decimal nDecimalData)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(nDecimalData));
    }

    public bool GetBoolElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return false;
      }

      return aDE.BoolData;
    }
    
    public void SetBoolElement(int nDEG, int nGD, bool fBoolData)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(fBoolData));
    }

    public SwiftDate GetDateElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return new SwiftDate();
      }

      return aDE.DateData;
    }

    public void SetDateElement(int nDEG, int nGD, SwiftDate aDate)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(aDate));
    }

    public SwiftTime GetTimeElement(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return new SwiftTime();
      }

      return aDE.TimeData;
    }

    public void SetTimeElement(int nDEG, int nGD, SwiftTime aTime)
    {
      SetDataElement(nDEG, nGD, new FinDataElement(aTime));
    }
  
    /// <summary>
    /// Positions start at 1; zero or negative values throw before any search.
    /// </summary>
    public FinDataElement GetDataElement(int nDEG, int nGD)
    {
      if (nDEG <= 0 || nGD <= 0)
      {
        throw new ArgumentOutOfRangeException();
      }

      return _Find(nDEG, nGD);
    }

    public void SetDataElement(int nDEG, int nGD, FinDataElement de)
    {
      if (nDEG <= 0 || nGD <= 0)
      {
        throw new ArgumentOutOfRangeException();
      }

      if (Object.ReferenceEquals(de, null))
      {
        throw new ArgumentNullException();
      }

      // The position must be set before inserting, because _Locate compares elements only by
      // position.
      de.SetPos(nDEG, nGD);
      _Insert(de);
    }

    /// <summary>
    /// The value is read from nGD and the currency from nGD+1. An absent value gives
    /// SwiftAmt.NullAmt even if a currency is present.
    /// </summary>
    public SwiftAmt GetAmount(int nDEG, int nGD)
    {
      FinDataElement aDE = GetDataElement(nDEG, nGD);

      if (aDE == null)
      {
        return SwiftAmt.NullAmt;
      }

      return new SwiftAmt(aDE.DecimalData, GetStringElement(nDEG, nGD+1));
    }

    /// <summary>
    /// The direction flag at nGD+2 decides whether there is an amount at all: without it the result
    /// is NullAmt. Example: 100 at 4:1, EUR at 4:2 and D at 4:3 give -100 EUR; any flag other than
    /// D keeps the sign.
    /// </summary>
    public SwiftAmt GetSignedAmount(int nDEG, int nGD)
    {
      string sDirection = GetStringElement(nDEG, nGD+2);

      if (sDirection == null)
      {
        return SwiftAmt.NullAmt;
      }

      decimal nValue = GetDecimalElement(nDEG, nGD);

      if (sDirection == "D")
      {
        nValue = -nValue;
      }

      return new SwiftAmt(nValue, GetStringElement(nDEG, nGD+1));
    }
    
    public void SetAmount(int nDEG, int nGD, SwiftAmt aAmt)
    {
      // Writes no direction flag, so GetSignedAmount at the same position returns NullAmt unless a
      // flag is set separately.
      SetDecimalElement(nDEG, nGD, aAmt.Value);
      SetStringElement(nDEG, nGD+1, aAmt.Currency);
    }
    
    /// <summary>
    /// With a sub-account characteristic the layout is account number 1, characteristic 2, country
    /// 3, bank 4; without one, country and bank move to 2 and 3. The result is null only when every
    /// field read is absent.
    /// </summary>
    public FinAcct GetAccount(int nDEG, bool fWithSubAcctCharacteristic)
    {
      FinAcct mvaAcct = null;

      string sAcctNo;
      string sSubAcctCharacteristic;
      string sCountryCode;
      string sBankCode;
      
      if (fWithSubAcctCharacteristic)
      {
        sAcctNo                 = GetStringElement(nDEG, 1);
        sSubAcctCharacteristic  = GetStringElement(nDEG, 2);
        sCountryCode            = GetStringElement(nDEG, 3);
        sBankCode               = GetStringElement(nDEG, 4);
      }
      else
      {
        sAcctNo                 = GetStringElement(nDEG, 1);
        sSubAcctCharacteristic  = null;
        sCountryCode            = GetStringElement(nDEG, 2);
        sBankCode               = GetStringElement(nDEG, 3);
      }

      if (sAcctNo != null || sSubAcctCharacteristic != null || sCountryCode != null || sBankCode != null)
      {
        mvaAcct = new FinAcct(sAcctNo, sCountryCode, sBankCode);
        mvaAcct.SubAcctCharacteristic = sSubAcctCharacteristic;
      }

      return mvaAcct;
    }
    
    public void SetAccount(int nDEG, bool fWithSubAcctCharacteristic, FinAcct aAcct)
    {
      if (aAcct == null)
      {
        throw new ArgumentNullException();
      }

      SetStringElement(nDEG, 1, aAcct.AcctNo);

      if (fWithSubAcctCharacteristic)
      {
        // The characteristic slot is skipped when unset, but country and bank still go to elements
        // 3 and 4, matching the layout GetAccount reads.
        if (aAcct.SubAcctCharacteristic != null)
        {
          SetStringElement(nDEG, 2, aAcct.SubAcctCharacteristic);
        }

        SetStringElement(nDEG, 3, aAcct.CountryCode);
        SetStringElement(nDEG, 4, aAcct.BankCode);
      }
      else
      {
        // No sub account characteristic!

        SetStringElement(nDEG, 2, aAcct.CountryCode);
        SetStringElement(nDEG, 3, aAcct.BankCode);
      }
    }

    /// <summary>
    /// Reads six consecutive elements starting at nGD: IBAN, BIC, account number, characteristic,
    /// country, bank. The result is null when both IBAN and account number are absent, even if
    /// other fields are present.
    /// </summary>
    public FinAcct GetIntlAccount(int nDEG, int nGD)
    {
      FinAcct mvaAcct = new FinAcct();

      mvaAcct.IBAN = GetStringElement(nDEG, nGD++);
      mvaAcct.BIC = GetStringElement(nDEG, nGD++);
      mvaAcct.AcctNo = GetStringElement(nDEG, nGD++);
      mvaAcct.SubAcctCharacteristic = GetStringElement(nDEG, nGD++);
      mvaAcct.CountryCode = GetStringElement(nDEG, nGD++);
      mvaAcct.BankCode = GetStringElement(nDEG, nGD++);

      if (mvaAcct.IBAN != null || mvaAcct.AcctNo != null)
      {
        return mvaAcct;
      }

      return null;
    }

    public void SetIntlAccount(int nDEG, int nGD, FinAcct aAcct, bool fDomesticAcctAllowed)
    {
      // Null fields are skipped but nGD still advances, so each field stays at the offset
      // GetIntlAccount reads. The four domestic fields are written only when fDomesticAcctAllowed
      // is true.
      if (aAcct.IBAN != null)
      {
        SetStringElement(nDEG, nGD, aAcct.IBAN);
      }
      nGD++;

      if (aAcct.BIC != null)
      {
        SetStringElement(nDEG, nGD, aAcct.BIC);
      }
      nGD++;

      if (fDomesticAcctAllowed)
      {
        if (aAcct.AcctNo != null)
        {
          SetStringElement(nDEG, nGD, aAcct.AcctNo);
        }
        nGD++;

        if (aAcct.SubAcctCharacteristic != null)
        {
          SetStringElement(nDEG, nGD, aAcct.SubAcctCharacteristic);
        }
        nGD++;

        if (aAcct.CountryCode != null)
        {
          SetStringElement(nDEG, nGD, aAcct.CountryCode);
        }
        nGD++;

        if (aAcct.BankCode != null)
        {
          SetStringElement(nDEG, nGD, aAcct.BankCode);
        }
      }
    }

    /// <summary>
    /// Reads the direction, value, currency, date and optional time from nGD to nGD+4. Example with
    /// nGD 1: C, 250, EUR, a date and no fifth element give +250 EUR with no time; D instead of C
    /// gives -250. A missing direction returns null.
    /// </summary>
    public SwiftBalance GetBalance(int nDEG, int nGD = 1)
    {
      string sDirection = GetStringElement(nDEG, nGD);

      if (sDirection == null)
      {
        return null;
      }

      decimal nValue = GetDecimalElement(nDEG, nGD+1);

      if (sDirection == "D")
      {
        nValue = -nValue;
      }

      SwiftBalance aBalance = new SwiftBalance(nValue, GetStringElement(nDEG, nGD+2), GetDateElement(nDEG, nGD+3));

      if (ElementExists(nDEG, nGD+4))
      {
        aBalance.Time = GetTimeElement(nDEG, nGD+4);
      }

      return aBalance;
    }

    public bool ElementExists(int nDEG, int nGD)
    {
      if (nDEG <= 0 || nGD <= 0)
      {
        throw new ArgumentOutOfRangeException();
      }

      return ! Object.ReferenceEquals(_Find(nDEG, nGD), null);
    }

    ////////  PRIVATE IMPLEMENTATION  ////////////////////////////////////////

    private List<FinDataElement> m_vaDataElement = new List<FinDataElement>(100);

    /// <summary>
    /// Set by every _Locate call and read right after it by _Find and _Insert, so it describes only
    /// the latest search.
    /// </summary>
    private bool m_fExists;

    private int _Locate(FinDataElement aSoughtDE)
    {
      // The binary search with FinPositionComparer relies on the list being sorted by DEG and then
      // GD.
      int nIndex = m_vaDataElement.BinarySearch(0, m_vaDataElement.Count, aSoughtDE, FinPositionComparer.Singleton);

      if (nIndex < 0)
      {
        // No match, result is complement of insertion point:

        m_fExists = false;
        // For example, a search result of -3 becomes 2, the index where the element belongs.
        nIndex = ~nIndex;
      }
      else
      {
        // Found existing match:

        m_fExists = true;
      }

      return nIndex;
    }

    private int _Locate(int nDEG, int nGD)
    {
      // A probe element that carries only the position is enough, because the comparer looks at
      // nothing else.
      FinDataElement aSoughtDE = new FinDataElement();

      aSoughtDE.SetPos(nDEG, nGD);

      return _Locate(aSoughtDE);
    }

    private FinDataElement _Find(int nDEG, int nGD)
    {
      FinDataElement aDE = null;

      int nIndex = _Locate(nDEG, nGD);

      if (m_fExists)
      {
        aDE = m_vaDataElement[nIndex];
      }

      return aDE;
    }

    private void _Insert(FinDataElement aDE)
    {
      int nIndex = _Locate(aDE);

      if (m_fExists)
      {
        // An element already at the same position is replaced, so no position ever holds two
        // entries.
        m_vaDataElement[nIndex] = aDE;
      }
      else
      {
        m_vaDataElement.Insert(nIndex, aDE);
      }
    }

    /// <summary>
    /// Appends without searching, so the list stays sorted for _Locate only if parsing reports
    /// positions in ascending order.
    /// </summary>
    private void _AddStringElement(string sElementData, int nDEG, int nGD)
    {
      FinDataElement mvaDE = new FinDataElement(sElementData);
      mvaDE.SetPos(nDEG, nGD);

      m_vaDataElement.Add(mvaDE);
    }

    private void _AddBinaryElement(byte[] vbSegmentBytes, int nOffset, int nLength, int nDEG, int nGD)
    {
      FinDataElement mvaDE = new FinDataElement(vbSegmentBytes, nOffset, nLength);
      mvaDE.SetPos(nDEG, nGD);

      m_vaDataElement.Add(mvaDE);
    }
  }

  /// <summary>
  /// Orders elements by DEG first and then by GD, so 1:5 sorts before 2:1 and equal positions
  /// compare as 0.
  /// </summary>
  internal sealed class FinPositionComparer: IComparer<FinDataElement>
  {
    private static FinPositionComparer g_aPositionComparer = new FinPositionComparer();

    public static FinPositionComparer Singleton
    {
      get
      {
        return g_aPositionComparer;
      }
    }

    public int Compare(FinDataElement aLeftDE, FinDataElement aRightDE)
    {
      if (aLeftDE.DEG < aRightDE.DEG || (aLeftDE.DEG == aRightDE.DEG && aLeftDE.GD < aRightDE.GD))
      {
        return -1;
      }
      else if (aLeftDE.DEG == aRightDE.DEG && aLeftDE.GD == aRightDE.GD)
      {
        return 0;
      }
      else
      {
        return 1;
      }
    }
  }
}
