// Stand-in for the contact layer of the Galvira FinTS library's core (not served by any registry): a bank contact
// (bank, user, communication, security procedure, keys, system ID, BPD/UPD and free settings), the bank and user
// parameter data taken from the bank's answers, and the security profile/key data the RDH and chip-card media of
// 123_GalviraFinTS use. Written from those callers and from the FinTS parameter segments (HIBPA, HIPINS, HITANS,
// HIUPD, HISPA). Compiled into the library beside that part (see its part.props).
#if GALVIRA_FINTS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galvira.Crypto;

namespace Galvira.FinTS
{
    /// <summary>A place that keeps contacts (a folder of contact files).</summary>
    public interface IFinContactFolder : IEnumerable
    {
        void Add(FinContact aContact);
        void Remove(FinContact aContact);
    }

    /// <summary>One access of one user to one bank.</summary>
    public class FinContact
    {
        private readonly Dictionary<string, string> m_vSettings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private FinBankParamData m_aBPD;
        private int m_nFinTSVersion;
        private int m_nSecurityProcVersion;

        public FinContact()
        {
            CountryCode = "280";
            SecurityProcCode = "PIN";
            SecurityFunction = 999;
            CustSysStat = 1;
        }

        /// <summary>Free settings of the contact (kept with it); null when not set.</summary>
        public string this[string sName]
        {
            get { string s; return m_vSettings.TryGetValue(sName, out s) ? s : null; }
            set { if (value == null) m_vSettings.Remove(sName); else m_vSettings[sName] = value; }
        }

        /// <summary>All free settings, for the contact folder that keeps them.</summary>
        internal IDictionary<string, string> Settings { get { return m_vSettings; } }

        public int GetInteger(string sName, int nDefault) { return FinUtil.TryParseInt32(this[sName], nDefault); }
        public void SetInteger(string sName, int nValue) { this[sName] = nValue.ToString(CultureInfo.InvariantCulture); }

        public string ContactName { get; set; }
        public IFinContactFolder ContactFolder { get; set; }

        public string CountryCode { get; set; }
        public string BankCode { get; set; }
        public string UserID { get; set; }
        public string DefaultCustID { get; set; }
        /// <summary>The customer ID used in dialogs: the default one, or the user ID when none is set.</summary>
        public string CustID { get { return string.IsNullOrEmpty(DefaultCustID) ? UserID : DefaultCustID; } }

        // Communication
        public FinCommService CommService { get; private set; }
        public string CommAddress { get; private set; }
        public string CommAddressSuffix { get; private set; }

        public void SetCommService(FinCommService nCommService, string sCommAddress, string sCommAddressSuffix)
        {
            CommService = nCommService;
            CommAddress = sCommAddress;
            CommAddressSuffix = sCommAddressSuffix;
        }

        /// <summary>Set once the bank access data were looked up in this session.</summary>
        public bool NewestBankAccessData { get; set; }
        /// <summary>The user keeps the access data as entered: no lookup.</summary>
        public bool NoAutoUpdateAccessData { get; set; }

        public bool HaveFinTSVersion { get { return m_nFinTSVersion != 0; } }
        public int FinTSVersion
        {
            get { return m_nFinTSVersion != 0 ? m_nFinTSVersion : 300; }
            set { m_nFinTSVersion = value; }
        }

        // Security procedure
        /// <summary>PIN (PIN/TAN), RDH/RAH (key file) or DDV (chip card).</summary>
        public string SecurityProcCode { get; set; }
        public bool HaveSecurityProcVersion { get { return m_nSecurityProcVersion != 0; } }
        public int SecurityProcVersion
        {
            get { return m_nSecurityProcVersion != 0 ? m_nSecurityProcVersion : (IsPinTan ? 2 : 10); }
            set { m_nSecurityProcVersion = value; }
        }
        public bool IsPinTan { get { return SecurityProcCode == "PIN"; } }
        public bool IsRDH { get { return SecurityProcCode == "RDH" || SecurityProcCode == "RAH"; } }
        public bool IsDDV { get { return SecurityProcCode == "DDV"; } }

