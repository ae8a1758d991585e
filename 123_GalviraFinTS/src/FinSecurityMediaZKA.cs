/*
 * Binds the FinTS security-media contract to a signature smart card through one m_aSigApi session.
 * OnSelectCard opens that session and OnReleaseCard ends it. Up to five contacts are stored as TLV
 * records in card notepad records 1 to 5 and cached after parsing. PIN checks, signing, decryption
 * and public-key reads go to the card, and card status words are mapped to authentication results.
 * Key numbers, versions and key status are kept as integers on the contact: the parser and
 * OnUpdateKeyState fill them, and _GenerateContactDataObject and _ReadPublicKey use them.
 */
using System;
using System.Windows.Forms;

namespace Galvira.FinTS
{
	using Galvira.Crypto;
	using Galvira.SmartCard;
	using Galvira.SmartCard.Zka;

	/// <summary>
	/// Implements the FinSecurityMedia base class for FinTS-compliant ZKA smart cards.
	/// </summary>
	[Xenocode.Client.Attributes.RenameSymbol(false)]
	public class FinSecurityMediaZKA : FinSecurityMediaSmartCard
	{
		/// <summary>
		/// Number of contact slots. Contact index 0..4 maps to notepad record number index + 1, and
		/// this constant also sizes the record cache.
		/// </summary>
		private const int MAXCONTACTCAPACITY = 5;

		/// <summary>
		/// Card wrapper shared by every operation. OnSelectCard initializes it against a card and
		/// OnReleaseCard ends that session, so the other calls assume a selected card.
		/// </summary>
		private ZkaSigApi m_aSigApi;

		/// <summary>
		/// Parsed notepad roots, indexed by contact index and filled lazily by OnReadContact. A
		/// null slot means the record is read from the card again; writes, erases and card release
		/// reset slots to null.
		/// </summary>
		CardDataObject[] m_vaNotepadRecords;

		[Xenocode.Client.Attributes.EntryPoint]
		public FinSecurityMediaZKA()
		{
			m_aSigApi = new ZkaSigApi();
			// Every slot starts null, so the first read of each contact goes to the card.
			m_vaNotepadRecords = new CardDataObject[MAXCONTACTCAPACITY];
		}

		/// <summary>
		/// Builds a bit set of allowed security procedure versions by starting from 0x1FC and
		/// ANDing narrower masks. The first mask depends on the card generation; the later masks
		/// depend on the contact's authentication key, if one can be read. Each step can only clear
		/// bits, so the result may reach 0.
		/// </summary>
		protected override int OnGetSecurityProcVersionSet(FinContact aContact)
		{
			int	nVersions;
			byte[] vbEFID;


			nVersions = 0x1FC;

			vbEFID = m_aSigApi.EFID;
			// Example: SeccosVersion below 6 gives 0x1FC & 0xBC = 0xBC; otherwise 0x1FC & 0x1E0 =
			// 0x1E0.
			if(m_aSigApi.SeccosVersion < 6)
			{
				nVersions &= 0xBC;
			}
			else
			{
				nVersions &= 0x1E0;
			}

			if(aContact != null)
			{
				FinSecureKey aKey;
				// The 999 key number and version are ignored by OnReadKey. _ReadPublicKey returns
				// null when the card gives no public key, and then the card-generation mask stands
				// alone.
				aKey = OnReadKey(aContact, FinSecureKeyType.UserAuthenticationKey, 999, 999);
				if(aKey != null)
				{
					// Example on an older card: a key shorter than 192 gives 0xBC & 0x1C = 0x1C,
					// and certificate type 3 then gives 0x1C & 0x6C = 0x0C. On a newer card the
					// same short key gives 0x1E0 & 0x1C = 0.
					if(aKey.KeyLength < 192)
						nVersions &= 0x1C;
					if(aKey.KeyLength > RDH9)
						nVersions &= 0x1E0;
					// _ReadPublicKey sets CertificateType 3 only for contact slot 0, and only when
					// the card returns a certificate longer than 128 bytes.
					if(aKey.CertificateType == 3)
						nVersions &= 0x6C;
					else
						nVersions &= 0x190;
				}
			}

			return nVersions;
		}

		/// <summary>
		/// Returns 5. All cards offer 5 contacts, notepad slot 1 to 5.
		/// </summary>
		protected override int OnGetContactCapacity()
		{
			return MAXCONTACTCAPACITY;
		}

		/// <summary>
		/// Returns FinSecurityMediaCaps.CanStoreContact | FinSecurityMediaCaps.CanUpdateUserKeys | FinSecurityMediaCaps.CanVerifyEncrypt.
		/// </summary>
		protected override FinSecurityMediaCaps OnGetCapabilities()
		{
			return FinSecurityMediaCaps.CanStoreContact | FinSecurityMediaCaps.CanUpdateUserKeys | FinSecurityMediaCaps.CanVerifyEncrypt;
		}

		/// <summary>
		/// Returns 4.
		/// </summary>
		protected override int OnGetPassphraseMinLength()
		{
			return 4;
		}

		/// <summary>
		/// Returns 8.
		/// </summary>
		protected override int OnGetPassphraseMaxLength()
		{
			return 8;
		}

		/// <summary>
		/// Returns FinSecurityMediaPassphraseFlags.CanChange.
		/// </summary>
		protected override FinSecurityMediaPassphraseFlags OnGetPassphraseFlags()
		{
			return FinSecurityMediaPassphraseFlags.CanChange;
		}

