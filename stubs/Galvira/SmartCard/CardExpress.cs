// Stand-in for Galvira.SmartCard.Express of the Galvira FinTS library (not served by any registry): the chip-card
// reader access and the card data objects (BER-TLV, ISO 7816) that the ZKA card medium of 123_GalviraFinTS uses.
// The data objects are encoded for real; a card reader is a device this machine does not have, so no card is
// ever present (see ZkaSigApi).
using System;
using System.Collections.Generic;
using System.Text;

namespace Galvira.SmartCard
{
    public enum CardDataObjectEncoding { Iso7816 }

    /// <summary>A connected chip card. Without a card reader none can be connected.</summary>
    public class CardExpress
    {
        public bool CanVerifyPinSecure { get; set; }
    }

    /// <summary>A BER-TLV data object: a one-byte tag with a value, or (constructed tags) a list of objects.</summary>
    public class CardDataObject
    {
        private byte[] m_vbValue;

        public CardDataObject(int nTag)
        {
            Tag = nTag;
            if (IsConstructed)
                List = new CardDataObjectList();
            else
                m_vbValue = new byte[0];
        }

        public CardDataObject(int nTag, byte[] vbValue)
        {
            Tag = nTag;
            m_vbValue = vbValue ?? new byte[0];
        }

        public int Tag { get; }
        public bool IsConstructed { get { return (Tag & 0x20) != 0; } }
        public CardDataObjectList List { get; }
        public byte[] Value { get { return IsConstructed ? List.Generate() : m_vbValue; } }
        public int Length { get { return Value.Length; } }

        public string GetStringValue(Encoding aEnc) { return aEnc.GetString(Value); }

        public CardDataObject Find(int nTag, bool fRecursive)
        {
            return IsConstructed ? List.Find(nTag, fRecursive) : null;
        }

        public byte[] Generate(CardDataObjectEncoding nEncoding)
        {
            byte[] vbValue = Value;
            var vb = new List<byte> { (byte)Tag };
            if (vbValue.Length < 0x80)
                vb.Add((byte)vbValue.Length);
            else if (vbValue.Length < 0x100)
            {
                vb.Add(0x81); vb.Add((byte)vbValue.Length);
            }
            else
            {
                vb.Add(0x82); vb.Add((byte)(vbValue.Length >> 8)); vb.Add((byte)vbValue.Length);
            }
            vb.AddRange(vbValue);
            return vb.ToArray();
        }

        /// <summary>Reads one object from vbData[iStart..iEnd); iStart is moved past it.</summary>
        public static CardDataObject Parse(byte[] vbData, ref int iStart, ref int iEnd, CardDataObjectEncoding nEncoding)
        {
            if (iEnd - iStart < 2)
                throw new FormatException("Data object too short.");
            int nTag = vbData[iStart++];
            int nLen = vbData[iStart++];
            if (nLen == 0x81)
                nLen = vbData[iStart++];
            else if (nLen == 0x82)
            {
                nLen = (vbData[iStart] << 8) | vbData[iStart + 1];
                iStart += 2;
            }
            else if (nLen > 0x82)
                throw new FormatException("Unsupported length form.");
            if (iStart + nLen > iEnd)
                throw new FormatException("Data object longer than the data.");
            byte[] vbValue = new byte[nLen];
            Buffer.BlockCopy(vbData, iStart, vbValue, 0, nLen);
            iStart += nLen;
            CardDataObject aDO = new CardDataObject(nTag, vbValue);
            if (aDO.IsConstructed)
            {
                aDO = new CardDataObject(nTag);
                aDO.List.Parse(vbValue);
            }
            return aDO;
        }
    }

    public class CardDataObjectList : List<CardDataObject>
    {
        public void Add(int nTag, byte[] vbValue) { Add(new CardDataObject(nTag, vbValue)); }

        public void Parse(byte[] vbData)
        {
            int i = 0, n = vbData.Length;
            while (i < n && vbData[i] != 0x00 && vbData[i] != 0xFF)
                Add(CardDataObject.Parse(vbData, ref i, ref n, CardDataObjectEncoding.Iso7816));
        }

        public CardDataObject Find(int nTag, bool fRecursive)
        {
            foreach (CardDataObject aDO in this)
            {
                if (aDO.Tag == nTag)
                    return aDO;
                if (fRecursive && aDO.IsConstructed)
                {
                    CardDataObject aSub = aDO.List.Find(nTag, true);
                    if (aSub != null)
                        return aSub;
                }
            }
            return null;
        }

        public byte[] Generate()
        {
            var vb = new List<byte>();
            foreach (CardDataObject aDO in this)
                vb.AddRange(aDO.Generate(CardDataObjectEncoding.Iso7816));
            return vb.ToArray();
        }
    }
}