        public FinSecurityProfile SecurityProfile
        {
            get { return new FinSecurityProfile(SecurityProcCode, SecurityProcVersion, IsPinTan ? 0 : 256); }
        }

        public IFinSecurityMedia SecurityMedia { get; set; }
        public FinSecurityMediaType SecurityMediaType
        {
            get
            {
                if (SecurityMedia != null) return SecurityMedia.MediaType;
                return IsPinTan ? FinSecurityMediaType.Void : (IsDDV ? FinSecurityMediaType.SmartCard : FinSecurityMediaType.KeyFile);
            }
        }

        public int PassphraseMinLength { get { var m = SecurityMedia as FinSecurityMedia; return m != null ? m.PassphraseMinLength : 1; } }
        public int PassphraseMaxLength { get { var m = SecurityMedia as FinSecurityMedia; return m != null ? m.PassphraseMaxLength : 99; } }

        /// <summary>Unlocks the security medium on a secure device (a card reader's keypad).</summary>
        public FinAuthenticateResult AuthenticateSecure(Form aOwner, string sHeading, string sPrompt)
        {
            var aCard = SecurityMedia as FinSecurityMediaSmartCard;
            if (aCard == null)
                return FinAuthenticateResult.AuthenticateSecureNotSupported;
            return aCard.VerifyPinSecure(aOwner, sHeading, sPrompt);
        }

        /// <summary>Locks the security medium again.</summary>
        public void Release()
        {
            if (SecurityMedia != null)
                SecurityMedia.Release();
        }

        // PIN/TAN
        /// <summary>The security function of the chosen TAN procedure: 999 one-step, 900 to 997 two-step.</summary>
        public int SecurityFunction { get; set; }
        public string[] AllowedSecurityFunctions { get; set; }
        public string TanMediaName { get; set; }

        /// <summary>The parameters of the chosen two-step TAN procedure; null while none is chosen.</summary>
        public FinTanProcessParameters TanProcedure
        {
            get
            {
                FinTanBuilder aBuilder = TanBuilder;
                if (aBuilder == null || !aBuilder.IsSupported || SecurityFunction < 900 || SecurityFunction > 997)
                    return null;
                if (AllowedSecurityFunctions != null && Array.IndexOf(AllowedSecurityFunctions, SecurityFunction.ToString(CultureInfo.InvariantCulture)) < 0)
                    return null;
                return aBuilder.FindTanProcessParameters(SecurityFunction);
            }
        }

        // System ID
        /// <summary>Customer system status of the bank: 0 no system ID used, 1 a system ID is needed.</summary>
        public int CustSysStat { get; set; }
        public string CustSysID { get; set; }
        public bool NeedCustSysID { get { return CustSysStat != 0 && string.IsNullOrEmpty(CustSysID); } }
        public void ResetCustSysID() { CustSysID = null; }

        /// <summary>The bank and user parameters are there and the system ID is known.</summary>
        public bool IsSynchronised { get { return BPD != null && UPD != null && !NeedCustSysID; } }

        public FinBankParamData BPD
        {
            get { return m_aBPD; }
            set
            {
                m_aBPD = value;
                if (value != null && value.CustSysStat >= 0 && IsPinTan)
                    CustSysStat = value.CustSysStat;
            }
        }
        public FinUserParamData UPD { get; set; }

        public FinTanBuilder TanBuilder { get { return BPD == null ? null : new FinTanBuilder(this); } }
        public FinSepaAcctInfoBuilder SepaAcctInfoBuilder { get { return BPD == null ? null : new FinSepaAcctInfoBuilder(this); } }

        // Keys (RDH and chip card)
        public byte[] BankKeyFingerprint { get; set; }
        public FinHash FingerprintHashAlgorithm { get; set; }