		/// <summary>
		/// Returns 500.
		/// </summary>
		protected override int OnGetMaxKeyLength()
		{
			return 500;
		}


		#region Authentication services

		/// <summary>
		/// Selects and initializes the card. If the card is recognized to be of the class supported, the method should return the card File-ID (or other proprietary identifier) of the card.
		/// </summary>
		/// <param name="aCard">The card to be selected.</param>
		protected override byte[] OnSelectCard(CardExpress aCard)
		{
			// The EFID is returned only when initialization succeeds; null tells the caller the
			// card is not of the supported kind.
			if(m_aSigApi.ZkaInitSignatureApplication(aCard))
			{
				return m_aSigApi.EFID;
			}

			return null;
		}


		/// <summary>
		/// Releases the card and performs any necessary clean-up actions.
		/// </summary>
		protected override void OnReleaseCard(CardExpress aCard)
		{
			// The session is ended first, then every cached record is cleared, so parsed records
			// from this card are not reused for the next card selected.
			m_aSigApi.ZkaFiniSignatureApplication();

            for (int nCont = 0; nCont < MAXCONTACTCAPACITY; nCont++)
            {
		        m_vaNotepadRecords[nCont] = null;
            }
		}


		/// <summary>
		/// PIN lengths outside 4..8 are rejected without touching the card. A 4- or 5-character PIN
		/// returns MustChangePassphrase before any card call, so it is never verified here; for
		/// example "12345" gives MustChangePassphrase. Only a PIN of 6 to 8 characters is verified,
		/// and only if the change-state query returns true. The card's status word is then mapped
		/// by _AuthResFromSW.
		/// </summary>
		protected override FinAuthenticateResult OnVerifyPin(string sPin)
		{
			if(sPin.Length < 4 || sPin.Length > 8)
				return FinAuthenticateResult.BadPassphrase;

			if(sPin.Length >= 4 && sPin.Length < 6)
				return FinAuthenticateResult.MustChangePassphrase;
			
			bool bChange;
			bChange = m_aSigApi.ZkaGetCsaPasswordChangeState();
			if(!bChange)
				return FinAuthenticateResult.MustChangePassphrase;

			return _AuthResFromSW(m_aSigApi.ZkaVerifyCsaPassword(sPin));
		}

		/// <summary>
		/// The same change-state check runs first, then secure entry is tried only if the card
		/// handle supports it. The PIN never passes through this method, so no length rules apply
		/// here.
		/// </summary>
		protected override FinAuthenticateResult OnVerifyPinSecure(Form aOwner, string sHeader, string sPrompt)
		{
			bool bChange;
			bChange = m_aSigApi.ZkaGetCsaPasswordChangeState();
			if(!bChange)
				return FinAuthenticateResult.MustChangePassphrase;

			if(!m_aSigApi.CardHandle.CanVerifyPinSecure)
				return FinAuthenticateResult.AuthenticateSecureNotSupported;

			int nSW = m_aSigApi.ZkaVerifyCsaPasswordSecure(aOwner, null, sHeader, sPrompt);
			return _AuthResFromSW(nSW);
		}

		/// <summary>
		/// The old PIN may be 4 to 8 characters and the new one must be 6 to 8, so a PIN that
		/// OnVerifyPin forces to change can be replaced here. After a 0x9000 change, the new PIN is
		/// verified at once and that verification's status word is what gets mapped. Example: old
		/// "1234" and new "123456" give a change and then a verify of "123456".
		/// </summary>
		protected override FinAuthenticateResult OnChangePin(string sOldPin, string sNewPin)
		{
			if(sOldPin.Length < 4 || sOldPin.Length > 8)
				return FinAuthenticateResult.BadPassphrase;

			if(sNewPin.Length < 6 || sNewPin.Length > 8)
				return FinAuthenticateResult.BadPassphrase;

			int	nSW;
			nSW = m_aSigApi.ZkaChangeCsaPassword(sOldPin, sNewPin);
			if(nSW == 0x9000)
			{
				nSW = m_aSigApi.ZkaVerifyCsaPassword(sNewPin);
			}

			return _AuthResFromSW(nSW);
		}

		/// <summary>
		/// Secure change passes null in the same argument position as OnVerifyPinSecure. A
		/// cancelled entry that yields 0x0000 maps to Cancelled.
		/// </summary>
		protected override FinAuthenticateResult OnChangePinSecure(Form aOwner, string sHeading, string sPrompt)
		{
			int	nSW;
			nSW = m_aSigApi.ZkaChangeCsaPasswordSecure(aOwner, null, sHeading, sPrompt);
			return _AuthResFromSW(nSW);
		}

		#endregion


		#region Contacts and keys

		/// <summary>
		/// New contacts get FinTSVersion 300, the same value OnReadContact sets before parsing.
		/// </summary>
		protected override void OnInitContact(FinContact aContact)
		{
			aContact.FinTSVersion = 300;
		}

