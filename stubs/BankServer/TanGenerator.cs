// Part of the stand-in for the bank's FinTS server (no bank server can be reached from here): the TAN generator.
// The bank and the user's TAN device share a secret; for a start code shown in the challenge both compute the
// same six-digit TAN (first bytes of an HMAC-SHA256, as decimal).
using System;
using System.Security.Cryptography;
using System.Text;

namespace BankServer
{
    public static class TanGenerator
    {
        public static string Compute(string sSecret, string sStartCode)
        {
            using (var aMac = new HMACSHA256(Encoding.UTF8.GetBytes(sSecret ?? "")))
            {
                byte[] vb = aMac.ComputeHash(Encoding.UTF8.GetBytes(sStartCode ?? ""));
                uint n = ((uint)vb[0] << 24 | (uint)vb[1] << 16 | (uint)vb[2] << 8 | vb[3]) & 0x7FFFFFFF;
                return (n % 1000000).ToString("000000");
            }
        }

        /// <summary>The start code in a challenge text ("... Startcode 12345678 ..."); null when there is none.</summary>
        public static string FindStartCode(string sChallenge)
        {
            if (sChallenge == null)
                return null;
            int i = sChallenge.IndexOf("Startcode", StringComparison.Ordinal);
            if (i < 0)
                return null;
            i += "Startcode".Length;
            while (i < sChallenge.Length && !char.IsDigit(sChallenge[i])) i++;
            int j = i;
            while (j < sChallenge.Length && char.IsDigit(sChallenge[j])) j++;
            return j > i ? sChallenge.Substring(i, j - i) : null;
        }
    }
}
