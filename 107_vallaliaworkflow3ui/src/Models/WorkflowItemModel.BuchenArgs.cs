/*
 * Builds the booking arguments that a workflow item hands to accounting, and exposes a few
 * file-name, locking and checker-count members. GetBuchenArgs has two paths. When an interim
 * account is passed, the whole document becomes a single booking against it. When none is passed,
 * the document is booked against its counter account. If the document model has positions, it is
 * instead split into one partial booking per position, and the document's skonto is spread across
 * them by a ValueSplitter. Callers also get a flag saying whether positions existed and a map from
 * each partial booking's temporary Guid back to its workflow position.
 */
using Vallalia;
using Vallalia.Common.OsTools.Math;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Converters;
using Vallalia.Common.Ui.Dialogs;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Common.Ui.Utils;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Scan;
using Vallalia.Workflow;
using vallalia.workflow3.ui.Helpers;
using vallalia.workflow3.ui.Models.Bausteine;
using vallalia.workflow3.ui.Models.Projekte;
using vallalia.workflow3.ui.Ocr;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace vallalia.workflow3.ui.Models
{
	internal sealed partial class WorkflowItemModel : PropertyChangedNotifierObject, IPruefersDisplayModel, INotifyPropertyChanged, IComparable<WorkflowItemModel>, IDisposable, IIncrementLocked, IHasHelp
	{
		/// <summary>
		/// These ids come from Guid.NewGuid on type load, so they differ on every run and only
		/// identify errors within one process.
		/// </summary>
		private static readonly Guid AnzahlPrueferZuKleinErrorId = Guid.NewGuid();
		private static readonly Guid BuchenErrorId = Guid.NewGuid();
		private static readonly Guid ExtfErrorId = Guid.NewGuid();
		private static readonly Guid ExistsBelegNummerErrorId = Guid.NewGuid();
		private static readonly Guid KeinMandantId = Guid.NewGuid();

		// guess: the other version's SollHaben SN/SH/K0, TypBetrag N, Typ Regulaer and positions "Sachkonto" are read as
		// Soll/Haben/Unbekannt, JVZ, Finanzbuchhaltung and DetailPositionen
		public ExternBuchungArgs GetBuchenArgs(Konto interimsKonto, bool mitKommentaren, out bool hasPositions,
			out Dictionary<Guid, WorkflowPosition> guidToPosition)
		{
			// Both out parameters are assigned before branching, so they are always set; in the
			// interim path guidToPosition stays empty even when positions exist.
			hasPositions = BelegModel.Positions.Count > 0;
			guidToPosition = new Dictionary<Guid, WorkflowPosition>();
			ExternBuchungArgs externBuchungArgs;
			// This path always books the full amount as one entry. It keeps cost centre, cost unit
			// and skonto at document level, sets no tax key, and uses Buchungscode Buchung15.
			if (interimsKonto != null)
			{
				// The side is Soll for a supplier credit note or for any customer booking, and
				// Haben otherwise.
				externBuchungArgs = new ExternBuchungArgs
				{
					Belegdatum = BelegDatum,
					Faelligkeitsdatum = BelegFrist,
					BelegNr = BelegNummer1,
					Konto = Konto.Konto,
					GKonto = interimsKonto,
					Text = WorkflowObjekt.ErfassungsText,
					Betrag = BelegBetrag,
					SollHaben = (Lieferant != null && IsGutschrift) || Kunde != null ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben,
					TypBetrag = BuchungswertKennzeichen.JVZ,
					Typ = BuchungBilanzTypen.Finanzbuchhaltung

				};
				// With no supplier and no customer, the side follows the account type. Aktiv gives
				// Haben, or Soll for a credit note. Passiv is the reverse. Aufwand and any other
				// type give Unbekannt.
				if (Lieferant == null && Kunde == null)
				{
					externBuchungArgs.SollHaben = Konto.Konto.Kontenart switch
					{
						Kontenarten.Aktiv => IsGutschrift ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben,
						Kontenarten.Passiv => IsGutschrift ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll,
						Kontenarten.Aufwand => SollHabenKennzeichen.Unbekannt,
						_ => SollHabenKennzeichen.Unbekannt, // sollte nicht passieren
					};
				}
				externBuchungArgs.Enhanced.BelegNr2 = BelegNummer2;
				externBuchungArgs.Enhanced.Kostenstelle = BelegKostenstelle;
				externBuchungArgs.Enhanced.Kostentraeger = BelegKostentraeger;
				externBuchungArgs.Skonto.Skonto = BelegSkonto1;
				externBuchungArgs.EnhancedOpos.CheckSetOposFlags = true;
				if (mitKommentaren && Kommentare.Count > 0)
				{
					// Aggregate puts a newline before every entry, so the result starts with one.
					// Trim removes those newline characters from both ends, leaving entries of the
					// form "date author: text" joined by newlines, with the date in short format.
					externBuchungArgs.Enhanced.Kommentar = Kommentare.Aggregate("",
							(s, c) => s + Environment.NewLine + c.Creation.ToString("d") + " " + c.Author + ": " + RtfDevil.GetText(c))
						.Trim(Environment.NewLine.ToCharArray());
				}
				externBuchungArgs.Anhaenge.Add(new ExternBuchungArgs.AnhangArgs(WorkflowObjekt.DokumentId));
				externBuchungArgs.Enhanced.Buchungscode = Buchungscodes.Buchung15;
			}
			else
			{


				// GKonto is filled only without positions, taking the counter account or falling
				// back to the online account. With positions, each partial booking carries its own
				// counter account instead.
				externBuchungArgs = new ExternBuchungArgs
				{
					Belegdatum = BelegDatum,
					Faelligkeitsdatum = BelegFrist,
					BelegNr = BelegNummer1,
					Konto = Konto.Konto,
					GKonto = hasPositions ? null : (BelegGegenKonto?.Konto ?? BelegOnlineKonto?.Konto),
					Text = WorkflowObjekt.ErfassungsText,
					Betrag = BelegBetrag,
					SollHaben = (Lieferant != null && IsGutschrift) || (Kunde != null) ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben,
					TypBetrag = BuchungswertKennzeichen.JVZ,
					Typ = BuchungBilanzTypen.Finanzbuchhaltung
				};
				if (Lieferant == null && Kunde == null)
				{
					switch (Konto.Konto.Kontenart)
					{
						case Kontenarten.Aktiv:
							if (IsGutschrift)
								externBuchungArgs.SollHaben = SollHabenKennzeichen.Soll;
							else
								externBuchungArgs.SollHaben = SollHabenKennzeichen.Haben;
							break;
						case Kontenarten.Passiv:
							if (IsGutschrift)
								externBuchungArgs.SollHaben = SollHabenKennzeichen.Haben;
							else
								externBuchungArgs.SollHaben = SollHabenKennzeichen.Soll;
							break;
						case Kontenarten.Aufwand:
							externBuchungArgs.SollHaben = SollHabenKennzeichen.Unbekannt;
							break;
						default:
							externBuchungArgs.SollHaben = SollHabenKennzeichen.Unbekannt; // sollte nicht passieren
							break;
					}
				}
				externBuchungArgs.Enhanced.BelegNr2 = BelegNummer2;
				// With positions, cost centre, cost unit and skonto are cleared on the header
				// because each partial booking receives its own values below.
				externBuchungArgs.Enhanced.Kostenstelle = hasPositions ? null : BelegKostenstelle;
				externBuchungArgs.Enhanced.Kostentraeger = hasPositions ? null : BelegKostentraeger;
				externBuchungArgs.Enhanced.Steuerschluessel = BelegSteuerschluessel?.Steuerschluessel;
				externBuchungArgs.Skonto.Skonto = hasPositions ? 0 : BelegSkonto1;
				externBuchungArgs.EnhancedOpos.CheckSetOposFlags = true;
				if (mitKommentaren && Kommentare.Count > 0)
				{
					externBuchungArgs.Enhanced.Kommentar = Kommentare.Aggregate("",
							(s, c) => s + Environment.NewLine + c.Creation.ToString("d") + " " + c.Author + ": " + RtfDevil.GetText(c))
						.Trim(Environment.NewLine.ToCharArray());
				}
				externBuchungArgs.Anhaenge.Add(new ExternBuchungArgs.AnhangArgs(WorkflowObjekt.DokumentId));
				externBuchungArgs.Enhanced.Buchungscode = Buchungscodes.Buchung14;
				if (hasPositions)
				{
					// The splitter collects each position's amount together with a setter for that
					// booking's skonto. No skonto is written until CalcAndSetValues runs after the
					// loop.
					ValueSplitter valueSplitter = new ValueSplitter();
					foreach (var position in BelegModel.Positions)
					{
						// Each partial booking is derived from the header via CreateTeilbuchung.
						// Due date, document number, text, amount and side are then set explicitly
						// on it.
						ExternBuchungArgs teilbuchung = externBuchungArgs.CreateTeilbuchung();
						teilbuchung.Faelligkeitsdatum = BelegFrist;
						teilbuchung.BelegNr = BelegNummer1;
						// The position's own counter account wins; otherwise the document's
						// counter account is used, and null if both are missing.
						teilbuchung.GKonto = (position.Gegenkonto ?? BelegGegenKonto)?.Konto;
						// Position text is used only when the capture text is configured as a
						// position field.
						teilbuchung.Text = IsPositionField(BelegFeld.Erfassungstext) ? position.BuchungsText : WorkflowObjekt.ErfassungsText;
						// A missing position amount becomes 0 and is still registered with the
						// splitter.
						teilbuchung.Betrag = position.Betrag.GetValueOrDefault();
						valueSplitter.AddPartialValue(teilbuchung.Betrag, d => teilbuchung.Skonto.Skonto = d);
						teilbuchung.SollHaben = (Lieferant != null && IsGutschrift) || Kunde != null ? SollHabenKennzeichen.Soll : SollHabenKennzeichen.Haben;
						if (Lieferant == null && Kunde == null)
							switch (Konto.Konto.Kontenart)
							{
								case Kontenarten.Aktiv:
									if (IsGutschrift)
										teilbuchung.SollHaben = SollHabenKennzeichen.Soll;
									else
										teilbuchung.SollHaben = SollHabenKennzeichen.Haben;
									break;
								case Kontenarten.Passiv:
									if (IsGutschrift)
										teilbuchung.SollHaben = SollHabenKennzeichen.Haben;
									else
										teilbuchung.SollHaben = SollHabenKennzeichen.Soll;
									break;
								case Kontenarten.Aufwand:
									teilbuchung.SollHaben = SollHabenKennzeichen.Unbekannt;
									break;
								default:
									teilbuchung.SollHaben = SollHabenKennzeichen.Unbekannt; // sollte nicht passieren
									break;
							}
						// Position cost centre and cost unit apply only when the object uses
						// DetailPositionen and the matching field setting is in use; otherwise the
						// document values are copied.
						BelegFeldModel belegFeldModel4 = MandantSettingsModel.FieldSettings[BelegFeld.Solmerex];
						teilbuchung.Enhanced.Kostenstelle = WorkflowObjekt.BelegPositionenVerwendung == BelegPositionenVerwendung.DetailPositionen && belegFeldModel4.IsUsed ? position.Kostenstelle : BelegKostenstelle;
						BelegFeldModel belegFeldModel5 = MandantSettingsModel.FieldSettings[BelegFeld.Ktr];
						teilbuchung.Enhanced.Kostentraeger = (WorkflowObjekt.BelegPositionenVerwendung == BelegPositionenVerwendung.DetailPositionen && belegFeldModel5.IsUsed ? position.Kostentraeger : BelegKostentraeger);
						teilbuchung.Enhanced.Steuerschluessel = (position.Steuerschluessel ?? BelegSteuerschluessel)?.Steuerschluessel;
						externBuchungArgs.Enhanced.Buchungscode = Buchungscodes.Buchung14;
						// Keyed by the booking's temporary Guid so booking results can be matched
						// back to positions; a repeated Guid would overwrite the earlier entry.
						guidToPosition[teilbuchung.TemporaryGuid] = position.Position;
					}
					// With zero skonto the split is skipped, so partial bookings keep whatever
					// skonto CreateTeilbuchung gave them.
					if (BelegSkonto1 != decimal.Zero)
					{
						valueSplitter.CalcAndSetValues(BelegSkonto1, 2);
					}
				}
			}

			return externBuchungArgs;
		}


		[VariableField(100, 113, "Dateiname ohne Endung", "Originalname der Datei ohne Endung", VariableFieldTypes.Text, false)]
		public string DocumentNameWithoutExtension
		{
			get
			{
				// For "Rechnung.pdf" this yields "Rechnung".
				return Path.GetFileNameWithoutExtension(DocumentName);
			}
		}

		[VariableField(100, 114, "Dateiendung", "Endung des Originalname der Datei", VariableFieldTypes.Text, false)]
		public string DocumentNameExtension
		{
			get
			{
				// The result includes the dot, for example ".pdf", and is empty when the name has
				// no extension.
				return Path.GetExtension(DocumentName);
			}
		}


		public int IncrementCounter { get; set; }

		/// <summary>
		/// Any positive count reports locked; this partial only reads the counter and never changes
		/// it.
		/// </summary>
		public bool IsIncrementLocked => IncrementCounter > 0;

		IEnumerable<IWorkflowPruefung> IPruefersDisplayModel.Items
		{
			get
			{
				return Pruefungen;
			}
		}

		int IPruefersDisplayModel.NeededPruefers
		{
			get
			{
				return PrueferAnzahl;
			}
		}

		/// <summary>
		/// The caller's field is set to null through ref. A change notification is raised only when
		/// a property name is given, so calling without one clears the field silently.
		/// </summary>
		private void ResetCollection<T>(ref ObservableCollection<T> collection, string propertyName = null)
		{
			collection = null;
			if (propertyName == null)
				return;
			this.OnPropertyChanged(propertyName);
		}
	}
}
