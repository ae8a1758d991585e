#region Using directives

using System.Collections.Generic;
using System.Windows.Forms;

using Vallalia.Framework;
using Vallalia.Framework.Data;
using Vallalia.StamPortal.Models;

#endregion

namespace Vallalia.Stamm
{
	/// <summary>
	/// Bietet eine Reihe statische Methoden an, mit deren Hilfe je nach Notwendigkeit ein Dialog 
	/// zur Suche und Auswahl von Adressen für den angegebenen Bereich angezeigt werden kann.
	/// </summary>
	public static class AdressenSelector
	{
		/// <summary>
		/// Zeigt einen Dialog zur Suche und Auswahl von Adressen anhand verschiedener Kommunikationsparameter
		/// für die in <see paramref="finderToUse"/> angegebene Bereich.
		/// </summary>
		/// <param name="owner">Das Fenster, das der Eigentümer des anzuzeigenden Fensters ist.</param>
		/// <param name="finderToUse">der zu verwendende Suchhelfer welcher die anzuzeigenden Parameter enthält.</param>
		/// <param name="adressen">Die Sammlung der anzuzeigenden Adressen.</param>
		/// <returns>true wenn ein Wert aus der Liste durch den Anwender ausgewählt wurde, andernfalls false.</returns>
		public static bool ShowDialog( System.Windows.Forms.IWin32Window owner, AdressenFinder finderToUse, ICollection<BereichAdresse> adressen )
		{
			// A form shown with ShowDialog is only hidden when it closes, not disposed, so the
			// using block releases it once the result has been read.
			using( FindAdressenForm dlg = new FindAdressenForm( finderToUse, adressen ) )
			{
				// Only OK counts as a pick; Cancel, closing the window or any other result returns
				// false.
				return dlg.ShowDialog( owner ) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Zeigt einen Dialog zur Suche und Auswahl von Adressen anhand verschiedener Kommunikationsparameter
		/// für die angegebene Bereich an.
		/// </summary>
		/// <param name="owner">Das Fenster, das der Eigentümer des anzuzeigenden Fensters ist.</param>
		/// <param name="laufwerk">Das zu verwendende Laufwerk des Bereichs.</param>
		/// <param name="bereichNr">Die Nummer des Bereichs für den die Suchparameter angezeigt werden sollen.</param>
		/// <param name="detailsToLoad">Die für die Suche zu verwendende Kommunikationsparamter welche in der Suche angezeigt werden sollen.</param>
		/// <param name="adressen">Die Sammlung der anzuzeigenden Adressen.</param>
		/// <returns>true wenn ein Wert aus der Liste durch den Anwender ausgewählt wurde, andernfalls false.</returns>
		public static bool ShowDialog( System.Windows.Forms.IWin32Window owner,
									   string laufwerk,
									   int bereichNr,
									   AdressLoaderFlags detailsToLoad,
									   ICollection<BereichAdresse> adressen )
		{
			// This overload lets the form build its search from the drive, area number and flags
			// instead of a ready finder, and otherwise behaves like the first overload.
			using( FindAdressenForm dlg = new FindAdressenForm( laufwerk, bereichNr, detailsToLoad, adressen ) )
			{
				return dlg.ShowDialog( owner ) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Zeigt einen Dialog zur Suche und Auswahl einer Adresse anhand verschiedener Kommunikationsparameter
		/// für die angegebene Bereich an.
		/// </summary>
		/// <param name="owner">Das Fenster, das der Eigentümer des anzuzeigenden Fensters ist.</param>
		/// <param name="laufwerk">Das zu verwendende Laufwerk des Bereichs.</param>
		/// <param name="bereichNr">Die Nummer des Bereichs in dem gesucht werden soll.</param>
		/// <param name="detailsToLoad">Die für die Suche zu verwendende Kommunikationsparamter welche in der Suche angezeigt werden sollen.</param>
		/// <param name="searchString">Der Suchstring welcher beim Anzeigen des Dialogs das Suchfeld gefüllt wird.</param>
		/// <param name="selectedAdresse"> Die Adresse, die im Rahmen des Dialogs zur Suche von Adressen ausgewählt wurde.</param>
		/// <returns>true wenn ein Wert aus der Liste durch den Anwender ausgewählt wurde, andernfalls false.</returns>
		public static bool ShowDialog<T>( System.Windows.Forms.IWin32Window owner, 
										  string laufwerk,
										  int bereichNr,
									      AdressLoaderFlags detailsToLoad,
									      string searchString,
										  out T selectedAdresse)
			where T : Adresse, new()
		{
			using(FindAdresseDialog<T> dlg = new FindAdresseDialog<T>( laufwerk, bereichNr, detailsToLoad, searchString ))
			{
				// The result must be evaluated inside the using block, because the dialog's
				// current address has to be read before the dialog is disposed.
				switch( dlg.ShowDialog( owner ))
				{
					case DialogResult.OK:
						{
							// CurrentAdresse is taken only on OK; every other branch hands back
							// default(T) instead.
							selectedAdresse = dlg.CurrentAdresse;
							return true;
						}
					case DialogResult.No:
						{
							selectedAdresse = default(T);
							return true;
						}
					default:
						{
							// The out parameter must be assigned on every path, so all results
							// other than OK and No give default(T) and false.
							selectedAdresse = default(T);
							return false;
						}
				}
			}
		}
	}
}