		/// <summary>
		/// FinTSVersion is set before any card access, so a contact from an empty slot still
		/// carries it.
		/// </summary>
		protected override void OnReadContact(FinContact aContact, int nContactIndex)
		{
			aContact.FinTSVersion = 300;
            
            CardDataObject aRootDO;

            // A cached root skips the card read and the outer-tag checks; only field extraction is
            // repeated.
            aRootDO = m_vaNotepadRecords[nContactIndex];
            if (aRootDO == null)
            {
			    byte[]	vbNotepad;
                int iStart, iEnd;
                int iRead;

			    // Notepad records are numbered from 1, so contact index 0 reads record 1.
			    vbNotepad = m_aSigApi.ZkaReadNotepad(nContactIndex+1);
			    if(vbNotepad == null || vbNotepad.Length == 0)
				    return;
			    // A leading 0x00 is what OnEraseContact writes, a single zero byte, so erased
			    // slots read as empty contacts.
			    if(vbNotepad[0] == 0x00)
				    return;									// Notepad record does not exist

			    // 0xF0 is the root tag that _GenerateContactDataObject writes. Any other leading
			    // byte flags the slot as unavailable and leaves it uncached.
			    if(vbNotepad[0] != 0xF0)					// Unknown data objects
			    {
				    aContact["Unavailable"] = "true";
				    return;
			    }

			    try
			    {
                    iStart = 0;
                    iEnd = vbNotepad.Length;
                    aRootDO = CardDataObject.Parse(vbNotepad, ref iStart, ref iEnd, CardDataObjectEncoding.Iso7816);
                }
                catch
                {
                    // A parse failure leaves the slot uncached, so the next read tries the card
                    // again.
                    return;
                }

                // Only a parsed root is cached, before field extraction. A record that parses but
                // fails extraction is therefore still reused.
                m_vaNotepadRecords[nContactIndex] = aRootDO;
            }

			try
			{
				// Extraction errors are swallowed, leaving whatever fields were set before the
				// failure.
				_ParseContactDataObject(aRootDO, aContact);
			} 
			catch
			{
			}
		}

		/// <summary>
		/// Serializes the contact into notepad record index + 1. The length checks are
		/// preconditions for _GenerateContactDataObject: country code exactly 3 characters, bank
		/// code 1..30, a communication service set, address 1..50 and user ID 1..30. On any failure
		/// the method returns silently, writing nothing and leaving the cache as it was. For
		/// example, a 2-character country code writes nothing.
		/// </summary>
		protected override void OnWriteContact(FinContact aContact, int nContactIndex)
		{
			// Check length comformance to specification
			if(aContact.CountryCode == null || aContact.CountryCode.Length != 3 ||
				aContact.BankCode == null || aContact.BankCode.Length == 0 || aContact.BankCode.Length > 30 ||
				aContact.CommService == FinCommService.None ||
				aContact.CommAddress == null || aContact.CommAddress.Length == 0 || aContact.CommAddress.Length > 50 ||
				aContact.UserID == null || aContact.UserID.Length == 0 || aContact.UserID.Length > 30)
			{
				return;
			}


			byte[]					vbData;
			CardDataObject			aRootDO;

			// Generating the record also writes the defaulted authentication and ciphering key
			// numbers and versions back into the contact.
			aRootDO = _GenerateContactDataObject(aContact);
            // The cached record is dropped before the card write, so the next read takes the
            // record from the card.
            m_vaNotepadRecords[nContactIndex] = null;

			vbData = aRootDO.Generate(CardDataObjectEncoding.Iso7816);
			m_aSigApi.ZkaWriteNotepad(nContactIndex + 1, vbData);
		}

		/// <summary>
		/// Clears the cache slot and overwrites the record with one zero byte, which OnReadContact
		/// treats as no record.
		/// </summary>
		protected override void OnEraseContact(int nContactIndex)
		{
            m_vaNotepadRecords[nContactIndex] = null;

			byte[] vbData = new byte[1];
			m_aSigApi.ZkaWriteNotepad(nContactIndex+1, vbData);
		}


		/// <summary>
		/// nKeyNumber and nKeyVersion are not used. The key's number and version come from contact
		/// integers inside _ReadPublicKey.
		/// </summary>
		protected override FinSecureKey OnReadKey(FinContact aContact, FinSecureKeyType nKeyType, int nKeyNumber, int nKeyVersion)
		{
			FinSecureKey	aKey;

			aKey = _ReadPublicKey(aContact, nKeyType);

			return aKey;
		}

		/// <summary>
		/// Copies key state, number and version into contact integers by key type, then rewrites
		/// the whole contact record so they persist on the card. Only an authentication key updates
		/// ZKA_KeyStatus: New gives 1 and any other state gives 0. If the contact fails
		/// OnWriteContact's checks, the integers stay only in memory.
		/// </summary>
		protected override void OnUpdateKeyState(FinContact aContact, FinSecureKey aKey)
		{
			if(aKey.KeyType == FinSecureKeyType.UserAuthenticationKey)
				aContact.SetInteger("ZKA_KeyStatus", aKey.KeyState == FinSecureKeyState.New ? 1 : 0);
			if(aKey.KeyType == FinSecureKeyType.UserAuthenticationKey)
				aContact.SetInteger("ZKA_AutKeyNumber", aKey.KeyNumber);
			if(aKey.KeyType == FinSecureKeyType.UserAuthenticationKey)
				aContact.SetInteger("ZKA_AutKeyVersion", aKey.KeyVersion);
			if(aKey.KeyType == FinSecureKeyType.UserCipheringKey)
				aContact.SetInteger("ZKA_CipKeyNumber", aKey.KeyNumber);
			if(aKey.KeyType == FinSecureKeyType.UserCipheringKey)
				aContact.SetInteger("ZKA_CipKeyVersion", aKey.KeyVersion);
			if(aKey.KeyType == FinSecureKeyType.UserSignatureKey)
				aContact.SetInteger("ZKA_SigKeyNumber", aKey.KeyNumber);
			if(aKey.KeyType == FinSecureKeyType.UserSignatureKey)
				aContact.SetInteger("ZKA_SigKeyVersion", aKey.KeyVersion);

			// OnWriteContact addresses records by slot, so the contact is mapped back to its index
			// first.
			int nContactIndex = GetContactIndex(aContact);
			OnWriteContact(aContact, nContactIndex);
		}

