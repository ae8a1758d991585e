// Aus dem Aufrufer (NotizManager.LoadAdressen für mehrere Vorgänge) geschrieben.
using System;
using Vallalia.Stamm;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Zuordnung einer Adresse eines Bereichs zu einem Vorgang, zusammen mit der geladenen Adresse.
	/// </summary>
	[Serializable]
	public class NotizBereichAdresse : NotizAdresse
	{
		/// <summary>
		/// Die geladene Adresse zum Adresscode; null, solange sie nicht geladen ist.
		/// </summary>
		public BereichAdresse Adresse { get; set; }
	}
}