        /// <summary>A key of the bank, as the contact's security medium holds it.</summary>
        public FinSecureKey GetBankKey(FinSecureKeyType nKeyType)
        {
            IFinSecurityMedia aMedia = SecurityMedia;
            return aMedia == null ? null : aMedia.ObtainKey(this, nKeyType, 999, 999);
        }

        /// <summary>The bank keys received (state New) become the active ones.</summary>
        public void ActivateBankKeys()
        {
            foreach (FinSecureKeyType nType in new[] { FinSecureKeyType.BankCipheringKey, FinSecureKeyType.BankAuthenticationKey })
            {
                FinSecureKey aKey = GetBankKey(nType);
                if (aKey != null && aKey.KeyState == FinSecureKeyState.New)
                    SecurityMedia.ElevateKey(this, aKey, FinSecureKeyState.Active);
            }
        }

        /// <summary>Forgets the bank keys, so that the next dialog fetches them again.</summary>
        public void DeleteBankKeys()
        {
            foreach (FinSecureKeyType nType in new[] { FinSecureKeyType.BankCipheringKey, FinSecureKeyType.BankAuthenticationKey })
            {
                FinSecureKey aKey;
                while ((aKey = GetBankKey(nType)) != null)
                    aKey.KeyState = FinSecureKeyState.Null;
            }
            BankKeyFingerprint = null;
        }

        /// <summary>Keeps the public part of the user's new signature key for the key letter.</summary>
        public void UpdatePublicUserKey(FinSecureKey aKey)
        {
            if (aKey == null)
                throw new ArgumentNullException();
            this["UserKeyModulus"] = Convert.ToBase64String(aKey.GetPublicModulus());
            this["UserKeyExponent"] = Convert.ToBase64String(aKey.GetPublicExponent());
        }

        public override string ToString() { return ContactName ?? (BankCode + "/" + UserID); }
    }

    public enum FinSecureKeyState { Null, New, Passive, Active, Locked }

    /// <summary>An RSA key of a user or a bank, with the identification FinTS gives it.</summary>
    public class FinSecureKey
    {
        private readonly byte[] m_vbModulus;
        private readonly byte[] m_vbPrivate;

        /// <param name="vbModulus">the public modulus, big-endian</param>
        /// <param name="vbPrivate">the private exponent, big-endian; null for a public key</param>
        public FinSecureKey(byte[] vbModulus, byte[] vbPrivate)
        {
            m_vbModulus = vbModulus ?? throw new ArgumentNullException();
            m_vbPrivate = vbPrivate;
            PublicExponent = new byte[] { 0x01, 0x00, 0x01 };
            KeyState = FinSecureKeyState.Active;
        }

        public FinSecureKey(CryRSA aRSA) : this(aRSA.Modulus.ToBytes(), aRSA.PrivateExponent == null ? null : aRSA.PrivateExponent.ToBytes())
        {
            RSA = aRSA;
            PublicExponent = aRSA.PublicExponent.ToBytes();
        }

        public CryRSA RSA { get; }
        public byte[] PublicExponent { get; set; }
        public bool IsPrivate { get { return m_vbPrivate != null || RSA != null; } }

        public FinSecureKeyType KeyType { get; set; }
        public FinSecureKeyState KeyState { get; set; }
        public string CountryCode { get; set; }
        public string BankCode { get; set; }
        public string UserID { get; set; }
        public int KeyNumber { get; set; }
        public int KeyVersion { get; set; }
        public int KeyID { get; set; }
        /// <summary>Key length in bytes (length of the modulus).</summary>
        public int KeyLength { get { int n = m_vbModulus.Length; return n > 0 && m_vbModulus[0] == 0 ? n - 1 : n; } }
        public byte[] Certificate { get; set; }
        public int CertificateType { get; set; }
        public byte[] CID { get; set; }
        public int SignatureID { get; set; }

