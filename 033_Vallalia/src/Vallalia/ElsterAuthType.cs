/*
 * Exclusive choice of the signature medium for ELSTER authentication, from 0 to 2; the type is not
 * marked as flags, so values are not meant to be combined.
 */
using System.ComponentModel;

namespace Vallalia
{
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("die Arten der möglichen Signaturmedien (Zertifikatdatei, Stick oder Signaturkarte)")]
	public enum ElsterAuthType
	{
		/// <summary>
		/// CertFile is 0, so an unset field defaults to a certificate file.
		/// </summary>
		[Description("Zertifikatsdatei")]
		CertFile = 0,

		[Description("Elster-Sicherheits-Stick")]
		ElsterStick = 1,

		[Description("Signaturkarte")]
		SignatureCard = 2
	}
}
