/*
 * Reads and writes a passphrase-protected key file made of tagged TLV objects. The file holds a VN
 * header with format, salt and iteration count, then one KV object per contact with its user data
 * and encrypted user RSA keys, then ÖS objects for bank public keys, an RD timestamp and a closing
 * DM MAC. OnSelectKeyFile must run first and reads every object and the header. OnLoadKeyFile then
 * derives the 3DES and HMAC keys from the passphrase, checks the MAC and only then parses contacts
 * and keys. _Save rebuilds the whole list, choosing the SHA-1 or SHA-256 format from the contacts'
 * highest security procedure version, and reuses the salt, iteration count and key material kept
 * in fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galvira.Crypto;
using Galvira.SmartCard.Express;

namespace Galvira.FinTS {
	[Xenocode.Client.Attributes.RenameSymbol(false)]
	public class FinSecurityMediaRDH2 : FinSecurityMediaKeyFile {
		const int DEFAULT_ITERATION_COUNT = 10000;

		/// <summary>
		/// Byte layout of the KD user object: each offset is the previous offset plus its length,
		/// e.g. bank name at 3 + 30 = 33, and the fixed part ends at 234 + 2 + 1 = 237, which is
		/// USER_MINLENGTH. The parser and writer walk these fields in this order using only the
		/// lengths.
		/// </summary>
		const int USER_COUNTRYCODE_OFFSET = 0;
		const int USER_COUNTRYCODE_LENGTH = 3;
		const int USER_BANKCODE_OFFSET = 3;
		const int USER_BANKCODE_LENGTH = 30;
		const int USER_BANKNAME_OFFSET = 33;
		const int USER_BANKNAME_LENGTH = 60;
		const int USER_USERID_OFFSET = 93;
		const int USER_USERID_LENGTH = 30;
		const int USER_CUSTID_OFFSET = 123;
		const int USER_CUSTID_LENGTH = 30;
		const int USER_CUSTSYSID_OFFSET = 153;
		const int USER_CUSTSYSID_LENGTH = 30;
		const int USER_COMMSERVICE_OFFSET = 183;
		const int USER_COMMSERVICE_LENGTH = 1;
		const int USER_COMMADDRESS_OFFSET = 184;
		const int USER_COMMADDRESS_LENGTH = 50;
		const int USER_SIGID_OFFSET = 234;
		const int USER_SIGID_LENGTH = 2;
		const int USER_KEYSTATUS_OFFSET = 236;
		const int USER_KEYSTATUS_LENGTH = 1;
		const int USER_MINLENGTH = 237;

		/// <summary>
		/// Fixed head of an SE user key object: RFU byte, key type byte, then key number and key
		/// version, with length-prefixed key data from offset 6.
		/// </summary>
		const int USERKEY_RFU_OFFSET = 0;
		const int USERKEY_RFU_LENGTH = 1;
		const int USERKEY_KEYTYPE_OFFSET = 1;
		const int USERKEY_KEYTYPE_LENGTH = 1;
		const int USERKEY_KEYNUMBER_OFFSET = 2;
		const int USERKEY_KEYNUMBER_LENGTH = 2;
		const int USERKEY_KEYVERSION_OFFSET = 4;
		const int USERKEY_KEYVERSION_LENGTH = 2;
		const int USERKEY_KEYDATA_OFFSET = 6;
		const int USERKEY_MINLENGTH = 12;

		/// <summary>
		/// Layout of an ÖS bank key object; the fixed part ends at 71, where the length-prefixed
		/// modulus begins. Here the version comes before the number, the reverse of the SE order.
		/// </summary>
		const int BANKKEY_COUNTRYCODE_OFFSET = 0;
		const int BANKKEY_COUNTRYCODE_LENGTH = 3;
		const int BANKKEY_BANKCODE_OFFSET = 3;
		const int BANKKEY_BANKCODE_LENGTH = 30;
		const int BANKKEY_RFU_OFFSET = 33;
		const int BANKKEY_RFU_LENGTH = 1;
		const int BANKKEY_KEYTYPE_OFFSET = 34;
		const int BANKKEY_KEYTYPE_LENGTH = 1;
		const int BANKKEY_KEYVERSION_OFFSET = 35;
		const int BANKKEY_KEYVERSION_LENGTH = 2;
		const int BANKKEY_KEYNUMBER_OFFSET = 37;
		const int BANKKEY_KEYNUMBER_LENGTH = 2;
		const int BANKKEY_KEYNAME_OFFSET = 39;
		const int BANKKEY_KEYNAME_LENGTH = 30;
		const int BANKKEY_MODULUSLENGTH_OFFSET = 69;
		const int BANKKEY_MODULUSLENGTH_LENGTH = 2;
		const int BANKKEY_MODULUS_OFFSET = 71;
		const int BANKKEY_MINLENGTH = 71;

		/// <summary>
		/// Every object read by OnSelectKeyFile, in file order; OnLoadKeyFile expects the DM object
		/// last and parses the others.
		/// </summary>
		List<FinSecurityMediaTLV> m_vTLVs;
		/// <summary>
		/// Old format means version 2 with SHA-1; new format carries its version in VN and uses
		/// SHA-256.
		/// </summary>
		int m_nRdhVersion;
		bool m_fNewFileFormat;
		byte[] m_vbSalt;
		/// <summary>
		/// Iteration count for key derivation, read from VN or reset to DEFAULT_ITERATION_COUNT
		/// whenever a new salt is drawn.
		/// </summary>
		int m_nInterationCount;
		/// <summary>
		/// Passphrase encrypted under a fixed password, kept so _DeriveKeys can derive again
		/// without asking when _ChangeFileFormat switches the digest.
		/// </summary>
		string m_sPassCrypt;

		/// <summary>
		/// Both keys are prefixes of one 32-byte derived value; null until _DeriveKeys runs and
		/// again after cancel, release or a failed MAC check.
		/// </summary>
		byte[] m_vbCryptKey;
		byte[] m_vbMACKey;

		[Xenocode.Client.Attributes.EntryPoint]
		public FinSecurityMediaRDH2() {
			SetPassphraseFlags(FinSecurityMediaPassphraseFlags.CanChange);
			SetCapabilities(FinSecurityMediaCaps.CanCreate |
			                FinSecurityMediaCaps.CanStoreContact |
			                FinSecurityMediaCaps.CanStoreBankKeys |
			                FinSecurityMediaCaps.CanGenerateUserKeys |
			                FinSecurityMediaCaps.CanUpdateUserKeys |
			                FinSecurityMediaCaps.CanChangeUserKeys |
			                FinSecurityMediaCaps.CanVerifyEncrypt);
		}

		protected override int OnGetMaxKeyLength() {
			return RDH10;
		}

		protected override int OnGetSecurityProcVersionSet(FinContact aContact) {
			return 515;
		}

		protected override FinAuthenticateResult OnSelectKeyFile(string sFileName) {
			List<FinSecurityMediaTLV> vTLVs = new List<FinSecurityMediaTLV>();
			// Reads objects until Read returns null, so the whole file is held in memory.
			using (FileStream fs = File.OpenRead(sFileName)) {
				for (; ; ) {
					FinSecurityMediaTLV aTLV = FinSecurityMediaTLV.Read(fs);
					if (aTLV == null) break;
					vTLVs.Add(aTLV);
				}
			}
			// A usable file needs at least the VN header and the DM object; anything shorter is
			// reported as another media type, not as an error.
			if (vTLVs.Count < 2) return FinAuthenticateResult.WrongSecurityMedia;

			// VN
			FinSecurityMediaTLV aTLV2 = vTLVs[0];
			if (aTLV2.Tag != "VN") return FinAuthenticateResult.WrongSecurityMedia;

			int nRdhVersion;
			// The first integer picks the format: 1 means the old layout, fixed at version 2; any
			// other value is the version itself and must be followed by 1. A header starting 10, 1
			// gives version 10 in the new format, while 10, 2 is rejected.
			int nTagCount = aTLV2.ExtractInt();
			bool fNewFileFormat = false;
			if (nTagCount == 1) {
				nRdhVersion = 2;
			} else {
				nRdhVersion = nTagCount;
				fNewFileFormat = true;
				nTagCount = aTLV2.ExtractInt();
				if (nTagCount != 1) return FinAuthenticateResult.WrongSecurityMedia;
			}

			byte[] vbSalt = aTLV2.ExtractBlock(20);
			int nIterationCount = aTLV2.ExtractLong();

			// Fields are set only after all checks pass, so a rejected file leaves the previous
			// state untouched.
			m_vTLVs = vTLVs;
			m_nRdhVersion = nRdhVersion;
			m_fNewFileFormat = fNewFileFormat;
			m_vbSalt = vbSalt;
			m_nInterationCount = nIterationCount;
			return FinAuthenticateResult.Success;
		}

		protected override FinAuthenticateResult OnLoadKeyFile(string sUserName, string sPassphrase) {
			// ReRead is called on each stored object before any extraction here, since the VN
			// object was already extracted from during selection.
			foreach (FinSecurityMediaTLV aTLV in m_vTLVs) aTLV.ReRead();
			// A null passphrase makes _DeriveKeys use the encrypted copy in m_sPassCrypt instead.
			_DeriveKeys(sPassphrase);

			// DM
			FinSecurityMediaTLV aTLV3 = m_vTLVs[m_vTLVs.Count - 1];
			// The passphrase is checked through the MAC, which covers every object except DM in
			// file order, before anything is decrypted.
			if (aTLV3.Tag != "DM") throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "No MAC object in file.");
			byte[] vbMAC1 = aTLV3.ExtractBlock(aTLV3.Length);
			byte[] vbMAC2 = _ComputeMAC(m_vTLVs);
			// On mismatch the derived keys and passphrase copy are dropped but m_vTLVs stays, so
			// loading can be tried again with another passphrase.
			if (!CryUtil.CompareBytes(vbMAC1, vbMAC2)) {
				m_sPassCrypt = null;
				m_vbCryptKey = null;
				m_vbMACKey = null;
				return FinAuthenticateResult.WrongPassphrase;
			}

			int nContacts = 0;
			// KV objects become contacts with their user keys and ÖS objects become bank keys; VN,
			// RD, DM and any other tags are skipped.
			foreach (FinSecurityMediaTLV aTLV2 in m_vTLVs) {
				switch (aTLV2.Tag) {
				case "KV":
					FinContact aContact = _ParseBankContactTLV(aTLV2);
					AddContact(aContact);
					nContacts++;
					break;
				case "ÖS":
					FinSecureKey aKey = _ParseBankKeysTLV(aTLV2);
					AddKey(aKey);
					break;
				}
			}

			// A file without any KV object still yields one empty contact.
			if (nContacts == 0) {
				FinContact aContact = CreateContact();
				AddContact(aContact);
			}
			return FinAuthenticateResult.Success;
		}

		protected override void OnSaveKeyFile(string sFileName) {
			_Save(sFileName);
		}

		protected override void OnCreateKeyFile(string sFileName, string sUserName, string sPassphrase) {
			// A new file gets a fresh 20-byte random salt; the digest follows the current
			// m_fNewFileFormat, and _Save may switch it and derive again.
			m_vbSalt = CryRandom.GetRandomBytes(20);
			m_nInterationCount = DEFAULT_ITERATION_COUNT;
			_DeriveKeys(sPassphrase);

			FinContact aContact = CreateContact();
			AddContact(aContact);
			_Save(sFileName);
		}

		protected override FinAuthenticateResult OnChangePassphrase(string sNewPassphrase) {
			// Only salt, iteration count and keys change in memory; the file keeps the old
			// passphrase until the next save writes VN and MAC anew.
			m_vbSalt = CryRandom.GetRandomBytes(20);
			m_nInterationCount = DEFAULT_ITERATION_COUNT;
			_DeriveKeys(sNewPassphrase);
			return FinAuthenticateResult.Success;
		}

		protected override void OnCancel() {
			// Drops the file objects and all key material; a later load needs OnSelectKeyFile
			// again.
			m_vTLVs = null;
			m_vbSalt = null;
			m_sPassCrypt = null;
			m_vbCryptKey = null;
			m_vbMACKey = null;
		}

		protected override void OnRelease() {
			m_vTLVs = null;
			m_vbSalt = null;
			m_sPassCrypt = null;
			m_vbCryptKey = null;
			m_vbMACKey = null;
		}

		/// <summary>
		/// A KV object nests one KD user object first, then any number of sub-objects; only SE
		/// ones, the user keys, are used, until ExtractTLV returns null.
		/// </summary>
		FinContact _ParseBankContactTLV(FinSecurityMediaTLV aTLV) {
			FinSecurityMediaTLV aKeyTLV = aTLV.ExtractTLV();
			byte nUserKeyStatus;
			if ((aKeyTLV == null) || (aKeyTLV.Tag != "KD")) throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "Bad embedded user TLV.");
			FinContact aContact = _ParseUserTLV(aKeyTLV, out nUserKeyStatus);
			while (true) {
				FinSecurityMediaTLV aSubTLV = aTLV.ExtractTLV();
				if (aSubTLV == null) break;
				if (aSubTLV.Tag == "SE") {
					// this is a user key...
					FinSecureKey aKey = _ParseUserKeyTLV(aContact, nUserKeyStatus, aSubTLV);
					// The authentication key's number becomes the contact's security procedure
					// version, e.g. key number 10 gives version 10; a number above 1 or a key
					// length above 96 also sets FinTS version 300.
					if (aKey.KeyType == FinSecureKeyType.UserAuthenticationKey) {
						aContact.SecurityProcVersion = aKey.KeyNumber;
						if ((aKey.KeyNumber > 1) || (aKey.KeyLength > 96)) aContact.FinTSVersion = 300;
					} else if (aKey.KeyType != FinSecureKeyType.UserCipheringKey) {
						throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "Impossible user key type.");
					}
					AddKey(aKey);
				}
			}
			return aContact;
		}

		/// <summary>
		/// Reads the KD fields in layout order; customer system ID, communication service byte and
		/// signature ID are read only to move past them.
		/// </summary>
		FinContact _ParseUserTLV(FinSecurityMediaTLV aTLV, out byte nUserKeyStatus) {
			string sCountryCode = aTLV.ExtractString(USER_COUNTRYCODE_LENGTH);
			string sBankCode = aTLV.ExtractString(USER_BANKCODE_LENGTH);
			string sBankName = aTLV.ExtractString(USER_BANKNAME_LENGTH);
			string sUserID = aTLV.ExtractString(USER_USERID_LENGTH);
			string sCustID = aTLV.ExtractString(USER_CUSTID_LENGTH);
			aTLV.ExtractString(USER_CUSTSYSID_LENGTH);
			aTLV.ExtractByte();
			string sCommAddress = aTLV.ExtractString(USER_COMMADDRESS_LENGTH);
			aTLV.ExtractInt();
			// Returned for the contact's SE keys, where only bit 0x01 is evaluated.
			nUserKeyStatus = aTLV.ExtractByte();

			FinContact aContact = CreateContact();
			aContact.CountryCode = sCountryCode;
			aContact.BankCode = sBankCode;
			aContact["BankName"] = sBankName;
			aContact.UserID = sUserID;
			aContact.DefaultCustID = sCustID;
			// The communication service is set to TCP/IP whatever byte the file holds.
			aContact.SetCommService(FinCommService.TcpIp, sCommAddress, null);

			return aContact;
		}

		/// <summary>
		/// Integers are read as they are, but byte blocks in SE are stored reversed, so each one is
		/// reversed back after extraction.
		/// </summary>
		FinSecureKey _ParseUserKeyTLV(FinContact aContact, byte bUserKeyStatus, FinSecurityMediaTLV aTLV) {
			aTLV.ExtractByte();
			byte nKeyType = aTLV.ExtractByte();
			int nKeyNumber = aTLV.ExtractInt();
			int nKeyVersion = aTLV.ExtractInt();

			int nPublicExponent = aTLV.ExtractInt();
			byte[] vbPublicExponent = aTLV.ExtractBlock(nPublicExponent);
			Array.Reverse(vbPublicExponent, 0, vbPublicExponent.Length);
			int nPublicModulus = aTLV.ExtractInt();
			byte[] vbPublicModulus = aTLV.ExtractBlock(nPublicModulus);
			Array.Reverse(vbPublicModulus, 0, vbPublicModulus.Length);
			int nKeyData = aTLV.ExtractInt();
			byte[] vbKeyData = aTLV.ExtractBlock(nKeyData);
			Array.Reverse(vbKeyData, 0, vbKeyData.Length);
			// The private data is decrypted with its padding kept and wrapped in a temporary
			// object only to reuse TLV extraction; trailing bytes stay unread.
			byte[] vbPrivate = _Decrypt(vbKeyData, 0, vbKeyData.Length);
			FinSecurityMediaTLV aDummyTLV = new FinSecurityMediaTLV("XX", vbPrivate, 0, vbPrivate.Length);

			FinSecureKey aKey = _ParsePrivateKeyTLV(vbPublicModulus, vbPublicExponent, aDummyTLV);
			aKey.CountryCode = aContact.CountryCode;
			aKey.BankCode = aContact.BankCode;
			aKey.UserID = aContact.UserID;
			aKey.KeyNumber = nKeyNumber;
			aKey.KeyVersion = nKeyVersion;

			// Type 0 is authentication; every other value counts as ciphering.
			if (nKeyType == 0) aKey.KeyType = FinSecureKeyType.UserAuthenticationKey;
			else aKey.KeyType = FinSecureKeyType.UserCipheringKey;

			// Bit 0x01 of the contact's status byte marks all its keys New; otherwise they are
			// Active.
			if ((bUserKeyStatus & 0x01) != 0) aKey.KeyState = FinSecureKeyState.New;
			else aKey.KeyState = FinSecureKeyState.Active;

			return aKey;
		}

		/// <summary>
		/// Reads modulus, prime1, prime2, exponent1 and exponent2, each with its own length prefix
		/// and reversed bytes, matching the first five entries _CreateUserKeyTLV writes. The key
		/// gets null for the private exponent and only the CRT values.
		/// </summary>
		FinSecureKey _ParsePrivateKeyTLV(byte[] vbPublicModulus, byte[] vbPublicExponent, FinSecurityMediaTLV aDummyTLV) {
			int nMODULUSLength = aDummyTLV.ExtractInt();
			byte[] vbMODULUS = aDummyTLV.ExtractBlock(nMODULUSLength);
			Array.Reverse(vbMODULUS, 0, vbMODULUS.Length);

			int nPRIME1Length = aDummyTLV.ExtractInt();
			byte[] vbPRIME1 = aDummyTLV.ExtractBlock(nPRIME1Length);
			Array.Reverse(vbPRIME1, 0, vbPRIME1.Length);

			int nPRIME2Length = aDummyTLV.ExtractInt();
			byte[] vbPRIME2 = aDummyTLV.ExtractBlock(nPRIME2Length);
			Array.Reverse(vbPRIME2, 0, vbPRIME2.Length);

			int nEXPONENT1Length = aDummyTLV.ExtractInt();
			byte[] vbEXPONENT1 = aDummyTLV.ExtractBlock(nEXPONENT1Length);
			Array.Reverse(vbEXPONENT1, 0, vbEXPONENT1.Length);

			int nEXPONENT2Length = aDummyTLV.ExtractInt();
			byte[] vbEXPONENT2 = aDummyTLV.ExtractBlock(nEXPONENT2Length);
			Array.Reverse(vbEXPONENT2, 0, vbEXPONENT2.Length);

			CryNN nnPRIME1 = CryNN.Decode(vbPRIME1);
			CryNN nnPRIME2 = CryNN.Decode(vbPRIME2);
			CryNN nnModulus = CryNN.Decode(vbMODULUS);
			CryNN nnPublicExponent = CryNN.Decode(vbPublicExponent);
			CryNN nnEXPONENT1 = CryNN.Decode(vbEXPONENT1);
			CryNN nnEXPONENT2 = CryNN.Decode(vbEXPONENT2);
			CryRSA aRSA = new CryRSA(nnPRIME1, nnPRIME2, nnModulus, nnPublicExponent, null, nnEXPONENT1, nnEXPONENT2);
			FinSecureKey aKey = new FinSecureKey(aRSA);
			return aKey;
		}

		/// <summary>
		/// Reads the ÖS fields in layout order and stores the key name in UserID. Only the modulus
		/// is read; the key is built with null for the exponent, and the exponent _CreateBankKeyTLV
		/// writes after the modulus stays unread.
		/// </summary>
		FinSecureKey _ParseBankKeysTLV(FinSecurityMediaTLV aTLV) {
			string sCountryCode = aTLV.ExtractString(BANKKEY_COUNTRYCODE_LENGTH);
			string sBankCode = aTLV.ExtractString(BANKKEY_BANKCODE_LENGTH);
			aTLV.ExtractByte();
			byte nKeyType = aTLV.ExtractByte();
			int nKeyVersion = aTLV.ExtractInt();
			int nKeyNumber = aTLV.ExtractInt();
			string sKeyName = aTLV.ExtractString(BANKKEY_KEYNAME_LENGTH);
			int nModulusLength = aTLV.ExtractInt();
			byte[] vbModulus = aTLV.ExtractBlock(nModulusLength);
			Array.Reverse(vbModulus, 0, nModulusLength);

			FinSecureKey aKey = new FinSecureKey(vbModulus, null);
			aKey.KeyState = FinSecureKeyState.Active;
			aKey.CountryCode = sCountryCode;
			aKey.BankCode = sBankCode;
			aKey.UserID = sKeyName;
			aKey.KeyVersion = nKeyVersion;
			aKey.KeyNumber = nKeyNumber;
			// Only type bytes 0 and 1 are accepted; any other value counts as a broken file.
			switch (nKeyType) {
			case 0:
				aKey.KeyType = FinSecureKeyType.BankAuthenticationKey;
				break;
			case 1:
				aKey.KeyType = FinSecureKeyType.BankCipheringKey;
				break;
			default:
				throw new FinSecurityException(FinSecurityExceptionCode.BrokenKeyFile, "Unknown bank key type!");
			}

			return aKey;
		}

		/// <summary>
		/// VN is added first so it is written first, but filled last, because its content depends
		/// on the format chosen after all contacts are seen.
		/// </summary>
		void _Save(string sFilename) {
			List<FinSecurityMediaTLV> vTLVs = new List<FinSecurityMediaTLV>();

			// VN
			FinSecurityMediaTLV aTLV1 = new FinSecurityMediaTLV("VN", 28);
			vTLVs.Add(aTLV1);

			// KV
			List<FinSecureKey> vBankKeys = new List<FinSecureKey>();

			int nMaxRDHVersion = 0;
			// Walks every contact slot; empty slots and contacts without country code, bank code
			// or user ID are left out.
			int nUserContacts = ContactCapacity;
			for (int i1 = 0; i1 < nUserContacts; ++i1) {
				FinContact aContact = ObtainContact(i1);
				if ((aContact == null) ||
					(aContact.CountryCode == null) ||
					(aContact.BankCode == null) ||
					(aContact.UserID == null))
					continue;
				// Also collects this contact's bank keys so they follow all KV objects as ÖS
				// objects.
				FinSecurityMediaTLV aKV = _CreateBankContactTLV(aContact, vBankKeys);
				vTLVs.Add(aKV);
				int nContactRDHVersion = aContact.SecurityProcVersion;
				if (nContactRDHVersion > nMaxRDHVersion)
					nMaxRDHVersion = nContactRDHVersion;
			}

			// OS
			foreach (FinSecureKey aBankKey in vBankKeys) {
				FinSecurityMediaTLV aOS = _CreateBankKeyTLV(aBankKey);
				vTLVs.Add(aOS);
			}

			// change file format if needed...
			if (nMaxRDHVersion > 2) _ChangeFileFormat(true, 10);
			else _ChangeFileFormat(false, 2);

			// compute VN version...
			if (m_fNewFileFormat) aTLV1.AppendInt(m_nRdhVersion);
			// In the old format this 1 is the first integer, which is how OnSelectKeyFile tells
			// the formats apart.
			aTLV1.AppendInt(0x01);
			aTLV1.AppendBlock(m_vbSalt);
			aTLV1.AppendLong(m_nInterationCount);

			// RD
			DateTime aNow = DateTime.Now;
			FinSecurityMediaTLV aTLV2 = new FinSecurityMediaTLV("RD", 14);
			// RD holds the save time as 14 local-time digits.
			aTLV2.AppendString(aNow.ToString("yyyyMMddHHmmss", null), 14);
			vTLVs.Add(aTLV2);

			// DM
			FinSecurityMediaTLV aTLV3 = new FinSecurityMediaTLV("DM", 14);
			// Computed once VN, KV, ÖS and RD are all in the list and the final format's MAC key
			// is in place, so it covers them in write order.
			aTLV3.AppendBlock(_ComputeMAC(vTLVs));
			vTLVs.Add(aTLV3);

			// File.Create overwrites an existing file.
			using (FileStream fs = File.Create(sFilename)) {
				foreach (FinSecurityMediaTLV aTLV in vTLVs) {
					aTLV.Write(fs);
				}
			}
		}

		FinSecurityMediaTLV _CreateBankContactTLV(FinContact aContact, IList<FinSecureKey> vBankKeys) {
			FinSecureKey aAuthKey = ObtainKey(aContact, FinSecureKeyType.UserAuthenticationKey, 999, 999);
			FinSecureKey aCipherKey = ObtainKey(aContact, FinSecureKeyType.UserCipheringKey, 999, 999);
			FinSecureKey aBankAuthKey = ObtainKey(aContact, FinSecureKeyType.BankAuthenticationKey, 999, 999);
			FinSecureKey aBankCipherKey = ObtainKey(aContact, FinSecureKeyType.BankCipheringKey, 999, 999);

			byte nKeyState;
			// Bit 0x01 is set when either user key is missing or still New; an active
			// authentication key with no ciphering key gives 0x01.
			if ((aAuthKey == null) || (aAuthKey.KeyState == FinSecureKeyState.New) ||
				(aCipherKey == null) || (aCipherKey.KeyState == FinSecureKeyState.New))
				nKeyState = +0x01;
			else nKeyState = 0x00;

			// Bit 0x04 is added when the bank ciphering key is active and the bank authentication
			// key is missing or active; two active user keys, an active bank ciphering key and no
			// bank authentication key give 0x04.
			if ((aBankCipherKey != null) && (aBankCipherKey.KeyState == FinSecureKeyState.Active)) {
				if ((aBankAuthKey == null) || (aBankAuthKey.KeyState == FinSecureKeyState.Active)) {
					nKeyState |= 0x04;
				}
			}

			if (aBankAuthKey != null) vBankKeys.Add(aBankAuthKey);
			if (aBankCipherKey != null) vBankKeys.Add(aBankCipherKey);

			FinSecurityMediaTLV aTLV = new FinSecurityMediaTLV("KV", DEFAULT_ITERATION_COUNT);
			FinSecurityMediaTLV aTLV2 = _CreateUserTLV(aContact, nKeyState);
			aTLV.AppendTLV(aTLV2);

			// The authentication key is written before the ciphering key; a missing key is left
			// out.
			if (aAuthKey != null) {
				FinSecurityMediaTLV aTLV3 = _CreateUserKeyTLV(aContact, aAuthKey);
				aTLV.AppendTLV(aTLV3);
			}

			if (aCipherKey != null) {
				FinSecurityMediaTLV aTLV3 = _CreateUserKeyTLV(aContact, aCipherKey);
				aTLV.AppendTLV(aTLV3);
			}

			return aTLV;
		}

		FinSecurityMediaTLV _CreateUserTLV(FinContact aContact, byte bKeyState) {
			// Writes the KD fields in the order _ParseUserTLV reads them, each string in its fixed
			// width; customer system ID is written from null, the service byte is 0x02 and the
			// signature ID 0.
			FinSecurityMediaTLV aTLV = new FinSecurityMediaTLV("KD", USER_MINLENGTH);
			aTLV.AppendString(aContact.CountryCode, USER_COUNTRYCODE_LENGTH);
			aTLV.AppendString(aContact.BankCode, USER_BANKCODE_LENGTH);
			aTLV.AppendString(aContact["BankName"], USER_BANKNAME_LENGTH);
			aTLV.AppendString(aContact.UserID, USER_USERID_LENGTH);
			aTLV.AppendString(aContact.DefaultCustID, USER_CUSTID_LENGTH);
			aTLV.AppendString(null, USER_CUSTSYSID_LENGTH);
			aTLV.AppendByte(0x02);
			aTLV.AppendString(aContact.CommAddress, USER_COMMADDRESS_LENGTH);
			aTLV.AppendInt(0x00);
			aTLV.AppendByte(bKeyState);
			return aTLV;
		}

		FinSecurityMediaTLV _CreateUserKeyTLV(FinContact aContact, FinSecureKey aUserKey) {
			FinSecurityMediaTLV aTLV = new FinSecurityMediaTLV("SE", 2000);
			aTLV.AppendByte(0x02); // RFU
			aTLV.AppendByte(_GetKeyTypeByte(aUserKey)); // key type
			aTLV.AppendInt(aUserKey.KeyNumber); // key number
			aTLV.AppendInt(aUserKey.KeyVersion); // key version

			// Exponent and modulus are stored length-prefixed with reversed bytes, followed by the
			// encrypted private part.
			byte[] vbExponent = aUserKey.GetPublicExponent();
			Array.Reverse(vbExponent, 0, vbExponent.Length);
			aTLV.AppendInt(vbExponent.Length);
			aTLV.AppendBlock(vbExponent);

			byte[] vbModulus = aUserKey.GetPublicModulus();
			Array.Reverse(vbModulus, 0, vbModulus.Length);
			aTLV.AppendInt(vbModulus.Length);
			aTLV.AppendBlock(vbModulus);

			// The private part holds modulus, P, Q, DP, DQ, AP and AQ, each with a two-byte length
			// and reversed bytes; the parser reads only the first five.
			FinByteBuffer aBuffer = new FinByteBuffer(2000);
			CryRSA aRSA = aUserKey.RSA;
			aBuffer.AppendInteger(vbModulus.Length, 2);
			aBuffer.AppendByteArray(vbModulus);
			byte[] vb;
			vb = aRSA.P.ToBytes(); Array.Reverse(vb, 0, vb.Length);
			aBuffer.AppendInteger(vb.Length, 2);
			aBuffer.AppendByteArray(vb);
			vb = aRSA.Q.ToBytes(); Array.Reverse(vb, 0, vb.Length);
			aBuffer.AppendInteger(vb.Length, 2);
			aBuffer.AppendByteArray(vb);
			vb = aRSA.DP.ToBytes(); Array.Reverse(vb, 0, vb.Length);
			aBuffer.AppendInteger(vb.Length, 2);
			aBuffer.AppendByteArray(vb);
			vb = aRSA.DQ.ToBytes(); Array.Reverse(vb, 0, vb.Length);
			aBuffer.AppendInteger(vb.Length, 2);
			aBuffer.AppendByteArray(vb);
			vb = aRSA.AP.ToBytes(); Array.Reverse(vb, 0, vb.Length);
			aBuffer.AppendInteger(vb.Length, 2);
			aBuffer.AppendByteArray(vb);
			vb = aRSA.AQ.ToBytes(); Array.Reverse(vb, 0, vb.Length);
			aBuffer.AppendInteger(vb.Length, 2);
			aBuffer.AppendByteArray(vb);

			byte[] vbCrypt = _Encrypt(aBuffer.Bytes, aBuffer.Offset, aBuffer.Length);
			// The whole ciphertext is reversed too, which _ParseUserKeyTLV undoes before
			// decrypting.
			Array.Reverse(vbCrypt, 0, vbCrypt.Length);
			aTLV.AppendInt(vbCrypt.Length);
			aTLV.AppendBlock(vbCrypt);
			return aTLV;
		}

		/// <summary>
		/// Matches _ParseBankKeysTLV up to the modulus, then appends the length-prefixed exponent.
		/// </summary>
		FinSecurityMediaTLV _CreateBankKeyTLV(FinSecureKey aBankKey) {
			FinSecurityMediaTLV aTLV = new FinSecurityMediaTLV("ÖS", 1000);
			aTLV.AppendString(aBankKey.CountryCode, BANKKEY_COUNTRYCODE_LENGTH);
			aTLV.AppendString(aBankKey.BankCode, BANKKEY_BANKCODE_LENGTH);
			aTLV.AppendByte(0x02); // RFU
			aTLV.AppendByte(_GetKeyTypeByte(aBankKey));
			aTLV.AppendInt(aBankKey.KeyVersion);
			aTLV.AppendInt(aBankKey.KeyNumber);
			aTLV.AppendString(aBankKey.UserID, BANKKEY_KEYNAME_LENGTH);
			byte[] vbModulus = aBankKey.GetPublicModulus();
			Array.Reverse(vbModulus, 0, vbModulus.Length);
			aTLV.AppendInt(vbModulus.Length);
			aTLV.AppendBlock(vbModulus);
			byte[] vbExponent = aBankKey.GetPublicExponent();
			Array.Reverse(vbExponent, 0, vbExponent.Length);
			aTLV.AppendInt(vbExponent.Length);
			aTLV.AppendBlock(vbExponent);
			return aTLV;
		}

		/// <summary>
		/// Ciphering keys, user or bank, map to 1 and all other types to 0, the values both parsers
		/// accept.
		/// </summary>
		static byte _GetKeyTypeByte(FinSecureKey aKey) {
			return ((aKey.KeyType == FinSecureKeyType.UserCipheringKey) || (aKey.KeyType == FinSecureKeyType.BankCipheringKey)) ? (byte)0x01 : (byte)0x00;
		}

		/// <summary>
		/// m_vbSalt and m_nInterationCount must be set before this runs.
		/// </summary>
		void _DeriveKeys(string sPassphrase) {
			CrySimpleCrypt aCrypt = new CrySimpleCrypt();
			aCrypt.SetPassword("PASSCRYPT_KEY_PLACEHOLDER");
			// A null passphrase reuses the copy an earlier call stored, so one must have been
			// stored before.
			if (sPassphrase == null) {
				sPassphrase = aCrypt.Decrypt(m_sPassCrypt);
			} else {
				m_sPassCrypt = aCrypt.Encrypt(sPassphrase);
			}
			// One 32-byte derivation feeds both keys: 3DES uses bytes 0 to 23, the MAC bytes 0 to
			// 19 with SHA-1 or 0 to 31 with SHA-256, so the two overlap.
			CryDigestAlgorithm nDigestAlgorithm = m_fNewFileFormat ? CryDigestAlgorithm.SHA256 : CryDigestAlgorithm.SHA1;
			CryPasswordPKCS aPKCS = new CryPasswordPKCS();
			byte[] vbDerivedKey = aPKCS.DeriveKey(sPassphrase, m_vbSalt, m_nInterationCount, nDigestAlgorithm, 32);
			m_vbCryptKey = new byte[24];
			Buffer.BlockCopy(vbDerivedKey, 0, m_vbCryptKey, 0, 24);
			int nMACKeyLength = m_fNewFileFormat ? 32 : 20;
			m_vbMACKey = new byte[nMACKeyLength];
			Buffer.BlockCopy(vbDerivedKey, 0, m_vbMACKey, 0, nMACKeyLength);
		}

		/// <summary>
		/// Feeds objects to the HMAC in enumeration order, skipping DM, so load and save must
		/// present them in file order.
		/// </summary>
		byte[] _ComputeMAC(IEnumerable<FinSecurityMediaTLV> vTLVs) {
			CryHMAC aMAC = new CryHMAC(m_fNewFileFormat ? CryDigestAlgorithm.SHA256 : CryDigestAlgorithm.SHA1);
			aMAC.Initialize(m_vbMACKey);
			foreach (FinSecurityMediaTLV aTLV in vTLVs) {
				if (aTLV.Tag == "DM") continue;
				aTLV.Hash(aMAC);
			}
			return aMAC.HashFinal();
		}

		byte[] _Encrypt(byte[] vbInput, int nOffset, int nLength) {
			// Rounds up to the next multiple of 8 and always adds at least one pad byte holding
			// the pad count: 13 bytes become 16 with three bytes of 3, 16 bytes become 24 with
			// eight bytes of 8.
			int nBlockedLength = (nLength + 8) & ~7;
			byte[] vbBuffer = new byte[nBlockedLength];
			Buffer.BlockCopy(vbInput, nOffset, vbBuffer, 0, nLength);
			byte bPad = (byte)(nBlockedLength - nLength);
			for (int i1 = nLength; i1 < nBlockedLength; ++i1) {
				vbBuffer[i1] = bPad;
			}
			CryTrippleDES aCrypt = new CryTrippleDES(24);
			aCrypt.Initialize(m_vbCryptKey, true);
			// Each 8-byte block is encrypted on its own, in place, with no chaining between
			// blocks.
			for (int i1 = 0; i1 < nBlockedLength; i1 += 8) {
				aCrypt.CryptBlock(vbBuffer, i1, vbBuffer, i1);
			}
			return vbBuffer;
		}

		byte[] _Decrypt(byte[] vbInput, int nOffset, int nLength, bool fRemovePadding = false) {
			CryTrippleDES aCrypt = new CryTrippleDES(24);
			aCrypt.Initialize(m_vbCryptKey, false);
			byte[] vbBuffer = new byte[nLength];
			// Decrypts each 8-byte block on its own, mirroring _Encrypt, so nLength is expected to
			// be a multiple of 8.
			for (int i1 = 0; i1 < nLength; i1 += 8) {
				aCrypt.CryptBlock(vbInput, i1, vbBuffer, i1);
			}
			if (fRemovePadding) {
				// The last byte gives the pad count: 16 bytes ending in 3 return the first 13. The
				// only caller here keeps the padding.
				int nPad = nLength - vbBuffer[nLength - 1];
				byte[] vbUnpadded = new byte[nPad];
				Buffer.BlockCopy(vbBuffer, 0, vbUnpadded, 0, nPad);
				return vbUnpadded;
			}
			return vbBuffer;
		}

		void _ChangeFileFormat(bool fNewFileFormat, int nRdhVersion) {
			// Salt and iteration count stay; only the digest changes, and both keys are derived
			// again from the stored passphrase copy.
			if (fNewFileFormat == m_fNewFileFormat && nRdhVersion == m_nRdhVersion) return;
			m_fNewFileFormat = fNewFileFormat;
			m_nRdhVersion = nRdhVersion;
			_DeriveKeys(null);
		}
	}
}
