using System.Security.Cryptography;

namespace Vallalia.Security.Cryptography
{
	/// <summary>
	/// The XML signature description for RSASSA-PKCS1-v1_5 with SHA512 hash algorithm.
	/// </summary>
	public sealed class RSAPKCS1SHA512SignatureDescription : SignatureDescription
	{
		/// <summary>
		/// The URL of the supported signature algorithm. 
		/// Valid only when used for signing XML documents.
		/// </summary>
		public static readonly string XmlDsigRSASHA512Url = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512";

		/// <summary>
		/// The URL of the supported digest algorithm. 
		/// Valid only when used for signing XML documents.
		/// </summary>
		public static readonly string XmlDigestSHA512Url = "http://www.w3.org/2001/04/xmlenc#sha512";

		/// <summary>
		/// Creates an instance of RSAPKCS1SHA512SignatureDescription
		/// </summary>
		public RSAPKCS1SHA512SignatureDescription()
			: base()
		{
			KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
			DigestAlgorithm = typeof(SHA512CryptoServiceProvider).FullName;
			FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
			DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
		}

		/// <summary>
		/// Registers the XML signature description with this application domain.
		/// </summary>
		public static void Register()
		{
			// Must run before verifying or creating rsa-sha512 XML signatures so SignedXml can
			// resolve the algorithm URL.
			CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA512SignatureDescription), XmlDsigRSASHA512Url);
		}

		/// <summary>
		/// Creates an instance of RSASSA-PKCS1-v1_5 signature deformatter.
		/// </summary>
		/// <param name="key">The RSA cryptographic key used for verifying the signature, i.e. RSACryptoServiceProvider.</param>
		public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
		{
			// The base creates the formatter types named in the constructor; the hash must still
			// be set because the base does not take it from DigestAlgorithm.
			AsymmetricSignatureDeformatter item = base.CreateDeformatter(key);
			item.SetHashAlgorithm("SHA512");
			return item;
		}

		/// <summary>
		/// Creates an instance of the RSASSA-PKCS1-v1_5 signature formatter.
		/// </summary>
		/// <param name="key">The RSA cryptographic key used for creating the signature, i.e. RSACryptoServiceProvider.</param>
		public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
		{
			AsymmetricSignatureFormatter item = base.CreateFormatter(key);
			item.SetHashAlgorithm("SHA512");
			return item;
		}
	}
}
