// Stand-in for Galvira.SmartCard.Zka of the Galvira FinTS library (not served by any registry): the ZKA signature
// application on a German banking chip card. A card reader is a device this machine does not have: no card
// application can be opened, and every card command reports that no card is present.
using System;
using System.Windows.Forms;


namespace Galvira.SmartCard
{
    /// <summary>Raised when a chip-card command cannot be carried out.</summary>
    public class CardException : Exception
    {
        public CardException(string sMessage) : base(sMessage) { }
    }
}

namespace Galvira.SmartCard.Zka
{
    [Flags]
    public enum ZkaAlgRef
    {
        None = 0,
        Sha1 = 0x01, RipeMD160 = 0x02, Sha256 = 0x03, Sha384 = 0x04, Sha512 = 0x05,
        CspsPkcs1 = 0x100, CspsPss = 0x200, CsPkcs1 = 0x300, CsIso96 = 0x400, CsPss = 0x500
    }

    public enum ZkaKeyID { CspsKeyPair = 0x00, CspAuthenticationKeyPair = 0x02, CspCipheringKeyPair = 0x03 }

    public class ZkaSigApi
    {
        private CardExpress m_aCard;

        public CardExpress CardHandle { get { return m_aCard; } }
        public byte[] EFID { get; private set; }
        public int SeccosVersion { get; private set; }
        public bool KeyFlag { get; private set; }

        /// <summary>Opens the signature application on the card; false when the card has none.</summary>
        public bool ZkaInitSignatureApplication(CardExpress aCard)
        {
            if (aCard == null)
                throw new ArgumentNullException("aCard");
            throw _NoCard();
        }

        public void ZkaFiniSignatureApplication() { m_aCard = null; EFID = null; }

        public bool ZkaGetCsaPasswordChangeState() { throw _NoCard(); }
        public int ZkaVerifyCsaPassword(string sPin) { throw _NoCard(); }
        public int ZkaVerifyCsaPasswordSecure(IWin32Window aOwner, string sTitle, string sHeader, string sPrompt) { throw _NoCard(); }
        public int ZkaChangeCsaPassword(string sOldPin, string sNewPin) { throw _NoCard(); }
        public int ZkaChangeCsaPasswordSecure(IWin32Window aOwner, string sTitle, string sHeader, string sPrompt) { throw _NoCard(); }
        public byte[] ZkaReadNotepad(int nRecord) { throw _NoCard(); }
        public void ZkaWriteNotepad(int nRecord, byte[] vbData) { throw _NoCard(); }
        public byte[] ZkaCsAuthentication(ZkaAlgRef nAlg, byte[] vbHash) { throw _NoCard(); }
        public byte[] ZkaDigitalSignature(ZkaAlgRef nAlg, byte[] vbHash) { throw _NoCard(); }
        public byte[] ZkaDecrypt(byte[] vbCrypt) { throw _NoCard(); }
        public byte[] ZkaReadPublicKey(ZkaKeyID nKeyID) { throw _NoCard(); }
        public byte[] ZkaReadCertificate(ZkaKeyID nKeyID) { throw _NoCard(); }
        public int ZkaReadKeyUsageCounter(ZkaKeyID nKeyID) { throw _NoCard(); }

        private static CardException _NoCard()
        {
            return new CardException("No chip-card reader is attached: the card command cannot be carried out.");
        }
    }
}
