/*
 * Wraps an RSA public key that the static constructor loads once from an embedded resource. The
 * key is used to check XML signatures, to encrypt data with OAEP padding and to verify byte blobs
 * that carry their signature in front of the content.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Vallalia.Security.Cryptography;

namespace Vallalia.Lizenzen
{
    public sealed class LicenseEncoder
    {
        #region private members
        static readonly RSACryptoServiceProvider rsaPubKey;

        const string HashAlgoName = "SHA512";
        #endregion

        #region Ctor
        /// <summary>
        /// Runs before any member is used, so the key, the Register call and KeyLength are in place
        /// for every check. If the resource is missing, type initialization fails.
        /// </summary>
        static LicenseEncoder()
        {
            byte[] blob;
            using (Stream stream = typeof(UserLizenzCollection).Assembly.GetManifestResourceStream("Vallalia.WebLicPublicKey.key"))
            {
                blob = new byte[stream.Length];
                stream.Read(blob, 0, blob.Length);
            }
            rsaPubKey = new RSACryptoServiceProvider();
            rsaPubKey.ImportCspBlob(blob);
            RSAPKCS1SHA512SignatureDescription.Register();
            KeyLength = rsaPubKey.KeySize / 8;
        }
        #endregion

        #region XmlDSig
        internal static bool VerifySignature(XmlDocument doc)
        {
            SignedXml signedXml = new SignedXml(doc);
            // Only the first element named Signature in the document is checked.
            XmlNode node = doc.GetElementsByTagName("Signature")[0];
            signedXml.LoadXml((XmlElement)node);
            return signedXml.CheckSignature(rsaPubKey);
        }
        #endregion

        #region RSA

        public static readonly int KeyLength;

        public static byte[] Encode(byte[] data)
        {
            return rsaPubKey.Encrypt(data, true);
        }

        public static bool VerifySignature(byte[] data, out byte[] content)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            var keyLength = rsaPubKey.KeySize / 8;

            // The signature comes first, exactly KeyLength bytes, then the content: with a
            // 2048-bit key (256 bytes), a 300-byte blob splits into 256 signature bytes and 44
            // content bytes. Data no longer than the signature fails with content null.
            if (data.Length <= keyLength)
            {
                content = null;
                return false;
            }
            var sig = new byte[keyLength];
            content = new byte[data.Length - keyLength];
            Array.Copy(data, sig, keyLength);
            Array.Copy(data, keyLength, content, 0, data.Length - keyLength);

            return rsaPubKey.VerifyData(content, HashAlgoName, sig);
        }
        #endregion
    }
}