        public byte[] GetPublicModulus() { return (byte[])m_vbModulus.Clone(); }
        public byte[] GetPublicExponent() { return (byte[])PublicExponent.Clone(); }
    }

    /// <summary>A security procedure with its version and the longest key it allows.</summary>
    public class FinSecurityProfile
    {
        public FinSecurityProfile(string sSecurityProcCode, int nSecurityProcVersion, int nMaxKeyLength)
        {
            SecurityProcCode = sSecurityProcCode;
            SecurityProcVersion = nSecurityProcVersion;
            MaxKeyLength = nMaxKeyLength;
        }

        public FinSecurityProfile(string sSecurityProcCode, int nSecurityProcVersion) : this(sSecurityProcCode, nSecurityProcVersion, 256) { }

        public string SecurityProcCode { get; }
        public int SecurityProcVersion { get; }
        public int MaxKeyLength { get; }
    }

    /// <summary>The bank parameter data: HIBPA and the parameter segments the bank sent.</summary>
    public class FinBankParamData
    {
        private readonly List<FinSegment> m_vSegments = new List<FinSegment>();

        public FinBankParamData(FinSegment aHIBPA)
        {
            if (aHIBPA == null || aHIBPA.Type != "HIBPA")
                throw new ArgumentException();
            HIBPA = aHIBPA;
        }

        public FinSegment HIBPA { get; }
        public int Version { get { return HIBPA.GetIntegerElement(2, 1); } }
        public string BankName { get { return HIBPA.GetStringElement(4, 1); } }
        public IList<FinSegment> Segments { get { return m_vSegments; } }

        /// <summary>The customer system status from HIPINS/HISHV as the bank reports it; -1 when not reported.</summary>
        public int CustSysStat { get; set; } = -1;

        public void Add(FinSegment aSegment) { m_vSegments.Add(aSegment); }

        /// <summary>The parameter segment of a type; of the given version when there is one, else the newest.</summary>
        public FinSegment FindParameterSegment(string sType, int nVersion)
        {
            FinSegment aBest = null;
            foreach (FinSegment aSeg in m_vSegments)
            {
                if (aSeg.Type != sType)
                    continue;
                if (aSeg.Version == nVersion)
                    return aSeg;
                if (aBest == null || aSeg.Version > aBest.Version)
                    aBest = aSeg;
            }
            return aBest;
        }

        private FinSegment HIPINS { get { return FindParameterSegment("HIPINS", 1); } }

        /// <summary>Longest PIN and TAN from HIPINS (DEG 5: min PIN, max PIN, max TAN, ...).</summary>
        public int MaxLenPin { get { FinSegment s = HIPINS; return s == null ? 0 : s.GetIntegerElement(5, 2); } }
        public int MaxLenTan { get { FinSegment s = HIPINS; return s == null ? 0 : s.GetIntegerElement(5, 3); } }

        /// <summary>From HIPINS: 1 when the order needs a TAN, 0 when it may carry one, -1 when it does not take one.</summary>
        public int TanRequired(string sOrderSegmentType)
        {
            FinSegment s = HIPINS;
            if (s == null)
                return -1;
            // DEG 5 from GD 6 on lists pairs of segment type and J/N.
            int nMax = s.MaxGD(5);
            for (int nGD = 6; nGD < nMax; nGD += 2)
                if (s.GetStringElement(5, nGD) == sOrderSegmentType)
                    return s.GetStringElement(5, nGD + 1) == "J" ? 1 : 0;
            return -1;
        }

        public FinSecurityMethodParam SecurityMethodParam
        {
            get { FinSegment s = FindParameterSegment("HISHV", 3); return s == null ? null : new FinSecurityMethodParam(s); }
        }
    }

