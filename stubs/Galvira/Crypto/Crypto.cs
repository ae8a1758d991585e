// Stand-in for the Galvira.Crypto namespace of the Galvira FinTS library (not served by any registry): the block
// cipher, digest, HMAC, key derivation, random and RSA number helpers the security media of 123_GalviraFinTS call.
// The work is handed on to System.Security.Cryptography and System.Numerics.
using System;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace Galvira.Crypto
{
    public enum CryDigestAlgorithm { SHA1, RIPEMD160, SHA256, SHA384, SHA512 }

    /// <summary>A block cipher working on single blocks in ECB mode; callers chain blocks themselves.</summary>
    public abstract class CryBlockCipher
    {
        public abstract int BlockSize { get; }
        public abstract byte[] GenerateKey();
        public abstract void Initialize(byte[] vbKey, bool fEncrypt);
        public abstract void CryptBlock(byte[] vbInput, int nInputOffset, byte[] vbOutput, int nOutputOffset);
    }

    public class CryTrippleDES : CryBlockCipher
    {
        private readonly int m_nKeyLength;
        private ICryptoTransform m_aTransform;

        /// <param name="nKeyLength">16 (two-key) or 24 (three-key) bytes</param>
        public CryTrippleDES(int nKeyLength)
        {
            if (nKeyLength != 16 && nKeyLength != 24)
                throw new ArgumentOutOfRangeException("nKeyLength");
            m_nKeyLength = nKeyLength;
        }

        public override int BlockSize { get { return 8; } }

        public override byte[] GenerateKey()
        {
            byte[] vbKey = CryRandom.GetRandomBytes(m_nKeyLength);
            MakeOddParity(vbKey);
            return vbKey;
        }

        public override void Initialize(byte[] vbKey, bool fEncrypt)
        {
            if (vbKey == null || vbKey.Length != m_nKeyLength)
                throw new ArgumentException("Wrong key length.");
            byte[] vbFull = vbKey;
            if (vbKey.Length == 16)
            {
                // Two-key Triple-DES: K3 = K1.
                vbFull = new byte[24];
                Buffer.BlockCopy(vbKey, 0, vbFull, 0, 16);
                Buffer.BlockCopy(vbKey, 0, vbFull, 16, 8);
            }
            // The framework refuses weak keys through its Key property; the raw transform is built
            // through the provider with the key bytes as given.
            var aDes = new TripleDESCryptoServiceProvider { Mode = CipherMode.ECB, Padding = PaddingMode.None };
            m_aTransform = fEncrypt ? aDes.CreateEncryptor(vbFull, new byte[8]) : aDes.CreateDecryptor(vbFull, new byte[8]);
        }

        public override void CryptBlock(byte[] vbInput, int nInputOffset, byte[] vbOutput, int nOutputOffset)
        {
            if (m_aTransform == null)
                throw new InvalidOperationException("Cipher not initialized.");
            m_aTransform.TransformBlock(vbInput, nInputOffset, 8, vbOutput, nOutputOffset);
        }

        public static bool IsOddParity(byte[] vbKey)
        {
            foreach (byte b in vbKey)
                if (_Bits(b) % 2 == 0)
                    return false;
            return true;
        }

        public static void MakeOddParity(byte[] vbKey)
        {
            for (int i = 0; i < vbKey.Length; i++)
                if (_Bits(vbKey[i]) % 2 == 0)
                    vbKey[i] ^= 1;
        }

        private static int _Bits(byte b)
        {
            int n = 0;
            for (; b != 0; b >>= 1)
                n += b & 1;
            return n;
        }
    }

    /// <summary>An incremental digest: Initialize, HashCore for each piece, HashFinal.</summary>
    public class CryDigest
    {
        private readonly CryDigestAlgorithm m_nAlgorithm;
        private HashAlgorithm m_aHash;

        public CryDigest(CryDigestAlgorithm nAlgorithm)
        {
            m_nAlgorithm = nAlgorithm;
            Initialize();
        }

        internal static HashAlgorithm Create(CryDigestAlgorithm nAlgorithm)
        {
            switch (nAlgorithm)
            {
                case CryDigestAlgorithm.SHA1: return SHA1.Create();
                case CryDigestAlgorithm.RIPEMD160: return new RIPEMD160Managed();
                case CryDigestAlgorithm.SHA256: return SHA256.Create();
                case CryDigestAlgorithm.SHA384: return SHA384.Create();
                case CryDigestAlgorithm.SHA512: return SHA512.Create();
            }
            throw new ArgumentOutOfRangeException("nAlgorithm");
        }

        public void Initialize() { m_aHash = Create(m_nAlgorithm); }

        public void HashCore(byte[] vbData) { HashCore(vbData, 0, vbData.Length); }

        public void HashCore(byte[] vbData, int nOffset, int nLength)
        {
            m_aHash.TransformBlock(vbData, nOffset, nLength, null, 0);
        }

        public byte[] HashFinal()
        {
            m_aHash.TransformFinalBlock(new byte[0], 0, 0);
            byte[] vb = m_aHash.Hash;
            Initialize();
            return vb;
        }
    }

    public class CrySHA256 : CryDigest { public CrySHA256() : base(CryDigestAlgorithm.SHA256) { } }

    public class CryRipeMD160 : CryDigest { public CryRipeMD160() : base(CryDigestAlgorithm.RIPEMD160) { } }

    public class CryHMAC
    {
        private readonly CryDigestAlgorithm m_nAlgorithm;
        private HMAC m_aMac;

        public CryHMAC(CryDigestAlgorithm nAlgorithm) { m_nAlgorithm = nAlgorithm; }

        public void Initialize(byte[] vbKey)
        {
            switch (m_nAlgorithm)
            {
                case CryDigestAlgorithm.SHA1: m_aMac = new HMACSHA1(vbKey); break;
                case CryDigestAlgorithm.SHA256: m_aMac = new HMACSHA256(vbKey); break;
                case CryDigestAlgorithm.SHA384: m_aMac = new HMACSHA384(vbKey); break;
                case CryDigestAlgorithm.SHA512: m_aMac = new HMACSHA512(vbKey); break;
                case CryDigestAlgorithm.RIPEMD160: m_aMac = new HMACRIPEMD160(vbKey); break;
            }
        }

        public void HashCore(byte[] vbData) { HashCore(vbData, 0, vbData.Length); }
        public void HashCore(byte[] vbData, int nOffset, int nLength) { m_aMac.TransformBlock(vbData, nOffset, nLength, null, 0); }

        public byte[] HashFinal()
        {
            m_aMac.TransformFinalBlock(new byte[0], 0, 0);
            return m_aMac.Hash;
        }
    }

    /// <summary>PKCS#5 v2 (PBKDF2) key derivation with an HMAC of the given digest.</summary>
    public class CryPasswordPKCS
    {
        public byte[] DeriveKey(string sPassword, byte[] vbSalt, int nIterations, CryDigestAlgorithm nDigest, int nKeyLength)
        {
            var aMac = new CryHMAC(nDigest);
            aMac.Initialize(Encoding.UTF8.GetBytes(sPassword ?? string.Empty));
            byte[] vbResult = new byte[nKeyLength];
            int nDone = 0;
            for (int nBlock = 1; nDone < nKeyLength; nBlock++)
            {
                aMac.HashCore(vbSalt);
                aMac.HashCore(new[] { (byte)(nBlock >> 24), (byte)(nBlock >> 16), (byte)(nBlock >> 8), (byte)nBlock });
                byte[] u = aMac.HashFinal();
                byte[] t = (byte[])u.Clone();
                for (int i = 1; i < nIterations; i++)
                {
                    aMac.HashCore(u);
                    u = aMac.HashFinal();
                    for (int j = 0; j < t.Length; j++)
                        t[j] ^= u[j];
                }
                int n = Math.Min(t.Length, nKeyLength - nDone);
                Buffer.BlockCopy(t, 0, vbResult, nDone, n);
                nDone += n;
            }
            return vbResult;
        }
    }

    public static class CryRandom
    {
        public static byte[] GetRandomBytes(int nCount)
        {
            byte[] vb = new byte[nCount];
            using (var aRng = RandomNumberGenerator.Create())
                aRng.GetBytes(vb);
            return vb;
        }
    }

    public static class CryUtil
    {
        public static bool CompareBytes(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length)
                return a == b;
            int n = 0;
            for (int i = 0; i < a.Length; i++)
                n |= a[i] ^ b[i];
            return n == 0;
        }
    }

    /// <summary>Keeps a short secret obscured in memory with a password; not a protection against a reader of the process.</summary>
    public class CrySimpleCrypt
    {
        private byte[] m_vbKey;

        public void SetPassword(string sPassword)
        {
            using (var aSha = SHA256.Create())
                m_vbKey = aSha.ComputeHash(Encoding.UTF8.GetBytes(sPassword));
        }

        public string Encrypt(string sPlain)
        {
            byte[] vb = Encoding.UTF8.GetBytes(sPlain);
            _Xor(vb);
            return Convert.ToBase64String(vb);
        }

        public string Decrypt(string sCrypt)
        {
            byte[] vb = Convert.FromBase64String(sCrypt);
            _Xor(vb);
            return Encoding.UTF8.GetString(vb);
        }

        private void _Xor(byte[] vb)
        {
            for (int i = 0; i < vb.Length; i++)
                vb[i] ^= m_vbKey[i % m_vbKey.Length];
        }
    }

    /// <summary>A natural number of any size; bytes are big-endian without sign.</summary>
    public sealed class CryNN
    {
        private readonly BigInteger m_n;

        public CryNN(BigInteger n) { m_n = n; }

        public BigInteger Value { get { return m_n; } }

        public static CryNN Decode(byte[] vbBigEndian)
        {
            byte[] vb = new byte[vbBigEndian.Length + 1];
            for (int i = 0; i < vbBigEndian.Length; i++)
                vb[i] = vbBigEndian[vbBigEndian.Length - 1 - i];
            return new CryNN(new BigInteger(vb));
        }

        public byte[] ToBytes()
        {
            byte[] vb = m_n.ToByteArray();
            int n = vb.Length;
            while (n > 1 && vb[n - 1] == 0)
                n--;
            byte[] r = new byte[n];
            for (int i = 0; i < n; i++)
                r[i] = vb[n - 1 - i];
            return r;
        }
    }

    /// <summary>An RSA key from its CRT parts.</summary>
    public class CryRSA
    {
        public CryRSA(CryNN p, CryNN q, CryNN modulus, CryNN publicExponent, CryNN privateExponent, CryNN dp, CryNN dq)
        {
            P = p; Q = q; Modulus = modulus; PublicExponent = publicExponent; DP = dp; DQ = dq;
            if (p != null && q != null)
            {
                AP = new CryNN(BigInteger.ModPow(q.Value, p.Value - 2, p.Value));   // q^-1 mod p
                AQ = new CryNN(BigInteger.ModPow(p.Value, q.Value - 2, q.Value));   // p^-1 mod q
            }
            PrivateExponent = privateExponent;
        }

        public CryNN P { get; }
        public CryNN Q { get; }
        public CryNN Modulus { get; }
        public CryNN PublicExponent { get; }
        public CryNN PrivateExponent { get; }
        public CryNN DP { get; }
        public CryNN DQ { get; }
        public CryNN AP { get; }
        public CryNN AQ { get; }
    }

    public static class CrySignaturePKCS
    {
        /// <summary>The DER DigestInfo of PKCS#1 v1.5 for a hash.</summary>
        public static byte[] GetDigestInfo(byte[] vbHash, CryDigestAlgorithm nAlgorithm)
        {
            string sOid;
            switch (nAlgorithm)
            {
                case CryDigestAlgorithm.SHA1: sOid = "1.3.14.3.2.26"; break;
                case CryDigestAlgorithm.RIPEMD160: sOid = "1.3.36.3.2.1"; break;
                case CryDigestAlgorithm.SHA256: sOid = "2.16.840.1.101.3.4.2.1"; break;
                case CryDigestAlgorithm.SHA384: sOid = "2.16.840.1.101.3.4.2.2"; break;
                case CryDigestAlgorithm.SHA512: sOid = "2.16.840.1.101.3.4.2.3"; break;
                default: throw new ArgumentOutOfRangeException("nAlgorithm");
            }
            byte[] vbOid = CryptoConfig.EncodeOID(sOid);
            // SEQUENCE { SEQUENCE { OID, NULL }, OCTET STRING hash }
            int nAlgLen = vbOid.Length + 2;
            var vb = new System.Collections.Generic.List<byte> { 0x30, (byte)(nAlgLen + vbHash.Length + 4), 0x30, (byte)nAlgLen };
            vb.AddRange(vbOid);
            vb.Add(0x05); vb.Add(0x00);
            vb.Add(0x04); vb.Add((byte)vbHash.Length);
            vb.AddRange(vbHash);
            return vb.ToArray();
        }
    }
}
