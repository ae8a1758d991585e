// Aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein am Vorgang beteiligter Sachbearbeiter mit seinen Vorgangsdaten (Planung, Priorität).
	/// </summary>
	[Serializable]
	public class VorgangSachbearbeiter : NotizSachbearbeiter
	{
		public VorgangSachbearbeiter()
		{
		}

		public VorgangSachbearbeiter(DrariRia.Sachbearbeiter sachbearbeiter, Notiz vorgang)
		{
			if (sachbearbeiter == null)
				throw new ArgumentNullException(nameof(sachbearbeiter));

			Sachbearbeiter = sachbearbeiter;
			Notiz = vorgang;
		}

		/// <summary>
		/// Der Sachbearbeiter aus den Stammdaten (Tabelle sachbearbeiter), auf den der Eintrag verweist.
		/// </summary>
		public DrariRia.SbBase SbStamm
		{
			get { return Sachbearbeiter; }
		}
	}
}
