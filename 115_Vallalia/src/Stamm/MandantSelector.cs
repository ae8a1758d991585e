using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Managt die Auswahl von Mandanten.
	/// </summary>
	[CLSCompliant(false)]
	public class MandantSelector
	{
		/// <summary>
		/// Stellt ein Dialogfenster zum Auswählen von Mandanten bereit.
		/// </summary>
		/// <param name="owner">Das Parentfenster.</param>
		/// <param name="mandanten">Die zu selektierenden Mandanten.</param>
		/// <param name="includeAusgetreten">True, wenn ausgetretene Mandanten selektiert werden sollen;
		/// false, falls die Liste aktiver mandanten ausreicht.</param>
		/// <param name="selection">Mehrfachauswahl: Die ausgewählten Mandanten. </param>
		/// <returns>True, falls ein OK gedrückt wurde; false ansonsten.</returns>
		public static bool ShowDialog(IWin32Window owner, IEnumerable<MandantBase> mandanten, bool includeAusgetreten,
			ICollection<uint> selection)
		{
			// The dialog is disposed when this block ends, so its selection has to be copied out
			// before the using block is left.
			using (MandantSelectionDialog d = new MandantSelectionDialog(mandanten, includeAusgetreten, selection))
			{
				if (d.ShowDialog(owner) == DialogResult.OK)
				{
					// The caller's collection is replaced rather than merged, and only on OK; on
					// cancel it keeps the entries it came in with.
					selection.Clear();
					foreach (uint selected in d.Selection)
						selection.Add(selected);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Stellt ein Dialogfenster zum Auswählen von Mandanten bereit.
		/// </summary>
		/// <param name="owner">Das Parentfenster.</param>
		/// <param name="mandanten">Die zu selektierenden Mandanten.</param>
		/// <param name="includeAusgetreten">True, wenn ausgetretene Mandanten selektiert werden sollen;
		/// false, falls die Liste aktiver mandanten ausreicht.</param>
		/// <param name="selected">Einfachauswahl: Der ausgewählte Mandant.</param>
		/// <returns>True, falls ein OK gedrückt wurde; false ansonsten.</returns>
		public static bool ShowDialog(IWin32Window owner, IEnumerable<MandantBase> mandanten, bool includeAusgetreten,
			ref uint selected)
		{
			// The current value of selected is passed in, so the dialog can open with that client
			// preselected.
			using (MandantSelectionDialog d = new MandantSelectionDialog(mandanten, includeAusgetreten, selected))
			{
				if (d.ShowDialog(owner) == DialogResult.OK)
				{
					// On cancel, selected is left as it was passed in, so the caller can keep
					// relying on its prior value.
					selected = d.SelectedNummer;
					return true;
				}
			}

			return false;
		}
	}
}
