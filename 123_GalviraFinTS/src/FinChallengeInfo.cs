using System;
using Galvira.Swift;

namespace Galvira.FinTS
{
	/// <summary>
	/// Challenge information for HHD TAN schemes.
	/// </summary>
    public class FinChallengeInfo
    {
		/// <summary>
		/// Gets or sets an 8-bit ASCII message showing the contents of the challenge
		/// (for FinTS &lt; 300).
		/// </summary>
        public String       Challenge;

		/// <summary>
		/// Gets or sets challenge date in the form YYYY/MM/DD (for FinTS &gt;= 300).
		/// </summary>
        public SwiftDate    ChallengeExpiryDate;

		/// <summary>
		/// Gets or sets challenge time in hh:mm:ss format (for FinTS &gt;= 300).
		/// </summary>
        public SwiftTime    ChallengeExpiryTime;

		/// <summary>
		/// Gets or sets a base64 encoded challenge in HHD using challenge class code
		/// as defined in SegSec.
		/// </summary>
        public String       ChallengeHHDUC;

		/// <summary>
		/// Gets or sets challenge value as HTML string. 
		/// </summary>
        public String       ChallengeHTML;

		/// <summary>
		/// Gets or sets challenge value as binary data.
		/// </summary>
        public FinByteBuffer ChallengeBinary;

		/// <summary>
		/// Gets or sets the challenge value to be used to produce a plain matrix code
		/// according to DE/DFÜ-Verfahren "Matrixcode".
		/// </summary>
		public byte[] ChallengeMatrixCode;
    }
}
