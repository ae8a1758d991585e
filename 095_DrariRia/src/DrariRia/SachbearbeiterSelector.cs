using System.Collections.Generic;
using System.Windows.Forms;

namespace DrariRia
{
	/// <summary>
	/// Dialog für die Auswahl von Sachbearbeitern.
	/// </summary>
	public static class SachbearbeiterSelector
	{
		/// <summary>
		/// Benutzerdialog für die Auswahl von Sachbearbeitern anzeigen.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="title">Ueberschrift des Dialogs.</param>
		/// <param name="sachbearbeiter">Auszuwaehlende Sachbearbeiter.</param>
		/// <param name="selected">Beim Aufruf selektierter Sachbearbeiter bzw. nach OK der neu ausgewaehlte Sachbearbeiter.</param>
		/// <returns>true, wenn OK bzw. false, wenn ESC.</returns>
		/// <exception cref="System.ArgumentNullException">Bei null für sachbearbeiter.</exception>
		public static bool ShowDialog(IWin32Window owner, string title, SachbearbeiterCollection sachbearbeiter,
			ref Sachbearbeiter selected)
		{
			if (sachbearbeiter == null)
				throw new System.ArgumentNullException("sachbearbeiter");

			using (SachbearbeiterSelectionDialog dlg = new SachbearbeiterSelectionDialog(sachbearbeiter, title, selected))
			{
				// The result is stored because three outcomes are told apart: OK, No and cancel.
				var result = dlg.ShowDialog(owner);

				if (result == DialogResult.OK)
				{
					selected = dlg.CurrentSachbearbeiter;
					return (true);
				}
				else if (result == DialogResult.No)
				{
					selected = null;
					return (true);
				}
				// For any other result, including cancel, selected keeps the value passed in.
				return (false);
			}
		}

		/// <summary>
		/// Benutzerdialog für die Mehrfachauswahl von Sachbearbeitern anzeigen.
		/// </summary>
		/// <param name="owner">Fenster des Aufrufers.</param>
		/// <param name="title">Ueberschrift des Dialogs.</param>
		/// <param name="sachbearbeiter">Auszuwaehlende Sachbearbeiter.</param>
		/// <param name="selection">Beim Aufruf selektierte Sachbearbeiter bzw. nach OK die ausgewaehlten Sachbearbeiter.</param>
		/// <returns>true, wenn OK bzw. false, wenn ESC.</returns>
		/// <exception cref="System.ArgumentNullException">Bei null für sachbearbeiter.</exception>
		public static bool ShowDialog(IWin32Window owner, string title, IEnumerable<Sachbearbeiter> sachbearbeiter,
			ICollection<Sachbearbeiter> selection)
		{
			if (sachbearbeiter == null)
				throw new System.ArgumentNullException("sachbearbeiter");
			if (selection == null)
				throw new System.ArgumentNullException("selection");

			using (SachbearbeiterSelectionDialog dlg = new SachbearbeiterSelectionDialog(sachbearbeiter, title, selection))
			{
				var result = dlg.ShowDialog(owner);

				if (result == DialogResult.OK)
				{
					// The caller's collection is changed in place. It is cleared and refilled only
					// on OK, so on cancel it keeps its old contents.
					selection.Clear();

					foreach (var s in dlg.GetSelectedSachbearbeiter())
						selection.Add(s);
					return (true);
				}
				else if (result == DialogResult.No)
				{
					// No empties the selection but still reports true.
					selection.Clear();
					return (true);
				}
				return (false);
			}
		}
	}
}
