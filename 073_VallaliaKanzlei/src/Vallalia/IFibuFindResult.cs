using System;
using System.Runtime.InteropServices;

namespace Vallalia
{
	/// <summary>
	/// COM-Schnittstelle eines Suchergebnisses für einen indizierten Fibu-Beleg.
	/// Geschrieben nach <see cref="FibuFindResult"/>.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IFibuFindResult
	{
		string FileName { get; }

		int Count { get; }

		float GetRank(int index);

		int BestBetragIndex { get; }

		int BestIndex { get; }

		float MaxRank { get; }
	}
}
