/*
 * Reads and writes primitive values at a moving offset inside a caller-supplied byte array,
 * forming the flat binary layout of notification messages. The fixed-size Get methods check that
 * enough bytes remain and return false with offset and value untouched if not; otherwise they
 * decode the field and advance offset past it. Each AddBytes overload writes at offset without
 * bounds checks and advances it, so the caller must size the array for every field beforehand.
 * Fields read back correctly only when read in the order and encodings they were written in.
 */
using System;
using System.Text;

namespace Vallalia.ApplicationServices
{
    internal static class NotifyMessageSerializer
    {
        internal static bool GetInt(byte[] data, ref int offset, ref int value)
        {
            if (data.Length < offset + 4) {
                return false;
            }

            // BitConverter uses the machine's byte order, and AddBytes(int) writes with the same
            // convention, so writer and reader must share it.
            value = BitConverter.ToInt32(data, offset);
            offset += 4;

            return true;
        }

        internal static bool GetDateTime(byte[] data, ref int offset, ref DateTime value)
        {
            if (data.Length < offset + 8)   // 1 Datum entspricht einem Double
                return false;

            double dt = BitConverter.ToDouble(data, offset);
            // Dates travel as OLE Automation doubles, matching AddBytes(DateTime), which writes
            // value.ToOADate() through the Double overload.
            value = DateTime.FromOADate(dt);
            offset += 8;

            return true;
        }

        internal static bool GetTimeSpan(byte[] data, ref int offset, ref TimeSpan value)
        {
            if (data.Length < offset + 8)   // 1 TimeSpan entspricht einem Double
                return false;

            double ts = BitConverter.ToDouble(data, offset);
            // The double is an OLE Automation date counted from day zero, so subtracting
            // FromOADate(0.0) yields the span; this reverses AddBytes(TimeSpan), which adds the
            // span to that same base date.
            value = DateTime.FromOADate(ts) - DateTime.FromOADate(0.0);
            offset += 8;

            return true;
        }

        internal static bool GetDecimal(byte[] data, ref int offset, ref decimal value)
        {
            if (data.Length < offset + 8)   // 1 Dezimalzahl entspricht einem Int64
                return false;

            // For example, a stored Int64 of 123456 reads back as 12.3456.
            long l = BitConverter.ToInt64(data, offset);
            // Wurde bei AddBytes(, decimal) mit 10000 mutipliziert:
            value = (decimal)l / 10000;     
            offset += 8;

            return true;
        }

        internal static bool GetULong(byte[] data, ref int offset, ref ulong value)
        {
            if (data.Length < offset + 8)
                return false;

            long l = BitConverter.ToInt64(data, offset);
            // Integer division happens before the cast, so a stored 123456 yields 12.
            value = (ulong)(l / 10000);     
            offset += 8;

            return true;
        }

        internal static bool GetUInt(byte[] data, ref int offset, ref uint value)
        {
            if (data.Length < offset + 4) {
                return false;   
            }

            int i = BitConverter.ToInt32(data, offset);
            offset = offset + 4;
            value = (uint)i;            

            return true;
        }

        internal static bool GetByte(byte[] data, ref int offset, ref byte value)
        {
            if (data.Length < offset + 1) {
                return false;   
            }

            value = data[offset];
            offset += 1;
            
            return true;
        }

        internal static bool GetDouble(byte[] data, ref int offset, ref Double value)
        {
            if (data.Length < offset + 8) {
                return false;
            }

            value = BitConverter.ToDouble(data, offset);
            offset = offset + 8;

            return true;
        }

        internal static bool GetFixedLengthString(byte[] data, ref int offset, ref String value, int length)
        {
            if (data.Length < offset + length) {
                return false;   
            }

            // Trim strips the space padding added by the fixed-length AddBytes overload, along
            // with any leading or trailing spaces the text itself had.
            value = Encoding.Default.GetString(data, offset, length).Trim();
            offset = offset + length;

            return true;
        }

