namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// Where a client attachment came from (column Herkunft of the attachment table). Only the
	/// value 0 is known from the code; other stored values read back as 0.
	/// </summary>
	public enum MandantAttachmentHerkunft
	{
		Undefiniert = 0,
	}
}
