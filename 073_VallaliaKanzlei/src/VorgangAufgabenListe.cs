// Aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Aufgabenliste eines Vorgangs mit ihren Positionen.
	/// </summary>
	[Serializable]
	public class VorgangAufgabenListe : ProzAufgabenList, IEnumerable<VorgangAufgabePosition>
	{
		private readonly List<VorgangAufgabePosition> positionen = new List<VorgangAufgabePosition>();

		/// <summary>
		/// Der Vorgang, dem die Liste gehört.
		/// </summary>
		public Notiz Vorgang { get; set; }

		public int PositionCount
		{
			get { return positionen.Count; }
		}

		public void AddPosition(VorgangAufgabePosition position)
		{
			if (position == null)
				throw new ArgumentNullException(nameof(position));
			positionen.Add(position);
		}

		public bool HasPendingChanges
		{
			get { return Changed || positionen.Exists(p => p.Changed); }
		}

		public void ClearPendingChanges()
		{
			Changed = false;
			foreach (VorgangAufgabePosition pos in positionen)
				pos.Changed = false;
		}

		/// <summary>Ends the edit started with Begin and keeps its changes.</summary>
		public void Commit()
		{
			((ITransactableObject)this).Commit();
		}

		/// <summary>Ends the edit started with Begin and restores the state from before it.</summary>
		public void Rollback()
		{
			((ITransactableObject)this).Rollback();
		}

		public IEnumerator<VorgangAufgabePosition> GetEnumerator()
		{
			return positionen.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