		#endregion


		#region Cryptography operations

		/// <summary>
		/// Maps FinHash to a card algorithm reference and a host digest algorithm, then picks the
		/// card operation by key type. For an authentication key, PKCS1 builds the DigestInfo on
		/// the host and sends it under CspsPkcs1 with no hash bits, while PSS sends the raw hash
		/// with the hash reference ORed in. A signature key sends the raw hash in every mode.
		/// Unknown hashes or modes throw ArgumentException, and other key types throw
		/// InvalidOperationException.
		/// </summary>
		protected override byte[] OnSignHash(FinContact aContact, FinSecureKey aKey, FinOperationMode nOpMode, FinHash nHash, byte[] vbHash)
		{
			ZkaAlgRef	nAlg;				// Algorithm chosen
			byte[]	vbHashToSign;			// DIgestInfo or Hash
			byte[]	vbSig = null;				// Signature
			
			ZkaAlgRef nAlgHash;
			CryDigestAlgorithm nAlgDigest;
			switch(nHash)
			{
				case FinHash.RipeMD160:		nAlgHash = ZkaAlgRef.RipeMD160;	nAlgDigest = CryDigestAlgorithm.RIPEMD160;	break;
				case FinHash.Sha1:			nAlgHash = ZkaAlgRef.Sha1;		nAlgDigest = CryDigestAlgorithm.SHA1;		break;
				case FinHash.Sha256:
				// Sha256Sha256 uses the same card algorithm as Sha256, and vbHash is sent as
				// given.
				case FinHash.Sha256Sha256:	nAlgHash = ZkaAlgRef.Sha256;	nAlgDigest = CryDigestAlgorithm.SHA256;		break;
				case FinHash.Sha512:		nAlgHash = ZkaAlgRef.Sha512;	nAlgDigest = CryDigestAlgorithm.SHA512;		break;
				case FinHash.Sha384:		nAlgHash = ZkaAlgRef.Sha384;	nAlgDigest = CryDigestAlgorithm.SHA384;		break;
				default: throw new System.ArgumentException("FinHash");
			}

			if(aKey.KeyType == FinSecureKeyType.UserAuthenticationKey)
			{
				switch(nOpMode)
				{
					case FinOperationMode.PKCS1:	nAlg = ZkaAlgRef.CspsPkcs1;		vbHashToSign = CrySignaturePKCS.GetDigestInfo(vbHash, nAlgDigest);	break;
					case FinOperationMode.PSS:		nAlg = ZkaAlgRef.CspsPss | nAlgHash;	vbHashToSign = vbHash;	break;
					default: throw new System.ArgumentException("OpMode");
				}
			
				vbSig = m_aSigApi.ZkaCsAuthentication(nAlg, vbHashToSign);
			}
			else if(aKey.KeyType == FinSecureKeyType.UserSignatureKey)
			{
				switch(nOpMode)
				{
					case FinOperationMode.PKCS1:		nAlg = ZkaAlgRef.CsPkcs1 | nAlgHash;	vbHashToSign = vbHash;	break;
					case FinOperationMode.ISO9796_2:	nAlg = ZkaAlgRef.CsIso96 | nAlgHash;	vbHashToSign = vbHash;	break;
					case FinOperationMode.PSS:			nAlg = ZkaAlgRef.CsPss | nAlgHash;		vbHashToSign = vbHash;	break;
					default: throw new System.ArgumentException("OpMode");
				}

				vbSig = m_aSigApi.ZkaDigitalSignature(nAlg, vbHashToSign);
			}
			else
				throw new System.InvalidOperationException();

			// The usage counter is read after the card operation, so SignatureID holds the value
			// the card reports afterwards.
			_UpdateSignatureID(aKey);

			return vbSig;
		}

		/// <summary>
		/// Only vbCrypt reaches the card; the contact, key and mode arguments are not used, and the
		/// card's output is returned unchanged.
		/// </summary>
		protected override byte[] OnDecrypt(FinContact aContact, FinSecureKey aKey, FinOperationMode nOpMode, byte[] vbCrypt)
		{
			byte[] vbHash;
			
			vbHash = m_aSigApi.ZkaDecrypt(vbCrypt);

			return vbHash;
		}

		#endregion