    /// <summary>One account of the user parameter data (HIUPD).</summary>
    public class FinAcctInfo
    {
        public FinAcctInfo(FinSegment aHIUPD)
        {
            if (aHIUPD == null || aHIUPD.Type != "HIUPD")
                throw new ArgumentException();
            HIUPD = aHIUPD;
            // HIUPD version 6: 2 account (ktv), 3 IBAN, 4 customer ID, 5 account type, 6 currency, 7/8 holder, 9 product.
            Acct = aHIUPD.GetAccount(2, true);
            if (Acct != null)
            {
                Acct.Currency = AcctCcy;
                Acct.HolderName = aHIUPD.GetStringElement(7, 1);
                string sIBAN = aHIUPD.GetStringElement(3, 1);
                if (sIBAN != null)
                    Acct.IBAN = sIBAN;
                // An account taken from the UPD cannot be changed any more.
                Acct.SetFromUPD(true);
            }
        }

        public FinSegment HIUPD { get; }
        public FinAcct Acct { get; }
        public string AcctNo { get { return Acct == null ? null : Acct.AcctNo; } }
        public string SubAcctCharacteristic { get { return Acct == null ? null : Acct.SubAcctCharacteristic; } }
        public string CountryCode { get { return Acct == null ? null : Acct.CountryCode; } }
        public string BankCode { get { return Acct == null ? null : Acct.BankCode; } }
        public string CustID { get { return HIUPD.GetStringElement(4, 1); } }
        public int AcctType { get { return HIUPD.GetIntegerElement(5, 1); } }
        public FinAcctTypeClass AcctTypeClass { get { return (FinAcctTypeClass)(AcctType / 10); } }
        public string AcctCcy { get { return HIUPD.GetStringElement(6, 1); } }
        public string ProductName { get { return HIUPD.GetStringElement(9, 1); } }

        public override string ToString() { return AcctNo + " " + ProductName; }
    }

    /// <summary>The SEPA account data the bank reported (HISPA): per account IBAN and BIC.</summary>
    public class FinSepaAcctInfoResp
    {
        public FinSepaAcctInfoResp(FinSegment aHISPA)
        {
            if (aHISPA == null || aHISPA.Type != "HISPA")
                throw new ArgumentException();
            HISPA = aHISPA;
        }

        public FinSegment HISPA { get; }

        /// <summary>The SEPA data (kti: SEPA flag, IBAN, BIC, acct, sub, country, bank) of an account.</summary>
        public FinAcct FindSepaAcctInfo(string sAcctNo, string sSubAcctCharacteristic, string sCountryCode, string sBankCode)
        {
            for (int nDEG = 2; nDEG <= HISPA.MaxDEG; nDEG++)
            {
                string sNo = HISPA.GetStringElement(nDEG, 4);
                if (sNo == null || FinUtil.CompareAcctNo(sNo, sAcctNo) != 0)
                    continue;
                if (sBankCode != null && HISPA.GetStringElement(nDEG, 7) != sBankCode)
                    continue;
                string sSub = HISPA.GetStringElement(nDEG, 5);
                if (sSubAcctCharacteristic != null && sSub != null && sSub != sSubAcctCharacteristic)
                    continue;
                var aAcct = new FinAcct(sNo, HISPA.GetStringElement(nDEG, 6) ?? sCountryCode, HISPA.GetStringElement(nDEG, 7));
                aAcct.SubAcctCharacteristic = sSub;
                aAcct.IBAN = HISPA.GetStringElement(nDEG, 2);
                aAcct.BIC = HISPA.GetStringElement(nDEG, 3);
                aAcct.SepaAcct = HISPA.GetStringElement(nDEG, 1) == "J";
                return aAcct;
            }
            return null;
        }
    }

    /// <summary>The order for the SEPA account data (HKSPA).</summary>
    public class FinSepaAcctInfo : FinOrder
    {
        private readonly FinContact m_aContact;

        public FinSepaAcctInfo(FinContact aContact, FinSegment aOrderSegment) : base(aOrderSegment, "FinSepaAcctInfo")
        {
            m_aContact = aContact;
        }