        internal static bool GetVarString(byte[] data, ref int offset, ref String value)
        {
            // Reads a 4-byte length prefix, then that many bytes; a prefix of zero or less yields
            // null, so null and empty strings written by AddBytes(String) both read back as null.
            // If the prefix is read but too few bytes follow, false is returned with offset
            // already moved past the prefix.
            int length = 0;

            if (!GetInt(data, ref offset, ref length)) {
                return false;
            }

            if (length > 0) {
                if (offset + length <= data.Length)
                {
                    value = Encoding.Default.GetString(data, offset, length);
                    offset += length;
                    return true;
                }

                return false;
            }

            value = null;
            return true;
        }

        internal static void AddBytes(byte[] data, ref int offset, Byte value)
        {
            data[offset++] = value;
        }

        internal static void AddBytes(byte[] data, ref int offset, int value)
        {
            byte[] b = BitConverter.GetBytes(value);

            for (int i = 0; i < 4; i++) {
                data[offset + i] = b[i];
            }

            offset += 4;
        }

        internal static void AddBytes(byte[] data, ref int offset, DateTime value)
        {
            AddBytes(data, ref offset, value.ToOADate());
        }

        internal static void AddBytes(byte[] data, ref int offset, TimeSpan value)
        {
            // Stores the span as an OLE Automation date counted from day zero; for example, a span
            // of 1.5 days becomes the double 1.5.
            AddBytes(data, ref offset, DateTime.FromOADate(0) + value);
        }

        internal static void AddBytes(byte[] data, ref int offset, Decimal value)
        {
            // The cast to long drops digits past the fourth decimal place, so 12.34567 is stored
            // as 123456; a value whose scaled form is outside the Int64 range makes the conversion
            // throw OverflowException.
            long l = (long)(value * 10000);
            AddBytes(data, ref offset, l);
        }
        
        internal static void AddBytes(byte[] data, ref int offset, String value)
        {
            int length;
            byte[] temp = null;

            // Null and empty text both produce only a zero length prefix with no payload.
            if (String.IsNullOrEmpty(value))
                length = 0;
            else {
                temp = Encoding.Default.GetBytes(value);
                length = temp.Length;
            }

            // The prefix counts encoded bytes, not characters, because Encoding.Default may use
            // several bytes per character.
            AddBytes(data, ref offset, length);

            if (length > 0) {
                for (int i = 0; i < temp.Length; i++) {
                    data[offset + i] = temp[i];
                }

                offset += length;
            }
        }

        internal static void AddBytes(byte[] data, ref int offset, String fixedLengthString, int fixedLength)
        {
            string s;

            // The text is first cut or space-padded to fixedLength characters; for example, "AB"
            // with length 5 becomes "AB" plus three spaces.
            if (String.IsNullOrEmpty(fixedLengthString))
                s = new string(' ', fixedLength);
            else {
                int length = fixedLengthString.Length;

                if (length > fixedLength) {
                    s = fixedLengthString.Substring(0, fixedLength);
                }
                else if (length < fixedLength) {
                    s = fixedLengthString + new string(' ', fixedLength - length);
                } 
                else s = fixedLengthString;
            }
            
            byte[] temp = Encoding.Default.GetBytes(s);

            // With a multi-byte Encoding.Default, fixedLength characters can encode to more than
            // fixedLength bytes, so characters are dropped from the end until the encoding fits.
            while (temp.Length > fixedLength) {
                s = s.Substring(0, s.Length - 1);
                temp = Encoding.Default.GetBytes(s);
            }

            // Bytes left over after the encoded text are filled with spaces, so exactly
            // fixedLength bytes are written.
            for (int i = 0; i < fixedLength; i++) {
                data[offset + i] = i < temp.Length ? temp[i] : (byte)' ';
            }

            offset += fixedLength;     
        }

        internal static void AddBytes(byte[] data, ref int offset, Double value)
        {
            byte[] b = BitConverter.GetBytes(value);

            for (int i = 0; i < 8; i++) {
                data[offset + i] = b[i];
            }

            offset += 8;
        }

        /// <summary>
        /// Having no access modifier, this overload is private; the Decimal overload writes through
        /// it.
        /// </summary>
        static void AddBytes(byte[] data, ref int offset, long value)
        {
            byte[] b = BitConverter.GetBytes(value);

            for (int i = 0; i < 8; i++) {
                data[offset + i] = b[i];
            }

            offset += 8;
        }
    }
}