		/// <summary>
		/// Each of E1, E2 and E3 is optional, and a missing child tag leaves the matching contact
		/// field as it was. Fields are overwritten only when present, so the parser does not clear
		/// values left from earlier reads.
		/// </summary>
		private void _ParseContactDataObject(CardDataObject aRootDO, FinContact aContact)
		{
			CardDataObject			aDo;
			System.Text.Encoding	aEnc = this.CardEncoding;
	

			// Bankverbindung (TLV-Objekt TAG 0xE1)
			CardDataObject aBankDO = aRootDO.Find(0xE1, false);
			if(aBankDO != null)
			{
				// Kreditinstitut (TLV-Objekt TAG 0xC1)
				aDo = aBankDO.Find(0xC1, false);
				if(aDo != null)
					aContact["BankName"] = aDo.GetStringValue(aEnc);
			
				// Länderkennzeichen nach ISO 3166 (TLV-Objekt TAG 0xC2)
				aDo = aBankDO.Find(0xC2, false);
				if(aDo != null)
					aContact.CountryCode = aDo.GetStringValue(aEnc);

				// Kreditinsitutskennung (TLV-Objekt TAG 0xC3)
				aDo = aBankDO.Find(0xC3, false);
				if(aDo != null)
					aContact.BankCode = aDo.GetStringValue(aEnc);

				// Schlüsselinformation Kreditinstituts-Schlüssel (TLV-Objekt TAG 0xC4)
				aDo = aBankDO.Find(0xC4, false);
				if(aDo != null)
				{
					// C4 layouts are chosen by length. At 39 bytes, the key number is at offsets
					// 0..2, the version at 3..5 and the hash byte at 6. The fingerprint is
					// right-aligned: 20 bytes at offset 19 (19 + 20 = 39) or 32 bytes at offset 7
					// (7 + 32 = 39). A hash byte other than 0x02 or 0x03 leaves the fingerprint
					// unset.
					if(aDo.Length == 39)
					{
						// Key Number, tag 08
						aContact.SetInteger("ZKA_BankKeyNumber", ExtractInteger(aDo.Value, 0, 3));

						// Schlüsselversion, tag 08
						aContact.SetInteger("ZKA_BankKeyVersion", ExtractInteger(aDo.Value, 3, 3));

						// Hash method, 1 byte
						byte nHashAlg;
						nHashAlg = aDo.Value[6];
						switch(nHashAlg)
						{
							case 0x02:		// MD160
								aContact.FingerprintHashAlgorithm = FinHash.RipeMD160;
								aContact.BankKeyFingerprint = FinUtil.CopyBytes(aDo.Value, 19, 20);
								break;
							case 0x03:		// SHA-256
								aContact.FingerprintHashAlgorithm = FinHash.Sha256;
								aContact.BankKeyFingerprint = FinUtil.CopyBytes(aDo.Value, 7, 32);
								break;
						}
					}
					else if(aDo.Length == 27)
					{
						// Key Number, tag 08
						aContact.SetInteger("ZKA_BankKeyNumber", ExtractInteger(aDo.Value, 0, 3));

						// Schlüsselversion, tag 08
						aContact.SetInteger("ZKA_BankKeyVersion", ExtractInteger(aDo.Value, 3, 3));

						// Fingerabdruck, 21 bytes
						aContact.FingerprintHashAlgorithm = FinHash.RipeMD160;
						// The 27-byte layout puts the 20-byte fingerprint at offset 7, which ends
						// at 27.
						aContact.BankKeyFingerprint = FinUtil.CopyBytes(aDo.Value, 7, 20);
					}
					else if(aDo.Length == 21)
					{
						// Fingerabdruck, 21 bytes
						aContact.FingerprintHashAlgorithm = FinHash.RipeMD160;
						// The 21-byte layout has no key number or version, and its fingerprint
						// starts at offset 1.
						aContact.BankKeyFingerprint = FinUtil.CopyBytes(aDo.Value, 1, 20);
					}
				}
				
				// Status der Kunden-Schlüssel (TLV-Objekt TAG 0xC5)
				aDo = aBankDO.Find(0xC5, false);
				if(aDo != null)
				{
					if(aDo.Length > 0)
					{
						byte[]	vbStatusByte;

						vbStatusByte = aDo.Value;
						// Only the first byte is kept. _ReadPublicKey tests its bit 0 to choose
						// New or Locked.
						aContact.SetInteger("ZKA_KeyStatus", vbStatusByte[0]);
					}
				}
			}
			
			// Kommunikationsverbindung (TLV-Objekt TAG 0xE2)
			CardDataObject aCommDO = aRootDO.Find(0xE2, false);
			if(aCommDO != null)
			{
				// Protokoll (TLV-Objekt TAG 0xC6)
				CardDataObject aProtocolDO = aCommDO.Find(0xC6, false);

				// Adresse (TLV-Objekt TAG 0xC7)
				CardDataObject aAddressDO = aCommDO.Find(0xC7, false);

				// Both the protocol and the address must be non-empty; otherwise the contact's
				// communication service is left untouched.
				if(aProtocolDO != null && aProtocolDO.Length > 0 && 
					aAddressDO  != null && aAddressDO.Length > 0)
				{
					byte[]	vbProto;
					FinCommService	nProtocol;
					
					vbProto = aProtocolDO.Value;
					// Only the low four bits of the protocol byte become the FinCommService value;
					// for example, 0x12 gives 2.
					nProtocol = (FinCommService)(vbProto[0] & 0x0F);

					// Kommunikationsprotokoll und -adresse
					aContact.SetCommService(nProtocol, aAddressDO.GetStringValue(aEnc), null);
				}
			}

			// Benutzerverbindung (TLV-Objekt TAG 0xE3)
			CardDataObject aUserDO = aRootDO.Find(0xE3, false);
			if(aUserDO != null)
			{
				// Kennung des Anwenders (TLV-Objekt TAG 0xC8)
				aDo = aUserDO.Find(0xC8, false);
				if(aDo  != null)
					aContact.UserID = aDo.GetStringValue(aEnc);
						
				// Voreingestellte Kundenkennung (TLV-Objekt TAG 0xC9)
				aDo = aUserDO.Find(0xC9, false);
				if(aDo  != null)
					aContact.DefaultCustID = aDo.GetStringValue(aEnc);

				// Schlüsselliste des Anwenders (TLV-Objekt TAG 0xCA)
				// nur Signatur-Karte (PSS)
				aDo = aUserDO.Find(0xCA, false);
				if(aDo  != null)
				{
					// At least 12 bytes give authentication and ciphering key numbers and
					// versions, 3 bytes each. At 18 bytes or more, the signature key number and
					// version follow at offsets 12 and 15.
					if(aDo.Length >= 12)
					{
						byte[] vbValue = aDo.Value;

						int nKeyNumberAut = ExtractInteger(vbValue, 0, 3);
						int nKeyVersionAut = ExtractInteger(vbValue, 3, 3);
						int nKeyNumberCip = ExtractInteger(vbValue, 6, 3);
						int nKeyVersionCip = ExtractInteger(vbValue, 9, 3);

						aContact.SetInteger("ZKA_AutKeyNumber", nKeyNumberAut);
						aContact.SetInteger("ZKA_AutKeyVersion", nKeyVersionAut);
						aContact.SetInteger("ZKA_CipKeyNumber", nKeyNumberCip);
						aContact.SetInteger("ZKA_CipKeyVersion", nKeyVersionCip);

						if(vbValue.Length >= 18)
						{
							int nKeyNumberSig = ExtractInteger(vbValue, 12, 3);
							int nKeyVersionSig = ExtractInteger(vbValue, 15, 3);

							aContact.SetInteger("ZKA_SigKeyNumber", nKeyNumberSig);
							aContact.SetInteger("ZKA_SigKeyVersion", nKeyVersionSig);
						}

						// An authentication key number strictly between 2 and 999 also becomes
						// SecurityProcVersion: 9 sets it to 9, while 2 or 999 leaves it as it was.
						if(nKeyNumberAut > 2 && nKeyNumberAut < 999)
						{
							aContact.SecurityProcVersion = nKeyNumberAut;
						}
					}
				}
			}
		}