        protected override void OnExecuteComplete()
        {
            var v = new List<FinSepaAcctInfoResp>();
            foreach (FinSegment aSeg in ResponseSegments)
                if (aSeg.Type == "HISPA")
                    v.Add(new FinSepaAcctInfoResp(aSeg));
            if (v.Count > 0 && m_aContact.UPD != null)
                m_aContact.UPD.SetSepaAcctInfos(v.ToArray());
        }
    }

    /// <summary>Builds HKSPA and knows the SEPA formats the bank takes (HISPAS).</summary>
    public class FinSepaAcctInfoBuilder : FinOrderBuilder
    {
        public FinSepaAcctInfoBuilder(FinContact aContact) : base(aContact, FinAcctTypeClass.Giro)
        {
            Init(new[] {
                new FinOrderSegmentInfo("HKSPA", "HISPAS", 3, FinOrderSegmentInfo.HBCI3),
                new FinOrderSegmentInfo("HKSPA", "HISPAS", 2, FinOrderSegmentInfo.HBCI3),
                new FinOrderSegmentInfo("HKSPA", "HISPAS", 1, FinOrderSegmentInfo.HBCI3) });
        }

        /// <summary>HISPAS parameters: 1 single account query, 2 national account allowed, 3 structured purpose, (v2+) 4 max purpose, then formats.</summary>
        public bool DomesticAcctAllowed { get { return IsSupported && GetBoolParameter(2); } }

        public string[] SupportedSepaFormats
        {
            get
            {
                if (!IsSupported)
                    return new string[0];
                var v = new List<string>();
                int nFirst = SegmentVersion >= 2 ? 5 : 4;
                for (int nGD = nFirst; nGD <= ParameterCount; nGD++)
                {
                    string s = GetStringParameter(nGD);
                    if (!string.IsNullOrEmpty(s))
                        v.Add(s);
                }
                return v.ToArray();
            }
        }

        public FinSepaAcctInfo Build(FinAcct aAcct, int nMaxEntries, string sScrollRef)
        {
            FinSegment aSeg = BuildOrderSegment();
            if (aAcct != null)
                aSeg.SetAccount(2, true, aAcct);
            if (nMaxEntries > 0)
                aSeg.SetIntegerElement(3, 1, nMaxEntries);
            if (sScrollRef != null)
                aSeg.SetStringElement(4, 1, sScrollRef);
            return new FinSepaAcctInfo(Contact, aSeg);
        }

        /// <summary>The formats (URNs such as urn:iso:std:iso:20022:tech:xsd:pain.001.001.03) of one message type.</summary>
        public static string[] FilterSepaFormats(string[] vsFormats, Galvira.Sepa.SepaMessageType nMessageType)
        {
            if (vsFormats == null)
                return null;
            string sPrefix = nMessageType == Galvira.Sepa.SepaMessageType.SepaCreditTransfer ? "pain.001" : "pain.008";
            return Array.FindAll(vsFormats, s => _Pain(s).StartsWith(sPrefix, StringComparison.Ordinal));
        }

        /// <summary>The short names (pain.001.001.03) of formats.</summary>
        public static string[] GetPainFormats(string[] vsFormats)
        {
            return vsFormats == null ? null : Array.ConvertAll(vsFormats, _Pain);
        }

        /// <summary>The supported format that names the same pain version as the one given; null when none does.</summary>
        public static string FindSepaFormat(string[] vsFormats, string sSepaFormat)
        {
            if (vsFormats == null || sSepaFormat == null)
                return null;
            string sPain = _Pain(sSepaFormat);
            return Array.Find(vsFormats, s => _Pain(s) == sPain);
        }

        private static string _Pain(string s)
        {
            int n = s.LastIndexOf(':');
            s = n >= 0 ? s.Substring(n + 1) : s;
            return s.EndsWith(".xsd", StringComparison.Ordinal) ? s.Substring(0, s.Length - 4) : s;
        }
    }
}
#endif
