using System;
using Galvira.FinTS.Banks;

namespace Galvira.FinTS.Admin
{
	/// <summary>
	/// Implements a FinTS banking administration utility class.
	/// </summary>
	public sealed class FinAdminUtil {

		/// <summary>
		/// A filter string that can be used in open file dialogs, that matches all known types of key files.
		/// </summary>
		public const string KEYFILE_OPENDIALOGFILTER = "Schlüsseldateien (*.rdh2;*.rdh;*.key;*.siz;*.fst)|*.rdh2;*.rdh;*.key;*.siz;*.fst";

		/// <summary>
		/// A filter string that can bes used in safe (versus open) file dialogs.
		/// </summary>
		public const string KEYFILE_SAFEDIALOGFILTER = "Schlüsseldatei (*.rdh2)|*.rdh2";

		/// <summary>
		/// The preferred default file extension for key files.
		/// </summary>
		public const string KEYFILE_DEFAULTEXT = "rdh2";

		/// <summary>
		/// Gets the current version of the RDH security procedure, that should be used whenever a security
		/// procedure needs to be selected by the application.
		/// </summary>
		/// <param name="aContact">If not null, specifies a contact whose activated security procedures and key parameters should be considered
		/// when choosing a RDH version.</param>
		/// <param name="nFinTSVersion">Specifies the version number of the used FinTS protocol.</param>
		/// <param name="aSecMedia">If not null, specifies a security media whose exhibited key parameters should be considered when
		/// choosing a RDH version.</param>
		/// <param name="aServerInfo">If not null, specifies FinTS server information such as supported security procedures.</param>
		public static int ChooseRdhVersion(FinContact aContact, int nFinTSVersion, IFinSecurityMedia aSecMedia, FinBanksServer aServerInfo) {
			// Only RDH contacts may be passed; a contact that uses another procedure family is
			// rejected before any version is chosen.
			if (aContact != null && !aContact.IsRDH)
				throw new ArgumentException();

			FinBanksRdhVersionSet tAlgSet = FinBanksRdhVersionSet.None;

			int nRdhVersion = 0;

			// Protocol versions below 300 support RDH-1 only, so no filtering by media or server
			// takes place.
			if (nFinTSVersion < 300) {

				nRdhVersion = 1;

			} else {

				tAlgSet = FinBanksRdhVersionSet.All;

				if (aContact != null && aSecMedia != null) {
					// Each step below narrows the set with a bitwise AND, so a version survives
					// only if every source permits it.
					tAlgSet &= (FinBanksRdhVersionSet)aSecMedia.GetSecurityProcVersionSet(aContact);
					FinSecureKey aAuthKey = aSecMedia.ObtainKey(aContact, FinSecureKeyType.UserAuthenticationKey, 999, 999);
					if (aAuthKey != null) {
						int nBitLen = aAuthKey.KeyLength;
						// Key lengths between 97 and 127 bits, or above 512, match no band and
						// leave the set unchanged by length.
						if (nBitLen <= 96)
							tAlgSet &= FinBanksRdhVersionSet.RDH1;
						else if (nBitLen >= 128 && nBitLen < 192)
							tAlgSet &= FinBanksRdhVersionSet.RDH2 |
								FinBanksRdhVersionSet.RDH3 |
								FinBanksRdhVersionSet.RDH4 |
								FinBanksRdhVersionSet.RDH5;
						else if (nBitLen >= 192 && nBitLen <= 256)
							tAlgSet &= FinBanksRdhVersionSet.RDH2 |
								FinBanksRdhVersionSet.RDH3 |
								FinBanksRdhVersionSet.RDH4 |
								FinBanksRdhVersionSet.RDH5 |
								FinBanksRdhVersionSet.RDH6 |
								FinBanksRdhVersionSet.RDH7 |
								FinBanksRdhVersionSet.RDH8 |
								FinBanksRdhVersionSet.RDH9 |
								FinBanksRdhVersionSet.RDH10;
						else if (nBitLen > 256 && nBitLen <= 512)
							tAlgSet &= FinBanksRdhVersionSet.RDH6 |
								FinBanksRdhVersionSet.RDH7 |
								FinBanksRdhVersionSet.RDH8 |
								FinBanksRdhVersionSet.RDH9 |
								FinBanksRdhVersionSet.RDH10;

						// Certificate type 3 keeps one subset of versions and every other type
						// keeps the complementary subset, so the result depends on both length and
						// certificate type.
						if (aAuthKey.CertificateType == 3)
							tAlgSet &= FinBanksRdhVersionSet.RDH1 |
								FinBanksRdhVersionSet.RDH3 |
								FinBanksRdhVersionSet.RDH4 |
								FinBanksRdhVersionSet.RDH6 |
								FinBanksRdhVersionSet.RDH7;
						else
							tAlgSet &= FinBanksRdhVersionSet.RDH1 |
								FinBanksRdhVersionSet.RDH2 |
								FinBanksRdhVersionSet.RDH5 |
								FinBanksRdhVersionSet.RDH8 |
								FinBanksRdhVersionSet.RDH9 |
								FinBanksRdhVersionSet.RDH10;
					}
					// The media's maximum key length caps the set even when no authentication key
					// was found.
					int nMaxKeyLen = aSecMedia.MaxKeyLength;
					if (nMaxKeyLen < 128) {
						tAlgSet &= FinBanksRdhVersionSet.RDH1;
					} else if (nMaxKeyLen < 192) {
						tAlgSet &= FinBanksRdhVersionSet.RDH1 |
							FinBanksRdhVersionSet.RDH2 |
							FinBanksRdhVersionSet.RDH3 |
							FinBanksRdhVersionSet.RDH4 |
							FinBanksRdhVersionSet.RDH5;
					}
				}
				// Server support is applied last; a null server info leaves the set as the contact
				// and media allow.
				if (aServerInfo != null) {
					tAlgSet &= aServerInfo.RdhVersionSet;
				}
				// Bit i-1 stands for RDH-i, so scanning from bit 15 down returns the highest
				// remaining version, e.g. a set of RDH2|RDH5 yields 5.
				for (int i = 16; i > 0; i--) {
					int nVer = 1 << (i-1);
					if (0 != (tAlgSet & (FinBanksRdhVersionSet)nVer)) {
						nRdhVersion = i;
						break;
					}
				}
				// An empty intersection falls back to version 1 rather than returning 0.
				if (nRdhVersion == 0)
					nRdhVersion = 1;	// Use RDH-1 as a default
			}
			return nRdhVersion;
		}

	}
}