		/// <summary>
		/// Builds the F0 root: the format number under C0, then E1 (bank), E2 (communication) and
		/// E3 (user) as children. It expects non-null country code, bank code, address and user ID,
		/// which OnWriteContact checks first. Optional fields (bank name, fingerprint, customer ID)
		/// are omitted when absent.
		/// </summary>
		private CardDataObject _GenerateContactDataObject(FinContact aContact)
		{
			byte[]	vbBuffer;


			// Create file data object 0xF0
			CardDataObject aRootDO = new CardDataObject(0xF0);


			// Format number (TLV object TAG 0xC0), "002"
			aRootDO.List.Add(0xC0, new byte[]{ (byte)'0', (byte)'0', (byte)'2' });


			// Bankverbindung (TLV object TAG 0xE1), "002"
			CardDataObject aBankDO = new CardDataObject(0xE1);
			aRootDO.List.Add(aBankDO);


			string sBankName = aContact["BankName"];
			if(sBankName != null && sBankName != "")
			{
				// Field length max 20 bytes.
				vbBuffer = CardEncoding.GetBytes(sBankName);
				// Encoded bank names longer than 20 bytes keep only their first 20 bytes; for
				// example, a 25-byte name loses its last 5.
				if(vbBuffer.Length > 20)
				{
					byte[]	vb20 = new byte[20];
					System.Buffer.BlockCopy(vbBuffer, 0, vb20, 0, 20);
					vbBuffer = vb20;
				}

				// Kreditinstitut (TLV-Objekt TAG 0xC1)
				aBankDO.List.Add(0xC1, vbBuffer);
			}
		
			// Länderkennzeichen nach ISO 3166 (TLV-Objekt TAG 0xC2)
			vbBuffer = CardEncoding.GetBytes(aContact.CountryCode);
			aBankDO.List.Add(0xC2, vbBuffer);

			// Kreditinsitutskennung (TLV-Objekt TAG 0xC3)
			vbBuffer = CardEncoding.GetBytes(aContact.BankCode);
			aBankDO.List.Add(0xC3, vbBuffer);

			// Schlüsselinformation Kreditinstituts-Schlüssel (TLV-Objekt TAG 0xC4)
			byte[] vbBankKeyFinger = aContact.BankKeyFingerprint;
			if(vbBankKeyFinger != null)
			{
				// Only 20- or 32-byte fingerprints are stored, always in the 39-byte layout; any
				// other length omits C4. The key number defaults to SecurityProcVersion and the
				// version to 1.
				if(vbBankKeyFinger.Length == 20 || vbBankKeyFinger.Length == 32)
				{
					vbBuffer = new byte[39];

					// Key Number, tag 08
					InsertInteger(vbBuffer, 0, 3, aContact.GetInteger("ZKA_BankKeyNumber", aContact.SecurityProcVersion));

					// Schlüsselversion, tag 08
					InsertInteger(vbBuffer, 3, 3, aContact.GetInteger("ZKA_BankKeyVersion", 1));

					// Hash method, 1 byte
					switch(aContact.FingerprintHashAlgorithm)
					{
						case FinHash.RipeMD160:		vbBuffer[6] = 0x02;		break;
						case FinHash.Sha256:		vbBuffer[6] = 0x03;		break;
						// With no matching algorithm, the hash byte is inferred from the length:
						// 20 bytes give 0x02 and 32 bytes give 0x03.
						default:	vbBuffer[6] = (vbBankKeyFinger.Length == 20) ? (byte)0x02 : (byte)0x03;		break;
					}

					// Fingerabdruck
					System.Buffer.BlockCopy(vbBankKeyFinger, 0, vbBuffer, 39 - vbBankKeyFinger.Length, vbBankKeyFinger.Length);

					aBankDO.List.Add(0xC4, vbBuffer);
				}
			}

			// Status der Kunden-Schlüssel (TLV-Objekt TAG 0xC5), "002"
			vbBuffer = new byte[1];
			// Defaults to 0x01, which _ReadPublicKey reads as New.
			vbBuffer[0] = (byte)aContact.GetInteger("ZKA_KeyStatus", 0x01);
			aBankDO.List.Add(0xC5, vbBuffer);


			// Kommunikationsverbindung (TLV-Objekt TAG 0xE2), "002"
			CardDataObject aCommObject = new CardDataObject(0xE2);
			aRootDO.List.Add(aCommObject);

			// Kommunikationsprotokoll (TLV-Objekt TAG 0xC6)
			vbBuffer = new byte[1];
			// The whole enum value is stored as a byte, but the parser keeps only the low four
			// bits, so values 0..15 survive a round trip.
			vbBuffer[0] = (byte)aContact.CommService;
			aCommObject.List.Add(0xC6, vbBuffer);

			// Kommunikationsadresse (TLV-Objekt TAG 0xC7)
			vbBuffer = CardEncoding.GetBytes(aContact.CommAddress);
			aCommObject.List.Add(0xC7, vbBuffer);


			// Benutzerverbindung (TLV-Objekt TAG 0xE3), "002"
			CardDataObject aUserObject = new CardDataObject(0xE3);
			aRootDO.List.Add(aUserObject);

			// Kennung des Anwenders (TLV-Objekt TAG 0xC8)
			vbBuffer = CardEncoding.GetBytes(aContact.UserID);
			aUserObject.List.Add(0xC8, vbBuffer);

			// Voreingestellte Kundenkennung (TLV-Objekt TAG 0xC9)
			string strCID = aContact.DefaultCustID;
			if(strCID != null && strCID != "")
			{
				vbBuffer = CardEncoding.GetBytes(strCID);
				aUserObject.List.Add(0xC9, vbBuffer);
			}

			// Schlüsselliste des Anwenders (TLV-Objekt TAG 0xCA), "002"
			vbBuffer = new byte[12];
			// Missing key numbers default to SecurityProcVersion and missing versions to 1.
			// Writing them back keeps the contact equal to what goes on the card; for example,
			// SecurityProcVersion 9 with nothing stored gives number 9 and version 1.
			int nKeyNumberAut = aContact.GetInteger("ZKA_AutKeyNumber", aContact.SecurityProcVersion);
			int nKeyVersionAut = aContact.GetInteger("ZKA_AutKeyVersion", 1);
			int nKeyNumberCip = aContact.GetInteger("ZKA_CipKeyNumber", aContact.SecurityProcVersion);
			int nKeyVersionCip = aContact.GetInteger("ZKA_CipKeyVersion", 1);
			InsertInteger(vbBuffer, 0, 3, nKeyNumberAut);
			InsertInteger(vbBuffer, 3, 3, nKeyVersionAut);
			InsertInteger(vbBuffer, 6, 3, nKeyNumberCip);
			InsertInteger(vbBuffer, 9, 3, nKeyVersionCip);

			aContact.SetInteger("ZKA_AutKeyNumber", nKeyNumberAut);
			aContact.SetInteger("ZKA_AutKeyVersion", nKeyVersionAut);
			aContact.SetInteger("ZKA_CipKeyNumber", nKeyNumberCip);
			aContact.SetInteger("ZKA_CipKeyVersion", nKeyVersionCip);

			aUserObject.List.Add(0xCA, vbBuffer);



			// Return root data object
			return aRootDO;
		}
		
