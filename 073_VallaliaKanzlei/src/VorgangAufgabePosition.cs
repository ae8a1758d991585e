// Aus den Aufrufern (VorgangAufgabePositionComparer, NotizManager) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Eine Position der Aufgabenliste eines Vorgangs mit ihrem Status und dem zuständigen Sachbearbeiter im Vorgang.
	/// </summary>
	[Serializable]
	public class VorgangAufgabePosition : ProzAufgabenPos
	{
		private VorgangAufgabeStatus status;
		private VorgangSachbearbeiter zustaendiger;

		public VorgangAufgabePosition(VorgangAufgabenListe aufgabenListe)
		{
			this.Aufgabe = aufgabenListe ?? throw new ArgumentNullException(nameof(aufgabenListe));
		}

		public VorgangAufgabeStatus Status
		{
			get { return status; }
			set
			{
				if (status != value)
				{
					status = value;
					Changed = true;
				}
			}
		}

		/// <summary>
		/// Der für die Position zuständige Sachbearbeiter unter den Beteiligten des Vorgangs; null, wenn keiner.
		/// </summary>
		public VorgangSachbearbeiter Zustaendiger
		{
			get { return zustaendiger; }
			set
			{
				if (!ReferenceEquals(zustaendiger, value))
				{
					zustaendiger = value;
					Changed = true;
				}
			}
		}

		/// <summary>
		/// True, wenn weder ein Status noch ein Zuständiger gesetzt ist; dann wird kein Status gespeichert.
		/// </summary>
		public bool IsEmpty
		{
			get { return status == default(VorgangAufgabeStatus) && zustaendiger == null; }
		}
	}
}
