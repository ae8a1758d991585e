// Stand-in for the security media base classes of the Galvira FinTS library's core (not served by any registry):
// the medium that holds contacts, keys and a passphrase (key file or chip card), with the hooks the key-file media
// (RDH-2, ALF) and the ZKA chip card of 123_GalviraFinTS override. Written from those overrides and callers.
// A chip card needs a card reader, which this machine does not have (see Galvira.SmartCard stand-in).
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Windows.Forms;
using Galvira.Crypto;
using Galvira.SmartCard;

namespace Galvira.FinTS
{
    public interface IFinSecurityMedia
    {
        FinSecurityMediaType MediaType { get; }
        FinSecurityMediaState State { get; }
        FinSecurityMediaCaps Capabilities { get; }
        int MaxKeyLength { get; }
        FinAuthenticateResult Authenticate(FinContact aContact, string sPassphrase);
        int GetSecurityProcVersionSet(FinContact aContact);
        FinSecureKey ObtainKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyNumber, int nKeyVersion);
        FinSecureKey GenerateKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyLength, int nKeyNumber, int nKeyVersion);
        void ElevateKey(FinContact aContact, FinSecureKey aKey, FinSecureKeyState nState);
        void Release();
    }

    public abstract class FinSecurityMedia : IFinSecurityMedia
    {
        /// <summary>Longest RSA keys (in bytes) of the RDH-9 and RDH-10 profiles.</summary>
        public const int RDH9 = 248, RDH10 = 256;

        private readonly List<FinContact> m_vContacts = new List<FinContact>();
        private readonly List<FinSecureKey> m_vKeys = new List<FinSecureKey>();
        private FinSecurityMediaCaps m_nCaps;
        private FinSecurityMediaPassphraseFlags m_nPassphraseFlags;

        public abstract FinSecurityMediaType MediaType { get; }
        public FinSecurityMediaState State { get; protected set; }
        public FinSecurityMediaCaps Capabilities { get { return OnGetCapabilities(); } }
        public int MaxKeyLength { get { return OnGetMaxKeyLength(); } }
        public int ContactCapacity { get { return OnGetContactCapacity(); } }
        public int PassphraseMinLength { get { return OnGetPassphraseMinLength(); } }
        public int PassphraseMaxLength { get { return OnGetPassphraseMaxLength(); } }
        public FinSecurityMediaPassphraseFlags PassphraseFlags { get { return OnGetPassphraseFlags(); } }
        public IList<FinContact> Contacts { get { return m_vContacts; } }

        protected void SetCapabilities(FinSecurityMediaCaps nCaps) { m_nCaps = nCaps; }
        protected void SetPassphraseFlags(FinSecurityMediaPassphraseFlags nFlags) { m_nPassphraseFlags = nFlags; }

        public abstract FinAuthenticateResult Authenticate(FinContact aContact, string sPassphrase);

        public int GetSecurityProcVersionSet(FinContact aContact) { return OnGetSecurityProcVersionSet(aContact); }

        public void Release()
        {
            OnRelease();
            m_vContacts.Clear();
            m_vKeys.Clear();
            State = FinSecurityMediaState.Closed;
        }

        /// <summary>A new contact that belongs to this medium.</summary>
        protected FinContact CreateContact()
        {
            return new FinContact { SecurityMedia = this, SecurityProcCode = MediaType == FinSecurityMediaType.SmartCard ? "DDV" : "RDH" };
        }

        protected void AddContact(FinContact aContact)
        {
            aContact.SecurityMedia = this;
            m_vContacts.Add(aContact);
        }

        /// <summary>The contact in slot nIndex; null when the slot is empty.</summary>
        public FinContact ObtainContact(int nIndex)
        {
            return nIndex >= 0 && nIndex < m_vContacts.Count ? m_vContacts[nIndex] : null;
        }

        protected void AddKey(FinSecureKey aKey) { m_vKeys.Add(aKey); }

        /// <summary>A key of the contact; number and version 999 take the newest of its type.</summary>
        public virtual FinSecureKey ObtainKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyNumber, int nKeyVersion)
        {
            FinSecureKey aFound = null;
            foreach (FinSecureKey aKey in m_vKeys)
            {
                if (aKey.KeyType != nKeyType || aKey.KeyState == FinSecureKeyState.Null)
                    continue;
                bool fBank = nKeyType == FinSecureKeyType.BankCipheringKey || nKeyType == FinSecureKeyType.BankAuthenticationKey;
                if (aContact != null && aKey.BankCode != null && aKey.BankCode != aContact.BankCode)
                    continue;
                if (aContact != null && !fBank && aKey.UserID != null && aKey.UserID != aContact.UserID)
                    continue;
                if (nKeyNumber != 999 && aKey.KeyNumber != nKeyNumber)
                    continue;
                if (nKeyVersion != 999 && aKey.KeyVersion != nKeyVersion)
                    continue;
                if (aFound == null || aKey.KeyVersion > aFound.KeyVersion)
                    aFound = aKey;
            }
            return aFound;
        }

        /// <summary>Makes a new RSA key pair for the contact (state New until the bank accepts it).</summary>
        public virtual FinSecureKey GenerateKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyLength, int nKeyNumber, int nKeyVersion)
        {
            if ((Capabilities & FinSecurityMediaCaps.CanGenerateUserKeys) == 0)
                throw new FinSecurityException(FinSecurityExceptionCode.NotSupported, "This medium cannot create keys.");
            using (var aRsa = new System.Security.Cryptography.RSACryptoServiceProvider(nKeyLength * 8))
            {
                var p = aRsa.ExportParameters(true);
                var aCry = new CryRSA(CryNN.Decode(p.P), CryNN.Decode(p.Q), CryNN.Decode(p.Modulus), CryNN.Decode(p.Exponent),
                    CryNN.Decode(p.D), CryNN.Decode(p.DP), CryNN.Decode(p.DQ));
                var aKey = new FinSecureKey(aCry)
                {
                    KeyType = nKeyType, KeyNumber = nKeyNumber, KeyVersion = nKeyVersion, KeyState = FinSecureKeyState.New,
                    CountryCode = aContact.CountryCode, BankCode = aContact.BankCode, UserID = aContact.UserID
                };
                AddKey(aKey);
                return aKey;
            }
        }

        public void ElevateKey(FinContact aContact, FinSecureKey aKey, FinSecureKeyState nState)
        {
            if (nState == FinSecureKeyState.Active)
                foreach (FinSecureKey aOld in m_vKeys)
                    if (aOld != aKey && aOld.KeyType == aKey.KeyType && aOld.KeyState == FinSecureKeyState.Active &&
                        aOld.BankCode == aKey.BankCode && aOld.UserID == aKey.UserID)
                        aOld.KeyState = FinSecureKeyState.Passive;
            aKey.KeyState = nState;
        }

        /// <summary>Reads a number written as nCount ASCII digits.</summary>
        protected static int ExtractInteger(byte[] vb, int nOffset, int nCount)
        {
            return FinUtil.TryParseInt32(Encoding.ASCII.GetString(vb, nOffset, nCount), 0);
        }

        /// <summary>Writes a number as nCount ASCII digits with leading zeros.</summary>
        protected static void InsertInteger(byte[] vb, int nOffset, int nCount, int nValue)
        {
            string s = nValue.ToString(CultureInfo.InvariantCulture).PadLeft(nCount, '0');
            Encoding.ASCII.GetBytes(s, s.Length - nCount, nCount, vb, nOffset);
        }

        protected virtual FinSecurityMediaCaps OnGetCapabilities() { return m_nCaps; }
        protected virtual int OnGetMaxKeyLength() { return RDH10; }
        protected virtual int OnGetContactCapacity() { return 1; }
        protected virtual int OnGetPassphraseMinLength() { return 1; }
        protected virtual int OnGetPassphraseMaxLength() { return 99; }
        protected virtual FinSecurityMediaPassphraseFlags OnGetPassphraseFlags() { return m_nPassphraseFlags; }
        protected virtual int OnGetSecurityProcVersionSet(FinContact aContact) { return (int)FinBanksRdhVersionSet.All; }
        protected virtual void OnRelease() { }
    }

    /// <summary>A key file: selected by name, unlocked with the user's passphrase.</summary>
    public abstract class FinSecurityMediaKeyFile : FinSecurityMedia
    {
        public override FinSecurityMediaType MediaType { get { return FinSecurityMediaType.KeyFile; } }
        public string FileName { get; private set; }

        public FinAuthenticateResult SelectKeyFile(string sFileName)
        {
            FinAuthenticateResult nRes = OnSelectKeyFile(sFileName);
            if (nRes == FinAuthenticateResult.Success)
            {
                FileName = sFileName;
                State = FinSecurityMediaState.Open;
            }
            return nRes;
        }

        public override FinAuthenticateResult Authenticate(FinContact aContact, string sPassphrase)
        {
            if (FileName == null)
                return FinAuthenticateResult.NoSecurityMedia;
            FinAuthenticateResult nRes = OnLoadKeyFile(aContact == null ? null : aContact.UserID, sPassphrase);
            if (nRes == FinAuthenticateResult.Success)
                State = FinSecurityMediaState.Authenticated;
            return nRes;
        }

        public void CreateKeyFile(string sFileName, string sUserName, string sPassphrase)
        {
            OnCreateKeyFile(sFileName, sUserName, sPassphrase);
            FileName = sFileName;
            State = FinSecurityMediaState.Authenticated;
        }

        public void SaveKeyFile() { OnSaveKeyFile(FileName); }
        public FinAuthenticateResult ChangePassphrase(string sNewPassphrase) { return OnChangePassphrase(sNewPassphrase); }
        public void Cancel() { OnCancel(); }

        protected abstract FinAuthenticateResult OnSelectKeyFile(string sFileName);
        protected abstract FinAuthenticateResult OnLoadKeyFile(string sUserName, string sPassphrase);
        protected virtual void OnSaveKeyFile(string sFileName) { throw new NotSupportedException("This key file format is read-only."); }
        protected virtual void OnCreateKeyFile(string sFileName, string sUserName, string sPassphrase) { throw new NotSupportedException("This key file format cannot be created."); }
        protected virtual FinAuthenticateResult OnChangePassphrase(string sNewPassphrase) { return FinAuthenticateResult.AuthenticateSecureNotSupported; }
        protected virtual void OnCancel() { }
    }

    /// <summary>A chip card in a card reader. This machine has no card reader: no card can be selected.</summary>
    public abstract class FinSecurityMediaSmartCard : FinSecurityMedia
    {
        private CardExpress m_aCard;

        public override FinSecurityMediaType MediaType { get { return FinSecurityMediaType.SmartCard; } }
        public Encoding CardEncoding { get { return Encoding.GetEncoding(28591); } }
        public byte[] CardID { get; private set; }

        /// <summary>Opens the card in the reader and reads the contacts on it.</summary>
        public void SelectCard(CardExpress aCard)
        {
            CardID = OnSelectCard(aCard);
            if (CardID == null)
                throw new FinSecurityException(FinSecurityExceptionCode.SmartCardFailure, "The card is not of a supported kind.");
            m_aCard = aCard;
            State = FinSecurityMediaState.Open;
            for (int i = 0; i < ContactCapacity; i++)
            {
                FinContact aContact = CreateContact();
                aContact.SetInteger("ContactIndex", i);
                OnReadContact(aContact, i);
                if (aContact.BankCode != null)
                    AddContact(aContact);
            }
        }

        public override FinAuthenticateResult Authenticate(FinContact aContact, string sPassphrase)
        {
            if (m_aCard == null)
                return FinAuthenticateResult.NoSecurityMedia;
            FinAuthenticateResult nRes = OnVerifyPin(sPassphrase);
            if (nRes == FinAuthenticateResult.Success)
                State = FinSecurityMediaState.Authenticated;
            return nRes;
        }

        public FinAuthenticateResult VerifyPinSecure(Form aOwner, string sHeading, string sPrompt)
        {
            if (m_aCard == null)
                return FinAuthenticateResult.NoSecurityMedia;
            FinAuthenticateResult nRes = OnVerifyPinSecure(aOwner, sHeading, sPrompt);
            if (nRes == FinAuthenticateResult.Success)
                State = FinSecurityMediaState.Authenticated;
            return nRes;
        }

        public FinAuthenticateResult ChangePin(string sOldPin, string sNewPin) { return OnChangePin(sOldPin, sNewPin); }

        public void WriteContact(FinContact aContact) { OnWriteContact(aContact, GetContactIndex(aContact)); }
        public void EraseContact(int nContactIndex) { OnEraseContact(nContactIndex); }

        public int GetContactIndex(FinContact aContact)
        {
            return aContact.GetInteger("ContactIndex", 0);
        }

        public override FinSecureKey ObtainKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyNumber, int nKeyVersion)
        {
            return base.ObtainKey(aContact, nKeyType, nKeyNumber, nKeyVersion) ?? OnReadKey(aContact, nKeyType, nKeyNumber, nKeyVersion);
        }

        public byte[] SignHash(FinContact aContact, FinSecureKey aKey, FinOperationMode nOpMode, FinHash nHash, byte[] vbHash)
        {
            return OnSignHash(aContact, aKey, nOpMode, nHash, vbHash);
        }

        public byte[] Decrypt(FinContact aContact, FinSecureKey aKey, FinOperationMode nOpMode, byte[] vbCrypt)
        {
            return OnDecrypt(aContact, aKey, nOpMode, vbCrypt);
        }

        protected override void OnRelease()
        {
            if (m_aCard != null)
                OnReleaseCard(m_aCard);
            m_aCard = null;
        }

        protected abstract byte[] OnSelectCard(CardExpress aCard);
        protected abstract void OnReleaseCard(CardExpress aCard);
        protected abstract FinAuthenticateResult OnVerifyPin(string sPin);
        protected abstract FinAuthenticateResult OnVerifyPinSecure(Form aOwner, string sHeader, string sPrompt);
        protected abstract FinAuthenticateResult OnChangePin(string sOldPin, string sNewPin);
        protected abstract FinAuthenticateResult OnChangePinSecure(Form aOwner, string sHeading, string sPrompt);
        protected abstract void OnInitContact(FinContact aContact);
        protected abstract void OnReadContact(FinContact aContact, int nContactIndex);
        protected abstract void OnWriteContact(FinContact aContact, int nContactIndex);
        protected abstract void OnEraseContact(int nContactIndex);
        protected abstract FinSecureKey OnReadKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyNumber, int nKeyVersion);
        protected abstract void OnUpdateKeyState(FinContact aContact, FinSecureKey aKey);
        protected abstract byte[] OnSignHash(FinContact aContact, FinSecureKey aKey, FinOperationMode nOpMode, FinHash nHash, byte[] vbHash);
        protected abstract byte[] OnDecrypt(FinContact aContact, FinSecureKey aKey, FinOperationMode nOpMode, byte[] vbCrypt);
    }
}
#endif