		/// <summary>
		/// Chooses the card key pair by key type; a ciphering key reads the authentication pair
		/// when KeyFlag is set. A null read returns null. The TLV is parsed for modulus 0x81 and
		/// exponent 0x82, and the exponent is used only for the length check. Number and version
		/// come from contact integers, defaulting to 5 or 9 by card generation and to 1.
		/// SignatureID is filled for authentication and signature keys.
		/// </summary>
		private FinSecureKey _ReadPublicKey(FinContact aContact, FinSecureKeyType nKeyType)
		{
			byte[]	vbPublicKey = null;
			ZkaKeyID nOrgKeyID=0;
			switch(nKeyType)
			{
				case FinSecureKeyType.UserSignatureKey:
					nOrgKeyID = ZkaKeyID.CspsKeyPair;							// 0x00
					vbPublicKey = m_aSigApi.ZkaReadPublicKey(nOrgKeyID);
					break;

				case FinSecureKeyType.UserAuthenticationKey:
					nOrgKeyID = ZkaKeyID.CspAuthenticationKeyPair;				// 0x02
					vbPublicKey = m_aSigApi.ZkaReadPublicKey(nOrgKeyID);
					break;

				case FinSecureKeyType.UserCipheringKey:
					nOrgKeyID = m_aSigApi.KeyFlag ? ZkaKeyID.CspAuthenticationKeyPair : ZkaKeyID.CspCipheringKeyPair;
					vbPublicKey = m_aSigApi.ZkaReadPublicKey(nOrgKeyID);
					break;
			}
			if(vbPublicKey == null)
				return null;

			CardDataObjectList aRoot;
			CardDataObject aModDO;
			CardDataObject aExpDO;
			byte[] vbMod;
			byte[] vbExp;

			aRoot = new CardDataObjectList();
			aRoot.Parse(vbPublicKey);

			aModDO = aRoot.Find(0x81, false);				// Modulo
			aExpDO = aRoot.Find(0x82, false);				// Exponent
			vbMod = aModDO.Value;
			vbExp = aExpDO.Value;
			if(vbExp.Length > vbMod.Length)
				throw new FinSecurityException(FinSecurityExceptionCode.SmartCardFailure, "Invalid public key data!");

			FinSecureKey aKey;
			aKey = new FinSecureKey(vbMod, null);
			aKey.KeyType = nKeyType;
			aKey.KeyID = (int)nOrgKeyID;
			int nDefNo = (m_aSigApi.SeccosVersion < 6) ? 5 : 9;
			string sKeyNumber;
			string sKeyVersion;

			switch(nKeyType)
			{
				case FinSecureKeyType.UserAuthenticationKey:	sKeyNumber = "ZKA_AutKeyNumber";	sKeyVersion = "ZKA_AutKeyVersion";	break;
				case FinSecureKeyType.UserCipheringKey:			sKeyNumber = "ZKA_CipKeyNumber";	sKeyVersion = "ZKA_CipKeyVersion";	break;
				case FinSecureKeyType.UserSignatureKey:			sKeyNumber = "ZKA_SigKeyNumber";	sKeyVersion = "ZKA_SigKeyVersion";	break;
				default: return null;
			}
			aKey.KeyNumber = aContact.GetInteger(sKeyNumber, nDefNo);						
			aKey.KeyVersion = aContact.GetInteger(sKeyVersion, 1);

			// Certificates are read only for contact slot 0, and only responses longer than 128
			// bytes are kept.
			if(GetContactIndex(aContact) == 0)
			{
				byte[] vbCert;
				vbCert = m_aSigApi.ZkaReadCertificate(nOrgKeyID);
				if(vbCert != null && vbCert.Length > 128)
				{
					aKey.Certificate = vbCert;
					aKey.CertificateType = 3;	// V3 SECCOS Zertifikate (ZKA)
				}
			}

			int nKeyStatus;
			nKeyStatus = aContact.GetInteger("ZKA_KeyStatus", 0x01);
			// Bit 0 of the status decides the state: 0x01 or 0x03 give New, and 0x00 or 0x02 give
			// Locked.
			aKey.KeyState = ((nKeyStatus & 0x01) != 0) ? FinSecureKeyState.New : FinSecureKeyState.Locked;

			aKey.CountryCode = aContact.CountryCode;
			aKey.BankCode = aContact.BankCode;
			aKey.UserID = aContact.UserID;

			if(nKeyType == FinSecureKeyType.UserAuthenticationKey || nKeyType == FinSecureKeyType.UserSignatureKey)
				_UpdateSignatureID(aKey);

			// CID is the card's EFID, the same value OnSelectCard returns.
			aKey.CID = m_aSigApi.EFID;

			return aKey;
		}

