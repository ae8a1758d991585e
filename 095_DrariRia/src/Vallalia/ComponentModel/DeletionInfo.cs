using System;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Wann und von wem ein Objekt als gelöscht markiert wurde (<see cref="DataLayerService.GetDeletionInfo"/>).
	/// </summary>
	public sealed class DeletionInfo
	{
		public DeletionInfo(DateTime geloeschtAm, string geloeschtVon)
		{
			GeloeschtAm = geloeschtAm;
			GeloeschtVon = geloeschtVon;
		}

		public DateTime GeloeschtAm { get; }

		public string GeloeschtVon { get; }
	}
}
