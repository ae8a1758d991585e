using System.Drawing;

namespace Vallalia.Win32
{
	/// <summary>
	/// Die Symbole (32x32) der eigenen Dateiformate. Wie bei Ressourcen liefert jeder Zugriff ein neues Bild;
	/// die Bilder des ersten Commits fehlen, es sind leere Platzhalter.
	/// </summary>
	internal static class VallaliaFileIconsLarge
	{
		internal static Bitmap GenericDocument
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap VallaliaDoc
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap Mail
		{
			get { return new Bitmap(32, 32); }
		}

		internal static Bitmap Hci
		{
			get { return new Bitmap(32, 32); }
		}
	}
}