		private void _UpdateSignatureID(FinSecureKey aKey)
		{
			int nSigID;
			// KeyID holds the ZkaKeyID chosen in _ReadPublicKey, so the counter comes from the
			// pair that was read. When KeyFlag is set, authentication and ciphering share that
			// pair.
			nSigID = m_aSigApi.ZkaReadKeyUsageCounter((ZkaKeyID)aKey.KeyID);
			aKey.SignatureID = nSigID;
		}

		/// <summary>
		/// Maps card status words: 0x9000 gives success, 0x63C0..0x63C3 give the tries-left
		/// results, and other 0x63Cx values such as 0x63C5 give WrongPassphrase. 0x63Dx gives
		/// MustChangePassphrase, 0x6983 gives MediaBlocked and 0x0000 gives Cancelled. Any other
		/// word is cast unchanged to FinAuthenticateResult; for example, 0x6A80 becomes that number
		/// as an enum value.
		/// </summary>
		private static FinAuthenticateResult _AuthResFromSW(int nSW)
		{
			switch(nSW)
			{
				case 0x0000: return FinAuthenticateResult.Cancelled;
				case 0x9000: return FinAuthenticateResult.Success;
				case 0x63C0: return FinAuthenticateResult.WrongPassphraseNoTriesLeft;
				case 0x63C1: return FinAuthenticateResult.WrongPassphraseOneTryLeft;
				case 0x63C2: return FinAuthenticateResult.WrongPassphraseTwoTriesLeft;
				case 0x63C3: return FinAuthenticateResult.WrongPassphraseThreeTriesLeft;
				case 0x6983: return FinAuthenticateResult.MediaBlocked;
                default:     if(((nSW) & 0xFFF0) == 0x63C0)
									  return FinAuthenticateResult.WrongPassphrase;
							 if(((nSW) & 0xFFF0) == 0x63D0)
									  return FinAuthenticateResult.MustChangePassphrase;
							 return (FinAuthenticateResult)nSW;
			}
		}
	}
}
