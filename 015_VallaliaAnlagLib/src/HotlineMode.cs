namespace Vallalia.Anlag.Lib
{
	/// <summary>Klasse für Hotline Modus.</summary>
	public static class HotlineMode
	{
		/// <summary>Eigenschaft für das Hotline-Passwort</summary>
		public static string HotlinePassword
		{
			// Every call returns the same fixed value, and nothing can change it.
			get
			{
				return "HOTLINE_PASSWORD_PLACEHOLDER";
			}
		}
	}
}
