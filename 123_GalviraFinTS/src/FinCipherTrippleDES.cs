using System;

using Galvira.Crypto;

namespace Galvira.FinTS {

/// <summary>
/// Tripple DES encryption algorithm.
/// </summary>
public class FinCipherTrippleDES : IFinCipherAlgorithm {
	
	//----------

	private CryBlockCipher m_aTrippleDES;

	//----------

	/// <summary>
	/// Creates a new Tripple DES cipher object.
	/// </summary>
	public FinCipherTrippleDES() {
		m_aTrippleDES = new CryTrippleDES(16);
	}

	//----------

	/// <summary>
	/// Generates a session key for this encryption algorithm, returns a new array.
	/// </summary>
	public byte[] GenerateSessionKey() {
		byte[] vbKeys = m_aTrippleDES.GenerateKey();
		return vbKeys;
	}

	//----------

	/// <summary>
	/// Returns total length of ciphertext with padding for a given length data stream.
	/// </summary>
	public int PaddedLength(int nLength) {
		if (nLength < 0) {
			throw new ArgumentOutOfRangeException();
		}
		return (nLength + 8) & 0x7FFFFFF8;
	}

	//----------

	/// <summary>
	/// Decrypt the contents of a message.
	/// </summary>
	/// <param name="vbSessionKey">Session key, up to 16 bytes long.</param>
	/// <param name="vbData">Byte array containing ciphertext to be decrypted.</param>
	/// <param name="nOffset">Index at which to start processing.</param>
	/// <param name="nLength">Number of bytes to be processed; must be evenly divisible by eight.</param>
	/// <returns>Length of plaintext within byte array.</returns>
	/// <remarks>
	/// Decrypts the supplied byte array, starting at the given offset using the supplied session 
	/// key.  The length of the ciphertext must be divisible by the block length.  Returns the actual
	/// length of plaintext within the bytes processed.
	/// </remarks>
	public int Decrypt(byte[] vbSessionKey, byte[] vbData, int nOffset, int nLength) {
		if (vbSessionKey == null || vbData == null) {
			throw new ArgumentNullException();
		}
		if (nOffset < 0 || nLength < 0 || nOffset + nLength > vbData.Length) {
			throw new ArgumentOutOfRangeException();
		}
		if ((nLength & 0x07) != 0) {
			throw new FinSecurityException(FinSecurityExceptionCode.DecryptFailure,
											"Length of encrypted data is not a multiple of eight!");
		}
	
		// Get session key, handling any key padding that banks do.
		
		byte[] vbSessionKeys = _GetSessionKeys(vbSessionKey);
		
		// Initialize cipher for reset.
		
		m_aTrippleDES.Initialize(vbSessionKeys, false);
 
		// Decrypt bytes...
 
		for (int i = 0; i < nLength; i += m_aTrippleDES.BlockSize) {
			m_aTrippleDES.CryptBlock(vbData, nOffset+i, vbData, nOffset+i);
		}
 
		// Parse length of extra decrypted data (padding).
		// - First look at last byte.
		// - If that byte is equal to 0 or if that byte is larger than the block size (8),
		//   then count the trailing bytes down from the nLength-1 offset until a byte
		//   equal to 39 is found.
		
		byte bPadding = vbData[nOffset + nLength - 1];
		if (bPadding == 0 || bPadding > m_aTrippleDES.BlockSize) {
			bPadding = 0;
			for (; bPadding < m_aTrippleDES.BlockSize; ++bPadding) {
				// If padding character is 39 ("'")...
				if (vbData[nOffset + nLength - bPadding - 1] == 0x27) {
					break;
				}
			}
		}
 
		// Return length of encrypted data without padding.
 
		return nLength - bPadding;
	}

	//----------
 
 	/// <summary>
	/// Encrypts the contents of a byte array.
	/// </summary>
	/// <param name="vbSessionKey">Session key, up to 16 bytes long.</param>
	/// <param name="vbData">Byte array containing plaintext to be encrypted.</param>
	/// <param name="nOffset">Index at which to start processing.</param>
	/// <param name="nLength">Number of bytes to be processed.</param>
	/// <returns>Padded length of plaintext within byte array.</returns>
	/// <remarks>
	/// Encrypts the supplied byte array, starting at the given offset using the supplied session 
	/// key.  The length of the plaintext will be padded with zeroes out to the block size, and
	/// the last padding byte holds the number of padding bytes added.
	/// </remarks>
	public int Encrypt(byte[] vbSessionKey, byte[] vbData, int nOffset, int nLength) {
		if (vbSessionKey == null || vbData == null) {
			throw new ArgumentNullException();
		}
		if (nOffset < 0 || nLength < 0) {
			throw new ArgumentOutOfRangeException();
		}
	
		// Pad the data buffer with zeroes.
		
		int nPaddedLength = PaddedLength(nLength);
		if (nOffset + nPaddedLength > vbData.Length) {
			throw new ArgumentOutOfRangeException();
		}
		for (int i = nLength; i < nPaddedLength; ++i) {
			vbData[nOffset+i] = 0;
		}
		
		// Set number of padding bytes added in last byte of padding.
		
		vbData[nOffset + nPaddedLength - 1] = (byte) (nPaddedLength - nLength);

		// Get session key, handling any key padding that banks do.
		
		byte[] vbSessionKeys = _GetSessionKeys(vbSessionKey);
		
		// Initialize cipher for reset.
		
		m_aTrippleDES.Initialize(vbSessionKeys, true);
		
		// Encrypt bytes...
		
		for (int i = 0; i < nPaddedLength; i += m_aTrippleDES.BlockSize) {
			m_aTrippleDES.CryptBlock(vbData, nOffset+i, vbData, nOffset+i);
		}
		
		return nPaddedLength;
	}

	//----------

	private byte[] _GetSessionKeys(byte[] vbSessionKey) {
		// Session keys longer than 16 bytes are only accepted if all the
		// leading surplus bytes are zero.
		
		int i;
		for (i = 0; i < vbSessionKey.Length - 16; ++i) {
			if (vbSessionKey[i] != 0) {
				throw new FinSecurityException(FinSecurityExceptionCode.BadSessionKey,
												"Session key is longer than 16 bytes!");
			}
		}

		// Copy last up to 16 bytes into session key...

		byte[] vbSessionKeys = new byte[16];
		int nBytes = Math.Min(vbSessionKey.Length, 16);
		Buffer.BlockCopy(vbSessionKey, vbSessionKey.Length - nBytes, vbSessionKeys, 16 - nBytes, nBytes);

		// DE Die Schlüssel für jeden 64-Bit-DES-Block (insbesondere des 3fach-DES) müssen
		// DE bitparitätsgerecht sein.

		// DE Bitparität des Session-Keys berechnen ...
		
		if (!CryTrippleDES.IsOddParity(vbSessionKeys)) {
			CryTrippleDES.MakeOddParity(vbSessionKeys);
		}

		return vbSessionKeys;
	}

	//----------

}

}
