using System;

namespace Vallalia.Kanzlei.Bescheide
{
	/// <summary>
	/// Status of a notice: the Erledigung values (numbers as BescheidErledigungsArten) and, for a
	/// Rechtsbehelf, the sub-status stored as Behelfsart (range EAnHzNv..EAnAntrag).
	/// GUESS: Gesperrt = 7 (as appended to BescheidErledigungsArten), RBHAbw = 8, EAnHzNv = 9,
	/// EAnAntrag = 10; only these names are used by callers.
	/// </summary>
	public enum BescheidStatus
	{
		None = 0,
		NichtGeprueft = 1,
		GeprueftAbweichung = 2,
		Rechtsbehelf = 3,
		Geprueft = 4,
		Erledigt = 5,
		UngeprueftWeiter = 6,
		Gesperrt = 7,
		RBHAbw = 8,
		EAnHzNv = 9,
		EAnAntrag = 10
	}

	/// <summary>
	/// Field changed in a notice's history (Typ column of the history table).
	/// GUESS: no caller names a member; the numbers are unknown, so this holds none beyond None.
	/// </summary>
	public enum BescheidAenderungen
	{
		None = 0
	}
}

namespace Vallalia.Kanzlei.Bescheide
{
	/// <summary>
	/// Who sent the notice in (column VonWem, read as a number).
	/// GUESS: no caller names a member; only None = 0 is given.
	/// </summary>
	public enum BescheidVersender
	{
		None = 0
	}
}
