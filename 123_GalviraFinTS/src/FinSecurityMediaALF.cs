/*
 * Reads a fixed-size key file in one of three layouts, picked first by total file length and then
 * by a nine-character header. It turns the file into a contact plus up to four secure keys.
 * OnSelectKeyFile must run first, because it loads the whole file into m_vbContent and sets
 * m_nAlfVersion, which every later step uses to choose offsets and key lengths. OnLoadKeyFile
 * derives a file key from the passphrase using RIPEMD-160 and Triple-DES, checks it against a
 * stored hash, and then decodes identifiers and keys and registers them through the base class.
 * OnRelease zeroes and drops the buffered file.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Principal;

using Galvira.Crypto;
using Xenocode.Client.Attributes;

namespace Galvira.FinTS
{
    /// <summary>
    /// Security Media for FinTS Key Files (Schlüsseldateien).
    /// </summary>
    [RenameSymbol(false)] public class FinSecurityMediaALF : FinSecurityMediaKeyFile
    {
        #region ALFHBCI01

        /// <summary>
        /// In the version 01 layout each area starts where the previous one ends, for example 78 +
        /// 32 = 110 and 774 + 96 = 870, the total length. The status, file key, file key hash and
        /// user id areas have the same offsets in all three layouts, so later code reads them with
        /// the 01 constants.
        /// </summary>
        private const string ALFHBCI01_HEADER = "ALFHBCI01";

        // offset of file status
        private const int ALFHBCI01_STATUS_OFFSET = 9;

        // offset and length of reserved area
        private const int ALFHBCI01_RESERVED01_OFFSET = 10;
        private const int ALFHBCI01_RESERVED01_LENGTH = 32;

        // offset and length of file key area
        private const int ALFHBCI01_FILEKEY_OFFSET = 42;
        private const int ALFHBCI01_FILEKEY_LENGTH = 16;

        // offset and length of file key hash area
        private const int ALFHBCI01_FILEKEYHASH_OFFSET = 58;
        private const int ALFHBCI01_FILEKEYHASH_LENGTH = 20;

        // offset and length of user id area
        private const int ALFHBCI01_USERID_OFFSET = 78;
        private const int ALFHBCI01_USERID_LENGTH = 32;

        // offset and length of reserved area
        private const int ALFHBCI01_RESERVED02_OFFSET = 110;
        private const int ALFHBCI01_RESERVED02_LENGTH = 2;

        // offset and length of signature id area
        private const int ALFHBCI01_SIGNATUREID_OFFSET = 112;
        private const int ALFHBCI01_SIGNATUREID_LENGTH = 16;

        // offset and length of user encryption key area
        private const int ALFHBCI01_USERCIPKEY_OFFSET = 128;
        /// <summary>
        /// A user key area holds 6 digit bytes plus a public and a private part: 198 = 6 + 96 + 96.
        /// A bank key area holds the 6 digit bytes plus a public part only: 102 = 6 + 96.
        /// </summary>
        private const int ALFHBCI01_USERCIPKEY_LENGTH = 198;

        // offset and length of user signature key area
        private const int ALFHBCI01_USERSIGKEY_OFFSET = 326;
        private const int ALFHBCI01_USERSIGKEY_LENGTH = 198;

        // offset and length of bank user id area
        private const int ALFHBCI01_BANKUSERID_OFFSET = 524;
        private const int ALFHBCI01_BANKUSERID_LENGTH = 30;

        // offset and length of bank encryption key area
        private const int ALFHBCI01_BANKCIPKEY_OFFSET = 554;
        private const int ALFHBCI01_BANKCIPKEY_LENGTH = 102;

        // offset and length of bank signature key area
        private const int ALFHBCI01_BANKSIGKEY_OFFSET = 656;
        private const int ALFHBCI01_BANKSIGKEY_LENGTH = 102;

        // offset and length of bank code area
        private const int ALFHBCI01_BANKCODE_OFFSET = 758;
        private const int ALFHBCI01_BANKCODE_LENGTH = 16;

        // offset and length of communication address area
        private const int ALFHBCI01_COMMADDRESS_OFFSET = 774;
        private const int ALFHBCI01_COMMADDRESS_LENGTH = 96;

        // total length of file area
        private const int ALFHBCI01_LENGTH = 870;

        #endregion

        #region ALFHBCI02

        /// <summary>
        /// From offset 110 onward, version 02 places bank code, communication address, signature id
        /// and bank user id before the keys. Its key areas are 518 = 6 + 2 × 256 for user keys and
        /// 262 = 6 + 256 for bank keys, ending at 1570 + 262 = 1832.
        /// </summary>
        private const string ALFHBCI02_HEADER = "ALFHBCI02";

        // offset of file status
        private const int ALFHBCI02_STATUS_OFFSET = 9;

        // offset and length of reserved area
        private const int ALFHBCI02_RESERVED01_OFFSET = 10;
        private const int ALFHBCI02_RESERVED01_LENGTH = 32;

        // offset and length of file key area
        private const int ALFHBCI02_FILEKEY_OFFSET = 42;
        private const int ALFHBCI02_FILEKEY_LENGTH = 16;

        // offset and length of file key hash area
        private const int ALFHBCI02_FILEKEYHASH_OFFSET = 58;
        private const int ALFHBCI02_FILEKEYHASH_LENGTH = 20;

        // offset and length of user id area
        private const int ALFHBCI02_USERID_OFFSET = 78;
        private const int ALFHBCI02_USERID_LENGTH = 32;

        // offset and length of bank code area
        private const int ALFHBCI02_BANKCODE_OFFSET = 110;
        private const int ALFHBCI02_BANKCODE_LENGTH = 16;

        // offset and length of communication address area
        private const int ALFHBCI02_COMMADDRESS_OFFSET = 126;
        private const int ALFHBCI02_COMMADDRESS_LENGTH = 96;

        // offset and length of signature id area
        private const int ALFHBCI02_SIGNATUREID_OFFSET = 222;
        private const int ALFHBCI02_SIGNATUREID_LENGTH = 16;

        // offset and length of bank user id area
        private const int ALFHBCI02_BANKUSERID_OFFSET = 238;
        private const int ALFHBCI02_BANKUSERID_LENGTH = 30;

        // offset and length of unknown bytes area
        private const int ALFHBCI02_UNKNOWN01_OFFSET = 268;
        private const int ALFHBCI02_UNKNOWN01_LENGTH = 2;

        // offset and length of unknown bytes area
        private const int ALFHBCI02_UNKNOWN02_OFFSET = 270;
        private const int ALFHBCI02_UNKNOWN02_LENGTH = 2;

        // offset and length of user encryption key area
        private const int ALFHBCI02_USERCIPKEY_OFFSET = 272;
        private const int ALFHBCI02_USERCIPKEY_LENGTH = 518;

        // offset and length of user signature key area
        private const int ALFHBCI02_USERSIGKEY_OFFSET = 790;
        private const int ALFHBCI02_USERSIGKEY_LENGTH = 518;

        // offset and length of bank encryption key area
        private const int ALFHBCI02_BANKCIPKEY_OFFSET = 1308;
        private const int ALFHBCI02_BANKCIPKEY_LENGTH = 262;

        // offset and length of bank signature key area
        private const int ALFHBCI02_BANKSIGKEY_OFFSET = 1570;
        private const int ALFHBCI02_BANKSIGKEY_LENGTH = 262;

        // total length of file area
        private const int ALFHBCI02_LENGTH = 1832;

        #endregion

        #region ALFHBCI10

        /// <summary>
        /// Version 10 uses the 02 offsets up to 272, and only the key areas are larger: 1030 = 6 +
        /// 2 × 512 and 518 = 6 + 512. The layout ends at 2850 + 518 = 3368.
        /// </summary>
        private const string ALFHBCI10_HEADER = "ALFHBCI10";

        // offset of file status
        private const int ALFHBCI10_STATUS_OFFSET = 9;

        // offset and length of reserved area
        private const int ALFHBCI10_RESERVED01_OFFSET = 10;
        private const int ALFHBCI10_RESERVED01_LENGTH = 32;

        // offset and length of file key area
        private const int ALFHBCI10_FILEKEY_OFFSET = 42;
        private const int ALFHBCI10_FILEKEY_LENGTH = 16;

        // offset and length of file key hash area
        private const int ALFHBCI10_FILEKEYHASH_OFFSET = 58;
        private const int ALFHBCI10_FILEKEYHASH_LENGTH = 20;

        // offset and length of user id area
        private const int ALFHBCI10_USERID_OFFSET = 78;
        private const int ALFHBCI10_USERID_LENGTH = 32;

        // offset and length of bank code area
        private const int ALFHBCI10_BANKCODE_OFFSET = 110;
        private const int ALFHBCI10_BANKCODE_LENGTH = 16;

        // offset and length of communication address area
        private const int ALFHBCI10_COMMADDRESS_OFFSET = 126;
        private const int ALFHBCI10_COMMADDRESS_LENGTH = 96;

        // offset and length of signature id area
        private const int ALFHBCI10_SIGNATUREID_OFFSET = 222;
        private const int ALFHBCI10_SIGNATUREID_LENGTH = 16;

        // offset and length of bank user id area
        private const int ALFHBCI10_BANKUSERID_OFFSET = 238;
        private const int ALFHBCI10_BANKUSERID_LENGTH = 30;

        // offset and length of unknown bytes area
        private const int ALFHBCI10_UNKNOWN01_OFFSET = 268;
        private const int ALFHBCI10_UNKNOWN01_LENGTH = 2;

        // offset and length of unknown bytes area
        private const int ALFHBCI10_UNKNOWN02_OFFSET = 270;
        private const int ALFHBCI10_UNKNOWN02_LENGTH = 2;

        // offset and length of user encryption key area
        private const int ALFHBCI10_USERCIPKEY_OFFSET = 272;
        private const int ALFHBCI10_USERCIPKEY_LENGTH = 1030;

        // offset and length of user signature key area
        private const int ALFHBCI10_USERSIGKEY_OFFSET = 1302;
        private const int ALFHBCI10_USERSIGKEY_LENGTH = 1030;

        // offset and length of bank encryption key area
        private const int ALFHBCI10_BANKCIPKEY_OFFSET = 2332;
        private const int ALFHBCI10_BANKCIPKEY_LENGTH = 518;

        // offset and length of bank signature key area
        private const int ALFHBCI10_BANKSIGKEY_OFFSET = 2850;
        private const int ALFHBCI10_BANKSIGKEY_LENGTH = 518;

        // total length of file area
        private const int ALFHBCI10_LENGTH = 3368;

        #endregion

        #region Member Variables

        /// <summary>
        /// Code page 1252 is used for the header, the passphrase bytes and every decoded identifier
        /// string.
        /// </summary>
        private static Encoding g_aEncoding = System.Text.Encoding.GetEncoding(1252);
        /// <summary>
        /// Holds the whole raw file from OnSelectKeyFile until OnRelease. m_nAlfVersion is 1, 2 or
        /// 10 after a successful select.
        /// </summary>
        private byte[] m_vbContent;
        private int m_nAlfVersion;

        #endregion

        #region Construction

        // Construct with service provider.
        [EntryPoint]
        public FinSecurityMediaALF()
        {
        }

        #endregion

        #region Key File Handling

        // Implements FinSecurityMedia.OnSelectKeyFile.
        protected override FinAuthenticateResult OnSelectKeyFile(String sFileName)
        {
            FileStream aStream = File.OpenRead(sFileName);
            using (aStream)
            {
                int nLength = (int)aStream.Length;

                // The length is only a first filter: a file of any other size is rejected without
                // being read. The version itself comes from the header alone.
                switch (nLength)
                {
                    case ALFHBCI01_LENGTH:
                    case ALFHBCI02_LENGTH:
                    case ALFHBCI10_LENGTH:
                    {
                        // m_vbContent is replaced even when the header check below fails.
                        m_vbContent = new byte[nLength];
                        _Read(aStream, m_vbContent, 0, nLength);
                    
                        // All three headers are nine characters long, so the 01 header's length
                        // serves for every version.
                        String s = g_aEncoding.GetString(m_vbContent, 0, ALFHBCI01_HEADER.Length);
                        switch (s)
                        {
                            case ALFHBCI01_HEADER:
                                m_nAlfVersion = 1;
                                break;
                            case ALFHBCI02_HEADER:
                                m_nAlfVersion = 2;
                                break;
                            case ALFHBCI10_HEADER:
                                m_nAlfVersion = 10;
                                break;
                            default:
                                return FinAuthenticateResult.WrongSecurityMedia;
                        }
                        return FinAuthenticateResult.Success;
                    }
                    default:
                        return FinAuthenticateResult.WrongSecurityMedia;
                }
            }
        }

        // Implements FinSecurityMedia.OnLoadKeyFile.
        protected override FinAuthenticateResult OnLoadKeyFile(String sUserName, String sPassphrase)
        {
            // The derived file key is hashed and compared with the 20 stored hash bytes at offset
            // 58. A wrong passphrase is therefore detected before anything is decoded or added.
            byte[] vbIntermediateKey = _GetIntermediateKey(sPassphrase);
            byte[] vbFileKey = _GetFileKey(m_vbContent, vbIntermediateKey);
            byte[] vbFileKeyHash = _RipeMD160(vbFileKey);

            if (!_Compare(vbFileKeyHash, 0, m_vbContent, ALFHBCI01_FILEKEYHASH_OFFSET, 20))
            {
                return FinAuthenticateResult.WrongPassphrase;
            }
            // placeholder for the fixed 16 byte field key
            byte[] vbKeys = new byte[16];
            byte[] vbUserId;
            byte[] vbSignatureId;
            byte[] vbCommAddress;
            String sBankUserId;
            String sUserId;
            String sBankCode;
            String sCommAddress;
            if (m_nAlfVersion == 1)
            {
                vbUserId = _Decrypt(vbKeys, m_vbContent, ALFHBCI01_USERID_OFFSET, ALFHBCI01_USERID_LENGTH);
                vbSignatureId = _Decrypt(vbKeys, m_vbContent, ALFHBCI01_BANKCODE_OFFSET, ALFHBCI01_BANKCODE_LENGTH);
                vbCommAddress = _Decrypt(vbKeys, m_vbContent, ALFHBCI01_COMMADDRESS_OFFSET, ALFHBCI01_COMMADDRESS_LENGTH);
                // The bank user id is stored as plain text and is not decrypted.
                sBankUserId = g_aEncoding.GetString(m_vbContent, ALFHBCI01_BANKUSERID_OFFSET, ALFHBCI01_BANKUSERID_LENGTH).Trim(new char[] { '\0', ' ' });
            }
            else
            {
                // Versions 02 and 10 share these offsets, so one branch serves both.
                vbUserId = _Decrypt(vbKeys, m_vbContent, ALFHBCI01_USERID_OFFSET, ALFHBCI01_USERID_LENGTH);
                vbSignatureId = _Decrypt(vbKeys, m_vbContent, ALFHBCI02_BANKCODE_OFFSET, ALFHBCI02_BANKCODE_LENGTH);
                vbCommAddress = _Decrypt(vbKeys, m_vbContent, ALFHBCI02_COMMADDRESS_OFFSET, ALFHBCI02_COMMADDRESS_LENGTH);
                sBankUserId = g_aEncoding.GetString(m_vbContent, ALFHBCI02_BANKUSERID_OFFSET, ALFHBCI02_BANKUSERID_LENGTH).Trim(new char[] { '\0', ' ' });
            }
            // Fixed-width fields are padded. Trimming NULs and spaces turns a 32-byte area holding
            // "12345" followed by 27 NULs into "12345". The bank code area, read into
            // vbSignatureId, becomes sBankCode.
            sUserId = g_aEncoding.GetString(vbUserId, 0, vbUserId.Length).Trim(new char[] { '\0', ' ' });
            sBankCode = g_aEncoding.GetString(vbSignatureId, 0, vbSignatureId.Length).Trim(new char[] { '\0', ' ' });
            sCommAddress = g_aEncoding.GetString(vbCommAddress, 0, vbCommAddress.Length).Trim(new char[] { '\0', ' ' });

            // The contact is added before the file state is checked. It is reached over TCP at the
            // decoded communication address, with no suffix.
            FinContact aContact = CreateContact();
            aContact.UserID = sUserId;
            aContact.CountryCode = "280";
            aContact.BankCode = sBankCode;
            aContact.SetCommService(FinCommService.TcpIp, sCommAddress, null);

            AddContact(aContact);

            // _GetFileState returns only 1, 2, 3 or 9 and throws on any other status, so no
            // default case is needed. For example, status 2 gives user keys New and bank keys
            // Active.
            int nFileState = _GetFileState(m_vbContent);
            FinSecureKeyState nUserKeyState = FinSecureKeyState.Null;
            FinSecureKeyState nBankKeyState = FinSecureKeyState.Null;
            switch (nFileState)
            {
                case 1: nUserKeyState = FinSecureKeyState.New; nBankKeyState = FinSecureKeyState.Null; break;
                case 2: nUserKeyState = FinSecureKeyState.New; nBankKeyState = FinSecureKeyState.Active; break;
                case 3: nUserKeyState = FinSecureKeyState.Passive; nBankKeyState = FinSecureKeyState.Active; break;
                case 9: nUserKeyState = FinSecureKeyState.Active; nBankKeyState = FinSecureKeyState.Active; break;
            }

            int nUserCipKeyOffset;
            int nUserSigKeyOffset;
            // After a successful select, every version other than 1 or 2 is 10, so the final else
            // covers it.
            if (m_nAlfVersion == 1)
            {
                nUserCipKeyOffset = ALFHBCI01_USERCIPKEY_OFFSET;
                nUserSigKeyOffset = ALFHBCI01_USERSIGKEY_OFFSET;
            }
            else if (m_nAlfVersion == 2)
            {
                nUserCipKeyOffset = ALFHBCI02_USERCIPKEY_OFFSET;
                nUserSigKeyOffset = ALFHBCI02_USERSIGKEY_OFFSET;
            }
            else // if (m_nAlfVersion == 10)
            {
                nUserCipKeyOffset = ALFHBCI10_USERCIPKEY_OFFSET;
                nUserSigKeyOffset = ALFHBCI10_USERSIGKEY_OFFSET;
            }

            // User keys are decrypted with the real file key. A null result means the slot is
            // marked empty, and that key is skipped.
            FinSecureKey aUserCipKey = _ExtractUserKey(m_vbContent, nUserCipKeyOffset, vbFileKey);
            if (aUserCipKey != null)
            {
                aUserCipKey.KeyType = FinSecureKeyType.UserCipheringKey;
                aUserCipKey.CountryCode = "280";
                aUserCipKey.UserID = sUserId;
                aUserCipKey.BankCode = sBankCode;
                aUserCipKey.KeyState = nUserKeyState;
                AddKey(aUserCipKey);
            }

            FinSecureKey aUserSigKey = _ExtractUserKey(m_vbContent, nUserSigKeyOffset, vbFileKey);
            if (aUserSigKey != null)
            {
                aUserSigKey.KeyType = FinSecureKeyType.UserAuthenticationKey;
                aUserSigKey.CountryCode = "280";
                aUserSigKey.UserID = sUserId;
                aUserSigKey.BankCode = sBankCode;
                aUserSigKey.KeyState = nUserKeyState;
                AddKey(aUserSigKey);

                // The signature key's number becomes the contact's SecurityProcVersion. A key
                // longer than 96 also raises FinTSVersion to 300; otherwise the contact keeps its
                // default.
                aContact.SecurityProcVersion = aUserSigKey.KeyNumber;
                if (aUserSigKey.KeyLength > 96)
                {
                    aContact.FinTSVersion = 300;
                }
            }

            int nBankCipKeyOffset;
            int nBankSigKeyOffset;
            if (m_nAlfVersion == 1)
            {
                nBankCipKeyOffset = ALFHBCI01_BANKCIPKEY_OFFSET;
                nBankSigKeyOffset = ALFHBCI01_BANKSIGKEY_OFFSET;
            }
            else if (m_nAlfVersion == 2)
            {
                nBankCipKeyOffset = ALFHBCI02_BANKCIPKEY_OFFSET;
                nBankSigKeyOffset = ALFHBCI02_BANKSIGKEY_OFFSET;
            }
            else // if (m_nAlfVersion == 10)
            {
                nBankCipKeyOffset = ALFHBCI10_BANKCIPKEY_OFFSET;
                nBankSigKeyOffset = ALFHBCI10_BANKSIGKEY_OFFSET;
            }

            // Bank keys are stored unencrypted and are tagged with the bank user id from the file
            // rather than the user id.
            FinSecureKey aBankCipKey = _ExtractBankKey(m_vbContent, nBankCipKeyOffset);
            if (aBankCipKey != null)
            {
                aBankCipKey.KeyType = FinSecureKeyType.BankCipheringKey;
                aBankCipKey.CountryCode = "280";
                aBankCipKey.UserID = sBankUserId;
                aBankCipKey.BankCode = sBankCode;
                aBankCipKey.KeyState = nBankKeyState;
                AddKey(aBankCipKey);
            }

            FinSecureKey aBankSigKey = _ExtractBankKey(m_vbContent, nBankSigKeyOffset);
            if (aBankSigKey != null)
            {
                aBankSigKey.KeyType = FinSecureKeyType.BankAuthenticationKey;
                aBankSigKey.CountryCode = "280";
                aBankSigKey.UserID = sBankUserId;
                aBankSigKey.BankCode = sBankCode;
                aBankSigKey.KeyState = nBankKeyState;
                AddKey(aBankSigKey);
            }
            // Success is returned even if all four key slots were empty.
            return FinAuthenticateResult.Success;
        }

        // Implements FinSecurityMedia.OnRelease.
        protected override void OnRelease()
        {
            if (m_vbContent != null)
            {
                // The buffered file bytes are zeroed before the reference is dropped. Key objects
                // already passed to AddKey are not touched here.
                Array.Clear(m_vbContent, 0, m_vbContent.Length);
            }
            m_vbContent = null;
        }

        // Implements FinSecurityMedia.OnGetMaxKeyLength.
        protected override int OnGetMaxKeyLength()
        {
            // These limits match the key sizes used in _ExtractUserKey and _ExtractBankKey for
            // each version.
            if (m_nAlfVersion >= 10)
            {
                return RDH10;
            }
            else if (m_nAlfVersion >= 2)
            {
                return 256;
            }
            else
            {
                return 96;
            }
        }

        // Implements FinSecurityMedia.OnGetSecurityProcVersionSet.
        protected override Int32 OnGetSecurityProcVersionSet(FinContact aContact)
        {
            // The contact argument is not used; only the file version decides the value.
            if (m_nAlfVersion > 1)
            {
                return 515;
            }
            else
            {
                return 1;
            }
        }

        #endregion

        #region Helper Functions

        // Extract all portions of a user key.
        private FinSecureKey _ExtractUserKey(byte[] vbContent, int nOffset, byte[] vbKeys)
        {
            // A key area starts with a 3-digit key number and a 3-digit version, followed by key
            // material. If either one is 999, the slot is treated as empty.
            int nUserKeyNumber = _ExtractNumber(vbContent, nOffset, 3);
            int nUserKeyVersion = _ExtractNumber(vbContent, nOffset + 3, 3);
            if ((nUserKeyNumber == 999) || (nUserKeyVersion == 999))
            {
                return null;
            }
            nOffset += 6;

            int nLength;
            byte[] vbPublicKey;
            byte[] vbPrivateKey;
            // In version 1 the public key is stored in plain form and only the private key is
            // encrypted; in versions 2 and 10 both parts are encrypted. The private part follows
            // the public one directly. For example, the version 1 user cipher key area at 128 has
            // its public key at 134 to 230 and its private key at 230 to 326, where the next area
            // begins.
            if (m_nAlfVersion == 1)
            {
                nLength = 96;
                vbPublicKey = new Byte[nLength];
                Buffer.BlockCopy(vbContent, nOffset, vbPublicKey, 0, nLength);
                vbPrivateKey = _Decrypt(vbKeys, vbContent, nOffset + nLength, nLength);
            }
            else if (m_nAlfVersion == 2)
            {
                nLength = 256;
                vbPublicKey = _Decrypt(vbKeys, vbContent, nOffset, nLength);
                vbPrivateKey = _Decrypt(vbKeys, vbContent, nOffset + nLength, nLength);
            }
            else // if (m_nAlfVersion == 10)
            {
                nLength = RDH10;
                vbPublicKey = _Decrypt(vbKeys, vbContent, nOffset, nLength);
                vbPrivateKey = _Decrypt(vbKeys, vbContent, nOffset + nLength, nLength);
            }
            FinSecureKey aUserKey = new FinSecureKey(vbPublicKey, vbPrivateKey);
            aUserKey.KeyNumber = nUserKeyNumber;
            aUserKey.KeyVersion = nUserKeyVersion;
            return aUserKey;
        }

        // Extract all portions of a bank key.
        private FinSecureKey _ExtractBankKey(byte[] vbContent, int nOffset)
        {
            int nBankKeyNumber = _ExtractNumber(vbContent, nOffset, 3);
            int nBankKeyVersion = _ExtractNumber(vbContent, nOffset + 3, 3);
            if ((nBankKeyNumber == 999) || (nBankKeyVersion == 999))
            {
                return null;
            }
            nOffset += 6;

            int nLength;
            if (m_nAlfVersion == 1)
            {
                nLength = 96;
            }
            else if (m_nAlfVersion == 2)
            {
                nLength = 256;
            }
            else // if (m_nAlfVersion == 10)
            {
                nLength = RDH10;
            }

            // A bank key has only a public part, so the key is built with a null private part.
            byte[] vbBankKey = new Byte[nLength];
            Buffer.BlockCopy(vbContent, nOffset, vbBankKey, 0, nLength);

            FinSecureKey aBankKey = new FinSecureKey(vbBankKey, null);
            aBankKey.KeyNumber = nBankKeyNumber;
            aBankKey.KeyVersion = nBankKeyVersion;
            return aBankKey;
        }

        /// <summary>
        /// Parses up to nLength ASCII digits ('0' to '9') and stops at the first byte that is not a
        /// digit. For example, "12" followed by a space gives 12, and a field with no leading digit
        /// gives 0.
        /// </summary>
        private static int _ExtractNumber(byte[] vbContent, int nOffset, int nLength)
        {
            int nValue = 0;
            for (int nDigit = 0; nDigit != nLength; ++nDigit)
            {
                byte bChar = vbContent[nOffset + nDigit];
                if ((bChar < 48) || (bChar >= 48+10))
                {
                    break;
                }
                nValue *= 10;
                nValue += bChar - 48;
            }
            return nValue;
        }

        private static int _GetFileState(byte[] vbContent)
        {
            // The status is a single ASCII digit at offset 9, the same offset in every layout, and
            // is returned as its numeric value.
            byte bFileState = vbContent[ALFHBCI01_STATUS_OFFSET];
            switch (bFileState)
            {
                case (byte)'1': return bFileState - '0';
                case (byte)'2': return bFileState - '0';
                case (byte)'3': return bFileState - '0';
                case (byte)'9': return bFileState - '0';
            }
            throw new FinSecurityException(
                FinSecurityExceptionCode.BrokenKeyFile,
                "Undefined file state.");
        }

        private static byte[] _GetFileKey(byte[] vbContent, byte[] vbIntermediateKey)
        {
            // The 16 bytes at offset 42, the same in every layout, are decrypted with the key
            // derived from the passphrase.
            byte[] vbFileKey =
                _Decrypt(
                    vbIntermediateKey, vbContent,
                    ALFHBCI01_FILEKEY_OFFSET, ALFHBCI01_FILEKEY_LENGTH);
            return vbFileKey;
        }

        private byte[] _GetIntermediateKey(String sPassphrase)
        {
            // One fixed prefix is used for version 1 and another for versions 2 and 10, so the
            // same passphrase gives different keys per version. A null passphrase concatenates as
            // an empty string.
            String sAccessWord = (m_nAlfVersion == 1) ? "ALF-AG_RALFN" : "ALFAG_BANCO";
            String sConcat = sAccessWord + sPassphrase;
            byte[] vbSource = g_aEncoding.GetBytes(sConcat);
            byte[] vbHash = _RipeMD160(vbSource);
            byte[] vbIntermediateKey = _IntermediateKeyFromHash(vbHash);
            return vbIntermediateKey;
        }

        private static byte[] _IntermediateKeyFromHash(byte[] vbHash)
        {
            // Builds a 16-byte key from the 20-byte hash using indexes 2 to 9 and 11 to 18, which
            // leaves out bytes 0, 1, 10 and 19.
            byte[] vbIntermediateKey =
            {
                vbHash[2], vbHash[3], 
                vbHash[4], vbHash[5], 
                vbHash[6], vbHash[7], 
                vbHash[8], vbHash[9], 
                vbHash[11], vbHash[12], 
                vbHash[13], vbHash[14], 
                vbHash[15], vbHash[16], 
                vbHash[17], vbHash[18]
            };
            return vbIntermediateKey;
        }

        // Returns the 20 byte RIPEMD-160 hash value of the passed bytes.
        private static byte[] _RipeMD160(byte[] vbContent)
        {
            return _RipeMD160(vbContent, 0, vbContent.Length);
        }

        // Returns the 20 byte RIPEMD-160 hash value of the passed bytes.
        private static byte[] _RipeMD160(byte[] vbContent, int nOffset, int nLength)
        {
            CryRipeMD160 aRipeMD = new CryRipeMD160();
            aRipeMD.Initialize();
            aRipeMD.HashCore(vbContent, nOffset, nLength);
            byte[] vbHash = aRipeMD.HashFinal();
            return vbHash;
        }

        // Decrypts the passed bytes using Triple-DES.
        private static byte[] _Decrypt(
            byte[] vbKeys, byte[] vbContent, int nOffset, int nLength)
        {
            // The Triple-DES key size follows the key array's length. Each 8-byte block is passed
            // separately to CryptBlock, and the lengths passed here (16, 32, 96, 256) are
            // multiples of 8.
            CryTrippleDES aDecrypt = new CryTrippleDES(vbKeys.Length);
            aDecrypt.Initialize(vbKeys, false);
            byte[] vbResult = new byte[nLength];
            for (int i = 0; i < nLength; i += 8)
            {
                aDecrypt.CryptBlock(vbContent, nOffset + i, vbResult, i);
            }
            return vbResult;
        }

        private static void _Read(Stream aStream, byte[] vbContent, int nOffset, int nLength)
        {
            for (; ; )
            {
                // Read may return fewer bytes than requested, so the loop keeps reading until
                // nLength bytes have arrived.
                int nRead = aStream.Read(vbContent, nOffset, nLength);
                nLength -= nRead;
                if (nLength == 0)
                {
                    break;
                }
                nOffset += nRead;
            }
        }

        private static bool _Compare(byte[] vb1, int nOffset1, byte[] vb2, int nOffset2, int nLength)
        {
            for (int n = 0; n != nLength; ++n)
            {
                // Returns false at the first differing byte. A length of 0 returns true.
                if (vb1[nOffset1 + n] != vb2[nOffset2 + n])
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
