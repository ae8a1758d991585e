// Stand-in for the security media base classes of the Galvira FinTS library's core (not served by any registry):
// the medium that holds a contact's keys and passphrase (key file or chip card), with the hooks the key-file
// media (RDH-2, ALF) and the ZKA chip card of 123_GalviraFinTS override. Written from those overrides.
// Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Text;
using System.Windows.Forms;
using Galvira.SmartCard;

namespace Galvira.FinTS
{
    public interface IFinSecurityMedia
    {
        FinSecurityMediaType MediaType { get; }
        FinSecurityMediaState State { get; }
        FinSecurityMediaCaps Capabilities { get; }
        FinAuthenticateResult Authenticate(FinContact aContact, string sPassphrase);
        int GetSecurityProcVersionSet(FinContact aContact);
        void Release();
    }

    public abstract class FinSecurityMedia : IFinSecurityMedia
    {
        public abstract FinSecurityMediaType MediaType { get; }
        public FinSecurityMediaState State { get; protected set; }
        public FinSecurityMediaCaps Capabilities { get { return OnGetCapabilities(); } }
        public int MaxKeyLength { get { return OnGetMaxKeyLength(); } }
        public int PassphraseMinLength { get { return OnGetPassphraseMinLength(); } }
        public int PassphraseMaxLength { get { return OnGetPassphraseMaxLength(); } }
        public FinSecurityMediaPassphraseFlags PassphraseFlags { get { return OnGetPassphraseFlags(); } }

        public abstract FinAuthenticateResult Authenticate(FinContact aContact, string sPassphrase);

        public int GetSecurityProcVersionSet(FinContact aContact) { return OnGetSecurityProcVersionSet(aContact); }

        public void Release()
        {
            OnRelease();
            State = FinSecurityMediaState.Closed;
        }

        protected virtual FinSecurityMediaCaps OnGetCapabilities() { return FinSecurityMediaCaps.None; }
        protected virtual int OnGetMaxKeyLength() { return 2048; }
        protected virtual int OnGetPassphraseMinLength() { return 1; }
        protected virtual int OnGetPassphraseMaxLength() { return 99; }
        protected virtual FinSecurityMediaPassphraseFlags OnGetPassphraseFlags() { return FinSecurityMediaPassphraseFlags.CanChange; }
        protected virtual int OnGetSecurityProcVersionSet(FinContact aContact) { return 0; }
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
            FinAuthenticateResult nRes = OnLoadKeyFile(aContact.UserID, sPassphrase);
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

        /// <summary>Opens the card in the reader; the card's application answers with its ID.</summary>
        public void SelectCard(CardExpress aCard)
        {
            CardID = OnSelectCard(aCard);
            if (CardID == null)
                throw new FinSecurityException(FinSecurityExceptionCode.SmartCardFailure, "The card is not of a supported kind.");
            m_aCard = aCard;
            State = FinSecurityMediaState.Open;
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

        public int GetContactIndex(FinContact aContact)
        {
            return aContact.GetInteger("ContactIndex", 0);
        }

        protected override void OnRelease()
        {
            if (m_aCard != null)
                OnReleaseCard(m_aCard);
            m_aCard = null;
        }

        protected virtual int OnGetContactCapacity() { return 1; }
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
