using System;
using Galvira.Crypto;

namespace Galvira.FinTS
{
  /// <summary>
  /// This class implements the double SHA-256 digest: the SHA-256 hash
  /// of the message is hashed once more with SHA-256.
  /// </summary>
  public class FinHashSha256Sha256 : IFinHashAlgorithm
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public FinHashSha256Sha256()
    {
      // Initialize is also called by Finalise, so the same object can be used again for the next
      // message.
      m_aSha256 = new CrySHA256();
      m_aSha256.Initialize();
    }

    /// <summary>
    /// (Re-)Initializes the hash function
    /// </summary>
    public void Initialise()
    {
      m_aSha256.Initialize();
    }

    /// <summary>
    /// Hashes a part of a data array
    /// </summary>
    /// <param name="aDataBuffer">data to hash</param>
    public void Hash(FinByteBuffer aDataBuffer)
    {
      if (aDataBuffer == null)
      {
        throw new ArgumentNullException();
      }

      // Let's do it
      m_aSha256.HashCore(aDataBuffer.Bytes, aDataBuffer.Offset, aDataBuffer.Length);
    }

    /// <summary>
    /// Finsihes hashing process of the message
    /// concludes the hash process with the second hash run
    /// </summary>
    /// <returns>The hash</returns>
    public byte[] Finalise()
    {
      // Calculate first hash
      byte[] vhash1 = m_aSha256.HashFinal();
      // Reset the hash object
      m_aSha256.Initialize();
      // Hash first hash
      m_aSha256.HashCore(vhash1);
      // Return second hash
      return m_aSha256.HashFinal();
    }

    ////////  PRIVATE IMPLEMENTATION  ////////////////////////////////////////

    private CrySHA256 m_aSha256;
  }
}
