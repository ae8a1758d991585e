/*
 * Maps each disconnected account property of the edit dialog to a numeric flag value and to one of
 * three setters: SetSachkontoValue, SetSachkontodatenValue or SetSachkontodatenExValue.
 * SetSachkontoValue has two paths. In normal mode it records the flag in the SachkontoProperties
 * bit set. In archive mode it clears that flag again and copies the matching value from
 * ArchivKonto into the bound property. The archive copy runs with _isSettingArchiveValue raised
 * and needs ArchivKonto to be present; SetPropertyValue returns early without it.
 */
namespace DrariRia.UI.ViewModels
{
	#region Using Directives

	using System;
	using System.Linq;

	using Vallalia.Linq;
	using DrariRia.UI.Models;

	using RB.Common.UI;

	#endregion

	internal partial class SachkontoEditViewModel : DialogEditViewModelBase
	{
		#region Private Methods

		/// <summary>
		/// Setzt den Wert des Kontos mit dem daisconnectedProperty.
		/// </summary>
		/// <param name="property">Die gesetzt werden soll. Diese Property kann nur einfach sein.</param>
		/// <param name="isArchive">Wenn true, dann sind die Archivdaten auch zu setzen. Ansonsten nicht.</param>
		private void SetPropertyValue(SachkontoDisconnectedProperties property, bool isArchive)
		{
			// An archive request without an archived account does nothing at all: none of the
			// three setters runs and no flag changes.
			if (isArchive && ArchivKonto == null)
			{
				return;
			}

			// Each property is routed to exactly one setter with one number. The same number goes
			// to different setters for different properties; for example, 1 is used for
			// BezeichnungFibu, DatumVon and InterimsKontoDebitor. A value therefore only has
			// meaning together with the setter it is passed to.
			switch (property)
			{
				// Like None, any enum value missing from this switch is ignored silently, since
				// there is no default branch.
				case SachkontoDisconnectedProperties.None:
				{
					// Gibt es nichts zu tun
					break;
				}
				case SachkontoDisconnectedProperties.BezeichnungFibu:
				{
					SetSachkontodatenValue(1, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.BezeichnungAbschluss:
				{
					SetSachkontodatenValue(2, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.BezeichnungFremdFibu:
				{
					SetSachkontodatenValue(4, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.BezeichnungFremdAbschluss:
				{
					SetSachkontodatenValue(268435456, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.BezeichnungErweitert:
				{
					SetSachkontodatenExValue(128, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Selektion:
				{
					SetSachkontodatenExValue(512, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.DatumVon:
				{
					// Every number passed to SetSachkontoValue must match a case of its archive
					// switch; otherwise an archive request with an existing ArchivKonto throws
					// NotSupportedException.
					SetSachkontoValue(1, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.DatumBis:
				{
					SetSachkontoValue(2, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Information:
				{
					SetSachkontoValue(16, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.IsJahreswechsel:
				{
					SetSachkontodatenValue(1024, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.IsAbstimmen:
				{
					SetSachkontodatenExValue(4, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.HasOpos:
				{
					SetSachkontoValue(8, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.HasWorkflow:
				{
					SetSachkontoValue(32768, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.HasMenge:
				{
					SetSachkontoValue(32, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.IgnoreUstVa:
				{
					SetSachkontodatenExValue(1024, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.IsFakturaRelevant:
				{
					SetSachkontoValue(131072, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.IsWorkflowRelevant:
				{
					SetSachkontoValue(262144, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.HasBuchungssperre:
				{
					SetSachkontoValue(4, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Kostenstelle:
				{
					SetSachkontodatenValue(32, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Kostentraeger:
				{
					SetSachkontodatenValue(64, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Kontenzuordnung:
				{
					SetSachkontodatenValue(256, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Kontenzuordnung43:
				{
					SetSachkontodatenValue(512, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Kontenart:
				{
					SetSachkontoValue(8192, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Funktion:
				{
					SetSachkontoValue(512, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Waehrung:
				{
					SetSachkontodatenExValue(256, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Klasse:
				{
					SetSachkontoValue(256, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.GegenstandswertBilanz:
				{
					SetSachkontoValue(4096, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Gegenstandswert43:
				{
					SetSachkontoValue(2048, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Kapitalkontenentwicklung:
				{
					SetSachkontoValue(65536, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Verdichtung:
				{
					SetSachkontodatenExValue(16, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Textbaustein:
				{
					SetSachkontodatenExValue(32, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Steuerbereich:
				{
					SetSachkontodatenValue(16384, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Steuerschluessel:
				{
					SetSachkontodatenValue(32768, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Hauptkonto:
				{
					SetSachkontodatenValue(8, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.EbKonto:
				{
					SetSachkontodatenValue(2048, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Konsokonto:
				{
					SetSachkontodatenValue(16, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.Verdichtungskonto:
				{
					SetSachkontodatenExValue(64, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.KontoAutoUmbuchung:
				{
					SetSachkontodatenValue(524288, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.KontoLaufendeAfa:
				{
					SetSachkontodatenValue(1048576, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.KontoSonderAfa:
				{
					SetSachkontodatenValue(2097152, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.KontoFoerdermittel:
				{
					SetSachkontodatenValue(4194304, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.InterimsKonto:
				{
					SetSachkontodatenValue(8388608, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.InterimsKontoDebitor:
				{
					SetSachkontodatenExValue(1, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.InterimsKontoKreditor:
				{
					SetSachkontodatenExValue(2, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.UmbuchungKonto:
				{
					SetSachkontodatenValue(33554432, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.UmbuchungKontoProzent:
				{
					SetSachkontodatenValue(67108864, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.UmbuchungKontoTyp:
				{
					SetSachkontodatenValue(134217728, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.DavonPositionen:
				{
					SetSachkontodatenValue(262144, isArchive);
					break;
				}
				case SachkontoDisconnectedProperties.KontenplanZuordnungen:
				{
					// KontenplanZuordnungen also goes through SetSachkontoValue, where its archive
					// copy depends on the account number assignments having been initialized.
					SetSachkontoValue(16384, isArchive);
					break;
				}
			}
		}

		/// <summary>
		/// Setzt den Wert des Kontos mit dem daisconnectedProperty.
		/// </summary>
		/// <param name="value">Der Wert der gesetzt werden soll. Dieser Wert ist immer ein Int!!! Das ist zwingend, da der Flag-haft sein kann.</param>
		/// <param name="isArchive">Wenn true, dann sind die Archivdaten auch zu setzen. Ansonsten nicht.</param>
		private void SetSachkontoValue(int value, bool isArchive)
		{
			// Archive mode reverses the normal path: the flag is removed from SachkontoProperties
			// instead of added, and the values come from ArchivKonto.
			if (isArchive)
			{
				// Bitwise AND with the complement clears only this bit. For example, a set of 9
				// with value 8 becomes 1, and clearing a bit that is not set leaves the set
				// unchanged. This runs before the null check, so the flag is cleared even when
				// there is no archived account.
				SachkontoProperties &= ~(DisconnectedSachkontoProperties)value;

				if (ArchivKonto == null)
				{
					return;
				}

				// The finally block resets _isSettingArchiveValue even when an assignment or the
				// default case throws, so the flag is true only while the archived values are
				// being copied.
				try
				{
					_isSettingArchiveValue = true;

					// The int is cast back to the flag enum. A number that equals none of the case
					// labels reaches the default, which throws.
					switch ((DisconnectedSachkontoProperties)value)
					{
						case DisconnectedSachkontoProperties.DatumVon:
						{
							// DateTime.MinValue in the archive means no date and becomes an empty
							// nullable value; any other date is passed through unchanged.
							ValidFrom = ArchivKonto.BeginnKonto == DateTime.MinValue ? null : (DateTime?)ArchivKonto.BeginnKonto;
							break;
						}
						case DisconnectedSachkontoProperties.DatumBis:
						{
							// Same empty-date rule as for ValidFrom.
							ValidTo = ArchivKonto.EndeKonto == DateTime.MinValue ? null : (DateTime?) ArchivKonto.EndeKonto;
							break;
						}
						case DisconnectedSachkontoProperties.HasBuchungssperre:
						{
							HasBuchungssperre = ArchivKonto.Buchungssperre;
							break;
						}
						case DisconnectedSachkontoProperties.HasOpos:
						{
							IsOposAnzeige = ArchivKonto.AnzeigeOpos;
							break;
						}
						case DisconnectedSachkontoProperties.HasWorkflow:
						{
							IsWorkflow = ArchivKonto.BelegOnline;
							break;
						}
						case DisconnectedSachkontoProperties.Information:
						{
							Bemerkungen = ArchivKonto.Konteninfo;
							break;
						}
						case DisconnectedSachkontoProperties.HasMenge:
						{
							UseMengen = ArchivKonto.Menge;
							break;
						}
						case DisconnectedSachkontoProperties.Klasse:
						{
							// The archived key is matched against Kontenklassen. The result of the
							// Where is passed to InsertItem together with the first list entry
							// before FirstOrDefault picks the selection. The other list-backed
							// cases below follow the same pattern, each with its own list and
							// archived key.
							SelectedKontenklasse = Kontenklassen.Where(x => x.Key == ArchivKonto.Kontenklasse).InsertItem(Kontenklassen.FirstOrDefault()).FirstOrDefault();
							break;
						}
						case DisconnectedSachkontoProperties.Funktion:
						{
							SelectedKontenfunktion = Kontenfunktionen.Where(x => x.Key == ArchivKonto.Funktion).InsertItem(Kontenfunktionen.FirstOrDefault()).FirstOrDefault();
							break;
						}
						case DisconnectedSachkontoProperties.Gegenstandswert43:
						{
							SelectedGegenstandswert43 = Gegenstandswerte43.Where(x => x.Key == ArchivKonto.Gegenstandswerte43).InsertItem(Gegenstandswerte43.FirstOrDefault()).FirstOrDefault();
							break;
						}
						case DisconnectedSachkontoProperties.GegenstandswertBilanz:
						{
							SelectedGegenstandswertBilanz = GegenstandswerteBilanz.Where(x => x.Key == ArchivKonto.GegenstandswerteBilanz).InsertItem(GegenstandswerteBilanz.FirstOrDefault()).FirstOrDefault();
							break;
						}
						case DisconnectedSachkontoProperties.Kontenart:
						{
							SelectedKontenart = Kontenarten.Where(x => x.Key == ArchivKonto.Kontenart).InsertItem(Kontenarten.FirstOrDefault()).FirstOrDefault();
							break;
						}
						case DisconnectedSachkontoProperties.KontenplanZuordnungen:
						{
							// The account number assignments are rebuilt from _konto and
							// ArchivKonto only after they have been initialized once. Before that,
							// the archive request leaves them untouched.
							if (_isZuordnungInitalized == false)
							{
								break;
							}

							InitializeKontoNummerZuordnung(_konto, ArchivKonto);

							break;
						}
						case DisconnectedSachkontoProperties.Kapitalkontenentwicklung:
						{
							SelectedKapKontenEntwicklungsart = KapKontenEntwicklungsarten.Where(x => x.Key == ArchivKonto.KKEEntwZuord).InsertItem(KapKontenEntwicklungsarten.FirstOrDefault()).FirstOrDefault();
							break;
						}
						case DisconnectedSachkontoProperties.IsFakturaRelevant:
						{
							IsFakturaRelevant = ArchivKonto.Fakturarelevanz;
							break;
						}
						case DisconnectedSachkontoProperties.IsWorkflowRelevant:
						{
							IsWorkflowRelevant = ArchivKonto.IsWorkflowVisible;
							break;
						}
						default:
						{
							// The message appends the numeric value, so an unmapped flag can be
							// identified from the exception.
							throw new NotSupportedException("Das DisconnectedSachkontoProperties wird nicht unterstützt: " + value);
						}
					}
				}
				finally
				{
					_isSettingArchiveValue = false;
				}

				// Returning here ensures the archive path never adds the flag back to
				// SachkontoProperties.
				return;
			}

			// Normal mode only marks the flag as set with bitwise OR. For example, a set of 1 with
			// value 8 becomes 9, and repeating the call changes nothing. No bound property is
			// assigned on this path.
			SachkontoProperties |= (DisconnectedSachkontoProperties)value;
		}
		#endregion
	}
}
